/*
 * Turns one frame of gamepad state and mapped commands into game actions for the current player,
 * choosing the behaviour by the active input mode. Left and right stick values are read first and
 * zeroed while that pad's analog delay is still running, so one held push acts once per delay
 * period. Zoom, camera movement and collision run before the mode branch, so every mode sees the
 * camera settled for this frame. The branches share the tile, dwarf, relic and menu fields of the
 * partial class and change inputMode through the Transition methods, which sets the branch the
 * next call takes.
 */
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Sound = DelveDeeper.Utilities.Sound;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// Handles one frame of input for the current player. It does nothing while the handler
        /// blocks input, while an AI controls the dwarves, or while no player is current.
        /// </summary>
        private void ProcessInput(GameTime gameTime, GamePadState gp, InputHandler inputHandler)
        {
            if (!inputHandler.AllowInput || inputMode == InputMode.DWARFAI || playerData.CurrentPlayer == -1)
                return;

            //Get back a vector2
            Vector2 dpadMovement = gp.ThumbSticks.Left;
            Vector2 cameraMovement = gp.ThumbSticks.Right;

            // Converts the PlayerIndex of the current player into a 0 to 3 slot for the per-pad
            // delay arrays. An index other than One to Four leaves the slot at 0.
            int player = 0;

            switch (playerData.GetCurrentPlayerObject().Index)
            {
                case PlayerIndex.One:
                    player = 0;
                    break;

                case PlayerIndex.Two:
                    player = 1;
                    break;

                case PlayerIndex.Three:
                    player = 2;
                    break;

                case PlayerIndex.Four:
                    player = 3;
                    break;
            }

            // After a rotation or menu step, stick input is ignored until INPUT_DELAY_ANALOG
            // milliseconds have passed. For example, with previousAnalogGT at 5000, both sticks
            // read zero until TotalMilliseconds reaches 5000 plus the delay, and then the flag
            // clears.
            if (delayAnalog[player])
            {
                var time = gameTime.TotalGameTime;

                if (time.TotalMilliseconds >= previousAnalogGT[player] + INPUT_DELAY_ANALOG)
                    delayAnalog[player] = false;
                else
                {
                    dpadMovement = Vector2.Zero;
                    cameraMovement = Vector2.Zero;
                }
            }

            //Zoom In
            if ((inputHandler.IsCommandActive(Command.ZOOMIN) && camera.Position.Y > camera.DEPTH_NEAR))
            {
                // Zooming starts an automatic camera move toward a fixed height and stops grid
                // snapping while the move runs.
                snapToGrid = false;
                cameraAutoMove = true;
                Sound.Interface.ZoomIn.Play();

                // The bands are checked from the farthest inward, so the first height the camera
                // is above sets the target. Each band nearer in moves at half the speed of the one
                // before it: 52.5, then 26.25, then 13.125.
                if (camera.Position.Y > camera.DEPTH_OUT)
                {
                    autoMoveDirection = new Vector3(0, -52.5f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_OUT, camera.Position.Z);
                }

                else if (camera.Position.Y > camera.DEPTH_NORMAL)
                {
                    autoMoveDirection = new Vector3(0, -26.25f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_NORMAL, camera.Position.Z);
                }

                else
                {
                    autoMoveDirection = new Vector3(0, -13.125f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_NEAR, camera.Position.Z);
                }
            }

            //Zoom Out
            if ((inputHandler.IsCommandActive(Command.ZOOMOUT) && camera.Position.Y < camera.DEPTH_WAY_OUT))
            {
                // This block runs after the zoom-in block, not instead of it. If both commands are
                // active in one frame, the direction and destination set here replace the zoom-in
                // values.
                snapToGrid = false;
                cameraAutoMove = true;
                Sound.Interface.ZoomOut.Play();

                // These mirror the zoom-in bands, checked from the nearest outward, with the speed
                // doubling each step: 13.125, 26.25, 52.5.
                if (camera.Position.Y < camera.DEPTH_NORMAL)
                {
                    autoMoveDirection = new Vector3(0, 13.125f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_NORMAL, camera.Position.Z);
                }
                else if (camera.Position.Y < camera.DEPTH_OUT)
                {
                    autoMoveDirection = new Vector3(0, 26.25f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_OUT, camera.Position.Z);
                }
                else
                {
                    autoMoveDirection = new Vector3(0, 52.5f, 0);
                    autoMoveDestination = new Vector3(camera.Position.X, camera.DEPTH_WAY_OUT, camera.Position.Z);
                }
            }
            
            //Camera Control
            //Move the camera along the ground plane
            if (inputMode != InputMode.DWARF_INDIVIDUALMOVE)
                snapToGrid = MoveCameraByThumbstick(cameraMovement);
            
            //Move ONLY the selected dwarf and the camera around the map.
            else if (inputMode == InputMode.DWARF_INDIVIDUALMOVE) 
            {
                // In individual move the left stick steers the selected dwarf instead. Lateral
                // movement reads only the X axis, while vertical movement gets the whole vector,
                // and both are tried in the same frame.
                bool movedVertical = false;
                bool movedLateral = AttemptLateralDWARF_TEAMMOVE(dpadMovement.X);
                movedVertical = AttemptVerticalDWARF_TEAMMOVE(dpadMovement);

                //Set the location of the camera accordingly
                Vector3 origin = playerData.dwarves[curDwarf].Origin;
                // Centres the camera on the dwarf but keeps the current zoom height.
                origin.Y = camera.Position.Y;
                camera.Position = origin;

                //Deal with changing the user control
                if (movedLateral || movedVertical)
                {
                    // Stepping onto a hex owned by another colour ends the dwarf's walk there. A
                    // hex that is unowned or the player's own does not.
                    PlayerColor hexOwner = map.playableHexes[playerData.dwarves[curDwarf].MapIndex].Owner;

                    if (hexOwner != currentPlayer && hexOwner != PlayerColor.NONE)
                    {
                        int prevPlayer = playerData.CurrentPlayer;

                        // Dwarves sit in blocks of five per player, so the player's first slot is
                        // prevPlayer * 5 and the dwarf's offset inside the block is curDwarf minus
                        // that. For example, player 2 with curDwarf 12 passes 10 and 2.
                        MoveDwarf(playerData.dwarves[curDwarf], playerData.dwarves[curDwarf].MapIndex,
                                            prevPlayer * 5, curDwarf - prevPlayer * 5,
                                            playerData.dwarves[curDwarf].GetHexEnterPosition(map.playableHexes));

                        // MoveDwarf can hand the turn on or start combat resolution. Returning to
                        // team move happens only when neither took place.
                        if (prevPlayer == playerData.CurrentPlayer && inputMode != InputMode.COMBATRESOULITON)
                            TransitionToDWARF_TEAMMOVE(true);

                        // Pauses further movement input, stamping the time so the pause can be
                        // measured from this frame.
                        acceptMoveInput = false;
                        previousGT = gameTime.TotalGameTime.TotalMilliseconds;
                    }
                }
            }

            // Runs after every camera change above, so zoom, panning and dwarf-following all pass
            // through the same collision step.
            PerformCameraCollisionDetection();

            if (inputHandler.IsCommandActive(Command.TOGGLEGRID))
            {
                // The X button label names what the next press will do, so it reads Grid Off while
                // the grid is shown.
                showHexMap = !showHexMap;
                if (showHexMap == true)
                {
                    controllerLayout.SetXButton("Grid Off");
                }
                else
                {
                    controllerLayout.SetXButton("Grid On");
                }
            }

            //Determine what functionality is needed
            //Place tile mode
            if (inputMode == InputMode.TILEDROP)
            {
                // A tile is placed only when a tile is held, the view is centred on a hex, and the
                // tile's openings at its current rotation fit that hex.
                if (inputHandler.IsCommandActive(Command.SELECT) && isCentered && curTile != null &&
                    map.TestCurrentHexOpenings(curTile.Depth, curTile.TilesetType, curTile.Rotation))
                {
                    // Counts this placement, and a deep tile separately as well, in the current
                    // player's stats.
                    playerData.players[playerData.CurrentPlayer].tilesPlayed += 1;
                    if(curTile.Depth == Depth.DEEP)
                    {
                        playerData.players[playerData.CurrentPlayer].deepTilesPlayed += 1;
                    }
                    Sound.Interface.TilePlace.Play();
                    hexCursor.UpdateTextureLocation(game.GraphicsDevice, 1);
                    // The tile goes to the camera's ground position, with the last centred hex
                    // recorded as its index. Treasure below is positioned from the hex's own
                    // centre instead.
                    curTile.Center = new Vector3(camera.Position.X, -0.8f, camera.Position.Z);
                    curTile.Scale = 1;
                    curTile.Index = map.LastCentered;
                    tiles.Add(curTile);

                    if (curTreasure != null)
                    {
                        curTreasure.Origin = new Vector3(map.playableHexes[map.LastCentered].Center.X, 0.025f,
                                                         map.playableHexes[map.LastCentered].Center.Z);
                        curTreasure.Scale = 1;
                        curTreasure.MapIndex = map.LastCentered;
                        map.playableHexes[map.LastCentered].AvailableTreasure = curTreasure;
                        treasures.Add(curTreasure);
                        treasureSparkles.AddTreasureSparkle(game.GraphicsDevice, curTreasure, curTreasure.Ammount, curTreasure.TreasureType);
                        curTreasure = null;
                    }

                    if (curRelic != null)
                    {
                        curRelic.Origin = new Vector3(camera.Position.X, 0.2f, camera.Position.Z + 25f);
                        curRelic.Scale = 1;
                        curRelic.MapIndex = map.LastCentered;
                        // relics.Count is read before Add, so the stored number is the index the
                        // new relic is about to take in relics.
                        map.playableHexes[map.LastCentered].relicIndices.Add(relics.Count);
                        relics.Add(curRelic);
                        // Lays out every relic on the newly placed hex now that this one has been
                        // added.
                        ArrangeRelicsOnPlayHex(curTile.Index);
                        curRelic = null;
                    }

                    // The map's openings and stairs are updated first. Then every tile, not only
                    // the new one, copies its Stairs from its hex so the tiles match the map after
                    // the update.
                    map.UpdateHexOpenings(curTile.TilesetType, curTile.Rotation);
                    map.SetStairsByHex(curTile.Index);

                    for (int index = 0; index < tiles.Count; ++index)
                        tiles[index].Stairs = map.playableHexes[tiles[index].Index].Stairs;

                    // tiles.Count - 1 is the tile added just above.
                    AddBridgeByTileId(tiles.Count - 1);

                    // Lighting is recomputed once the new tile is in the list, since the call
                    // takes the whole tile set.
                    map.SetLightingFlags(tiles, bazaars, banks, fountains);

                    // The placed hex is no longer blank, so its placeholder is removed. The loop
                    // stops at the first entry with that index.
                    for (int i = 0; i < blankHexes.Count; ++i)
                    {
                        if (blankHexes[i].Index == map.LastCentered)
                        {
                            blankHexes.RemoveAt(i);
                            break;
                        }
                    }

                    curTile = null;
                    ghostTile = null;

                    // curTile and ghostTile are cleared here, so the rotation checks below skip a
                    // tile placed in this frame.
                    TransitionToDWARF_TEAMMOVE(false);
                }
                
                // Cancel throws away the held tile and its preview and returns to the tile menu
                // from its start, relabelling A for choosing a tile.
                if (inputHandler.IsCommandActive(Command.CANCEL))
                {
                    curTile = null;
                    ghostTile = null;
                    tileSelectionMenu.Reset();
                    TransitionBackToTileSelect();
                    controllerLayout.Reset();
                    controllerLayout.SetAButton("Select Tile");
                }

                // End turn here discards the tile draw. It plays the discard sound, pauses move
                // input from this frame and goes on to moving the dwarves.
                if (inputHandler.IsCommandActive(Command.ENDTURN))
                {
                    Sound.Interface.TileDiscard.Play();
                    acceptMoveInput = false;
                    previousGT = gameTime.TotalGameTime.TotalMilliseconds;
                    TransitionToDWARF_TEAMMOVE(false);
                }

                // The rotation checks need a held tile, so they skip a tile placed this frame.
                // Preview and tile rotate together so the preview shows the rotation that will be
                // placed. Setting the delay makes a held stick rotate once per delay period rather
                // than every frame.
                if ((inputHandler.IsCommandActive(Command.LEFT) || dpadMovement.X < -0.5) && curTile != null)
                {
                    Sound.Interface.TileRotateCW.Play();
                    curTile.RotateTexture(true);
                    ghostTile.RotateTexture(true);
                    delayAnalog[player] = true;
                    previousAnalogGT[player] = gameTime.TotalGameTime.TotalMilliseconds;
                }
                if ((inputHandler.IsCommandActive(Command.RIGHT) || dpadMovement.X > 0.5) && curTile != null)
                {
                    Sound.Interface.TileRotateCCW.Play();
                    curTile.RotateTexture(false);
                    ghostTile.RotateTexture(false);
                    delayAnalog[player] = true;
                    previousAnalogGT[player] = gameTime.TotalGameTime.TotalMilliseconds;
                }
            }

            //Individual move mode
            else if (inputMode == InputMode.DWARF_INDIVIDUALMOVE)
            {
                //Bail the dwarf
                if(inputHandler.IsCommandActive(Command.CANCEL) && curDwarf != -1)
                {
                    int prevPlayer = playerData.CurrentPlayer;
                    MoveDwarf(playerData.dwarves[curDwarf], playerData.dwarves[curDwarf].MapIndex,
                                        playerData.CurrentPlayer * 5, curDwarf - playerData.CurrentPlayer * 5,
                                        Openings.NONE);

                    if (prevPlayer == playerData.CurrentPlayer)
                        TransitionToDWARF_TEAMMOVE(true);
                }

                //Individual interaction mode (handles relic and treasure pickup)
                else if (inputHandler.IsCommandActive(Command.SELECT) && controllerLayout.AText != null)
                {
                    bool lootedRelic = false;
                    BoundingSphere playerSphere = new BoundingSphere(playerData.dwarves[curDwarf].Origin, 1f);

                    for (int i = 0; i < relics.Count; i++)
                    {
                        if (playerSphere.Intersects(relics[i].Bbox) && !relics[i].IsCarried)
                        {
                            LootRelic(i, playerData.dwarves[curDwarf].MapIndex);
                            lootedRelic = true;
                            break;
                        }
                    }

                    // Treasure piles are checked only when no relic was taken, so one press loots
                    // at most one item.
                    if (!lootedRelic)
                    {
                        for (int i = 0; i < treasurePiles.Count; i++)
                        {
                            if (playerSphere.Intersects(treasurePiles[i].Bbox))
                            {
                                LootTreasurePile(i, playerData.dwarves[curDwarf].MapIndex);
                                break;
                            }
                        }
                    }
                }
            }

            //Mining camp selection
            else if (inputMode == InputMode.CAMPSELECT)
            {
                //if the user presses A and we confirm that there are no popup windows
                if (inputHandler.IsCommandActive(Command.SELECT) && popUpWindows.Count == 0)
                {
                    for (int i = 0; i < miningCamps.Count; i++)
                    {
                        //find the one that's highlighted
                        if (miningCamps[i].effect.AmbientLightColor == new Vector3(1, 1, .25f))
                        {
                            Sound.Interface.CampSelect.Play();

                            //found it, time to set owner of hexes. 
                            for (int j = 0; j < 3; j++)
                            {
                                // Gives the current player ownership of the first three hexes
                                // listed for the camp.
                                map.playableHexes[miningCamps[i].MapIndices[j]].Owner = playerData.GetCurrentPlayer();
                            }

                            if (currentPlayer == PlayerColor.RED)
                            {
                                miningCamps[i].SetTextureIndex(2.0f, game.GraphicsDevice, PlayerColor.RED);
                            }
                            else if (currentPlayer == PlayerColor.BLUE)
                            {
                                miningCamps[i].SetTextureIndex(3.0f, game.GraphicsDevice, PlayerColor.BLUE);
                            }
                            else if (currentPlayer == PlayerColor.GREEN)
                            {
                                miningCamps[i].SetTextureIndex(4.0f, game.GraphicsDevice, PlayerColor.GREEN);
                            }
                            else if (currentPlayer == PlayerColor.YELLOW)
                            {
                                miningCamps[i].SetTextureIndex(5.0f, game.GraphicsDevice, PlayerColor.YELLOW);
                            }

                            // Advances to the next player and refreshes the banner. A computer
                            // player is handed straight to its AI for its own camp choice.
                            currentPlayer = playerData.GetNextPlayer();
                            SetCurrentActionMessage(); //prepares the banner

                            //See if next is ai and ready it to select
                            if (!playerData.GetCurrentPlayerObject().isHuman)
                                TransitionToDWARFAI(InputMode.CAMPSELECT);

                            // The current player wrapping back to 0 means every player has chosen
                            // a camp. Setup then finishes and play moves on to tile selection.
                            if(playerData.CurrentPlayer == 0)
                            {
                                // Places the tile menu just past the right edge of the screen and
                                // starts its slide-in.
                                tileSelectionMenu.CurCenter = new Vector2(game.Viewport.Width + 110, game.Viewport.Height * 0.5f);
                                tileSelectionMenu.IsAnimatingOn = true;

                                //we're done time to switch out of tileselect
                                CleanUpMiningCamps();

                                //create the lanterns
                                for (int j = 0; j < map.playableHexes.Count; ++j)
                                {
                                    // Each start hex gets a lantern, and lighting is recomputed
                                    // afterwards so the new lanterns are included.
                                    if (map.playableHexes[j].IsStarthex)
                                    {
                                        Lantern lantern = new Lantern(j, map.playableHexes[j].Center, map.playableHexes[j].Depth, true, false);
                                        lantern.Load(game.GraphicsDevice);
                                        lanterns.Add(lantern);
                                        Sound.DwarfMove.DropLantern.Play();
                                        map.playableHexes[j].HasLantern = true;
                                    }
                                }

                                map.SetLightingFlags(tiles, bazaars, banks, fountains);

                                //switch over!
                                // A computer in the first seat (one given over with Abandon Control) starts its
                                // own tile select.
                                if (playerData.GetCurrentPlayerObject().isHuman) inputMode = InputMode.TILESELECT;
                                else TransitionToDWARFAI(InputMode.TILESELECT);
                                SetCurrentActionMessage();
                                UpdateCurrentDepth();
                                controllerLayout.Reset();
                                controllerLayout.SetAButton("Select Tile");

                                //Turn off input from the user until their machina are all bootstrapped
                                inputHandler.AllowInput = false;

                                // In tutorial mode, the tile-select message is added as a pop-up
                                // when one exists for that trigger.
                                if (game.options.TutorialMode)
                                {
                                    PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.TILE_SELECT, game);

                                    if (window != null)
                                        popUpWindows.Add(window);
                                }
                            }
                        }
                    }
                }
            }

            //Select a dwarf with controller mode
            else if (inputMode == InputMode.DWARF_TEAMMOVE)
            {
                // End turn is refused while the stat box is animating or any name tags are still
                // on screen.
                if (inputHandler.IsCommandActive(Command.ENDTURN) && !statbox.IsAnimating && nametags.Count == 0)
                {
                    Sound.MenuSounds.Cancel.Play();
                    NextPlayerOrCombat();
                }

                //d-pad right cycles next with direction of choice determining cursor direction
                if (inputHandler.IsCommandActive(Command.RIGHT) || dpadMovement.X > 0.5)
                {
                    dwarfMenu.Next();
                    statbox.Next();
                    Sound.DwarfSelect.Next.Play();

                    // The dwarf under the cursor is at CurrentPlayer * 5 + CursorLoc. For example,
                    // player 1 with the cursor on 3 gives dwarf 8, and the camera jumps to it at
                    // its current height.
                    Vector3 origin = playerData.dwarves[playerData.CurrentPlayer * 5 + statbox.CursorLoc].Origin;
                    origin.Y = camera.Position.Y;
                    camera.Position = origin;
                    delayAnalog[player] = true;
                    previousAnalogGT[player] = gameTime.TotalGameTime.TotalMilliseconds;
                }

                //d-pad left cycles previous with direction of choice determining cursor direction
                if (inputHandler.IsCommandActive(Command.LEFT) || dpadMovement.X < -0.5)
                {
                    // Left and right are separate ifs, so both can act in the same frame, and the
                    // camera ends on the dwarf chosen by the second.
                    dwarfMenu.Previous();
                    statbox.Previous();
                    Sound.DwarfSelect.Previous.Play();

                    Vector3 origin = playerData.dwarves[playerData.CurrentPlayer * 5 + statbox.CursorLoc].Origin;
                    origin.Y = camera.Position.Y;
                    camera.Position = origin;
                    delayAnalog[player] = true;
                    previousAnalogGT[player] = gameTime.TotalGameTime.TotalMilliseconds;
                }

                if (inputHandler.IsCommandActive(Command.SELECT))
                {
                    Sound.DwarfSelect.Select.Play();
                    TransitionToDWARF_INDIVIDUALMOVE();
                }

                // The name tags are told to shrink on every pass. The dwarf in curDwarf has its
                // moves restored only on the first pass, because curDwarf is -1 after that.
                if (inputHandler.IsCommandActive(Command.CANCEL))
                {
                    //Unselect all dwarves, Move the current selected dwarf back to it's original location, if there is one
                    for (int i = 0; i < playerData.dwarves.Count; ++i)
                    {
                        for (int j = 0; j < nametags.Count; ++j)
                        {
                            nametags[j].IsShrinking = true;
                            nametags[j].IsAnimating = true;
                        }
                            
                        if (curDwarf != -1)
                            playerData.dwarves[curDwarf].MovesRemaining = playerData.dwarves[curDwarf].Move;

                        curDwarf = -1;
                        
                        if (playerData.dwarves[i].IsSelected)
                        {
                            // Each selected dwarf is written back into its hex's slot list at its
                            // stored position, and is then unselected.
                            map.playableHexes[playerData.dwarves[i].MapIndex].Dwarves[playerData.dwarves[i].HexPostition] = i;
                            playerData.dwarves[i].IsSelected = false;
                        }
                    }
                }
            }

            //Select a tile
            else if (inputMode == InputMode.TILESELECT)
            {
                //next item
                if (inputHandler.IsCommandActive(Command.DOWN))
                {
                    // Only one of down, up, select or cancel acts per frame, checked in that
                    // order.
                    if (tileSelectionMenu.IsDepthMode)
                    {
                        Sound.Interface.TileNext.Play();
                        // currentDepth is compared against the bounds from deepest to shallowest.
                        // The first bound it does not exceed picks the depth passed to the menu:
                        // DEEP, then STONE, otherwise DIRT.
                        if (currentDepth <= DEPTH_DEEP)
                            tileSelectionMenu.NextDepth(Depth.DEEP);

                        else if (currentDepth <= DEPTH_STONE)
                            tileSelectionMenu.NextDepth(Depth.STONE);

                        else
                            tileSelectionMenu.NextDepth(Depth.DIRT);
                    }
                    else
                    {
                        Sound.Interface.TileNext.Play();
                        tileSelectionMenu.NextTile();
                    }
                }

                //previous item
                else if (inputHandler.IsCommandActive(Command.UP))
                {
                    if (tileSelectionMenu.IsDepthMode)
                    {
                        Sound.Interface.TilePrevious.Play();
                        if (currentDepth <= DEPTH_DEEP)
                            tileSelectionMenu.PreviousDepth(Depth.DEEP);

                        else if (currentDepth <= DEPTH_STONE)
                            tileSelectionMenu.PreviousDepth(Depth.STONE);

                        else
                            tileSelectionMenu.PreviousDepth(Depth.DIRT);
                    }
                    else
                    {
                        Sound.Interface.TilePrevious.Play();
                        tileSelectionMenu.PreviousTile();
                    }
                }

                //select item
                else if (inputHandler.IsCommandActive(Command.SELECT))
                {
                    // In depth mode, select confirms the depth. In tile mode, the chosen tile goes
                    // to the callback with the selected depth, but only once the menu has finished
                    // sliding on.
                    if (tileSelectionMenu.IsDepthMode)
                    {
                        tileSelectionMenu.SelectDepth();
                    }
                    else if (!tileSelectionMenu.IsAnimatingOn)
                    {
                        Sound.Interface.TileSelect.Play();
                        tileMenu_callback(tileSelectionMenu.SelectedDepth, tileSelectionMenu.SelectTile());
                    }
                }

                //cancel
                else if (inputHandler.IsCommandActive(Command.CANCEL) && !tileSelectionMenu.IsDepthMode)
                {
                    // Cancel only steps back from tile mode to depth selection. It has no effect
                    // while the menu is already in depth mode.
                    tileSelectionMenu.CancelToDepthSelect();
                }
            }
			
			//select relics to sell
            else if (inputMode == InputMode.RELICSELL)
            {
                //confirm is selected
				
				if (!relicSell.isAnimatingOn)
				{
                    // Sell input is read only after the panel has finished animating on.
                    if (inputHandler.IsCommandActive(Command.SELECT))
                    {
                        int sellReturn = relicSell.SellRelic(playerData, playerData.dwarves);

                        // A positive return value triggers the payout effects: three scoring
                        // sounds, a sparkle offset from the scoreboard centre, and a floating
                        // score number at the camera's ground position.
                        if (sellReturn > 0)
                        {
                            Vector2 pos = new Vector2(scoreboard.CurCenter.X + 335, scoreboard.CurCenter.Y + 35);
                            Sound.Event.ScoreGold.Play();
                            Sound.Event.ScoreGem.Play();
                            Sound.Event.ScoreMithril.Play();

                            ScoreboardScoreSparkleGenerator sparkle = new ScoreboardScoreSparkleGenerator(pos);
                            scoreboardScoreSparkleGenerators.Add(sparkle);

                            NormalNumbers score = new NormalNumbers(NormalNumbers.NumberType.SCORING, sellReturn, new Vector3(camera.Position.X, 1.1f, camera.Position.Z));
                            score.Load(game.GraphicsDevice);
                            normalNumbers.Add(score);
                        }
                    }
                    // This is checked in the same frame as the sell, so once the panel reports it
                    // is animating off, the phase leaves relic selling.
                    if (relicSell.isAnimatingOff)
                    {
                        TransitionFromRelicSell();
                    }
				}
            }
        }
    }
}
