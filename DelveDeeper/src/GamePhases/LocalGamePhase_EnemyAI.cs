/*
 * Runs the monsters' turn camera and the computer-controlled dwarf player, which moves through
 * camp selection, tile placement and then moving each of its dwarves. UpdateDwarfAI is the
 * per-frame driver and switches on dwarfAIMode. A camera hold made of holdCamLoc, holdCamLength
 * and previousGT freezes the AI for a set number of milliseconds after a camp or tile is placed,
 * so the view stays put. In DWARF_TEAMMOVE, UpdateCurAIDwarf creates a DwarfIndividualMoveAI for
 * the selected dwarf (curDwarf) and steps it each frame. When that AI finishes, the method
 * resolves relics, mimics, treasure, bazaars and fountains, then moves the menu to the next dwarf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// Called each frame during the monsters' turn. While monsterManager still reports its
        /// turn, the camera follows the active monster. Once the turn ends, control goes to pending
        /// combats if any remain, and to tile selection otherwise.
        /// </summary>
        private void UpdateEnemyMove()
        {
            //if it's not the monsters' turn, switch back to the appropriate
            //inputMode.  if there are any combats left in the list, deal with those
            //first, otherwise go back to putting down new tiles.
            if (!monsterManager.isMonsterTurn)
            {
                if (combats.Count > 0)
                    NextPlayerOrCombat();
                else
                {
                    // CurrentPlayer is set to the last seat index, for example 3 with four
                    // players, before tile selection starts.
                    playerData.CurrentPlayer = playerData.players.Count - 1;
                    TransitionToTileSelect(false, false);
                }
            }
            else
            {
                // Only X and Z follow the monster. Y is copied back from the camera so the zoom
                // depth does not change.
                Vector3 newCamLoc = monsterManager.GetActivePosition();
                newCamLoc.Y = camera.Position.Y;
                camera.Position = newCamLoc;
            }
        }

        /// <summary>
        /// A Vector3.Zero holdCamLoc means no hold is active, so any other value pauses the AI
        /// until the hold time has passed.
        /// </summary>
        private void UpdateDwarfAI(GameTime gameTime)
        {
            //If there's a hold on the camera drop, just say we're updating and
            //return, otherwise, set the hold back to 0 and carry on
            if (this.holdCamLoc != Vector3.Zero)
            {
                // The hold ends once the elapsed time reaches its length. For example, previousGT
                // 10000 and holdCamLength 1500 let the AI carry on from 11500 ms of total game
                // time.
                if (gameTime.TotalGameTime.TotalMilliseconds >= this.previousGT + this.holdCamLength)
                {
                    this.holdCamLoc = Vector3.Zero;
                    this.holdCamLength = 0.0;
                    // The hold fields are cleared and previousGT becomes the current time; the
                    // same frame then falls through to the switch.
                    this.previousGT = gameTime.TotalGameTime.TotalMilliseconds;
                }
                else
                {
                    // While the hold lasts, the camera is pinned to the held spot every frame and
                    // no AI step runs.
                    camera.Position = this.holdCamLoc;
                    return;
                }

            }

            switch (dwarfAIMode)
            {
                case InputMode.CAMPSELECT:
                    // UpdateCampSelect returns -1 until a camp has been chosen, so nothing below
                    // runs on those frames.
                    int campIndex = playerData.UpdateCampSelect(this, miningCamps);
                    if (campIndex != -1)
                    {
                        // A mining camp covers three hexes, found through MapIndices 0 to 2, and
                        // each one is handed to the current player.
                        for (int i = 0; i < 3; i++)
                        {
                            map.playableHexes[miningCamps[campIndex].MapIndices[i]].Owner = playerData.GetCurrentPlayer();
                        }

                        // Each player colour maps to its own camp texture index: red 2, blue 3,
                        // green 4, yellow 5. Any other colour leaves the texture unchanged.
                        if (currentPlayer == PlayerColor.RED)
                        {
                            miningCamps[campIndex].SetTextureIndex(2, game.GraphicsDevice, PlayerColor.RED);
                        }
                        else if (currentPlayer == PlayerColor.BLUE)
                        {
                            miningCamps[campIndex].SetTextureIndex(3, game.GraphicsDevice, PlayerColor.BLUE);
                        }
                        else if (currentPlayer == PlayerColor.GREEN)
                        {
                            miningCamps[campIndex].SetTextureIndex(4, game.GraphicsDevice, PlayerColor.GREEN);
                        }
                        else if (currentPlayer == PlayerColor.YELLOW)
                        {
                            miningCamps[campIndex].SetTextureIndex(5, game.GraphicsDevice, PlayerColor.YELLOW);
                        }

                        // The camera moves over the camp's third hex at DEPTH_OUT, and that spot
                        // is held for 1500 ms so the placement can be seen.
                        camera.Position = new Vector3(map.playableHexes[miningCamps[campIndex].MapIndices[2]].Center.X,
                            camera.DEPTH_OUT,
                            map.playableHexes[miningCamps[campIndex].MapIndices[2]].Center.Z);
                        this.holdCamLoc = camera.Position;
                        this.holdCamLength = 1500;
                        this.previousGT = gameTime.TotalGameTime.TotalMilliseconds;

                        //pick next player
                        currentPlayer = playerData.GetNextPlayer();

                        // The next seat continues camp selection as AI if it is not human.
                        // Otherwise input goes back to the player and the dwarf AI goes idle.
                        if (!playerData.GetCurrentPlayerObject().isHuman)
                        {
                            TransitionToDWARFAI(InputMode.CAMPSELECT);
                        }
                        else
                        {
                            inputMode = InputMode.CAMPSELECT;
                            dwarfAIMode = InputMode.NONE;
                        }

                        //now that the last player is done placing their camp,
                        //let the first player drop their first tile
                        if (playerData.CurrentPlayer == 0)
                        {
                            // The tile menu starts 110 pixels past the right edge of the viewport,
                            // at half its height, and animates in from there.
                            tileSelectionMenu.CurCenter = new Vector2(game.Viewport.Width + 110, game.Viewport.Height * 0.5f);
                            tileSelectionMenu.IsAnimatingOn = true;
                            CleanUpMiningCamps();

                            //put the start lanterns down
                            for (int i = 0; i < map.playableHexes.Count; i++)
                            {
                                // Lanterns are placed on every start hex and each hex is flagged,
                                // which must happen before SetLightingFlags so those hexes count
                                // as lit.
                                if (map.playableHexes[i].IsStarthex)
                                {
                                    Lantern curLantern = new Lantern(i, map.playableHexes[i].Center, map.playableHexes[i].Depth, true, false);
                                    curLantern.Load(game.GraphicsDevice);
                                    lanterns.Add(curLantern);
                                    map.playableHexes[i].HasLantern = true;
                                }
                            }

                            //now set the lighting on the tiles
                            map.SetLightingFlags(tiles, bazaars, banks, fountains);

                            // A computer in the first seat (one given over with Abandon Control) starts its
                            // own tile select.
                            if (playerData.GetCurrentPlayerObject().isHuman) inputMode = InputMode.TILESELECT;
                            else TransitionToDWARFAI(InputMode.TILESELECT);
                            // The action message, depth display and controller prompts are
                            // refreshed for tile selection, and input on handler 0 is turned off.
                            SetCurrentActionMessage();
                            UpdateCurrentDepth();
                            controllerLayout.Reset();
                            controllerLayout.SetAButton("Select Tile");
                            game.handlers[0].AllowInput = false;

                            //if tutorial is on, this is where we switch from CAMPSELECT
                            //messages to tileselect
                            if (game.options.TutorialMode)
                            {
                                // GetMessage can return null, and only a real popup is queued.
                                PopUpWindow newPop = tutorial.GetMessage(Tutorial.PopUpTriggers.TILE_SELECT, game);
                                if (newPop != null)
                                    popUpWindows.Add(newPop);
                            }

                            //return the camera back to the same location
                            Vector3 temp = camera.Position;
                            // The camera moves to the third hex of the first camp whose colour
                            // matches currentPlayer. If no camp matches, temp keeps the current
                            // position.
                            for (int i = 0; i < miningCamps.Count; i++)
                            {
                                if (miningCamps[i].playerColor == currentPlayer)
                                {
                                    temp.X = map.playableHexes[miningCamps[i].MapIndices[2]].Center.X;
                                    temp.Z = map.playableHexes[miningCamps[i].MapIndices[2]].Center.Z;
                                    break;
                                }
                            }
                            camera.Position = temp;
                        }
                    }
                    break;
                case InputMode.TILESELECT:
                    // UpdateTileDrop returns null on frames where no tile has been dropped yet, so
                    // this case does nothing until it returns a tile or sets failedToFindTileDrop.
                    Tile newTile = playerData.UpdateTileDrop(this, map.playableHexes, map, miningCamps, currentPlayer, turnCounter.CurrentTurn);
                    // A SPECIAL-depth tile is not placed. It is dropped and the player is flagged
                    // as failed with no valid moves, so the failure branch below runs in this same
                    // frame.
                    if (newTile != null && newTile.Depth == Depth.SPECIAL)
                    {
                        newTile = null;
                        playerData.players[playerData.CurrentPlayer].dwarfAI.failedToFindTileDrop = true;
                        playerData.players[playerData.CurrentPlayer].noValidMovesLeft = true;
                    }

                    if (newTile != null)
                    {
                        // The GetBastardMove result is passed to both the treasure and relic
                        // lookups, so the bonus rolls for this tile use it.
                        bool bm = playerData.GetBastardMove();
                        newTile.Load(game.GraphicsDevice);

                        Depth depth = newTile.Depth;
                        // The tile is added first because the treasure code below reads the new
                        // tile back as tiles[tiles.Count - 1].
                        tiles.Add(newTile);
                        Treasure t = playerData.GetTreasureNeeds(depth, bm, game.randomClass);
                        if (t != null)
                        {
                            // Treasure sits on the centre of the new tile's hex, raised 0.025 so
                            // it shows above the floor, and the hex records it as
                            // AvailableTreasure.
                            t.Origin = new Vector3(map.playableHexes[tiles[tiles.Count - 1].Index].Center.X, 0.025f, map.playableHexes[tiles[tiles.Count - 1].Index].Center.Z);
                            t.Scale = 1.0f;
                            t.MapIndex = tiles[tiles.Count - 1].Index;
                            t.Load(game.GraphicsDevice);
                            map.playableHexes[tiles[tiles.Count - 1].Index].AvailableTreasure = t;
                            treasures.Add(t);
                            treasureSparkles.AddTreasureSparkle(game.GraphicsDevice, t, t.Ammount, t.TreasureType);
                        }
                        else
                        {
                            // A relic is only rolled when no treasure was given, so a tile gets at
                            // most one of the two.
                            Relic r = playerData.GetRelicNeeds(depth, bm, game.randomClass, game.options.MonsterSaturation);
                            if (r != null)
                            {
                                // The relic starts near the camera, 23 units toward +Z, and
                                // ArrangeRelicsOnPlayHex then lays out every relic on the hex.
                                r.Origin = new Vector3(camera.Position.X, 0.2f, camera.Position.Z + 23.0f);
                                r.Scale = 1.0f;
                                r.MapIndex = newTile.Index;
                                // relics.Count is read before the Add, so the hex stores the index
                                // the new relic will have in relics.
                                map.playableHexes[newTile.Index].relicIndices.Add(this.relics.Count);
                                r.Load(game.GraphicsDevice);
                                relics.Add(r);
                                ArrangeRelicsOnPlayHex(newTile.Index);
                            }
                            r = null;
                        }
                        t = null;

                        //check map openings to see whether any monsters can join up
                        map.UpdateHexOpenings(newTile.TilesetType, newTile.Rotation, newTile.Index);
                        // Hex openings and stairs change once the tile is placed, and the
                        // monsters' ability to join up is checked through these openings.
                        map.SetStairsByHex(newTile.Index);

                        //"feed" whether the tile has stairs or not to the tile object
                        for (int i = 0; i < tiles.Count; i++)
                        {
                            // The Stairs value is copied onto every tile, not just the new one.
                            tiles[i].Stairs = map.playableHexes[tiles[i].Index].Stairs;
                        }

                        // The new tile is passed by its position in tiles, which is the last
                        // entry.
                        AddBridgeByTileId(tiles.Count - 1);

                        //after the bridge has been added, set the tile lighting flags
                        map.SetLightingFlags(tiles, bazaars, banks, fountains);

                        // Only the first blank hex with the new tile's index is removed.
                        for (int i = 0; i < blankHexes.Count; i++)
                        {
                            if (blankHexes[i].Index == newTile.Index)
                            {
                                blankHexes.RemoveAt(i);
                                break;
                            }
                        }

                        // The dwarf menu and stat box are brought back and the camera returns to
                        // normal depth, ready for the team move.
                        UpdateDwarfMenu();
                        statbox.DontUpdate = false;
                        statbox.AnimateOn();
                        Vector3 cpos = camera.Position;
                        cpos.Y = camera.DEPTH_NORMAL;
                        camera.Position = cpos;

                        // After switching to the team move, the camera is held for 1000 ms so the
                        // placed tile stays in view.
                        dwarfAIMode = InputMode.NONE;
                        TransitionToDWARFAI(InputMode.DWARF_TEAMMOVE);
                        this.holdCamLoc = camera.Position;
                        this.holdCamLength = 1000.0;
                        this.previousGT = gameTime.TotalGameTime.TotalMilliseconds;
                    }
                    else if (playerData.players[playerData.CurrentPlayer].dwarfAI.failedToFindTileDrop)
                    {
                        // This branch covers both a SPECIAL tile and a drop the AI could not find.
                        // A discard sound plays, the flag is cleared, and the turn goes straight
                        // to moving dwarves with no camera hold.
                        Sound.Interface.TileDiscard.Play();

                        playerData.players[playerData.CurrentPlayer].dwarfAI.failedToFindTileDrop = false;

                        UpdateDwarfMenu();
                        statbox.DontUpdate = false;
                        statbox.AnimateOn();
                        Vector3 cpos = camera.Position;
                        cpos.Y = camera.DEPTH_NORMAL;
                        camera.Position = cpos;

                        dwarfAIMode = InputMode.NONE;
                        TransitionToDWARFAI(InputMode.DWARF_TEAMMOVE);
                    }
                    break;
                case InputMode.DWARF_TEAMMOVE:
                    // A curDwarf of -1 means no dwarf is being moved, so the next one is chosen
                    // from the menu. Dwarves sit in blocks of five per player, so player 2's menu
                    // entry 3 is dwarf 13.
                    if (curDwarf == -1 && !AllDwarvesMoved())
                    {
                        int d = playerData.CurrentPlayer * 5 + dwarfMenu.currentElement;
                        // Dead dwarves, dwarves in combat and dwarves already moved are marked as
                        // moved and skipped. Any other dwarf is selected through the menu.
                        if (playerData.dwarves[d].Hp > 0 && !playerData.dwarves[d].IsInCombat &&
                            !movedDwarves[dwarfMenu.currentElement])
                        {
                            dwarfMenu.SelectCurrentItem();
                        }
                        else
                        {
                            movedDwarves[dwarfMenu.currentElement] = true;
                            dwarfMenu.Next();
                            statbox.Next();
                        }
                    }
                    else if (AllDwarvesMoved())
                    {
                        // Once every dwarf in the block is marked moved, the turn passes to the
                        // next player or to a pending combat.
                        NextPlayerOrCombat();
                    }
                    else
                    {
                        UpdateCurAIDwarf(curDwarf);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The first call only builds the move AI for this dwarf and sets the action message; each
        /// later call runs one step of it. isFinished is checked on every call, including the one
        /// that built it.
        /// </summary>
        private void UpdateCurAIDwarf(int dwarfId)
        {
            if (dwarfIndividualMoveAI == null)
            {
                dwarfIndividualMoveAI = new DwarfIndividualMoveAI(playerData.players[playerData.CurrentPlayer].dwarfAI,
                    playerData.dwarves[curDwarf]);
                SetCurrentActionMessage();
            }
            else
            {
                // The AI is given the number of turns left, totalTurns minus CurrentTurn.
                dwarfIndividualMoveAI.RunCurrentAction(map.playableHexes, map, combats,
                    playerData.dwarves, monsterManager.monsters, relics, treasurePiles, monsterManager, game,
                    turnCounter.totalTurns - turnCounter.CurrentTurn, playerData);
                // The camera follows the dwarf in X and Z and keeps its current height.
                Vector3 tempPos = camera.Position;
                tempPos.X = playerData.dwarves[curDwarf].Origin.X;
                tempPos.Z = playerData.dwarves[curDwarf].Origin.Z;
                camera.Position = tempPos;
            }

            if (dwarfIndividualMoveAI.isFinished)
            {
                // A dwarf that ended its move in combat skips relics, treasure and hex features,
                // but still gets the end-of-move cleanup below.
                if (!playerData.dwarves[curDwarf].IsInCombat)
                {
                    //grab any relics
                    if (playerData.dwarves[curDwarf].RelicIndex == -1 &&
                        map.playableHexes[playerData.dwarves[curDwarf].MapIndex].relicIndices.Count > 0)
                    {
                        // Only the first relic on the hex is looked at, and only when the dwarf
                        // carries none (RelicIndex -1).
                        int relicIndex = map.playableHexes[playerData.dwarves[curDwarf].MapIndex].relicIndices[0];
                        // The relic is taken off the hex's list but stays in relics, so the
                        // indices other hexes store remain valid.
                        if (!this.relics[relicIndex].IsMimic)
                        {
                            playerData.dwarves[curDwarf].RelicIndex = relicIndex;
                            map.playableHexes[playerData.dwarves[curDwarf].MapIndex].relicIndices.Remove(relicIndex);
                            this.relics[relicIndex].IsCarried = true;
                        }
                        else
                        {   //it's a mimic!
                            // A mimic spawns a MIMIC monster on the hex, and its relic is removed
                            // from the hex and flagged as carried. The dwarf is placed on the hex
                            // and the hex becomes monster-owned, then combat is checked. The
                            // method returns early, so treasure, hex features and
                            // SetUpForEndedMove are skipped for this dwarf.
                            int monHexIndex = playerData.dwarves[curDwarf].MapIndex;
                            monsterManager.AddSpecificMonsterToHex(MonsterType.MIMIC,
                                game.GraphicsDevice, game.Content, map.playableHexes[monHexIndex],
                                monHexIndex, game.randomClass, game.options.MonsterSaturation);
                            map.playableHexes[monHexIndex].relicIndices.Remove(relicIndex);
                            this.relics[relicIndex].IsCarried = true;
                            Sound.Combat.Awaken.Mimic.Play();
                            map.playableHexes[monHexIndex].Dwarves.Add(curDwarf);
                            playerData.dwarves[curDwarf].IsSelected = false;
                            playerData.dwarves[curDwarf].MapIndex = monHexIndex;
                            playerData.dwarves[curDwarf].IsOnMine = (map.playableHexes[monHexIndex].AvailableTreasure != null ? true : false);
                            map.playableHexes[monHexIndex].Owner = PlayerColor.MONSTER;
                            if (playerData.dwarves[curDwarf].PreviousIndex != -1)
                            {
                                map.playableHexes[playerData.dwarves[curDwarf].PreviousIndex].ResetIfEmpty();
                            }
                            TestForMonsterCombat(playerData.dwarves[curDwarf], monHexIndex,
                                curDwarf,
                                playerData.dwarves[curDwarf].AutomoveDirection);
                            // The dwarf's number becomes its slot in the player's block. For
                            // example, dwarf 13 for player 2 gives 13 - 10 = 3.
                            movedDwarves[curDwarf - (5 * playerData.CurrentPlayer)] = true;
                            playerData.dwarves[curDwarf].IsSelected = false;
                            this.curDwarf = -1;
                            dwarfMenu.Next();
                            statbox.Next();

                            dwarfIndividualMoveAI = null;
                            return;
                        }
                    }

                    //pick up treasure
                    if (map.playableHexes[playerData.dwarves[curDwarf].MapIndex].TreasureIndex != -1)
                    {
                        int tpIndex = map.playableHexes[playerData.dwarves[curDwarf].MapIndex].TreasureIndex;
                        // The pile index is checked against treasurePiles before it is used.
                        if (tpIndex < treasurePiles.Count)
                        {
                            // Treasure is taken until the dwarf is full or the pile reports NONE.
                            // If the dwarf fills up exactly as the pile runs out, the loop stops
                            // without seeing NONE, and the empty pile stays until a later pickup.
                            while (playerData.dwarves[curDwarf].Treasures.Count < playerData.dwarves[curDwarf].Capacity)
                            {
                                TreasureType removed = treasurePiles[tpIndex].RemoveTreasure();
                                if (removed == TreasureType.NONE)
                                {
                                    // Removing the pile shifts every later pile down one place, so
                                    // hex indices above it are lowered. For example, a hex that
                                    // pointed at pile 2 points at pile 1 after pile 1 is removed.
                                    this.treasurePiles.RemoveAt(tpIndex);
                                    map.playableHexes[playerData.dwarves[curDwarf].MapIndex].TreasureIndex = -1;
                                    //go through all hexes and decrement the ones with treasureIndex > tpIndex
                                    for (int i = 0; i < map.playableHexes.Count; i++)
                                    {
                                        if (map.playableHexes[i].TreasureIndex != -1 && map.playableHexes[i].TreasureIndex > tpIndex)
                                            map.playableHexes[i].TreasureIndex -= 1;
                                    }
                                    break;
                                }
                                else
                                    playerData.dwarves[curDwarf].AddTreasure(removed);
                            }
                        }
                    }

                    //handle the hex functions for GRAVEYARD (i.e. Bazaar objects), FOUNTAINS, and
                    //MIRRORS (Bank objects)
                    int dwMapIndex = playerData.dwarves[curDwarf].MapIndex;
                    // Every tile on the dwarf's hex is checked, and any one of them can set these
                    // flags.
                    bool hasBazaar = false;
                    bool hasFountain = false;
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        if (tiles[i].Index == dwMapIndex)
                        {
                            if (tiles[i].HasBazaar)
                                hasBazaar = true;
                            if (tiles[i].HasFountain)
                                hasFountain = true;
                        }
                    }

                    if (hasBazaar)
                    {
                        for (int i = 0; i < bazaars.Count; i++)
                        {
                            if (bazaars[i].PlayHexIndex == dwMapIndex)
                            {
                                // Only the first bazaar on this hex is woken.
                                bazaars[i].Awaken(game.GraphicsDevice);
                                break;
                            }
                        }
                    }

                    if (hasFountain)
                    {
                        for (int i = 0; i < fountains.Count; i++)
                        {
                            if (fountains[i].PlayHexIndex == dwMapIndex)
                            {
                                // Only the first fountain on this hex is made active.
                                fountains[i].SetToActive(game.GraphicsDevice);
                                break;
                            }
                        }
                    }
                }

                // The cleanup below runs for every finished move except the mimic case, which did
                // its own.
                nametags.Clear();
                // IsOnMine is recomputed from the dwarf's final hex, since the move may have left
                // or reached a mine.
                playerData.dwarves[curDwarf].IsOnMine = (map.playableHexes[playerData.dwarves[curDwarf].MapIndex].AvailableTreasure != null);
                playerData.dwarves[curDwarf].SetUpForEndedMove();
                movedDwarves[curDwarf - (5 * playerData.CurrentPlayer)] = true;

                playerData.dwarves[curDwarf].IsSelected = false;
                this.curDwarf = -1;
                dwarfMenu.Next();
                statbox.Next();

                // The AI object is cleared so the next dwarf gets a new one on the next call.
                dwarfIndividualMoveAI = null;
            }
        }
    }
}
