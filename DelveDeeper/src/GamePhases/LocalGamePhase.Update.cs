/*
 * Runs the local game phase frame by frame. Load builds the sprite batch, menus, overlays and map
 * content. LoadMapMonstersAndTreasrues fills the map with relics, treasure piles, monsters,
 * treasures and monster parties, and Update calls it once while loadMonsters is set. Update
 * branches on pauseMode: with no pause it reads one player's input, then steps AI, maintenance,
 * locations, combat, effects, floating numbers, menus and pop-ups in a fixed order, while the
 * other modes run the pause menu, the audio and controls screens, and the abandon and exit
 * confirmations. Fields such as inputMode, delayCursor, previousCursorGT and pauseInputForPopUps
 * carry decisions from one frame to the next.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using DelveDeeper.Utilities;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        #region Methods
        /// <summary>
        /// Loads content for every sub-component from the game's content manager. battleOverlay and
        /// treasureSparkles are new instances built here, so calling Load again replaces them and
        /// drops their state.
        /// </summary>
        public override void Load(GraphicsDevice device, GameTime gameTime)
        {
            // The sprite batch is bound to the device passed in, not to game.GraphicsDevice.
            spriteBatch = new SpriteBatch(device);
            // The dwarf menu draws with menuFont and the game's blank texture.
            this.dwarfMenu = new Menu(menuFont, game.blankTexture);
            // monsterManager is loaded here and later handed to map.LoadMapMonsters, so this load
            // has to come before any map monsters are built.
            monsterManager.Load(this.game, game.Content);

            this.statbox.Load(this.game.Content);
            this.scoreboard.Load(this.game.Content);
            this.controllerLayout.Load(this.game.Content);
            this.tileSelectionMenu.Load(this.game.Content);

            // The map takes the camera's view and projection matrices as they stand at load time.
            this.map.Load(device, this.camera.ViewMatrix, this.camera.ProjectionMatrix);
            // The hex cursor uses game.GraphicsDevice rather than the device parameter.
            this.hexCursor.Load(game.GraphicsDevice);
            this.relicSell.Load(this.game.Content);



            background.LoadContent(this.game.Content, this.game.GraphicsDevice);

            // The overlay rectangle spans the whole viewport from the origin, so a 1280 by 720
            // viewport gives Rectangle(0, 0, 1280, 720).
            this.battleOverlay = new BattleOverlay(new Rectangle(0, 0, this.game.Viewport.Width, this.game.Viewport.Height), game);
            this.battleOverlay.Load(game.Content, game);

            // The sparkle effect starts empty and gets one sparkle per treasure once
            // LoadMapMonstersAndTreasrues runs.
            this.treasureSparkles = new SparkleEffect();
            this.treasureSparkles.Load(game.Content);
        }

        /// <summary>
        /// Uses a single MapLoader for mapName in two passes. The Seralize calls first read each
        /// kind of data into the loader. The map's Load methods then turn that loader into game
        /// objects, which are stored in this phase's lists. The read pass has to finish before any
        /// Load call, because each Load call reads from the same loader.
        /// </summary>
        private void LoadMapMonstersAndTreasrues()
        {
            MapLoader loadMapMonstersAndTreasures = new MapLoader(this.mapName, game);

            loadMapMonstersAndTreasures.SeralizeRelics(game);
            // Treasure piles are read against map.playableHexes, so the map's hexes must already
            // be in place when this runs.
            loadMapMonstersAndTreasures.SeralizeTreasurePiles(game, this.map.playableHexes);
            loadMapMonstersAndTreasures.SeralizeMonsters(game);

            loadMapMonstersAndTreasures.SeralizeTreasures(game);
            // Monster parties are read separately for each of the DIRT, STONE, DEEP and SPECIAL
            // depths, and each depth is later loaded into its own party list.
            loadMapMonstersAndTreasures.SeralizeMonsterParties(game, Depth.DIRT);
            loadMapMonstersAndTreasures.SeralizeMonsterParties(game, Depth.STONE);
            loadMapMonstersAndTreasures.SeralizeMonsterParties(game, Depth.DEEP);
            loadMapMonstersAndTreasures.SeralizeMonsterParties(game, Depth.SPECIAL);
            this.treasurePiles = this.map.LoadMapTreasurePiles(game.GraphicsDevice, game, loadMapMonstersAndTreasures);
            this.relics = this.map.LoadMapRelics(game.GraphicsDevice, game, loadMapMonstersAndTreasures);
            // Monsters go into the map through monsterManager, and no list is returned to this
            // phase.
            this.map.LoadMapMonsters(game.GraphicsDevice, game.Content, monsterManager, loadMapMonstersAndTreasures, game);
            this.treasures = this.map.LoadMapTreasures(game.GraphicsDevice, loadMapMonstersAndTreasures, game);
            this.dirtParties = this.map.LoadMonsterParty(Depth.DIRT, loadMapMonstersAndTreasures, game);
            this.stoneParties = this.map.LoadMonsterParty(Depth.STONE, loadMapMonstersAndTreasures, game);
            this.deepParties = this.map.LoadMonsterParty(Depth.DEEP, loadMapMonstersAndTreasures, game);
            this.bonusParties = this.map.LoadMonsterParty(Depth.SPECIAL, loadMapMonstersAndTreasures, game);

            // Once relics exist, each playable hex that holds at least one relic index has its
            // relics laid out by ArrangeRelicsOnPlayHex, which takes the hex's position in
            // playableHexes.
            for (int i = 0; i < this.map.playableHexes.Count; i++)
            {
                if (this.map.playableHexes[i].relicIndices.Count > 0)
                {
                    ArrangeRelicsOnPlayHex(i);
                }
            }

            // Each loaded treasure gets one sparkle, sized and styled by its Ammount and
            // TreasureType.
            for (int i = 0; i < this.treasures.Count; i++)
            {
                this.treasureSparkles.AddTreasureSparkle(game.GraphicsDevice, this.treasures[i], this.treasures[i].Ammount, this.treasures[i].TreasureType);
            }
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // The previous and current cursor positions are both kept so the confirmation screens
            // can tell whether the mouse moved since the last frame.
            prevMouseX = currMouseX;
            prevMouseY = currMouseY;
            currMouseX = game.cursor.GetLocation().X;
            currMouseY = game.cursor.GetLocation().Y;

            // curTime, in total game milliseconds, is the clock handed to most sub-updates and to
            // the move-delay check.
            curTime = gameTime.TotalGameTime.TotalMilliseconds;
            
            // Any pauseMode value without its own case returns at once, so nothing in the game is
            // updated for that frame.
            switch (this.pauseMode)
            {
                default:
                    return;
                case PauseMode.NONE:
                    {
                        {
                            // A PAUSE command from any handler pauses the game, not only the
                            // current player's. The early return skips the rest of this frame.
                            foreach (var h in this.game.handlers)
                            {
                                if (h.IsCommandActive(Command.PAUSE))
                                {
                                    Sound.Interface.Pause.Play();
                                    this.pauseMode = PauseMode.MENU;
                                    return;
                                }
                            }
                        }

                        // The music's Depth variable maps the camera's Z onto 0 to 100 as 100 * (Z
                        // - CAMERABOUNDSMINZ) / (-CAMERABOUNDSMINZ). If the bound were -200 and Z
                        // were -50, this gives 100 * 150 / 200 = 75. Z at the bound gives 0, and Z
                        // at 0 gives 100. Values outside that range are clamped, and both theme
                        // cues get the same value.
                        gameThemeLow.SetVariable("Depth", MathHelper.Clamp(100 * (this.camera.Position.Z - CAMERABOUNDSMINZ) / (-CAMERABOUNDSMINZ), 0, 100));
                        gameThemeHigh.SetVariable("Depth", MathHelper.Clamp(100 * (this.camera.Position.Z - CAMERABOUNDSMINZ) / (-CAMERABOUNDSMINZ), 0, 100));

                        #region monster loading

                        // Map content is loaded the first time an unpaused frame runs with
                        // loadMonsters set. Clearing the flag afterwards keeps it from loading
                        // twice. The frame then continues with an opening message: the king's
                        // level message normally, or the tutorial welcome.
                        if (this.loadMonsters)
                        {
                            LoadMapMonstersAndTreasrues();


                            this.loadMonsters = false;


                            if (!this.game.options.TutorialMode)
                            {
                                SetLevelBasedKingMessage();
                            }
                            else
                            {
                                var msg = tutorial.GetMessage(global::DelveDeeper.Utilities.Tutorial.PopUpTriggers.WELCOME_MESSAGE, game);
                                // GetMessage can return null, and in that case no pop-up is
                                // queued.
                                if (msg != null) popUpWindows.Add(msg);
                            }
                        }
                        #endregion
                        this.gtseedVal = gameTime.TotalGameTime.TotalMilliseconds;
                        // While the stat box animates, every handler has AllowInput switched off.
                        // This block does not switch it back on.
                        if(this.statbox.IsAnimating) 
                        {
                            foreach (var handler in game.handlers)
                            {
                                handler.AllowInput = false;
                            }
                        }
                        // By default input comes from handler 0 through the gamepad path with an
                        // empty GamePadState. For a human current player, that player's pad is
                        // read with independent-axes dead zone, and PlayerIndex One to Four select
                        // handlers 0 to 3. A non-human player keeps handler 0 and the empty state.
                        var curHandler = this.game.handlers[0];
                        bool useGamePad = true;
                        GamePadState stateInput = new GamePadState();
                        if (this.playerData.GetCurrentPlayerObject() != null && this.playerData.GetCurrentPlayerObject().isHuman)
                        {
                            stateInput = GamePad.GetState(this.playerData.GetCurrentPlayerObject().Index, GamePadDeadZone.IndependentAxes);
                            switch (this.playerData.GetCurrentPlayerObject().Index)
                            {
                                
                                case PlayerIndex.One:
                                    curHandler = this.game.handlers[0];
                                    break;
                                case PlayerIndex.Two:
                                    curHandler = this.game.handlers[1];
                                    break;
                                case PlayerIndex.Three:
                                    curHandler = this.game.handlers[2];
                                    break;
                          
                            case PlayerIndex.Four:
                                    curHandler = this.game.handlers[3];
                                    break;
                            }  
                        }



                        // A current player that is not on a gamepad uses handler 4 for keyboard
                        // and mouse. useGamePad = false sends input to ProcessKeyboardMouseInput
                        // instead of ProcessInput.
                        if (this.playerData.GetCurrentPlayerObject() != null && !this.playerData.players[this.playerData.CurrentPlayer].isGamePad)
                        {
                            curHandler = this.game.handlers[4];
                            useGamePad = false;
                        }
                        // On the first end-game frame, EndGame is built, its content is loaded and
                        // both theme cues stop. From then on each frame only updates endGame and
                        // returns, so nothing after this block runs.
                        if (this.isEndGame)
                        {
                            if (this.endGame == null)
                            {
                                this.endGame = new EndGame(this.game, this.playerData.dwarves, this.playerData, this.game.GraphicsDevice);
                                this.endGame.LoadContent(this.game.Content);
                                this.gameThemeLow.Stop(AudioStopOptions.AsAuthored);
                                this.gameThemeHigh.Stop(AudioStopOptions.AsAuthored);
                            }
                            this.endGame.Update(gameTime, game.randomClass);
                            return;
                        }
                        

                        // Auto-move is stepped toward autoMoveDestination every frame while the
                        // flag is set, and the input tests below stay closed during that time.
                        if (this.cameraAutoMove)
                        {
                            CameraAutoMove(autoMoveDirection, autoMoveDestination);
                        }
                      
 
                        // In tile-drop and camp-select modes, the look-at sphere is centered on
                        // the camera. With snapToGrid on, SnapNearest runs every frame.
                        if (this.inputMode == InputMode.TILEDROP || this.inputMode == InputMode.CAMPSELECT)
                        {
    
                            this.bsLookAt.Center = this.camera.Position;
                            if (this.snapToGrid)
                            {
                                SnapNearest();
                            }

                        }
                        


                        // The tutorial is asked for a pause only while no pause is in force. Once
                        // the pause is set, it stays until the front pop-up finishes further down,
                        // and the cursor switches to the gold default while it holds.
                        if (!this.pauseInputForPopUps)
                        {
                            this.pauseInputForPopUps = this.tutorial.SetPauseWindowForPopUps();

                            if (this.pauseInputForPopUps) this.game.cursor.SwitchCursorType(Cursor.CursorType.DEFAULT_GOLD);
                        }
                        #region input processing
                        
                        // Both branches share the same mode and flag tests, and useGamePad alone
                        // picks gamepad or keyboard/mouse input. Input is ignored during camera
                        // auto-move, combat resolution, dwarf AI, end-of-turn maintenance,
                        // tutorial pauses, and while the game window is inactive.
                        if (!this.cameraAutoMove && this.inputMode != InputMode.COMBATRESOULITON && this.inputMode != InputMode.DWARFAI && this.inputMode != InputMode.EOT_MAINTENENCE_MINE && this.inputMode != InputMode.EOT_MAINTENENCE_SCORE_CAMP
                            && this.inputMode != InputMode.EOT_MAINTENENCE_SCORE_BANK && this.inputMode != InputMode.EOT_MAINTENENCE_LANTERN
                            && this.acceptMoveInput && useGamePad != false && !this.pauseInputForPopUps && this.game.IsActive)
                        {
                            ProcessInput(gameTime, stateInput, curHandler);
                        }
                        else if(!this.cameraAutoMove && this.inputMode != InputMode.COMBATRESOULITON && this.inputMode != InputMode.DWARFAI && this.inputMode != InputMode.EOT_MAINTENENCE_MINE && this.inputMode != InputMode.EOT_MAINTENENCE_SCORE_CAMP
                            && this.inputMode != InputMode.EOT_MAINTENENCE_SCORE_BANK && this.inputMode != InputMode.EOT_MAINTENENCE_LANTERN
                            && this.acceptMoveInput && !useGamePad && !this.pauseInputForPopUps && this.game.IsActive)
                        {
                        
                            ProcessKeyboardMouseInput(gameTime,curHandler);
                        }
                        else if (!this.acceptMoveInput && this.curTime >= this.previousGT + MOVE_DELAY_LENGTH)
                        {
                            this.previousGT = this.curTime;
                            this.acceptMoveInput = true;
                        
                        }

                        // Enemy movement and dwarf AI each advance only in their own input mode.
                        if (this.inputMode == InputMode.ENEMYMOVE)
                        {
                            UpdateEnemyMove();
                        }

                        if (this.inputMode == InputMode.DWARFAI)
                        {
                            UpdateDwarfAI(gameTime);
                        }

                        // Every mouse-driven dwarf takes one MoveAIDwarf step per frame. A true
                        // result settles its move. If no combat follows, MoveDwarf commits it to
                        // destinationHexId. If combat does follow, the current dwarf is cleared,
                        // the stat box's selected dwarf is marked moved, and every nametag starts
                        // shrinking.
                        for(int j = 0; j < this.mouseMovingDwarves.Count; j++)
                        {
                            if (this.mouseMovingDwarves[j].MoveAIDwarf(this.map.playableHexes, this.combats, this.playerData.dwarves,
                                                            monsterManager.monsters, this.relics, this.treasurePiles,  
                                                            monsterManager, game, this.popUpWindows, this.tutorial, this.playerData))
                            {
                                // The current player is saved before the move so the code can tell
                                // if this step changed it. If every dwarf has moved, play goes to
                                // the next player or combat. Otherwise, team move restarts only
                                // when the same player is still current.
                                var prevPlayer = this.playerData.CurrentPlayer;
                                if (!this.mouseMovingDwarves[j].isEnteringCombat)
                                {
                                    MoveDwarf(this.mouseMovingDwarves[j].dwarf, this.mouseMovingDwarves[j].destinationHexId, this.playerData.CurrentPlayer * 5, this.dwarfMenu.CurrentElement, 
                                        global::DelveDeeper.Graphics.Openings.NONE);
                                    
                                }
                                else
                                {
                                    this.curDwarf = -1;
                                    this.movedDwarves[this.statbox.CursorLoc] = true;
                                    
                                    for (int i = 0; i < this.nametags.Count; i++)
                                    {
                                        nametags[i].IsShrinking = true;
                                        nametags[i].IsAnimating = true;
                                    }
                                }
                                // The settled entry is removed, and j steps back so the entry that
                                // slides into its place is not skipped.
                                this.mouseMovingDwarves.RemoveAt(j);
                                j--;
                                if(AllDwarvesMoved())
                                    NextPlayerOrCombat();
                                else if (prevPlayer == this.playerData.CurrentPlayer) 
                                    TransitionToDWARF_TEAMMOVE(true);


                            }
                        }
                        // The four end-of-turn maintenance modes share one updater. The
                        // beginning-of-turn healing mode has its own updater.
                        if (this.inputMode == InputMode.EOT_MAINTENENCE_MINE || this.inputMode == InputMode.EOT_MAINTENENCE_SCORE_CAMP 
                            || this.inputMode == InputMode.EOT_MAINTENENCE_SCORE_BANK || this.inputMode == InputMode.EOT_MAINTENENCE_LANTERN)
                        {
                            UpdateEOTMaintenence(gameTime);
                        }


                        if (this.inputMode == InputMode.BOT_MAINTENENCE_HEALING)
                        {
                            UpdateBOTMaintenence(gameTime);
                        }
                        #endregion

                        // View and projection are read once here and shared by every effect,
                        // location, combat and marker update that follows.
                        var view = this.camera.ViewMatrix;
                        var project = this.camera.ProjectionMatrix;

            
                        tileEffect.Update(view, project, gameTime);
                        tileEffectIncidental.Update(view, project, gameTime);

                        // The textured colored effect also takes the turn counter's ambient color,
                        // and background incidentals below get the same ambient as a Vector4 with
                        // w set to 0.
                        texturedColoredEffect.Update(view, project, turnCounter.ambient);
                        ghostTileBasicEffect.Update(view, project);
                        miningCampBasicEffect.Update(view, project);
                        

                        simpleColoredVertexBasicEffect.Update(view, project);
                        simpleTexturedBasicEffect.Update(view, project);

                        this.treasureSparkles.Update(this.curTime, view, project, game.randomClass);
                        backgroundIncidentals.Update(gameTime, new Vector4(turnCounter.ambient.X, turnCounter.ambient.Y, turnCounter.ambient.Z, 0));

                        // Mining camps are updated with the frame's view and projection.
                        UpdateMiningCamps(view, project);
                    


                        #region location updates

                        
                        // Tiles, bazaars, banks, fountains and lanterns are each updated in list
                        // order. Every location type except tiles gets curTime, and some also get
                        // the shared random source.
                        for (int i = 0; i < this.tiles.Count; i++)
                        {
                            this.tiles[i].Update(game.GraphicsDevice);
                        }
                        for (int i = 0; i < this.bazaars.Count; i++)
                        {
                            this.bazaars[i].Update(game.GraphicsDevice, this.curTime, game.randomClass);
                        }
                        for (int i = 0; i < this.banks.Count; i++)
                        {
                            this.banks[i].Update(game.GraphicsDevice, this.curTime, game.randomClass);
                        }
                        for (int i = 0; i < this.fountains.Count; i++)
                        {
                            this.fountains[i].Update(game.GraphicsDevice, this.curTime, view, project, game.randomClass);
                        }
                        for (int i = 0; i < this.lanterns.Count; i++)
                        {
                            this.lanterns[i].Update(game.GraphicsDevice, this.curTime);
                        }


                        // The current tile follows the view only while a tile is being dropped.
                        if (this.inputMode == InputMode.TILEDROP) UpdateCurTile(view, project);
                   

                        // Treasure piles update every frame, with the same view and projection as
                        // the locations.
                        UpdateTreasurePiles(game.GraphicsDevice, view, project);
                        // UpdateAmbient is called once per frame, on the first relic only, and
                        // only when the list is not empty. Carried relics skip their own Update.
                        for (int i = 0; i < this.relics.Count; i++)
                        {
                            if (i == 0) this.relics[i].UpdateAmbient();
                            if(!this.relics[i].IsCarried)this.relics[i].Update(game.GraphicsDevice);
                        }
                        #endregion

                        #region combat

                        // Dwarves are not updated while a camp is being chosen, whether by input
                        // or by the dwarf AI. During a tutorial pause, dwarves in combat are
                        // skipped. Each dwarf is given the playable hex at its MapIndex and the
                        // camera position.
                        if (this.inputMode != InputMode.CAMPSELECT && this.dwarfAIMode != InputMode.CAMPSELECT)
                        {
                            for (int i = 0; i < this.playerData.dwarves.Count; i++)
                            {
                                if (this.pauseInputForPopUps && this.playerData.dwarves[i].IsInCombat) continue;
                                this.playerData.dwarves[i].Update(gameTime, game.GraphicsDevice, this.map.playableHexes[this.playerData.dwarves[i].MapIndex], 
                                    this.camera.Position, game);

                            }
                        }

                        // Combat, and the dwarves and monsters in it, stop updating while a tutorial
                        // pop-up holds input.
                        // UpdateRunningCombat can remove combats, so the index is checked against
                        // Count again before use.
                        for (int i = 0; i < this.combats.Count; i++)
                        {
                            if (this.pauseInputForPopUps) break;
                            UpdateRunningCombat();


                            if (i < this.combats.Count && this.combats[i] != null)
                            {
                                // A combat that is resolving gets the full update with overlay,
                                // floating numbers and pop-ups. Any other combat gets the
                                // parameterless update.
                                if (this.combats[i].IsResolving)
                                {
                                    this.combats[i].Update(view, project, gameTime, game.GraphicsDevice,this.normalNumbers, 
                                        this.battleOverlay, this.popUpWindows, game.randomClass);
                                }
                                else this.combats[i].Update();
                            }
                        }
                        // Conflict results are applied only when at least one combat remains after
                        // the loop.
                        if (this.combats.Count != 0) UpdateFromConflict();

                        // Only the first warning axe in the list is animated.
                        if (this.warningAxes.Count > 0)
                            this.warningAxes[0].Update(this.curTime);
                        // The monster manager gets the pop-up pause flag, so it can hold monsters
                        // during the same pauses as combat.
                        monsterManager.Update(game.GraphicsDevice, gameTime.TotalGameTime.TotalMilliseconds, this.map.playableHexes,
                            this.combats, this.playerData.dwarves, this.map, game, view, project, this.playerData, this.pauseInputForPopUps);
                        #endregion




                        #region nametags and numbers

                        // count is cached and lowered together with i on removal, so the loop
                        // bound stays equal to the list size. Each nametag's position is copied
                        // from its dwarf's Origin, looked up by DwarfIndex, before it updates.
                        for (int i = 0, count = this.nametags.Count; i < count; i++)
                        {
                            this.nametags[i].DwarfPos = this.playerData.dwarves[this.nametags[i].DwarfIndex].Origin;
                            this.nametags[i].Update(gameTime, project, view, game.GraphicsDevice);
                            if (this.nametags[i].DestroyMe)
                            {
                                this.nametags.RemoveAt(i);
                                i--;
                                count--;
                            }
                            
                        }

                        // The hex cursor follows the camera only in tile-drop or camp-select
                        // modes.
                        if(inputMode == InputMode.TILEDROP || inputMode == InputMode.CAMPSELECT || this.dwarfAIMode == InputMode.CAMPSELECT)
                            this.hexCursor.Update(this.camera.Position);




                        // Treasure numbers and normal numbers are removed once finished. Stepping
                        // i back keeps the next entry from being skipped.
                        for (int i = 0; i < this.treasureNumbers.Count; i++)
                        {
                            this.treasureNumbers[i].Update(game.GraphicsDevice, gameTime);

                            if (this.treasureNumbers[i].isFinished)
                            {
                                this.treasureNumbers.RemoveAt(i);
                                i--;
                            }
                        }

                        for (int i = 0; i < this.normalNumbers.Count; i++)
                        {
                            this.normalNumbers[i].Update(game.GraphicsDevice, gameTime);

                            if (this.normalNumbers[i].isFinished)
                            {
                                this.normalNumbers.RemoveAt(i);
                                i--;
                            }
                        }
                        #endregion


                        #region menu updates

                        // The tile menu updates while open or animating in or out. The depth
                        // thresholds are tested in order: currentDepth at or below DEPTH_DEEP
                        // picks DEEP, otherwise at or below DEPTH_STONE picks STONE, and anything
                        // larger picks DIRT.
                        if (this.inputMode == InputMode.TILESELECT || this.tileSelectionMenu.IsAnimatingOn || this.tileSelectionMenu.IsAnimatingOff)
                        {
                            if (this.currentDepth <=  DEPTH_DEEP) this.tileSelectionMenu.Update(Depth.DEEP, this.curTime, curHandler);
                            else if(this.currentDepth <= DEPTH_STONE) this.tileSelectionMenu.Update(Depth.STONE, this.curTime, curHandler);
                            else this.tileSelectionMenu.Update(Depth.DIRT, this.curTime, curHandler);
                        }
                        this.statbox.Update(curTime, curHandler);
                        // The scoreboard's second argument is true only during enemy movement.
                        if(this.inputMode != InputMode.ENEMYMOVE)this.scoreboard.Update(this.curTime, false);
                        else this.scoreboard.Update(this.curTime, true);
                        this.battleOverlay.Update(this.curTime);
                        #endregion

                        #region score sparkle gens

                        // Gold, gem, mithril and scoreboard sparkle generators each step with the
                        // shared random source and are dropped once finished, using the same
                        // remove-and-step-back pattern.
                        for (int i = 0; i < this.goldScoreSparkleGenerators.Count; i++)
                        {
                            this.goldScoreSparkleGenerators[i].Update(game.randomClass);
                            if (this.goldScoreSparkleGenerators[i].isFinished)
                            {
                                this.goldScoreSparkleGenerators.RemoveAt(i);
                                i--;
                           
                            }
                        }

                        for (int i = 0; i < this.gemScoreSparkleGenerators.Count; i++)
                        {
                            this.gemScoreSparkleGenerators[i].Update( game.randomClass);
                            if (this.gemScoreSparkleGenerators[i].isFinished)
                            {
                                this.gemScoreSparkleGenerators.RemoveAt(i);
                                i--;
                            }
                        }

                        for (int i = 0; i < this.mithrilScoreSparkleGenerators.Count; i++)
                        {
                            this.mithrilScoreSparkleGenerators[i].Update(game.randomClass);
                            if (this.mithrilScoreSparkleGenerators[i].isFinished)
                            {
                                this.mithrilScoreSparkleGenerators.RemoveAt(i);
                                i--;
                            }
                        }

                        for (int i = 0; i < this.scoreboardScoreSparkleGenerators.Count; i++)
                        {
                            this.scoreboardScoreSparkleGenerators[i].Update(game.randomClass);
                            if (this.scoreboardScoreSparkleGenerators[i].isFinished)
                            {
                                this.scoreboardScoreSparkleGenerators.RemoveAt(i);
                                i--;
                            }
                        }
                        #endregion
                    

                        #region relic sell

                        // The relic sell screen updates while open or animating. When an AI sale
                        // starts animating off in RELICSELL mode, the AI flag is cleared before
                        // TransitionFromRelicSell, so the transition runs only once.
                        if (this.inputMode == InputMode.RELICSELL || this.relicSell.isAnimatingOff || this.relicSell.isAnimatingOn)
                        {
                            this.relicSell.Update(this.curTime, this.playerData);
                            if (this.inputMode == InputMode.RELICSELL && this.relicSell.isAiSell && this.relicSell.isAnimatingOff)
                            {
                                this.relicSell.isAiSell = false;
                                this.TransitionFromRelicSell();
                            }
                        }

                        // justSoldRelic is consumed here once per sale. PreviousAIGT is stamped
                        // with this frame's time, and the king's message is set from the sold
                        // value.
                        if (this.relicSell.justSoldRelic)
                        {
                            relicSell.justSoldRelic = false;
                            this.relicSell.PreviousAIGT = gameTime.TotalGameTime.TotalMilliseconds;

                            this.SetKinglyRelicMessage(relicSell.justSoldRelicValue);
                        
                        }


                        #endregion
                        // Only the front pop-up takes a confirm input: the A button for a current
                        // gamepad player, and the left mouse button otherwise, including when
                        // CurrentPlayer is -1. When it finishes, it is removed and the tutorial
                        // pause is lifted.
                        if (popUpWindows.Count > 0)
                        {
                            if (playerData.CurrentPlayer != -1 && this.playerData.players[this.playerData.CurrentPlayer].IsGamePad)
                            {
                                this.popUpWindows[0].Update(this.curTime, stateInput.IsButtonDown(Buttons.A));
                            }
                            else
                            {
                                this.popUpWindows[0].Update(this.curTime, this.game.mouseState.LeftButton == ButtonState.Pressed);
                            }

                            if (this.popUpWindows[0].isFinished)
                            {
                                this.popUpWindows.RemoveAt(0);
                                this.pauseInputForPopUps = false;
                                           
                            }
                        }
                        // Pop-ups behind the front one still animate with no input, except
                        // tutorial pop-ups, which wait until they reach the front.
                        for (int i = 1; i < popUpWindows.Count; i++)
                        {
                            if (popUpWindows[i].PopUpType != PopUpType.TUTORIAL)
                                this.popUpWindows[i].Update(this.curTime, false);
                        }


                        // currentHex is recomputed from the camera position only while isCentered
                        // is set.
                        if (this.isCentered)
                            this.currentHex = this.map.GetCurrentHex(this.camera.Position);
                    }
                    break;
                case PauseMode.MENU:
                    {
                        // The mouse delay ends INPUT_DELAY_MOUSE milliseconds after
                        // previousCursorGT. That start time is stamped from game.curTime but
                        // compared against this frame's total milliseconds.
                        if(this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {
                                this.delayCursor = false;
                            
                            }
                        }


                        // PAUSE from any handler, or a left click inside pause item 0, resumes
                        // play. The delay is restarted so the same press is not read again right
                        // away, and the return skips the rest of the menu handling.
                        foreach (var handler in this.game.handlers)
                        {
                            if (handler.IsCommandActive(Command.PAUSE) || 
                                (this.PauseMenu.GetItemBounds(0).Contains(this.game.cursor.GetLocation()) &&
                                this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor ))
                            {
                                Sound.Interface.Resume.Play();
                                this.pauseMode = PauseMode.NONE;
                                this.delayCursor = true;
                                this.previousCursorGT = this.game.curTime;
                                return;
                            }
                        }
                        // For each handler, DOWN and UP move the highlight, and SELECT or a left
                        // click on the highlighted item runs it and restarts the mouse delay.
                        foreach (var handler in this.game.handlers)
                        {
                            if (handler.IsCommandActive(Command.DOWN))
                            {
                                this.PauseMenu.Next();
                                Sound.MenuSounds.Next.Play();
                            }
                            if (handler.IsCommandActive(Command.UP))
                            {
                                this.PauseMenu.Previous();
                                Sound.MenuSounds.Prev.Play();
                            }
                            if (handler.IsCommandActive(Command.SELECT) || 
                                (this.PauseMenu.GetItemBounds(this.PauseMenu.CurrentElement).Contains(this.game.cursor.GetLocation()) 
                                && this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor)  )
                            {
                                this.PauseMenu.SelectCurrentItem();
                                Sound.MenuSounds.Select.Play();
                                this.delayCursor = true;
                                this.previousCursorGT = this.game.curTime;
                                
                            }
                            // Hovering over item i steps the menu with Next until CurrentElement
                            // equals i. The loop ends only when Next reaches that index. This runs
                            // once per handler.
                            for (int i = 0; i < this.PauseMenu.Count; i++)
                            {
                                if (this.PauseMenu.GetItemBounds(i).Contains(this.game.cursor.GetLocation()))
                                {
                                    int index = i;
                                    while (this.PauseMenu.CurrentElement != index)
                                        this.PauseMenu.Next();
                                    break;
                                }
                            }
                                     
                        }
                    }
                    break;
                case PauseMode.AUDIO:
                    {
                        // The audio menu updates every frame. A left press blocks its cursor input
                        // and starts the delay, and cursor input comes back once INPUT_DELAY_MOUSE
                        // has passed.
                        this.game.audioMenu.Update(gameTime);
                        if(this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {
                                this.delayCursor = false;
                                this.game.audioMenu.allowCursorInput = true;
                            }
                        }
                        else if (this.game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            this.delayCursor = true;
                            this.previousCursorGT = this.game.curTime;
                            this.game.audioMenu.allowCursorInput = false;
                        }
                    }
                    break;
                case PauseMode.KBCONTROLS:
                    // SELECT or a left click switches from the keyboard controls screen to the
                    // controls screen. While the delay is still running, break leaves the handler
                    // loop, so later handlers are not checked this frame.
                    foreach (var handler in this.game.handlers)
                    {
                        if (handler.IsCommandActive(Command.SELECT))
                        {
                            this.pauseMode = PauseMode.CONTROLS;
                            Sound.MenuSounds.Select.Play();
                        }
                        if (this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {

                                this.delayCursor = false;
                            }
                            else break;
                        }
                        else if (this.game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            this.delayCursor = true;
                            this.previousCursorGT = this.game.curTime;
                            this.pauseMode = PauseMode.CONTROLS;
                            Sound.MenuSounds.Select.Play();
                        }
                    }
                    break;
                case PauseMode.CONTROLS:
                    // This mirrors the keyboard controls screen but returns to the pause menu. A
                    // SELECT can still switch modes before the delay check breaks out of the loop.
                    foreach (var handler in this.game.handlers)
                    {
                        if (handler.IsCommandActive(Command.SELECT))
                        {
                            this.pauseMode = PauseMode.MENU;
                            Sound.MenuSounds.Select.Play();
                        }
                        if (this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {
                                this.delayCursor = false;
                            }
                            else break;
                        }
                        else if (this.game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            this.delayCursor = true;
                            this.previousCursorGT = this.game.curTime;
                            this.pauseMode = PauseMode.MENU;
                            Sound.MenuSounds.Select.Play();
                        }
                    }
                    break;
                case PauseMode.CONFIRM_ABANDON:
                    {
                        // The yes box maps to ACCEPT and the no box to CANCEL, and the same
                        // pairing is used for the clicks below. A click in the no box goes back
                        // to the pause menu. Only SELECT or a click in the yes box, with ACCEPT
                        // highlighted, carries out the action.
                        if (this.currMouseY != this.prevMouseY || this.currMouseX != this.prevMouseX)
                        {
                            // Hover sets currMouseOver only when the mouse moved since the
                            // previous frame. A LEFT or RIGHT choice is therefore not overwritten
                            // by a cursor resting over a box.
                            if (this.noBounds.Contains(this.game.cursor.GetLocation()))
                                this.currMouseOver = MouseOverMode.CANCEL;
                            else if (this.yesBounds.Contains(this.game.cursor.GetLocation()))
                                this.currMouseOver = MouseOverMode.ACCEPT;
                        }
                        // While the delay runs, Update returns here, so neither key nor click is
                        // read.
                        if (this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {

                                this.delayCursor = false;
                            }
                            else return;
                        }

                        foreach (var handler in this.game.handlers)
                        {
                            // LEFT and RIGHT both toggle the highlight: NONE goes to CANCEL,
                            // CANCEL to ACCEPT, and ACCEPT back to CANCEL.
                            if (handler.IsCommandActive(Command.RIGHT) || handler.IsCommandActive(Command.LEFT))
                            {
                                if (this.currMouseOver == MouseOverMode.NONE) this.currMouseOver = MouseOverMode.CANCEL;
                                else if (this.currMouseOver == MouseOverMode.CANCEL)
                                {
                                    this.currMouseOver = MouseOverMode.ACCEPT;
                                }
                                else this.currMouseOver = MouseOverMode.CANCEL;

                            }
                            if (handler.IsCommandActive(Command.CANCEL) || (this.noBounds.Contains(this.game.cursor.GetLocation()) && this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor))
                            {
                                this.delayCursor = true;
                                this.previousCursorGT = this.game.curTime;
                                Sound.MenuSounds.Cancel.Play();
                                this.pauseMode = PauseMode.MENU;
                            }
                            
                            if (handler.IsCommandActive(Command.SELECT) || (this.yesBounds.Contains(this.game.cursor.GetLocation()) && this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor))
                            {
                                // Confirming sets nextPhase to MAIN_MENU_BYPASS, stops whichever
                                // theme cues are playing and marks the phase finished. A SELECT
                                // with CANCEL or nothing highlighted returns to the pause menu
                                // instead.
                                if (this.currMouseOver == MouseOverMode.ACCEPT)
                                {
                                    Sound.MenuSounds.Select.Play();
                                    this.nextPhase = PhaseType.MAIN_MENU_BYPASS;
                                    if (this.gameThemeHigh.IsPlaying) this.gameThemeHigh.Stop(AudioStopOptions.AsAuthored);
                                    if (this.gameThemeLow.IsPlaying) this.gameThemeLow.Stop(AudioStopOptions.AsAuthored);
                                    this.isFinished = true;

                                }
                                else
                                {
                                    this.delayCursor = true;
                                    this.previousCursorGT = this.game.curTime;
                                    Sound.MenuSounds.Cancel.Play();
                                    this.pauseMode = PauseMode.MENU;
                                }
                            }
                        }
                    }
                    break;
                case PauseMode.CONFIRM_EXIT:
                    {
                        // Hover tracking, the delay and the LEFT/RIGHT toggle work as on the
                        // abandon screen, with noBounds mapped to CANCEL and yesBounds to ACCEPT.
                        if (this.currMouseY != this.prevMouseY || this.currMouseX != this.prevMouseX)
                        {
                            if (this.noBounds.Contains(this.game.cursor.GetLocation()))
                                this.currMouseOver = MouseOverMode.CANCEL;
                            else if(this.yesBounds.Contains(this.game.cursor.GetLocation()))
                                this.currMouseOver = MouseOverMode.ACCEPT;
                        }
                        if (this.delayCursor)
                        {
                            if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousCursorGT + INPUT_DELAY_MOUSE)
                            {

                                this.delayCursor = false;
                            }
                            else return;
                        }

                        foreach (var handler in this.game.handlers)
                        {
                            if (handler.IsCommandActive(Command.RIGHT) || handler.IsCommandActive(Command.LEFT))
                            {
                                if (this.currMouseOver == MouseOverMode.NONE) this.currMouseOver = MouseOverMode.CANCEL;
                                else if (this.currMouseOver == MouseOverMode.CANCEL)
                                {
                                    this.currMouseOver = MouseOverMode.ACCEPT;
                                }
                                else this.currMouseOver = MouseOverMode.CANCEL;

                            }
                            if (handler.IsCommandActive(Command.CANCEL) || 
                                (this.noBounds.Contains( this.game.cursor.GetLocation()) && 
                                this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor))
                            {
                                this.delayCursor = true;
                                this.previousCursorGT = this.game.curTime;
                                Sound.MenuSounds.Cancel.Play();
                                this.pauseMode = PauseMode.MENU;
                            }
                            if (handler.IsCommandActive(Command.SELECT) || (this.yesBounds.Contains(this.game.cursor.GetLocation()) &&
                                this.game.mouseState.LeftButton == ButtonState.Pressed && !this.delayCursor))
                            {
                                // Accepting here marks the whole game finished rather than
                                // changing phase, and plays the Cancel sound. Any other highlight
                                // returns to the pause menu with the delay restarted.
                                if (this.currMouseOver == MouseOverMode.ACCEPT)
                                {
                                    Sound.MenuSounds.Cancel.Play();
                                    this.game.isFinished = true;

                                }
                                else
                                {
                                    this.delayCursor = true;
                                    this.previousCursorGT = this.game.curTime;
                                    Sound.MenuSounds.Cancel.Play();
                                    this.pauseMode = PauseMode.MENU;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        #endregion


    }
}
