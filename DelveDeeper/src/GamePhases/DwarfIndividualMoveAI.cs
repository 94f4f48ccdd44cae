/*
 * Drives one computer-controlled dwarf through a turn as a small state machine that the caller
 * steps by calling RunCurrentAction repeatedly. While no action is set, GetActionAndIncrement
 * picks the next untried goal from a priority list that depends on the dwarf's type, cargo, hit
 * points and the turns left. RunCurrentAction then asks a Pathfinder for a route to that goal and,
 * if none exists, falls back to picking again. Once a route exists, each later call goes to
 * MoveAIDwarf, which advances the dwarf hex by hex, handles combat, relic and treasure pickup on
 * each hex reached, and hands each hex-to-hex animation to IncrementalMovement. The action ends
 * with isFinished set, either after PlaceDwarfInHex has claimed the final hex and a standing slot,
 * or after TestForCombat has put the dwarf into a fight.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;

namespace DelveDeeper.GamePhases {
    /// <summary>
    /// One instance holds one dwarf's planning state. Nothing in this class clears isFinished or
    /// allActionsTried once they are set. Of the tried flags, only the bank, bazaar and
    /// closest-sell flags are ever cleared again, so each other goal is attempted at most once per
    /// instance.
    /// </summary>
    public class DwarfIndividualMoveAI {
        /// <summary>
        /// Z change per unit of X on the stair leg of a diagonal move in IncrementalMovement. At
        /// this slope the 300-unit Z gap between rows is covered in about 175 units of X (300 / 175
        /// ≈ 1.714285).
        /// </summary>
        public const float RISE_COEFF = 1.714285f;
        public DwarfAI dwarfAI;
        /// <summary>
        /// Every method acts on this dwarf; the hex and dwarf lists passed in are indexed by its
        /// MapIndex and Index.
        /// </summary>
        public Dwarf dwarf;
        /// <summary>
        /// Each tried flag belongs to one goal in GetActionAndIncrement, and a set flag keeps that
        /// goal from being picked again. actionTried stays false until the Pathfinder has found a
        /// route for currentAction; while it is true, RunCurrentAction moves instead of pathing.
        /// triedCloseMob, triedCloseSoloDwarf and triedCloseDwarfParty are consulted only for
        /// FIGHTER dwarves. allActionsTried is set when no goal qualifies.
        /// </summary>
        public bool isFinished, actionTried, actionIsFinished, triedRelic, triedTreasurePile, triedHeal, triedMine, 
            triedLights, triedCloseMob, triedCloseSoloDwarf, triedCloseDwarfParty, triedReachableBank, triedRecahableBazaar, triedClosestRelicSell, 
            triedClosestTreasureSell, triedHomeBase, triedLoadedDwarf, allActionsTried;

        /// <summary>
        /// Goal being worked on. AIAction.NONE means the next RunCurrentAction call must pick a new
        /// goal.
        /// </summary>
        public AIAction currentAction;
        /// <summary>
        /// Counts GetActionAndIncrement calls, including the last one that finds nothing and sets
        /// allActionsTried.
        /// </summary>
        public int currentActionIndex;
        /// <summary>
        /// World-space center of the hex the dwarf is animating toward. Vector3.Zero marks "no step
        /// in progress": MoveAIDwarf starts a new step only while it holds that value, and arrival
        /// in IncrementalMovement resets it to zero.
        /// </summary>
        public Vector3 currentDestination;
        /// <summary>
        /// Route from the Pathfinder. Its nodes and directions lists are consumed together from the
        /// front, one pair per step, and the field is set to null when the route is used up or a
        /// mimic wakes.
        /// </summary>
        public Path currentPath;
        /// <summary>
        /// Opening through which the current step leaves the dwarf's hex. IncrementalMovement
        /// compares it for equality against single Openings values to choose its motion pattern.
        /// </summary>
        public Openings currentDirection;

        /// <summary>
        /// Leaves every tried flag and actionTried false, so the first RunCurrentAction call goes
        /// to the NONE case and picks a goal.
        /// </summary>
        public DwarfIndividualMoveAI(DwarfAI dwarfAI, Dwarf dwarf)
        {
            this.dwarfAI = dwarfAI;
            this.dwarf = dwarf;
            isFinished = false;
            actionIsFinished = false;
            currentAction = AIAction.NONE;
            currentActionIndex = 0;
            currentDestination = Vector3.Zero;
        }

        /// <summary>
        /// Advances this dwarf by one tick; each call does just one thing: pick a goal, path to it,
        /// or move along it. Every goal case has the same two phases. While actionTried is false,
        /// it runs a Pathfinder from dwarf.MapIndex with that goal's PathType; success stores the
        /// route and sets actionTried, while failure puts currentAction back to NONE so the next
        /// call picks the next untried goal. While actionTried is true, each call delegates to
        /// MoveAIDwarf and sets isFinished once that returns true.
        /// </summary>
        public void RunCurrentAction(List<PlayHex> playableHexes, Map map, List<Combat.Combat> combats, List<Dwarf> dwarves, List<Monster> monsters, List<Relic> relics, List<TreasurePile> treasurePiles, MonsterManager monsterManager, DelveDeeper dd, int turnsRemaining, PlayersData playerData)
        {
            switch (currentAction)
            {
                case AIAction.NONE:                    
                    // GetActionAndIncrement sets allActionsTried without changing currentAction,
                    // which is still NONE here, so the call after the last failed pick lands in
                    // the else branch.
                    if (!allActionsTried)
                        GetActionAndIncrement(turnsRemaining);
                    else
                    {                        
                        // With no goal left the dwarf stays put: it is placed in a free slot of
                        // its current hex, which also claims the hex if no one owns it.
                        PlaceDwarfInHex(dwarf.MapIndex, playableHexes, dwarves);
                        isFinished = true;
                    }
                    break;
                // Chosen when the dwarf carries a relic and enough treasure: 2 or more for SCOUT,
                // 5 or more for MINER, 3 or more for FIGHTER.
                case AIAction.CLOSEST_RELIC_SELL:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_CLOSEST_RELIC_SELL);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            // Only a dwarf that holds a standing slot is listed in its hex.
                            // Removing it as soon as a route exists takes it out of the slot
                            // counts PlaceDwarfInHex uses, and TestForNewDwarfOwnership is then
                            // run on that hex against the full dwarf list.
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            // Set only on success. A failed search is not repeated for this goal
                            // because its tried flag was already set when the goal was picked.
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        // MoveAIDwarf returns true when the route is finished, the dwarf enters
                        // combat or a mimic wakes. False means the dwarf is still mid-route, and
                        // this case runs again on the next call.
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Chosen when cargo hits the type's full count: exactly 3 for SCOUT, 6 for MINER,
                // 4 for FIGHTER.
                case AIAction.CLOSEST_TREASURE_SELL:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_CLOSEST_TREASURE_SELL);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Only FIGHTER dwarves pick this, and only while Hp is above 300 and
                // turnsRemaining is above 1.
                case AIAction.ATTACK_REACHABLE_DWARF_PARTY:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_OPPOSING_TEAM_DWARF_ANY);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Only FIGHTER dwarves pick this, right after the loaded-dwarf goal, and never
                // once turnsRemaining is 1 or less.
                case AIAction.ATTACK_REACHABLE_MONSTER:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_REACHABLE_MONSTER);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // FIGHTER-only; it is tried after monsters and before grabbing relics or treasure.
                case AIAction.ATTACK_REACHABLE_SINGLE_DWARF:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_OPPOSING_TEAM_DWARF_SINGLE);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Picked only while the dwarf carries no relic and turnsRemaining is above 0. The
                // pickup itself happens in MoveAIDwarf on any hex along the way that holds a
                // relic.
                case AIAction.GRAB_REACHABLE_RELIC:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_REACHABLE_RELIC);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Picked while cargo is under the type's full count and turnsRemaining is above 0.
                // Loading happens in MoveAIDwarf on every hex along the route that holds a pile,
                // not just the goal hex.
                case AIAction.GRAB_REACHABLE_TREASURE:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_REACHABLE_TREASURE);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // First in every type's priority list: SCOUT with exactly 3 treasures, MINER with
                // 5 or more, FIGHTER with exactly 4. It stays available on the last turn.
                case AIAction.REACHABLE_BANK:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_REACHABLE_BANK);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Second in every priority list and chosen whenever a relic is carried. Like the
                // bank, it stays available when turnsRemaining is 0.
                case AIAction.REACHABLE_BAZAAR:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_REACHABLE_BAZAAR);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Hit-point thresholds differ by type: SCOUT at 1 or less, MINER at 50 or less,
                // FIGHTER at 100 or less.
                case AIAction.HEAL:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_HEALING);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Never picked when turnsRemaining is 1 or less.
                case AIAction.MINE:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_AVAILABLE_MINE);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Picked late in every list and never when turnsRemaining is 1 or less.
                case AIAction.PLACE_LANTERNS_AROUND_BASE:
                    if (!actionTried)
                    {
                        Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_NEAREST_UNLIT_HEX);
                        if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                        {
                            currentPath = currentPathfinder.GetSuccessfulPath();
                            if (dwarf.HexPostition != -1)
                            {
                                playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                                playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                            }
                            actionTried = true;
                        }
                        else
                            currentAction = AIAction.NONE;
                    }
                    else
                    {
                        if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                            isFinished = true;
                    }
                    break;
                // Last real option in every list. It is offered only while the dwarf carries a
                // relic or treasure, and it is still open on the final turn.
                case AIAction.TO_HOME_BASE:
                if (!actionTried)
                {
                    Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_HOME_BASE);
                    if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                    {
                        currentPath = currentPathfinder.GetSuccessfulPath();
                        if (dwarf.HexPostition != -1)
                        {
                            playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                            playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                        }
                        actionTried = true;
                    }
                    else
                        currentAction = AIAction.NONE;
                }
                else
                {
                    if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                        isFinished = true;
                }
                break;
                // MINER and FIGHTER try this right after healing, while SCOUT tries it only after
                // mining. It is excluded when turnsRemaining is 1 or less.
                case AIAction.TO_LOADED_DWARF:
                if (!actionTried)
                {
                    Pathfinder currentPathfinder = new Pathfinder(dwarf.MapIndex, PathType.TO_OPPOSING_TEAM_DWARF_LOADED);
                    if (currentPathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, treasurePiles, dwarf.Index))
                    {
                        currentPath = currentPathfinder.GetSuccessfulPath();
                        if (dwarf.HexPostition != -1)
                        {
                            playableHexes[dwarf.MapIndex].Dwarves.Remove(dwarf.Index);
                            playableHexes[dwarf.MapIndex].TestForNewDwarfOwnership(dwarves);
                        }
                        actionTried = true;
                    }
                    else
                        currentAction = AIAction.NONE;
                }
                else
                {
                    if (MoveAIDwarf(playableHexes, combats, dwarves, monsters, relics, treasurePiles, monsterManager, dd, playerData))
                        isFinished = true;
                }
                break;
            }
        }

        /// <summary>
        /// Sets currentAction to the first goal in the dwarf type's priority list whose tried flag
        /// is clear and whose cargo or hit-point condition holds, and marks that goal's flag. If no
        /// goal qualifies, it sets allActionsTried and leaves currentAction as it was. Either way
        /// it clears actionTried, so RunCurrentAction runs the Pathfinder for the new goal first.
        /// </summary>
        public void GetActionAndIncrement(int turnsRemaining)
        {
            // With one turn or less left, combat, healing, mining, lantern and loaded-dwarf goals
            // are ruled out by presetting their flags. These flags are set again on every call, so
            // they never reopen.
            if (turnsRemaining <= 1)
            {
                triedCloseDwarfParty = true;
                triedCloseMob = true;
                triedCloseSoloDwarf = true;
                triedHeal = true;
                triedLights = true;
                triedMine = true;
                triedLoadedDwarf = true;
            }
            // On the last turn the grabbing and closest-sell goals are ruled out too, leaving only
            // REACHABLE_BANK, REACHABLE_BAZAAR and TO_HOME_BASE.
            if (turnsRemaining == 0)
            {
                triedRelic = true;
                triedTreasurePile = true;
                triedClosestRelicSell = true;
                triedClosestTreasureSell = true;                
            }
            // Each type has its own order and cargo limits. The branches are checked top to bottom
            // and only the first match is taken. A DwarfType with no case here changes only
            // actionTried and currentActionIndex below.
            switch (dwarf.DwarfType)
            {
                case DwarfType.SCOUT:
                    // SCOUT example: with 3 treasures and a relic, the bank is tried first. If no
                    // route exists, the next picks are the bazaar, then the closest relic sell
                    // (which needs 2 or more treasures), then the closest treasure sell.
                    if (dwarf.Treasures.Count == 3 && !triedReachableBank)
                    {
                        triedReachableBank = true;
                        currentAction = AIAction.REACHABLE_BANK;
                    }
                    else if (dwarf.RelicIndex != -1 && !triedRecahableBazaar)
                    {
                        triedRecahableBazaar = true;
                        currentAction = AIAction.REACHABLE_BAZAAR;
                    }
                    else if (dwarf.Treasures.Count >= 2 && dwarf.RelicIndex != -1 && !triedClosestRelicSell)
                    {
                        triedClosestRelicSell = true;
                        currentAction = AIAction.CLOSEST_RELIC_SELL;
                    }
                    else if (dwarf.Treasures.Count == 3 && !triedClosestTreasureSell)
                    {
                        triedClosestTreasureSell = true;
                        currentAction = AIAction.CLOSEST_TREASURE_SELL;
                    }
                    else if (dwarf.Hp <= 1 && !triedHeal)
                    {
                        triedHeal = true;
                        currentAction = AIAction.HEAL;
                    }
                    else if (!triedRelic && dwarf.RelicIndex == -1)
                    {
                        // Clearing these flags reopens REACHABLE_BAZAAR and CLOSEST_RELIC_SELL for
                        // later picks by this instance; they then qualify only if the dwarf holds
                        // a relic by that time.
                        triedRelic = true;
                        triedRecahableBazaar = false;
                        triedClosestRelicSell = false;
                        currentAction = AIAction.GRAB_REACHABLE_RELIC;                        
                    }
                    else if (!triedTreasurePile && dwarf.Treasures.Count < 3)
                    {
                        // Reopens the bank and the closest treasure sell in the same way, tied to
                        // a treasure grab.
                        triedTreasurePile = true;
                        triedReachableBank = false;
                        triedClosestTreasureSell = false;
                        currentAction = AIAction.GRAB_REACHABLE_TREASURE;
                    }
                    else if (!triedMine)
                    {
                        triedMine = true;
                        currentAction = AIAction.MINE;
                    }
                    else if (!triedLoadedDwarf)
                    {
                        triedLoadedDwarf = true;
                        currentAction = AIAction.TO_LOADED_DWARF;
                    }
                    else if (!triedLights)
                    {
                        triedLights = true;
                        currentAction = AIAction.PLACE_LANTERNS_AROUND_BASE;
                    }
                    else if((dwarf.RelicIndex != -1 || dwarf.Treasures.Count > 0) && !triedHomeBase)
                    {
                        triedHomeBase = true;
                        currentAction = AIAction.TO_HOME_BASE;
                    }
                    else
                    {
                        allActionsTried = true;
                    }
                    break;
                case DwarfType.MINER:
                    // MINER's counts run to 6. The bank qualifies from 5, the closest treasure
                    // sell only at exactly 6, and, unlike SCOUT and FIGHTER, the treasure sell
                    // comes before the relic sell.
                    if (dwarf.Treasures.Count >= 5 && !triedReachableBank)
                    {
                        triedReachableBank = true;
                        currentAction = AIAction.REACHABLE_BANK;
                    }
                    else if (dwarf.RelicIndex != -1 && !triedRecahableBazaar)
                    {
                        triedRecahableBazaar = true;
                        currentAction = AIAction.REACHABLE_BAZAAR;
                    }
                    else if (dwarf.Treasures.Count == 6 && !triedClosestTreasureSell)
                    {
                        triedClosestTreasureSell = true;
                        currentAction = AIAction.CLOSEST_TREASURE_SELL;
                    }
                    else if (dwarf.Treasures.Count >= 5 && dwarf.RelicIndex != -1 && !triedClosestRelicSell)
                    {
                        triedClosestRelicSell = true;
                        currentAction = AIAction.CLOSEST_RELIC_SELL;
                    }
                    else if (dwarf.Hp <= 50 && !triedHeal)
                    {
                        triedHeal = true;
                        currentAction = AIAction.HEAL;
                    }
                    else if (!triedLoadedDwarf)
                    {
                        // MINER tries the loaded-dwarf goal before grabbing anything.
                        triedLoadedDwarf = true;
                        currentAction = AIAction.TO_LOADED_DWARF;
                    }
                    else if (!triedRelic && dwarf.RelicIndex == -1)
                    {
                        triedRelic = true;
                        triedClosestRelicSell = false;
                        triedRecahableBazaar = false;
                        currentAction = AIAction.GRAB_REACHABLE_RELIC;
                    }
                    else if (!triedTreasurePile && dwarf.Treasures.Count < 6)
                    {
                        triedTreasurePile = true;
                        triedClosestTreasureSell = false;
                        triedReachableBank = false;
                        currentAction = AIAction.GRAB_REACHABLE_TREASURE;
                    }
                    else if (!triedMine)
                    {
                        triedMine = true;
                        currentAction = AIAction.MINE;
                    }
                    else if (!triedLights)
                    {
                        triedLights = true;
                        currentAction = AIAction.PLACE_LANTERNS_AROUND_BASE;
                    }
                    else if ((dwarf.RelicIndex != -1 || dwarf.Treasures.Count > 0) && !triedHomeBase)
                    {
                        triedHomeBase = true;
                        currentAction = AIAction.TO_HOME_BASE;
                    }
                    else
                    {
                        allActionsTried = true;
                    }
                    break;
                case DwarfType.FIGHTER:
                    // FIGHTER uses 4 as its full count and puts healing, the loaded dwarf and both
                    // single-target attacks ahead of grabbing relics or treasure.
                    if (dwarf.Treasures.Count == 4 && !triedReachableBank)
                    {
                        triedReachableBank = true;
                        currentAction = AIAction.REACHABLE_BANK;
                    }
                    else if (dwarf.RelicIndex != -1 && !triedRecahableBazaar)
                    {
                        triedRecahableBazaar = true;
                        currentAction = AIAction.REACHABLE_BAZAAR;
                    }
                    else if (dwarf.Treasures.Count >= 3 && dwarf.RelicIndex != -1 && !triedClosestRelicSell)
                    {
                        triedClosestRelicSell = true;
                        currentAction = AIAction.CLOSEST_RELIC_SELL;
                    }
                    else if (dwarf.Treasures.Count == 4 && !triedClosestTreasureSell)
                    {
                        triedClosestTreasureSell = true;
                        currentAction = AIAction.CLOSEST_TREASURE_SELL;
                    }
                    else if (dwarf.Hp <= 100 && !triedHeal)
                    {
                        triedHeal = true;
                        currentAction = AIAction.HEAL;
                    }
                    else if (!triedLoadedDwarf)
                    {
                        triedLoadedDwarf = true;
                        currentAction = AIAction.TO_LOADED_DWARF;
                    }
                    else if (!triedCloseMob)
                    {
                        triedCloseMob = true;
                        currentAction = AIAction.ATTACK_REACHABLE_MONSTER;
                    }
                    else if(!triedCloseSoloDwarf)
                    {
                        triedCloseSoloDwarf = true;
                        currentAction = AIAction.ATTACK_REACHABLE_SINGLE_DWARF;
                    }
                    else if (!triedRelic && dwarf.RelicIndex == -1)
                    {
                        triedRelic = true;
                        triedClosestRelicSell = false;
                        triedRecahableBazaar = false;
                        currentAction = AIAction.GRAB_REACHABLE_RELIC;
                    }
                    else if (!triedTreasurePile && dwarf.Treasures.Count < 4)
                    {
                        triedTreasurePile = true;
                        triedClosestTreasureSell = false;
                        triedReachableBank = false;
                        currentAction = AIAction.GRAB_REACHABLE_TREASURE;
                    }
                    else if (dwarf.Hp > 300 && !triedCloseDwarfParty)
                    {
                        // The party attack needs Hp above 300 and comes only after both grabs have
                        // been tried or ruled out.
                        triedCloseDwarfParty = true;
                        currentAction = AIAction.ATTACK_REACHABLE_DWARF_PARTY;
                    }
                    else if (!triedMine)
                    {
                        triedMine = true;
                        currentAction = AIAction.MINE;
                    }
                    else if (!triedLights)
                    {
                        triedLights = true;
                        currentAction = AIAction.PLACE_LANTERNS_AROUND_BASE;
                    }
                    else if ((dwarf.RelicIndex != -1 || dwarf.Treasures.Count > 0) && !triedHomeBase)
                    {
                        triedHomeBase = true;
                        currentAction = AIAction.TO_HOME_BASE;
                    }
                    else
                    {
                        allActionsTried = true;
                    }
                    break;
            }
            // Cleared on every pick, including the one that sets allActionsTried.
            actionTried = false;
            currentActionIndex++;
        }

        /// <summary>
        /// Advances the dwarf along currentPath by one tick. When no step is in progress and moves
        /// remain, it commits the next node as the dwarf's hex and resolves combat, relics and
        /// treasure there. It then either ends the route or starts animating toward the following
        /// node, spending one move. While a step is animating, it calls IncrementalMovement. With
        /// no moves left and no step in progress, it settles the dwarf on the hex it last animated
        /// to. Returns true when the action is over.
        /// </summary>
        public bool MoveAIDwarf(List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, List<Monster> monsters, List<Relic> relics, List<TreasurePile> treasurePiles, MonsterManager monsterManager, DelveDeeper dd, PlayersData playerData)
        {
            // Example with MovesRemaining 1 and nodes [P, Q, R]: this branch sets MapIndex to P,
            // leaves [Q, R], aims at Q and drops moves to 0. Once the animation arrives, the else
            // branch below sets MapIndex to Q and places the dwarf there, so R is not reached.
            if (dwarf.MovesRemaining > 0 && currentDestination == Vector3.Zero)
            {
                // Releases ownership of the hex being left if no other dwarf is listed in it.
                TestForEmptyHex(playableHexes[dwarf.MapIndex]);
                dwarf.PreviousIndex = dwarf.MapIndex;
                // The dwarf's logical hex changes here, before any animation. The animation that
                // follows runs from this hex toward the next node, and MapIndex catches up to that
                // node only at the next step.
                dwarf.MapIndex = currentPath.nodes[0];
                currentPath.nodes.RemoveAt(0);
                currentPath.directions.RemoveAt(0);

                // Entering a hex owned by another player or by monsters ends the action at once,
                // leaving the dwarf on this hex in the fight.
                if (TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, playerData))
                    return true;

                // Only a dwarf with no relic takes one, and only the first relic listed on the
                // hex.
                if (dwarf.RelicIndex == -1 && playableHexes[dwarf.MapIndex].relicIndices.Count > 0)
                {
                    int relicIndex = playableHexes[dwarf.MapIndex].relicIndices[0];
                    if (!relics[relicIndex].IsMimic)
                    {
                        dwarf.RelicIndex = relicIndex;
                        playableHexes[dwarf.MapIndex].relicIndices.Remove(relicIndex);
                        relics[relicIndex].IsCarried = true;
                    }
                    else
                    {
                        // A mimic relic spawns a MIMIC monster here and is still flagged
                        // IsCarried. The dwarf is listed in the hex and the hex is handed to
                        // PlayerColor.MONSTER, so the TestForCombat call below sees a hostile
                        // owner and starts or joins a monster fight.
                        int mapIndex = dwarf.MapIndex;
                        monsterManager.AddSpecificMonsterToHex(MonsterType.MIMIC, dd.GraphicsDevice, dd.Content, playableHexes[mapIndex], mapIndex, dd.randomClass, dd.options.MonsterSaturation);
                        playableHexes[mapIndex].relicIndices.Remove(relicIndex);
                        relics[relicIndex].IsCarried = true;
                        Utilities.Sound.Combat.Awaken.Mimic.Play();
                        playableHexes[mapIndex].Dwarves.Add(dwarf.Index);
                        dwarf.IsSelected = false;
                        dwarf.IsOnMine = playableHexes[mapIndex].AvailableTreasure != null;
                        playableHexes[mapIndex].Owner = PlayerColor.MONSTER;
                        // The hex left behind is reset only if it is empty; this is skipped when
                        // PreviousIndex is -1.
                        if (dwarf.PreviousIndex != -1)
                            playableHexes[dwarf.PreviousIndex].ResetIfEmpty();
                        TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, playerData);
                        currentPath = null;
                        return true;
                    }
                }

                // A pile on any hex along the route is loaded, not only one at the goal.
                if (playableHexes[dwarf.MapIndex].TreasureIndex != -1)
                {
                    int treasurePileIndex = playableHexes[dwarf.MapIndex].TreasureIndex;
                    // Skips a pile index that points past the end of the list.
                    if (treasurePileIndex < treasurePiles.Count)
                    {
                        // Draws one treasure at a time until the dwarf is full. A pile that
                        // returns NONE is empty and is deleted. A pile emptied exactly as the
                        // dwarf fills up stays listed until a later visit draws NONE from it.
                        while (dwarf.Treasures.Count < dwarf.Capacity)
                        {
                            TreasureType treasureType = treasurePiles[treasurePileIndex].RemoveTreasure();
                            if (treasureType == TreasureType.NONE)
                            {
                                treasurePiles.RemoveAt(treasurePileIndex);
                                playableHexes[dwarf.MapIndex].TreasureIndex = -1;
                                // RemoveAt shifts later piles down one slot, so every hex pointing
                                // past the removed pile is decremented to keep pointing at the
                                // same pile. Example: with piles [A, B, C], removing index 1 moves
                                // C to index 1, and the hex that held 2 now holds 1.
                                for (int i = 0; i < playableHexes.Count; i++)
                                {
                                    if (playableHexes[i].TreasureIndex != -1 && playableHexes[i].TreasureIndex > treasurePileIndex)
                                        playableHexes[i].TreasureIndex--;
                                }
                                break;
                            }
                            dwarf.AddTreasure(treasureType);
                        }
                    }
                }

                // Route used up: the dwarf stays on this hex and is placed in a slot, unless the
                // final hex starts a fight.
                if (currentPath.nodes.Count == 0)
                {
                    if(!TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, playerData))
                        PlaceDwarfInHex(dwarf.MapIndex, playableHexes, dwarves);
                    currentPath = null;
                    return true;
                }
                else
                {
                    // The direction paired with the next node is read now and removed on the
                    // following step.
                    currentDestination = playableHexes[currentPath.nodes[0]].Center;
                    currentDirection = currentPath.directions[0];
                    // These directions start by walking toward negative X, so they use
                    // RUNNING_LEFT. All other directions use RUNNING_RIGHT.
                    if ((currentDirection & Openings.LEFT) == Openings.LEFT || (currentDirection & Openings.UPPERLEFT) == Openings.UPPERLEFT || 
                        (currentDirection & Openings.LOWERRIGHT) == Openings.LOWERRIGHT)
                        dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    else
                        dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    // A move is spent when a step starts animating, not when it ends.
                    dwarf.MovesRemaining--;
                }
            }
            else
            {
                // Reached only with MovesRemaining at 0 or less and no step in progress. The dwarf
                // stands on the hex it last animated to, which is still nodes[0], so that hex is
                // committed without being removed from the route. Otherwise a step is animating,
                // and arrival resets the destination marker.
                if (currentDestination == Vector3.Zero)
                {
                    dwarf.PreviousIndex = dwarf.MapIndex;
                    dwarf.MapIndex = currentPath.nodes[0];
                    if (!TestForCombat(playableHexes, dwarf.MapIndex, combats, dwarves, monsters, dd, playerData))
                        PlaceDwarfInHex(dwarf.MapIndex, playableHexes, dwarves);
                    return true;
                }
                else if (IncrementalMovement(playableHexes))
                    currentDestination = Vector3.Zero;
            }
            // False keeps the action running, so RunCurrentAction calls back on the next tick.
            return false;
        }

        /// <summary>
        /// Sets the hex's owner to NONE unless its Dwarves list holds some index other than -1 and
        /// this dwarf's own; an empty list also clears the owner. It is called on hexes the dwarf
        /// is leaving.
        /// </summary>
        private void TestForEmptyHex(PlayHex playHex)
        {
            for (int i = 0; i < playHex.Dwarves.Count; i++)
            {
                if (playHex.Dwarves[i] != -1 && playHex.Dwarves[i] != dwarf.Index)
                    return;
            }
            playHex.Owner = PlayerColor.NONE;
        }

        /// <summary>
        /// Returns true when the dwarf is already fighting or has just been put into a fight on
        /// mapIndex. A hex counts as hostile when it has an owner that is not the dwarf's own
        /// color, which includes PlayerColor.MONSTER.
        /// </summary>
        private bool TestForCombat(List<PlayHex> playableHexes, int mapIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            if (dwarf.IsInCombat)
                return true;
            PlayerColor hexOwner = playableHexes[mapIndex].Owner;
            if (hexOwner != PlayerColor.NONE && hexOwner != dwarf.Owner)
            {
                // The dwarf stops moving and switches to the IDLE animation for the fight.
                dwarf.Velocity = 0f;
                dwarf.SetAnimationType((int)Dwarf.AnimationType.IDLE);
                
                // A fight already running on this hex is joined instead of opening a second one;
                // it is matched by comparing Location.X with Row and Location.Y with Column.
                for (int i = 0; i < combats.Count; i++)
                {
                    if (combats[i].Location.X == playableHexes[mapIndex].Row && combats[i].Location.Y == playableHexes[mapIndex].Column)
                    {
                        combats[i].AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                        return true;
                    }
                }
                // Monster hexes get a combat built from the attacker's color and GetHowFarBehind.
                // Dwarf-held hexes get one with both colors, the map index and GetFudgeFactor.
                // Each is initialized with the content manager before the attacker and defenders
                // are added, and is then appended to combats.
                if (hexOwner == PlayerColor.MONSTER)
                {
                    Combat.Combat combat = new Combat.Combat(dwarf.Owner, playableHexes[mapIndex], playerData.GetHowFarBehind(dwarf.Owner));
                    combat.Init(dd.Content);
                    combat.AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                    combat.AddDefenceMonsters(monsters);
                    combats.Add(combat);
                }
                else
                {
                    Combat.Combat combat = new Combat.Combat(hexOwner, dwarf.Owner, playableHexes[mapIndex], mapIndex, playerData.GetFudgeFactor(dwarf.Owner, hexOwner));
                    combat.Init(dd.Content);
                    combat.AddAttacker(dwarf, dwarf.Index, dwarf.GetHexEnterPosition(playableHexes));
                    combat.AddDefenceDwarves(dwarves);
                    combats.Add(combat);
                }
                return true;
            }
            // Unowned or own-color hexes never start combat.
            return false;
        }

        /// <summary>
        /// Claims an unowned hex for the dwarf's owner, chooses a free standing slot, adds the
        /// dwarf to the hex and releases the previous hex if it is empty. The final short walk is
        /// then handed to the dwarf's automove, with the slot position as its target.
        /// </summary>
        private void PlaceDwarfInHex(int mapIndex, List<PlayHex> playableHexes, List<Dwarf> dwarves)
        {
            if (playableHexes[mapIndex].Owner == PlayerColor.NONE)
                playableHexes[mapIndex].Owner = dwarf.Owner;

            dwarf.Velocity = 0f;
            // Each hex has five slots. A slot counts as taken when any dwarf listed in the hex has
            // that HexPostition. If all five are taken, hexPosition stays 0 and the dwarf shares
            // slot 0.
            bool[] positions = new bool[5];
            foreach (int index in playableHexes[mapIndex].Dwarves)
            {
                if (dwarves[index].HexPostition != -1)
                    positions[dwarves[index].HexPostition] = true;
            }

            int hexPosition = 0;
            for (int i = 0; i < 5; i++)
            {
                if (!positions[i])
                {
                    hexPosition = i;
                    break;
                }
            }

            // Slots lie on one line through the center, 12 units ahead of it in Z, at height 0.5:
            // slot 0 at the center, slots 3 and 4 at ∓37.5 X, slots 1 and 2 at ∓75 X. The 12-unit
            // Z offset is the floor level IncrementalMovement tests against.
            Vector3 v = playableHexes[mapIndex].Center;
            if (hexPosition == 0)
            {
                dwarf.HexPostition = 0;
                v.Y = 0.5f;
                v.Z += 12f;
            }
            else if (hexPosition == 1)
            {
                dwarf.HexPostition = 1;
                v.X -= 75f;
                v.Y = 0.5f;
                v.Z += 12f;
            }
            else if (hexPosition == 2)
            {
                dwarf.HexPostition = 2;
                v.X += 75f;
                v.Y = 0.5f;
                v.Z += 12f;
            }
            else if (hexPosition == 3)
            {
                dwarf.HexPostition = 3;
                v.X -= 37.5f;
                v.Y = 0.5f;
                v.Z += 12f;
            }
            else if (hexPosition == 4)
            {
                dwarf.HexPostition = 4;
                v.X += 37.5f;
                v.Y = 0.5f;
                v.Z += 12f;
            }
            playableHexes[mapIndex].AddDwarf(dwarf.Index);

            // PreviousIndex is the hex left at the last step commit, so its owner is cleared here
            // if nobody else stands there.
            TestForEmptyHex(playableHexes[dwarf.PreviousIndex]);
            dwarf.IsAutomoving = true;
            dwarf.AutomoveDestination = v;
            dwarf.AutomoveDirection = dwarf.GetCurrentHexPosition(playableHexes);
        }

        /// <summary>
        /// Moves dwarf.Origin one tick toward currentDestination and returns true only on the tick
        /// it arrives. Straight moves cover 5 X per tick. Diagonal moves have three legs: a walk
        /// along the current hex's floor (Z = center.Z + 12), a stair slope of RISE_COEFF Z per X
        /// unit at 2 X per tick, and a walk along the neighbor row's floor, 300 Z away, to the
        /// destination X. Which leg runs is decided from origin.Z alone, so each leg ends by
        /// snapping Z exactly onto the next level.
        /// </summary>
        private bool IncrementalMovement(List<PlayHex> playableHexes)
        {
            // Origin is a Vector3 struct, so it is edited as a local copy and written back after
            // each change.
            Vector3 origin = dwarf.Origin;
            // Horizontal move: the X position is snapped onto the destination X on the tick it is
            // reached or passed, so the final tick may be shorter than 5.
            if (currentDirection == Openings.RIGHT)
            {
                dwarf.SetFacing((int)Dwarf.Facing.RIGHT);
                dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                origin.X += 5f;
                dwarf.Velocity = 4f;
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
                origin.X -= 5f;
                dwarf.Velocity = -4f;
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
                // center is the hex being left, and it stays fixed for the whole step because
                // MapIndex changes only at the next step commit. Upper neighbors sit 300 units
                // lower in Z.
                Vector3 center = playableHexes[dwarf.MapIndex].Center;
                // Floor leg; the exact float equality relies on Z sitting exactly on this level.
                if (center.Z + 12f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5f;
                    dwarf.Velocity = 4f;
                    dwarf.Origin = origin;
                    // Example: starting from center.X, the floor leg takes 8 ticks of 5 to pass
                    // center.X + 37.5, reaching +40. The dwarf then jumps to +42.5 and drops about
                    // 8.57 in Z, which moves it off the floor level so the stair leg takes over.
                    if (origin.X >= center.X + 37.5f)
                    {
                        origin.X = center.X + 37.5f + 5f;
                        origin.Z -= RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                    return false;
                }
                else if (center.Z + 12f - 300f == origin.Z)
                {
                    // Upper floor reached: walk back toward -X until the destination center's X.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5f;
                    dwarf.Velocity = -4f;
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
                    // Stair leg: 2 X and 2 × RISE_COEFF Z per tick until Z reaches the upper
                    // floor. There Z is snapped to center.Z + 12 - 300 and Y returns to 0.5 from
                    // the 0.1 used on the stairs.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 2f;
                    origin.Z -= RISE_COEFF * 2;
                    dwarf.Velocity = 2f;
                    dwarf.Origin = origin;
                    if (origin.Z <= center.Z - 300f + 12f)
                    {
                        origin.Z = center.Z + 12f - 300f;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.UPPERLEFT)
            {
                // Mirror of UPPERRIGHT: climbs from the left edge past center.X - 37.5, then walks
                // toward +X on the upper floor to the destination.
                Vector3 center = playableHexes[dwarf.MapIndex].Center;
                if (center.Z + 12f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5f;
                    dwarf.Velocity = -4f;
                    dwarf.Origin = origin;
                    if (origin.X <= center.X - 37.5f)
                    {
                        origin.X = center.X - 37.5f - 5f;
                        origin.Z -= RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                    return false;
                }
                else if (center.Z + 12f - 300f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5f;
                    dwarf.Velocity = 4f;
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
                    origin.X -= 2f;
                    origin.Z -= RISE_COEFF * 2;
                    dwarf.Velocity = -2f;
                    dwarf.Origin = origin;
                    if (origin.Z <= center.Z - 300f + 12f)
                    {
                        origin.Z = center.Z + 12f - 300f;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERRIGHT)
            {
                // Downward moves start by walking away from the direction's side. LOWERRIGHT goes
                // toward -X to center.X - 37.5, hops back 5 units to -32.5 as Z starts growing,
                // then moves toward +X while Z grows by 300, and finally walks toward +X to the
                // destination.
                Vector3 center = playableHexes[dwarf.MapIndex].Center;
                if (center.Z + 12f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5f;
                    dwarf.Velocity = 4f;
                    dwarf.Origin = origin;
                    if (origin.X <= center.X - 37.5f)
                    {
                        origin.X = center.X - 37.5f + 5f;
                        origin.Z += RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                    return false;
                }
                else if (center.Z + 12f + 300f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5f;
                    dwarf.Velocity = 4f;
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
                    // Descending leg: X and Z both grow, by 2 and 2 × RISE_COEFF per tick, until Z
                    // passes the lower floor at center.Z + 312, where Z is snapped and the dwarf
                    // leaves the stairs.
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 2f;
                    dwarf.Velocity = 2f;
                    origin.Z += RISE_COEFF * 2;
                    dwarf.Origin = origin;
                    if (origin.Z >= center.Z + 300f + 12f)
                    {
                        origin.Z = center.Z + 12f + 300f;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERLEFT)
            {
                // Mirror of LOWERRIGHT: walks toward +X to center.X + 37.5, hops back to +32.5,
                // moves toward -X while Z grows to center.Z + 312, then finishes walking toward
                // -X.
                Vector3 center = playableHexes[dwarf.MapIndex].Center;
                if (center.Z + 12f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_RIGHT);
                    origin.X += 5f;
                    dwarf.Velocity = 4f;
                    dwarf.Origin = origin;
                    if (origin.X >= center.X + 37.5f)
                    {
                        origin.X = center.X + 37.5f - 5f;
                        origin.Z += RISE_COEFF * 5;
                        origin.Y = 0.1f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = true;
                    }
                    return false;
                }
                else if (center.Z + 12f + 300f == origin.Z)
                {
                    dwarf.SetAnimationType((int)Dwarf.AnimationType.RUNNING_LEFT);
                    origin.X -= 5f;
                    dwarf.Velocity = 4f;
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
                    origin.X -= 2f;
                    dwarf.Velocity = -2f;
                    origin.Z += RISE_COEFF * 2;
                    dwarf.Origin = origin;
                    if (origin.Z >= center.Z + 300f + 12f)
                    {
                        origin.Z = center.Z + 12f + 300f;
                        origin.Y = 0.5f;
                        dwarf.Origin = origin;
                        dwarf.IsOnStairs = false;
                    }
                }
            }
            // Every tick that does not arrive returns false, as does any direction not matched
            // above.
            return false;
        }
    }
}
