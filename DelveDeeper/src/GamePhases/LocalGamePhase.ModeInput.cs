/*
 * Turns mouse and thumbstick input into actions for each mode of the local playthrough: choosing a
 * depth and tile in the tile selection menu, placing and rotating the dropped tile, picking a
 * dwarf for the team move, routing one dwarf to a reachable hex, and shifting a dwarf's lane or
 * stairs. Hit tests compare the cursor with screen rectangles made by projecting two world corners
 * through the camera's view and projection matrices and the graphics viewport. Handlers that act
 * on a click set delayCursor and stamp previousCursorGT with game.curTime to start a cursor delay.
 * The turn-end step advances the turn counter, posts countdown pop-ups, and spawns monster parties
 * on hexes that are neither lit nor occupied before starting the monster turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using DelveDeeper.Utilities;
using DelveDeeper.Graphics;
using static DelveDeeper.Utilities.Sound;

using System.Xml.Serialization;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// Performs extra functions needed by the local playthrough.
    /// </summary>
    public partial class LocalGamePhase : GamePhase
    {
        #region Tile Selection Input

        /// <summary>
        /// Handles one frame of mouse input on the tile selection menu. The hit tests are nested
        /// else branches, so at most one region acts per frame: the three depth boxes in depth
        /// mode, otherwise the left arrow, the right arrow, then the three tile slots in order. A
        /// click on a slot the cursor is not on moves the cursor there and sets
        /// selectedTileModifyer to -1, 0 or 1. A click on the slot already under the cursor commits
        /// the choice through tileMenu_callback.
        /// </summary>
        private void ProcessTileSelectMouseInput()
        {
            // Gathers whether any branch acted, so the delay stamp at the end is written in one
            // place.
            bool cursorDelayed = false;
            if (game.mouseState.LeftButton == ButtonState.Pressed)
            {
                // In depth mode, the three depth boxes 0, 1 and 2 match cursor locations 0, 1 and
                // 2. The first click on a box moves the cursor there and a second click selects
                // that depth. Stone and Deep answer only once unlocked, as NextDepth allows.
                if (tileSelectionMenu.IsDepthMode)
                {
                    // Read before any branch changes it, so a click is compared with the cursor
                    // slot from before this frame; the first click on a box moves the cursor and
                    // only a later click on the same box selects.
                    int curTileSelectLoc = tileSelectionMenu.CursorLoc;
                    Rectangle bonusDepthBounds = tileSelectionMenu.GetDepthBounds(0);
                    
                    // Box 0 has no currentDepth gate, so it answers at every depth, unlike boxes 1
                    // and 2 below.
                    if (bonusDepthBounds.Contains(game.cursor.GetLocation()))
                    {
                        if (curTileSelectLoc == 0)
                        {
                            Utilities.Sound.Interface.TileSelect.Play();
                            tileSelectionMenu.SelectDepth();
                            cursorDelayed = true;
                        }
                        else
                        {
                            Utilities.Sound.Interface.TileNext.Play();
                            tileSelectionMenu.CursorLoc = 0;
                            cursorDelayed = true;
                        }
                    }
                    else
                    {
                        Rectangle dirtDepthBounds = tileSelectionMenu.GetDepthBounds(1);

                        // When currentDepth is above DEPTH_STONE, a click inside box 1 fails this
                        // test and falls into the else branch, where it is checked only against
                        // box 2.
                        if (dirtDepthBounds.Contains(game.cursor.GetLocation()) && currentDepth <= DEPTH_STONE)
                        {
                            if (curTileSelectLoc == 1)
                            {
                                Utilities.Sound.Interface.TileSelect.Play();
                                tileSelectionMenu.SelectDepth();
                                cursorDelayed = true;
                            }
                            else
                            {
                                Utilities.Sound.Interface.TileNext.Play();
                                tileSelectionMenu.CursorLoc = 1;
                                cursorDelayed = true;
                            }
                        }
                        else
                        {
                            Rectangle stoneDepthBounds = tileSelectionMenu.GetDepthBounds(2);

                            // This chain has no final else, so a click outside all three boxes, or
                            // on a gated box, does nothing and leaves cursorDelayed false.
                            if (stoneDepthBounds.Contains(game.cursor.GetLocation()) && currentDepth <= DEPTH_DEEP)
                            {
                                if (curTileSelectLoc == 2)
                                {
                                    Utilities.Sound.Interface.TileSelect.Play();
                                    tileSelectionMenu.SelectDepth();
                                    cursorDelayed = true;
                                }
                                else
                                {
                                    Utilities.Sound.Interface.TileNext.Play();
                                    tileSelectionMenu.CursorLoc = 2;
                                    cursorDelayed = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Arrow 0 steps back through the tiles and arrow 1 steps forward; either acts
                    // on a single click with no cursor move first.
                    Rectangle leftArrowBounds = tileSelectionMenu.GetArrowBounds(0);
                    
                    if (leftArrowBounds.Contains(game.cursor.GetLocation()))
                    {
                        Utilities.Sound.Interface.TilePrevious.Play();
                        tileSelectionMenu.PreviousTile();
                        cursorDelayed = true;
                    }
                    else
                    {
                        Rectangle rightArrowBounds = tileSelectionMenu.GetArrowBounds(1);

                        if (rightArrowBounds.Contains(game.cursor.GetLocation()))
                        {
                            Utilities.Sound.Interface.TileNext.Play();
                            tileSelectionMenu.NextTile();
                            cursorDelayed = true;
                        }
                        else
                        {
                            // Slot 0 stands for modifier -1, slot 1 for 0 and slot 2 for 1,
                            // matching CursorLoc 0, 1 and 2.
                            Rectangle oneTileBounds = tileSelectionMenu.GetTileBounds(0); //single tile bounds
                            
                            if (oneTileBounds.Contains(game.cursor.GetLocation()))
                            {
                                // For a STRAIGHT tile, a click on slot 0 when the cursor is
                                // elsewhere falls into the empty branch: the cursor stays, the
                                // modifier is unchanged and no delay is set.
                                if (tileSelectionMenu.CursorLoc != 0)
                                {
                                    if (tileSelectionMenu.SelectedTile == TilesetType.STRAIGHT)
                                    {
                                        //straight tiles can have no bonus or a positive bonus
                                    }
                                    else
                                    {
                                        tileSelectionMenu.CursorLoc = 0;
                                        tileSelectionMenu.selectedTileModifyer = -1;
                                        cursorDelayed = true;
                                    }
                                }
                                else
                                {
                                    // C# evaluates arguments left to right, so SelectedDepth is
                                    // read before SelectTile runs. No cursor delay is stamped on a
                                    // commit, unlike a cursor move.
                                    Utilities.Sound.Interface.TileSelect.Play();
                                    tileMenu_callback(tileSelectionMenu.SelectedDepth, tileSelectionMenu.SelectTile());
                                }
                            }
                            else
                            {
                                // Slot 1 has no tile or depth restriction; any selected tile can
                                // move the cursor here.
                                Rectangle twoTileBounds = tileSelectionMenu.GetTileBounds(1); //middle tile bounds

                                if (twoTileBounds.Contains(game.cursor.GetLocation()))
                                {
                                    if (tileSelectionMenu.CursorLoc != 1)
                                    {
                                        tileSelectionMenu.CursorLoc = 1;
                                        tileSelectionMenu.selectedTileModifyer = 0;
                                        cursorDelayed = true;
                                    }
                                    else
                                    {
                                        Utilities.Sound.Interface.TileSelect.Play();
                                        tileMenu_callback(tileSelectionMenu.SelectedDepth, tileSelectionMenu.SelectTile());
                                    }
                                }
                                else
                                {
                                    Rectangle threeTileBounds = tileSelectionMenu.GetTileBounds(2); //right tile bounds

                                    if (threeTileBounds.Contains(game.cursor.GetLocation()))
                                    {
                                        // For the blocked depth and tile pairs the click falls
                                        // into the empty branch, so the cursor stays where it was,
                                        // the modifier is kept and no delay is stamped.
                                        if (tileSelectionMenu.CursorLoc != 2)
                                        {
                                            //cross tiles cannot be upgraded; neither can joint tiles at the deep level
                                            if ((tileSelectionMenu.SelectedDepth == Depth.DIRT && tileSelectionMenu.SelectedTile == TilesetType.CROSS) ||
                                                (tileSelectionMenu.SelectedDepth == Depth.STONE && tileSelectionMenu.SelectedTile == TilesetType.CROSS) ||
                                                (tileSelectionMenu.SelectedDepth == Depth.DEEP && tileSelectionMenu.SelectedTile == TilesetType.JOINT_LEFT))
                                            {
                                            }
                                            else
                                            {
                                                tileSelectionMenu.CursorLoc = 2;
                                                tileSelectionMenu.selectedTileModifyer = 1;
                                                cursorDelayed = true;
                                            }
                                        }
                                        else
                                        {
                                            // Same commit as the other slots, made only when the
                                            // cursor already sits on slot 2, which the blocked
                                            // pairs never allow through a click.
                                            Utilities.Sound.Interface.TileSelect.Play();
                                            tileMenu_callback(tileSelectionMenu.SelectedDepth, tileSelectionMenu.SelectTile());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (game.mouseState.RightButton == ButtonState.Pressed && !tileSelectionMenu.IsDepthMode)
            {
                //if inside the menu, cancel back to depth select
                Rectangle menuBounds = tileSelectionMenu.GetBounds();

                // Right-click is tested only when the left button is up and the menu is in tile
                // mode; outside the menu bounds it does nothing.
                if (menuBounds.Contains(game.cursor.GetLocation()))
                {
                    Utilities.Sound.Interface.TilePrevious.Play();
                    tileSelectionMenu.CancelToDepthSelect();
                    cursorDelayed = true;
                }
            }

            // The only place this method stamps a delay; callback commits and clicks on blocked
            // slots leave delayCursor untouched.
            if (cursorDelayed)
            {
                delayCursor = true;
                previousCursorGT = game.curTime;
            }
        }

        #endregion

        #region Tile Dropping Input

        /// <summary>
        /// Returns true when the player accepts the drop, either by left-clicking the projected
        /// current tile or, once isCentered is set, the accept button. Every other outcome returns
        /// false, including rotation, undo and a frame with no click. Each rotation turns curTile
        /// and ghostTile together, so the preview keeps the same facing as the tile being placed.
        /// </summary>
        private bool ProcessTileDropMouseInput()
        {
            // The rectangle is built around the camera position rather than around the tile, so
            // this hit test follows the camera.
            Rectangle curTileBounds = GetProjectedCurTileBounds();

            if (curTileBounds.Contains(game.cursor.GetLocation()))
            {
                // The hex cursor shows whenever the pointer is over the tile, even with no button
                // pressed.
                game.cursor.SwitchCursorType(Cursor.CursorType.HEX);
                
                // A left click on the tile returns at once, so the button checks below never see
                // that click.
                if (game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    delayCursor = true;
                    previousCursorGT = game.curTime;
                    return true;
                }
                else if (game.mouseState.RightButton == ButtonState.Pressed)
                {
                    // Right-click over the tile always turns clockwise; there is no
                    // counter-clockwise turn by mouse except through the CCW button.
                    Utilities.Sound.Interface.TileRotateCW.Play();
                    curTile.RotateTexture(true);
                    ghostTile.RotateTexture(true);
                    delayCursor = true;
                    previousCursorGT = game.curTime;
                }
            }

            // Reached with the left button down only when the cursor was not on the tile, since a
            // left click there has already returned true.
            if (isCentered && game.mouseState.LeftButton == ButtonState.Pressed)
            {
                if (tileDropAcceptBounds.Contains(game.cursor.GetLocation()))
                {
                    delayCursor = true;
                    previousCursorGT = game.curTime;
                    return true;
                }
                else if (tileDropUndoBounds.Contains(game.cursor.GetLocation()))
                {
                    // Undo clears both tiles before the menu reset and the return to tile select,
                    // and stamps no cursor delay; the method still returns false.
                    curTile = null;
                    ghostTile = null;
                    tileSelectionMenu.Reset();
                    TransitionBackToTileSelect();
                }
                else if (tileDropCCWBounds.Contains(game.cursor.GetLocation()))
                {
                    // Passing false turns counter-clockwise, the opposite of the true used for
                    // clockwise turns.
                    Utilities.Sound.Interface.TileRotateCCW.Play();
                    curTile.RotateTexture(false);
                    ghostTile.RotateTexture(false);
                    delayCursor = true;
                    previousCursorGT = game.curTime;
                }
                else if (tileDropCWBounds.Contains(game.cursor.GetLocation()))
                {
                    Utilities.Sound.Interface.TileRotateCW.Play();
                    curTile.RotateTexture(true);
                    ghostTile.RotateTexture(true);
                    delayCursor = true;
                    previousCursorGT = game.curTime;
                }
            }

            return false;
        }

        #endregion

        #region Team Dwarf Move

        /// <summary>
        /// Returns the Index of the current player's dwarf under the cursor when the left button is
        /// down, otherwise -1. Hovering alone still switches the cursor to the dwarf icon. The loop
        /// stops at the first dwarf whose rectangle holds the cursor, so where rectangles overlap
        /// the dwarf earlier in playerData.dwarves wins. No cursor delay is stamped here.
        /// </summary>
        private int ProcessTeamMoveDwarfInput()
        {
            int returnValue = -1;
            foreach (Dwarf dw in playerData.dwarves)
            {
                // Dwarves owned by other players are skipped entirely, so they never change the
                // cursor.
                if (dw.Owner == currentPlayer)
                {
                    // The bounds lookup indexes playerData.dwarves with dw.Index, so this hit test
                    // matches the right dwarf only when each dwarf's Index equals its position in
                    // that list.
                    Rectangle dwarfBounds = GetProjectedDwarfBounds(dw.Index);
                    if (dwarfBounds.Contains(game.cursor.GetLocation()))
                    {
                        game.cursor.SwitchCursorType(Cursor.CursorType.DWARF);
                        if (game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            returnValue = dw.Index;
                        }
                        // Breaks on hover even without a click, so a dwarf further down the list
                        // is never tested once one is under the cursor.
                        break;
                    }
                }
            }

            return returnValue;
        }

        #endregion

        #region Individual Dwarf Move

        /// <summary>
        /// Handles one frame of the single-dwarf move. It finds any stat box under the cursor,
        /// returns early while a queued path is still playing, highlights every hex the current
        /// dwarf can reach along with the banks, fountains, bazaars, treasures and camps on them,
        /// and finds the reachable hex under the cursor. A left click there, away from the stat
        /// boxes, builds a MouseMoveDwarfPath to that hex, attaches a relic or treasure pile pickup
        /// if one is hovered, queues it and clears the highlights.
        /// </summary>
        private void ProcessDwarfIndividualMoveInput()
        {
            int validStatIndex = -1;
            // Five stat boxes, indices 0 to 4; a cursor over any of them keeps a click from
            // issuing a move.
            for (int i = 0; i < 5; i++)
            {
                Rectangle targetBounds = statbox.GetBounds(i);
                if (targetBounds.Contains(game.cursor.GetLocation()))
                {
                    validStatIndex = i;
                    break;
                }
            }

            // Returning here also skips the highlighting below, so reachable hexes are not marked
            // while a path is playing.
            if (mouseMovingDwarves.Count > 0)
            {
                return; //while dwarves are moving, don't move them again until the move has completed
            }
            
            // Reachable hexes come from the dwarf's current MapIndex and its MovesRemaining, so a
            // dwarf with no moves left gets whatever list the map returns for zero.
            List<int> validIndices = map.GetValidHexMoveListForIndividualDwarf(playerData.dwarves[curDwarf].MapIndex, playerData.dwarves[curDwarf].MovesRemaining);
            int newCurMapIndex = -1;
            int treasurePilePickUpId = -1;
            int relicPickUpId = -1;

            // Tiles are matched to reachable map indices by their Index field, not by list
            // position, hence the inner scan over every tile for each reachable index.
            for (int i = 0; i < validIndices.Count; i++)
            {
                for (int j = 0; j < tiles.Count; j++)
                {
                    if (tiles[j].Index == validIndices[i])
                    {
                        tiles[j].IsHilighted = true;
                        if (tiles[j].HasBank)
                        {
                            for (int k = 0; k < banks.Count; k++)
                            {
                                if (banks[k].PlayHexIndex == tiles[j].Index)
                                {
                                    banks[k].IsHilighted = true;
                                    break;
                                }
                            }
                        }
                        if (tiles[j].HasFountain)
                        {
                            for (int k = 0; k < fountains.Count; k++)
                            {
                                if (fountains[k].PlayHexIndex == tiles[j].Index)
                                {
                                    fountains[k].IsHilighted = true;
                                    break;
                                }
                            }
                        }
                        if (tiles[j].HasBazaar)
                        {
                            for (int k = 0; k < bazaars.Count; k++)
                            {
                                if (bazaars[k].PlayHexIndex == tiles[j].Index)
                                {
                                    bazaars[k].IsHilighted = true;
                                    break;
                                }
                            }
                        }
                        // Only the first treasure on the hex is highlighted, because the loop
                        // breaks on the first match.
                        for (int k = 0; k < treasures.Count; k++)
                        {
                            if (treasures[k].MapIndex == tiles[j].Index)
                            {
                                treasures[k].IsHilighted = true;
                                break;
                            }
                        }
                        // This loop has no break, so every camp whose play hex matches is
                        // highlighted, not just the first.
                        for (int k = 0; k < miningCamps.Count; k++)
                        {
                            if (miningCamps[k].MapIndices[2] == tiles[j].Index) //camp's play hex is index [2]
                            {
                                miningCamps[k].IsHilighted = true;
                            }
                        }

                        Rectangle targetBounds = GetProjectedTileBounds(j);
                        // The break leaves only the tile loop; the outer loop keeps highlighting
                        // the remaining reachable hexes, and a later reachable tile whose
                        // rectangle also holds the cursor overwrites newCurMapIndex.
                        if (targetBounds.Contains(game.cursor.GetLocation()))
                        {
                            game.cursor.SwitchCursorType(Cursor.CursorType.DWARF);
                            newCurMapIndex = validIndices[i];
                            break;
                        }
                    }
                }
            }

            // Pile and relic hits are checked against the whole screen, not tied to the hovered
            // hex; each stops at the first match.
            for (int i = 0; i < treasurePiles.Count; i++)
            {
                Rectangle targetBounds = GetProjectedTreasurePileBounds(i);
                if (targetBounds.Contains(game.cursor.GetLocation()))
                {
                    treasurePilePickUpId = i;
                    game.cursor.SwitchCursorType(Cursor.CursorType.GRABBY_HAND);
                    break;
                }
            }

            // A carried relic projects to Rectangle.Empty, whose zero width makes Contains false
            // for every point, so carried relics are never picked up here.
            for (int i = 0; i < relics.Count; i++)
            {
                Rectangle targetBounds = GetProjectedRelicBounds(i);
                if (targetBounds.Contains(game.cursor.GetLocation()))
                {
                    relicPickUpId = i;
                    game.cursor.SwitchCursorType(Cursor.CursorType.GRABBY_HAND);
                    break;
                }
            }

            // Without a reachable hex under the cursor no move can start, even over a pile or
            // relic, and the default cursor replaces any grabby hand set above.
            if (newCurMapIndex == -1)
            {
                game.cursor.SwitchCursorType(Cursor.CursorType.DEFAULT_GOLD);
                return;
            }
            // The stat box test guards the click, so clicking a stat box that overlaps a reachable
            // hex issues no move.
            if (game.mouseState.LeftButton == ButtonState.Pressed && validStatIndex == -1)
            {
                for (int i = 0; i < mouseMovingDwarves.Count; i++)
                {
                    if (mouseMovingDwarves[i].dwarf == playerData.dwarves[curDwarf])
                    {
                        mouseMovingDwarves.RemoveAt(i);
                        i--;
                    }
                }

                // The path runs from the dwarf's current MapIndex to the hovered reachable hex.
                MouseMoveDwarfPath newPath = new MouseMoveDwarfPath(playerData.dwarves[curDwarf], playerData.dwarves[curDwarf].MapIndex, newCurMapIndex);
                // When a relic and a pile are both hovered, only the relic is attached; the pile
                // id is dropped.
                if (relicPickUpId != -1)
                {
                    newPath.relicPickUpId = relicPickUpId;
                }
                else if (treasurePilePickUpId != -1)
                {
                    newPath.treasurePilePickUpId = treasurePilePickUpId;
                }
                // The path is set up before it is added, so it is fully built by the time the
                // moving list holds it and the early return starts blocking input.
                newPath.SetUpPath(map.playableHexes, map, playerData.dwarves, treasurePiles, relics, game, monsterManager, combats, popUpWindows, tutorial, playerData);
                mouseMovingDwarves.Add(newPath);
                // Highlights are set again on each frame that passes the early return, so clearing
                // them here leaves them off while the new path plays.
                CleanUpDwarfMoveHilights();
                
                delayCursor = true;
                previousCursorGT = game.curTime;
            }
            else if (validStatIndex != -1)
            {
                // Over a stat box the default cursor replaces the dwarf cursor even when a
                // reachable hex is under it.
                game.cursor.SwitchCursorType(Cursor.CursorType.DEFAULT_GOLD);
            }

        }

        #endregion

        #region Model Projection

        /// <summary>
        /// Attempts to project a mining camp's corners onto the screen view.
        /// </summary>
        /// <param name="mc">Camp to project.</param>
        /// <returns>Rectangle of projected camp</returns>
        private Rectangle GetProjectedCampBounds(MiningCamp mc)
        {
            Vector3 campULPos = mc.MousePositionUL;
            Vector3 campLRPos = mc.MousePositionLR;

            Viewport campVP = game.GraphicsDevice.Viewport;
            // Projecting Vector3.Zero with a world translation gives the screen position of the
            // translation point. Camp corners are placed at height 0.3 while the other projections
            // use 0.
            Vector3 UL = campVP.Project(Vector3.Zero,
                                        camera.ProjectionMatrix,
                                        camera.ViewMatrix,
                                        Matrix.CreateTranslation(new Vector3(campULPos.X, 0.3f, campULPos.Z)));
            // The lower-right corner is moved along world X by CAMERABOUNDSMINY before projection;
            // the upper-left corner is not.
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(new Vector3(campLRPos.X + LocalGamePhase.CAMERABOUNDSMINY, 0.3f, campLRPos.Z)));

            // Width and height are screen differences truncated to int; if LR lands left of or
            // above UL they come out negative and Contains matches no point.
            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }

        /// <summary>
        /// Attempts to project current map hex x and y bounds onto the screen view.
        /// </summary>
        /// <returns>Rectangle of projected tile</returns>
        private Rectangle GetProjectedCurTileBounds()
        {
            // Example: with the camera at X 1000 and Z 500, the corners are (1000 minus
            // CAMERABOUNDSMINY, 0, 299) and (1000 plus CAMERABOUNDSMINY, 0, 701), since Z is
            // offset by 201 each way.
            Vector3 curTilePos = new Vector3(camera.Position.X, 0f, camera.Position.Z);

            Vector3 curTileMin = new Vector3(curTilePos.X - LocalGamePhase.CAMERABOUNDSMINY, 0f, curTilePos.Z - 201);
            Vector3 curTileMax = new Vector3(curTilePos.X + LocalGamePhase.CAMERABOUNDSMINY, 0f, curTilePos.Z + 201);

            Viewport curTileVP = game.GraphicsDevice.Viewport;
            Vector3 UL = curTileVP.Project(Vector3.Zero,
                                             camera.ProjectionMatrix,
                                             camera.ViewMatrix,
                                             Matrix.CreateTranslation(curTileMin));
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(curTileMax));
            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }

        /// <summary>
        /// Attempts to project a tile's corners onto the screen view.
        /// </summary>
        /// <param name="tileIndex">Index of tile to project.</param>
        /// <returns>Rectangle of projected tile</returns>
        private Rectangle GetProjectedTileBounds(int tileIndex)
        {
            // Only the X and Z of the stored corners are used; Y is flattened to 0 so every tile
            // is projected on the same plane.
            Vector3 tilePos = tiles[tileIndex].MousePositionUL;
            Vector3 tileMaxPos = tiles[tileIndex].MousePositionLR;

            Viewport tileVP = game.GraphicsDevice.Viewport;
            Vector3 UL = tileVP.Project(Vector3.Zero,
                                        camera.ProjectionMatrix,
                                        camera.ViewMatrix,
                                        Matrix.CreateTranslation(new Vector3(tilePos.X, 0f, tilePos.Z)));
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(new Vector3(tileMaxPos.X, 0f, tileMaxPos.Z)));

            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }



        /// <summary>
        /// Attempts to project a dwarf's corners onto the screen view.
        /// </summary>
        /// <param name="dwarfIndex">Int Id of dwarf to project.</param>
        /// <returns>Rectangle of projected dwarf</returns>
        private Rectangle GetProjectedDwarfBounds(int dwarfIndex)
        {
            // Vector3 is a struct, so these are copies and the edits below leave the dwarf's
            // stored positions unchanged.
            Vector3 dwarfPos = playerData.dwarves[dwarfIndex].MousePositionUL;
            Vector3 dwarfMaxPos = playerData.dwarves[dwarfIndex].MousePositionLR;

            //makes mouse detection a bit more flexible
            dwarfPos.X += 30; //narrows the box by 30 on each side along X
            // Example: corners at X 100 and X 200 become 130 and 170 before projection, leaving a
            // 40-unit-wide box; Z is not changed.
            dwarfMaxPos.X -= 30;

            Viewport dwarfVP = game.GraphicsDevice.Viewport;
            Vector3 UL = dwarfVP.Project(Vector3.Zero,
                                         camera.ProjectionMatrix,
                                         camera.ViewMatrix,
                                         Matrix.CreateTranslation(new Vector3(dwarfPos.X, 0f, dwarfPos.Z)));
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(new Vector3(dwarfMaxPos.X, 0f, dwarfMaxPos.Z)));

            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }

        /// <summary>
        /// Attempts to project a treasure pile's corners onto the screen view.
        /// </summary>
        /// <param name="tpIndex">Int Id of pile to project.</param>
        /// <returns>Rectangle of projected pile</returns>
        private Rectangle GetProjectedTreasurePileBounds(int tpIndex)
        {
            // Unlike relics, piles have no carried check, so every pile in the list can be hit.
            Vector3 tpPos = treasurePiles[tpIndex].MousePositionUL;
            Vector3 tpMaxPos = treasurePiles[tpIndex].MousePositionLR;

            Viewport tpVP = game.GraphicsDevice.Viewport;
            Vector3 UL = tpVP.Project(Vector3.Zero,
                                      camera.ProjectionMatrix,
                                      camera.ViewMatrix,
                                      Matrix.CreateTranslation(new Vector3(tpPos.X,  0f, tpPos.Z)));
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(new Vector3(tpMaxPos.X, 0f, tpMaxPos.Z)));

            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }

        /// <summary>
        /// Attempts to project a relic's corners onto the screen view.
        /// </summary>
        /// <param name="relicIndex">Int Id of relic to project.</param>
        /// <returns>Rectangle of projected relic</returns>
        private Rectangle GetProjectedRelicBounds(int relicIndex)
        {
            // Carried relics get an empty rectangle instead of a projection, which the pickup scan
            // treats as a miss.
            if (relics[relicIndex].IsCarried)
            {
                return Rectangle.Empty;
            }

            Vector3 relicPos = relics[relicIndex].MousePositionUL;
            Vector3 relicMaxPos = relics[relicIndex].MousePositionLR;

            Viewport relicVP = game.GraphicsDevice.Viewport;
            Vector3 UL = relicVP.Project(Vector3.Zero,
                                         camera.ProjectionMatrix,
                                         camera.ViewMatrix,
                                         Matrix.CreateTranslation(new Vector3(relicPos.X, 0f, relicPos.Z)));
            Vector3 LR = game.GraphicsDevice.Viewport.Project(Vector3.Zero,
                                                              camera.ProjectionMatrix,
                                                              camera.ViewMatrix,
                                                              Matrix.CreateTranslation(new Vector3(relicMaxPos.X, 0f, relicMaxPos.Z)));

            return new Rectangle((int)UL.X, (int)UL.Y, (int)(LR.X - UL.X), (int)(LR.Y - UL.Y));
        }

        #endregion

        /// <summary>
        /// Removes the hilights from all playable tiles after an individual dwarf move.
        /// </summary>
        private void CleanUpDwarfMoveHilights()
        {
            // Resets the same six collections the individual move highlights, so none of those
            // highlights stays on after a move is queued.
            for (int i = 0; i < tiles.Count; i++)
            {
                tiles[i].IsHilighted = false;
            }
            for (int i = 0; i < banks.Count; i++)
            {
                banks[i].IsHilighted = false;
            }
            for (int i = 0; i < bazaars.Count; i++)
            {
                bazaars[i].IsHilighted = false;
            }
            for (int i = 0; i < fountains.Count; i++)
            {
                fountains[i].IsHilighted = false;
            }
            for (int i = 0; i < treasures.Count; i++)
            {
                treasures[i].IsHilighted = false;
            }
            for (int i = 0; i < miningCamps.Count; i++)
            {
                miningCamps[i].IsHilighted = false;
            }
        }

        #region Keyboard Team Dwarf Input

        /// <summary>
        /// Keyboard attempt to shift the lateral lane of the Team Dwarf Move.
        /// </summary>
        /// <param name="x">Float X data from game pad thumbstick.</param>
        /// <returns>True if the lateral lane was able to be adjusted.</returns>
        private bool AttemptLateralDWARF_TEAMMOVE(float x)
        {
            if (curDwarf == -1)
            {
                return false; //guaranteed crash if we don't return false or something outside that function expects curDwarf to be -1
            }
            // The dwarf must sit exactly on a lane: Z is compared with float equality against each
            // lane value, with no tolerance.
            float laneStartLocate = playerData.dwarves[curDwarf].Origin.Z;
            // The cast truncates the first hex's center Z before 12 is added. Example: a center Z
            // of 612.7 gives 612 plus 12, 624; later passes test 324, 24, then -276, one value per
            // pass for up to map.Length passes.
            float testHexLocate = (int)map.playableHexes[0].Center.Z + 12; //adds 12 because of the size of the game tiles

            for (int i = 0; i < map.Length; i++)
            {
                if (laneStartLocate == testHexLocate)
                {
                    // The dwarf's position is snapped to the nearest hex center before looking up
                    // its hex, and the controller layout is set before the -1 check, so it also
                    // receives -1.
                    Vector3 nearestCenter = map.GetNearestCenter(playerData.dwarves[curDwarf].Origin);
                    int curMapHexIndex = map.GetCurrentHex(nearestCenter, true);
                    SetControllerLayoutForCurDwarf(curMapHexIndex);

                    if (curMapHexIndex == -1)
                    {
                        return false;
                    }

                    Openings curOps = map.playableHexes[curMapHexIndex].Openings;
                    // The hexes at index plus one and minus one are passed as the left-hand and
                    // right-hand neighbours for MoveDwarf.
                    Openings leftHandOps = map.playableHexes[curMapHexIndex + 1].Openings;
                    Openings rightHandOps = map.playableHexes[curMapHexIndex - 1].Openings;

                    return playerData.dwarves[curDwarf].MoveDwarf(x, curOps, leftHandOps, rightHandOps, nearestCenter, curMapHexIndex);
                }
                // Each pass moves the tested lane 300 units lower in Z.
                testHexLocate -= 300;
            }
 
            // Reached when the dwarf's Z matches none of the lanes, such as a dwarf between lanes.
            return false;
        }

        /// <summary>
        /// Attempts to move the stair lane of the Team Dwarf Move.
        /// </summary>
        /// <param name="leftThumb">Vector2 Thumbstick float valued data</param>
        /// <returns>True if the stair lane was able to be adjusted</returns>
        private bool AttemptVerticalDWARF_TEAMMOVE(Vector2 leftThumb)
        {
            if (curDwarf == -1)
            {
                return false; //guaranteed crash if we don't return false or something outside that function expects curDwarf to be -1
            }
            // Tests bands of Z that are 300 units tall, starting with the band whose top is the
            // first hex's center Z plus 12 and moving down. Both ends are inclusive, so a Z on a
            // shared edge matches the upper band first. Example: a top of 624 gives the band 324
            // to 624, and a dwarf at Z 324 is found on the first pass.
            float zMaxBound = map.playableHexes[0].Center.Z + 12; //adds 12 because of the size of the game tiles
            float zMinBound = zMaxBound - 300;
            Dwarf realDwarf = playerData.dwarves[curDwarf];
            Vector3 dwarfLoc = realDwarf.Origin;

            for (int i = 0; i < map.Length; i++)
            {
                if (zMinBound <= dwarfLoc.Z && zMaxBound >= dwarfLoc.Z)  //starting from zMin and going up to zMax, this will be the first (i) boundary test that returns true
                {
                    Vector3 nearestCenter = map.GetNearestCenter(playerData.dwarves[curDwarf].Origin);
                    int curMapHexIndex = map.GetCurrentHex(nearestCenter, true);
                    SetControllerLayoutForCurDwarf(curMapHexIndex);

                    if (curMapHexIndex == -1)
                    {
                        return false;
                    }

                    // The stairs of the dwarf's current hex go to MoveStairs along with the band
                    // bounds and the snapped center.
                    return realDwarf.MoveStairs(leftThumb, nearestCenter, map.playableHexes[curMapHexIndex].Stairs, zMinBound + 300, zMaxBound, curMapHexIndex);
                }
                // The old lower edge becomes the new upper edge, so the bands tile Z with no gaps.
                zMaxBound = zMinBound;
                zMinBound = zMinBound - 300;
            }
            return false; //this should never get this far but if it does i deem it is a failure
        }

        #endregion

        /// <summary>
        /// Transitions to enemy move.
        /// When called from the relic sell transition, the input mode is switched to enemy move first.
        /// </summary>
        /// <param name="fromRelicSell">True if this call came from the relic transition.</param>
        private void TransitionToEnemyMove(bool fromRelicSell)
        {
            // A call from the relic sell step switches the mode first, so the RELICSELL check
            // below lets it through.
            if (fromRelicSell)
            {
                inputMode = InputMode.ENEMYMOVE;
            }
            // While a relic sale is still open, a plain call returns without changing anything, so
            // the turn ends only once the relic sell step calls with true.
            if (inputMode == InputMode.RELICSELL)
            {
                return;
            }

            // The current player is set to -1 before the mode switch, so no player's turn is
            // active during the enemy move.
            playerData.CurrentPlayer = -1;
            inputMode = InputMode.ENEMYMOVE;
            SetCurrentActionMessage();
            // The turn advances before the countdown checks. Example with totalTurns 30: reaching
            // turn 20 posts the ten-turn message, 25 the five-turn message, and 30 the final-turn
            // message.
            turnCounter.CurrentTurn = turnCounter.CurrentTurn + 1;

            if (turnCounter.totalTurns - turnCounter.CurrentTurn == 5)
            {
                PopUpWindow fivePW = new PopUpWindow(PopUpType.SCORING);
                fivePW.AddStatement(FaceType.KING_NEUTRAL, "Only 5 turns remaining... Hurry Up!");
                popUpWindows.Add(fivePW);
            }
            else if (turnCounter.totalTurns - turnCounter.CurrentTurn == 10)
            {
                PopUpWindow tenPW = new PopUpWindow(PopUpType.SCORING);
                tenPW.AddStatement(FaceType.KING_NEUTRAL, "10 turns remaining... Mine faster!");
                popUpWindows.Add(tenPW);
            }
            else if (turnCounter.totalTurns - turnCounter.CurrentTurn == 0)
            {
                PopUpWindow zeroPW = new PopUpWindow(PopUpType.SCORING);
                zeroPW.AddStatement(FaceType.KING_EXCITED, "Final turn! Get your loot back to me!");
                popUpWindows.Add(zeroPW);
            }

            // The end-game flag is raised only after the last turn is passed, such as turn 31 of
            // 30; the rest of this method still runs, including spawning and the monster turn
            // start.
            if (turnCounter.CurrentTurn > turnCounter.totalTurns)
            {
                isEndGame = true;
            }

            // Runs players.Count plus currentCycle minus 1 bonus rolls. Example: 2 players in
            // cycle 3 give i from 4 down to 1, four rolls; a sum of 1 or less gives none.
            for (int i = playerData.players.Count + turnCounter.currentCycle - 1; i > 0; i--)
            {
                #region Bonus Party

                // The roll is from 1 to 11 minus MonsterSaturation, and 1 to 3 spawns. Example:
                // saturation 2 gives rolls 1 to 9, so 3 of 9 outcomes spawn; a higher saturation
                // narrows the range and raises the chance.
                int testForParty = game.randomClass.Next(1, 12 - game.options.MonsterSaturation);

                if (testForParty <= 3)
                {
                    int numberOfBonusParties = 0;
                    
                    // Counts parties allowed at the current saturation. The pick below is a
                    // position in the whole list under that count, so it lands on an allowed party
                    // only when allowed parties come first in the list.
                    for (int j = 0; j < bonusParties.Count; j++)
                    {
                        if (bonusParties[j].Saturation_Level <= game.options.MonsterSaturation)
                        {
                            numberOfBonusParties++;
                        }
                    }

                    int bonusPartyToPlace = game.randomClass.Next(0, numberOfBonusParties);
                    int testBonusHex = -1;
                    List<int> bonusHexIndices = new List<int>();
                    // Every non-null tile is a candidate regardless of depth, unlike the
                    // depth-specific draws below.
                    for (int j = 0; j < tiles.Count; j++)
                    {
                        if (tiles[j].IsNullHex == false)
                        {
                            bonusHexIndices.Add(tiles[j].Index);
                        }
                    }
                    // Each draw either removes a lit or occupied hex or takes the hex and clears
                    // the list, so the loop ends after at most as many draws as there were
                    // candidates.
                    while (bonusHexIndices.Count > 0)
                    {
                        testBonusHex = game.randomClass.Next(0, bonusHexIndices.Count);
                        if (map.playableHexes[bonusHexIndices[testBonusHex]].IsLit || map.playableHexes[bonusHexIndices[testBonusHex]].HasDwarves())
                        {
                            bonusHexIndices.RemoveAt(testBonusHex);
                            testBonusHex = -1;
                        }
                        else
                        {
                            // The variable changes meaning here, from a position in the candidate
                            // list to the map hex index itself.
                            testBonusHex = bonusHexIndices[testBonusHex];
                            bonusHexIndices.Clear();
                        }
                    }

                    // If every candidate was lit or occupied, the variable is still -1 and this
                    // roll spawns nothing.
                    if (testBonusHex != -1)
                    {
                        // Every monster in the chosen party is added to the same hex.
                        for (int j = 0; j < bonusParties[bonusPartyToPlace].Count; j++)
                        {
                            monsterManager.AddSpecificMonsterToHex(bonusParties[bonusPartyToPlace].GetMonsterByIndex(j), //bonus party index, bonus party monster type
                                                                   game.GraphicsDevice, game.Content, map.playableHexes[testBonusHex], testBonusHex, game.randomClass, game.options.MonsterSaturation);
                        }
                    }
                }

                #endregion
            }

            // The three counts below limit the random party pick for each depth in the same way as
            // the bonus count above.
            int numberOfDirtParities = 0;
            for (int j = 0; j < dirtParties.Count; j++)
            {
                if (dirtParties[j].Saturation_Level <= game.options.MonsterSaturation)
                {
                    numberOfDirtParities++;
                }
            }

            int numberOfStoneParities = 0;
            for (int j = 0; j < stoneParties.Count; j++)
            {
                if (stoneParties[j].Saturation_Level <= game.options.MonsterSaturation)
                {
                    numberOfStoneParities++;
                }
            }

            int numberOfDeepParities = 0;
            for (int j = 0; j < deepParties.Count; j++)
            {
                if (deepParties[j].Saturation_Level <= game.options.MonsterSaturation)
                {
                    numberOfDeepParities++;
                }
            }

            // levelToTry is set to DIRT just above, so the dirt attempt runs on every call.
            Depth levelToTry = Depth.DIRT;
            bool placedDirtMonster = false;
            bool placedStoneMonster = false;

            #region Dirt Parity

            // At most one depth party spawns per call: dirt is tried first, stone only if dirt
            // found no free hex, and deep only if both failed.
            if (levelToTry == Depth.DIRT)
            {
                int dirtPartyToPlace = game.randomClass.Next(0, numberOfDirtParities);
                int testDirtHex = -1;
                List<int> dirtHexIndices = new List<int>();
                for (int j = 0; j < tiles.Count; j++)
                {
                    if (tiles[j].Depth == Depth.DIRT && tiles[j].IsNullHex == false)
                    {
                        dirtHexIndices.Add(tiles[j].Index);
                    }
                }
                while (dirtHexIndices.Count > 0)
                {
                    testDirtHex = game.randomClass.Next(0, dirtHexIndices.Count);
                    if (map.playableHexes[dirtHexIndices[testDirtHex]].IsLit || map.playableHexes[dirtHexIndices[testDirtHex]].HasDwarves())
                    {
                        dirtHexIndices.RemoveAt(testDirtHex);
                        testDirtHex = -1;
                    }
                    else
                    {
                        testDirtHex = dirtHexIndices[testDirtHex];
                        dirtHexIndices.Clear();
                    }
                }

                if (testDirtHex != -1)
                {
                    // The flag is set as soon as a free hex is found, so the stone and deep
                    // attempts are skipped for this call.
                    placedDirtMonster = true;

                    for (int j = 0; j < dirtParties[dirtPartyToPlace].Count; j++)
                    {
                        monsterManager.AddSpecificMonsterToHex(dirtParties[dirtPartyToPlace].GetMonsterByIndex(j), //party index, party monster type
                                                               game.GraphicsDevice, game.Content, map.playableHexes[testDirtHex], testDirtHex, game.randomClass, game.options.MonsterSaturation);
                    }
                }
            }

            #endregion

            #region Stone Parity

            // Uses the same draw as dirt, limited to non-null stone tiles.
            if (placedDirtMonster == false)
            {
                int stoneMonsterToPlace = game.randomClass.Next(0, numberOfStoneParities);
                int testStoneHex = -1;
                List<int> stoneHexIndices = new List<int>();
                for (int j = 0; j < tiles.Count; j++)
                {
                    if (tiles[j].Depth == Depth.STONE && tiles[j].IsNullHex == false)
                    {
                        stoneHexIndices.Add(tiles[j].Index);
                    }
                }
                while (stoneHexIndices.Count > 0)
                {
                    testStoneHex = game.randomClass.Next(0, stoneHexIndices.Count);
                    if (map.playableHexes[stoneHexIndices[testStoneHex]].IsLit || map.playableHexes[stoneHexIndices[testStoneHex]].HasDwarves())
                    {
                        stoneHexIndices.RemoveAt(testStoneHex);
                        testStoneHex = -1;
                    }
                    else
                    {
                        testStoneHex = stoneHexIndices[testStoneHex];
                        stoneHexIndices.Clear();
                    }
                }

                if (testStoneHex != -1)
                {
                    placedStoneMonster = true;

                    for (int j = 0; j < stoneParties[stoneMonsterToPlace].Count; j++)
                    {
                        monsterManager.AddSpecificMonsterToHex(stoneParties[stoneMonsterToPlace].GetMonsterByIndex(j), //party index, party monster type
                                                               game.GraphicsDevice, game.Content, map.playableHexes[testStoneHex], testStoneHex, game.randomClass, game.options.MonsterSaturation);
                    }
                }
            }

            #endregion

            #region Deep Parity

            // Deep tiles are tried only when neither a dirt nor a stone hex was free.
            if (placedStoneMonster == false && placedDirtMonster == false)
            {
                int monsterToPlace = game.randomClass.Next(0, numberOfDeepParities);
                int testHex = -1;
                List<int> hexIndices = new List<int>();
                for (int j = 0; j < tiles.Count; j++)
                {
                    if (tiles[j].Depth == Depth.DEEP && tiles[j].IsNullHex == false)
                    {
                        hexIndices.Add(tiles[j].Index);
                    }
                }
                while (hexIndices.Count > 0)
                {
                    testHex = game.randomClass.Next(0, hexIndices.Count);
                    if (map.playableHexes[hexIndices[testHex]].IsLit || map.playableHexes[hexIndices[testHex]].HasDwarves())
                    {
                        hexIndices.RemoveAt(testHex);
                        testHex = -1;
                    }
                    else
                    {
                        testHex = hexIndices[testHex];
                        hexIndices.Clear();
                    }
                }
                if (testHex != -1)
                {
                    for (int j = 0; j < deepParties[monsterToPlace].Count; j++)
                    {
                        monsterManager.AddSpecificMonsterToHex(deepParties[monsterToPlace].GetMonsterByIndex(j), //party index, party monster type
                                                               game.GraphicsDevice, game.Content, map.playableHexes[testHex], testHex, game.randomClass, game.options.MonsterSaturation);
                    }
                }
            }

            #endregion

            // Called after all spawning, so monsters added above are already in the manager when
            // its turn starts.
            monsterManager.StartMonsterTurn();
        }
    }
}
