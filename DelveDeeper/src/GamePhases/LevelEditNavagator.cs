/*
 * Shows a pop-up bar along the bottom of the screen for one selected level-editor hex, and writes
 * the chosen edits onto that hex. Update reads the mouse from dd on each call, moves
 * navigatorState between menus, and sets tile ids, minerals, treasure, relics, monsters and flags
 * on the LevelEditHex it receives. UpdateBounds lays out the rectangles for whichever state is
 * current. It has to run whenever a different menu opens, because Update hit-tests the same
 * rectangles that Draw paints. Draw only renders the current state and tints the button under the
 * mouse. After every accepted click, a shared timestamp makes Update ignore all input for the next
 * 500 units of dd.curTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Monsters;
using DelveDeeper.Graphics;
using DelveDeeper.GamePhases;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;
namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// Holds one menu state and every button rectangle. A single instance serves whichever hex the
    /// caller passes to Update, and only a null hex resets the state. Moving the selection from one
    /// hex to another therefore leaves the current submenu open, and its next click edits the newly
    /// passed hex. Any state added to the enum needs a matching case in Update, Draw and
    /// UpdateBounds. Without all three, the bar either cannot be clicked, is not drawn, or uses
    /// rectangles left over from another menu.
    /// </summary>
    public class LevelEditNavagator
    {
        /// <summary>
        /// Every menu the bar can show. NONE means hidden: Update returns to it after a final
        /// choice, and also whenever it is called with no hex. The SHEET_* values each list the
        /// variants of one tunnel shape. Their DIRT, STONE or DEEP suffix only decides which
        /// texture Draw uses, because Update writes the same ids whatever the suffix.
        /// </summary>
        public enum NavigatorState
        {
            NONE,
            /// <summary>
            /// First menu after a hex is picked. It has eight text buttons: Clear, Empty Hex,
            /// Tunnels, Null, Outer, Special, Treasure and Monsters.
            /// </summary>
            MAIN_MENU,
            /// <summary>
            /// The three depth menus list tunnel shapes. The hex's depth decides which one opens,
            /// not the user. Dirt offers 7 shapes, stone 9 and deep 5, so deep has no split,
            /// manifold, fork or cross, and dirt has no crook or jog.
            /// </summary>
            DIRT_TILES_MENU,
            STONE_TILES_MENU,
            DEEP_TILES_MENU,
            /// <summary>
            /// Lists 21 outer tiles. Picking one writes an id in 201–207, 211–217 or 221–227 and
            /// strips the hex of its contents.
            /// </summary>
            OUTER_HEX_MENU,

            // deep, stone, and dirt tile menus:
            // straight
            SHEET_STRAIGHT_DIRT,
            SHEET_STRAIGHT_STONE,
            SHEET_STRAIGHT_DEEP,
            // crook
            SHEET_CROOK_STONE,
            SHEET_CROOK_DEEP,

            // jog
            SHEET_JOG_STONE,
            SHEET_JOG_DEEP,

            // joint
            SHEET_JOINT_RIGHT_DIRT,
            SHEET_JOINT_RIGHT_STONE,
            SHEET_JOINT_RIGHT_DEEP,
            SHEET_JOINT_LEFT_DIRT,
            SHEET_JOINT_LEFT_STONE,
            SHEET_JOINT_LEFT_DEEP,

            // split
            SHEET_SPLIT_DIRT,
            SHEET_SPLIT_STONE,

            // manifold
            SHEET_MANIFOLD_DIRT,
            SHEET_MANIFOLD_STONE,

            // fork
            SHEET_FORK_DIRT,
            SHEET_FORK_STONE,

            // cross
            SHEET_CROSS_STONE,
            SHEET_CROSS_DIRT,

            /// <summary>
            /// Stays open after each click so values can be stepped up or down; only Camp closes
            /// it.
            /// </summary>
            SPECIAL_MENU,
            /// <summary>
            /// Adds treasure-pile entries or relics, or clears either list. It stays open after
            /// each click.
            /// </summary>
            TREASURE_MENU,
            /// <summary>
            /// Either clears the hex's monsters or opens one of the five family submenus below.
            /// </summary>
            MONSTER_MENU,
            /// <summary>
            /// Each family submenu adds one monster per accepted click and stays open. A
            /// right-click goes back to MONSTER_MENU, not to the main menu.
            /// </summary>
            MONSTER_MENU_SLIMES,
            MONSTER_MENU_GOBLINS,
            MONSTER_MENU_DWARVES,
            MONSTER_MENU_DRAGONS,
            MONSTER_MENU_OTHERS,
        };


        /// <summary>
        /// Background rectangle of the bar currently shown. It is centred horizontally, 60 pixels
        /// tall and sits on the bottom edge of the viewport. A right-click counts as "back" only
        /// when it falls inside this rectangle. The field is public, and it keeps its last layout
        /// after the bar closes, because closing does not re-run UpdateBounds.
        /// </summary>
        public Rectangle bounds;
        /// <summary>
        /// Main-menu buttons, laid out left to right in the order Clear, Empty Hex, Tunnels, Null,
        /// Outer, Special, Treasure, Monsters. Each is 40 pixels tall and exactly as wide as its
        /// measured label.
        /// </summary>
        private Rectangle clearHexBounds;
        private Rectangle emptyHexBounds;
        private Rectangle tunnelHexBounds;
        private Rectangle nullHexBounds;
        private Rectangle outerHexBounds;
        private Rectangle specialBounds;
        private Rectangle treasureBounds;
        private Rectangle monsterBounds;

        /// <summary>
        /// While true, Update ignores every input until dd.curTime passes previousCursorGT + 500.
        /// Update reads buttons as a level (Pressed) rather than as a press edge, so without this
        /// pause one physical click would fire again on each following frame. That would also click
        /// whatever button of the next menu sits under the cursor.
        /// </summary>
        private bool delayCursor;
        /// <summary>
        /// Value of dd.curTime at the last accepted click or menu opening. The 500-unit pause is
        /// measured from it.
        /// </summary>
        private double previousCursorGT;

        /// <summary>
        /// Only read here, for mouseState, curTime, Viewport, tinyMenuFont and the textures that
        /// Draw uses.
        /// </summary>
        private DelveDeeper dd;

        /// <summary>
        /// One slot per outer tile, 40×46 pixels each on a 50-pixel pitch. Index i maps to an id in
        /// Update and to a sheet cell in Draw, so the three lists must stay in the same order.
        /// </summary>
        private Rectangle[] outerHexTileBounds = new Rectangle[21];
        /// <summary>
        /// Changed only by Update in this class. If other code assigns it, UpdateBounds does not
        /// run, and Update and Draw then work with the rectangles of the previously shown menu.
        /// </summary>
        public NavigatorState navigatorState;
        #region dirtHexTileBounds
        /// <summary>
        /// Array sizes equal the number of shape buttons each depth menu offers (7, 9, 5).
        /// UpdateBounds loops to Length, so a new shape needs both a larger array and new cases in
        /// Update and Draw.
        /// </summary>
        private Rectangle[] dirtHexTileBounds = new Rectangle[7];
        private Rectangle[] stoneHexTileBounds = new Rectangle[9];
        private Rectangle[] deepHexTileBounds = new Rectangle[5];
        /// <summary>
        /// Shared by every SHEET_* state; six is the most variants any shape has. Straight and
        /// cross refill only indexes 0–2, and split only 0–1. The higher indexes keep rectangles
        /// from the previous sheet layout. Update and Draw for those states read only the refilled
        /// indexes, so the stale ones are never hit-tested or drawn.
        /// </summary>
        private Rectangle[] tileBounds = new Rectangle[6];
        /// <summary>
        /// Index 0 is Camp, 1 Fairy, 2 Bank, 3 Bazaar. Indexes 4 and 5 are the + and − Gold
        /// buttons, 6 and 7 Gem, 8 and 9 Mith, matching the labels Draw writes.
        /// </summary>
        private Rectangle[] specialButtonBounds = new Rectangle[10];
        /// <summary>
        /// Indexes 0–2 add Gold, Gem or Mith to the treasure pile and 3 clears it. Indexes 4–6 add
        /// relics and 7 clears them.
        /// </summary>
        private Rectangle[] treasureButtonBounds = new Rectangle[8];
        /// <summary>
        /// Shared by the MONSTER_MENU text buttons and all five family submenus. Each switch
        /// between them re-lays the array, and a family submenu overwrites only as many entries as
        /// it has monsters.
        /// </summary>
        private Rectangle[] monsterButtonBounds = new Rectangle[6];
        #endregion

        /// <summary>
        /// Starts hidden. UpdateBounds has no case for NONE, so this call leaves every rectangle at
        /// its default empty value until a menu first opens.
        /// </summary>
        public LevelEditNavagator(DelveDeeper dd)
        {
            this.dd = dd;
            navigatorState = NavigatorState.NONE;

            UpdateBounds();
        }

        /// <summary>
        /// Call once per frame with the hex being edited, or null when none is selected, and with
        /// the full list of editor hexes. The list is searched only by the Camp button. The order
        /// is: a null hex hides the bar; the click pause is checked; a hidden bar with a hex opens
        /// the main menu; then the current state handles the mouse.
        /// </summary>
        public void Update(LevelEditHex leh, List<LevelEditHex> levelEditHexes)
        {
            // A null hex hides the bar at once, even in the middle of a pause. delayCursor is left
            // alone, so a pause that has not run out still blocks input when the next hex arrives.
            if (leh == null)
            {
                if (navigatorState != NavigatorState.NONE)
                    navigatorState = NavigatorState.NONE;

                return;
            }

            // Example: a click accepted at curTime 10000 blocks every call until curTime exceeds
            // 10500. The first frame after that, say at 10516, clears the flag and goes on to
            // handle input in the same call.
            if (delayCursor)
            {
                if (dd.curTime > previousCursorGT + 500)
                    delayCursor = false;
                else
                    return;
            }

            // With the bar hidden and a hex given, the main menu opens, its rectangles are laid
            // out, and a fresh pause starts. The click that selected the hex therefore cannot
            // choose a menu entry once the pause is active.
            if (navigatorState == NavigatorState.NONE)
            {
                // if the user has clicked on a LevelEditHex, open
                // the navigator and delay the cursor
                if (leh != null)
                {
                    navigatorState = NavigatorState.MAIN_MENU;
                    UpdateBounds();
                    delayCursor = true;
                    previousCursorGT = dd.curTime;
                }
                else
                    return;
            }

            // Mouse position is read once per call, and every Contains test below uses this one
            // point.
            int x = dd.mouseState.X;
            int y = dd.mouseState.Y;

            // Each menu checks right-click-inside-the-bar before left-click, so pressing both
            // buttons at once takes the back path. Left clicks that miss every button change
            // nothing and start no pause, so the next frame tests again.
            switch (navigatorState)
            {
                #region MAIN_MENU
                // The main menu has no back action. Clicks outside its buttons are ignored, and
                // the bar closes only through a final choice or a null hex.
                case NavigatorState.MAIN_MENU:
                    if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        if (clearHexBounds.Contains(x, y))
                        {
                            // Clear and Empty Hex apply their change and close the bar right away.
                            // No UpdateBounds is needed because NONE draws nothing.
                            leh.SetToTTId0();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (emptyHexBounds.Contains(x, y))
                        {
                            leh.SetToTTId1();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (nullHexBounds.Contains(x, y))
                        {
                            // Null reuses the Empty Hex setup and then writes id 4. Writing the id
                            // after SetToTTId1 keeps 4 on the hex whatever that call sets.
                            leh.SetToTTId1();
                            leh.tileTypeId = 4;
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (outerHexBounds.Contains(x, y))
                        {
                            // Only opens the tile list; the hex itself is untouched until a tile
                            // is picked.
                            navigatorState = NavigatorState.OUTER_HEX_MENU;
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (tunnelHexBounds.Contains(x, y))
                        {
                            // The tunnel menu follows leh.depth. If the depth matches none of the
                            // three cases, the state stays MAIN_MENU, and UpdateBounds re-lays out
                            // the same bar while the pause still starts.
                            switch (leh.depth)
                            {
                                case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                                case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                                case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                            }
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (specialBounds.Contains(x, y) &&
                            leh.tileTypeId != 0 &&
                            leh.tileTypeId != 1 &&
                            leh.tileTypeId != 2 &&
                            leh.tileTypeId != 3 &&
                            (leh.tileTypeId <= 200 ||
                            leh.tileTypeId >= 300))
                        {
                            // The guard rejects ids 0–3 and 201–299. Ids 4, 105 or 300 open this
                            // menu; 2 or 213 do not. A rejected click falls through the remaining
                            // else-ifs. It lies outside their rectangles, so nothing happens and
                            // no pause starts. Treasure and Monsters below use the same guard.
                            navigatorState = NavigatorState.SPECIAL_MENU;
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (treasureBounds.Contains(x, y) &&
                            leh.tileTypeId != 0 &&
                            leh.tileTypeId != 1 &&
                            leh.tileTypeId != 2 &&
                            leh.tileTypeId != 3 &&
                            (leh.tileTypeId <= 200 ||
                            leh.tileTypeId >= 300))
                        {
                            navigatorState = NavigatorState.TREASURE_MENU;
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                        else if (monsterBounds.Contains(x, y) &&
                            leh.tileTypeId != 0 &&
                            leh.tileTypeId != 1 &&
                            leh.tileTypeId != 2 &&
                            leh.tileTypeId != 3 &&
                            (leh.tileTypeId <= 200 ||
                            leh.tileTypeId >= 300))
                        {
                            navigatorState = NavigatorState.MONSTER_MENU;
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region OUTER_HEX_MENU
                case NavigatorState.OUTER_HEX_MENU:
                    // Right-clicks outside the bar are ignored, so the user cannot back out by
                    // right-clicking on the map.
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Index i gives id 201 + 10 × (i / 7) + i % 7 with integer division. Index
                        // 9 gives 201 + 10 + 2 = 213, and index 20 gives 201 + 20 + 6 = 227. The
                        // ids therefore skip 208–210 and 218–220.
                        bool tileChosen = false;
                        if (outerHexTileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 201;
                        }
                        else if (outerHexTileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 202;
                        }
                        else if (outerHexTileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 203;
                        }
                        else if (outerHexTileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 204;
                        }
                        else if (outerHexTileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 205;
                        }
                        else if (outerHexTileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 206;
                        }
                        else if (outerHexTileBounds[6].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 207;
                        }
                        else if (outerHexTileBounds[7].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 211;
                        }
                        else if (outerHexTileBounds[8].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 212;
                        }
                        else if (outerHexTileBounds[9].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 213;
                        }
                        else if (outerHexTileBounds[10].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 214;
                        }
                        else if (outerHexTileBounds[11].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 215;
                        }
                        else if (outerHexTileBounds[12].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 216;
                        }
                        else if (outerHexTileBounds[13].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 217;
                        }
                        else if (outerHexTileBounds[14].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 221;
                        }
                        else if (outerHexTileBounds[15].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 222;
                        }
                        else if (outerHexTileBounds[16].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 223;
                        }
                        else if (outerHexTileBounds[17].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 224;
                        }
                        else if (outerHexTileBounds[18].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 225;
                        }
                        else if (outerHexTileBounds[19].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 226;
                        }
                        else if (outerHexTileBounds[20].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 227;
                        }

                        // An outer tile keeps nothing else. Minerals, monsters, treasure, relics
                        // and every flag are cleared, including isStartHex and isSelected. This
                        // matches the main-menu guard, which keeps Special, Treasure and Monsters
                        // away from ids 201–299.
                        if (tileChosen)
                        {
                            leh.mineralGemCount = 0;
                            leh.mineralGoldCount = 0;
                            leh.mineralMithrilCount = 0;
                            leh.monsters.Clear();
                            leh.treasurePile.Clear();
                            leh.relics.Clear();
                            leh.isNothing = false;
                            leh.isStartHex = false;
                            leh.isSelected = false;
                            leh.hasBank = false;
                            leh.hasBazaar = false;
                            leh.hasFairy = false;
                            
                            // Closing needs no UpdateBounds; the pause stops the same click acting
                            // on the map's next frame.
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region DIRT_TILES_MENU
                // Button order is straight, joint right, joint left, split, manifold, fork, cross.
                // It must match the texture order in Draw and the loop count in UpdateBounds.
                case NavigatorState.DIRT_TILES_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Choosing a shape only moves to its SHEET_* state and lays out the
                        // variant buttons. The id is written one menu later.
                        bool tileChosen = false;
                        if (dirtHexTileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_STRAIGHT_DIRT;
                        }
                        else if (dirtHexTileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_RIGHT_DIRT;
                        }
                        else if (dirtHexTileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_LEFT_DIRT;
                        }
                        else if (dirtHexTileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_SPLIT_DIRT;
                        }
                        else if (dirtHexTileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_MANIFOLD_DIRT;
                        }
                        else if (dirtHexTileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_FORK_DIRT;
                        }
                        else if (dirtHexTileBounds[6].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_CROSS_DIRT;
                        }

                        // UpdateBounds has to run before the next frame, because the variant menus
                        // hit-test tileBounds, which still hold the previous sheet's layout.
                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region STONE_TILES_MENU
                // Stone has the full set of nine shapes, adding crook and jog to the dirt list.
                // The button order here is straight, crook, jog, joint right, joint left, split,
                // manifold, fork, cross.
                case NavigatorState.STONE_TILES_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (stoneHexTileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_STRAIGHT_STONE;
                        }
                        else if (stoneHexTileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_CROOK_STONE;
                        }
                        else if (stoneHexTileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOG_STONE;
                        }
                        else if (stoneHexTileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_RIGHT_STONE;
                        }
                        else if (stoneHexTileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_LEFT_STONE;
                        }
                        else if (stoneHexTileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_SPLIT_STONE;
                        }
                        else if (stoneHexTileBounds[6].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_MANIFOLD_STONE;
                        }
                        else if (stoneHexTileBounds[7].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_FORK_STONE;
                        }
                        else if (stoneHexTileBounds[8].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_CROSS_STONE;
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region DEEP_TILES_MENU
                // Deep offers only straight, crook, jog and the two joints, in that order.
                case NavigatorState.DEEP_TILES_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (deepHexTileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_STRAIGHT_DEEP;
                        }
                        else if (deepHexTileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_CROOK_DEEP;
                        }
                        else if (deepHexTileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOG_DEEP;
                        }
                        else if (deepHexTileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_RIGHT_DEEP;
                        }
                        else if (deepHexTileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            navigatorState = NavigatorState.SHEET_JOINT_LEFT_DEEP;
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region SHEET_STRAIGHT_DIRT, SHEET_STRAIGHT_STONE, SHEET_STRAIGHT_DEEP
                // Tunnel ids encode the shape in the tens and the variant in the units: crook 10x,
                // cross 11x, fork 12x, jog 13x, joint left 14x, joint right 15x, manifold 16x,
                // split 17x, straight 18x. The variant at tileBounds[i] gets base + i + 1, and
                // dirt, stone and deep share the same ids.
                case NavigatorState.SHEET_STRAIGHT_DIRT:
                case NavigatorState.SHEET_STRAIGHT_STONE:
                case NavigatorState.SHEET_STRAIGHT_DEEP:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        // Back goes to the depth menu named by the hex's depth, not by which
                        // SHEET_* state is showing. That only matches because each depth menu
                        // opens only sheets with its own suffix.
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        // Straight has three variants, giving 181, 182 and 183 for buttons 0–2.
                        // The other tileBounds entries are not tested here.
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 181;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 182;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 183;
                        }

                        if (tileChosen)
                        {
                            // SetToTunnelId runs after the new id is written. The Camp branch uses
                            // the reverse order: SetToTunnelId first, then an id. Whichever write
                            // comes last is what the hex keeps if that call also writes
                            // tileTypeId.
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SHEET_CROOK_STONE, SHEET_CROOK_DEEP
                // Crook variants map button i to id 101 + i, so button 4 gives 105.
                case NavigatorState.SHEET_CROOK_STONE:
                case NavigatorState.SHEET_CROOK_DEEP:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 101;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 102;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 103;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 104;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 105;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 106;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SHEET_JOG_STONE, SHEET_JOG_DEEP
                // Jog variants map button i to 131 + i, giving 131–136.
                case NavigatorState.SHEET_JOG_STONE:
                case NavigatorState.SHEET_JOG_DEEP:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 131;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 132;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 133;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 134;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 135;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 136;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region SHEET_JOINT_RIGHT_DIRT, SHEET_JOINT_RIGHT_STONE, SHEET_JOINT_RIGHT_DEEP
                // Joint right uses 151–156, which sits above joint left's 141–146 even though
                // right comes first in the menus.
                case NavigatorState.SHEET_JOINT_RIGHT_DIRT:
                case NavigatorState.SHEET_JOINT_RIGHT_STONE:
                case NavigatorState.SHEET_JOINT_RIGHT_DEEP:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 151;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 152;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 153;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 154;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 155;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 156;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region SHEET_JOINT_LEFT_DIRT, SHEET_JOINT_LEFT_STONE, SHEET_JOINT_LEFT_DEEP
                // Joint left variants map button i to 141 + i.
                case NavigatorState.SHEET_JOINT_LEFT_DIRT:
                case NavigatorState.SHEET_JOINT_LEFT_STONE:
                case NavigatorState.SHEET_JOINT_LEFT_DEEP:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 141;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 142;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 143;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 144;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 145;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 146;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SHEET_SPLIT_DIRT, SHEET_SPLIT_STONE
                // Split has only two variants, 171 and 172. UpdateBounds refreshes just
                // tileBounds[0] and [1] for it.
                case NavigatorState.SHEET_SPLIT_DIRT:
                case NavigatorState.SHEET_SPLIT_STONE:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 171;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 172;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SHEET_MANIFOLD_DIRT, SHEET_MANIFOLD_STONE
                // Manifold variants map button i to 161 + i, giving 161–166.
                case NavigatorState.SHEET_MANIFOLD_DIRT:
                case NavigatorState.SHEET_MANIFOLD_STONE:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 161;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 162;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 163;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 164;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 165;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 166;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SHEET_FORK_DIRT, SHEET_FORK_STONE
                // Fork variants map button i to 121 + i, giving 121–126.
                case NavigatorState.SHEET_FORK_DIRT:
                case NavigatorState.SHEET_FORK_STONE:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 121;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 122;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 123;
                        }
                        else if (tileBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 124;
                        }
                        else if (tileBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 125;
                        }
                        else if (tileBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 126;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region SHEET_CROSS_STONE, SHEET_CROSS_DIRT
                // Cross has three variants, 111–113, tested on tileBounds[0]–[2] only.
                case NavigatorState.SHEET_CROSS_STONE:
                case NavigatorState.SHEET_CROSS_DIRT:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        switch (leh.depth)
                        {
                            case Depth.DIRT: navigatorState = NavigatorState.DIRT_TILES_MENU; break;
                            case Depth.STONE: navigatorState = NavigatorState.STONE_TILES_MENU; break;
                            case Depth.DEEP: navigatorState = NavigatorState.DEEP_TILES_MENU; break;
                        }
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        if (tileBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 111;
                        }
                        else if (tileBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 112;
                        }
                        else if (tileBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.tileTypeId = 113;
                        }

                        if (tileChosen)
                        {
                            leh.SetToTunnelId();
                            navigatorState = NavigatorState.NONE;
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region SPECIAL_MENU
                // Unlike the tile menus, these choices leave the bar open; only Camp closes it.
                // Holding the left button repeats the action about once per 500-unit pause.
                case NavigatorState.SPECIAL_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool specialChosen = false;

                        // Mineral buttons are tested before the toggles and Camp last. The
                        // rectangles do not overlap, so this order never changes which action
                        // fires.
                        if (specialButtonBounds[4].Contains(x, y))
                        {
                            specialChosen = true;
                            // One mineral call per accepted click. Holding "+ Gold" across curTime
                            // 0 to 1600 fires near 0, 501, 1002 and 1503, four calls in all,
                            // depending on frame timing.
                            leh.AddMineral(TreasureType.GOLD);
                        }
                        else if (specialButtonBounds[5].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.SubtractMineral(TreasureType.GOLD);
                        }
                        else if (specialButtonBounds[6].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.AddMineral(TreasureType.GEM);
                        }
                        else if (specialButtonBounds[7].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.SubtractMineral(TreasureType.GEM);
                        }
                        else if (specialButtonBounds[8].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.AddMineral(TreasureType.MITHRIL);
                        }
                        else if (specialButtonBounds[9].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.SubtractMineral(TreasureType.MITHRIL);
                        }
                        else if (specialButtonBounds[1].Contains(x, y))
                        {
                            specialChosen = true;
                            // A held toggle button flips the flag again after every pause, so its
                            // final value depends on how many pauses the hold lasted.
                            leh.ToggleFairy();
                        }
                        else if (specialButtonBounds[2].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.ToggleBank();
                        }
                        else if (specialButtonBounds[3].Contains(x, y))
                        {
                            specialChosen = true;
                            leh.ToggleBazaar();
                        }
                        else if (specialButtonBounds[0].Contains(x, y))
                        {
                            // Camp turns this hex into the start hex with id 2. It also gives id 3
                            // to two neighbours: the hex to its right, and the hex on the row
                            // above whose column depends on the row's parity.
                            specialChosen = true;
                            
                            // Row and column are copied first because the loops below compare
                            // every other hex against them.
                            int row = leh.row;
                            int col = leh.col;

                            navigatorState = NavigatorState.NONE;

                            leh.SetToTunnelId();
                            leh.isStartHex = true;
                            leh.tileTypeId = 2;

                            // Searches the whole list for the same row at col + 1 and stops at the
                            // first match. If no such hex exists, for example at the right edge,
                            // nothing is marked.
                            foreach (LevelEditHex leh2 in levelEditHexes)
                            {
                                if (leh2.row == row &&
                                    leh2.col == col + 1)
                                {
                                    leh2.SetToTunnelId();
                                    leh2.tileTypeId = 3;
                                    break;
                                }
                            }

                            // Even rows take the hex above at the same column, odd rows the one
                            // above at col + 1, matching rows that alternate their horizontal
                            // offset. Row 4, col 6 marks (4,7) and (3,6); row 5, col 6 marks (5,7)
                            // and (4,7). A hex on row 0 finds no hex above.
                            if (row % 2 == 0)
                            {
                                foreach (LevelEditHex leh2 in levelEditHexes)
                                {
                                    if (leh2.row == row-1 &&
                                        leh2.col == col)
                                    {
                                        leh2.SetToTunnelId();
                                        leh2.tileTypeId = 3;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                foreach (LevelEditHex leh2 in levelEditHexes)
                                {
                                    if (leh2.row == row-1 &&
                                        leh2.col == col + 1)
                                    {
                                        leh2.SetToTunnelId();
                                        leh2.tileTypeId = 3;
                                        break;
                                    }
                                }
                            }
                        }

                        // Every special action, Camp included, starts a pause. The layout is
                        // unchanged, so no UpdateBounds runs here.
                        if (specialChosen)
                        {
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region TREASURE_MENU
                case NavigatorState.TREASURE_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        // Each accepted click adds one entry to treasurePile, and holding repeats
                        // this once per pause.
                        if (treasureButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.treasurePile.Add(TreasureType.GOLD);
                        }
                        else if (treasureButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.treasurePile.Add(TreasureType.GEM);
                        }
                        else if (treasureButtonBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.treasurePile.Add(TreasureType.MITHRIL);
                        }
                        else if (treasureButtonBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.treasurePile.Clear();
                        }
                        else if (treasureButtonBounds[4].Contains(x, y))
                        {
                            // The relic buttons labelled " + Com ", " + Unc " and " + Rare " store
                            // Depth.DIRT, Depth.STONE and Depth.DEEP in leh.relics.
                            tileChosen = true;
                            leh.relics.Add(Depth.DIRT);
                        }
                        else if (treasureButtonBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.relics.Add(Depth.STONE);
                        }
                        else if (treasureButtonBounds[6].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.relics.Add(Depth.DEEP);
                        }
                        else if (treasureButtonBounds[7].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.relics.Clear();
                        }

                        // The bar stays on the treasure menu so several items can be added in a
                        // row.
                        if (tileChosen)
                        {
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
                
                #region MONSTER_MENU
                case NavigatorState.MONSTER_MENU:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MAIN_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        // Clear empties the monster list and stays in this menu. The UpdateBounds
                        // call below then lays out the same text buttons again.
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            leh.monsters.Clear();
                            tileChosen = true;
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            // Buttons 1–5 each open a family submenu. The shared
                            // monsterButtonBounds are then rebuilt as 40×46 icon slots.
                            navigatorState = NavigatorState.MONSTER_MENU_SLIMES;
                            tileChosen = true;
                        }
                        else if (monsterButtonBounds[2].Contains(x, y))
                        {
                            navigatorState = NavigatorState.MONSTER_MENU_GOBLINS;
                            tileChosen = true;
                        }
                        else if (monsterButtonBounds[3].Contains(x, y))
                        {
                            navigatorState = NavigatorState.MONSTER_MENU_DWARVES;
                            tileChosen = true;
                        }
                        else if (monsterButtonBounds[4].Contains(x, y))
                        {
                            navigatorState = NavigatorState.MONSTER_MENU_DRAGONS;
                            tileChosen = true;
                        }
                        else if (monsterButtonBounds[5].Contains(x, y))
                        {
                            navigatorState = NavigatorState.MONSTER_MENU_OTHERS;
                            tileChosen = true;
                        }

                        // This call is required: without it, the submenu would hit-test the
                        // text-button rectangles of this menu.
                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region MONSTER_MENU_SLIMES
                case NavigatorState.MONSTER_MENU_SLIMES:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MONSTER_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        bool tileChosen = false;
                        // Slimes use indexes 0–4 only. The loop in UpdateBounds refreshes exactly
                        // those five, and index 5 keeps a rectangle from the previous layout.
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GREEN_SLIME);
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.BLUE_SLIME);
                        }
                        else if (monsterButtonBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.RED_SLIME);
                        }
                        else if (monsterButtonBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GELATINOUS_CUBE);
                        }
                        else if (monsterButtonBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.ROYAL_JELLY);
                        }

                        if (tileChosen)
                        {
                            // The state has not changed, so this rebuilds the same five slots. It
                            // is needed only if something else moved them.
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region MONSTER_MENU_GOBLINS
                case NavigatorState.MONSTER_MENU_GOBLINS:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MONSTER_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Goblins is the only family with six entries, so it refills the whole
                        // monsterButtonBounds array.
                        bool tileChosen = false;
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GRAY_GOBLIN);
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GREEN_GOBLIN);
                        }
                        else if (monsterButtonBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.DEEP_GOBLIN);
                        }
                        else if (monsterButtonBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GRAY_RATMANCER);
                        }
                        else if (monsterButtonBounds[4].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GREEN_RATMANCER);
                        }
                        else if (monsterButtonBounds[5].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.JARETH);
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region MONSTER_MENU_DWARVES
                case NavigatorState.MONSTER_MENU_DWARVES:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MONSTER_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Only indexes 0 and 1 are laid out for this family, and only they are
                        // tested.
                        bool tileChosen = false;
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.DARK_GUARD);
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.DARK_DIVINER);
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region MONSTER_MENU_DRAGONS
                case NavigatorState.MONSTER_MENU_DRAGONS:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MONSTER_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Four dragon slots, indexes 0–3, matching the loop bound of 4 in
                        // UpdateBounds.
                        bool tileChosen = false;
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GREEN_DRAGON);
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.RED_DRAGON);
                        }
                        else if (monsterButtonBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.BLACK_DRAGON);
                        }
                        else if (monsterButtonBounds[3].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.PINK_DRAGON);
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion

                #region MONSTER_MENU_OTHERS
                case NavigatorState.MONSTER_MENU_OTHERS:
                    if (dd.mouseState.RightButton == ButtonState.Pressed && bounds.Contains(x, y))
                    {
                        navigatorState = NavigatorState.MONSTER_MENU;
                        UpdateBounds();
                        delayCursor = true;
                        previousCursorGT = dd.curTime;
                    }
                    else if (dd.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Three slots, indexes 0–2, matching the loop bound of 3 in UpdateBounds.
                        bool tileChosen = false;
                        if (monsterButtonBounds[0].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.MIMIC);
                        }
                        else if (monsterButtonBounds[1].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GNOME_GNIGHT);
                        }
                        else if (monsterButtonBounds[2].Contains(x, y))
                        {
                            tileChosen = true;
                            leh.monsters.Add(MonsterType.GNIGHT_ERRANT);
                        }

                        if (tileChosen)
                        {
                            UpdateBounds();
                            delayCursor = true;
                            previousCursorGT = dd.curTime;
                        }
                    }
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Paints the bar for the current state with sb; sprite batching requires Begin to have
        /// been called on sb. Draw reads the rectangles left by the last UpdateBounds and changes
        /// no state. Each button is tinted by whether the mouse is over it.
        /// </summary>
        public void Draw(SpriteBatch sb)
        {
            if (navigatorState == NavigatorState.NONE)
                return;

            // Hover uses the live mouse even while Update is in its pause, so highlighting follows
            // the cursor while clicks are being ignored.
            int x = dd.mouseState.X;
            int y = dd.mouseState.Y;

            switch (navigatorState)
            {
                #region MAIN_MENU
                case NavigatorState.MAIN_MENU:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);
                    sb.Draw(dd.blankTexture, clearHexBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, emptyHexBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, tunnelHexBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, nullHexBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, outerHexBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, specialBounds, Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterBounds, Color.Yellow);

                    // Every label uses clearHexBounds.Top + 5 as its vertical position, which
                    // works because all eight buttons share the same Top. Each button is as wide
                    // as its measured label, so the text fills the button from edge to edge.
                    sb.DrawString(dd.tinyMenuFont, " Clear ",
                        new Vector2(clearHexBounds.Left, clearHexBounds.Top + 5),
                        (clearHexBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Empty Hex ",
                        new Vector2(emptyHexBounds.Left, clearHexBounds.Top + 5),
                        (emptyHexBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Tunnels ",
                        new Vector2(tunnelHexBounds.Left, clearHexBounds.Top + 5),
                        (tunnelHexBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Null ",
                        new Vector2(nullHexBounds.Left, clearHexBounds.Top + 5),
                        (nullHexBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Outer ",
                        new Vector2(outerHexBounds.Left, clearHexBounds.Top + 5),
                        (outerHexBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Special ",
                        new Vector2(specialBounds.Left, clearHexBounds.Top + 5),
                        (specialBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Treasure ",
                        new Vector2(treasureBounds.Left, clearHexBounds.Top + 5),
                        (treasureBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Monsters ",
                        new Vector2(monsterBounds.Left, clearHexBounds.Top + 5),
                        (monsterBounds.Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    break;
                #endregion

                #region OUTER_HEX_MENU
                // The outer sheet is a grid of 350×402 cells: columns at x 0, 350, 700, 1050 and
                // rows at y 0, 402, 804. Slot i uses row i / 7. Several slots reuse a cell
                // mirrored with FlipHorizontally, which yields 21 tiles from 12 cells. This slot
                // order must match the id table in Update.
                case NavigatorState.OUTER_HEX_MENU:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (outerHexTileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[1],
                        new Rectangle(350, 0, 350, 402),
                        (outerHexTileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    // This Draw overload passes rotation 0, origin zero and layer depth 0, so the
                    // only change from the call above is the horizontal mirror.
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[2],
                        new Rectangle(350, 0, 350, 402),
                        (outerHexTileBounds[2].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[3],
                        new Rectangle(700, 0, 350, 402),
                        (outerHexTileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[4],
                        new Rectangle(700, 0, 350, 402),
                        (outerHexTileBounds[4].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[5],
                        new Rectangle(1050, 0, 350, 402),
                        (outerHexTileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[6],
                        new Rectangle(1050, 0, 350, 402),
                        (outerHexTileBounds[6].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[7],
                        new Rectangle(0, 402, 350, 402),
                        (outerHexTileBounds[7].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[8],
                        new Rectangle(350, 402, 350, 402),
                        (outerHexTileBounds[8].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[9],
                        new Rectangle(350, 402, 350, 402),
                        (outerHexTileBounds[9].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[10],
                        new Rectangle(700, 402, 350, 402),
                        (outerHexTileBounds[10].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[11],
                        new Rectangle(700, 402, 350, 402),
                        (outerHexTileBounds[11].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[12],
                        new Rectangle(1050, 402, 350, 402),
                        (outerHexTileBounds[12].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[13],
                        new Rectangle(1050, 402, 350, 402),
                        (outerHexTileBounds[13].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                    // The third row mirrors in a different pattern: slots 14–17 pair cells 0 and
                    // 350, slot 18 shows 700 alone, and slots 19–20 pair 1050.
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[14],
                        new Rectangle(0, 804, 350, 402),
                        (outerHexTileBounds[14].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[15],
                        new Rectangle(0, 804, 350, 402),
                        (outerHexTileBounds[15].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[16],
                        new Rectangle(350, 804, 350, 402),
                        (outerHexTileBounds[16].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[17],
                        new Rectangle(350, 804, 350, 402),
                        (outerHexTileBounds[17].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[18],
                        new Rectangle(700, 804, 350, 402),
                        (outerHexTileBounds[18].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[19],
                        new Rectangle(1050, 804, 350, 402),
                        (outerHexTileBounds[19].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.outerHexTexture, outerHexTileBounds[20],
                        new Rectangle(1050, 804, 350, 402),
                        (outerHexTileBounds[20].Contains(x, y) ? Color.Red : Color.White),
                        0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    break;
                #endregion
                
                #region DIRT_TILES_MENU
                case NavigatorState.DIRT_TILES_MENU:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Each shape button shows the sheet's top-left cell, scaled down from 350×402
                    // into the 40×46 slot.
                    sb.Draw(dd.sheet_straight_dirt, dirtHexTileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, dirtHexTileBounds[1],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, dirtHexTileBounds[2],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_split_dirt, dirtHexTileBounds[3],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, dirtHexTileBounds[4],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, dirtHexTileBounds[5],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_dirt, dirtHexTileBounds[6],
                        new Rectangle(0, 0, 350, 402),
                        (dirtHexTileBounds[6].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region STONE_TILES_MENU
                case NavigatorState.STONE_TILES_MENU:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_straight_stone, stoneHexTileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, stoneHexTileBounds[1],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, stoneHexTileBounds[2],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, stoneHexTileBounds[3],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, stoneHexTileBounds[4],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_split_stone, stoneHexTileBounds[5],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, stoneHexTileBounds[6],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[6].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, stoneHexTileBounds[7],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[7].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_stone, stoneHexTileBounds[8],
                        new Rectangle(0, 0, 350, 402),
                        (stoneHexTileBounds[8].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region DEEP_TILES_MENU
                case NavigatorState.DEEP_TILES_MENU:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // The deep menu's buttons are drawn from the stone sheets. Deep textures
                    // appear only after a shape is chosen, in the SHEET_*_DEEP states below.
                    sb.Draw(dd.sheet_straight_stone, deepHexTileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (deepHexTileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, deepHexTileBounds[1],
                        new Rectangle(0, 0, 350, 402),
                        (deepHexTileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, deepHexTileBounds[2],
                        new Rectangle(0, 0, 350, 402),
                        (deepHexTileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, deepHexTileBounds[3],
                        new Rectangle(0, 0, 350, 402),
                        (deepHexTileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, deepHexTileBounds[4],
                        new Rectangle(0, 0, 350, 402),
                        (deepHexTileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_STRAIGHT_DIRT
                case NavigatorState.SHEET_STRAIGHT_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Straight variants sit in the sheet's first column at y 0, 402 and 804, one
                    // cell per button, in the order of ids 181–183.
                    sb.Draw(dd.sheet_straight_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_STRAIGHT_STONE
                case NavigatorState.SHEET_STRAIGHT_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_straight_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_STRAIGHT_DEEP
                case NavigatorState.SHEET_STRAIGHT_DEEP:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_straight_deep, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_deep, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_straight_deep, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_CROOK_STONE
                case NavigatorState.SHEET_CROOK_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Six-variant sheets use two columns. Button i shows the cell at x = 350 × (i
                    // / 3), y = 402 × (i % 3). Button 4 shows (350, 402), which is id 105 for
                    // crook.
                    sb.Draw(dd.sheet_crook_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_CROOK_DEEP
                case NavigatorState.SHEET_CROOK_DEEP:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_crook_deep, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_deep, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_deep, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_deep, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_deep, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_crook_deep, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOG_STONE
                case NavigatorState.SHEET_JOG_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_jog_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOG_DEEP
                case NavigatorState.SHEET_JOG_DEEP:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_jog_deep, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_deep, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_deep, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_deep, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_deep, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_jog_deep, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region SHEET_JOINT_RIGHT_DIRT
                case NavigatorState.SHEET_JOINT_RIGHT_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_dirt, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region SHEET_JOINT_RIGHT_STONE
                case NavigatorState.SHEET_JOINT_RIGHT_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOINT_RIGHT_DEEP
                case NavigatorState.SHEET_JOINT_RIGHT_DEEP:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_right_deep, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOINT_LEFT_DIRT
                case NavigatorState.SHEET_JOINT_LEFT_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_dirt, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOINT_LEFT_STONE
                case NavigatorState.SHEET_JOINT_LEFT_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_JOINT_LEFT_DEEP
                case NavigatorState.SHEET_JOINT_LEFT_DEEP:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_joint_left_deep, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_SPLIT_DIRT
                case NavigatorState.SHEET_SPLIT_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Split uses only the first column's top two cells, matching its two ids.
                    sb.Draw(dd.sheet_split_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_split_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_SPLIT_STONE
                case NavigatorState.SHEET_SPLIT_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_split_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_split_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_MANIFOLD_DIRT
                case NavigatorState.SHEET_MANIFOLD_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_dirt, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_MANIFOLD_STONE
                case NavigatorState.SHEET_MANIFOLD_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_manifold_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_manifold_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_FORK_DIRT
                case NavigatorState.SHEET_FORK_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_fork_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_dirt, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_FORK_STONE
                case NavigatorState.SHEET_FORK_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_fork_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, tileBounds[3],
                        new Rectangle(350, 0, 350, 402),
                        (tileBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, tileBounds[4],
                        new Rectangle(350, 402, 350, 402),
                        (tileBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_fork_stone, tileBounds[5],
                        new Rectangle(350, 804, 350, 402),
                        (tileBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_CROSS_DIRT
                case NavigatorState.SHEET_CROSS_DIRT:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Cross uses the three cells of the first column, matching ids 111–113.
                    sb.Draw(dd.sheet_cross_dirt, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_dirt, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_dirt, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SHEET_CROSS_STONE
                case NavigatorState.SHEET_CROSS_STONE:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    sb.Draw(dd.sheet_cross_stone, tileBounds[0],
                        new Rectangle(0, 0, 350, 402),
                        (tileBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_stone, tileBounds[1],
                        new Rectangle(0, 402, 350, 402),
                        (tileBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.sheet_cross_stone, tileBounds[2],
                        new Rectangle(0, 804, 350, 402),
                        (tileBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region SPECIAL_MENU
                case NavigatorState.SPECIAL_MENU:
                    // Ten yellow buttons are drawn on the gold bar, then the labels on top, each 5
                    // pixels below its button's top.
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);
                    sb.Draw(dd.blankTexture, specialButtonBounds[0], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[1], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[2], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[3], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[4], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[5], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[6], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[7], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[8], Color.Yellow);
                    sb.Draw(dd.blankTexture, specialButtonBounds[9], Color.Yellow);

                    sb.DrawString(dd.tinyMenuFont, " Camp ",
                        new Vector2(specialButtonBounds[0].Left, specialButtonBounds[0].Top + 5),
                        (specialButtonBounds[0].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Fairy ",
                        new Vector2(specialButtonBounds[1].Left, specialButtonBounds[1].Top + 5),
                        (specialButtonBounds[1].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Bank ",
                        new Vector2(specialButtonBounds[2].Left, specialButtonBounds[2].Top + 5),
                        (specialButtonBounds[2].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Bazaar ",
                        new Vector2(specialButtonBounds[3].Left, specialButtonBounds[3].Top + 5),
                        (specialButtonBounds[3].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Gold ",
                        new Vector2(specialButtonBounds[4].Left, specialButtonBounds[4].Top + 5),
                        (specialButtonBounds[4].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " - Gold ",
                        new Vector2(specialButtonBounds[5].Left, specialButtonBounds[5].Top + 5),
                        (specialButtonBounds[5].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Gem ",
                        new Vector2(specialButtonBounds[6].Left, specialButtonBounds[6].Top + 5),
                        (specialButtonBounds[6].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " - Gem ",
                        new Vector2(specialButtonBounds[7].Left, specialButtonBounds[7].Top + 5),
                        (specialButtonBounds[7].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Mith ",
                        new Vector2(specialButtonBounds[8].Left, specialButtonBounds[8].Top + 5),
                        (specialButtonBounds[8].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " - Mith ",
                        new Vector2(specialButtonBounds[9].Left, specialButtonBounds[9].Top + 5),
                        (specialButtonBounds[9].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    break;
                #endregion
                
                #region TREASURE_MENU
                case NavigatorState.TREASURE_MENU:
                    // Eight buttons; the two Clear buttons sit after their three add buttons.
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[0], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[1], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[2], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[3], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[4], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[5], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[6], Color.Yellow);
                    sb.Draw(dd.blankTexture, treasureButtonBounds[7], Color.Yellow);

                    sb.DrawString(dd.tinyMenuFont, " + Gold ",
                        new Vector2(treasureButtonBounds[0].Left, treasureButtonBounds[0].Top + 5),
                        (treasureButtonBounds[0].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Gem ",
                        new Vector2(treasureButtonBounds[1].Left, treasureButtonBounds[1].Top + 5),
                        (treasureButtonBounds[1].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Mith ",
                        new Vector2(treasureButtonBounds[2].Left, treasureButtonBounds[2].Top + 5),
                        (treasureButtonBounds[2].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Clear TP ",
                        new Vector2(treasureButtonBounds[3].Left, treasureButtonBounds[3].Top + 5),
                        (treasureButtonBounds[3].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Com ",
                        new Vector2(treasureButtonBounds[4].Left, treasureButtonBounds[4].Top + 5),
                        (treasureButtonBounds[4].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Unc ",
                        new Vector2(treasureButtonBounds[5].Left, treasureButtonBounds[5].Top + 5),
                        (treasureButtonBounds[5].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " + Rare ",
                        new Vector2(treasureButtonBounds[6].Left, treasureButtonBounds[6].Top + 5),
                        (treasureButtonBounds[6].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Clear Rel ",
                        new Vector2(treasureButtonBounds[7].Left, treasureButtonBounds[7].Top + 5),
                        (treasureButtonBounds[7].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    break;
                #endregion

                #region MONSTER_MENU
                case NavigatorState.MONSTER_MENU:
                    // Text buttons for clearing monsters or picking a family, laid out like the
                    // main menu.
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[0], Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[1], Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[2], Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[3], Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[4], Color.Yellow);
                    sb.Draw(dd.blankTexture, monsterButtonBounds[5], Color.Yellow);
                    
                    sb.DrawString(dd.tinyMenuFont, " Clear ",
                        new Vector2(monsterButtonBounds[0].Left, monsterButtonBounds[0].Top + 5),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Slimes ",
                        new Vector2(monsterButtonBounds[1].Left, monsterButtonBounds[1].Top + 5),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Goblins ",
                        new Vector2(monsterButtonBounds[2].Left, monsterButtonBounds[2].Top + 5),
                        (monsterButtonBounds[2].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Dwarves ",
                        new Vector2(monsterButtonBounds[3].Left, monsterButtonBounds[3].Top + 5),
                        (monsterButtonBounds[3].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Dragons ",
                        new Vector2(monsterButtonBounds[4].Left, monsterButtonBounds[4].Top + 5),
                        (monsterButtonBounds[4].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    sb.DrawString(dd.tinyMenuFont, " Other ",
                        new Vector2(monsterButtonBounds[5].Left, monsterButtonBounds[5].Top + 5),
                        (monsterButtonBounds[5].Contains(x, y) ? Color.Cornsilk : Color.SaddleBrown));
                    break;
                #endregion

                #region MONSTER_MENU_SLIMES
                case NavigatorState.MONSTER_MENU_SLIMES:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Each icon is a source rectangle cut from a monster texture and scaled into
                    // the 40×46 slot, so sources of different shapes are stretched to the same
                    // size.
                    sb.Draw(dd.slimeTexture, monsterButtonBounds[0],
                        new Rectangle(0, 0, 50, 50),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.slimeTexture, monsterButtonBounds[1],
                        new Rectangle(0, 50, 50, 50),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.slimeTexture, monsterButtonBounds[2],
                        new Rectangle(0, 100, 50, 50),
                        (monsterButtonBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.cubeTexture, monsterButtonBounds[3],
                        new Rectangle(0, 0, 150, 100),
                        (monsterButtonBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.jellyTexture, monsterButtonBounds[4],
                        new Rectangle(0, 0, 150, 100),
                        (monsterButtonBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region MONSTER_MENU_GOBLINS
                case NavigatorState.MONSTER_MENU_GOBLINS:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // The three goblin icons come from one sheet at 60-pixel steps. The last three
                    // slots each use their own texture.
                    sb.Draw(dd.goblinTexture, monsterButtonBounds[0],
                        new Rectangle(0, 0, 60, 60),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.goblinTexture, monsterButtonBounds[1],
                        new Rectangle(0, 60, 60, 60),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.goblinTexture, monsterButtonBounds[2],
                        new Rectangle(0, 120, 60, 60),
                        (monsterButtonBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.grayRatmancerTexture, monsterButtonBounds[3],
                        new Rectangle(0, 225, 200, 75),
                        (monsterButtonBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.greenRatmancerTexture, monsterButtonBounds[4],
                        new Rectangle(0, 225, 200, 75),
                        (monsterButtonBounds[4].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.bowieTexture, monsterButtonBounds[5],
                        new Rectangle(0, 0, 100, 80),
                        (monsterButtonBounds[5].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region MONSTER_MENU_DWARVES
                case NavigatorState.MONSTER_MENU_DWARVES:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Only two slots are drawn, matching the two dwarf entries in Update.
                    sb.Draw(dd.darkGuardTexture, monsterButtonBounds[0],
                        new Rectangle(0, 0, 100, 80),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.darkDivinerTexture, monsterButtonBounds[1],
                        new Rectangle(0, 160, 200, 80),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion

                #region MONSTER_MENU_DRAGONS
                case NavigatorState.MONSTER_MENU_DRAGONS:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // All four dragons use the same 200×150 source region of their own textures.
                    sb.Draw(dd.greenDragonTexture, monsterButtonBounds[0],
                        new Rectangle(0, 0, 200, 150),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.redDragonTexture, monsterButtonBounds[1],
                        new Rectangle(0, 0, 200, 150),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.blackDragonTexture, monsterButtonBounds[2],
                        new Rectangle(0, 0, 200, 150),
                        (monsterButtonBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.pinkDragonTexture, monsterButtonBounds[3],
                        new Rectangle(0, 0, 200, 150),
                        (monsterButtonBounds[3].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
                
                #region MONSTER_MENU_OTHERS
                case NavigatorState.MONSTER_MENU_OTHERS:
                    sb.Draw(dd.blankTexture, bounds, Color.Gold);

                    // Both gnight icons come from one sheet, stacked 85 pixels apart.
                    sb.Draw(dd.mimicTexture, monsterButtonBounds[0],
                        new Rectangle(300, 0, 100, 100),
                        (monsterButtonBounds[0].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.gnightTexture, monsterButtonBounds[1],
                        new Rectangle(0, 0, 100, 85),
                        (monsterButtonBounds[1].Contains(x, y) ? Color.Red : Color.White));
                    sb.Draw(dd.gnightTexture, monsterButtonBounds[2],
                        new Rectangle(0, 85, 100, 85),
                        (monsterButtonBounds[2].Contains(x, y) ? Color.Red : Color.White));
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Rebuilds bounds and the button rectangles for navigatorState from the current viewport
        /// and font. Layout happens only here, on state changes, not every frame.
        /// </summary>
        private void UpdateBounds()
        {
            // NONE has no case, so for it nothing below runs and every rectangle keeps its last
            // value.
            int width = 0;
            
            switch (navigatorState)
            {
                #region MAIN_MENU
                case NavigatorState.MAIN_MENU:
                    // Text menus size each button to its label as measured in tinyMenuFont, so
                    // changing a label string changes the layout automatically.
                    Vector2 clearHexLength = dd.tinyMenuFont.MeasureString(" Clear ");
                    Vector2 emptyHexLength = dd.tinyMenuFont.MeasureString(" Empty Hex ");
                    Vector2 tunnelHexLength = dd.tinyMenuFont.MeasureString(" Tunnels ");
                    Vector2 nullHexLength = dd.tinyMenuFont.MeasureString(" Null ");
                    Vector2 outerHexLength = dd.tinyMenuFont.MeasureString(" Outer ");
                    Vector2 treasureLength = dd.tinyMenuFont.MeasureString(" Treasure ");
                    Vector2 specialLength = dd.tinyMenuFont.MeasureString(" Special ");
                    Vector2 monsterLength = dd.tinyMenuFont.MeasureString(" Monsters ");

                    // Eight labels need nine 10-pixel gaps: one before each button plus one after
                    // the last. If the labels measure 520.6 in total, width is (int)520.6 + 90 =
                    // 610.
                    width = (int)(clearHexLength.X + emptyHexLength.X + tunnelHexLength.X +
                        nullHexLength.X + outerHexLength.X + treasureLength.X + specialLength.X + monsterLength.X) +
                        9 * 10;

                    // The bar is centred with integer division and pinned to the bottom edge. With
                    // a 1280×720 viewport and width 610, it sits at (335, 660). If width exceeds
                    // the viewport, Left goes negative.
                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);
                    // Buttons sit 10 pixels below the bar's top and are 40 tall. Each starts 10
                    // pixels past the previous one's Right. Their widths truncate each label
                    // separately, so they can add up to slightly less than the truncated total.
                    clearHexBounds = new Rectangle(bounds.Left + 10, bounds.Top + 10, (int)clearHexLength.X, 40);
                    emptyHexBounds = 
                        new Rectangle(clearHexBounds.Right + 10, bounds.Top + 10, (int)emptyHexLength.X, 40);
                    tunnelHexBounds =
                        new Rectangle(emptyHexBounds.Right + 10, bounds.Top + 10, (int)tunnelHexLength.X, 40);
                    nullHexBounds =
                        new Rectangle(tunnelHexBounds.Right + 10, bounds.Top + 10, (int)nullHexLength.X, 40);
                    outerHexBounds =
                        new Rectangle(nullHexBounds.Right + 10, bounds.Top + 10, (int)outerHexLength.X, 40);
                    specialBounds =
                        new Rectangle(outerHexBounds.Right + 10, bounds.Top + 10, (int)specialLength.X, 40);
                    treasureBounds =
                        new Rectangle(specialBounds.Right + 10, bounds.Top + 10, (int)treasureLength.X, 40);
                    monsterBounds =
                        new Rectangle(treasureBounds.Right + 10, bounds.Top + 10, (int)monsterLength.X, 40);
                    break;
                #endregion
                
                #region OUTER_HEX_MENU
                case NavigatorState.OUTER_HEX_MENU:
                    // Icon menus use width n × 50 + 10. For 21 tiles that is 1060.
                    width = 21 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < outerHexTileBounds.Length; i++)
                    {
                        // Slot i starts at Left + 10 + 50 × i and is 40 wide. For i = 20 it spans
                        // Left + 1010 to Left + 1050, leaving 10 pixels before the bar's right
                        // edge. Top + 7 with height 46 leaves 7 pixels above and below inside the
                        // 60-pixel bar.
                        outerHexTileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                #region DIRT_TILES_MENU
                case NavigatorState.DIRT_TILES_MENU:
                    // 360 is 7 × 50 + 10, the same formula as the other icon menus, written out
                    // for the seven dirt shapes.
                    width = 360;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < dirtHexTileBounds.Length; i++)
                    {
                        dirtHexTileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region STONE_TILES_MENU
                case NavigatorState.STONE_TILES_MENU:
                    width = 9 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < stoneHexTileBounds.Length; i++)
                    {
                        stoneHexTileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region DEEP_TILES_MENU
                case NavigatorState.DEEP_TILES_MENU:
                    width = 5 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < deepHexTileBounds.Length; i++)
                    {
                        deepHexTileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region SHEET_STRAIGHT_DIRT, SHEET_STRAIGHT_STONE, SHEET_STRAIGHT_DEEP
                case NavigatorState.SHEET_STRAIGHT_DIRT:
                case NavigatorState.SHEET_STRAIGHT_STONE:
                case NavigatorState.SHEET_STRAIGHT_DEEP:
                    width = 3 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Length / 2 is 3, so only three straight slots are refreshed, matching the
                    // bar width of 3 × 50 + 10.
                    for (int i = 0; i < tileBounds.Length/2; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region SHEET_CROOK_STONE, SHEET_CROOK_DEEP
                case NavigatorState.SHEET_CROOK_STONE:
                case NavigatorState.SHEET_CROOK_DEEP:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Six-variant sheets refresh every tileBounds entry. A shape with more
                    // variants would need a larger array.
                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region SHEET_JOG_STONE, SHEET_JOG_DEEP
                case NavigatorState.SHEET_JOG_STONE:
                case NavigatorState.SHEET_JOG_DEEP:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region SHEET_JOINT_LEFT_DIRT, SHEET_JOINT_LEFT_STONE, SHEET_JOINT_LEFT_DEEP
                case NavigatorState.SHEET_JOINT_LEFT_DIRT:
                case NavigatorState.SHEET_JOINT_LEFT_STONE:
                case NavigatorState.SHEET_JOINT_LEFT_DEEP:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region SHEET_JOINT_RIGHT_DIRT, SHEET_JOINT_RIGHT_STONE, SHEET_JOINT_RIGHT_DEEP
                case NavigatorState.SHEET_JOINT_RIGHT_DIRT:
                case NavigatorState.SHEET_JOINT_RIGHT_STONE:
                case NavigatorState.SHEET_JOINT_RIGHT_DEEP:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region SHEET_SPLIT_DIRT, SHEET_SPLIT_STONE
                case NavigatorState.SHEET_SPLIT_DIRT:
                case NavigatorState.SHEET_SPLIT_STONE:
                    width = 2 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Length / 3 is 2, the two split variants. Entries 2–5 keep earlier values.
                    for (int i = 0; i < tileBounds.Length/3; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region SHEET_MANIFOLD_DIRT, SHEET_MANIFOLD_STONE
                case NavigatorState.SHEET_MANIFOLD_DIRT:
                case NavigatorState.SHEET_MANIFOLD_STONE:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region SHEET_FORK_DIRT, SHEET_FORK_STONE
                case NavigatorState.SHEET_FORK_DIRT:
                case NavigatorState.SHEET_FORK_STONE:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    for (int i = 0; i < tileBounds.Length; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region SHEET_CROSS_STONE, SHEET_CROSS_DIRT
                case NavigatorState.SHEET_CROSS_STONE:
                case NavigatorState.SHEET_CROSS_DIRT:
                    width = 3 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Like straight, cross refreshes three slots via Length / 2.
                    for (int i = 0; i < tileBounds.Length/2; i++)
                    {
                        tileBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region SPECIAL_MENU
                case NavigatorState.SPECIAL_MENU:
                    Vector2 specialLength1 = dd.tinyMenuFont.MeasureString(" Camp ");
                    Vector2 specialLength2 = dd.tinyMenuFont.MeasureString(" Fairy ");
                    Vector2 specialLength3 = dd.tinyMenuFont.MeasureString(" Bank ");
                    Vector2 specialLength4 = dd.tinyMenuFont.MeasureString(" Bazaar ");
                    Vector2 specialLength5 = dd.tinyMenuFont.MeasureString(" + Gold ");
                    Vector2 specialLength6 = dd.tinyMenuFont.MeasureString(" - Gold ");
                    Vector2 specialLength7 = dd.tinyMenuFont.MeasureString(" + Gem ");
                    Vector2 specialLength8 = dd.tinyMenuFont.MeasureString(" - Gem ");
                    Vector2 specialLength9 = dd.tinyMenuFont.MeasureString(" + Mith ");
                    Vector2 specialLength10 = dd.tinyMenuFont.MeasureString(" - Mith ");

                    // Ten labels with 10 × 10 of padding give ten gaps. The last button therefore
                    // ends at about bounds.Right, with no right margin, unlike the main menu's
                    // nine gaps for eight labels. The addends are listed out of index order, but
                    // the total is the same.
                    width = (int)(specialLength1.X + specialLength2.X + specialLength3.X +
                        specialLength4.X + specialLength7.X + specialLength5.X + specialLength9.X +
                        specialLength8.X + specialLength6.X + specialLength10.X) +
                        10 * 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    specialButtonBounds[0] =
                        new Rectangle(bounds.Left + 10, bounds.Top + 10, (int)specialLength1.X, 40);
                    specialButtonBounds[1] =
                        new Rectangle(specialButtonBounds[0].Right + 10, bounds.Top + 10, (int)specialLength2.X, 40);
                    specialButtonBounds[2] =
                        new Rectangle(specialButtonBounds[1].Right + 10, bounds.Top + 10, (int)specialLength3.X, 40);
                    specialButtonBounds[3] =
                        new Rectangle(specialButtonBounds[2].Right + 10, bounds.Top + 10, (int)specialLength4.X, 40);
                    specialButtonBounds[4] =
                        new Rectangle(specialButtonBounds[3].Right + 10, bounds.Top + 10, (int)specialLength5.X, 40);
                    specialButtonBounds[5] =
                        new Rectangle(specialButtonBounds[4].Right + 10, bounds.Top + 10, (int)specialLength6.X, 40);
                    specialButtonBounds[6] =
                        new Rectangle(specialButtonBounds[5].Right + 10, bounds.Top + 10, (int)specialLength7.X, 40);
                    specialButtonBounds[7] =
                        new Rectangle(specialButtonBounds[6].Right + 10, bounds.Top + 10, (int)specialLength8.X, 40);
                    specialButtonBounds[8] =
                        new Rectangle(specialButtonBounds[7].Right + 10, bounds.Top + 10, (int)specialLength9.X, 40);
                    specialButtonBounds[9] =
                        new Rectangle(specialButtonBounds[8].Right + 10, bounds.Top + 10, (int)specialLength10.X, 40);
                    break;
                #endregion
                
                #region TREASURE_MENU
                case NavigatorState.TREASURE_MENU:
                    Vector2 treasureLength1 = dd.tinyMenuFont.MeasureString(" + Gold ");
                    Vector2 treasureLength2 = dd.tinyMenuFont.MeasureString(" + Gem ");
                    Vector2 treasureLength3 = dd.tinyMenuFont.MeasureString(" + Mith ");
                    Vector2 treasureLength4 = dd.tinyMenuFont.MeasureString(" Clear TP ");
                    Vector2 treasureLength5 = dd.tinyMenuFont.MeasureString(" + Com ");
                    Vector2 treasureLength6 = dd.tinyMenuFont.MeasureString(" + Unc ");
                    Vector2 treasureLength7 = dd.tinyMenuFont.MeasureString(" + Rare ");
                    Vector2 treasureLength8 = dd.tinyMenuFont.MeasureString(" Clear Rel ");

                    // 90 is nine gaps for eight labels, giving 10 pixels before, between and after
                    // the buttons.
                    width = (int)(treasureLength1.X + treasureLength2.X + treasureLength3.X +
                        treasureLength4.X + treasureLength5.X + treasureLength6.X +
                        treasureLength7.X + treasureLength8.X) +
                        90;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    treasureButtonBounds[0] =
                        new Rectangle(bounds.Left + 10, bounds.Top + 10, (int)treasureLength1.X, 40);
                    treasureButtonBounds[1] =
                        new Rectangle(treasureButtonBounds[0].Right + 10, bounds.Top + 10, (int)treasureLength2.X, 40);
                    treasureButtonBounds[2] =
                        new Rectangle(treasureButtonBounds[1].Right + 10, bounds.Top + 10, (int)treasureLength3.X, 40);
                    treasureButtonBounds[3] =
                        new Rectangle(treasureButtonBounds[2].Right + 10, bounds.Top + 10, (int)treasureLength4.X, 40);
                    treasureButtonBounds[4] =
                        new Rectangle(treasureButtonBounds[3].Right + 10, bounds.Top + 10, (int)treasureLength5.X, 40);
                    treasureButtonBounds[5] =
                        new Rectangle(treasureButtonBounds[4].Right + 10, bounds.Top + 10, (int)treasureLength6.X, 40);
                    treasureButtonBounds[6] =
                        new Rectangle(treasureButtonBounds[5].Right + 10, bounds.Top + 10, (int)treasureLength7.X, 40);
                    treasureButtonBounds[7] =
                        new Rectangle(treasureButtonBounds[6].Right + 10, bounds.Top + 10, (int)treasureLength8.X, 40);
                    break;
                #endregion
                
                #region MONSTER_MENU
                case NavigatorState.MONSTER_MENU:
                    Vector2 monsterLength1 = dd.tinyMenuFont.MeasureString(" Clear ");
                    Vector2 monsterLength2 = dd.tinyMenuFont.MeasureString(" Slimes ");
                    Vector2 monsterLength3 = dd.tinyMenuFont.MeasureString(" Goblins ");
                    Vector2 monsterLength4 = dd.tinyMenuFont.MeasureString(" Dwarves ");
                    Vector2 monsterLength5 = dd.tinyMenuFont.MeasureString(" Dragons ");
                    Vector2 monsterLength6 = dd.tinyMenuFont.MeasureString(" Other ");
                    

                    // 70 is seven gaps for six labels, the same margins as the main and treasure
                    // menus.
                    width = (int)(monsterLength1.X + monsterLength2.X + monsterLength3.X +
                        monsterLength4.X + monsterLength5.X + monsterLength6.X) +
                        7 * 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    monsterButtonBounds[0] =
                        new Rectangle(bounds.Left + 10, bounds.Top + 10, (int)monsterLength1.X, 40);
                    monsterButtonBounds[1] =
                        new Rectangle(monsterButtonBounds[0].Right + 10, bounds.Top + 10, (int)monsterLength2.X, 40);
                    monsterButtonBounds[2] =
                        new Rectangle(monsterButtonBounds[1].Right + 10, bounds.Top + 10, (int)monsterLength3.X, 40);
                    monsterButtonBounds[3] =
                        new Rectangle(monsterButtonBounds[2].Right + 10, bounds.Top + 10, (int)monsterLength4.X, 40);
                    monsterButtonBounds[4] =
                        new Rectangle(monsterButtonBounds[3].Right + 10, bounds.Top + 10, (int)monsterLength5.X, 40);
                    monsterButtonBounds[5] =
                        new Rectangle(monsterButtonBounds[4].Right + 10, bounds.Top + 10, (int)monsterLength6.X, 40);
                    break;
                #endregion
                
                #region MONSTER_MENU_SLIMES
                case NavigatorState.MONSTER_MENU_SLIMES:
                    width = 5 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // The loop bound 5 fills slots 0–4 for the five slimes. Slot 5 keeps whatever
                    // the MONSTER_MENU or goblin layout left there.
                    for (int i = 0; i < 5; i++)
                    {
                        monsterButtonBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region MONSTER_MENU_GOBLINS
                case NavigatorState.MONSTER_MENU_GOBLINS:
                    width = 6 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Goblins fill all six slots, so this is the only family layout that replaces
                    // the text-button rectangles completely.
                    for (int i = 0; i < monsterButtonBounds.Length; i++)
                    {
                        monsterButtonBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region MONSTER_MENU_DWARVES
                case NavigatorState.MONSTER_MENU_DWARVES:
                    width = 2 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Only slots 0 and 1 move. The bar is 2 × 50 + 10 = 110 wide, so the other
                    // slots lie outside it and are neither drawn nor tested.
                    for (int i = 0; i < 2; i++)
                    {
                        monsterButtonBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion

                #region MONSTER_MENU_DRAGONS
                case NavigatorState.MONSTER_MENU_DRAGONS:
                    width = 4 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Four slots for the four dragons; width 4 × 50 + 10 = 210.
                    for (int i = 0; i < 4; i++)
                    {
                        monsterButtonBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
                
                #region MONSTER_MENU_OTHERS
                case NavigatorState.MONSTER_MENU_OTHERS:
                    width = 3 * 50 + 10;

                    bounds = new Rectangle((dd.Viewport.Width - width) / 2, dd.Viewport.Height - 60, width, 60);

                    // Three slots for mimic and the two gnights; width 3 × 50 + 10 = 160.
                    for (int i = 0; i < 3; i++)
                    {
                        monsterButtonBounds[i] = new Rectangle(bounds.Left + 10 + 50 * i, bounds.Top + 7, 40, 46);
                    }
                    break;
                #endregion
            }
        }
    }
}
