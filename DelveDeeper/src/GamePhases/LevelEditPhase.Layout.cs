/*
 * Sets up the level editor's starting state and computes every screen rectangle its menus use. All
 * positions come from the viewport size, the size of the `dd.menuBG` texture and the width of
 * button text measured in `dd.tinyMenuFont`. Most rectangles are placed relative to the `Right`,
 * `Bottom` or `Top` of one assigned earlier, so the order of assignments matters and resizing one
 * shifts the ones after it. The constructor fills in map defaults before calling the three setup
 * methods. It then lays out the main menu bar, the new-map form, the name and description editors,
 * the monster party lists, the add-party grid and the load form. It also seeds the four party
 * lists with a few test parties.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using DelveDeeper.Utilities;
using DelveDeeper.Monsters;
using System.Windows.Forms;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// The map editor, the player can make a map by playing with the hexes, rifling through
    ///   loot piles, and placing monsters. Right now you can only make and test maps locally
    /// </summary>
    public partial class LevelEditPhase : GamePhase
    {
        // an ordered array of the background names
        string[] backgroundNames = {"Arctic","Doom","Haunted","Hills","Lake"};

        // the currently selected hex, -1 when none is selected
        int selectedHexId = -1;

        // which editing form are we currently using
        FormState formState = FormState.NONE;

        // this is used when the FormState is set to MONSTER_PARTY_SELECTION
        //  it better demarks which subform we're currently using, ALL means
        //  we're editing bonus parties, because we're in the defaults file
        SecondaryFormState secondaryFormState = SecondaryFormState.NONE;

        // the dimensions of the new map form menu
        Rectangle[] newMapMapHeightBounds = new Rectangle[4];
        /// <summary>
        /// each of these four-element row arrays is filled the same way in the constructor: index 0
        /// is a label as wide as the measured " Depth Stone " text, index 1 a 40px square, index 2
        /// a 100px wide field and index 3 another 40px square, laid left to right with 10px gaps on
        /// one 40px tall line
        /// </summary>
        Rectangle[] newMapMapWidthBounds = new Rectangle[4];
        Rectangle[] newMapDepthStoneBounds = new Rectangle[4];
        Rectangle[] newMapDepthDeepBounds = new Rectangle[4];
        Rectangle[] newMapBackgroundBounds = new Rectangle[4];
        /// <summary>
        /// index 0 to 3 map to the dirt, stone, deep and bonus sections in that order; each up
        /// arrow is a 20x20 box just past the right edge of its section, at its top
        /// </summary>
        Rectangle[] upArrows = new Rectangle[4];    // the up arrows for the sub forms in the MONSTER_PARTY_SELECTION menu
        /// <summary>
        /// same index order as upArrows, but each box sits flush with the bottom of its section
        /// </summary>
        Rectangle[] downArrows = new Rectangle[4]; // the down arrows for the sub forms in the MONSTER_PARTY_SELECTION menu
        /// <summary>
        /// each array holds four 30px rows with 5px gaps, starting 3px below the section top, so
        /// the rows fill 3 + 4*30 + 3*5 = 138 of the section's 140px height
        /// </summary>
        Rectangle[] dirtPartyBounds = new Rectangle[4], stonePartyBounds = new Rectangle[4],
                    deepPartyBounds = new Rectangle[4], bonusPartyBounds = new Rectangle[4];
        /// <summary>
        /// each starts at 0, the head of its list; six dirt parties are seeded below but only four
        /// dirt rows exist, so that list is already longer than what fits
        /// </summary>
        int dirtPartyTopIndex = 0, stonePartyTopIndex = 0, deepPartyTopIndex = 0, bonusPartyTopIndex = 0;  // this allows us to only display a few rows at a time, and
                        // scroll through a larger list

        Rectangle[] addMonsterPartyMonsterBounds = new Rectangle[20];

        /// <summary>
        /// index 0 is placed at the top right of the map listing and index 1 at its bottom right,
        /// both 20x20; the constructor assigns index 1 first, but each is computed only from the
        /// listing bounds, so the order does not matter
        /// </summary>
        Rectangle[] loadFormArrowBounds = new Rectangle[2];
        /// <summary>
        /// four 30px rows with 5px gaps inside the 140px listing, the same spacing as the party
        /// rows
        /// </summary>
        Rectangle[] loadFormMapsBounds = new Rectangle[4];
        /// <summary>
        /// the constructor leaves this and the full-path list empty
        /// </summary>
        List<string> loadFormMapList = new List<string>();
        List<string> loadFormMapFullPathList = new List<string>();  // we need two lists
        // for the debug menu for loading the files, this one is more user-friendly for the 
        // dialog.  The other ones (mapName lists) are used for navigating the grid and
        // matching the right list of monsters to the right tile.
        int loadFormMapTopIndex = 0;

        /// <summary>
        /// every layout step reads `dd.Viewport`, `dd.menuBG` and `dd.tinyMenuFont`, so the game's
        /// viewport, menu background texture and font must exist before this runs
        /// </summary>
        public LevelEditPhase(DelveDeeper incGame)
        {
            mapper = new KeyMapper();
            dd = incGame;
            // the editor starts with no hexes in its list and with the view origin at 0,0
            levelEditHexes = new List<LevelEditHex>();
            upperLeft = new Point(0,0);
            navigator = new LevelEditNavagator(dd);

            // do our height width things for the grid
            width = 20; height = 15;
            // map defaults are 20 wide by 15 high, with `depthDeep` 5 and `depthStone` 10
            depthDeep = 5; depthStone = 10;
            mapName = "Test Map";
            mapDescription = "This is the default test map description, a really, really long test map description to test out our formatting function.";

            // these three calls come after width, height, depths and name are assigned, so any of
            // them that reads those fields sees the defaults above
            SetUpForNewMap();
            SetUpLevelHexBounds();
            SetUpPlayHexIds();

            // make sure we don't have any input happening
            previousCursorGt = dd.curTime;
            // the cursor timestamp is taken from the game's current time at construction
            delayCursor = true;

            // set up the main menu bounds
            mainMenuBounds = new Rectangle(0,0,dd.Viewport.Width,60);

            // set up the main draw buttons
            Vector2 newButtonSize = dd.tinyMenuFont.MeasureString(" New ");
            // each label is measured with a space on both sides, so every button's width includes
            // padding equal to two space glyphs
            Vector2 saveButtonSize = dd.tinyMenuFont.MeasureString(" Save ");
            Vector2 loadButtonSize = dd.tinyMenuFont.MeasureString(" Load ");
            Vector2 quitButtonSize = dd.tinyMenuFont.MeasureString(" Quit ");
            Vector2 monsterPartyButtonSize = dd.tinyMenuFont.MeasureString(" Monster Parties ");
            // buttons run left to right, each starting 10px past the previous one's right edge,
            // 10px below the top of the 60px bar and 40px tall (60 - 20); for example New starts
            // at x = 10 and Save at New's right edge + 10
            newButtonBounds = new Rectangle(mainMenuBounds.Left+10,mainMenuBounds.Top+10,
                (int)newButtonSize.X,mainMenuBounds.Height - 20);
            saveButtonBounds = new Rectangle(newButtonBounds.Right + 10,mainMenuBounds.Top+10,
                (int)saveButtonSize.X,mainMenuBounds.Height - 20);
            loadButtonBounds = new Rectangle(saveButtonBounds.Right + 10,mainMenuBounds.Top+10,
                (int)loadButtonSize.X,mainMenuBounds.Height - 20);
            quitButtonBounds = new Rectangle(loadButtonBounds.Right + 10,mainMenuBounds.Top+10,
                (int)quitButtonSize.X,mainMenuBounds.Height - 20);
            monsterPartyBounds = new Rectangle(quitButtonBounds.Right + 10, mainMenuBounds.Top + 10, 
                (int)monsterPartyButtonSize.X, mainMenuBounds.Height - 20);
            mapNameBounds = new Rectangle(monsterPartyBounds.Right + 10,mainMenuBounds.Top+10,
                mainMenuBounds.Right - (quitButtonBounds.Right+10) - 10,mainMenuBounds.Height - 20);

            // set up the new map form bounds
            Vector2 acceptButtonSize = dd.tinyMenuFont.MeasureString(" Accept ");
            // the " Depth Stone " width is used as the label width for all five rows of the
            // new-map form so their controls line up in columns
            Vector2 cancelButtonSize = dd.tinyMenuFont.MeasureString(" Cancel ");
            Vector2 mapStoneButtonSize = dd.tinyMenuFont.MeasureString(" Depth Stone ");

            // the form is centred by halving the leftover space; for example a 1280 wide viewport
            // and an 800 wide background give a left edge of (1280 - 800) / 2 = 240, using integer
            // division
            newMapBounds = new Rectangle((dd.Viewport.Width-dd.menuBG.Width)/2,(dd.Viewport.Height-dd.menuBG.Height)/2,
                dd.menuBG.Width,dd.menuBG.Height);
            // Accept is right-aligned 50px in from the form's right edge, with its top 190px (150
            // + 40) above the form's bottom; Cancel sits 10px to its left on the same line
            newMapAcceptBounds = new Rectangle(newMapBounds.Right - 50 - (int)acceptButtonSize.X, 
                newMapBounds.Bottom - 150 - 40, (int)acceptButtonSize.X,40);
            newMapCancelBounds = new Rectangle(newMapAcceptBounds.Left - 10 - (int)cancelButtonSize.X, 
                newMapAcceptBounds.Top, (int)cancelButtonSize.X, 40);
            // the name field is inset 50px on each side, so it is 100px narrower than the form
            newMapMapNameBounds = new Rectangle(newMapBounds.Left + 50, newMapBounds.Top + 150,
                newMapBounds.Width-100, 40);
            // measured from newMapBounds.Top, the name field spans 150 to 190 and the description
            // field spans 200 to 440
            newMapMapDescriptionBounds = new Rectangle(newMapMapNameBounds.Left, 
                newMapMapNameBounds.Bottom + 10, newMapMapNameBounds.Width, 240);
            

            // the dimensions for the map height form
            newMapMapHeightBounds[0] = new Rectangle(newMapMapDescriptionBounds.Left + 20, 
                newMapMapDescriptionBounds.Bottom + 10, (int)mapStoneButtonSize.X, 40);
            // with L the label width, the row's pieces start at offsets 0, L+10, L+60 and L+170
            // from the description's left edge + 20
            newMapMapHeightBounds[1] = new Rectangle(newMapMapHeightBounds[0].Right + 10, 
                newMapMapHeightBounds[0].Top, 40, 40);
            newMapMapHeightBounds[2] = new Rectangle(newMapMapHeightBounds[1].Right + 10, 
                newMapMapHeightBounds[0].Top, 100, 40);
            newMapMapHeightBounds[3] = new Rectangle(newMapMapHeightBounds[2].Right + 10, 
                newMapMapHeightBounds[0].Top, 40, 40);

            // the dimensions for the map width form
            newMapMapWidthBounds[0] = new Rectangle(newMapMapDescriptionBounds.Left + 20, 
                newMapMapHeightBounds[0].Bottom + 10, (int)mapStoneButtonSize.X, 40);
            newMapMapWidthBounds[1] = new Rectangle(newMapMapWidthBounds[0].Right + 10, 
                newMapMapWidthBounds[0].Top, 40, 40);
            newMapMapWidthBounds[2] = new Rectangle(newMapMapWidthBounds[1].Right + 10, 
                newMapMapWidthBounds[0].Top, 100, 40);
            newMapMapWidthBounds[3] = new Rectangle(newMapMapWidthBounds[2].Right + 10, 
                newMapMapWidthBounds[0].Top, 40, 40);

            // the dimensions for the depth stone form
            newMapDepthStoneBounds[0] = new Rectangle(newMapMapDescriptionBounds.Left + 20, 
                newMapMapWidthBounds[0].Bottom + 10, (int)mapStoneButtonSize.X, 40);
            newMapDepthStoneBounds[1] = new Rectangle(newMapDepthStoneBounds[0].Right + 10, 
                newMapDepthStoneBounds[0].Top, 40, 40);
            newMapDepthStoneBounds[2] = new Rectangle(newMapDepthStoneBounds[1].Right + 10, 
                newMapDepthStoneBounds[0].Top, 100, 40);
            newMapDepthStoneBounds[3] = new Rectangle(newMapDepthStoneBounds[2].Right + 10, 
                newMapDepthStoneBounds[0].Top, 40, 40);

            // the dimensions for the depth deep form
            newMapDepthDeepBounds[0] = new Rectangle(newMapMapDescriptionBounds.Left + 20, 
                newMapDepthStoneBounds[0].Bottom + 10, (int)mapStoneButtonSize.X, 40);
            newMapDepthDeepBounds[1] = new Rectangle(newMapDepthDeepBounds[0].Right + 10, 
                newMapDepthDeepBounds[0].Top, 40, 40);
            newMapDepthDeepBounds[2] = new Rectangle(newMapDepthDeepBounds[1].Right + 10, 
                newMapDepthDeepBounds[0].Top, 100, 40);
            newMapDepthDeepBounds[3] = new Rectangle(newMapDepthDeepBounds[2].Right + 10, 
                newMapDepthDeepBounds[0].Top, 40, 40);

            // the dimensions for the background form
            newMapBackgroundBounds[0] = new Rectangle(newMapMapDescriptionBounds.Left + 20, 
                newMapDepthDeepBounds[0].Bottom + 10, (int)mapStoneButtonSize.X, 40);
            newMapBackgroundBounds[1] = new Rectangle(newMapBackgroundBounds[0].Right + 10, 
                newMapBackgroundBounds[0].Top, 40, 40);
            newMapBackgroundBounds[2] = new Rectangle(newMapBackgroundBounds[1].Right + 10, 
                newMapBackgroundBounds[0].Top, 100, 40);
            newMapBackgroundBounds[3] = new Rectangle(newMapBackgroundBounds[2].Right + 10, 
                newMapBackgroundBounds[0].Top, 40, 40);

            // set up our map name entry form
            mapNameEntryBounds = new Rectangle(newMapBounds.Left, newMapBounds.Top + 300,
                newMapBounds.Width, 200);
            mapNameEntryTextFieldBounds = new Rectangle(mapNameEntryBounds.Left + 50,
                mapNameEntryBounds.Top + 50, newMapBounds.Width - 100, 40);
            // Rectangle is a struct, so this copies the Accept bounds; changing Y below moves only
            // the copy and leaves newMapAcceptBounds as it is
            mapNameEntryAcceptBounds = newMapAcceptBounds;
            // this places the button 90px above the panel's bottom, which is 110px below its top
            // for the 200px panel
            mapNameEntryAcceptBounds.Y = mapNameEntryBounds.Bottom - 50 - 40;

            // set up our map description edit form
            editDescriptionBounds = new Rectangle(newMapBounds.Left, newMapBounds.Top + 150,
                newMapBounds.Width, 500);
            editDescriptionTextBounds = new Rectangle(editDescriptionBounds.Left + 20,
                editDescriptionBounds.Top + 20, editDescriptionBounds.Width - 40, 340);
            // Accept is 10px in from the right edge and 50px above the bottom, which leaves it
            // 10px clear of the bottom edge given its 40px height
            editDescriptionAcceptBounds = new Rectangle(editDescriptionBounds.Right - 10 - (int)acceptButtonSize.X, 
                editDescriptionBounds.Bottom - 50, (int)acceptButtonSize.X, 40);


            // default monster parties for testing

            dirtParties = new List<MonsterParty>();
            stoneParties = new List<MonsterParty>();
            deepParties = new List<MonsterParty>();
            bonusParties = new List<MonsterParty>();
            // each party gets a new instance before being filled and added; reusing one instance
            // would put the same party object in a list more than once, so later edits to one
            // entry would show in the other
            MonsterParty mp;
            // six dirt parties are seeded, and the third and sixth contain more than one monster
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
            dirtParties.Add(mp);
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
            dirtParties.Add(mp);
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.GREEN_SLIME);
            mp.AddMonsterToParty(MonsterType.GREEN_SLIME);
            dirtParties.Add(mp);
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.RED_SLIME);
            dirtParties.Add(mp);
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
            dirtParties.Add(mp);
            mp = new MonsterParty(Depth.DIRT);
            mp.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
            mp.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
            mp.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
            dirtParties.Add(mp);
            // stone and deep each get one party, created with the matching Depth value
            mp = new MonsterParty(Depth.STONE);
            mp.AddMonsterToParty(MonsterType.DARK_GUARD);
            stoneParties.Add(mp);
            mp = new MonsterParty(Depth.DEEP);
            mp.AddMonsterToParty(MonsterType.GREEN_DRAGON);
            deepParties.Add(mp);
            // the bonus list is seeded with a party created with Depth.SPECIAL rather than one of
            // the three depth values
            mp = new MonsterParty(Depth.SPECIAL);
            mp.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
            bonusParties.Add(mp);


            // set up monster selection form bounds
            monsterPartyFormBounds = new Rectangle((dd.Viewport.Width - dd.menuBG.Width) / 2,
                (dd.Viewport.Height - dd.menuBG.Height) / 2, dd.menuBG.Width, dd.menuBG.Height);
            // sections are 60px narrower than the form and start 20px in from its left, so the
            // 20px arrow boxes placed at each section's right edge still fall inside the form
            monsterPartyFormDirtBounds = new Rectangle(monsterPartyFormBounds.Left + 20, 
                monsterPartyFormBounds.Top + 150, monsterPartyFormBounds.Width - 60, 140);
            monsterPartyFormStoneBounds = new Rectangle(monsterPartyFormBounds.Left + 20, 
                monsterPartyFormDirtBounds.Bottom + 30, monsterPartyFormBounds.Width - 60, 140);
            monsterPartyFormDeepBounds = new Rectangle(monsterPartyFormBounds.Left + 20, 
                monsterPartyFormStoneBounds.Bottom + 30, monsterPartyFormBounds.Width - 60, 140);
            monsterPartyFormBonusBounds = new Rectangle(monsterPartyFormBounds.Left + 20, 
                monsterPartyFormDeepBounds.Bottom + 30, monsterPartyFormBounds.Width - 60, 140);
            // the arrows at each index line up with that section's row bounds array and top index
            upArrows[0] = new Rectangle(monsterPartyFormDirtBounds.Right, 
                monsterPartyFormDirtBounds.Top, 20, 20);
            downArrows[0] = new Rectangle(monsterPartyFormDirtBounds.Right,
                monsterPartyFormDirtBounds.Bottom-20, 20, 20);
            upArrows[1] = new Rectangle(monsterPartyFormStoneBounds.Right,
                monsterPartyFormStoneBounds.Top, 20, 20);
            downArrows[1] = new Rectangle(monsterPartyFormStoneBounds.Right,
                monsterPartyFormStoneBounds.Bottom - 20, 20, 20);
            upArrows[2] = new Rectangle(monsterPartyFormDeepBounds.Right,
                monsterPartyFormDeepBounds.Top, 20, 20);
            downArrows[2] = new Rectangle(monsterPartyFormDeepBounds.Right,
                monsterPartyFormDeepBounds.Bottom - 20, 20, 20);
            upArrows[3] = new Rectangle(monsterPartyFormBonusBounds.Right,
                monsterPartyFormBonusBounds.Top, 20, 20);
            downArrows[3] = new Rectangle(monsterPartyFormBonusBounds.Right,
                monsterPartyFormBonusBounds.Bottom - 20, 20, 20);
            // the Accept button is inset 50px from the right edge and placed 150px above the
            // form's bottom
            monsterPartyFormAcceptBounds = new Rectangle(monsterPartyFormBounds.Right - 50 - (int)acceptButtonSize.X,
                monsterPartyFormBounds.Bottom - 150, (int)acceptButtonSize.X, 40);

            // set up the monster party bounds for the dirt, stone, deep, and bonus sections
            
            // dirt parties
            dirtPartyBounds[0] = new Rectangle(monsterPartyFormDirtBounds.Left + 10,
                monsterPartyFormDirtBounds.Top+3, monsterPartyFormDirtBounds.Width - 20, 30);
            dirtPartyBounds[1] = new Rectangle(monsterPartyFormDirtBounds.Left + 10,
                dirtPartyBounds[0].Bottom + 5, monsterPartyFormDirtBounds.Width - 20, 30);
            dirtPartyBounds[2] = new Rectangle(monsterPartyFormDirtBounds.Left + 10,
                dirtPartyBounds[1].Bottom + 5, monsterPartyFormDirtBounds.Width - 20, 30);
            dirtPartyBounds[3] = new Rectangle(monsterPartyFormDirtBounds.Left + 10,
                dirtPartyBounds[2].Bottom + 5, monsterPartyFormDirtBounds.Width - 20, 30);

            // stone parties
            stonePartyBounds[0] = new Rectangle(monsterPartyFormStoneBounds.Left + 10,
                monsterPartyFormStoneBounds.Top+3, monsterPartyFormStoneBounds.Width - 20, 30);
            stonePartyBounds[1] = new Rectangle(monsterPartyFormStoneBounds.Left + 10,
                stonePartyBounds[0].Bottom + 5, monsterPartyFormStoneBounds.Width - 20, 30);
            stonePartyBounds[2] = new Rectangle(monsterPartyFormStoneBounds.Left + 10,
                stonePartyBounds[1].Bottom + 5, monsterPartyFormStoneBounds.Width - 20, 30);
            stonePartyBounds[3] = new Rectangle(monsterPartyFormStoneBounds.Left + 10,
                stonePartyBounds[2].Bottom + 5, monsterPartyFormStoneBounds.Width - 20, 30);

            // deep parties
            deepPartyBounds[0] = new Rectangle(monsterPartyFormDeepBounds.Left + 10,
                monsterPartyFormDeepBounds.Top+3, monsterPartyFormDeepBounds.Width - 20, 30);
            deepPartyBounds[1] = new Rectangle(monsterPartyFormDeepBounds.Left + 10,
                deepPartyBounds[0].Bottom + 5, monsterPartyFormDeepBounds.Width - 20, 30);
            deepPartyBounds[2] = new Rectangle(monsterPartyFormDeepBounds.Left + 10,
                deepPartyBounds[1].Bottom + 5, monsterPartyFormDeepBounds.Width - 20, 30);
            deepPartyBounds[3] = new Rectangle(monsterPartyFormDeepBounds.Left + 10,
                deepPartyBounds[2].Bottom + 5, monsterPartyFormDeepBounds.Width - 20, 30);

            // bonus parties
            bonusPartyBounds[0] = new Rectangle(monsterPartyFormBonusBounds.Left + 10,
                monsterPartyFormBonusBounds.Top+3, monsterPartyFormBonusBounds.Width - 20, 30);
            bonusPartyBounds[1] = new Rectangle(monsterPartyFormBonusBounds.Left + 10,
                bonusPartyBounds[0].Bottom + 5, monsterPartyFormBonusBounds.Width - 20, 30);
            bonusPartyBounds[2] = new Rectangle(monsterPartyFormBonusBounds.Left + 10,
                bonusPartyBounds[1].Bottom + 5, monsterPartyFormBonusBounds.Width - 20, 30);
            bonusPartyBounds[3] = new Rectangle(monsterPartyFormBonusBounds.Left + 10,
                bonusPartyBounds[2].Bottom + 5, monsterPartyFormBonusBounds.Width - 20, 30);

            // set up the add monster party form
            addMonsterPartyFormBounds = new Rectangle( monsterPartyFormDirtBounds.Left + 20, 
                (dd.Viewport.Height - 400)/2, monsterPartyFormDirtBounds.Width, 400);
            // Accept is 20px in from the panel's right edge and 60px above its bottom; Cancel sits
            // 10px to its left
            addMonsterPartyFormAcceptBounds = new Rectangle(
                addMonsterPartyFormBounds.Right - 20 - (int)acceptButtonSize.X,
                addMonsterPartyFormBounds.Bottom - 60, (int)acceptButtonSize.X, 40);
            addMonsterPartyFormCancelBounds = new Rectangle(addMonsterPartyFormAcceptBounds.Left - 10 - (int)cancelButtonSize.X,
                addMonsterPartyFormAcceptBounds.Top, (int)cancelButtonSize.X, 40);
            // the text row sits 70px below the panel's top, inset 20px on each side, so its bottom
            // is 110px below that top
            addMonsterPartyFormTextBounds = new Rectangle(addMonsterPartyFormBounds.Left + 20,
                addMonsterPartyFormBounds.Top + 70, addMonsterPartyFormBounds.Width - 40, 40);
            // the 20 cells are 40x40 with 10px gaps, laid out in rows of 5, 6, 2, 4 and 3 cells
            // (indices 0-4, 5-10, 11-12, 13-16, 17-19); the rows start 10, 60, 110, 160 and 210px
            // below the text row
            addMonsterPartyMonsterBounds[0] = new Rectangle(addMonsterPartyFormBounds.Left + 10,
                addMonsterPartyFormTextBounds.Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[1] = new Rectangle(addMonsterPartyMonsterBounds[0].Right + 10,
                addMonsterPartyMonsterBounds[0].Top, 40, 40);
            addMonsterPartyMonsterBounds[2] = new Rectangle(addMonsterPartyMonsterBounds[1].Right + 10,
                addMonsterPartyMonsterBounds[0].Top, 40, 40);
            addMonsterPartyMonsterBounds[3] = new Rectangle(addMonsterPartyMonsterBounds[2].Right + 10,
                addMonsterPartyMonsterBounds[0].Top, 40, 40);
            addMonsterPartyMonsterBounds[4] = new Rectangle(addMonsterPartyMonsterBounds[3].Right + 10,
                addMonsterPartyMonsterBounds[0].Top, 40, 40);
            // each new row starts back at cell 0's left edge and takes its top from the bottom of
            // a cell in the row above, so cells must be assigned in index order
            addMonsterPartyMonsterBounds[5] = new Rectangle(addMonsterPartyMonsterBounds[0].Left,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[6] = new Rectangle(addMonsterPartyMonsterBounds[5].Right + 10,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[7] = new Rectangle(addMonsterPartyMonsterBounds[6].Right + 10,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[8] = new Rectangle(addMonsterPartyMonsterBounds[7].Right + 10,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[9] = new Rectangle(addMonsterPartyMonsterBounds[8].Right + 10,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[10] = new Rectangle(addMonsterPartyMonsterBounds[9].Right + 10,
                addMonsterPartyMonsterBounds[0].Bottom + 10, 40, 40);
            // row three is placed below cell 9, one cell of the second row, and holds only cells
            // 11 and 12
            addMonsterPartyMonsterBounds[11] = new Rectangle(addMonsterPartyMonsterBounds[0].Left,
                addMonsterPartyMonsterBounds[9].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[12] = new Rectangle(addMonsterPartyMonsterBounds[11].Right + 10,
                addMonsterPartyMonsterBounds[9].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[13] = new Rectangle(addMonsterPartyMonsterBounds[0].Left,
                addMonsterPartyMonsterBounds[11].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[14] = new Rectangle(addMonsterPartyMonsterBounds[13].Right + 10,
                addMonsterPartyMonsterBounds[11].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[15] = new Rectangle(addMonsterPartyMonsterBounds[14].Right + 10,
                addMonsterPartyMonsterBounds[11].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[16] = new Rectangle(addMonsterPartyMonsterBounds[15].Right + 10,
                addMonsterPartyMonsterBounds[11].Bottom + 10, 40, 40);
            // cell 17 starts the last row below cell 16, and cells 18 and 19 reuse its Top
            addMonsterPartyMonsterBounds[17] = new Rectangle(addMonsterPartyMonsterBounds[0].Left,
                addMonsterPartyMonsterBounds[16].Bottom + 10, 40, 40);
            addMonsterPartyMonsterBounds[18] = new Rectangle(addMonsterPartyMonsterBounds[17].Right + 10,
                addMonsterPartyMonsterBounds[17].Top, 40, 40);
            addMonsterPartyMonsterBounds[19] = new Rectangle(addMonsterPartyMonsterBounds[18].Right + 10,
                addMonsterPartyMonsterBounds[17].Top, 40, 40);

            // set up the load form
            loadFormBounds = new Rectangle( monsterPartyFormBounds.Left,
                (dd.Viewport.Height - 270) / 2, monsterPartyFormBounds.Width, 270);
            // Cancel is right-aligned 20px in and placed 60px above the bottom of the load form
            loadFormCancelBounds = new Rectangle(loadFormBounds.Right - (int)cancelButtonSize.X - 20,
                loadFormBounds.Bottom-60, (int)cancelButtonSize.X, 40);
            // the listing starts 50px below the form's top, is 140px tall and is 60px narrower
            // than the form, leaving room for the 20px arrow boxes at its right edge
            loadFormMapListingBounds = new Rectangle(loadFormBounds.Left + 20,
                loadFormBounds.Top + 50, loadFormBounds.Width-60, 140);
            // the four map rows use the same 3px, 30px and 5px spacing as the party rows, so four
            // map names show at a time
            loadFormMapsBounds[0] = new Rectangle(loadFormMapListingBounds.Left + 10,
                loadFormMapListingBounds.Top + 3, loadFormMapListingBounds.Width - 20, 30);
            loadFormMapsBounds[1] = new Rectangle(loadFormMapListingBounds.Left + 10,
                loadFormMapsBounds[0].Bottom + 5, loadFormMapListingBounds.Width - 20, 30);
            loadFormMapsBounds[2] = new Rectangle(loadFormMapListingBounds.Left + 10,
                loadFormMapsBounds[1].Bottom + 5, loadFormMapListingBounds.Width - 20, 30);
            loadFormMapsBounds[3] = new Rectangle(loadFormMapListingBounds.Left + 10,
                loadFormMapsBounds[2].Bottom + 5, loadFormMapListingBounds.Width - 20, 30);
            // the down-side arrow sits flush with the listing's bottom and the up-side arrow at
            // its top, matching how the party sections place their arrows
            loadFormArrowBounds[1] = new Rectangle(loadFormMapListingBounds.Right,
                loadFormMapListingBounds.Bottom-20, 20, 20);
            loadFormArrowBounds[0] = new Rectangle(loadFormMapListingBounds.Right,
                loadFormMapListingBounds.Top, 20, 20);

        }
    }
}
