/*
 * Draws a row of five stat panels for the current player's dwarves, slides them up from below the
 * screen and back down, and enlarges the selected panel to show that dwarf's details. Init must
 * run first because it allocates the rectangle arrays, and Load must run before Draw. Update is
 * called each frame and runs UpdateBounds while a slide is in progress or after Next, Previous or
 * Reset move the cursor. UpdateBounds recomputes every layout rectangle from origin, curCenter and
 * cursorLoc, throttled by FRAMEDELAY. Draw only reads those rectangles, and DontUpdate makes it
 * reuse the player colour cached by an earlier call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// One instance holds the layout and animation state of the whole five-panel row, not of a
    /// single panel.
    /// </summary>
    public class Statbox
    {
        
        //Holds the bounds of each drawstatbox
        public Rectangle[] bounds;

        private const int NUM_FACES_X = 5;
        private const int NUM_FACES_Y = 4;

        /// <summary>
        /// The slide step is the screen width times this value, truncated: a 1280-pixel-wide screen
        /// gives (int)11.52 = 11 pixels per step.
        /// </summary>
        private const float ANIMATION_COEFF = 0.009f;

        /// <summary>
        /// Minimum gap between two applied layout updates, measured in the same units as the gt
        /// value passed to Update.
        /// </summary>
        private const float FRAMEDELAY = 10f;

        /// <summary>
        /// Resting position of the row: X anchors the left edge of the row and Y is where the
        /// upward slide stops.
        /// </summary>
        private Vector2 origin;
        /// <summary>
        /// Current animated top of the selected panel; UpdateBounds reads only its Y, which moves
        /// between origin.Y and screenHeight.
        /// </summary>
        private Vector2 curCenter;
        /// <summary>
        /// Index 0 to 4 of the enlarged panel; Next and Previous wrap it around.
        /// </summary>
        private int cursorLoc;
        /// <summary>
        /// Pixels that curCenter.Y moves per applied step, fixed at construction from the screen
        /// width.
        /// </summary>
        int animationAmmount;
        /// <summary>
        /// The downward slide ends once curCenter.Y reaches this value, which leaves the row just
        /// below the visible area.
        /// </summary>
        int screenHeight;
        /// <summary>
        /// The gt of the last step that passed the FRAMEDELAY check, compared against on each later
        /// call.
        /// </summary>
        private double previousGT;

        /// <summary>
        /// One name plate rectangle per panel; index i sits inside bounds[i].
        /// </summary>
        private Rectangle[] names;
        /// <summary>
        /// This rectangle and the ones after it belong only to the selected panel and are placed
        /// relative to bounds[cursorLoc].
        /// </summary>
        private Rectangle portrait;
        private Rectangle relic;
        private Rectangle[] treasures;
        private Rectangle dwarfType;
        private Rectangle heart;
        private Rectangle boot;
        private Rectangle[] swords;
        /// <summary>
        /// Draw narrows this rectangle's width to the fill amount, and each applied layout update
        /// resets it to 48.
        /// </summary>
        private Rectangle hpBar;
        private Rectangle moveBar;
        private Rectangle hpBox;
        private Rectangle moveBox;




        //The drawstatbox texture
        private Texture2D statboxTexture;
        /// <summary>
        /// Shared sheet taken from the game in Load; it supplies the type icons, swords, heart,
        /// boot and bar fill.
        /// </summary>
        private Texture2D dwarfObjects;
       
       private static SpriteFont statboxFont;//font used for names in statboxes
       /// <summary>
       /// Fallback font used when a name measured in statboxFont is wider than 132 pixels. These
       /// fonts are static, so Load on any instance replaces them for every instance.
       /// </summary>
       private static SpriteFont statboxFontSmall;
       /// <summary>
       /// Font for the "current/max" text drawn over the HP and move bars.
       /// </summary>
       private static SpriteFont smallNumberFont;

        /// <summary>
        /// While true, Update runs UpdateBounds every frame, and input is not handed back to the
        /// InputHandler.
        /// </summary>
        private bool isAnimating;
        /// <summary>
        /// Set by Next, Previous and Reset so that the next Update lays the row out again at its
        /// current height without advancing the slide.
        /// </summary>
        private bool movedCursor;
        /// <summary>
        /// Direction of the slide. It flips when a slide finishes, and AnimateOn or AnimateOff set
        /// it explicitly.
        /// </summary>
        private bool isMovingUp;
        /// <summary>
        /// When true, Draw keeps the colour and owner from the last unfrozen call, skips the name
        /// plate background and does not darken moved dwarves.
        /// </summary>
        private bool dontUpdate;

        /// <summary>
        /// Tint for name plates, treasure slots and the relic frame, cached so that a frozen Draw
        /// can still use it.
        /// </summary>
        private Color previousColor;
        private PlayerColor previousPlayerColor;

        private DelveDeeper game;

        /// <summary>
        /// Stores the screen size and the game reference. The rectangle arrays do not exist until
        /// Init runs.
        /// </summary>
        public Statbox(Vector2 incOrigin, int incScreenWidth, int incScreenHeight, DelveDeeper game)
        {
            this.game = game;
            origin = incOrigin;
            // curCenter starts at origin, so an upward slide from this state reaches origin.Y on
            // its first step and stops there.
            curCenter = incOrigin;
            screenHeight = incScreenHeight;
            animationAmmount = (int)(incScreenWidth * ANIMATION_COEFF);
            cursorLoc = 0;

            isMovingUp = true;
        }

        public void Init()
        {
            // Off-screen placeholder with zero size, so nothing is visible before the first layout
            // update that passes the throttle.
            Rectangle initRectangle = new Rectangle(-1000, -1000, 0, 0);

            bounds = new Rectangle[5] { initRectangle, initRectangle, initRectangle, initRectangle, initRectangle };
            names = new Rectangle[5] { initRectangle, initRectangle, initRectangle, initRectangle, initRectangle};
            portrait = initRectangle;
            relic = initRectangle;
            dwarfType = initRectangle;
            heart = initRectangle;
            boot = initRectangle;
            hpBar = initRectangle;
            moveBar = initRectangle;
            hpBox = initRectangle;
            moveBox = initRectangle;

            swords = new Rectangle[3] { initRectangle, initRectangle, initRectangle };
            treasures = new Rectangle[6] { initRectangle, initRectangle, initRectangle, initRectangle, initRectangle, initRectangle };

            relic = initRectangle;

            // previousGT starts at 0, so this call with gt 0 fails the FRAMEDELAY check and
            // changes nothing. Every rectangle stays at the placeholder until Update runs
            // UpdateBounds with a later time.
            UpdateBounds(0);
        }

        public void Load(ContentManager content)
        {
            // The panel frames, name plates, bar boxes, treasure slots and relic frame all come
            // from this one sheet.
            statboxTexture = content.Load<Texture2D>("Statboxes\\statboxSheet");
            dwarfObjects = game.dwarfObjects;
            statboxFont = game.cookies14;
            statboxFontSmall = game.cookies12;
            smallNumberFont = content.Load<SpriteFont>("Fonts\\testfont");
        }

        /// <summary>
        /// gt is compared with previousGT and FRAMEDELAY inside UpdateBounds, so callers must pass
        /// a value that increases over time.
        /// </summary>
        public void Update(double gt, InputHandler inputHandler)
        {
            if (isAnimating)
            {
                UpdateBounds(gt);
            }
            // If this flag and isAnimating are both set, the first call above already sees
            // movedCursor true and only lays out again. The second call then fails the throttle
            // because previousGT equals gt.
            if (movedCursor)
            {
                UpdateBounds(gt);
                movedCursor = false;
            }
            // Input is handed back only once no slide is running. This method only ever sets the
            // flag to true.
            if (!isAnimating && !inputHandler.AllowInput)
            {
                inputHandler.AllowInput = true;
            }
        }

        //We draw a statbox for each dwarf owned by the player
        public void Draw(SpriteBatch spriteBatch, Texture2D treasureTexture, Texture2D relicTexture, Texture2D dwarfPortraits, PlayerColor playerColor, List<Dwarf> dwarves, List<Relic> relicData, bool[] movedDwarves)
        {
            // The enum colour is mapped once here and cached together with the player, so frozen
            // draws tint with the same colour. A colour that is not listed falls back to white.
            if (!dontUpdate)
            {
                //Set the player color
                switch (playerColor)
                {
                    case PlayerColor.RED: previousColor = Color.Red;
                        break;
                    case PlayerColor.BLUE: previousColor = Color.Blue;
                        break;
                    case PlayerColor.GREEN: previousColor = Color.LawnGreen;
                        break;
                    case PlayerColor.YELLOW: previousColor = Color.Yellow;
                        break;
                    default: previousColor = Color.White;
                        break;
                }

                previousPlayerColor = playerColor;
            }

            // All panels are drawn in one deferred batch with non-premultiplied alpha, which the
            // sheet's transparency needs.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // All five frames are drawn even when the player owns fewer dwarves. The selected
            // frame uses the 195x260 source and the others use 160x115, matching the sizes
            // UpdateBounds gives them.
            for (int i = 0; i < 5; i++)
            {
                if (cursorLoc == i)
                {
                    spriteBatch.Draw(statboxTexture, bounds[i], new Rectangle(0, 0, 195, 260), Color.White);
                }
                else
                {
                    spriteBatch.Draw(statboxTexture, bounds[i], new Rectangle(0, 260, 160, 115), Color.White);
                }
            }

            // Counts only this player's dwarves, so the n-th owned dwarf fills panel n.
            // movedDwarves is indexed by this counter, not by i.
            int nameIndex = 0;

            for (int i = 0; i < dwarves.Count; i++)
            {
                if (!dontUpdate)
                {
                    //Only draw the statboxes for the dwarves owned by the player
                    if (dwarves[i].Owner == playerColor)
                    {
                        spriteBatch.Draw(statboxTexture, names[nameIndex], new Rectangle(0, 375, 140, 20), previousColor);

                        Vector2 stringSize = statboxFont.MeasureString(dwarves[i].Name);

                        // Names wider than 132 pixels are measured again and drawn in the smaller
                        // font. Centring example: a plate at Left 30 with Width 120 and a text 100
                        // wide puts the text at x = 30 + 10 = 40, with a further 2-pixel drop on
                        // Y.
                        if (stringSize.X > 132)
                        {
                            stringSize = statboxFontSmall.MeasureString(dwarves[i].Name);
                            spriteBatch.DrawString(statboxFontSmall, dwarves[i].Name, new Vector2(names[nameIndex].Left + (names[nameIndex].Width - stringSize.X) * 0.5f, names[nameIndex].Top + 2 + (names[nameIndex].Height - stringSize.Y) * 0.5f), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(statboxFont, dwarves[i].Name, new Vector2(names[nameIndex].Left + (names[nameIndex].Width - stringSize.X) * 0.5f, names[nameIndex].Top + 2 + (names[nameIndex].Height - stringSize.Y) * 0.5f), Color.White);
                        }
                        // Full details are drawn only for the dwarf in the selected panel; the
                        // other panels show just the name.
                        if (nameIndex == cursorLoc)
                        {
                            // The type picks the icon column (0, 25 or 50) and how much is drawn.
                            // A scout gets 1 sword and 3 treasure slots, a miner 2 and 6, and a
                            // fighter 3 and 4. Any other type draws none of these.
                            switch (dwarves[i].DwarfType)
                            {
                                case DwarfType.SCOUT: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(0, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                                case DwarfType.MINER: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(25, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[1], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[3], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[4], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[5], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                                case DwarfType.FIGHTER: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(50, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[1], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[2], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[3], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                            }

                            //Display the HP values of each dwarf
                            spriteBatch.Draw(dwarfObjects, heart, new Rectangle(0, 25, 20, 20), Color.White);

                            //Display the moves of each dwarf
                            spriteBatch.Draw(dwarfObjects, boot, new Rectangle(40, 25, 20, 20), Color.White);

                            spriteBatch.Draw(statboxTexture, hpBox, new Rectangle(140, 375, 48, 20), Color.White);
                            // Fill width is proportional to HP, for example Hp 3 of MaxHp 4 gives
                            // 36 pixels. The source width is cut to the same 36, so the fill is
                            // cropped rather than stretched.
                            float hpCoeff = 48 * ((float)dwarves[i].Hp / (float)dwarves[i].MaxHp);
                            hpBar.Width = (int)hpCoeff;
                            spriteBatch.Draw(dwarfObjects, hpBar, new Rectangle(0, 45, (int)hpCoeff, 18), Color.OrangeRed);
                            string hpString = dwarves[i].Hp + "/" + dwarves[i].MaxHp;
                            Vector2 hpStringSize = smallNumberFont.MeasureString(hpString);
                            // Centres the text inside the 50x20 box with the same half-difference
                            // rule used for the names.
                            spriteBatch.DrawString(smallNumberFont, hpString, new Vector2(hpBox.Left + (hpBox.Width - hpStringSize.X) * 0.5f, hpBox.Top + (hpBox.Height - hpStringSize.Y) * 0.5f), Color.White);

                            spriteBatch.Draw(statboxTexture, moveBox, new Rectangle(140, 375, 48, 20), Color.White);

                            // Same cropped fill as the HP bar, scaled by remaining moves over
                            // Move.
                            float moveCoeff = 48 * ((float)dwarves[i].MovesRemaining / (float)dwarves[i].Move);
                            moveBar.Width = (int)moveCoeff;
                            spriteBatch.Draw(dwarfObjects, moveBar, new Rectangle(0, 45, (int)moveCoeff, 18), Color.MediumSpringGreen);
                            string moveString = dwarves[i].MovesRemaining + "/" + dwarves[i].Move;
                            Vector2 moveStringSize = smallNumberFont.MeasureString(moveString);
                            spriteBatch.DrawString(smallNumberFont, moveString, new Vector2(moveBox.Left + (moveBox.Width - moveStringSize.X) * 0.5f, moveBox.Top + (moveBox.Height - moveStringSize.Y) * 0.5f), Color.White);



                            //Draw the dwarf's portrait
                            Rectangle dwarfPortraitBounds = new Rectangle(96 * dwarves[i].PortLocX - 96, 96 * dwarves[i].PortLocY - 96, 96, 96);

                            // The portrait rectangle treats PortLocX and PortLocY as 1-based cells
                            // of a 96-pixel grid, so (2,1) selects source (96,0). A moved dwarf is
                            // darkened, and zero or negative HP turns it red; the HP check runs
                            // last, so red wins.
                            Color portraitColor = Color.White;
                            if (movedDwarves[nameIndex])
                            {
                                portraitColor = Color.DarkSlateGray;
                            }

                            if (dwarves[i].Hp <= 0)
                            {
                                portraitColor = Color.Red;
                            }

                            spriteBatch.Draw(dwarfPortraits, portrait, dwarfPortraitBounds, portraitColor);

                            //Draw the dwarf's treasures
                            for (int j = 0; j < dwarves[i].Treasures.Count; j++)
                            {
                                TreasureType tt = dwarves[i].Treasures[j];
                                // Treasure j goes into slot j in list order, and each treasure
                                // type picks its icon from the treasure sheet.
                                spriteBatch.Draw(treasureTexture, treasures[j], GetTreasureTexture(tt), Color.White);
                            }

                            //Draw the relic if the dwarf has one
                            spriteBatch.Draw(statboxTexture, relic, new Rectangle(0, 395, 50, 50), previousColor);
                            // A RelicIndex of -1 means no relic. Otherwise the relic's TextureLocX
                            // of 1, 2 or 3 selects a source column 100 pixels apart, and other
                            // values leave only the frame.
                            if (dwarves[i].RelicIndex != -1)
                            {
                                switch ((int)relicData[dwarves[i].RelicIndex].TextureLocX)
                                {
                                    case 1: spriteBatch.Draw(relicTexture, relic, new Rectangle(25, 50, 50, 50), Color.White);
                                        break;
                                    case 2: spriteBatch.Draw(relicTexture, relic, new Rectangle(125, 50, 50, 50), Color.White);
                                        break;
                                    case 3: spriteBatch.Draw(relicTexture, relic, new Rectangle(225, 50, 50, 50), Color.White);
                                        break;
                                }
                            }
                        }

                        // Advanced only for owned dwarves, keeping panel slots contiguous however
                        // the dwarf list is ordered.
                        nameIndex++;
                    }
                }
                else
                {
                    // Frozen branch: it matches owners against the cached player and otherwise
                    // mirrors the branch above. It does not draw the name plate background and
                    // does not apply moved-dwarf shading.
                    if (dwarves[i].Owner == previousPlayerColor)
                    {
                        Vector2 stringSize = statboxFont.MeasureString(dwarves[i].Name);

                        if (stringSize.X > 132)
                        {
                            stringSize = statboxFontSmall.MeasureString(dwarves[i].Name);
                            spriteBatch.DrawString(statboxFontSmall, dwarves[i].Name, new Vector2(names[nameIndex].Left + (names[nameIndex].Width - stringSize.X) * 0.5f, names[nameIndex].Top + 2 + (names[nameIndex].Height - stringSize.Y) * 0.5f), Color.White);
                        }
                        else
                        {
                            spriteBatch.DrawString(statboxFont, dwarves[i].Name, new Vector2(names[nameIndex].Left + (names[nameIndex].Width - stringSize.X) * 0.5f, names[nameIndex].Top + 2 + (names[nameIndex].Height - stringSize.Y) * 0.5f), Color.White);
                        }
                        if (nameIndex == cursorLoc)
                        {
                            switch (dwarves[i].DwarfType)
                            {
                                case DwarfType.SCOUT: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(0, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                                case DwarfType.MINER: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(25, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[1], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[3], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[4], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[5], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                                case DwarfType.FIGHTER: spriteBatch.Draw(dwarfObjects, dwarfType, new Rectangle(50, 0, 25, 25), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[0], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[1], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(dwarfObjects, swords[2], new Rectangle(20, 25, 20, 20), Color.White);
                                    spriteBatch.Draw(statboxTexture, treasures[0], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[1], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[2], new Rectangle(160, 260, 25, 25), previousColor);
                                    spriteBatch.Draw(statboxTexture, treasures[3], new Rectangle(160, 260, 25, 25), previousColor);
                                    break;
                            }

                            //Display the HP values of each dwarf
                            spriteBatch.Draw(dwarfObjects, heart, new Rectangle(0, 25, 20, 20), Color.White);

                            //Display the moves of each dwarf
                            spriteBatch.Draw(dwarfObjects, boot, new Rectangle(40, 25, 20, 20), Color.White);

                            spriteBatch.Draw(statboxTexture, hpBox, new Rectangle(140, 375, 48, 20), Color.White);
                            float hpCoeff = 48 * ((float)dwarves[i].Hp / (float)dwarves[i].MaxHp);
                            hpBar.Width = (int)hpCoeff;
                            spriteBatch.Draw(dwarfObjects, hpBar, new Rectangle(0, 45, (int)hpCoeff, 18), Color.OrangeRed);
                            string hpString = dwarves[i].Hp + "/" + dwarves[i].MaxHp;
                            Vector2 hpStringSize = smallNumberFont.MeasureString(hpString);
                            spriteBatch.DrawString(smallNumberFont, hpString, new Vector2(hpBox.Left + (hpBox.Width - hpStringSize.X) * 0.5f, hpBox.Top + (hpBox.Height - hpStringSize.Y) * 0.5f), Color.White);

                            spriteBatch.Draw(statboxTexture, moveBox, new Rectangle(140, 375, 48, 20), Color.White);

                            float moveCoeff = 48 * ((float)dwarves[i].MovesRemaining / (float)dwarves[i].Move);
                            moveBar.Width = (int)moveCoeff;
                            spriteBatch.Draw(dwarfObjects, moveBar, new Rectangle(0, 45, (int)moveCoeff, 18), Color.MediumSpringGreen);
                            string moveString = dwarves[i].MovesRemaining + "/" + dwarves[i].Move;
                            Vector2 moveStringSize = smallNumberFont.MeasureString(moveString);
                            spriteBatch.DrawString(smallNumberFont, moveString, new Vector2(moveBox.Left + (moveBox.Width - moveStringSize.X) * 0.5f, moveBox.Top + (moveBox.Height - moveStringSize.Y) * 0.5f), Color.White);



                            //Draw the dwarf's portrait
                            Rectangle dwarfPortraitBounds = new Rectangle(96 * dwarves[i].PortLocX - 96, 96 * dwarves[i].PortLocY - 96, 96, 96);

                            // Only dead dwarves are tinted here. movedDwarves is not consulted in
                            // the frozen branch.
                            Color portraitColor = Color.White;

                            if (dwarves[i].Hp <= 0)
                            {
                                portraitColor = Color.Red;
                            }

                            spriteBatch.Draw(dwarfPortraits, portrait, dwarfPortraitBounds, portraitColor);

                            //Draw the dwarf's treasures
                            for (int j = 0; j < dwarves[i].Treasures.Count; j++)
                            {
                                TreasureType tt = dwarves[i].Treasures[j];
                                spriteBatch.Draw(treasureTexture, treasures[j], GetTreasureTexture(tt), Color.White);
                            }

                            //Draw the relic if the dwarf has one
                            spriteBatch.Draw(statboxTexture, relic, new Rectangle(0, 395, 50, 50), previousColor);
                            if (dwarves[i].RelicIndex != -1)
                            {
                                switch ((int)relicData[dwarves[i].RelicIndex].TextureLocX)
                                {
                                    case 1: spriteBatch.Draw(relicTexture, relic, new Rectangle(25, 50, 50, 50), Color.White);
                                        break;
                                    case 2: spriteBatch.Draw(relicTexture, relic, new Rectangle(125, 50, 50, 50), Color.White);
                                        break;
                                    case 3: spriteBatch.Draw(relicTexture, relic, new Rectangle(225, 50, 50, 50), Color.White);
                                        break;
                                }
                            }
                        }

                        nameIndex++;
                    }
                }
            }

            spriteBatch.End();
        }

        //Move the cursor to the next drawstatbox
        public void Next()
        {
            // Wraps from 4 to 0. The new layout is applied by the next Update, through
            // movedCursor.
            if (++cursorLoc == 5)
            {
                cursorLoc = 0;
            }

            movedCursor = true;
        }

        //Move the cursor to the previous drawstatbox
        public void Previous()
        {
            // Wraps from 0 to 4. The new layout is applied by the next Update, like Next.
            if (--cursorLoc == -1)
            {
                cursorLoc = 4;
            }

            movedCursor = true;
        }

        public void Reset()
        {
            // A relayout is requested only when the selection actually changes.
            if (cursorLoc != 0)
            {
                movedCursor = true;
            }
            cursorLoc = 0;
        }

        //Animate the statboxes on the screen
        public void AnimateOn()
        {
            // Starts a slide or turns a running one around mid-way. It continues from wherever
            // curCenter.Y currently is.
            if (!isAnimating)
            {
                isAnimating = true;
            }

            if (!isMovingUp)
            {
                isMovingUp = true;
            }
        }

        //Animate the statboxes off the screen
        public void AnimateOff()
        {
            // Starts or reverses the slide towards the bottom of the screen, from the current
            // curCenter.Y.
            if (!isAnimating)
            {
                isAnimating = true;
            }

            if (isMovingUp)
            {
                isMovingUp = false;
            }
        }

        /// <summary>
        /// Source rectangles are stacked in one 25-pixel column of the treasure sheet. A type that
        /// is not listed returns an empty rectangle, so nothing visible is drawn.
        /// </summary>
        private Rectangle GetTreasureTexture(TreasureType tt)
        {
            Rectangle returnRect = new Rectangle();

            switch (tt)
            {
                case TreasureType.GOLD: returnRect = new Rectangle(0, 0, 25, 25);
                    break;
                case TreasureType.GEM: returnRect = new Rectangle(0, 25, 25, 25);
                    break;
                case TreasureType.MITHRIL: returnRect = new Rectangle(0, 50, 25, 25);
                    break;
            }

            return returnRect;
        }

        //Update the current and dwarf type bounds
        private void UpdateBounds(double gt)
        {
            // Throttle: with FRAMEDELAY 10, a call at gt 105 after a step at 100 is skipped, and a
            // call at gt 110 proceeds. A skipped call leaves the layout untouched as well as the
            // position.
            if (gt - previousGT >= FRAMEDELAY)
            {
                // After a cursor move, the row is laid out again at its current height and the
                // slide position is not advanced.
                if (!movedCursor)
                {
                    //Move up
                    if (isMovingUp)
                    {
                        // Moving up lowers Y. Once the row reaches origin.Y it is clamped there
                        // and the slide ends, with the direction primed for a later downward
                        // slide.
                        curCenter.Y -= animationAmmount;
                        if (curCenter.Y <= origin.Y)
                        {
                            curCenter.Y = origin.Y;
                            isAnimating = false;
                            isMovingUp = false;
                        }
                    }
                    else //Move down
                    {
                        // There is no clamp on the way down. The slide ends on the first step at
                        // or past screenHeight, and the direction is primed to come back up.
                        curCenter.Y += animationAmmount;
                        if (curCenter.Y >= screenHeight)
                        {
                            isAnimating = false;
                            isMovingUp = true;
                        }
                    }
                }
                // Panels are laid out left to right from 10 pixels after origin.X. With cursorLoc
                // 1 the left edges are at +10, +170, +365, +525 and +685.
                int boxOffsetX = 10;
                for (int i = 0; i < 5; i++)
                {
                    if (i == cursorLoc)
                    {
                        bounds[i] = new Rectangle((int)(origin.X) + boxOffsetX, (int)(curCenter.Y), 195, 260);
                        boxOffsetX += 195;
                    }
                    else
                    {
                        // Unselected panels sit 145 pixels lower, so their bottoms line up with
                        // the selected panel's bottom at curCenter.Y + 260 (145 + 115).
                        bounds[i] = new Rectangle((int)(origin.X) + boxOffsetX, (int)(curCenter.Y) + 145, 160, 115);
                        boxOffsetX += 160;
                    }

                    names[i] = new Rectangle(bounds[i].X + 20, bounds[i].Y + 20, 120, 20);
                }

                // Fixed pixel offsets inside the 195x260 selected frame, recomputed on every
                // applied step so the contents travel with the panel.
                portrait = new Rectangle(bounds[cursorLoc].Left + 27, 47 + bounds[cursorLoc].Top, 77, 77);
                relic = new Rectangle(bounds[cursorLoc].Left + 122, 132 + bounds[cursorLoc].Top, 50, 50);
                dwarfType = new Rectangle(bounds[cursorLoc].Left + 145, 15 + bounds[cursorLoc].Top, 25, 25);
                heart = new Rectangle(bounds[cursorLoc].Left + 110, 50 + bounds[cursorLoc].Top, 20, 20);
                boot = new Rectangle(bounds[cursorLoc].Left + 110, 100 + bounds[cursorLoc].Top, 20, 20);
                // Resets the full 48-pixel width, which Draw narrows to the current fill.
                hpBar = new Rectangle(bounds[cursorLoc].Left + 132, 52 + bounds[cursorLoc].Top, 48, 18);
                moveBar = new Rectangle(bounds[cursorLoc].Left + 132, 102 + bounds[cursorLoc].Top, 48, 18);
                // Each box is 1 pixel larger on every side than its bar, so the box frames the
                // fill.
                hpBox = new Rectangle(bounds[cursorLoc].Left + 131, 51 + bounds[cursorLoc].Top, 50, 20);
                moveBox = new Rectangle(bounds[cursorLoc].Left + 131, 101 + bounds[cursorLoc].Top, 50, 20);
                
                
                swords[0] = new Rectangle(bounds[cursorLoc].Left + 110, 75 + bounds[cursorLoc].Top, 20, 20);
                swords[1] = new Rectangle(bounds[cursorLoc].Left + 130, 75 + bounds[cursorLoc].Top, 20, 20);
                swords[2] = new Rectangle(bounds[cursorLoc].Left + 150, 75 + bounds[cursorLoc].Top, 20, 20);

                // Two rows of three slots, with the second row shifted 10 pixels right and 30
                // pixels down.
                treasures[0] = new Rectangle(bounds[cursorLoc].Left + 22, 132 + bounds[cursorLoc].Top, 25, 25);
                treasures[1] = new Rectangle(bounds[cursorLoc].Left + 52, 132 + bounds[cursorLoc].Top, 25, 25);
                treasures[2] = new Rectangle(bounds[cursorLoc].Left + 82, 132 + bounds[cursorLoc].Top, 25, 25);
                treasures[3] = new Rectangle(bounds[cursorLoc].Left + 32, 162 + bounds[cursorLoc].Top, 25, 25);
                treasures[4] = new Rectangle(bounds[cursorLoc].Left + 62, 162 + bounds[cursorLoc].Top, 25, 25);
                treasures[5] = new Rectangle(bounds[cursorLoc].Left + 92, 162 + bounds[cursorLoc].Top, 25, 25);
                // Recorded only when a step was applied, so skipped calls do not delay the next
                // one.
                previousGT = gt;
            }
        }

        /// <summary>
        /// An index of bounds.Length or more returns Rectangle.Empty instead of a panel.
        /// </summary>
        public Rectangle GetBounds(int index)
        {
            if (index < bounds.Length)
            {
                return bounds[index];
            }

            return Rectangle.Empty;
        }

        //Accessors and Mutators

        public Vector2 Origin
        {
            get
            {
                return origin;
            }
            // A new origin takes effect at the next applied layout update; the stored rectangles
            // are not moved here.
            set
            {
                origin = value;
            }
        }

        public Vector2 CurCenter
        {
            get
            {
                return curCenter;
            }
            // Lets the caller place the row directly, for example at screenHeight to start an
            // upward slide from below the screen.
            set
            {
                curCenter = value;
            }
        }

        public bool IsAnimating
        {
            get
            {
                return isAnimating;
            }
            // Setting this directly starts or stops the slide without changing its direction.
            set
            {
                isAnimating = value;
            }
        }

        public bool DontUpdate
        {
            get
            {
                return dontUpdate;
            }
            // Read by Draw on each call, so it can be toggled between frames.
            set
            {
                dontUpdate = value;
            }
        }

        public bool IsMovingUp
        {
            get
            {
                return isMovingUp;
            }
            // Direction used by the next applied step. It is also flipped automatically when a
            // slide finishes.
            set
            {
                isMovingUp = value;
            }
        }

        public int CursorLoc
        {
            // Read-only; the selection changes only through Next, Previous and Reset, which also
            // request the relayout.
            get
            {
                return cursorLoc;
            }
        }
        
    }
}
