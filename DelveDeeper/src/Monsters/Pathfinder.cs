/*
 * Searches the hex map outward from a start hex for a hex that meets a goal chosen by PathType,
 * such as an enemy dwarf, a treasure, a bank, or an empty hex where a tile can be laid. Pathfinder
 * keeps a queue of Path objects. Each round it takes the front path, clones it six ways, and lets
 * each clone Expand one step in its own direction. It returns true as soon as one clone lands on a
 * goal hex, leaving only that winner in the queue. Clones are dropped when they hit a closed side,
 * revisit a hex, cross an occupied hex for some goals, or outrun the mover's remaining moves. The
 * search gives up on an oversized queue or a path above 30 nodes. For the downward-open-hex goal,
 * RotationTest and TilesetTest feed random, non-repeating tile types and rotations to the map's
 * placement test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DelveDeeper.Graphics;

namespace DelveDeeper.Monsters
{
    // class is used to find the paths to the dwarfs, treasures, monsters, etc. and to return a list of commands to reach them
    // for the monsters search
    public class Pathfinder
    {
        /// <summary>
        /// Work queue of partial paths. It starts with just the start path. RunPathFinder takes
        /// paths from the front and appends children at the back, and after a hit it is cleared
        /// down to the single winning path that the getters read.
        /// </summary>
        private List<Path>      paths;
        /// <summary>
        /// Hex index the search starts from; RunPathFinder tests it against three goals before any
        /// expansion happens.
        /// </summary>
        private int             startHexId;
        /// <summary>
        /// Goal of the search, passed into every child path so Path.Expand knows which hex test to
        /// apply and whether the clear-path rule holds.
        /// </summary>
        private PathType        pathType;
        /// <summary>
        /// Public target hex handed to every child path built in RunPathFinder. Only a
        /// TO_SPECIFIC_HEX_ID path keeps it, and Expand succeeds when a step lands on it.
        /// </summary>
        public int endHexId;

        /// <summary>
        /// Seeds the queue with one path holding only the start hex, so the first RunPathFinder
        /// round expands from there. A start index of -1 is turned into 1 by the Path constructor.
        /// </summary>
        public Pathfinder(int incStartHexId, PathType incPathType)
        {
            startHexId = incStartHexId;
            pathType = incPathType;
            paths = new List<Path>();
            paths.Add(new Path(startHexId, pathType));
        }

        /// <summary>
        /// Expands the current paths available to discover whether a certain dwarf is available or other criteria are met
        /// </summary>
        /// <returns>Returns whether the searched for criteria are met or not</returns>
        public bool RunPathFinder(List<PlayHex> playableHexes, Map map, int destinationId, Random randomClass, List<Dwarf> dwarves, List<Monster> monsters, List<TreasurePile> treasurePiles, int moverIndex)
        {
            // don't do the search if you're already there
            if (this.pathType == PathType.TO_AVAILABLE_MINE)
            {
                // For three goals the start hex itself is tested first; if it already qualifies,
                // the method returns true with the queue still holding only the one-node start
                // path. A mine qualifies while fewer dwarves stand on it than its treasure
                // Ammount, e.g. Ammount 2 with 1 dwarf present returns true, 2 dwarves does not.
                if (playableHexes[startHexId].AvailableTreasure != null)
                {
                    int ammountAvail = playableHexes[startHexId].AvailableTreasure.Ammount;
                    if (playableHexes[startHexId].Dwarves.Count < ammountAvail)
                        return true;
                }
            }
            else if (this.pathType == PathType.TO_REACHABLE_RELIC)
            {
                // Any relic index on the start hex ends the search at once.
                if (playableHexes[startHexId].relicIndices.Count > 0)
                    return true;

            }
            else if (this.pathType == PathType.TO_REACHABLE_TREASURE)
            {
                // A treasure pile whose MapIndex equals the start hex ends the search; an empty
                // treasurePiles list simply falls through to the expansion loop.
                for (int i = 0; i < treasurePiles.Count; i++)
                {
                    if (treasurePiles[i].MapIndex == startHexId)
                        return true;
                }
            }
            // The loop works as a first-in, first-out queue: pathCount tracks the live queue size,
            // and the loop ends with false once no path is left. Paths are handled in order of
            // length, so goals nearer the start are found before farther ones. A queue grown past
            // 1000 paths stops the search with false on the next pass.
            int pathCount = paths.Count;
            for (int x = 0; x < pathCount; x++)
            {
                // gracefully bork out if we've been grinding for too long
                if (pathCount > 1000)
                    return false;

                // make copies of the current path
                Path pathUpperRight = new Path(this.pathType, endHexId);
                // Each clone gets the Pathfinder's endHexId and, for TO_NEAREST_DOWNWARD_OPEN_HEX,
                // its own new GoodHexReturns, so a placement found by a hit belongs only to the
                // clone that found it.
                Path pathUpperLeft = new Path(this.pathType, endHexId);
                Path pathLowerRight = new Path(this.pathType, endHexId);
                Path pathLowerLeft = new Path(this.pathType, endHexId);
                Path pathLeft = new Path(this.pathType, endHexId);
                Path pathRight = new Path(this.pathType, endHexId);
                // Copies the parent's nodes and directions element by element, so each clone grows
                // its own lists and expanding one never changes the parent or its siblings.
                // directions[i] holds the move that entered nodes[i], with NONE for the start hex,
                // which is why both lists are walked with one index.
                for (int i = 0; i < paths[x].nodes.Count; i++)
                {
                    int incNode = paths[x].nodes[i];
                    pathUpperRight.nodes.Add(incNode);
                    pathUpperLeft.nodes.Add(incNode);
                    pathLowerRight.nodes.Add(incNode);
                    pathLowerLeft.nodes.Add(incNode);
                    pathLeft.nodes.Add(incNode);
                    pathRight.nodes.Add(incNode);
                    // The guard keeps the copy in bounds should directions be shorter than nodes.
                    if (i < paths[x].directions.Count)
                    {
                        Openings incDir = paths[x].directions[i];
                        pathUpperRight.directions.Add(incDir);
                        pathUpperLeft.directions.Add(incDir);
                        pathLowerRight.directions.Add(incDir);
                        pathLowerLeft.directions.Add(incDir);
                        pathLeft.directions.Add(incDir);
                        pathRight.directions.Add(incDir);
                    }
                }

                // remove the old one
                paths.RemoveAt(x);
                // The parent is out of the queue; its surviving clones stand in for it.
                pathCount--;
                // Undoes the loop's coming x++, so the next pass reads the path that slid into
                // this slot, which keeps x at the front of the queue.
                x--;

                // expand them all
                if (pathLowerRight.Expand(playableHexes, Openings.LOWERRIGHT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    // Directions are tried in a fixed order: lower right, lower left, left, right,
                    // upper right, upper left. The first clone that reaches a goal wins, and the
                    // clones later in the chain are not expanded at all. The queue is cleared down
                    // to the winner so GetSuccessfulPath and GetSuccessfulTilePlacement read it at
                    // index 0.
                    paths.Clear();
                    paths.Add(pathLowerRight);
                    return true;
                }
                else if (pathLowerLeft.Expand(playableHexes, Openings.LOWERLEFT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    paths.Clear();
                    paths.Add(pathLowerLeft);
                    return true;
                }
                else if (pathLeft.Expand(playableHexes, Openings.LEFT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    paths.Clear();
                    paths.Add(pathLeft);
                    return true;
                }
                else if (pathRight.Expand(playableHexes, Openings.RIGHT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    paths.Clear();
                    paths.Add(pathRight);
                    return true;
                }
                else if (pathUpperRight.Expand(playableHexes, Openings.UPPERRIGHT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    paths.Clear();
                    paths.Add(pathUpperRight);
                    return true;
                }
                else if (pathUpperLeft.Expand(playableHexes, Openings.UPPERLEFT, map, destinationId, randomClass, dwarves, monsters, treasurePiles, moverIndex))
                {
                    paths.Clear();
                    paths.Add(pathUpperLeft);
                    return true;
                }

                // check their lengths and whether they've been backtracked or inserted into each other's tails
                pathUpperRight.TestForBadness();
                // Each clone is checked on its own; a clone whose Expand failed is already bad
                // from that call, so these checks matter for steps that succeeded but returned to
                // a hex already on the path.
                pathUpperLeft.TestForBadness();
                pathLowerRight.TestForBadness();
                pathLowerLeft.TestForBadness();
                pathLeft.TestForBadness();
                pathRight.TestForBadness();

                // re-add acceptable versions back to the list (don't allow 100 mile long paths that should have found a dwarf or treasure long before that)
                if (!pathUpperRight.isBad)
                {
                    // A surviving clone above 30 nodes stops the whole search with false, not just
                    // this clone; the paths left in the queue are not expanded further.
                    if (pathUpperRight.nodes.Count > 30)
                    {
                        pathUpperRight.isBad = true;
                        return false;
                    }
                    // For these goals the clone is also dropped when it holds more nodes than the
                    // mover's MovesRemaining, e.g. with 5 moves left a 6-node clone is discarded.
                    // Because Expand's goal test ran before this pruning, a hit one node past the
                    // limit has already been returned. Other goals, such as TO_DWARF or
                    // TO_HOME_BASE, are bounded only by the 30-node and queue limits.
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathUpperRight.nodes.Count, moverIndex))
                            {
                                pathUpperRight.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathUpperRight.isBad)
                    {
                        // Appended at the back and counted into pathCount, so this same for loop
                        // reaches it after the paths already queued. Clones re-enter in the order
                        // upper right, right, lower right, lower left, left, upper left, which
                        // sets the order in which the next depth is explored.
                        paths.Add(pathUpperRight);
                        pathCount += 1;
                    }
                }
                // Same length, move-limit and requeue steps as for the upper-right clone, applied
                // to each remaining direction in turn.
                if (!pathRight.isBad)
                {
                    if (pathRight.nodes.Count > 30)
                    {
                        pathRight.isBad = true;
                        return false;
                    }
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathRight.nodes.Count, moverIndex))
                            {
                                pathRight.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathRight.isBad)
                    {
                        paths.Add(pathRight);
                        pathCount += 1;
                    }
                }
                if (!pathLowerRight.isBad)
                {
                    if (pathLowerRight.nodes.Count > 30)
                    {
                        pathLowerRight.isBad = true;
                        return false;
                    }
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathLowerRight.nodes.Count, moverIndex))
                            {
                                pathLowerRight.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathLowerRight.isBad)
                    {
                        paths.Add(pathLowerRight);
                        pathCount += 1;
                    }
                }
                if (!pathLowerLeft.isBad)
                {
                    if (pathLowerLeft.nodes.Count > 30)
                    {
                        pathLowerLeft.isBad = true;
                        return false;
                    }
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathLowerLeft.nodes.Count, moverIndex))
                            {
                                pathLowerLeft.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathLowerLeft.isBad)
                    {
                        paths.Add(pathLowerLeft);
                        pathCount += 1;
                    }
                }
                if (!pathLeft.isBad)
                {
                    if (pathLeft.nodes.Count > 30)
                    {
                        pathLeft.isBad = true;
                        return false;
                    }
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathLeft.nodes.Count, moverIndex))
                            {
                                pathLeft.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathLeft.isBad)
                    {
                        paths.Add(pathLeft);
                        pathCount += 1;
                    }
                }
                if (!pathUpperLeft.isBad)
                {
                    if (pathUpperLeft.nodes.Count > 30)
                    {
                        pathUpperLeft.isBad = true;
                        return false;
                    }
                    switch (pathType)
                    {
                        case PathType.TO_OPPOSING_TEAM_DWARF_SINGLE:
                        case PathType.TO_OPPOSING_TEAM_DWARF_ANY:
                        case PathType.TO_REACHABLE_MONSTER:
                        case PathType.TO_REACHABLE_RELIC:
                        case PathType.TO_REACHABLE_TREASURE:
                        case PathType.TO_REACHABLE_BANK:
                        case PathType.TO_REACHABLE_BAZAAR:
                        case PathType.TO_OPPOSING_TEAM_DWARF_LOADED:
                            if (TestForTooLong(dwarves, pathUpperLeft.nodes.Count, moverIndex))
                            {
                                pathUpperLeft.isBad = true;
                                break;
                            }
                            break;
                        default:
                            break;
                    }
                    if (!pathUpperLeft.isBad)
                    {
                        paths.Add(pathUpperLeft);
                        pathCount += 1;
                    }
                }
            }

            // Reached only when the queue empties with no hit, meaning every path was blocked,
            // looped or pruned.
            return false;
        }

        /// <summary>
        /// Returns the winning path after RunPathFinder returned true, when the queue holds that
        /// one path. Its nodes run from the start hex to the goal, and directions[i] is the move
        /// into nodes[i]. On an empty queue the List indexer throws.
        /// </summary>
        public Path GetSuccessfulPath()
        {
            return paths[0];
        }

        /// <summary>
        /// Gives the tile placement recorded by the front path. Only a TO_NEAREST_DOWNWARD_OPEN_HEX
        /// path ever assigns goodHexReturns, so for other goals this field reads null as well.
        /// </summary>
        public GoodHexReturns GetSuccessfulTilePlacement()
        {
            if (paths.Count > 0)
            {
                return paths[0].goodHexReturns;
            }
            else
                return null;
        }

        /// <summary>
        /// nodes.Count includes the start hex. With MovesRemaining 3, paths of up to 3 nodes (2
        /// steps) stay queued, their 3-step children can still score a hit, and 4-node non-hits
        /// are dropped from the queue.
        /// </summary>
        private bool TestForTooLong(List<Dwarf> dwarves, int curPathLength, int moverIndex)
        {
            // if the dwarf has enough moves left to get there, the path isn't too long
            if (dwarves[moverIndex].MovesRemaining >= curPathLength)
            {
                // Example: with MovesRemaining 4, a 4-node path returns false and stays queued,
                // while a 5-node path returns true and is dropped. Only the dwarf at moverIndex is
                // consulted, so that index must be valid in dwarves.
                return false;
            }
            return true;
        }
    }// end Pathfinder

    /// <summary>
    /// The Path class contains a list of map id's for a given pathway and an "bad" status describing whether the path should be expanded or not.
    /// </summary>
    public class Path
    {
        /// <summary>
        /// Hex indices from the start hex to the current end; each successful Expand appends one.
        /// </summary>
        public  List<int>       nodes;
        /// <summary>
        /// Runs parallel to nodes: the move that entered each hex, NONE for the start. Expand
        /// appends the direction before knowing whether the step works, so a failed path can hold
        /// one more direction than nodes.
        /// </summary>
        public  List<Openings>  directions;
        private PathType        pathType;
        /// <summary>
        /// Set when a step is blocked, crosses a forbidden hex, revisits a hex or is pruned;
        /// RunPathFinder never requeues a path with this set.
        /// </summary>
        public  bool            isBad;
        /// <summary>
        /// Created only for TO_NEAREST_DOWNWARD_OPEN_HEX. TestHexForPossibleConnections fills it
        /// with the depth, hex, tile type and rotation of the first placement found. Null for other
        /// goals.
        /// </summary>
        public GoodHexReturns goodHexReturns;
        /// <summary>
        /// Stored only for TO_SPECIFIC_HEX_ID; Expand compares each newly reached hex against it.
        /// </summary>
        public int endHexId;

        /// <summary>
        /// Builds an empty clone for RunPathFinder, which then copies the parent's lists into it.
        /// The endHexId argument is kept only for TO_SPECIFIC_HEX_ID; other goals leave the field
        /// at its default of 0.
        /// </summary>
        public Path(PathType incPathType, int endHexId)
        {
            nodes = new List<int>();
            directions = new List<Openings>();
            this.pathType = incPathType;
            switch (pathType)
            {
                case PathType.TO_NEAREST_DOWNWARD_OPEN_HEX:
                    goodHexReturns = new Monsters.GoodHexReturns();
                    break;
                case PathType.TO_SPECIFIC_HEX_ID:
                    this.endHexId = endHexId;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the one-node start path. Adding NONE to directions keeps that list the same
        /// length as nodes, so the parallel indexing holds from the first step.
        /// </summary>
        public Path(int incStartHexId, PathType incPathType)
        {
            // if it starts at -1, set it to 1 as other code assumes that if a value is existing, it'll be a >= 0
            if (incStartHexId == -1)
                incStartHexId = 1;

            nodes = new List<int>();
            nodes.Add(incStartHexId);
            directions = new List<Openings>();
            directions.Add(Openings.NONE);
            pathType = incPathType;
            switch (pathType)
            {
                case PathType.TO_NEAREST_DOWNWARD_OPEN_HEX:
                    goodHexReturns = new Monsters.GoodHexReturns();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves this path in the specified direction if possible and appends it to the node list.
        /// </summary>
        public bool Expand(List<PlayHex> playableHexes, Openings direction, Map map, int destinationID, Random randomClass, List<Dwarf> dwarves, List<Monster> monsters, List<TreasurePile> treasurePiles, int moverIndex)
        {
            // Stays -1 when the map has no neighbor in the chosen direction; each direction case
            // below then marks the path bad.
            int newId = -1;
            // The direction is recorded before the move is tested, so it is appended even when the
            // step fails.
            directions.Add(direction);
            // Steps only from a real hex; a last node of -1 goes to the else branch, which marks
            // the path bad.
            if (nodes[nodes.Count -1] != -1)
            {
                switch (direction)
                {
                    case Openings.RIGHT:
                        // Neighbor index to the right of the current last hex; -1 means the map
                        // has no hex there.
                        newId = playableHexes[nodes[nodes.Count -1]].R_index;
                        if(newId == -1)
                        {
                            isBad = true;
                        }
                        else{
                            // Each case pairs the move with the neighbor's opposite side: RIGHT
                            // with LEFT, LOWERRIGHT with UPPERLEFT, LOWERLEFT with UPPERRIGHT,
                            // LEFT with RIGHT, UPPERLEFT with LOWERRIGHT, UPPERRIGHT with
                            // LOWERLEFT. The current hex's own opening in the move direction is
                            // not tested here.
                            if((playableHexes[newId].Openings & Openings.LEFT) == Openings.LEFT)
                            {// directly comparing isn't powerful enough as there may be an "unresolved" tile here, just need to know there's an opening here
                                // The hex joins the path only when the step succeeds; a failed
                                // step leaves nodes unchanged and the path bad.
                                nodes.Add(newId);
                            }
                            else{
                                isBad = true;
                            }
                        }
                        break;
                    case Openings.LOWERRIGHT:
                        newId = playableHexes[nodes[nodes.Count -1]].LR_index;
                        if(newId == -1)
                        {
                            isBad = true;
                        }
                        else{
                            if((playableHexes[newId].Openings & Openings.UPPERLEFT) == Openings.UPPERLEFT)
                            {
                                nodes.Add(newId);
                            }
                            else{
                                isBad = true;
                            }
                        }
                        break;
                    case Openings.LOWERLEFT:
                        {
                            newId = playableHexes[nodes[nodes.Count -1]].LL_index;
                            if(newId == -1)
                            {
                                isBad = true;
                            }
                            else{
                                if((playableHexes[newId].Openings & Openings.UPPERRIGHT) == Openings.UPPERRIGHT)
                                {
                                    nodes.Add(newId);
                                }
                                else{
                                    isBad = true;
                                }
                            }
                            break;
                        }
                    case Openings.LEFT:
                        {
                            newId = playableHexes[nodes[nodes.Count -1]].L_index;
                            if(newId == -1)
                            {
                                isBad = true;
                            }
                            else{
                                if((playableHexes[newId].Openings & Openings.RIGHT) == Openings.RIGHT)
                                {
                                    nodes.Add(newId);
                                }
                                else{
                                    isBad = true;
                                }
                            }
                            break;
                        }
                    case Openings.UPPERLEFT:
                        {
                            newId = playableHexes[nodes[nodes.Count -1]].UL_index;
                            if(newId == -1)
                            {
                                isBad = true;
                            }
                            else
                                if((playableHexes[newId].Openings & Openings.LOWERRIGHT) == Openings.LOWERRIGHT)
                                {
                                    nodes.Add(newId);
                                }
                                else{
                                    isBad = true;
                                }
                        break;
                        }
                    case Openings.UPPERRIGHT:
                        {
                            newId = playableHexes[nodes[nodes.Count -1]].UR_index;
                            if(newId == -1)
                            {
                                isBad = true;
                            }
                            else{
                                if((playableHexes[newId].Openings & Openings.LOWERLEFT) == Openings.LOWERLEFT)
                                {
                                    nodes.Add(newId);
                                }
                                else{
                                    isBad = true;
                                }
                            }

                            break;
                        }
                    // Any other direction, such as NONE, moves nowhere and leaves newId at -1.
                    default:
                            break;
                }// end directional switch

                // test for no-no spaces that could get us eliminated
                switch (pathType)
                {
                    // For these goals a path may not step into a hex holding any monster or any
                    // dwarf of a different owner. A newId of -1 also fails ClearPath, so a blocked
                    // step stays bad.
                    case PathType.TO_REACHABLE_RELIC:
                    case PathType.TO_REACHABLE_TREASURE:
                    case PathType.TO_HEALING:
                    case PathType.TO_REACHABLE_BANK:
                    case PathType.TO_REACHABLE_BAZAAR:
                    case PathType.TO_CLOSEST_RELIC_SELL:
                    case PathType.TO_CLOSEST_TREASURE_SELL:
                        if (!ClearPath(moverIndex, newId, playableHexes, dwarves))
                        {
                            isBad = true;
                        }
                        break;
                    default:
                        break;
                }

                // if this path is still valid at this point, test it to see if it matches the criteria of the search
                if (!isBad)
                {
                    // Each goal is tested on the new hex only, never on earlier nodes; the start
                    // hex is covered for three goals by RunPathFinder's early checks. Reaching the
                    // final return false with isBad unset means the step was valid but not a goal,
                    // so the clone can be queued.
                    if (pathType == PathType.TO_DWARF)
                    {
                        // Any dwarf counts, whatever its owner, including the mover's own team.
                        if (playableHexes[newId].Dwarves.Count >0)
                            return true;
                    }
                    else if (pathType == PathType.TO_NEAREST_DOWNWARD_OPEN_HEX)
                    {
                        GoodHexReturns openingsReturn = new GoodHexReturns();
                        // Asks whether a new tile could be laid on an empty neighbor of this hex;
                        // a mapIndex other than -1 means one was found and already stored in
                        // goodHexReturns.
                        openingsReturn = TestHexForPossibleConnections(newId, playableHexes, map, randomClass);
                        if (openingsReturn.mapIndex != -1)
                            return true;
                    }
                    else if (pathType == PathType.TO_OPPOSING_TEAM_DWARF_SINGLE)
                    {
                        // Needs exactly one dwarf on the hex, and it must belong to a different
                        // owner than the mover; a hex with two enemy dwarves does not count.
                        if (playableHexes[newId].Dwarves.Count == 1)
                        {
                            if (dwarves[playableHexes[newId].Dwarves[0]].Owner != dwarves[moverIndex].Owner)
                            {
                                return true;
                            }
                        }
                    }
                    else if (pathType == PathType.TO_OPPOSING_TEAM_DWARF_ANY)
                    {
                        if (playableHexes[newId].Dwarves.Count > 0)
                        {
                            // Only the first dwarf listed on the hex is compared, so a mixed hex
                            // counts only when an enemy is listed first.
                            if (dwarves[playableHexes[newId].Dwarves[0]].Owner != dwarves[moverIndex].Owner)
                            {
                                return true;
                            }
                        }
                    }
                    else if (pathType == PathType.TO_NEAREST_UNLIT_HEX)
                    {
                        // Any hex whose IsLit flag is false ends the search.
                        if (!playableHexes[newId].IsLit)
                        {
                            return true;
                        }
                    }
                    else if (pathType == PathType.TO_HOME_BASE)
                    {
                        // Matches the mover's own start hex, identified by IsStarthex together
                        // with mineOwner.
                        if (playableHexes[newId].IsStarthex && playableHexes[newId].mineOwner == dwarves[moverIndex].Owner)
                        {
                            return true;
                        }
                    }
                    else if (pathType == PathType.TO_AVAILABLE_MINE)
                    {
                        if (playableHexes[newId].AvailableTreasure != null)
                        {
                            // Same capacity rule as the start-hex check: fewer dwarves than
                            // Ammount. A null AvailableTreasure means the hex has no mine.
                            int ammountAvail = playableHexes[newId].AvailableTreasure.Ammount;
                            int numDwarfs = playableHexes[newId].Dwarves.Count;
                            if(numDwarfs < ammountAvail)
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_REACHABLE_MONSTER)
                    {
                        // Matches a hex whose Owner is the MONSTER color.
                        if (playableHexes[newId].Owner == GamePhases.PlayerColor.MONSTER)
                        {
                            return true;
                        }
                    }
                    else if (pathType == PathType.TO_REACHABLE_RELIC)
                    {
                        if (playableHexes[newId].relicIndices.Count > 0)
                        {
                            return true;
                        }
                    }
                    else if (pathType == PathType.TO_REACHABLE_TREASURE)
                    {
                        // Linear scan of all treasure piles for one lying on this hex.
                        for (int i = 0; i < treasurePiles.Count; i++)
                        {
                            if (treasurePiles[i].MapIndex == newId)
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_HEALING)
                    {
                        // The home start hex matches without a ClearPath test. A fountain needs
                        // one, though for this goal the earlier ClearPath check has already passed
                        // by this point.
                        if (playableHexes[newId].IsStarthex && playableHexes[newId].mineOwner == dwarves[moverIndex].Owner)
                        {
                            return true;
                        }
                        if (playableHexes[newId].HasFountain)
                        {
                            if (ClearPath(moverIndex, newId, playableHexes, dwarves))
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_REACHABLE_BANK)
                    {
                        if (playableHexes[newId].HasBank)
                        {
                            if (ClearPath(moverIndex, newId, playableHexes, dwarves))
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_REACHABLE_BAZAAR)
                    {
                        if (playableHexes[newId].HasBazaar)
                        {
                            if (ClearPath(moverIndex, newId, playableHexes, dwarves))
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_CLOSEST_RELIC_SELL)
                    {
                        // Relics are delivered home or to a bazaar; the next branch does the same
                        // for treasures with home or a bank.
                        if (playableHexes[newId].IsStarthex && playableHexes[newId].mineOwner == dwarves[moverIndex].Owner)
                        {
                            return true;
                        }
                        if (playableHexes[newId].HasBazaar)
                        {
                            if (ClearPath(moverIndex, newId, playableHexes, dwarves))
                                return true;
                        }
                    }
                    else if (pathType == PathType.TO_CLOSEST_TREASURE_SELL)
                    {
                        if (playableHexes[newId].IsStarthex && playableHexes[newId].mineOwner == dwarves[moverIndex].Owner)
                        {
                            return true;
                        }
                        if (playableHexes[newId].HasBank)
                        {
                            if (ClearPath(moverIndex, newId, playableHexes, dwarves))
                                return true;
                        }
                    }
                    else if (this.pathType == PathType.TO_SPECIFIC_HEX_ID)
                    {
                        // Ends when the step lands exactly on the stored target hex.
                        if (newId == endHexId)
                            return true;
                    }
                    else if (pathType == PathType.TO_OPPOSING_TEAM_DWARF_LOADED)
                    {
                        // Scores enemy dwarves on the hex: one point per treasure plus 3 for a
                        // held relic, with RelicIndex -1 meaning none. Example: an enemy with 2
                        // treasures and another with 1 treasure and a relic sum to 2 + 1 + 3 = 6,
                        // which meets the threshold. The mover's own team adds nothing.
                        int value = 0;
                        foreach(int dwarfId in playableHexes[newId].Dwarves)
                        {
                            if (dwarves[dwarfId].Owner != dwarves[moverIndex].Owner)
                            {
                                value += dwarves[dwarfId].Treasures.Count;
                                if (dwarves[dwarfId].RelicIndex != -1)
                                    value += 3;
                            }
                        }

                        if (value >= 6)
                            return true;
                    }
                }// end hex search based on search criteria switch
            }// end if this path isn't -1
            else
            {
                // A path whose last node is -1 cannot move, so it is never requeued.
                isBad = true;
            }
            // False covers both a blocked step, with isBad set, and a valid step that is not a
            // goal.
            return false;
        }

        /// <summary>
        /// Marks the path bad when its last hex also appears earlier, e.g. nodes 4, 9, 4 after
        /// stepping back. Comparing only the last node is enough, because every shorter prefix was
        /// checked when it was the tail and a failing prefix was never requeued.
        /// </summary>
        public void TestForBadness()
        {
            int lastMapIndex = nodes[nodes.Count-1];
            for (int i = 0; i < nodes.Count-1; i++)
            {
                if (nodes[i] == lastMapIndex)
                {
                    isBad = true;
                    return;
                }
            }
        }

        /// <summary>
        /// True when the hex has no monsters and every dwarf on it shares the mover's owner, so an
        /// empty hex passes. A hex id of -1 fails at once, before any lookup.
        /// </summary>
        private bool ClearPath(int moverId, int playHexId, List<PlayHex> playableHexes, List<Dwarf> dwarves)
        {
            if (playHexId == -1)
                return false;

            GamePhases.PlayerColor moverColor = dwarves[moverId].Owner;
            if (playableHexes[playHexId].Monsters.Count > 0)
            {
                return false;
            }

            for (int i = 0; i < playableHexes[playHexId].Dwarves.Count; i++)
            {
                if (dwarves[playableHexes[playHexId].Dwarves[i]].Owner != moverColor)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks among the neighbors of testHexId for an empty one, whose Openings equal NONE, that
        /// this hex opens toward. It then tries random tile types and rotations there until the map
        /// accepts one. On success it writes into this path's goodHexReturns and returns that
        /// object; otherwise it returns the fresh thisHex.
        /// </summary>
        private GoodHexReturns TestHexForPossibleConnections(int testHexId, List<PlayHex> playableHexes, Map map, Random randomClass)
        {
            GoodHexReturns thisHex = new Monsters.GoodHexReturns();
            int tempId = 0;
            int rotation = 0;
            int thresholdStraight = 0; // the higher this value, the less straights and crooks we put
            int thresholdJoint = 0; // the higher this value, the fewer joints we place

            // Thresholds depend on the depth of the hex being searched from. Next(1, 11) gives 1
            // to 10, and a side passes when the roll beats its threshold. That gives 50% for
            // left/right and 30% for upper sides in dirt, 60% and 40% in stone, 70% and 50% deep.
            // Other depths leave both at 0, so every roll passes.
            switch (playableHexes[testHexId].Depth)
            {
                case Depth.DIRT:
                    thresholdStraight = 5;
                    thresholdJoint = 7;
                    break;
                case Depth.STONE:
                    thresholdStraight = 4;
                    thresholdJoint = 6;
                    break;
                case Depth.DEEP:
                    thresholdStraight = 3;
                    thresholdJoint = 5;
                    break;
            }

            // Remains DONTUSE until a placement succeeds.
            TilesetType type = TilesetType.DONTUSE;
            // start with the lower left neighbor
            for (int i = 0; i < 6; i++)
            {
                // Lower neighbors are always considered when this hex opens toward them. Left and
                // right are gated by the straight roll, and the upper sides by the joint roll. The
                // roll is drawn before the opening test, so it consumes a random number even when
                // the side is closed. The fixed order means a lower-left placement is preferred
                // over all others.
                switch (i)
                {
                    case 0:
                        if ( (playableHexes[testHexId].Openings & Openings.LOWERLEFT) == Openings.LOWERLEFT )
                        {
                            tempId = playableHexes[testHexId].LL_index;
                        }
                        else
                            continue;
                        break;
                    case 1:
                        if ((playableHexes[testHexId].Openings & Openings.LOWERRIGHT) == Openings.LOWERRIGHT)
                        {
                            tempId = playableHexes[testHexId].LR_index;
                        }
                        else
                            continue;
                        break;
                    case 2:
                        if (randomClass.Next(1, 11) > thresholdStraight)
                        {
                            if ((playableHexes[testHexId].Openings & Openings.RIGHT) == Openings.RIGHT)
                            {
                                tempId = playableHexes[testHexId].R_index;
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                        break;
                    case 3:
                        if (randomClass.Next(1, 11) > thresholdStraight)
                        {
                            if ((playableHexes[testHexId].Openings & Openings.LEFT) == Openings.LEFT)
                            {
                                tempId = playableHexes[testHexId].L_index;
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                        break;
                    case 4:
                        if (randomClass.Next(1, 11) > thresholdJoint)
                        {
                            if ((playableHexes[testHexId].Openings & Openings.UPPERLEFT) == Openings.UPPERLEFT)
                            {
                                tempId = playableHexes[testHexId].UL_index;
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                        break;
                    case 5:
                        if (randomClass.Next(1, 11) > thresholdJoint)
                        {
                            if ((playableHexes[testHexId].Openings & Openings.UPPERRIGHT) == Openings.UPPERRIGHT)
                            {
                                tempId = playableHexes[testHexId].UR_index;
                            }
                            else
                                continue;
                        }
                        else
                            continue;
                        break;
                    default:
                        break;
                }// end switch for direction

                // Reset for each neighbor; it decides below whether this neighbor took a tile.
                bool goodPlacement = false;

                // if the neighbor had the right opening for us to hook on and is empty...start finding tiles to place there
                if (tempId != -1 && playableHexes[tempId].Openings == Openings.NONE)
                {
                    // Next(0) returns 0, so the rotation begins at 0 for each neighbor tried.
                    rotation = randomClass.Next(0);//start it off at something because apperently it's sometimes not set below
                    Depth tileDepth = Depth.DIRT;
                    // Tile depth comes from the neighbor's row. A row less than DEPTH_STONE gives
                    // STONE, and a row less than DEPTH_DEEP gives DEEP, which wins because it is
                    // tested second. Any other row stays DIRT.
                    int itemRow = playableHexes[tempId].Row;
                    if (itemRow < map.DEPTH_STONE)
                    {
                        tileDepth = Depth.STONE;
                    }
                    if (itemRow < map.DEPTH_DEEP)
                    {
                        tileDepth = Depth.DEEP;
                    }
                    // A new TilesetTest for each neighbor, so each neighbor can try every tile
                    // type of its depth once, in random order.
                    TilesetTest tsrand = new TilesetTest(tileDepth);
                    TilesetType testType = tsrand.GetNextTT(randomClass);
                    while (testType != TilesetType.DONTUSE)
                    {
                        // A new RotationTest for each tile type gives up to six distinct
                        // rotations, after which GetNextRotation returns -1 and the next type is
                        // drawn.
                        RotationTest rottest = new RotationTest();
                        int testRotation = rottest.GetNextRotation(randomClass);

                        while(testRotation != -1)
                        {
                            // The map decides whether this tile type, turned this way, fits the
                            // openings around tempId.
                            goodPlacement = map.TestCurrentHexOpenings(tileDepth, testType, testRotation, tempId);
                            if (goodPlacement)
                            {
                                // Records the winning rotation and type, and sets both loop
                                // variables to their stop values so the outer while ends too.
                                rotation = testRotation;
                                testRotation = -1;
                                type = testType;
                                testType = TilesetType.DONTUSE;
                                break;
                            }
                            else
                                testRotation = rottest.GetNextRotation(randomClass);
                        }
                        // All six rotations failed for this type, so another type is drawn, or
                        // DONTUSE once every type has been tried.
                        if (!goodPlacement)
                            testType = tsrand.GetNextTT(randomClass);
                    }
                    // return the location and the rotation
                    if (goodPlacement)
                    {
                        // goodHexReturns exists only on TO_NEAREST_DOWNWARD_OPEN_HEX paths, which
                        // are the only ones for which Expand calls this method.
                        this.goodHexReturns.depth = tileDepth;
                        this.goodHexReturns.mapIndex = tempId;
                        this.goodHexReturns.tilesetType = type;
                        this.goodHexReturns.rotation = rotation;
                        return goodHexReturns;
                    }

                }// end if the neighboring index is not -1

            }//end for
            // No neighbor took a tile; Expand reads mapIndex on this fresh object and treats -1 as
            // no placement.
            return thisHex;
        }//end method TestHexForPossibleConnections
    }// end Path

    // used to generate a unique, random assortment of tile rotations
    public class RotationTest
    {
        /// <summary>
        /// Rotations already handed out, each from 0 to 5 and all distinct.
        /// </summary>
        public List<int> rotations;

        public RotationTest()
        {
            rotations = new List<int>();
        }

        /// <summary>
        /// Draws random rotations from 0 to 5 until one not yet in the list turns up, records it
        /// and returns it. After all six are used it returns -1. Example: with 0, 2 and 5 used,
        /// draws of 0, 2 or 5 are thrown away until 1, 3 or 4 comes up.
        /// </summary>
        public int GetNextRotation(Random randomClass)
        {
            if (rotations.Count >= 6)
            {
                return -1;
            }

            bool isNewRotation = false;
            int rotation = -1;
            while (!isNewRotation)
            {
                isNewRotation = true;
                rotation = randomClass.Next(0, 6);

                for (int i = 0; i < rotations.Count; i++)
                {
                    if (rotations[i] == rotation)
                    {
                        isNewRotation = false;
                        break;
                    }
                }
            }
            rotations.Add(rotation);
            return rotations[rotations.Count-1];
        }
    }

    // Used to generate a unique random type of tileset to attempt
    public class TilesetTest
    {
        /// <summary>
        /// Types already returned; used both to skip repeats and as the count that ends the draw.
        /// </summary>
        public List<TilesetType> testedTypes;
        /// <summary>
        /// Chooses which pool of tile types GetNextTT draws from.
        /// </summary>
        public Depth depth;

        public TilesetTest(Depth depth)
        {
            this.depth = depth;
            testedTypes = new List<TilesetType>();

        }

        /// <summary>
        /// Returns a random tile type for this depth that the instance has not returned before, or
        /// DONTUSE once the pool is spent, which stops the caller's loop. Each type it returns is
        /// recorded.
        /// </summary>
        public TilesetType GetNextTT(Random randomClass)
        {
            bool goodType = false;
            TilesetType testType = TilesetType.DONTUSE;
            switch (depth)
            {
                case Depth.DIRT:
                    while (!goodType)
                    {
                        // Next(2, 9) yields the integers 2 through 8 cast to TilesetType, seven
                        // values in all. Seven recorded types therefore means the pool is spent,
                        // and the retry loop cannot spin forever.
                        if (testedTypes.Count >= 7)
                            return TilesetType.DONTUSE;
                        goodType = true;
                        testType = (TilesetType)randomClass.Next(2, 9);
                        for (int i = 0; i < testedTypes.Count; i++)
                        {
                            if (testedTypes[i] == testType)
                            {
                                goodType = false;
                                break;
                            }
                        }
                    }// end while
                    break;
                case Depth.STONE:
                    while (!goodType)
                    {
                        // Next(2, 11) yields 2 through 10, nine values, matching the limit of 9.
                        if (testedTypes.Count >= 9)
                            return TilesetType.DONTUSE;
                        goodType = true;
                        testType = (TilesetType)randomClass.Next(2, 11);
                        for (int i = 0; i < testedTypes.Count; i++)
                        {
                            if (testedTypes[i] == testType)
                            {
                                goodType = false;
                                break;
                            }
                        }
                    }// end while
                    break;
                case Depth.DEEP:
                    while (!goodType)
                    {
                        // Deep tiles come from five named types picked by a roll of 1 to 5,
                        // matching the limit of 5.
                        if (testedTypes.Count >= 5)
                            return TilesetType.DONTUSE;
                        goodType = true;
                        int choice = randomClass.Next(1, 6);
                        switch (choice)
                        {
                            case 1:
                                testType = TilesetType.JOINT_LEFT;
                                for (int i = 0; i < testedTypes.Count; i++)
                                {
                                    if (testedTypes[i] == TilesetType.JOINT_LEFT)
                                    {
                                        goodType = false;
                                        break;
                                    }
                                }
                                break;
                            case 2:
                                testType = TilesetType.JOINT_RIGHT;
                                for (int i = 0; i < testedTypes.Count; i++)
                                {
                                    if (testedTypes[i] == TilesetType.JOINT_RIGHT)
                                    {
                                        goodType = false;
                                        break;
                                    }
                                }
                                break;
                            case 3:
                                testType = TilesetType.STRAIGHT;
                                for (int i = 0; i < testedTypes.Count; i++)
                                {
                                    if (testedTypes[i] == TilesetType.STRAIGHT)
                                    {
                                        goodType = false;
                                        break;
                                    }
                                }
                                break;
                            case 4:
                                testType = TilesetType.CROOK;
                                for (int i = 0; i < testedTypes.Count; i++)
                                {
                                    if (testedTypes[i] == TilesetType.CROOK)
                                    {
                                        goodType = false;
                                        break;
                                    }
                                }
                                break;
                            case 5:
                                testType = TilesetType.JOG;
                                for (int i = 0; i < testedTypes.Count; i++)
                                {
                                    if (testedTypes[i] == TilesetType.JOG)
                                    {
                                        goodType = false;
                                        break;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }// end switch

            // DONTUSE is never recorded; a depth outside the three cases skips every branch and
            // returns it on the first call.
            if (testType != TilesetType.DONTUSE)
            {
                testedTypes.Add(testType);
            }

            return testType;
        }
    }
}// end namespace
