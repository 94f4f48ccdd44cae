/*
 * Moves one dwarf along a pathfinder route, one small step per call, and settles what happens on
 * the way: picking up a targeted relic or treasure pile, springing a mimic, and starting or
 * joining a combat on a hostile hex. SetUpPath must run first; it either handles a move onto the
 * dwarf's own hex at once or runs the Pathfinder and takes the dwarf out of its hex. MoveAIDwarf
 * is then called repeatedly until it returns true. It pops path nodes, spends the dwarf's
 * MovesRemaining, and passes the animation of each hop to IncrementalMovement. The shared state
 * they all update is the dwarf's MapIndex, PreviousIndex and Origin, plus each hex's Owner and
 * Dwarves list.
 */
using System;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace DelveDeeper.GamePhases
{
    public class MouseMoveDwarfPath
    {
        /// <summary>
        /// The dwarf being moved; every method here reads or changes its map index, position,
        /// animation and ownership-related state.
        /// </summary>
        public Dwarf dwarf;
        /// <summary>
        /// World point of the hex the current hop heads to. Vector3.Zero means no hop is in
        /// progress, and MoveAIDwarf uses that to choose between starting a hop, animating one and
        /// ending the move.
        /// </summary>
        public Vector3 currentDestination;
        /// <summary>
        /// Route from the Pathfinder; its nodes and directions lists are consumed from the front
        /// together, one entry per hop. It is set to null when the move ends or a mimic interrupts
        /// it, and stays null when start and destination are the same hex.
        /// </summary>
        public Path currentPath;
        /// <summary>
        /// Direction of the running hop; IncrementalMovement compares it with == against single
        /// Openings values, while MoveAIDwarf tests it bit by bit to pick the running animation.
        /// </summary>
        public Openings currentDirection;
        public bool isMoving;
        /// <summary>
        /// Hex the path is searched from; when it equals destinationHexId, SetUpPath skips the
        /// Pathfinder entirely.
        /// </summary>
        public int startHexId;
        public int destinationHexId;
        /// <summary>
        /// Once true, MoveAIDwarf returns true at once without touching currentPath, which keeps a
        /// null path from being read after SetUpPath ends early.
        /// </summary>
        public bool isFinished;
        /// <summary>
        /// Set true by TestForCombat when the dwarf stops on a hostile hex; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool isEnteringCombat;
        /// <summary>
        /// Z change per unit of X on stairs: each stair step moves X by 2 and Z by about 3.43, so a
        /// 300-unit change in Z spans about 175 units of X.
        /// </summary>
        public const float RISE_COEFF = 1.714285f;
        // the dwarf can pick up a relic or treasure pile along the way
        public int treasurePilePickUpId = -1;
        /// <summary>
        /// Index into the relics list to collect on the way, or -1 for none; treasurePilePickUpId
        /// follows the same rule for the treasurePiles list. Each is reset to -1 as soon as its
        /// target hex is reached, so each pickup is handled at most once.
        /// </summary>
        public int relicPickUpId = -1;

        /// <summary>
        /// Only stores the endpoints; no path exists until SetUpPath runs, and the pickup targets
        /// keep -1 unless set on the public fields.
        /// </summary>
        public MouseMoveDwarfPath(Dwarf dwarf, int startHexId, int destinationHexId)
        {
            this.dwarf = dwarf;
            this.startHexId = startHexId;
            this.destinationHexId = destinationHexId;
        }

        /// <summary>
        /// When start and destination match, resolves pickups and sends the dwarf to a free slot on
        /// its hex right away, then marks the move finished. Otherwise it asks the Pathfinder for a
        /// route and, on success, takes the dwarf out of its hex's Dwarves list so that hex
        /// recomputes its owner without it. A failed search also marks the move finished, leaving
        /// currentPath null.
        /// </summary>
        public void SetUpPath(List<PlayHex> playableHexes, Map map, List<Dwarf> dwarves, List<TreasurePile> treasurePiles,
            List<Relic> relics, DelveDeeper dd, MonsterManager monsterManager, List<Combat.Combat> combats, List<PopUpWindow> popUpWindows, Tutorial tutorial, PlayersData playerData)
        {
            // Staying on the same hex: no walking, only pickups on the current hex and a
            // re-placement.
            if (this.startHexId == this.destinationHexId)
            {
                if (this.relicPickUpId != -1)
                {
                    // A relic is taken only if it lies on this hex, the dwarf carries none yet
                    // (RelicIndex -1), and the hex still lists at least one relic.
                    if (relics[this.relicPickUpId].MapIndex == dwarf.MapIndex && dwarf.RelicIndex == -1 &&
                        playableHexes[dwarf.MapIndex].relicIndices.Count > 0)
                    {
                        int relicId = this.relicPickUpId;
                        // Cleared before acting so the same relic cannot be handled again on a
                        // later call.
                        this.relicPickUpId = -1;

                        // A real relic moves from the hex's list to the dwarf and is flagged as
                        // carried.
                        if (!relics[relicId].IsMimic)
                        {
                            dwarf.RelicIndex = relicId;
                            playableHexes[dwarf.MapIndex].relicIndices.Remove(relicId);
                            relics[relicId].IsCarried = true;
                            if (dd.options.TutorialMode)
                            {
                                PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.PICK_UP_RELIC, dd);
                                if (window != null)
                                {
                                    popUpWindows.Add(window);
                                }
                            }
                        }                   
                        else
                        {
                            // A mimic becomes a monster on this hex. The relic is still removed
                            // from the hex and flagged as carried, so it leaves the map, and the
                            // dwarf's index is added to the hex's Dwarves list.
                            int mapIndex = dwarf.MapIndex;
                            monsterManager.AddSpecificMonsterToHex(MonsterType.MIMIC, dd.GraphicsDevice, dd.Content, playableHexes[mapIndex],
                                mapIndex, dd.randomClass, dd.options.MonsterSaturation);
                            playableHexes[mapIndex].relicIndices.Remove(relicId);
                            relics[relicId].IsCarried = true;
                            Utilities.Sound.Combat.Awaken.Mimic.Play();
                            playableHexes[mapIndex].Dwarves.Add(dwarf.Index);
                            dwarf.IsSelected = false;
                            dwarf.IsOnMine = playableHexes[mapIndex].AvailableTreasure != null;
                            // Making the hex monster-owned before TestForCombat is what makes that
                            // call see a hostile owner and start a monster combat with this dwarf
                            // as attacker.
                            playableHexes[mapIndex].Owner = PlayerColor.MONSTER;
                            if (dwarf.PreviousIndex != -1)
                            {
                                playableHexes[dwarf.PreviousIndex].ResetIfEmpty();
                            }
                            TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsterManager.monsters, dd, popUpWindows, tutorial, playerData);
                            // The move ends here: the path is dropped and isFinished set, so
                            // MoveAIDwarf reports completion on its next call.
                            currentPath = null;
                            this.isFinished = true;
                            return;
                        }
                    }
                }
                // The pile must sit on the dwarf's hex; the id is cleared first so the pickup runs
                // once.
                if (this.treasurePilePickUpId != -1)
                {
                    if (treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex)
                    {
                        int pileId = this.treasurePilePickUpId;
                        this.treasurePilePickUpId = -1;
                        // pick up treasure from this pile until they are full or the pile is empty
                        if (dd.options.TutorialMode)
                        {
                            PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.PICK_UP_TREASUREPILE, dd);

                            if (window != null)
                            {
                                popUpWindows.Add(window);
                            }
                        }
                        // Guards against an id past the end of the list, which shrinks whenever a
                        // pile is emptied.
                        if (pileId < treasurePiles.Count)
                        {
                            // Takes one treasure per pass until the dwarf reaches Capacity or the
                            // pile returns NONE; a pile that still holds treasure when the dwarf
                            // is full stays in the list.
                            while (dwarf.Treasures.Count < dwarf.Capacity)
                            {
                                TreasureType type = treasurePiles[pileId].RemoveTreasure();
                                if (type == TreasureType.NONE)
                                {
                                    // An emptied pile is removed, which shifts every later pile
                                    // down one index. Example: piles 0, 1 and 2 with pile 1
                                    // emptied; a hex whose TreasureIndex was 2 must become 1,
                                    // while a hex pointing at 0 keeps its value.
                                    treasurePiles.RemoveAt(pileId);
                                    playableHexes[dwarf.MapIndex].TreasureIndex = -1;
                                    // need to update all other hexes with treasure
                                    // since one was removed from the list
                                    for (int i = 0; i < playableHexes.Count; i++)
                                    {
                                        if (playableHexes[i].TreasureIndex != -1 &&
                                            playableHexes[i].TreasureIndex > pileId)
                                        {
                                            playableHexes[i].TreasureIndex -= 1;
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    dwarf.AddTreasure(type);
                                }
                            } // while
                        } // if pileId < treasurePiles.Count
                    } // if treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex
                } // if (this.treasurePilePickUpId != -1)
                // Whether or not anything was picked up, the dwarf is sent to a free slot on its
                // own hex.
                this.PlaceDwarfInHex(dwarf.MapIndex, playableHexes, dwarves);
                this.isFinished = true;
                return;
            }
            // Searches from the start hex to this exact destination hex; the dwarves, monsters and
            // piles lists go to the search along with the moving dwarf's index.
            Pathfinder pathFinder = new Pathfinder(this.startHexId, PathType.TO_SPECIFIC_HEX_ID);
            pathFinder.endHexId = this.destinationHexId;
            if (pathFinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsterManager.monsters, treasurePiles, dwarf.Index))
            {
                // move the dwarf in question
                currentPath = pathFinder.GetSuccessfulPath();
                // A HexPostition other than -1 means the dwarf holds a slot in its hex, so it is
                // removed from that hex's Dwarves list and the hex re-evaluates its owner.
                if (dwarf.HexPostition != -1)
                {
                    playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                    playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                }
            }
            else
            {
                // No route: nothing moves, and MoveAIDwarf will return true at once.
                this.isFinished = true;
            }
        }

        // return true if we are finished animateing the dwarfs path
        public bool MoveAIDwarf(List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, List<Monster> monsters,
            List<Relic> relics, List<TreasurePile> treasurePiles, MonsterManager monsterManager, DelveDeeper dd, List<PopUpWindow> popUpWindows, Tutorial tutorial, PlayersData playerData)
        {
            // Each call does one of three things, chosen by MovesRemaining and whether
            // currentDestination is Vector3.Zero: start a hop toward the next node, advance the
            // running hop by one step, or end the move on the node reached. Between calls,
            // progress lives only in currentPath, currentDestination and the dwarf itself.
            if (isFinished)
            {
                // return early in case we pick up treasure or a relic on the last remaining
                // hex in the path
                return true;
            }

            // we are beginning a move
            // move the dwarf from it's current hex to next hex in the path
            if (dwarf.MovesRemaining > 0 && currentDestination == Vector3.Zero)
            {
                // Starting a hop: the hex about to be left loses its owner if no other dwarf is
                // listed there.
                TestForEmptyHex(playableHexes[dwarf.MapIndex]);
                // The front node becomes MapIndex and is popped along with its direction. During
                // the hop that follows, MapIndex names the hex being left while currentDestination
                // is the next node's center; IncrementalMovement measures its stair legs from that
                // departure hex.
                dwarf.PreviousIndex = dwarf.MapIndex;
                dwarf.MapIndex = currentPath.nodes[0];
                currentPath.nodes.RemoveAt(0);
                currentPath.directions.RemoveAt(0);
                // entering hex, always test for combat
                if (TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, popUpWindows, tutorial, playerData))
                {
                    // A hostile hex stops the move here, before any pickup on it; the remaining
                    // moves and nodes are left as they are.
                    return true;
                }
                // this monitors whether or not the dwarf has picked up an relic
                # region PICKUPRELIC
                if (this.relicPickUpId != -1)
                {
                    // Same relic rules as in SetUpPath, checked on the hex just reached.
                    if (relics[this.relicPickUpId].MapIndex == dwarf.MapIndex && dwarf.RelicIndex == -1
                        && playableHexes[dwarf.MapIndex].relicIndices.Count > 0)
                    {
                        int relicId = this.relicPickUpId;
                        this.relicPickUpId = -1;

                        if (!relics[relicId].IsMimic)
                        {
                            dwarf.RelicIndex = relicId;
                            playableHexes[dwarf.MapIndex].relicIndices.Remove(relicId);
                            relics[relicId].IsCarried = true;
                            if (dd.options.TutorialMode)
                            {
                                PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.PICK_UP_RELIC, dd);
                                if (window != null)
                                {
                                    popUpWindows.Add(window);
                                }
                            }
                        }
                        // mimic attacks
                        else
                        {
                            // Mimic handling matches SetUpPath's, but the move ends by returning
                            // true directly rather than through isFinished.
                            int mapIndex = dwarf.MapIndex;
                            monsterManager.AddSpecificMonsterToHex(MonsterType.MIMIC, dd.GraphicsDevice, dd.Content, playableHexes[mapIndex],
                                mapIndex, dd.randomClass, dd.options.MonsterSaturation);
                            playableHexes[mapIndex].relicIndices.Remove(relicId);
                            relics[relicId].IsCarried = true;
                            Utilities.Sound.Combat.Awaken.Mimic.Play();
                            playableHexes[mapIndex].Dwarves.Add(dwarf.Index);
                            dwarf.IsSelected = false;
                            dwarf.IsOnMine = playableHexes[mapIndex].AvailableTreasure != null;
                            playableHexes[mapIndex].Owner = PlayerColor.MONSTER;
                            if (dwarf.PreviousIndex != -1)
                            {
                                playableHexes[dwarf.PreviousIndex].ResetIfEmpty();
                            }
                            TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, popUpWindows, tutorial, playerData);
                            currentPath = null;
                            return true;
                        }
                    }
                }
                # endregion
                // this monitors whether or not the dwarf has picked up a treasure pile
                # region PICKUPPILE
                if (this.treasurePilePickUpId != -1)
                {
                    // Pile pickup on the hex just reached, with the same fill-until-full and
                    // reindexing rules as in SetUpPath.
                    if (treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex)
                    {
                        int pileId = this.treasurePilePickUpId;
                        this.treasurePilePickUpId = -1;
                        // pick up treasure from this pile until they are full or the pile is empty
                        if (dd.options.TutorialMode)
                        {
                            PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.PICK_UP_TREASUREPILE, dd);

                            if (window != null)
                            {
                                popUpWindows.Add(window);
                            }
                        }
                        if (pileId < treasurePiles.Count)
                        {
                            while (dwarf.Treasures.Count < dwarf.Capacity)
                            {
                                TreasureType type = treasurePiles[pileId].RemoveTreasure();
                                if (type == TreasureType.NONE)
                                {
                                    treasurePiles.RemoveAt(pileId);
                                    playableHexes[dwarf.MapIndex].TreasureIndex = -1;
                                    // need to update all other hexes with treasure
                                    // since one was removed from the list
                                    for (int i = 0; i < playableHexes.Count; i++)
                                    {
                                        if (playableHexes[i].TreasureIndex != -1 &&
                                            playableHexes[i].TreasureIndex > pileId)
                                        {
                                            playableHexes[i].TreasureIndex -= 1;
                                        }
                                    }
                                    break;
                                }
                                else
                                {
                                    dwarf.AddTreasure(type);
                                }
                            } // while
                        } // if pileId < treasurePiles.Count
                    } // if treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex
                } // if (this.treasurePilePickUpId != -1)
                # endregion
                // The popped node was the last one, so the move ends on it and the path is
                // dropped; no further hop can start.
                if (currentPath.nodes.Count == 0)
                {
                    TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, popUpWindows, tutorial, playerData);
                    currentPath = null;
                    return true;
                }
                // Otherwise the next node's center becomes the hop target and its direction is
                // read; that node stays at the front of the list until the next hop starts or the
                // move ends.
                currentDestination = playableHexes[currentPath.nodes[0]].Center;
                currentDirection = currentPath.directions[0];
                // set the dwarf facing and the animation
                if (((currentDirection & Openings.LEFT) == Openings.LEFT) ||
                    ((currentDirection & Openings.UPPERLEFT) == Openings.UPPERLEFT) ||
                    ((currentDirection & Openings.LOWERRIGHT) == Openings.LOWERRIGHT))
                {
                    // These three directions begin by running left in IncrementalMovement
                    // (LOWERRIGHT first runs left to reach its stairs), so the starting animation
                    // matches the first leg; the other three begin by running right.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                }
                else
                // if RIGHT|UPPERRIGHT||LOWERLEFT
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                }
                // One move is spent per hop started, so MovesRemaining limits the number of hexes
                // entered, not the number of animation steps.
                dwarf.MovesRemaining--;
            }
            // we are in the middle of a move
            // continue to move from current position to next hex
            else
            {
                // we have ended a move
                if (currentDestination == Vector3.Zero)
                {
                    // Ending the move: reached when no moves remain and no hop is running. The
                    // node reached is read from the front of the path without being popped.
                    dwarf.PreviousIndex = dwarf.MapIndex;       // need to save this index to update hexs after arriving at new hex
                    dwarf.MapIndex = currentPath.nodes[0];      // save the new hex
                    // this monitors whether or not the dwarf has picked up an relic
                    # region RELIC
                    if (this.relicPickUpId != -1)
                    {
                        // Relic and pile checks repeat those above, now for the hex where the
                        // moves ran out.
                        if (relics[this.relicPickUpId].MapIndex == dwarf.MapIndex && dwarf.RelicIndex == -1
                        && playableHexes[dwarf.MapIndex].relicIndices.Count > 0)
                        {
                            int relicId = this.relicPickUpId;
                            this.relicPickUpId = -1;

                            if (!relics[relicId].IsMimic)
                            {
                                dwarf.RelicIndex = relicId;
                                playableHexes[dwarf.MapIndex].relicIndices.Remove(relicId);
                                relics[relicId].IsCarried = true;
                            }
                            else
                            {
                                int mapIndex = dwarf.MapIndex;
                                monsterManager.AddSpecificMonsterToHex(MonsterType.MIMIC, dd.GraphicsDevice, dd.Content,
                                    playableHexes[mapIndex],
                                    mapIndex, dd.randomClass, dd.options.MonsterSaturation);
                                playableHexes[mapIndex].relicIndices.Remove(relicId);
                                relics[relicId].IsCarried = true;
                                Utilities.Sound.Combat.Awaken.Mimic.Play();
                                playableHexes[mapIndex].Dwarves.Add(dwarf.Index);
                                dwarf.IsSelected = false;
                                dwarf.IsOnMine = playableHexes[mapIndex].AvailableTreasure != null;
                                playableHexes[mapIndex].Owner = PlayerColor.MONSTER;
                                if (dwarf.PreviousIndex != -1)
                                {
                                    playableHexes[dwarf.PreviousIndex].ResetIfEmpty();
                                }
                                TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, popUpWindows, tutorial, playerData);
                                currentPath = null;
                                return true;
                            }
                        }
                    }
                    # endregion
                    // this monitors whether or not the dwarf has picked up a treasure pile
                    # region PICKUPPILE
                    if (this.treasurePilePickUpId != -1)
                    {
                        if (treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex)
                        {
                            int pileId = this.treasurePilePickUpId;
                            this.treasurePilePickUpId = -1;
                            // pick up treasure from this pile until they are full or the pile is empty
                            if (pileId < treasurePiles.Count)
                            {
                                while (dwarf.Treasures.Count < dwarf.Capacity)
                                {
                                    TreasureType type = treasurePiles[pileId].RemoveTreasure();
                                    if (type == TreasureType.NONE)
                                    {
                                        treasurePiles.RemoveAt(pileId);
                                        playableHexes[dwarf.MapIndex].TreasureIndex = -1;
                                        // need to update all other hexes with treasure
                                        // since one was removed from the list
                                        for (int i = 0; i < playableHexes.Count; i++)
                                        {
                                            if (playableHexes[i].TreasureIndex != -1 &&
                                                playableHexes[i].TreasureIndex > pileId)
                                            {
                                                playableHexes[i].TreasureIndex -= 1;
                                            }
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        dwarf.AddTreasure(type);
                                    }
                                } // while
                            } // if pileId < treasurePiles.Count
                        } // if treasurePiles[this.treasurePilePickUpId].MapIndex == dwarf.MapIndex
                    } // if (this.treasurePilePickUpId != -1)
                    # endregion
                    // The stop hex is always checked for combat, and the move ends whatever the
                    // result.
                    TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, popUpWindows, tutorial, playerData);
                    return true;
                }
                else
                {
                    // A hop is in progress: advance one step; when it reports arrival, clearing
                    // currentDestination lets the next call start another hop or end the move.
                    if (IncrementalMovement(playableHexes)) // if at end of move
                    {
                        currentDestination = Vector3.Zero;
                    }
                }
            }
            // Still walking; the caller keeps calling.
            return false;
        }

        // find out if there are availabile positions for the dwarves to occupy
        // and place the dwarf
        private void PlaceDwarfInHex(int mapIndex, List<PlayHex> playableHexes, List<Dwarf> dwarves)
        {
            // occupy the new hex
            if (playableHexes[mapIndex].Owner == PlayerColor.NONE)
            {
                // A hex with no owner is claimed by the dwarf's owner; an owned hex keeps its
                // owner.
                playableHexes[mapIndex].Owner = dwarf.Owner;
            }
            dwarf.Velocity = 0;
            // One flag per slot in a hex; a dwarf with HexPostition -1 holds no slot and is
            // skipped.
            bool[] hexSpots = new bool[5];      // only supports 5 dwarves per hex
            foreach (int dwarfIndex in playableHexes[mapIndex].Dwarves)
            {
                if (dwarves[dwarfIndex].HexPostition != -1)
                {
                    hexSpots[dwarves[dwarfIndex].HexPostition] = true;
                }
            }
            // position the graphical dwarf
            int loc = 0;
            // The lowest free slot wins. If all five are taken, loc stays 0 and the dwarf shares
            // slot 0. Example: dwarves in slots 0 and 1 give loc 2.
            for (int i = 0; i < 5; i++)
            {
                if (!hexSpots[i])
                {
                    loc = i;
                    break;
                }
            }
            Vector3 destination = playableHexes[mapIndex].Center;
            // Slot offsets from the hex center in X: slot 0 at the center, 1 and 2 at -75 and +75,
            // 3 and 4 at -37.5 and +37.5. Every slot uses Y 0.5 and Z 12 past the center, the
            // floor level that IncrementalMovement tests for.
            if (loc == 0)
            {
                dwarf.HexPostition = 0;
                destination.Y = 0.5f;
                destination.Z += 12;
            }
            else if (loc == 1)
            {
                dwarf.HexPostition = 1;
                destination.X -= 75;
                destination.Y = 0.5f;
                destination.Z += 12;
            }
            else if (loc == 2)
            {
                dwarf.HexPostition = 2;
                destination.X += 75;
                destination.Y = 0.5f;
                destination.Z += 12;
            }
            else if (loc == 3)
            {
                dwarf.HexPostition = 3;
                destination.X -= 37.5f;
                destination.Y = 0.5f;
                destination.Z += 12;
            }
            else if (loc == 4)
            {
                dwarf.HexPostition = 4;
                destination.X += 37.5f;
                destination.Y = 0.5f;
                destination.Z += 12;
            }
            // Registers the dwarf in the new hex, then clears the previous hex's owner if nothing
            // else is there; dwarf.PreviousIndex must index a hex at this point.
            playableHexes[mapIndex].AddDwarf(dwarf.Index);
            TestForEmptyHex(playableHexes[dwarf.PreviousIndex]);
            // The dwarf does not jump to its slot; it is given the slot as an automove target and
            // walks there by itself.
            dwarf.IsAutomoving = true;
            dwarf.AutomoveDestination = destination;
            dwarf.AutomoveDirection = dwarf.GetCurrentHexPosition(playableHexes);
        }

        // test to see if the previous dwarf was the last
        // and update the hex position if it is empty
        private void TestForEmptyHex(PlayHex playHex)
        {
            // Entries of -1 and this dwarf's own index are ignored; any other entry means the hex
            // is still occupied and keeps its owner.
            for (int i = 0; i < playHex.Dwarves.Count; i++)
            {
                if (playHex.Dwarves[i] != -1 && playHex.Dwarves[i] != dwarf.Index)
                {
                    return;
                }
            }
            // Also reached for an empty list, so a hex with no dwarves listed always ends up owned
            // by NONE.
            playHex.Owner = PlayerColor.NONE;
        }

        // returns true if the hex has a combat that the dwarf should join
        // and needs to stop
        private bool TestForCombat(List<PlayHex> playableHexes, int mapIndex, List<Combat.Combat> combats,
            List<Dwarf> dwarves, List<Monster> monsters, DelveDeeper dd, List<PopUpWindow> popUpWindows, Tutorial tutorial, PlayersData playerData)
        {
            // the dwarf is already in a combat
            if (dwarf.IsInCombat)
            {
                // A dwarf already fighting counts as stopped, and no new combat is created.
                return true;
            }
            // only need to check when entering a hex with a different owner than the dwarf
            PlayerColor hexOwner = playableHexes[mapIndex].Owner;
            // Only a hex owned by someone else triggers combat; unowned hexes and the dwarf's own
            // side's hexes let it pass.
            if (hexOwner != PlayerColor.NONE && hexOwner != dwarf.Owner)
            {
                if (dd.options.TutorialMode)
                {
                    PopUpWindow window = tutorial.GetMessage(Tutorial.PopUpTriggers.ENTERING_FIRST_COMBAT, dd);
                    if (window != null)
                    {
                        popUpWindows.Add(window);
                    }
                }               
                // Velocity is zeroed and the idle animation is set before joining or creating a
                // combat, so the dwarf stops walking visibly on this hex.
                isEnteringCombat = true;
                dwarf.Velocity = 0;
                dwarf.SetAnimationType((int)Dwarf.AnimationType.IDLE);
                // loop through the combats to see if there is an existing one on this hex
                for (int i = 0; i < combats.Count; i++)
                {
                    // Combats are matched by position: Location.X against the hex's Row and
                    // Location.Y against its Column. Joining adds the dwarf as another attacker,
                    // so this code never creates a second combat on a hex that already has one.
                    if (combats[i].Location.X == playableHexes[mapIndex].Row && combats[i].Location.Y == playableHexes[mapIndex].Column)
                    {
                        combats[i].AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                        return true;
                    }
                }
                // didn't find one, create a new one
                if (hexOwner == PlayerColor.MONSTER)
                {
                    // Monster hex: a combat built with the value GetHowFarBehind returns for the
                    // dwarf's owner; AddDefenceMonsters receives the whole monsters list.
                    Combat.Combat tempCombat = new Combat.Combat(dwarf.Owner, playableHexes[mapIndex], 
                        playerData.GetHowFarBehind(dwarf.Owner));
                    tempCombat.Init(dd.Content);
                    tempCombat.AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                    tempCombat.AddDefenceMonsters(monsters);
                    combats.Add(tempCombat);
                }
                else
                {
                    // Another player's hex: a combat between the hex owner and the dwarf's owner,
                    // built with GetFudgeFactor for the two, with the full dwarves list passed to
                    // AddDefenceDwarves.
                    Combat.Combat tempCombat = new Combat.Combat(hexOwner, dwarf.Owner, playableHexes[mapIndex], mapIndex,
                        playerData.GetFudgeFactor(dwarf.Owner, hexOwner));
                    tempCombat.Init(dd.Content);
                    tempCombat.AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                    tempCombat.AddDefenceDwarves(dwarves);
                    combats.Add(tempCombat);
                }
                // Either way the dwarf has stopped, so the caller ends the move.
                return true;
            }
            return false;
        }

        // return: true if at end of move
        private bool IncrementalMovement(List<PlayHex> playableHexes)
        {
            // Moves the dwarf one step toward currentDestination and returns true on arrival.
            // Vector3 is a struct, so every change to this copy is written back through
            // dwarf.Origin. Straight hops move 5 units of X per call. Diagonal hops have three
            // legs chosen by origin.Z: a run along the departure floor, a 300-unit stair leg in Z,
            // and a run along the arrival floor.
            Vector3 origin = dwarf.Origin;
            if (currentDirection == Openings.RIGHT)
            {
                dwarf.SetFacing((int)Dwarf.Facing.RIGHT);
                dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                // Straight hop: 5 units per call, snapped to the target X on the step that reaches
                // or passes it, so no overshoot remains.
                origin.X += 5;
                dwarf.Velocity = 4.0f;
                dwarf.Origin = origin;
                if (origin.X >= currentDestination.X)
                {
                    origin.X = currentDestination.X;
                    dwarf.Origin = origin;
                    return true;
                }
            }
            else if (currentDirection == Openings.LEFT)
            {
                dwarf.SetFacing((int)Dwarf.Facing.LEFT);
                dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                origin.X -= 5;
                dwarf.Velocity = -4.0f;
                dwarf.Origin = origin;
                if (origin.X <= currentDestination.X)
                {
                    origin.X = currentDestination.X;
                    dwarf.Origin = origin;
                    return true;
                }
            }
            else if (currentDirection == Openings.UPPERRIGHT)
            {
                // The departure hex's center, because MapIndex still names the hex being left
                // during a hop.
                Vector3 hexCenter = playableHexes[dwarf.MapIndex].Center;
                // Exact float equality works because every leg ends by assigning Z one of these
                // exact values rather than leaving an accumulated sum.
                if (hexCenter.Z + 12 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    // Floor leg: run right until 37.5 past the center (4 * 37.5f / 4 is 37.5),
                    // then take the first stair step.
                    if (origin.X >= hexCenter.X + 4 * 37.5f / 4)
                    {
                        // The first stair step puts X at center + 42.5 and moves Z by 5 *
                        // RISE_COEFF (about 8.57), the same slope as the later stair steps. Z now
                        // matches neither floor value, so later calls take the stair branch; Y 0.1
                        // and IsOnStairs mark the dwarf as on the stairs.
                        origin.X = hexCenter.X + 4 * 37.5f / 4 + 5;
                        origin.Z -= RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                }
                else if (hexCenter.Z + 12 - 300 == origin.Z)
                {
                    // Arrival floor, 300 lower in Z: run back left to the destination center and
                    // report arrival.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5;
                    dwarf.Velocity = -4.0f;
                    dwarf.Origin = origin;
                    if (origin.X <= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        dwarf.Origin = origin;
                        return true;
                    }
                }
                else
                {
                    // Stair leg: 2 in X and 2 * RISE_COEFF in Z per call. After the first step, Z
                    // is about 8.57 below center + 12. The remaining change of about 291 therefore
                    // takes roughly 85 calls and about 170 units of X.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 2;
                    origin.Z -= RISE_COEFF * 2;
                    dwarf.Velocity = 2.0f;
                    dwarf.Origin = origin;
                    // Once Z reaches or passes the upper floor it is snapped to exactly center Z -
                    // 288, so the next call matches the arrival-floor test; Y returns to 0.5.
                    if (origin.Z <= hexCenter.Z - 300 + 12)
                    {
                        origin.Z = hexCenter.Z + 12 - 300;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.UPPERLEFT)
            {
                // Mirror of UPPERRIGHT: the floor run goes left to center - 37.5, the first step
                // lands at center - 42.5, the stairs run left, and the final run goes right to the
                // destination.
                Vector3 hexCenter = playableHexes[dwarf.MapIndex].Center;
                if (hexCenter.Z + 12 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5;
                    dwarf.Velocity = -4.0f;
                    dwarf.Origin = origin;
                    if (origin.X <= hexCenter.X - 4 * 37.5f / 4)
                    {
                        origin.X = hexCenter.X - 4 * 37.5f / 4 - 5;
                        origin.Z -= RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                }
                else if (hexCenter.Z + 12 - 300 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    if (origin.X >= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        dwarf.Origin = origin;
                        return true;
                    }
                }
                else
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 2;
                    origin.Z -= RISE_COEFF * 2;
                    dwarf.Velocity = -2.0f;
                    dwarf.Origin = origin;
                    if (origin.Z <= hexCenter.Z - 300 + 12)
                    {
                        origin.Z = hexCenter.Z + 12 - 300;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERRIGHT)
            {
                // LOWERRIGHT changes Z the other way. The floor run heads left to center - 37.5,
                // and the first stair step turns back to center - 32.5 while adding about 8.57 to
                // Z. The stairs then run right until Z reaches center + 312, and the last run goes
                // right to the destination.
                Vector3 hexCenter = playableHexes[dwarf.MapIndex].Center;
                if (hexCenter.Z + 12 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    if (origin.X <= hexCenter.X - 4 * 37.5f / 4)
                    {
                        origin.X = hexCenter.X - 4 * 37.5f / 4 + 5;
                        origin.Z += RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                }
                else if (hexCenter.Z + 12 + 300 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    if (origin.X >= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        dwarf.Origin = origin;
                        return true;
                    }
                }
                else
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 2;
                    dwarf.Velocity = 2.0f;
                    origin.Z += RISE_COEFF * 2;
                    dwarf.Origin = origin;
                    if (origin.Z >= hexCenter.Z + 300 + 12)
                    {
                        origin.Z = hexCenter.Z + 12 + 300;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERLEFT)
            {
                // LOWERLEFT mirrors LOWERRIGHT: right to center + 37.5, a first step back to
                // center + 32.5, stairs running left with Z rising to center + 312, then a left
                // run to the destination.
                Vector3 hexCenter = playableHexes[dwarf.MapIndex].Center;
                if (hexCenter.Z + 12 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    if (origin.X >= hexCenter.X + 4 * 37.5f / 4)
                    {
                        origin.X = hexCenter.X + 4 * 37.5f / 4 - 5;
                        origin.Z += RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                }
                else if (hexCenter.Z + 12 + 300 == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5;
                    dwarf.Velocity = 4.0f;
                    dwarf.Origin = origin;
                    if (origin.X <= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        dwarf.Origin = origin;
                        return true;
                    }
                }
                else
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 2;
                    dwarf.Velocity = -2.0f;
                    origin.Z += RISE_COEFF * 2;
                    dwarf.Origin = origin;
                    if (origin.Z >= hexCenter.Z + 300 + 12)
                    {
                        origin.Z = hexCenter.Z + 12 + 300;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            // Every leg other than the final arrival returns false, so the caller keeps calling.
            return false;
        }
    }
}
