/*
 * Builds and runs the board side of a local match: laying out the hex board, working out how deep
 * the current player's connected rooms reach, opening and resolving combats, managing dropped
 * treasure piles and relics, and placing warning axes on contested paths. InitRooms must run
 * first, because it fills tiles and the building lists the other methods read through
 * map.playableHexes. TestForCombat and TestForMonsterCombat add fights to the combats list, and
 * UpdateRunningCombat resolves them one at a time from its front. Treasure piles are found through
 * each hex's TreasureIndex, so every removal from treasurePiles shifts the larger indices down to
 * keep those links valid. Relics are found through a hex's relicIndices and a dwarf's RelicIndex.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using static DelveDeeper.Utilities.Sound;
using DelveDeeper.Utilities;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// Walks every map cell and builds its scene object, then runs separate passes over the
        /// resulting room tiles for stairs, bridges and buildings.
        /// </summary>
        private void InitRooms()
        {
            // The outer loop runs over rows and the inner loop over columns, so each map call
            // receives (column, row). Random.Next(2, 7) passes a value from 2 to 6 inclusive.
            for (int i = 0; i < map.Length; i++)
            {
                for (int j = 0; j < map.Width; j++)
                {
                    Tile newTile = map.InitRooms(j, i,
                        game.randomClass.Next(2, 7));
                    // Each cell becomes a room tile, a border hex or a blank hex, checked in that
                    // order. A cell for which all three map calls return null gets no object.
                    if (newTile != null)
                    {
                        newTile.Load(game.GraphicsDevice);
                        Vector3 overridePos = newTile.Center;
                        // The height is set after Load and only Y is replaced, so every room tile
                        // sits on the same plane at -0.8 whatever Y its Center had before.
                        overridePos.Y = -.8f;
                        newTile.Center = overridePos;
                        tiles.Add(newTile);
                    }
                    else
                    {
                        OuterHex newOuterHex = map.InitBorder(j, i);
                        if (newOuterHex != null)
                        {
                            newOuterHex.Load(game.GraphicsDevice);
                            outerHexes.Add(newOuterHex);
                        }
                        else
                        {
                            BlankHex newBlankHex = map.InitBlankHexes(j, i);

                            if (newBlankHex != null)
                            {
                                newBlankHex.Load(game.GraphicsDevice);
                                blankHexes.Add(newBlankHex);
                            }
                        }
                    }
                }
            }

            // Stairs are set for all tiles before any tile copies its value, so a change a later
            // SetStairsByHex call makes to an earlier hex is still picked up.
            for (int i = 0; i < tiles.Count; i++)
            {
                map.SetStairsByHex(tiles[i].Index);
            }

            for (int i = 0; i < tiles.Count; i++)
            {
                // Copies the stairs value from the playable hex that shares the tile's Index.
                tiles[i].Stairs = map.playableHexes[tiles[i].Index].Stairs;
            }

            // AddBridgeByTileId takes a position in tiles, not a hex index, so this loop passes i.
            for (int i = 0; i < tiles.Count; i++)
            {
                AddBridgeByTileId(i);
            }

            for (int i = 0; i < tiles.Count; i++)
            {
                // The else-if chain gives a tile at most one building, preferring bazaar, then
                // bank, then fountain. The matching flag is copied onto the playable hex so code
                // that reads map.playableHexes sees the same building.
                if (tiles[i].HasBazaar)
                {
                    Bazaar newBazaar = new Bazaar(tiles[i].Index,
                        tiles[i].Center, tiles[i].Depth);
                    newBazaar.Load(game.GraphicsDevice, game.Content);
                    bazaars.Add(newBazaar);
                    map.playableHexes[tiles[i].Index].HasBazaar = true;
                }
                else if (tiles[i].HasBank)
                {
                    Bank newBank = new Bank(tiles[i].Index,
                        tiles[i].Center, tiles[i].Depth);
                    newBank.Load(game.GraphicsDevice, game.Content);
                    banks.Add(newBank);
                    map.playableHexes[tiles[i].Index].HasBank = true;
                }
                else if (tiles[i].HasFountain)
                {
                    Fairy fairy = new Fairy(tiles[i].Index,
                        tiles[i].Center, tiles[i].Depth);
                    fairy.Load(game.GraphicsDevice, game.Content);
                    fountains.Add(fairy);
                    map.playableHexes[tiles[i].Index].HasFountain = true;
                }
            }
        }

        /// <summary>
        /// Sets currentDepth to the smallest Row among the room tiles connected to the current
        /// player's mine. If no playable hex has a mineOwner equal to that player's colour,
        /// currentDepth keeps its old value.
        /// </summary>
        private void UpdateCurrentDepth()
        {
            int startingHexIndex = -1;

            for (int i = 0; i < map.playableHexes.Count; i++)
            {
                if (map.playableHexes[i].mineOwner ==
                    playerData.players[playerData.CurrentPlayer].PlayerColor)
                {
                    startingHexIndex = i;
                    break;
                }
            }

            if (startingHexIndex != -1)
            {
                // Breadth-first flood fill. The list grows while the loop walks it, and the loop
                // re-reads Count on every pass, so newly added hexes are expanded in turn.
                List<int> connectedHexIndices = new List<int>();
                connectedHexIndices.Add(startingHexIndex);

                for (int i = 0; i < connectedHexIndices.Count; i++)
                {
                    // The same step is repeated for all six neighbour directions. A neighbour
                    // counts only if it is not -1 and some room tile has that Index; border and
                    // blank cells are never entered. It is added only once, and the tile scan
                    // stops early when the neighbour is already in the list.
                    int neighbor = map.playableHexes[connectedHexIndices[i]].UR_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    neighbor = map.playableHexes[connectedHexIndices[i]].R_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    neighbor = map.playableHexes[connectedHexIndices[i]].LR_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    neighbor = map.playableHexes[connectedHexIndices[i]].LL_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    neighbor = map.playableHexes[connectedHexIndices[i]].L_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    neighbor = map.playableHexes[connectedHexIndices[i]].UL_index;
                    if (neighbor != -1)
                    {
                        for (int j = 0; j < tiles.Count; j++)
                        {
                            if (tiles[j].Index == neighbor)
                            {
                                if (!connectedHexIndices.Contains(neighbor))
                                {
                                    connectedHexIndices.Add(neighbor);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Starts at 99 and keeps the lowest Row found. For example, connected rows 4, 3
                // and 5 give currentDepth 3.
                int depth = 99;

                for (int i = 0; i < connectedHexIndices.Count; i++)
                {
                    if (map.playableHexes[connectedHexIndices[i]].Row < depth)
                    {
                        depth = map.playableHexes[connectedHexIndices[i]].Row;
                    }
                }

                currentDepth = depth;
            }
        }

        /// <summary>
        /// Adds a dwarf as an attacker to the combat already on the target hex, or opens a new
        /// dwarf-against-dwarf combat there. Several dwarves moving into one hex therefore share a
        /// single combat.
        /// </summary>
        private void TestForCombat(Dwarf testDwarf, int testIndex,
            int testAttackerIndex, Openings direction)
        {
            bool foundMatchingCombat = false;

            for (int i = 0; i < combats.Count; i++)
            {
                // A combat is matched to the hex by comparing its Location (X, Y) with the hex's
                // Row and Column, not by hex index.
                if (combats[i].Location.X == map.playableHexes[testIndex].Row &&
                    combats[i].Location.Y == map.playableHexes[testIndex].Column)
                {
                    combats[i].AddAttacker(testDwarf, testAttackerIndex, direction);
                    foundMatchingCombat = true;

                    break;
                }
            }

            if (!foundMatchingCombat)
            {
                // The tutorial popup appears only when a new combat is opened, not when an
                // attacker joins one already running.
                if (game.options.TutorialMode)
                {
                    PopUpWindow newPopup = tutorial.GetMessage
                        (Tutorial.PopUpTriggers.ENTERING_FIRST_COMBAT, game);

                    if (newPopup != null)
                    {
                        popUpWindows.Add(newPopup);
                    }
                }

                // The fudge factor is taken from the attacking dwarf's owner and the current owner
                // of the hex, who becomes the defender.
                int fudgeFactor =
                    playerData.GetFudgeFactor(testDwarf.Owner,
                    map.playableHexes[testIndex].Owner);

                Combat.Combat newCombat = new Combat.Combat(
                    map.playableHexes[testIndex].Owner,
                    testDwarf.Owner, map.playableHexes[testIndex],
                    testIndex, fudgeFactor);
                newCombat.Init(game.Content);
                newCombat.AddAttacker(testDwarf, testAttackerIndex, direction);
                // The whole dwarf list is passed, not only the defenders, so choosing the
                // defenders is left to the combat.
                newCombat.AddDefenceDwarves(playerData.dwarves);

                combats.Add(newCombat);
            }
        }

        /// <summary>
        /// Same join-or-create flow as TestForCombat, but the new combat is built against monsters.
        /// It is weighted by how far behind the attacking owner is and gets its defenders from the
        /// monster list.
        /// </summary>
        private void TestForMonsterCombat(Dwarf testDwarf, int testIndex,
            int testAttackerIndex, Openings direction)
        {
            bool foundMatchingCombat = false;

            for (int i = 0; i < combats.Count; i++)
            {
                if (combats[i].Location.X == map.playableHexes[testIndex].Row &&
                    combats[i].Location.Y == map.playableHexes[testIndex].Column)
                {
                    combats[i].AddAttacker(testDwarf, testAttackerIndex, direction);
                    foundMatchingCombat = true;

                    break;
                }
            }

            if (!foundMatchingCombat)
            {
                if (game.options.TutorialMode)
                {
                    PopUpWindow newPopup = tutorial.GetMessage
                        (Tutorial.PopUpTriggers.ENTERING_FIRST_COMBAT, game);

                    if (newPopup != null)
                    {
                        popUpWindows.Add(newPopup);
                    }
                }

                Combat.Combat newCombat = new Combat.Combat(testDwarf.Owner,
                    map.playableHexes[testIndex], 
                    playerData.GetHowFarBehind(testDwarf.Owner));
                newCombat.Init(game.Content);
                newCombat.AddAttacker(testDwarf, testAttackerIndex, direction);
                newCombat.AddDefenceMonsters(monsterManager.monsters);

                combats.Add(newCombat);
            }
        }

        /// <summary>
        /// Copies the combat's working copies of dwarves and monsters back into playerData.dwarves
        /// and monsterManager.monsters by index. Every combat in the list is written back, not only
        /// the one that just finished.
        /// </summary>
        private void UpdateFromConflict()
        {
            for (int i = 0; i < combats.Count; i++)
            {
                // Attacker and defender indices point into different lists depending on the combat
                // type. In MOB_V_DWARF the attackers are monsters, and in DWARF_V_MOB the
                // defenders are monsters. Any other type writes nothing back.
                if (combats[i].CombatType == Combat.CombatType.DWARF_V_DWARF)
                {
                    foreach (int j in combats[i].attackerIndices)
                    {
                        playerData.dwarves[j] =
                            combats[i].GetUpdatedDwarf(j);
                    }

                    foreach (int j in combats[i].defenceIndices)
                    {
                        playerData.dwarves[j] =
                            combats[i].GetUpdatedDwarf(j);
                    }
                }
                else if (combats[i].CombatType == Combat.CombatType.MOB_V_DWARF)
                {
                    foreach (int j in combats[i].attackerIndices)
                    {
                        monsterManager.monsters[j] =
                            combats[i].GetUpdatedMonster(j);
                    }

                    foreach (int j in combats[i].defenceIndices)
                    {
                        playerData.dwarves[j] =
                            combats[i].GetUpdatedDwarf(j);
                    }
                }
                else if (combats[i].CombatType == Combat.CombatType.DWARF_V_MOB)
                {
                    foreach (int j in combats[i].attackerIndices)
                    {
                        playerData.dwarves[j] =
                            combats[i].GetUpdatedDwarf(j);
                    }

                    foreach (int j in combats[i].defenceIndices)
                    {
                        monsterManager.monsters[j] =
                            combats[i].GetUpdatedMonster(j);
                    }
                }
            }
        }

        /// <summary>
        /// Advances only the combat at the front of the list, so the caller must make sure combats
        /// is not empty.
        /// </summary>
        private void UpdateRunningCombat()
        {
            // Dropped treasure goes into the pile already on the combat's hex if there is one.
            // Otherwise a new pile is created there first.
            if (combats[0].GetFallenTreasuresCount() > 0)
            {
                int hexId = combats[0].PlayHexIndex;
                bool foundExistingTreasurePile = false;

                for (int i = 0; i < treasurePiles.Count; i++)
                {
                    if (treasurePiles[i].MapIndex == hexId)
                    {
                        TreasureType t = combats[0].GetFallenTreasures();
                        // GetFallenTreasures is called until it returns NONE, which drains every
                        // dropped treasure in one pass.
                        while (t != TreasureType.NONE)
                        {
                            treasurePiles[i].AddTreasure(t);
                            t = combats[0].GetFallenTreasures();
                        }

                        foundExistingTreasurePile = true;

                        break;
                    }
                }

                if (!foundExistingTreasurePile)
                {
                    TreasurePile newPile = new TreasurePile(
                        combats[0].PeekFallenTreasures(),
                        combats[0].playHex.Center, combats[0].PlayHexIndex);
                    newPile.Load(game.GraphicsDevice);
                    treasurePiles.Add(newPile);
                    // The new pile was just appended, so its index is Count - 1, and the hex
                    // stores that value as its link to the pile.
                    map.playableHexes[combats[0].PlayHexIndex].TreasureIndex =
                        treasurePiles.Count - 1;

                    TreasureType t = combats[0].GetFallenTreasures();
                    while (t != TreasureType.NONE)
                    {
                        treasurePiles[treasurePiles.Count - 1].
                            AddTreasure(t);
                        t = combats[0].GetFallenTreasures();
                    }
                }
            }

            // Dequeues only while Peek is not -1. The queue is drained until it is empty, so
            // every fallen relic is placed in this pass.
            if (combats[0].fallenRelics.Count > 0)
            {
                while (combats[0].fallenRelics.Count > 0)
                {
                    if (combats[0].fallenRelics.Peek() != -1)
                    {
                        relics[combats[0].fallenRelics.Peek()].IsCarried = false;
                        relics[combats[0].fallenRelics.Peek()].MapIndex =
                            combats[0].PlayHexIndex;
                        map.playableHexes[combats[0].PlayHexIndex].
                            relicIndices.Add(combats[0].fallenRelics.Dequeue());
                    }
                    else
                    {
                        combats[0].fallenRelics.Dequeue();
                    }
                }

                // Relics are laid out once, after every dropped relic is on the hex, so the
                // spacing accounts for all of them.
                ArrangeRelicsOnPlayHex(combats[0].PlayHexIndex);
            }

            // When the fight ends, the hex goes to the winner, and both sides are moved off or
            // onto it. The hex itself is then replaced with the combat's own copy.
            if (combats[0].IsFinished)
            {
                map.playableHexes[combats[0].PlayHexIndex].Owner
                    = combats[0].GetWinnerColor();
                combats[0].RepositionWinners(
                    monsterManager.monsters, game.randomClass, playerData);
                combats[0].RepositionLosers(playerData);
                map.playableHexes[combats[0].PlayHexIndex] =
                    combats[0].GetPlayHex();
                // This runs before Reset and RemoveAt(0), so the finished combat is still in the
                // list it walks and its units are written back.
                UpdateFromConflict();
                combats[0].Reset();
                combats.RemoveAt(0);

                // If more combats are queued, the next one becomes the resolving combat and the
                // camera moves to its hex while keeping its height. Once the queue is empty, dead
                // monsters are removed and the end-of-turn phase starts; fights of the monster turn
                // (no current player) go back to the enemy move, which hands over to the next turn.
                if (combats.Count > 0)
                {
                    battleOverlay.updated = false;
                    combats[0].IsResolving = true;
                    Vector3 hexCenter = combats[0].playHex.Center;
                    camera.Position = new Vector3(hexCenter.X, camera.Position.Y,
                        hexCenter.Z);
                    battleOverlay.CombatUpdate(combats[0]);
                }
                else
                {
                    battleOverlay.isFadingOut = true;
                    combats.Clear();
                    monsterManager.RemoveDeadMonsters(map.playableHexes,
                        combats, playerData.dwarves, game);
                    monsterManager.SetToIdle(game.randomClass);

                    if (playerData.CurrentPlayer == -1) inputMode = InputMode.ENEMYMOVE;
                    else TransitionToEOTMaintenence();
                }
            }
        }

        /// <summary>
        /// Updates every treasure pile and removes any that report IsEmpty, keeping each hex's
        /// TreasureIndex consistent with the shrinking list.
        /// </summary>
        private void UpdateTreasurePiles(GraphicsDevice device,
            Matrix curView, Matrix curProj)
        {
            if (treasurePiles.Count > 0)
            {
                // Only the first pile receives UpdateAmbient on each call.
                treasurePiles[0].UpdateAmbient();
            }
            for (int i = 0; i < treasurePiles.Count; i++)
            {
                treasurePiles[i].Update(device);

                // For example, with piles [A, B, C] and B empty at i = 1: a hex pointing at 1
                // becomes -1, a hex pointing at 2 becomes 1, and B is removed. The -1 check stops
                // a just-cleared link from being decremented again.
                if (treasurePiles[i].IsEmpty)
                {
                    for (int j = 0; j < map.playableHexes.Count; j++)
                    {
                        if (map.playableHexes[j].TreasureIndex == i)
                        {
                            map.playableHexes[j].TreasureIndex = -1;
                        }
                        if (map.playableHexes[j].TreasureIndex != -1 &&
                            map.playableHexes[j].TreasureIndex >
                            i)
                        {
                            map.playableHexes[j].TreasureIndex -= 1;
                        }
                    }
                    treasurePiles.RemoveAt(i);
                    // Stepping back keeps the pile that moved into slot i from being skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Moves treasure from a pile on testHex to the selected dwarf until the dwarf is full or
        /// the pile runs out. Each item played a sound and starts a sparkle flying toward that
        /// dwarf's status box.
        /// </summary>
        private void LootTreasurePile(int treasureIndex, int testHex)
        {
            if (game.options.TutorialMode)
            {
                PopUpWindow newPopup = tutorial.GetMessage
                            (Tutorial.PopUpTriggers.PICK_UP_TREASUREPILE,
                            game);

                if (newPopup != null)
                {
                    popUpWindows.Add(newPopup);
                }
            }

            // A dwarf that is already full takes nothing, but the tutorial popup above is still
            // shown.
            while (playerData.dwarves[curDwarf].Treasures.Count <
                playerData.dwarves[curDwarf].Capacity)
            {
                TreasureType t =
                    treasurePiles[treasureIndex].RemoveTreasure();
                // When the pile is exhausted it is removed here and the larger TreasureIndex links
                // are shifted down. If the dwarf fills up on the last item, the loop ends before
                // NONE is returned and the pile stays for UpdateTreasurePiles to drop.
                if (t == TreasureType.NONE)
                {
                    treasurePiles.RemoveAt(treasureIndex);
                    map.playableHexes[testHex].TreasureIndex = -1;
                    for (int i = 0; i < map.playableHexes.Count; i++)
                    {
                        if (map.playableHexes[i].TreasureIndex != -1 &&
                            map.playableHexes[i].TreasureIndex >
                            treasureIndex)
                        {
                            map.playableHexes[i].TreasureIndex -= 1;
                        }
                    }
                    break;
                }

                Vector2 offset = Vector2.Zero;
                Vector2 viewCenter = new Vector2(game.Viewport.Width * 0.5f,
                    game.Viewport.Height * 0.5f);
                // Each player owns a block of five dwarf slots, so this converts curDwarf to a
                // slot from 0 to 4 within the current player's block.
                int selectedDwarf = curDwarf - 5 * playerData.CurrentPlayer;
                // The offset is 0.04 of the distance from the screen centre to a point 90 pixels
                // right of that slot's status box and 30 pixels below the viewport. For a 1280x720
                // viewport with bounds X = 100, that gives ((190 - 640) * 0.04, (750 - 360) *
                // 0.04) = (-18, 15.6). A slot outside 0 to 4 leaves the offset at zero.
                switch (selectedDwarf)
                {
                    case 0:
                        offset = new Vector2((statbox.bounds[0].X + 90 -
                            viewCenter.X) * 0.04f,
                            (game.Viewport.Height + 30 -
                            viewCenter.Y) * 0.04f);
                        break;
                    case 1:
                        offset = new Vector2((statbox.bounds[1].X + 90 -
                            viewCenter.X) * 0.04f,
                            (game.Viewport.Height + 30 -
                            viewCenter.Y) * 0.04f);
                        break;
                    case 2:
                        offset = new Vector2((statbox.bounds[2].X + 90 -
                            viewCenter.X) * 0.04f,
                            (game.Viewport.Height + 30 -
                            viewCenter.Y) * 0.04f);
                        break;
                    case 3:
                        offset = new Vector2((statbox.bounds[3].X + 90 -
                            viewCenter.X) * 0.04f,
                            (game.Viewport.Height + 30 -
                            viewCenter.Y) * 0.04f);
                        break;
                    case 4:
                        offset = new Vector2((statbox.bounds[4].X + 90 -
                            viewCenter.X) * 0.04f,
                            (game.Viewport.Height + 30 -
                            viewCenter.Y) * 0.04f);
                        break;
                }

                switch (t)
                {
                    case TreasureType.GOLD:
                        Event.ScoreGold.Play();
                        GoldScoreSparkleGenerator newGoldSparkle = new GoldScoreSparkleGenerator(viewCenter,
                            offset, selectedDwarf == statbox.CursorLoc);
                        goldScoreSparkleGenerators.Add(newGoldSparkle);
                        break;
                    case TreasureType.GEM:
                        GemScoreSparkleGenerator newGemSparkle = new GemScoreSparkleGenerator(viewCenter,
                            offset, selectedDwarf == statbox.CursorLoc);
                        gemScoreSparkleGenerators.Add(newGemSparkle);
                        Event.ScoreGem.Play();
                        break;
                    case TreasureType.MITHRIL:
                        MithrilScoreSparkleGenerator newMithrilSparkle = new MithrilScoreSparkleGenerator(viewCenter,
                            offset, selectedDwarf == statbox.CursorLoc);
                        mithrilScoreSparkleGenerators.Add(newMithrilSparkle);
                        Event.ScoreMithril.Play();
                        break;
                }
                // Any type other than the three listed still reaches AddTreasure; it just gets no
                // sound or sparkle.
                playerData.dwarves[curDwarf].AddTreasure(t);
            }
        }

        /// <summary>
        /// Lets the selected dwarf pick up a relic, but only if it carries none already; otherwise
        /// nothing happens. A real chest moves to the dwarf, while a mimic spawns a monster and
        /// forces a fight on the hex.
        /// </summary>
        private void LootRelic(int relicIndex, int mapIndex)
        {
            if (playerData.dwarves[curDwarf].RelicIndex == -1)
            {
                if (!relics[relicIndex].IsMimic)
                {
                    // The chest type is read from the relic's texture X coordinate cast to int. A
                    // value matching no ChestType plays no sound.
                    switch ((int)relics[relicIndex].TextureLocX)
                    {
                        case (int)Relic.ChestType.CHEAP:
                            DwarfMove.DustyGet.Play();
                            break;
                        case (int)Relic.ChestType.NORMAL:
                            DwarfMove.NormalGet.Play();
                            break;
                        case (int)Relic.ChestType.EXOTIC:
                            DwarfMove.EpicGet.Play();
                            break;
                    }

                    map.playableHexes[mapIndex].relicIndices.Remove(relicIndex);
                    playerData.dwarves[curDwarf].RelicIndex = relicIndex;
                    relics[relicIndex].IsCarried = true;

                    if (game.options.TutorialMode)
                    {
                        PopUpWindow newPopup = tutorial.GetMessage
                            (Tutorial.PopUpTriggers.PICK_UP_RELIC, game);

                        if (newPopup != null)
                        {
                            popUpWindows.Add(newPopup);
                        }
                    }
                }
                else
                {
                    // Mimic branch: a mimic monster is placed on the hex and the relic leaves the
                    // hex's list. The dwarf is then settled on the hex as if its move had
                    // finished.
                    monsterManager.AddSpecificMonsterToHex(
                        MonsterType.MIMIC, game.GraphicsDevice,
                        game.Content, map.playableHexes[mapIndex], mapIndex,
                        game.randomClass, game.options.MonsterSaturation);

                    map.playableHexes[mapIndex].relicIndices.Remove(relicIndex);
                    relics[relicIndex].IsCarried = true;
                    global::DelveDeeper.Utilities.Sound.Combat.Awaken.Mimic.Play();

                    map.playableHexes[mapIndex].Dwarves.Add(curDwarf);

                    playerData.dwarves[curDwarf].IsSelected = false;
                    playerData.dwarves[curDwarf].MapIndex = mapIndex;
                    // IsOnMine is true when the hex has any AvailableTreasure object.
                    playerData.dwarves[curDwarf].IsOnMine = 
                        (map.playableHexes[mapIndex].AvailableTreasure != null);

                    // The hex is handed to the monsters, so the dwarves standing on it become
                    // attackers in the fights opened below.
                    map.playableHexes[mapIndex].Owner = PlayerColor.MONSTER;

                    if (playerData.dwarves[curDwarf].PreviousIndex != -1)
                    {
                        map.playableHexes[playerData.dwarves[curDwarf].
                            PreviousIndex].ResetIfEmpty();
                    }

                    // The selection ends here; the loop below works from the hex's dwarf list,
                    // which includes this dwarf since it was added above.
                    curDwarf = -1;
                    for (int i = 0; i < nametags.Count; i++)
                    {
                        nametags[i].IsShrinking = true;
                        nametags[i].IsAnimating = true;
                    }

                    for (int i = 0; i < map.playableHexes[mapIndex].Dwarves.
                        Count; i++)
                    {
                        int testDwarf = map.playableHexes[mapIndex].Dwarves[i];
                        // Converts a global dwarf index into the current player's slot from 0 to
                        // 4, the index movedDwarves uses.
                        int dwarfTranslation = testDwarf - playerData.
                            CurrentPlayer * 5;
                        TestForMonsterCombat(playerData.dwarves[testDwarf],
                            mapIndex, testDwarf, Openings.NONE);
                        movedDwarves[dwarfTranslation] = true;
                    }

                    // After the forced fights, play passes on if every dwarf of the current player
                    // has moved; otherwise the player goes on moving the rest.
                    if (AllDwarvesMoved())
                    {
                        NextPlayerOrCombat();
                    }
                    else
                    {
                        TransitionToDWARF_TEAMMOVE(true);
                    }
                }
            }
        }

        /// <summary>
        /// Spreads the relics on a hex along X around its centre at height 0.2, leaving the centre
        /// free when a treasure pile shares the hex.
        /// </summary>
        private void ArrangeRelicsOnPlayHex(int playHexId)
        {
            // Any treasure pile on this hex sets hasOtherLoot. With no relics the check never
            // runs, but then there is nothing to place either.
            bool hasOtherLoot = false;
            int relicCount = map.playableHexes[
                playHexId].relicIndices.Count;
            for (int i = 0; i < relicCount; i++)
            {
                for (int j = 0; j < treasurePiles.Count; j++)
                {
                    if (treasurePiles[j].MapIndex == playHexId)
                    {
                        hasOtherLoot = true;
                        break;
                    }
                }
            }

            if (!hasOtherLoot)
            {
                // Without a pile, the X offsets run 0, +50, -50, +100, -100, and so on, so the
                // first relic sits on the centre.
                int dir = 1;
                float offset = 0;
                for (int i = 0; i < relicCount; i++)
                {
                    relics[map.playableHexes[playHexId].relicIndices[i]].Origin
                        = new Vector3(map.playableHexes[playHexId].Center.X
                        + offset * dir, 0.2f,
                        map.playableHexes[playHexId].Center.Z);
                    if (i % 2 == 1)
                    {
                        dir = -1;
                    }
                    else
                    {
                        dir = 1;
                        offset += 50;
                    }
                }
            }
            else
            {
                // With a pile present, the X offsets run +50, -50, +100, -100, and so on, so no
                // relic covers the centre.
                int dir = 1;
                float offset = 50;
                for (int i = 0; i < relicCount; i++)
                {
                    relics[map.playableHexes[playHexId].relicIndices[i]].Origin
                        = new Vector3(map.playableHexes[playHexId].Center.X
                        + offset * dir, 0.2f,
                        map.playableHexes[playHexId].Center.Z);
                    if (i % 2 == 1)
                    {
                        dir = 1;
                        offset += 50;
                    }
                    else
                    {
                        dir = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the tile at position testId in tiles as having a bridge, based on its tileset type
        /// and its X/Y location inside that tileset. It only ever sets HasBridge to true, and
        /// tileset types not listed are left as they were.
        /// </summary>
        private void AddBridgeByTileId(int testId)
        {
            TilesetType testType = tiles[testId].TilesetType;
            int testY = tiles[testId].TileLocY;
            int testX = tiles[testId].TileLocX;

            bool testResult = false;

            switch (testType)
            {
                case TilesetType.CROOK:
                   // Because && binds tighter than ||, this reads (X == 1 and Y == 2) or X == 2.
                   // So CROOK at (1, 0) gets no bridge, while (2, 0) does.
                   if (testX == 1 && testY == 2 || testX == 2)
                   {
                       testResult = true;
                   }
                   break;
                case TilesetType.CROSS:
                   testResult = true;
                   break;
                case TilesetType.FORK:
                   testResult = true;
                   break;
                case TilesetType.JOG:
                   if (testX == 2)
                   {
                       testResult = true;
                   }
                   break;
                case TilesetType.JOINT_LEFT:
                   // Every location except (1, 0) gets a bridge; the same rule is used for
                   // JOINT_RIGHT and MANIFOLD.
                   if (testX != 1 || testY != 0)
                   {
                       testResult = true;
                   }
                   break;
                case TilesetType.JOINT_RIGHT:
                   if (testX != 1 || testY != 0)
                   {
                       testResult = true;
                   }
                   break;
                case TilesetType.MANIFOLD:
                   if (testX != 1 || testY != 0)
                   {
                       testResult = true;
                   }
                   break;
                case TilesetType.SPLIT:
                   testResult = true;
                   break;
                case TilesetType.STRAIGHT:
                   // STRAIGHT tiles get a bridge on every row of the tileset except the first.
                   if (testY > 0)
                   {
                       testResult = true;
                   }
                   break;
            }

            if (testResult)
            {
                tiles[testId].HasBridge = true;
            }
        }

        /// <summary>
        /// Returns true only when X and Z both lie inside [minX, maxX] and [minZ, maxZ], bounds
        /// included. Y is not checked.
        /// </summary>
        private bool TestForViewBounds(Vector3 curPos)
        {
            if (curPos.X < minX)
                return false;
            if (curPos.X > maxX)
                return false;
            if (curPos.Z < minZ)
                return false;
            if (curPos.Z > maxZ)
                return false;

            return true;
        }

        /// <summary>
        /// Adds a warning axe on every open path that leads from a hex owned by another side,
        /// monsters included, into an unowned hex that opens back toward it. Axes build up in
        /// warningAxes, so ClearWarningAxes should run before this is called again, or markers will
        /// be doubled.
        /// </summary>
        private void SpawnWarningAxes()
        {
            for (int i = 0; i < map.playableHexes.Count; i++)
            {
                // currentPlayer is compared against PlayerColor here, so it holds the current
                // player's colour, not their index.
                if (map.playableHexes[i].Owner != currentPlayer &&
                    map.playableHexes[i].Owner != PlayerColor.NONE)
                {
                    Openings openings = map.playableHexes[i].Openings;
                    Vector3 center = map.playableHexes[i].Center;

                    // The direction index is looked up first, then that hex's own index is used as
                    // the list position. A hex with an opening in a direction must therefore have
                    // a valid neighbour index stored there.
                    if ((openings & Openings.UPPERRIGHT) ==
                        Openings.UPPERRIGHT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].UR_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        // The path counts only if the neighbour has the opposite opening, has no
                        // owner and is not BLOCKED.
                        if ((neighborOpenings & Openings.LOWERLEFT) ==
                            Openings.LOWERLEFT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X + 110, 1.1f,
                                center.Z - 150));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                    if ((openings & Openings.RIGHT) == Openings.RIGHT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].R_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        if ((neighborOpenings & Openings.LEFT) ==
                            Openings.LEFT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X + CAMERABOUNDSMINY, 1.1f,
                                center.Z));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                    if ((openings & Openings.LOWERRIGHT) ==
                        Openings.LOWERRIGHT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].LR_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        if ((neighborOpenings & Openings.UPPERLEFT) ==
                            Openings.UPPERLEFT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X + 110, 1.1f,
                                center.Z + 150));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                    if ((openings & Openings.LOWERLEFT) == Openings.LOWERLEFT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].LL_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        if ((neighborOpenings & Openings.UPPERRIGHT) ==
                            Openings.UPPERRIGHT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X - 110, 1.1f,
                                center.Z + 150));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                    if ((openings & Openings.LEFT) == Openings.LEFT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].L_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        if ((neighborOpenings & Openings.RIGHT) ==
                            Openings.RIGHT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X - CAMERABOUNDSMINY,
                                1.1f, center.Z));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                    if ((openings & Openings.UPPERLEFT) == Openings.UPPERLEFT)
                    {
                        int neighborMapId = map.playableHexes[
                            map.playableHexes[i].UL_index].index;
                        Openings neighborOpenings =
                            map.playableHexes[neighborMapId].Openings;

                        if ((neighborOpenings & Openings.LOWERRIGHT) ==
                            Openings.LOWERRIGHT &&
                            map.playableHexes[neighborMapId].Owner ==
                            PlayerColor.NONE &&
                            map.playableHexes[neighborMapId].Openings !=
                            Openings.BLOCKED)
                        {
                            WarningAxe axe = new WarningAxe(
                                new Vector3(center.X - 110,
                                1.1f, center.Z - 150));
                            axe.Load(game.GraphicsDevice);
                            warningAxes.Add(axe);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every warning axe placed by SpawnWarningAxes.
        /// </summary>
        private void ClearWarningAxes()
        {
            warningAxes.Clear();
        }
    }
}
