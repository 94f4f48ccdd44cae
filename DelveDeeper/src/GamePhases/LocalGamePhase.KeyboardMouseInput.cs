/*
 * Turns one frame of keyboard and mouse input into actions in the local game, choosing the
 * response by the current input mode. ProcessKeyboardMouseInput handles shared concerns first: the
 * post-click cooldown, right-drag panning, zoom steps, keyboard panning and the grid toggle. It
 * then runs one branch for the active mode (tile drop, individual dwarf move, camp select, team
 * move, tile select or relic sell). Last, it checks for a new right drag and a click on the menu
 * button. The delayCursor/previousCursorGT and delayAnalog/previousAnalogGT fields carry cooldowns
 * across frames, and isDraggingMouse with prevMouseDragX/Y carries a drag from the frame it starts
 * into the frames where PreformMouseDragMove applies it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;
using DelveDeeper.Utilities;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;


namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        #region Update()/Process Keyboard & Mouse
        /// <summary>
        /// Process and perform the correct response to keyboard and mouse input based on current state of
        /// the local game world
        /// </summary>
        /// <param name="inputHandler">Handles input commands from the game's controller and keyboard 
        /// configuration</param>
        /// <remarks>With analog controls and configured keyboard, this method is set up to not allow the 
        /// user to move characters or move the cursor faster than a certain delay between commands, 
        /// but to allow camera movement freely. Conversely, when using a mouse, the right mouse drag
        /// is unaffected and the command delay is acheived by not registering mouse movements and
        /// clicks between delays</remarks>
        private void ProcessKeyboardMouseInput(GameTime gameTime, InputHandler inputHandler)
        {
            //If we cannot for whatever reason accept inputs, skip this method
            if (!inputHandler.AllowInput ||
                this.inputMode == InputMode.DWARFAI ||
                playerData.CurrentPlayer == -1)
            {
                // Returning here also skips the cooldown and drag bookkeeping below, so those
                // fields keep their values until input is accepted again.
                return;
            }

            //If we are in appropriate input mode and no mouse buttons were pressed, allow the camera to move
            //around from the effect of key commands
            KeyboardState keyboardState = Keyboard.GetState();
            // Used by several branches to move the camera over a dwarf while keeping the camera's
            // current height.
            Vector3 tempPos;
            // Only the cancel branch of individual move uses this, to tell whether MoveDwarf
            // handed the turn to another player.
            int prevPlayer;

            // Mode branches set delayCursor after a click. While it is set, the whole method
            // returns until INPUT_DELAY_MOUSE milliseconds have passed since previousCursorGT, so
            // one held click cannot trigger a second action on the following frames.
            if (delayCursor)
            {
                if (gameTime.TotalGameTime.TotalMilliseconds >= previousCursorGT + LocalGamePhase.INPUT_DELAY_MOUSE)
                {
                    // Ending the cooldown also clears isDraggingMouse. A drag that was in progress
                    // is dropped and only restarts when the right button is seen pressed again
                    // further down.
                    delayCursor = false;
                    isDraggingMouse = false;
                }
                else
                {
                    // Returning here also skips the zoom and pan checks, so during the cooldown
                    // the camera is not moved by input.
                    return; //dont allow input to continue while we are cooling down from delay after mouse drag
                }
            }

            // A drag started in an earlier frame takes over the whole frame. Only the camera
            // moves, and no mode logic, zoom or click handling runs until the drag ends.
            if (isDraggingMouse)
            {
                //then move the camera along (while mouse is held down) with the cursor
                isCentered = false;
                // The camera has to be pushed back out of terrain after every drag step, because
                // the early return skips the collision check that runs for ordinary frames.
                PreformMouseDragMove();
                PerformCameraCollisionDetection();
                return;
            }

            // This maps the controlling PlayerIndex onto 0 to 3 for the per-player arrays
            // delayAnalog and previousAnalogGT. Any index outside One to Four leaves it at 0.
            int playerNum = 0; 
            switch (playerData.GetCurrentPlayerObject().Index)
            {
                case PlayerIndex.One:
                    playerNum = 0;
                    break;
                case PlayerIndex.Two:
                    playerNum = 1;
                    break;
                case PlayerIndex.Three:
                    playerNum = 2;
                    break;
                case PlayerIndex.Four:
                    playerNum = 3;
                    break;
            }

            // Unlike the mouse cooldown, this does not stop the method. It only clears the flag
            // once INPUT_DELAY_ANALOG has elapsed. Within this method the flag is set by tile
            // rotation and cleared only here.
            if (delayAnalog[playerNum])
            {
                if (gameTime.TotalGameTime.TotalMilliseconds >= previousAnalogGT[playerNum] + LocalGamePhase.INPUT_DELAY_ANALOG)
                {
                    delayAnalog[playerNum] = false;
                }
            }

            // The cursor is reset every frame. Helpers further on switch it to PICK over a camp or
            // to CROSS during a drag, so those looks last only while the condition holds.
            game.cursor.SwitchCursorType(Cursor.CursorType.DEFAULT_GOLD);

            //Scrolling the mouse wheel zooms the camera, easy for those who want to
            //use the mouse exclusively
            int scrollWheelValue = game.mouseState.ScrollWheelValue;
            // Zooming in moves the camera down one level, using the first of DEPTH_OUT,
            // DEPTH_NORMAL and DEPTH_NEAR that lies below it. The step on Y halves at each nearer
            // level (-52.5, -26.25, -13.125). A wheel change of any size counts as one step.
            if (inputHandler.IsCommandActive(Command.ZOOMIN) || scrollWheelValue > prevMouseScrollWheelValue)
            {
                // cameraAutoMove blocks a new zoom until the running one clears it, and a camera
                // already at DEPTH_NEAR cannot zoom further in.
                if (this.camera.Position.Y > this.camera.DEPTH_NEAR && !this.cameraAutoMove)
                {
                    // snapToGrid is cleared so that snapping does not fight the automatic vertical
                    // move.
                    this.snapToGrid = false;
                    this.cameraAutoMove = true;
                    Sound.Interface.ZoomIn.Play();
                    // For example, with Y between DEPTH_NORMAL and DEPTH_OUT the first test fails,
                    // so the destination is DEPTH_NORMAL with a step of -26.25.
                    if (this.camera.Position.Y > this.camera.DEPTH_OUT)
                    {
                        this.autoMoveDirection = new Vector3(0, -52.5f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_OUT, this.camera.Position.Z);
                    }
                    else if (this.camera.Position.Y > this.camera.DEPTH_NORMAL)
                    {
                        this.autoMoveDirection = new Vector3(0, -26.25f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_NORMAL, this.camera.Position.Z);
                    }
                    else
                    {
                        this.autoMoveDirection = new Vector3(0, -13.125f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_NEAR, this.camera.Position.Z);
                    }
                }
            }

            // This mirrors zoom-in. If both zoom commands fire in one frame, the zoom-in block has
            // already set cameraAutoMove, so zoom-out is skipped.
            if (inputHandler.IsCommandActive(Command.ZOOMOUT) || scrollWheelValue < prevMouseScrollWheelValue)
            {
                // Zooming out stops at DEPTH_WAY_OUT, the outer end of the same ladder that
                // zoom-in walks down.
                if (this.camera.Position.Y < camera.DEPTH_WAY_OUT && !this.cameraAutoMove)
                {
                    this.snapToGrid = false;
                    this.cameraAutoMove = true;
                    Sound.Interface.ZoomOut.Play();
                    if (this.camera.Position.Y < this.camera.DEPTH_NORMAL)
                    {
                        // The steps grow going outward (13.125, 26.25, 52.5), matching the zoom-in
                        // steps for the same level.
                        this.autoMoveDirection = new Vector3(0, 13.125f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_NORMAL, this.camera.Position.Z);
                    }
                    else if (this.camera.Position.Y < this.camera.DEPTH_OUT)
                    {
                        this.autoMoveDirection = new Vector3(0, 26.25f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_OUT, this.camera.Position.Z);
                    }
                    else
                    {
                        this.autoMoveDirection = new Vector3(0, 52.5f, 0);
                        this.autoMoveDestination = new Vector3(this.camera.Position.X,
                            this.camera.DEPTH_WAY_OUT, this.camera.Position.Z);
                    }
                }
            }
            // The wheel value is stored so the next frame compares against this one. Without it, a
            // single scroll would keep triggering zooms.
            prevMouseScrollWheelValue = scrollWheelValue;

            // Keyboard panning runs in every mode except individual move. snapToGrid is cleared
            // while a pan key is held and set again on the first frame with no pan.
            if (this.inputMode != InputMode.DWARF_INDIVIDUALMOVE)
            {
                //If in team move mode, camera will have already been moved as a result of that player's
                //order to a dwarf and this could really mess things up if processed here as well
                //So in game move mode, move camera only, not dwarf along with controls
                bool movedByKeyboard = MoveCameraByKeyboard(keyboardState);
                bool movedByMouseEdge = MoveCameraByMouseEdge();
                if (movedByKeyboard || movedByMouseEdge)
                {
                    this.snapToGrid = false;
                    this.isCentered = false;
                }
                else
                {
                    this.snapToGrid = true;
                }
            }
            else if (this.inputMode == InputMode.DWARF_INDIVIDUALMOVE && 
                this.mouseMovingDwarves.Count > 0)
            {
                // While dwarves are being moved by mouse, the camera follows the current dwarf's
                // origin but keeps its own height.
                tempPos = this.playerData.dwarves[this.curDwarf].Origin;
                tempPos.Y = this.camera.Position.Y;
                this.camera.Position = tempPos;
            }

            //since we moved the camera (allowed by some control input)
            //we need to check that we aren't in the mountain or below the surface
            this.PerformCameraCollisionDetection();

            //now we're going to check for the toggle grid control command to toggle
            //showing the hex playable hex map
            if (inputHandler.IsCommandActive(Command.TOGGLEGRID))
            {
                // The X-button label shows the opposite action, so it reads "Grid Off" while the
                // grid is visible.
                this.showHexMap = !this.showHexMap;
                if (this.showHexMap)
                {
                    this.controllerLayout.SetXButton("Grid Off");
                }
                else
                {
                    this.controllerLayout.SetXButton("Grid On");
                }
            }


            /*
             * Now process mouse and keyboard inputs that correspond to the current input mode
             */
            if (this.inputMode == InputMode.TILEDROP)
            {
                #region InputMode TILEDROP
                /*
                 * Mouse input for when we are in tile drop mode, we want to highlight the tile the
                 * mouse is over
                */
                bool changedstate = this.ProcessTileDropMouseInput();
                // A state change caused by the mouse counts the same as the SELECT command, so a
                // click can place the tile.
                if (inputHandler.IsCommandActive(Command.SELECT) || changedstate)
                {
                    // The tile is placed only when the camera is centered on a hex, a tile is
                    // held, and the tile's openings at its current rotation fit that hex.
                    if (this.isCentered && this.curTile != null && 
                        this.map.TestCurrentHexOpenings(curTile.Depth, this.curTile.TilesetType, 
                        this.curTile.Rotation))
                    {
                        // Per-player statistics. Deep tiles are counted both in the total and in
                        // their own counter.
                        playerData.players[playerData.CurrentPlayer].tilesPlayed++;
                        if (curTile.Depth == Depth.DEEP)
                            playerData.players[playerData.CurrentPlayer].deepTilesPlayed++;
                        Sound.Interface.TilePlace.Play();
                        this.hexCursor.UpdateTextureLocation(game.GraphicsDevice, 1);
                        // The tile is laid at the camera's X/Z. The isCentered test above means
                        // the camera sits over the hex whose index is stored from LastCentered.
                        this.curTile.Center = new Vector3(this.camera.Position.X, -0.8f, this.camera.Position.Z);
                        this.curTile.Scale = 1f;
                        this.curTile.Index = this.map.LastCentered;
                        this.tiles.Add(this.curTile);

                        // Treasure that came with the tile sits at the hex center, is attached to
                        // the hex as AvailableTreasure and gets a sparkle. It is then cleared so
                        // it is not placed twice.
                        if (this.curTreasure != null)
                        {
                            this.curTreasure.Origin = new Vector3(
                                this.map.playableHexes[this.map.LastCentered].Center.X,
                                0.025f,
                                this.map.playableHexes[this.map.LastCentered].Center.Z);
                            this.curTreasure.Scale = 1f;
                            this.curTreasure.MapIndex = this.map.LastCentered;
                            this.map.playableHexes[this.map.LastCentered].AvailableTreasure = this.curTreasure;
                            this.treasures.Add(this.curTreasure);
                            this.treasureSparkles.AddTreasureSparkle(game.GraphicsDevice,
                                this.curTreasure, this.curTreasure.Ammount, this.curTreasure.TreasureType);
                            this.curTreasure = null;
                        }

                        if (this.curRelic != null)
                        {
                            this.curRelic.Origin = new Vector3(
                                this.camera.Position.X,
                                0.2f,
                                this.camera.Position.Z + 25);
                            this.curRelic.Scale = 1f;
                            this.curRelic.MapIndex = this.map.LastCentered;
                            // The relic's index is recorded before Add, so relics.Count at this
                            // point is exactly the position the relic is about to take in the
                            // list.
                            this.map.playableHexes[this.map.LastCentered].relicIndices.Add(this.relics.Count);
                            this.relics.Add(this.curRelic);
                            // The placement position above is only provisional.
                            // ArrangeRelicsOnPlayHex lays out every relic on the hex.
                            this.ArrangeRelicsOnPlayHex(curTile.Index);
                            this.curRelic = null;
                        }

                        // Openings are updated before stairs are set, and then every placed tile
                        // re-reads its hex's Stairs value. This way any change made by
                        // SetStairsByHex also reaches tiles that were already on the board.
                        this.map.UpdateHexOpenings(this.curTile.TilesetType, this.curTile.Rotation);

                        this.map.SetStairsByHex(this.curTile.Index);

                        for (int i = 0; i < this.tiles.Count; i++)
                        {
                            this.tiles[i].Stairs = 
                                this.map.playableHexes[this.tiles[i].Index].Stairs;
                        }

                        // The new tile was just appended, so its index is tiles.Count - 1.
                        AddBridgeByTileId(this.tiles.Count - 1);

                        //now light the hexes newly in view of lanterns
                        this.map.SetLightingFlags(tiles, bazaars, banks, fountains);

                        // The blank placeholder for the filled hex is removed. The loop stops at
                        // the first match.
                        for (int i = 0; i < this.blankHexes.Count; i++)
                        {
                            if (this.blankHexes[i].Index == this.map.LastCentered)
                            {
                                this.blankHexes.RemoveAt(i);
                                break;
                            }
                        }
                        // Clearing curTile and ghostTile here stops the rotation checks below from
                        // acting on a tile that has already been placed.
                        this.curTile = null;
                        this.ghostTile = null;
                        this.TransitionToDWARF_TEAMMOVE(false);
                    }
                }
                // END TURN, or a left click inside the end-turn button, skips the drop and goes to
                // team move. The mouse cooldown keeps the same click from pressing something in
                // the new mode.
                if (inputHandler.IsCommandActive(Command.ENDTURN) ||
                   (this.endTurnButtonBounds.Contains(game.cursor.GetLocation()) &&
                   game.mouseState.LeftButton == ButtonState.Pressed))
                {
                    Sound.Interface.TileDiscard.Play();

                    this.acceptMoveInput = false;
                    this.previousGT = gameTime.TotalGameTime.TotalMilliseconds;
                    this.TransitionToDWARF_TEAMMOVE(false);
                    this.delayCursor = true;
                    this.previousCursorGT = game.curTime;
                }
                // Rotation turns the tile only while it is still being dropped: placing it,
                // discarding it or undoing it above has already cleared curTile and ghostTile.
                if (inputHandler.IsCommandActive(Command.LEFT) && this.curTile != null)
                {
                    // Each rotation turns the real tile and its ghost together and starts this
                    // player's analog cooldown.
                    Sound.Interface.TileRotateCW.Play();
                    this.curTile.RotateTexture(true);
                    this.ghostTile.RotateTexture(true);
                    delayAnalog[playerNum] = true;
                    previousAnalogGT[playerNum] = gameTime.TotalGameTime.TotalMilliseconds;
                }
                if (inputHandler.IsCommandActive(Command.RIGHT) && this.curTile != null)
                {
                    Sound.Interface.TileRotateCCW.Play();
                    this.curTile.RotateTexture(false);
                    this.ghostTile.RotateTexture(false);
                    delayAnalog[playerNum] = true;
                    previousAnalogGT[playerNum] = gameTime.TotalGameTime.TotalMilliseconds;
                }
                #endregion

            }
            else if (this.inputMode == InputMode.DWARF_INDIVIDUALMOVE)
            {
                #region  InputMode DWARF_INDIVIDUALMOVE
                // This is read before the map-click handling so that clicks on the map can
                // override it below.
                int indivCursor = GetDwarfPortraitClickedIndex();

                //Do the mouse click logic, whichever player is currently in control, so do curdwarf
                this.ProcessDwarfIndividualMoveInput();

                if (this.mouseMovingDwarves.Count > 0)
                {
                    // When dwarves are being moved on the map, a portrait hit is ignored for this
                    // frame.
                    indivCursor = -1; //reset this cursor when player is clicking around on the map
                }

                if (indivCursor != -1 && game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    //then a statbox portrait was clicked while we are already in individual menu
                    this.CleanUpDwarfMoveHilights();
                    // Calling MoveDwarf with the dwarf's own MapIndex leaves it where it is. It
                    // takes the team base (player * 5) and the local slot; for example, player 2
                    // and curDwarf 12 give base 10 and slot 2.
                    this.MoveDwarf(this.playerData.dwarves[this.curDwarf],
                        this.playerData.dwarves[this.curDwarf].MapIndex,
                        this.playerData.CurrentPlayer * 5,
                        this.curDwarf - this.playerData.CurrentPlayer * 5, Openings.NONE);
                    this.TransitionToDWARF_TEAMMOVE(true);
                    // This loop ends only when the statbox cursor reaches the clicked portrait, so
                    // Next has to cycle through all five slots. dwarfMenu advances in step with it
                    // to stay aligned.
                    while (this.statbox.CursorLoc != indivCursor)
                    {
                        this.dwarfMenu.Next();
                        this.statbox.Next();
                    }
                    // Leaving and re-entering individual move rebuilds that menu for the newly
                    // chosen dwarf.
                    this.TransitionToDWARF_INDIVIDUALMOVE();
                    this.delayCursor = true;
                    this.previousCursorGT = game.curTime;
                }
                else if (inputHandler.IsCommandActive(Command.CANCEL) &&
                    this.curDwarf != -1)
                {
                    this.CleanUpDwarfMoveHilights();
                    prevPlayer = this.playerData.CurrentPlayer; //as backup so we can find out if we actually get back to the dwarf ui
                    this.MoveDwarf(this.playerData.dwarves[this.curDwarf],
                        this.playerData.dwarves[this.curDwarf].MapIndex,
                        this.playerData.CurrentPlayer * 5,
                        this.curDwarf - this.playerData.CurrentPlayer * 5, Openings.NONE);

                    // If MoveDwarf passed control to another player, the team UI is not reopened
                    // for the old player.
                    if (prevPlayer == this.playerData.CurrentPlayer) //still the same player, so go back to the team UI
                    {
                        this.TransitionToDWARF_TEAMMOVE(true);
                    }
                }
                else if (inputHandler.IsCommandActive(Command.SELECT) &&
                    !(this.controllerLayout.AText == null))
                {
                    //loot a relic or treasure pile the dwarf is standing on
                    bool looted = false;

                    // A sphere of radius 1 around the dwarf is tested. One press loots at most one
                    // thing: the first uncarried relic in list order, otherwise the first treasure
                    // pile it touches.
                    BoundingSphere bs = new BoundingSphere(
                        this.playerData.dwarves[this.curDwarf].Origin, 1f);

                    for (int i = 0; i < this.relics.Count; i++)
                    {
                        if (bs.Intersects(this.relics[i].Bbox) && !relics[i].IsCarried)
                        {
                            this.LootRelic(i, this.playerData.dwarves[this.curDwarf].MapIndex);
                            looted = true;
                            break;
                        }
                    }

                    if (!looted)
                    {
                        for (int i = 0; i < this.treasurePiles.Count; i++)
                        {
                            if (bs.Intersects(this.treasurePiles[i].Bbox))
                            {
                                this.LootTreasurePile(i,
                                    this.playerData.dwarves[this.curDwarf].MapIndex);
                                looted = true;
                                break;
                            }
                        }
                    }
                }
                #endregion
            }
            else if (this.inputMode == InputMode.CAMPSELECT)
            {
                #region InputMode CAMPSELECT
                // Returns the index of a camp clicked this frame, or -1. Open pop-up windows block
                // selection.
                int mouseTest = this.IsClickingMiningCamp();
                if ((inputHandler.IsCommandActive(Command.SELECT) || mouseTest != -1) &&
                    this.popUpWindows.Count == 0)
                {
                    for (int i = 0; i < this.miningCamps.Count; i++)
                    {
                        // A camp is claimed only if it is the clicked one and its hex at
                        // MapIndices[2] has no owner yet.
                        if (i == mouseTest &&
                            map.playableHexes[this.miningCamps[i].MapIndices[2]].Owner == PlayerColor.NONE)
                        {
                            Sound.Interface.CampSelect.Play();
                            //then this one's selected now
                            for (int j = 0; j < 3; j++)
                            {
                                // All three hexes of the camp pass to the current player.
                                this.map.playableHexes[
                                    this.miningCamps[i].MapIndices[j]].Owner =
                                    this.playerData.GetCurrentPlayer();
                            }
                            // Texture indices 2 to 5 follow player colors red, blue, green and
                            // yellow.
                            if (this.currentPlayer == PlayerColor.RED)
                            {
                                this.miningCamps[i].SetTextureIndex(2f, game.GraphicsDevice,
                                    PlayerColor.RED);
                            }
                            else if (this.currentPlayer == PlayerColor.BLUE)
                            {
                                this.miningCamps[i].SetTextureIndex(3f, game.GraphicsDevice,
                                    PlayerColor.BLUE);
                            }
                            else if (this.currentPlayer == PlayerColor.GREEN)
                            {
                                this.miningCamps[i].SetTextureIndex(4f, game.GraphicsDevice,
                                    PlayerColor.GREEN);
                            }
                            else if (this.currentPlayer == PlayerColor.YELLOW)
                            {
                                this.miningCamps[i].SetTextureIndex(5f, game.GraphicsDevice,
                                    PlayerColor.YELLOW);
                            }
                            // The turn moves on right after a claim. A computer player is handed
                            // to the AI, which continues camp selection.
                            this.currentPlayer = this.playerData.GetNextPlayer();
                            this.SetCurrentActionMessage();
                            if (!playerData.GetCurrentPlayerObject().isHuman)
                            {
                                TransitionToDWARFAI(InputMode.CAMPSELECT);
                            }

                            this.delayCursor = true;
                            this.previousCursorGT = game.curTime;

                            // When the new current player is seat 0, camp selection ends. The tile
                            // menu slides in from 110 px past the right edge, unclaimed camps are
                            // cleaned up and each start hex gets a lantern.
                            if (playerData.CurrentPlayer == 0)
                            {
                                this.tileSelectionMenu.CurCenter =
                                    new Vector2(game.Viewport.Width + 110, game.Viewport.Height * 0.5f);
                                this.tileSelectionMenu.IsAnimatingOn = true;
                                CleanUpMiningCamps();
                                for (int j = 0; j < map.playableHexes.Count; j++)
                                {
                                    if (map.playableHexes[j].IsStarthex)
                                    {
                                        Lantern lant = new Lantern(j, map.playableHexes[j].Center, map.playableHexes[j].Depth, true, false);
                                        lant.Load(game.GraphicsDevice);
                                        lanterns.Add(lant);
                                        Sound.DwarfMove.DropLantern.Play();
                                        map.playableHexes[j].HasLantern = true;
                                    }
                                }
                                // Lighting is recomputed once, after all start-hex lanterns are in
                                // place.
                                map.SetLightingFlags(tiles, bazaars, banks, fountains);

                                // A computer in the first seat (one given over with Abandon Control) starts its
                                // own tile select.
                                if (playerData.GetCurrentPlayerObject().isHuman) this.inputMode = InputMode.TILESELECT;
                                else TransitionToDWARFAI(InputMode.TILESELECT);
                                SetCurrentActionMessage();
                                UpdateCurrentDepth();
                                controllerLayout.Reset();
                                controllerLayout.SetAButton("Select Tile");
                                // Input is shut off so the same click is not read by tile select
                                // in the next frame.
                                inputHandler.AllowInput = false;

                                if (game.options.TutorialMode)
                                {
                                    PopUpWindow pop = tutorial.GetMessage(
                                        Tutorial.PopUpTriggers.TILE_SELECT, this.game);
                                    if (pop != null)
                                    {
                                        popUpWindows.Add(pop);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            else if (this.inputMode == InputMode.DWARF_TEAMMOVE)
            {
                #region InputMode TEAMMOVE
                // A portrait click takes priority over a map click on a dwarf.
                int teamCursor = GetDwarfPortraitClickedIndex();

                //Do the mouse click logic, whichever player is currently in control
                int mouseTest = this.ProcessTeamMoveDwarfInput();

                // The statbox is advanced until its cursor matches the clicked portrait. After the
                // loop they always match, so the individual menu opens for that dwarf.
                if (teamCursor != -1)
                {
                    //correct the dwarfMenu just in case we are out of sync somehow
                    int correctCursor = this.statbox.CursorLoc;
                    while (teamCursor != correctCursor)
                    {
                        this.dwarfMenu.Next();
                        this.statbox.Next();
                        correctCursor = this.statbox.CursorLoc;
                    }

                    //then move on to the individual menu for the chosen dwarf
                    if (correctCursor == teamCursor)
                    {
                        Sound.DwarfSelect.Select.Play();
                        this.TransitionToDWARF_INDIVIDUALMOVE();
                    }
                    Sound.DwarfSelect.Select.Play();
                    // The camera moves over the selected dwarf, whose global index is player * 5
                    // plus the slot, and keeps its height.
                    tempPos = this.playerData.dwarves[
                        this.playerData.CurrentPlayer * 5 + this.statbox.CursorLoc].Origin;
                    tempPos.Y = this.camera.Position.Y;
                    this.camera.Position = tempPos;
                    this.delayCursor = true;
                    this.previousCursorGT = gameTime.TotalGameTime.TotalMilliseconds;
                }
                else if (mouseTest != -1)
                {
                    // mouseTest is a global dwarf index, and % 5 gives its team slot; for example,
                    // dwarf 7 is slot 2 of player 1.
                    while (mouseTest % 5 != this.statbox.CursorLoc)
                    {
                        this.dwarfMenu.Next();
                        this.statbox.Next();
                    }
                    tempPos = this.playerData.dwarves[
                        this.playerData.CurrentPlayer * 5 + this.statbox.CursorLoc].Origin;
                    tempPos.Y = this.camera.Position.Y;
                    this.camera.Position = tempPos;
                    this.delayCursor = true;
                    this.previousCursorGT = gameTime.TotalGameTime.TotalMilliseconds;
                    Sound.DwarfSelect.Select.Play();
                    this.TransitionToDWARF_INDIVIDUALMOVE();
                }

                // The turn can end only when the statbox is not animating and no name tags are
                // showing. Highlights are cleared before control passes on.
                if ((inputHandler.IsCommandActive(Command.ENDTURN) || 
                    (this.endTurnButtonBounds.Contains(game.cursor.GetLocation()) &&
                    game.mouseState.LeftButton == ButtonState.Pressed)) &&
                    (!this.statbox.IsAnimating && this.nametags.Count == 0))
                {
                    this.CleanUpDwarfMoveHilights();
                    Sound.MenuSounds.Cancel.Play();
                    this.NextPlayerOrCombat();
                }
                #endregion
            }
            else if (this.inputMode == InputMode.TILESELECT)
            {
                #region InputMode TILESELECT
                // The else-if chain below lets only one command act per frame, in the order DOWN,
                // UP, SELECT, CANCEL.
                this.ProcessTileSelectMouseInput();

                if (inputHandler.IsCommandActive(Command.DOWN))
                {
                    // In depth mode the menu is given a Depth limit chosen from currentDepth.
                    // DEPTH_DEEP is tested first, then DEPTH_STONE, and DIRT is used otherwise.
                    if (this.tileSelectionMenu.IsDepthMode)
                    {
                        Sound.Interface.TileNext.Play();
                        if (this.currentDepth <= DEPTH_DEEP)
                        {
                            this.tileSelectionMenu.NextDepth(Depth.DEEP);
                        }
                        else if (this.currentDepth <= DEPTH_STONE)
                        {
                            this.tileSelectionMenu.NextDepth(Depth.STONE);
                        }
                        else
                        {
                            this.tileSelectionMenu.NextDepth(Depth.DIRT);
                        }
                    }
                    else
                    {
                        Sound.Interface.TileNext.Play();
                        this.tileSelectionMenu.NextTile();
                    }
                }
                else if (inputHandler.IsCommandActive(Command.UP))
                {
                    if (this.tileSelectionMenu.IsDepthMode)
                    {
                        Sound.Interface.TilePrevious.Play();
                        if (this.currentDepth <= DEPTH_DEEP)
                        {
                            this.tileSelectionMenu.PreviousDepth(Depth.DEEP);
                        }
                        else if (this.currentDepth <= DEPTH_STONE)
                        {
                            this.tileSelectionMenu.PreviousDepth(Depth.STONE);
                        }
                        else
                        {
                            this.tileSelectionMenu.PreviousDepth(Depth.DIRT);
                        }
                    }
                    else
                    {
                        Sound.Interface.TilePrevious.Play();
                        this.tileSelectionMenu.PreviousTile();
                    }
                }
                else if (inputHandler.IsCommandActive(Command.SELECT))
                {
                    // Selecting a depth opens its tiles. Selecting a tile is ignored while the
                    // menu is still animating on, and otherwise passes the selected depth and tile
                    // to tileMenu_callback.
                    if (this.tileSelectionMenu.IsDepthMode)
                    {
                        this.tileSelectionMenu.SelectDepth();
                    }
                    else if (!this.tileSelectionMenu.IsAnimatingOn)
                    {
                        Sound.Interface.TileSelect.Play();
                        this.tileMenu_callback(this.tileSelectionMenu.SelectedDepth, 
                            this.tileSelectionMenu.SelectTile());
                    }
                }
                else if (inputHandler.IsCommandActive(Command.CANCEL) &&
                    !this.tileSelectionMenu.IsDepthMode)
                {
                    // CANCEL only does something inside the tile list, where it returns to depth
                    // selection.
                    this.tileSelectionMenu.CancelToDepthSelect();
                }
                #endregion
            }
            else if (this.inputMode == InputMode.RELICSELL &&
                !this.relicSell.isAnimatingOn)
            {
                #region InputMode RELICSELL
                // Any left press, wherever it is, sells just like SELECT. The cooldown stops one
                // held click from selling on several frames.
                if (inputHandler.IsCommandActive(Command.SELECT) ||
                    game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    this.delayCursor = true;
                    this.previousCursorGT = game.curTime;

                    //if not animating while selecting, then sell away!
                    int goldAdded = this.relicSell.SellRelic(this.playerData, this.playerData.dwarves);
                    // Effects appear only when gold was added: a sparkle 335 px right and 35 px
                    // below the scoreboard center, and a floating number at the camera's X/Z at
                    // height 1.1.
                    if (goldAdded > 0)
                    {
                        Vector2 sparkleLoc = 
                            new Vector2(this.scoreboard.CurCenter.X + 335,
                                        this.scoreboard.CurCenter.Y + 35);

                        Sound.Event.ScoreGold.Play();
                        Sound.Event.ScoreGem.Play();
                        Sound.Event.ScoreMithril.Play();

                        ScoreboardScoreSparkleGenerator sg =
                            new ScoreboardScoreSparkleGenerator(sparkleLoc);
                        this.scoreboardScoreSparkleGenerators.Add(sg);

                        NormalNumbers numbers = new NormalNumbers(
                            NormalNumbers.NumberType.SCORING,
                            goldAdded,
                            new Vector3(camera.Position.X,
                                        1.1f,
                                        camera.Position.Z));
                        numbers.Load(game.GraphicsDevice);
                        this.normalNumbers.Add(numbers);
                    }
                }
                // Once the window starts animating off, control leaves relic-sell mode.
                if (this.relicSell.isAnimatingOff)
                {
                    TransitionFromRelicSell();
                }
                #endregion
            }

            /*
             * if mouse buttons are causing certain things, we must handle those cases now
             */
            if (game.mouseState.RightButton == ButtonState.Pressed && !this.delayCursor)
            {
                // A right press only records where the drag starts. The next frame takes the
                // isDraggingMouse branch near the top. If a branch above set delayCursor this
                // frame, no drag starts.
                this.prevMouseDragX = game.mouseState.X;
                this.prevMouseDragY = game.mouseState.Y;
                this.isDraggingMouse = true;
            }

            // The pause menu opens only for a human player on mouse and keyboard, only while the
            // battle overlay is not fully opaque, and only for a left click inside the menu
            // button.
            if (this.battleOverlay.Alpha != 1 && playerData.CurrentPlayer != -1 && 
                !playerData.players[playerData.CurrentPlayer].IsGamePad && 
                playerData.players[playerData.CurrentPlayer].isHuman && 
                this.menuButtonBounds.Contains(game.cursor.GetLocation()) &&
                game.mouseState.LeftButton == ButtonState.Pressed)
            {
                this.pauseMode = PauseMode.MENU;
                this.delayCursor = true;
                this.previousCursorGT = game.curTime;
                this.prevMouseDragX = game.mouseState.X;
                this.prevMouseDragY = game.mouseState.Y;
            }
        }


        #region Camera Movement
        /// <summary>
        /// Modifies the position of the camera when a thumbstick on the controller is moved with an amount
        /// proportional to the amount of magnitude in the motion and the camera's current height
        /// </summary>
        /// <param name="thumbstick">Combination of the displacements of the X and Z axes of the thumbstick
        /// (each on a range of -1 to 1)</param>
        /// <remarks>The X displacement moves the camera in the X-direction and the Y displacement
        /// moves it in the -Z direction
        /// </remarks>
        private bool MoveCameraByThumbstick(Vector2 thumbstick)
        {
            // The pan is scaled by camera height / 45, so a full stick tilt at Y = 90 moves 2
            // units per call. Pushing the stick up moves the camera toward -Z.
            if (thumbstick.Length() != 0)
            {
                this.isCentered = false;
                //camera movement always needs to be slowed down top-down view by some proprtion of the height
                this.camera.Position += new Vector3(
                    thumbstick.X * (this.camera.Position.Y / 45),
                    0,
                    -thumbstick.Y * (this.camera.Position.Y / 45));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each arrow key is checked on its own, so diagonals combine and opposite keys cancel.
        /// Every step is height / 45; at Y = 45 that is 1 unit, and it returns whether any key was
        /// held.
        /// </summary>
        private bool MoveCameraByKeyboard(KeyboardState ks)
        {
            bool didMove = false;
            if (ks.IsKeyDown(Keys.Left))
            {
                this.camera.Position += new Vector3(-1f * (this.camera.Position.Y / 45), 0, 0);
                didMove = true;
            }
            if (ks.IsKeyDown(Keys.Right))
            {
                this.camera.Position += new Vector3(1f * (this.camera.Position.Y / 45), 0, 0);
                didMove = true;
            }
            if (ks.IsKeyDown(Keys.Up))
            {
                this.camera.Position += new Vector3(0, 0, -1f * (this.camera.Position.Y / 45));
                didMove = true;
            }
            if (ks.IsKeyDown(Keys.Down))
            {
                this.camera.Position += new Vector3(0, 0, 1f * (this.camera.Position.Y / 45));
                didMove = true;
            }
            return didMove;
        }

        /// <summary>
        /// Edge scrolling with the mouse is disabled
        /// </summary>
        /// <returns>Whether or not the camera was edge-moved; always false</returns>
        private bool MoveCameraByMouseEdge()
        {
            return false;
        }

        /// <summary>
        /// The pan rate rises linearly with height, from 0.5 at DEPTH_NEAR to 4.0 at DEPTH_WAY_OUT;
        /// halfway gives 2.25. Deltas are negated so the map follows the cursor: dragging 10 px
        /// right moves the camera -10 * multiplier on X.
        /// </summary>
        private void PreformMouseDragMove()
        {
            float multiplier = ((this.camera.Position.Y - this.camera.DEPTH_NEAR) /
                (this.camera.DEPTH_WAY_OUT - this.camera.DEPTH_NEAR)) * 3.5f + 0.5f;

            float moveRateX = -(game.mouseState.X - this.prevMouseDragX);
            float moveRateY = -(game.mouseState.Y - this.prevMouseDragY);
            game.cursor.SwitchCursorType(Cursor.CursorType.CROSS);
            this.camera.Position += new Vector3(moveRateX * multiplier, 0, moveRateY * multiplier);

            //stop dragging if the button is no longer held,
            //in case we miss it being released
            if (game.mouseState.RightButton == ButtonState.Released)
            {
                // Releasing the button ends the drag here as well as at the cooldown check, and
                // turns snapping back on.
                this.isDraggingMouse = false;
                this.snapToGrid = true;
            }
            else
            {
                this.snapToGrid = false;
            }

            // The cursor position is stored so that each frame applies only the movement since the
            // previous one.
            this.prevMouseDragX = game.mouseState.X;
            this.prevMouseDragY = game.mouseState.Y;
        }
        #endregion


        /// <summary>
        /// Check for clicks on an available camp, return index if so, or -1 otherwise
        /// </summary>
        private int IsClickingMiningCamp()
        {
            // No camp can be clicked during a drag. Hovering a camp shows the PICK cursor, and the
            // first camp in list order that is under the cursor with the left button down wins.
            if (!this.isDraggingMouse)
            {
                for (int j = 0; j < this.miningCamps.Count; j++)
                {
                    if (this.GetProjectedCampBounds(this.miningCamps[j]).Contains(game.cursor.GetLocation()))
                    {
                        game.cursor.SwitchCursorType(Cursor.CursorType.PICK);
                        if (game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            return j;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the statbox portrait being clicked, or -1 if none is
        /// </summary>
        private int GetDwarfPortraitClickedIndex()
        {
            // The five portrait slots are tested in order 0 to 4, so if two bounds overlap, the
            // lower index is returned.
            for (int i = 0; i < 5; i++)
            {
                Rectangle portraitTest = this.statbox.GetBounds(i);

                if (game.mouseState.LeftButton == ButtonState.Pressed && 
                    portraitTest.Contains(game.cursor.GetLocation()))
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion

    }
}
