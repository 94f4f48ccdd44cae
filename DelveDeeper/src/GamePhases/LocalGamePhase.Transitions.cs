/*
 * Drives the hotseat turn cycle by moving `inputMode` from one phase to the next, and holds the
 * helpers those phases use for camera bounds, random tiles and loot, tile placement and mining
 * camps. A turn begins in beginning-of-turn healing, moves to tile selection (or hands off to
 * `DWARFAI` for a non-human player), then through the tile menu callback into tile drop. It then
 * goes through the dwarf team and individual moves, and `NextPlayerOrCombat` picks combat
 * resolution or end-of-turn maintenance. Leaving end-of-turn maintenance goes through relic
 * selling when relics are held, then to the enemy move after the last player, or to the next
 * player's tile selection. The transitions share `curTile`, `ghostTile`, `curTreasure`,
 * `curRelic`, `movedDwarves`, `controllerLayout` and `dwarfAIMode`. Most of them set `inputMode`
 * first and then call `SetCurrentActionMessage`, so the on-screen message follows the new mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using static DelveDeeper.Utilities.Sound;
using PopUpTriggers = DelveDeeper.Utilities.Tutorial.PopUpTriggers;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// Class used for single-machine hotseat multiplayer
    /// </summary>
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// Method Used to transition from tile draw to relic sell
        /// </summary>
        private void TransitionToRelicSell()
        {
            // The stat box is hidden and frozen while the relic sell panel is up;
            // `TransitionToTileSelect` skips this same step when `fromRelicSell` is true, because
            // it has already run here.
            statbox.AnimateOff();
            statbox.DontUpdate = true;
            Utilities.Sound.Textbox.Popup.Play();
            relicSell.PlayRelicSound();
            inputMode = InputMode.RELICSELL;
            SetCurrentActionMessage();

            // Clearing `isFinished` and raising `isAnimatingOn` makes the sell panel slide on
            // fresh each time, even if an earlier sale left it finished.
            relicSell.isFinished = false;
            relicSell.isAnimatingOn = true;

            // The -1 check comes before indexing `players`. For a non-human seller the automatic
            // sale is switched on, and its timer starts from `curTime`.
            if (playerData.CurrentPlayer != -1 && !playerData.players[playerData.CurrentPlayer].isHuman)
            {
                relicSell.isAiSell = true;
                relicSell.PreviousAIGT = curTime;
            }
        }

        /// <summary>
        /// Method used to transition from the relic sell section
        /// </summary>
        private void TransitionFromRelicSell()
        {
            Utilities.Sound.Textbox.Fade.Play();
            // The same last-index test appears in `TransitionFromEOTMaintenence`. Here
            // `TransitionToEnemyMove` gets true and `TransitionToTileSelect` gets `fromRelicSell`
            // = true, because this path always comes after `TransitionToRelicSell`.
            if (playerData.CurrentPlayer == playerData.players.Count - 1) //if player is the last player in the list (usually the AI)
            {
                if (game.options.TutorialMode)
                {
                    PopUpWindow window;
                    // `GetMessage` can return null, and only a non-null window is queued in
                    // `popUpWindows`; each tutorial block in this file uses this pattern.
                    window = tutorial.GetMessage(PopUpTriggers.MONSTER_FIRST_TURN, game);
                    if (window != null)
                        popUpWindows.Add(window);
                }

                TransitionToEnemyMove(true);             
            }
            else //if the player id is the another human
            { 
                {
                    if (game.options.TutorialMode)
                    {
                        PopUpWindow window;
                        window = tutorial.GetMessage(PopUpTriggers.OPPONENT_FIRST_TURN, game);
                        if (window != null)
                            popUpWindows.Add(window);
                    }
                }

                // Passing `fromTileDrop` as false makes `TransitionToTileSelect` advance to the
                // next player and start that player's healing phase.
                TransitionToTileSelect(true, false);           
            }
        }

        /// <summary>
        /// Method to transistion to the tile select phase
        /// </summary>
        private void TransitionToTileSelect(bool fromRelicSell, bool fromTileDrop)
        {
            // Skipped after relic selling, since `TransitionToRelicSell` already animated the stat
            // box off and froze it.
            if (!fromRelicSell)
            {
                statbox.AnimateOff();
                statbox.DontUpdate = true;
            }
            // Only a real turn change resets the controller guide, takes the next player from
            // `playerData` and starts beginning-of-turn maintenance. With `fromTileDrop` true,
            // only the input lock below runs.
            if (!fromTileDrop)
            {
                controllerLayout.Reset();
                currentPlayer = playerData.GetNextPlayer();
                TransitionToBOTMaintenence();
            }
            // Every handler has `AllowInput` switched off as the phase changes, which the other
            // transitions also do.
            foreach (InputHandler handler in game.handlers)
                handler.AllowInput = false;
        }

        /// <summary>
        /// Transitions to dwarf team move from tile drop or the end of turn maintence
        /// </summary>
        private void TransitionToDWARF_TEAMMOVE(bool samePlayer)
        {
            {
                if (game.options.TutorialMode)
                {
                    PopUpWindow window;
                    window = tutorial.GetMessage(PopUpTriggers.DWARF_TEAMMOVE, game);
                    if (window != null)
                        popUpWindows.Add(window);
                }
            }

            // Removes the axes that `TransitionToDWARF_INDIVIDUALMOVE` spawns, so none stay when
            // control returns to choosing a dwarf.
            ClearWarningAxes();

            // On a change of player, the leftover tile, ghost tile, treasure and relic from the
            // tile drop are nulled, the dwarf menu is rebuilt for the current player, and the stat
            // box that earlier transitions froze is unfrozen and shown again.
            if (!samePlayer)
            {
                curTile = null;
                ghostTile = null;
                curTreasure = null;
                curRelic = null;

                UpdateDwarfMenu();
                statbox.DontUpdate = false;
                statbox.AnimateOn();

                controllerLayout.Reset();
                controllerLayout.SetYButton("End Turn");
                controllerLayout.SetAButton("Select Dwarf");
                inputMode = InputMode.DWARF_TEAMMOVE;
                SetCurrentActionMessage();

                foreach (InputHandler handler in game.handlers)
                    handler.AllowInput = false;
            }
            else
            {

                // For the same player, the dwarf menu and stat box are left as they are; only the
                // button guide, the mode and the input lock are reset.
                controllerLayout.Reset();
                controllerLayout.SetYButton("End Turn");
                controllerLayout.SetAButton("Select Dwarf");
                inputMode = InputMode.DWARF_TEAMMOVE;
                SetCurrentActionMessage();

                foreach (InputHandler handler in game.handlers)
                    handler.AllowInput = false;
            }
        }

        /// <summary>
        /// Method to transition to the dwarf individual move for the controller
        /// </summary>
        private void TransitionToDWARF_INDIVIDUALMOVE()
        {
            {
                if (game.options.TutorialMode)
                {
                    PopUpWindow window;
                    window = tutorial.GetMessage(PopUpTriggers.DWARF_INDIVIDUALMOVE, game);
                    if (window != null)
                        popUpWindows.Add(window);
                }
            }

            // `movedDwarves` is indexed by menu position, 0 to 4 for the current player. Picking a
            // dwarf that already moved this turn leaves the mode unchanged.
            if (!movedDwarves[dwarfMenu.currentElement])
            {
                controllerLayout.Reset();
                inputMode = InputMode.DWARF_INDIVIDUALMOVE;
                // The warning axes are spawned before the menu item is selected.
                // `SetControllerLayoutForCurDwarf(-1)` then sets the A button to "Wait", since no
                // hex is hovered yet.
                SpawnWarningAxes();              
                dwarfMenu.SelectCurrentItem();
                SetCurrentActionMessage();
                SetControllerLayoutForCurDwarf(-1);
            }
        }

        /// <summary>
        /// Transitions the state to the Dwarf AI
        /// </summary>
        private void TransitionToDWARFAI(InputMode modeType)
        {
            // reset the controller layout for the mode handed to the AI
            switch (modeType)
            {
                // Only the tile select case also stops the tile menu's slide animations, so the
                // menu is not left half on screen while the AI acts. Any other mode falls through
                // with the controller layout untouched.
                case InputMode.CAMPSELECT:
                    controllerLayout.Reset();
                    break;
                case InputMode.TILESELECT:
                    controllerLayout.Reset();
                    tileSelectionMenu.IsAnimatingOn = false;
                    tileSelectionMenu.IsAnimatingOff = false;
                    break;
                case InputMode.DWARF_TEAMMOVE:
                    controllerLayout.Reset();
                    break;
            }

            foreach (InputHandler handler in game.handlers)
                handler.AllowInput = false;

            // `inputMode` becomes `DWARFAI` while `dwarfAIMode` records which phase the AI is
            // acting out; `UpdateMiningCamps`, for example, reads `dwarfAIMode` to keep camp
            // highlighting during an AI camp selection.
            inputMode = InputMode.DWARFAI;
            dwarfAIMode = modeType;
            SetCurrentActionMessage();
        }

        /// <summary>
        /// Method to dissolve menu and transition to tile drop mode
        /// </summary>
        private void TransitionToTileDrop()
        {
            {
                if (game.options.TutorialMode)
                {
                    PopUpWindow window;
                    window = tutorial.GetMessage(PopUpTriggers.TILE_DROP, game);
                    if (window != null)
                        popUpWindows.Add(window);
                }
            }

            // The tile menu animates off, and the guide now offers A to place, Y to discard and B
            // to undo the picked tile.
            tileSelectionMenu.IsAnimatingOff = true;
            controllerLayout.Reset();
            controllerLayout.SetAButton("Play Tile");
            controllerLayout.SetYButton("Discard Tile");
            controllerLayout.SetBButton("Undo");
            inputMode = InputMode.TILEDROP;
            SetCurrentActionMessage();
        }

        /// <summary>
        /// Transitions to the scoring/healing mode of TileDrop
        /// </summary>
        private void TransitionToEOTMaintenence()
        {
            // The held camera length and location are cleared here and in
            // `TransitionToBOTMaintenence`, so no camera hold carries over into the maintenance
            // phases.
            holdCamLength = 0;
            holdCamLoc = Vector3.Zero;
            inputMode = InputMode.EOT_MAINTENENCE_LANTERN;
            SetCurrentActionMessage();
        }

        /// <summary>
        /// Transitions only the bot from tile drop mode to boot maintence
        /// </summary>
        private void TransitionToBOTMaintenence()
        {
            Utilities.Sound.Interface.EndTurn.Play();

            // The current depth is refreshed, and the moved flags for slots 0 to 4 are cleared at
            // the start of each turn. This matches the five dwarves per player that
            // `dwarfMenu_callback` assumes through its `5 * CurrentPlayer` offset.
            UpdateCurrentDepth();
            for (int i = 0; i < 5; ++i)
                movedDwarves[i] = false;

            holdCamLength = 0;
            holdCamLoc = Vector3.Zero;
            inputMode = InputMode.BOT_MAINTENENCE_HEALING;
            SetCurrentActionMessage();
        }

        /// <summary>
        /// Performs tear down and advances the turn order for transition to tile select state
        /// </summary>
        private void TransitionFromEOTMaintenence()
        {
            // Held relics take priority: the relic sell transition runs first, and
            // `TransitionFromRelicSell` later does the same branching on player order. The return
            // keeps that branching from running twice.
            if (relicSell.HasRelics())
            {
                TransitionToRelicSell();
                return;
            }

            // The last index in `players` hands control to the enemy move with false;
            // `TransitionFromRelicSell` passes true on its path.
            if (playerData.CurrentPlayer == playerData.players.Count - 1) //if player is the last player in the list (usually the AI)
            {
                {
                    if (game.options.TutorialMode)
                    {
                        PopUpWindow window;
                        window = tutorial.GetMessage(PopUpTriggers.MONSTER_FIRST_TURN, game);
                        if (window != null)
                            popUpWindows.Add(window);
                    }
                }
                TransitionToEnemyMove(false);              
            }
            else //if the player id is the another human
            {
                {
                    if (game.options.TutorialMode)
                    {
                        PopUpWindow window;
                        window = tutorial.GetMessage(PopUpTriggers.OPPONENT_FIRST_TURN, game);
                        if (window != null)
                            popUpWindows.Add(window);
                    }
                }
                // Both flags are false, so the stat box is animated off here and the turn passes
                // to the next player.
                TransitionToTileSelect(false, false);            
            }
        }


        /// <summary>
        /// Performs needed cleanup and sets controller notch to select a tile
        /// </summary>
        private void TransitionFromBOTMaintenence()
        {
            // The guide, the mode and a fresh tile menu are set up before the camera moves, so a
            // human player starts choosing at once.
            controllerLayout.SetAButton("Select Tile");
            inputMode = InputMode.TILESELECT;
            SetCurrentActionMessage();
                tileSelectionMenu.Reset();

                // Only X and Z are replaced, so the camera keeps its height. If several dwarves
                // belong to `currentPlayer`, the last match in `playerData.dwarves` decides the
                // position.
                Vector3 newpos = camera.Position;
                for (int i = 0; i < playerData.dwarves.Count; ++i)
                {
                    if (playerData.dwarves[i].Owner == currentPlayer)
                    {
                        newpos.X = playerData.dwarves[i].Origin.X;
                        newpos.Z = playerData.dwarves[i].Origin.Z;
                    }
                }
                camera.Position = newpos;

            if (!playerData.GetCurrentPlayerObject().isHuman)
            {
                // A non-human player gets the camera pulled out to `DEPTH_OUT` before the AI runs
                // tile selection.
                Vector3 cPos = camera.Position;
                cPos.Y = camera.DEPTH_OUT;
                camera.Position = cPos;

                // An AI with no valid moves left skips tile selection. It goes straight to the
                // team move, with the stat box shown and the camera at normal depth, and searches
                // again the turn after.
                if (!playerData.players[playerData.CurrentPlayer].noValidMovesLeft)
                    TransitionToDWARFAI(InputMode.TILESELECT);
                else
                {
                    playerData.players[playerData.CurrentPlayer].noValidMovesLeft = false;
                    UpdateDwarfMenu();
                    statbox.DontUpdate = false;
                    statbox.AnimateOn();

                    cPos = camera.Position;
                    cPos.Y = camera.DEPTH_NORMAL;
                    camera.Position = cPos; 

                    dwarfAIMode = InputMode.NONE;
                    TransitionToDWARFAI(InputMode.DWARF_TEAMMOVE);
                }
            }
            else
            {
                // A human player stays in `TILESELECT` and uses the menu directly.
                inputMode = InputMode.TILESELECT;
                SetCurrentActionMessage();
            }
        }

        /// <summary>
        /// Method performs cleanup to go back to the tilemenu 
        /// </summary>
        private void TransitionBackToTileSelect()
        {
            // Returns to the tile menu within the same turn: unlike
            // `TransitionFromBOTMaintenence`, the player is not advanced and the camera is not
            // moved.
            controllerLayout.SetAButton("Select Tile");
            inputMode = InputMode.TILESELECT;
            SetCurrentActionMessage();
            tileSelectionMenu.Reset();

            inputMode = InputMode.TILESELECT;
            SetCurrentActionMessage();
        }

        /// <summary>
        /// Advances the turn or player and tasks
        /// </summary>
        private void NextPlayerOrCombat()
        {
            // After the warning axes are cleared, an empty `combats` list sends the turn to
            // end-of-turn maintenance with the camera back at normal depth. Otherwise only
            // `combats[0]` is set up for resolution per call, with the battle overlay fading in
            // and the camera placed close over that combat's hex.
            ClearWarningAxes();

            if (combats.Count == 0)
            {
                statbox.Reset();                
                TransitionToEOTMaintenence();

                Vector3 newPos = camera.Position;
                newPos.Y = camera.DEPTH_NORMAL;
                camera.Position = newPos;
            }
            else
            {
                {
                    if (game.options.TutorialMode)
                    {
                        PopUpWindow window;
                        window = tutorial.GetMessage(PopUpTriggers.RESOLVING_FIRST_COMBAT, game);
                        if (window != null)
                            popUpWindows.Add(window);
                    }
                }
                UpdateDwarfMenu();
                statbox.Reset();

                battleOverlay.isFadingIn = true;
                inputMode = InputMode.COMBATRESOULITON;
                SetCurrentActionMessage();
                controllerLayout.Reset();

                combats[0].ArrangeForBattle();
                combats[0].IsResolving = true;

                Vector3 newLoc = combats[0].playHex.Center;
                newLoc.Y = camera.DEPTH_NEAR;
                camera.Position = newLoc;
            }
        }

        /// <summary>
        /// Determines if the camera is still within the boundary
        /// </summary>
        private void PerformCameraCollisionDetection()
        {
            // In orbit behaviour the camera is not clamped. Otherwise each axis is clamped on its
            // own: for example, if X is past `CAMERABOUNDSMAXX` only X is pulled back, and Y and Z
            // keep their values if they are inside bounds. Z may never rise above 0 or fall below
            // `CAMERABOUNDSMINZ`.
            if (camera.CurrentBehavior != Camera.Behavior.Orbit)
            {
                Vector3 camPos = camera.Position;
                if (camera.Position.X > CAMERABOUNDSMAXX)
                    camPos.X = CAMERABOUNDSMAXX;
                if (camera.Position.X < CAMERABOUNDSMINX)
                    camPos.X = CAMERABOUNDSMINX;
                if (camera.Position.Y > CAMERABOUNDSMAXY)
                    camPos.Y = CAMERABOUNDSMAXY;
                if (camera.Position.Y < CAMERABOUNDSMINY)
                    camPos.Y = CAMERABOUNDSMINY;
                if (camera.Position.Z > 0f)
                    camPos.Z = 0f;
                if (camera.Position.Z < CAMERABOUNDSMINZ)
                    camPos.Z = CAMERABOUNDSMINZ;

                camera.Position = camPos;
            }
        }

        /// <summary>
        /// Calculates the boundary based on the current map
        /// </summary>
        private void InitCameraForPlay()
        {
            // The bounds follow the map size. A map 10 wide gives a maximum X of 11 tile widths,
            // and a map 10 long gives a minimum Z of -8 tile lengths, since the board extends into
            // negative Z. The projection uses a fixed 16:9 aspect ratio.
            CAMERABOUNDSMAXX = TILE_WIDTH * map.Width + TILE_WIDTH;
            CAMERABOUNDSMINZ = -TILE_LENGTH * map.Length + 2 * TILE_LENGTH;

            camera.Perspective(CAMERA_FOV, 16f / 9f, CAMERA_ZNEAR, CAMERA_ZFAR);
        }

        /// <summary>
        /// Setups the controller guide for the curdwarf, -1 stands for none hovered
        /// </summary>
        private void SetControllerLayoutForCurDwarf(int testindex)
        {
            // `testindex` indexes `map.playableHexes`, with -1 meaning no hex is hovered, and then
            // only A = "Wait" is set. Otherwise B becomes "Mine" when the hex has treasure
            // available, and "Wait" when it does not.
            controllerLayout.Reset();

            //if end turn is selected and no dwarf is hover
            if (testindex == -1)
            {
                controllerLayout.SetAButton("Wait");
                return;
            }

            if (map.playableHexes[testindex].AvailableTreasure != null)
                controllerLayout.SetBButton("Mine");
            else
                controllerLayout.SetBButton("Wait");

            // The A label comes from what lies within a radius-1 sphere around the selected dwarf
            // `curDwarf`, not around `testindex`.
            BoundingSphere bs = new BoundingSphere(playerData.dwarves[curDwarf].Origin, 1);
            for (int i = 0; i < treasurePiles.Count; i++)
            {
                // Only the first pile that intersects sets the label, and the break after the
                // switch stops the search even if that pile's type matches no case.
                if (bs.Intersects(treasurePiles[i].Bbox))
                {
                    switch (treasurePiles[i].Pile_Type)
                    {
                        case (int)TreasureType.GOLD:
                            controllerLayout.SetAButton("Pick Up Gold");
                            break;
                        case (int)TreasureType.GEM:
                            controllerLayout.SetAButton("Pick Up Gems");
                            break;
                        case (int)TreasureType.MITHRIL:
                            controllerLayout.SetAButton("Pick Up Mithril");
                            break;
                        case (int)TreasurePile.PileType.MIXED:
                            controllerLayout.SetAButton("Pick Up Treasure");
                            break;
                    }
                    break;
                }
            }

            // A loose relic overlapping the dwarf is checked after the piles, so its label
            // replaces any treasure label, and the method returns at the first such relic.
            for (int i = 0; i < relics.Count; ++i)
            {
                if (!relics[i].IsCarried)
                {
                    if (bs.Intersects(relics[i].Bbox))
                    {
                        if (!relics[i].Opened)
                        {
                            // An unopened chest is labelled by its `TextureLocX` compared against
                            // `Relic.ChestType` values, and an opened relic shows its own name.
                            // For a value outside the three chest types, the method returns with
                            // the treasure label or no A label.
                            switch ((int)relics[i].TextureLocX)
                            {
                                case (int)Relic.ChestType.CHEAP:
                                    controllerLayout.SetAButton("Pick Up Dusty Relic");
                                    return;
                                case (int)Relic.ChestType.NORMAL:
                                    controllerLayout.SetAButton("Pick Up Relic");
                                    return;
                                case (int)Relic.ChestType.EXOTIC:
                                    controllerLayout.SetAButton("Pick Up Epic Relic");
                                    return;
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            controllerLayout.SetAButton("Pick Up " + relics[i].Name);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new tile based on the depth and type
        /// </summary>
        private Tile GetNewTile(Depth depth, TilesetType tilesetType)
        {
            // The new tile is placed relative to the camera. Its texture row is random from 2 to
            // 6, because the upper bound of `Random.Next` is exclusive. The method assigns
            // `curTile` itself and also returns it.
            int tempNum = 0;
            TilesetType rightType = tilesetType;
            int rightTextureY = game.randomClass.Next(2, 7);
            curTile = new Tile(new Vector3(camera.Position.X - TILE_WIDTH, 0.2f, camera.Position.Z - TILE_WIDTH), 0.2f, 0, depth, rightType, rightTextureY);
            curTile.Load(game.GraphicsDevice);
            // Treasure is rolled before the relic. A failed roll leaves `curTreasure` or
            // `curRelic` as it was; `TransitionToDWARF_TEAMMOVE` nulls them on a change of player.
            GenerateRandomTreasure(depth);

            // The relic chance rises with `RelicSaturation`, because the upper bound shrinks while
            // the pass mark stays at 3 or less. With saturation 0: DIRT rolls 3 to 12, and only 3
            // passes, so 1 in 10. STONE rolls 2 to 9, so 2 in 8. DEEP rolls 1 to 9, so 3 in 9.
            switch (depth)
            {
                case Depth.DIRT:
                    tempNum = game.randomClass.Next(3, 13 - game.options.RelicSaturation);
                    break;

                case Depth.STONE:
                    tempNum = game.randomClass.Next(2, 10 - game.options.RelicSaturation);
                    break;

                case Depth.DEEP:
                    tempNum = game.randomClass.Next(1, 10 - game.options.RelicSaturation);
                    break;
            }

            if (tempNum <= 3)
            {
                curRelic = new Relic(depth, game.randomClass, game.options.MonsterSaturation);
                curRelic.Scale = 0.25f;
                curRelic.Load(game.GraphicsDevice);
            }

            return curTile;
        }

        /// <summary>
        /// Bases the random treasure item based on the depth
        /// </summary>
        private void GenerateRandomTreasure(Depth depth)
        {
            // Each depth rolls from 1 to 9 minus `GoldSaturation`, so a higher saturation shrinks
            // the range and makes treasure more likely. With saturation 0: DIRT gives gold on 1 to
            // 3 (3 in 9). STONE gives gems on 1 to 2 and gold on 3 to 4. DEEP gives mithril on 1,
            // gems on 2 to 3 and gold on 4 to 5.
            int tempNum = 0;

            switch (depth)
            {
                case (Depth.DIRT):
                    tempNum = game.randomClass.Next(1, 10 - game.options.GoldSaturation);
                    if (tempNum <= 3)
                    {
                        curTreasure = new Treasure(TreasureType.GOLD, GetRandomTreasureAmmount(), Depth.DIRT);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    break;

                case (Depth.STONE):
                    tempNum = game.randomClass.Next(1, 10 - game.options.GoldSaturation);
                    if (tempNum <= 2)
                    {
                        curTreasure = new Treasure(TreasureType.GEM, GetRandomTreasureAmmount(), Depth.STONE);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    else if (tempNum <= 4)
                    {
                        curTreasure = new Treasure(TreasureType.GOLD, GetRandomTreasureAmmount(), Depth.STONE);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    break;

                case (Depth.DEEP):
                    tempNum = game.randomClass.Next(1, 10 - game.options.GoldSaturation);
                    if (tempNum == 1)
                    {
                        curTreasure = new Treasure(TreasureType.MITHRIL, GetRandomTreasureAmmount(), Depth.DEEP);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    else if (tempNum <= 3)
                    {
                        curTreasure = new Treasure(TreasureType.GEM, GetRandomTreasureAmmount(), Depth.DEEP);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    else if (tempNum <= 5)
                    {
                        curTreasure = new Treasure(TreasureType.GOLD, GetRandomTreasureAmmount(), Depth.DEEP);
                        curTreasure.Scale = 0.25f;
                        curTreasure.Load(game.GraphicsDevice);
                    }
                    break;
            }
        }

        /// <summary>
        /// Calculates the chance of getting a larger ammount of treasure
        /// </summary>
        private int GetRandomTreasureAmmount()
        {
            // The amount is chosen by tiers, tried from the largest down. With saturation 0, the
            // first roll of 1 to 99 gives 5 on 90 or more (10 in 99). Otherwise 4 on 80 or more,
            // then 3 on 70 or more. Otherwise the last roll gives 1 up to 50 and 2 above.
            int goldSat = game.options.GoldSaturation;
            // Saturation shrinks each tier's range while its threshold stays fixed, so large
            // amounts get rarer as it grows. With `GoldSaturation` 2, the first roll is 1 to 97
            // and gives 5 only on 90 to 97 (8 in 97). The last roll then returns 1 on anything up
            // to 58.
            int rand = game.randomClass.Next(1, 100 - goldSat);
            if (rand >= 90) { return 5; }

            rand = game.randomClass.Next(1, 100 - goldSat * 2);
            if (rand >= 80) { return 4; }

            rand = game.randomClass.Next(1, 100 - goldSat * 3);
            if (rand >= 70) { return 3; }

            rand = game.randomClass.Next(1, 100);
            if (rand <= 50 + goldSat * 4) { return 1; }

            else { return 2; }
        }

        /// <summary>
        /// Snaps the curtile to the nearest available center
        /// </summary>
        private void SnapNearest()
        {
            // A result of `Vector3.Zero` from `GetNearestCenter` is treated as no center found,
            // and the camera is left alone.
            Vector3 nearestCenter = default(Vector3);
            nearestCenter = map.GetNearestCenter(bsLookAt);

            if (nearestCenter != Vector3.Zero)
            {
                float xdelta = nearestCenter.X - bsLookAt.Center.X;
                float zdelta = nearestCenter.Z - bsLookAt.Center.Z;
                float newX;
                float newZ;

                // The camera moves toward the center by at most 17.5 per axis per call. For
                // example, an X gap of 40 moves 17.5, then 17.5 again, then the last 5, and only
                // that last step sets `isCentered`. `isCentered` depends only on the X gap and is
                // not cleared here.
                if (-17.5f < xdelta && xdelta < 17.5f)
                {
                    newX = xdelta;
                    isCentered = true;
                }
                else if (xdelta > 0)
                    newX = 17.5f;
                else
                    newX = -17.5f;

                if (-17.5f < zdelta && zdelta < 17.5f)
                {
                    newZ = zdelta;
                }
                else if (zdelta > 0)
                    newZ = 17.5f;
                else
                    newZ = -17.5f;

                camera.Position = new Vector3(camera.Position.X + newX, camera.Position.Y, camera.Position.Z + newZ);
            }
        }   

        /// <summary>
        /// Updates the hexcursor, current tile, and the ghosttile in the tiledrop mode by the mousebutton location
        /// </summary>
        private void UpdateCurTile(Matrix curView, Matrix curProj)
        {
            if (curTile != null)
            {
                // The picked tile is drawn at a fixed offset from the camera, so it stays in the
                // same spot on screen as the camera moves.
                curTile.Center = new Vector3(camera.Position.X + 192.5f, camera.Position.Y - TILE_WIDTH, camera.Position.Z - 140);
                curTile.Update(game.GraphicsDevice);
            }


            // The ghost tile is shown only once the camera has snapped to a hex center. It sits on
            // the ground plane under the camera, lit yellowish when `TestCurrentHexOpenings`
            // accepts its depth, type and rotation, and red (`Vector3.Right` is 1,0,0) with the
            // reject cursor when it does not.
            if (ghostTile != null && isCentered)
            {
                if(map.TestCurrentHexOpenings(ghostTile.Depth, ghostTile.TilesetType, ghostTile.Rotation))
                {
                    ghostTile.Center = new Vector3(camera.Position.X, 0, camera.Position.Z);
                    ghostTile.Update(game.GraphicsDevice);
                    ghostTileBasicEffect.SetAmbientLightColor(new Vector3(1f, 1f, 0.25f));
                    hexCursor.UpdateTextureLocation(game.GraphicsDevice, 2); // accept
                }
                else
                {
                    ghostTile.Center = new Vector3(camera.Position.X, 0, camera.Position.Z);
                    ghostTile.Update(game.GraphicsDevice);
                    ghostTileBasicEffect.SetAmbientLightColor(Vector3.Right);
                    hexCursor.UpdateTextureLocation(game.GraphicsDevice, 3); // reject
                }

                Rectangle projectionRect = GetProjectedGhostTileBounds();

                // The accept, undo and rotate click boxes, each 120 by 70, are placed around the
                // projected ghost tile. The offsets depend on the camera height, matched by exact
                // equality, so only the way-out and near depths get their own layouts and any
                // other height uses the last set.
                if (camera.Position.Y == camera.DEPTH_WAY_OUT)
                {
                    tileDropAcceptBounds = new Rectangle(projectionRect.Right, projectionRect.Bottom, 120, 70);
                    tileDropUndoBounds = new Rectangle(projectionRect.Left - 120, projectionRect.Bottom, 120, 70);
                    tileDropCWBounds = new Rectangle(projectionRect.Right, projectionRect.Top - 70, 120, 70);
                    tileDropCCWBounds = new Rectangle(projectionRect.Left - 120, projectionRect.Top - 70, 120, 70);
                }
                else if (camera.Position.Y == camera.DEPTH_NEAR)
                {
                    tileDropAcceptBounds = new Rectangle(projectionRect.Right - 50, projectionRect.Bottom - 170, 120, 70);
                    tileDropUndoBounds = new Rectangle(projectionRect.Left - 70, projectionRect.Bottom - 170, 120, 70);
                    tileDropCWBounds = new Rectangle(projectionRect.Right - 50, projectionRect.Top + 120, 120, 70);
                    tileDropCCWBounds = new Rectangle(projectionRect.Left - 70, projectionRect.Top + 120, 120, 70);
                }
                else
                {
                    tileDropAcceptBounds = new Rectangle(projectionRect.Right - 50, projectionRect.Bottom - 50, 120, 70);
                    tileDropUndoBounds = new Rectangle(projectionRect.Left - 70, projectionRect.Bottom - 50, 120, 70);
                    tileDropCWBounds = new Rectangle(projectionRect.Right - 50, projectionRect.Top - 20, 120, 70);
                    tileDropCCWBounds = new Rectangle(projectionRect.Left - 70, projectionRect.Top - 20, 120, 70);
                }
            }
            else
            {
                // Without a centered ghost tile, the hex cursor shows its plain move texture.
                hexCursor.UpdateTextureLocation(game.GraphicsDevice, 1); // move, as after a placement
            }

            // Treasure and relic previews share one offset from the camera, whose Z part uses
            // `CAMERABOUNDSMINY`; only the relic is also updated on the graphics device.
            if (curTreasure != null)
                curTreasure.Origin = new Vector3(camera.Position.X + 189.7f, camera.Position.Y - 346.5f, camera.Position.Z - CAMERABOUNDSMINY);
            if (curRelic != null)
            {
                curRelic.Origin = new Vector3(camera.Position.X + 189.7f, camera.Position.Y - 346.5f, camera.Position.Z - CAMERABOUNDSMINY);
                curRelic.Update(game.GraphicsDevice);
            }
        }

        /// <summary>
        /// Determines the ghosttile's left corner and width by the mouse position and converts to a rectangle
        /// </summary>
        private Rectangle GetProjectedGhostTileBounds()
        {
            Vector3 MH_UL = hexCursor.MousePositionUL;
            Vector3 MH_RL = hexCursor.MousePositionLR;
            Vector3 ProjMH_UL, ProjMH_RL;
            Viewport vp  = game.GraphicsDevice.Viewport;

            // Each cursor corner is projected to screen space by translating the origin to that
            // corner on the ground plane. The rectangle runs from the upper-left projection to the
            // lower-right one, so its width or height goes negative if the lower-right corner
            // projects left of or above the other.
            ProjMH_UL = vp.Project(Vector3.Zero, camera.ProjectionMatrix, camera.ViewMatrix, 
                Matrix.CreateTranslation(new Vector3(MH_UL.X, 0, MH_UL.Z)));
            ProjMH_RL = game.GraphicsDevice.Viewport.Project(Vector3.Zero, camera.ProjectionMatrix, camera.ViewMatrix,
                Matrix.CreateTranslation(new Vector3(MH_RL.X, 0, MH_RL.Z)));

            return new Rectangle((int)ProjMH_UL.X, (int)ProjMH_UL.Y, (int)(ProjMH_RL.X - ProjMH_UL.X), (int)(ProjMH_RL.Y - ProjMH_UL.Y));
        }

        /// <summary>
        /// Updates the mining camps based on the mouse's location
        /// </summary>
        private void UpdateMiningCamps(Matrix curView, Matrix curProj)
        {
            // Highlighting happens only while a camp is being chosen, by a human or by the AI.
            // Every camp is still updated with the current view and projection on each call.
            if (inputMode == InputMode.CAMPSELECT || dwarfAIMode == InputMode.CAMPSELECT)
            {
                int selectedHex = map.IsLookingMiningCamp();
                int miningCampNum = -1;
                if (selectedHex != -1)
                {
                    for (int i = 0; i < miningCamps.Count; ++i)
                    {
                        // Each camp covers three map indices, and the camp that holds the
                        // looked-at hex is tinted. It is yellowish while that hex's owner is
                        // `NONE` and red once it has one.
                        for (int j = 0; j < 3; ++j)
                        {
                            if (miningCamps[i].MapIndices[j] == selectedHex)
                            {
                                miningCampNum = i;
                                // The camp under the cursor is tinted yellow when its hex has
                                // owner NONE, and red otherwise.
                                if (map.playableHexes[selectedHex].Owner == PlayerColor.NONE)
                                    miningCamps[i].effect.AmbientLightColor = new Vector3(1f, 1f, 0.25f);
                                else
                                    miningCamps[i].effect.AmbientLightColor = Vector3.Right;
                            }
                        }
                    }
                }

                //This for loop resets all the color except for the one that is being looked at previously
                for (int i = 0; i < miningCamps.Count; ++i)
                {
                    // Every camp other than the one found is reset to white, so a tint does not
                    // linger after the cursor moves on. With nothing under the cursor, all camps
                    // are reset.
                    if (i != miningCampNum)
                        miningCamps[i].effect.AmbientLightColor = Vector3.One;
                }
            }

            for (int i = 0; i < miningCamps.Count; ++i)
            {
                miningCamps[i].Update(curView, curProj);
            }
        }

        /// <summary>
        /// Replaces all the camps in the list to the appropriate object
        /// </summary>
        private void CleanUpMiningCamps()
        {
            // Removing a camp shifts the next one into slot `k`, so `k` and `campCount` are both
            // decremented to visit it on the next pass.
            int campCount = miningCamps.Count;
            for (int k = 0; k < campCount; ++k)
            {
                int first = miningCamps[k].MapIndices[0];

                // An unclaimed camp, judged by the owner of its first hex, becomes two outer hexes
                // at `first` and `first + 1` (not read from `MapIndices[1]`) and a blank dirt hex
                // at its third index, and is then removed from the map and the list.
                if (map.playableHexes[first].Owner == PlayerColor.NONE)
                {
                    OuterHex outHex1, outHex2;
                    outHex1 = new OuterHex(map.playableHexes[first].Center, first, 1, false, 1);
                    outHex1.Load(game.GraphicsDevice);
                    outerHexes.Add(outHex1);
                    outHex2 = new OuterHex(map.playableHexes[first + 1].Center, first + 1, 1, false, 1);
                    outHex2.Load(game.GraphicsDevice);
                    outerHexes.Add(outHex2);

                    BlankHex blank = new BlankHex(map.playableHexes[miningCamps[k].MapIndices[2]].Center, miningCamps[k].MapIndices[2], Depth.DIRT);
                    blank.Load(game.GraphicsDevice);
                    blankHexes.Add(blank);
                    map.CleanUpMiningCamps(miningCamps[k].MapIndices);
                    miningCamps.Remove(miningCamps[k]);
                    campCount--;
                    k--;
                }
                else
                {
                    // A claimed camp keeps its entry. Its third hex becomes the owner's mine, each
                    // dwarf of that owner is initialized with that hex as home base and moved onto
                    // it, and an invisible, fully lit dirt tile is added there.
                    map.CleanUpUsedCamps(miningCamps[k].MapIndices);
                    map.playableHexes[miningCamps[k].MapIndices[2]].mineOwner = map.playableHexes[miningCamps[k].MapIndices[0]].Owner;

                    for (int u = 0; u < playerData.dwarves.Count; ++u)
                    {
                        if (map.playableHexes[miningCamps[k].MapIndices[0]].Owner == playerData.dwarves[u].Owner)
                        {
                            playerData.dwarves[u].Init(game.GraphicsDevice, game.Content, game);
                            playerData.dwarves[u].homeBaseMapIndex = miningCamps[k].MapIndices[2];
                            MoveDwarfForPlay(u, miningCamps[k].MapIndices[2]);
                        }
                    }

                    Tile temp = new Tile(map.playableHexes[miningCamps[k].MapIndices[2]].Center, 1f, miningCamps[k].MapIndices[2],
                            Depth.DIRT, TilesetType.DONTUSE, 1);
                    temp.Load(game.GraphicsDevice);
                    temp.IsVisable = false;
                    temp.TileLightType = TileLightType.FULL;
                    tiles.Add(temp);
                }
            }

            // `currentDepth` falls to the smallest row among the kept camps' third hexes, and
            // their tints are reset to white.
            for (int i = 0; i < miningCamps.Count; ++i)
            {
                int row = map.playableHexes[miningCamps[i].MapIndices[2]].Row;
                if (row < currentDepth)
                    currentDepth = row;
                miningCamps[i].effect.AmbientLightColor = Vector3.One;
            }
        }

        /// <summary>
        /// If dirt in depth, etc.. for passing into the tilemenu's call back
        /// </summary>
        private void tileMenu_callback(Depth depth, TilesetType tilesetType)
        {
            {
                // A depth outside the three cases leaves `curTile` as it was before the ghost tile
                // copies its depth and type.
                switch (depth)
                {
                    case (Depth.DIRT):
                        curTile = GetNewTile(Depth.DIRT, tilesetType);
                        break;
                    case (Depth.STONE):
                        curTile = GetNewTile(Depth.STONE, tilesetType);
                        break;
                    case (Depth.DEEP):
                        curTile = GetNewTile(Depth.DEEP, tilesetType);
                        break;
                }

                // The ghost tile takes `tiles.Count` as its index, which is the slot it would fill
                // if placed, and texture row 2, then the game enters tile drop.
                ghostTile = new Tile(new Vector3(camera.Position.X, 0f, camera.Position.Z), 1.0f, tiles.Count, curTile.Depth, curTile.TilesetType, 2);
                ghostTile.Load(game.GraphicsDevice);
                TransitionToTileDrop();
            }
        }

        /// <summary>
        /// Resets old list of dwarves and gets new list
        /// </summary>
        private void UpdateDwarfMenu()
        {
            // Menu items are numbered 0 upward in list order for the current player's dwarves.
            // `dwarfMenu_callback` maps them back with `5 * CurrentPlayer`, so the two agree only
            // when each player's dwarves form a block of five in that order.
            dwarfMenu.Reset();
            statbox.Reset();

            int dwarfIndex = 0;
            for (int i = 0; i < playerData.dwarves.Count; ++i)
            {
                if (playerData.dwarves[i].Owner == playerData.GetCurrentPlayer())
                {
                    dwarfMenu.AddItem(playerData.dwarves[i].Name, new MenuHandler(dwarfMenu_callback), dwarfIndex);
                    ++dwarfIndex;
                }
            }
        }

        /// <summary>
        /// Selects a dwarf from its menu index. For example, player 1 and item 2 give `dwarves[7]`.
        /// A dwarf that already moved this turn, or is already selected, is ignored.
        /// </summary>
        private void dwarfMenu_callback(Object dwarfIndex)
        {
            int offSet = 5 * playerData.CurrentPlayer;
            int index = (int)dwarfIndex;

            Dwarf d = playerData.dwarves[offSet + index];

            if (movedDwarves[index])
                return;

            if (!d.IsSelected)
            {
                d.IsSelected = true;
                // The dwarf's hex is stored in `PreviousIndex` before the dwarf is unanchored from
                // it, and the camera jumps over the dwarf while keeping its height.
                d.PreviousIndex = d.MapIndex;
                curDwarf = offSet + index;
                UnanchorDwarfFromHex(curDwarf);

                Vector3 camPos = d.Origin;
                camPos.Y = camera.Position.Y;
                camera.Position = camPos;

                // The nametag is placed 55 units along +Z from the dwarf and animates in.
                Vector3 textLoc = playerData.dwarves[index + offSet].Origin;
                textLoc.Z += 55f;

                DwarfNametag nametag = new DwarfNametag(game.Viewport.Width, game.GraphicsDevice, textLoc, d.Owner);
                nametag.Name = d.Name;
                nametag.Load(game.Content, game);
                nametag.SetInitialBounds(camera.ProjectionMatrix, camera.ViewMatrix, game.GraphicsDevice);
                nametag.DwarfIndex = offSet + index;
                nametag.IsAnimating = true;
                nametags.Add(nametag);

                // When a second nametag appears, the older one at index 0 is set to shrink, so
                // only one stays prominent.
                if (nametags.Count == 2)
                {
                    nametags[0].IsAnimating = true;
                    nametags[0].IsShrinking = true;
                }
            }
        }
    }
}
