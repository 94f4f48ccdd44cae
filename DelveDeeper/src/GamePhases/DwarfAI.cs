/*
 * Runs a computer player's turn: it picks a free mining camp at game start, chooses where to drop
 * a tile and pans the camera there over several frames, and decides whether the dropped tile gets
 * treasure or a relic. UpdateCampSelect and UpdateTileDrop are polled each frame. Each does its
 * search on the first call, keeps the result in CampSelectData or TileDropData, and reports the
 * answer on later calls. After UpdateTileDrop returns a real tile, GetBastardMove must be called:
 * it hands back the kind of move and discards the stored drop, and without it the next call would
 * return the same tile again. GetTreasureNeeds and GetRelicNeeds give nothing when their isBastard
 * flag is set, and otherwise roll by depth.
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
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// Holds the camp chosen by UpdateCampSelect; a Destination still equal to Vector3.Zero means
    /// no camp has been chosen yet.
    /// </summary>
    public class CampSelectData
    {
        private Vector3 destination;

        private bool destinationReached;

        /// <summary>
        /// Index in the miningCamps list of the chosen camp, which UpdateCampSelect returns on
        /// every call after the first.
        /// </summary>
        private int campSearch;

        public Vector3 Destination
        {
            get { return destination; }
            set { destination = value; }
        }

        public bool DestinationReached
        {
            get { return destinationReached; }
            set { destinationReached = value; }
        }

        public int CampSearch
        {
            get { return campSearch; }
            set { campSearch = value; }
        }
    }

    /// <summary>
    /// Holds one tile-drop search from the first UpdateTileDrop call until GetBastardMove clears
    /// it. A mapIndex of -1 marks a search whose placement names no hex.
    /// </summary>
    public class TileDropData
    {
        public int mapIndex;
        public GoodHexReturns goodHexReturns;
        public Vector3 destination;
        public bool destinationReached;
        /// <summary>
        /// True only when the bastard search produced the placement; it is read and cleared through
        /// GetBastardMove.
        /// </summary>
        public bool isBastardMove;

        public TileDropData()
        {
            goodHexReturns = new GoodHexReturns();
        }
    }

    /// <summary>
    /// playerColor decides which camps, dwarves and start hexes count as this player's own in the
    /// searches below.
    /// </summary>
    public class DwarfAI
    {
        private int index; 
        public PlayerColor playerColor;
        public AIPriorities aiPriorities;

        /// <summary>
        /// Null until the first UpdateCampSelect call and never reset, so every later call returns
        /// the same camp.
        /// </summary>
        private CampSelectData campSelectData;

        /// <summary>
        /// Null while no drop is in progress; created by the first UpdateTileDrop call and cleared
        /// by GetBastardMove, by a failed search, or on returning the -1 failure tile.
        /// </summary>
        private TileDropData tileDropData;

        /// <summary>
        /// Set by the normal search after all its attempts fail, and cleared when one succeeds.
        /// </summary>
        public bool failedToFindTileDrop;

        public DwarfAI(int index, PlayerColor playerColor)
        {
            aiPriorities = new AIPriorities(1, AIType.NORMAL);
            this.index = index;
            this.playerColor = playerColor;
        }
        
        /// <summary>
        /// Works over two calls: the first picks a random camp with no owner and returns -1; each
        /// later call centres the camera on that camp and returns its index. Example: with camps 0
        /// to 3 and only camp 2 free, draws repeat until 2 comes up, and the next call returns 2.
        /// </summary>
        public int UpdateCampSelect(LocalGamePhase lgp, List<MiningCamp> miningCamps, Random randomClass)
        {
            if (campSelectData == null)
            {
                campSelectData = new CampSelectData();
                
                // Destination stays Vector3.Zero until an unowned camp is drawn, so a draw that
                // hits an owned camp just tries again.
                while(campSelectData.Destination == Vector3.Zero)
                {
                    int rand = randomClass.Next(0, miningCamps.Count);
                    if (miningCamps[rand].playerColor == PlayerColor.NONE)
                    {
                        campSelectData.CampSearch = rand;
                        campSelectData.Destination = miningCamps[rand].Origin;
                    }
                }
            }
            else
            {
                // Only X and Z follow the camp; the camera keeps its height.
                lgp.camera.Position = new Vector3(campSelectData.Destination.X, lgp.camera.Position.Y, campSelectData.Destination.Z);
                campSelectData.DestinationReached = true;

                return campSelectData.CampSearch;
            }

            return -1;
        }

        /// <summary>
        /// Polled each frame during the computer player's tile drop. The first call searches and
        /// returns null. Later calls pan the camera and return null until it reaches the target
        /// hex. They then return the tile to place, or a BLOCKED tile with index -1 when the search
        /// gave no hex.
        /// </summary>
        public Tile UpdateTileDrop(LocalGamePhase lgp, List<PlayHex> playableHexes, Map map, 
                                    List<MiningCamp> miningCamps, List<Dwarf> dwarves, PlayerColor currentPlayer,
                                        int currentTurn, Random randomClass)
        {
            if (tileDropData == null)
            {
                // Starts from the current camera position, so if no camp belongs to currentPlayer
                // the camera stays where it is.
                Vector3 destination = lgp.camera.Position;
                for (int i = 0; i < miningCamps.Count; i++)
                {
                    if (miningCamps[i].playerColor == currentPlayer)
                    {
                        // Jumps the camera, zoomed out to DEPTH_OUT, over the camp hex stored at
                        // MapIndices[2]; the pan on later calls starts from there.
                        destination.X = map.playableHexes[miningCamps[i].MapIndices[2]].Center.X;
                        destination.Y = lgp.camera.DEPTH_OUT;
                        destination.Z = map.playableHexes[miningCamps[i].MapIndices[2]].Center.Z;
                        break;
                    }
                }
                lgp.camera.Position = destination;

                tileDropData = new TileDropData();

                int randomNumber = 0;

                // Next(1, 6) yields 1 to 5. NORMAL uses the normal search on 1 to 4 (four turns in
                // five) and BASTARD on 1 to 3 (three in five). Before turn 6 the roll is forced to
                // 1, so every early drop uses the normal search.
                switch (aiPriorities.aiType)
                {
                    case AIType.NORMAL:
                        randomNumber = randomClass.Next(1, 6);
                        
                        if (currentTurn < 6)
                        {
                            randomNumber = 1;
                        }

                        if (randomNumber <= 4)
                        {
                            GetNormalAITileDrop(playableHexes, map, dwarves, randomClass);
                        }
                        else
                        {
                            GetBastardAITileDrop(playableHexes, map, randomClass);
                        }
                        break;

                    case AIType.BASTARD:
                        randomNumber = randomClass.Next(1, 6);
                        
                        if (currentTurn < 6)
                        {
                            randomNumber = 1;
                        }

                        if (randomNumber <= 3)
                        {
                            GetNormalAITileDrop(playableHexes, map, dwarves, randomClass);
                        }
                        else
                        {
                            GetBastardAITileDrop(playableHexes, map, randomClass);
                        }
                        break;
                }

                // A search that found nothing ends the drop: the phase discards the turn on
                // failedToFindTileDrop, and the next turn searches anew.
                if (failedToFindTileDrop)
                    tileDropData = null;
            }
            else
            {
                // When no placement was found, a BLOCKED tile with index -1 is returned to signal
                // failure instead of null, because null means the camera is still moving. The drop
                // ends with it, so the next turn searches anew.
                if (tileDropData.mapIndex == -1)
                {
                    tileDropData = null;
                    Tile aiTile = new Tile(playableHexes[0].Center, 1f, -1, Depth.SPECIAL, TilesetType.BLOCKED, 0);
                    return aiTile;
                }

                // Each call moves the camera at most 25 units on X and on Z toward the target,
                // clamping so it never overshoots. Example: X going from 100 to 160 passes 125 and
                // 150, then 175 is clamped to 160, so it arrives on the third call.
                Vector3 cameraPosition = lgp.camera.Position;

                if (cameraPosition.X < tileDropData.destination.X)
                {
                    cameraPosition.X += 25f;
                    if (cameraPosition.X > tileDropData.destination.X)
                    {
                        cameraPosition.X = tileDropData.destination.X;
                    }
                }
                else if (cameraPosition.X > tileDropData.destination.X)
                {
                    cameraPosition.X -= 25f;
                    if (cameraPosition.X < tileDropData.destination.X)
                    {
                        cameraPosition.X = tileDropData.destination.X;
                    }
                }

                if (cameraPosition.Z < tileDropData.destination.Z)
                {
                    cameraPosition.Z += 25f;
                    if (cameraPosition.Z > tileDropData.destination.Z)
                    {
                        cameraPosition.Z = tileDropData.destination.Z;
                    }
                }
                else if (cameraPosition.Z > tileDropData.destination.Z)
                {
                    cameraPosition.Z -= 25f;
                    if (cameraPosition.Z < tileDropData.destination.Z)
                    {
                        cameraPosition.Z = tileDropData.destination.Z;
                    }
                }

                // The pan runs at DEPTH_NORMAL, so the first pan call also brings the camera down
                // from DEPTH_OUT.
                lgp.camera.Position = new Vector3(cameraPosition.X, lgp.camera.DEPTH_NORMAL, cameraPosition.Z);
                // Exact float equality works here because each axis is either already at the
                // target value or clamped to it.
                if (lgp.camera.Position.X == tileDropData.destination.X && lgp.camera.Position.Z == tileDropData.destination.Z)
                {
                    lgp.camera.Position = new Vector3(cameraPosition.X, lgp.camera.DEPTH_NORMAL, cameraPosition.Z);
                    // Next(2, 7) gives a tileset number from 2 to 6.
                    int tilesetNumber = randomClass.Next(2, 7);
                    Tile aiTile = new Tile(playableHexes[tileDropData.mapIndex].Center, 1f,
                                        tileDropData.mapIndex, tileDropData.goodHexReturns.depth,
                                        tileDropData.goodHexReturns.tilesetType, tilesetNumber);
                    // tileDropData is kept here; until GetBastardMove clears it, further calls
                    // return this tile again.
                    aiTile.Rotation = tileDropData.goodHexReturns.rotation;
                    return aiTile;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries up to five times to run the pathfinder from one of this player's dwarves to the
        /// nearest downward open hex, and keeps the first placement found. Each failed attempt sets
        /// failedToFindTileDrop; a success clears it and stops the loop. A placement whose mapIndex
        /// is -1 ends the search at once, and UpdateTileDrop then turns it into the failure tile.
        /// </summary>
        private void GetNormalAITileDrop(List<PlayHex> playableHexes, Map map, List<Dwarf> dwarves, Random randomClass)
        {
            int pathFinderPathfromHex = -1;

            for (int i = 0; i < 5; i++)
            {
                // startSearch becomes the index of this player's first dwarf, or stays 0 when no
                // dwarf matches.
                int startSearch = 0;
                for (int j = 0; j < dwarves.Count; j++)
                {
                    if (dwarves[j].Owner == playerColor)
                    {
                        startSearch = j;
                        break;
                    }
                }
                // Next's upper bound is exclusive, so this draws one of the five list entries
                // starting at the player's first dwarf.
                pathFinderPathfromHex = dwarves[randomClass.Next(startSearch, startSearch + 5)].MapIndex;
                Pathfinder pf = new Pathfinder(pathFinderPathfromHex, PathType.TO_NEAREST_DOWNWARD_OPEN_HEX);
                pf.RunPathFinder(playableHexes, map, 0, randomClass, null, null, null, 0);

                if (pf.GetSuccessfulTilePlacement() != null)
                {
                    tileDropData.goodHexReturns = pf.GetSuccessfulTilePlacement();
                    tileDropData.mapIndex = tileDropData.goodHexReturns.mapIndex;

                    if (tileDropData.goodHexReturns.mapIndex == -1)
                    {
                        return;
                    }

                    tileDropData.destination = playableHexes[tileDropData.mapIndex].Center;

                    failedToFindTileDrop = false;
                    break;
                }
                
                failedToFindTileDrop = true;
                tileDropData.isBastardMove = false;
            }
        }

        /// <summary>
        /// Gives the pathfinder a start hex linked to another player and keeps the placement it
        /// finds. A coin flip picks the scan: 0 walks the hexes from the end for a start hex whose
        /// mineOwner is not this player, and 1 walks from the front for one whose Owner is not this
        /// player.
        /// </summary>
        private void GetBastardAITileDrop(List<PlayHex> playableHexes, Map map, Random randomClass)
        {
            int pathFinderToHex = -1;

            int rand = randomClass.Next(0, 2);

            if (rand == 0)
            {
                for (int i = playableHexes.Count - 1; i >= 0; i--)
                {
                    if (playableHexes[i].IsStarthex && playableHexes[i].mineOwner != playerColor)
                    {
                        pathFinderToHex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < playableHexes.Count; i++)
                {
                    if (playableHexes[i].IsStarthex && playableHexes[i].Owner != playerColor)
                    {
                        pathFinderToHex = i;
                        break;
                    }
                }
            }

            Pathfinder pf = new Pathfinder(pathFinderToHex, PathType.TO_NEAREST_DOWNWARD_OPEN_HEX);
            pf.RunPathFinder(playableHexes, map, 0, randomClass, null, null, null, 0);

            // A search that runs dry leaves the empty result (mapIndex -1), which is signalled as
            // no placement.
            tileDropData.goodHexReturns = pf.GetSuccessfulTilePlacement() ?? tileDropData.goodHexReturns;
            tileDropData.mapIndex = tileDropData.goodHexReturns.mapIndex;

            if (tileDropData.goodHexReturns.mapIndex == -1)
            {
                return;
            }

            tileDropData.destination = playableHexes[tileDropData.mapIndex].Center;

            // Set only when a hex was found; tileDropData is new for each search, so a failed
            // bastard search leaves this false.
            tileDropData.isBastardMove = true;
        }

        /// <summary>
        /// Returns whether the finished drop came from the bastard search and discards the drop
        /// state, so the next UpdateTileDrop starts a new search. Returns false when no drop is
        /// stored.
        /// </summary>
        public bool GetBastardMove()
        {
            if (tileDropData != null)
            {
                bool bm = tileDropData.isBastardMove;
                tileDropData = null;
                return bm;
            }
            return false;
        }

        /// <summary>
        /// Rolls 0 to 99 and, by depth, picks a treasure type with a value from 1 to 5. Bastard
        /// moves get no treasure, and neither do depths other than DIRT, STONE and DEEP. The bands
        /// are: DIRT gives gold on 0 to 32 (33 in 100); STONE gives a gem on 0 to 16 and gold on 17
        /// to 32; DEEP gives mithril on 0 to 16, a gem on 17 to 32 and gold on 33 to 48. Example:
        /// on STONE a roll of 20 gives gold.
        /// </summary>
        public Treasure GetTreasureNeeds(Depth depth, bool isBastard, List<Dwarf> dwarves, Random randomClass)
        {
            if (isBastard)
            {
                return null;
            }

            int rand = randomClass.Next(0, 100);
            int treasureValue = -1;
            TreasureType treasureTypeToPlace = TreasureType.NONE;

            switch (depth)
            {
                case Depth.DIRT:
                    if (rand <= 32)
                    {
                        treasureTypeToPlace = TreasureType.GOLD;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    break;

                case Depth.STONE:
                    if (rand <= 16)
                    {
                        treasureTypeToPlace = TreasureType.GEM;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    else if (rand <= 32)
                    {
                        treasureTypeToPlace = TreasureType.GOLD;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    break;

                case Depth.DEEP:
                    if (rand <= 16)
                    {
                        treasureTypeToPlace = TreasureType.MITHRIL;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    else if (rand <= 32)
                    {
                        treasureTypeToPlace = TreasureType.GEM;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    else if (rand <= 48)
                    {
                        treasureTypeToPlace = TreasureType.GOLD;
                        treasureValue = randomClass.Next(1, 6);
                    }
                    break;
            }

            if (treasureTypeToPlace != TreasureType.NONE)
            {
                return new Treasure(treasureTypeToPlace, treasureValue, depth);
            }

            return null;
        }

        /// <summary>
        /// Counts this player's dwarves already holding a relic (RelicIndex not -1) and uses that
        /// count as the lower bound of a roll up to 9, so each relic held makes a new one less
        /// likely. A relic is needed when the roll is at most 4 on DIRT, 5 on STONE or 6 on DEEP.
        /// Example: on DIRT with no relics held, 5 of the 10 values 0 to 9 pass; with two held, the
        /// roll is 2 to 9 and 3 of 8 values pass. monsterSaturation is passed straight to the Relic
        /// constructor.
        /// </summary>
        public Relic GetRelicNeeds(Depth depth, bool isBastard, List<Dwarf> dwarves, Random randomClass, int monsterSaturation)
        {
            if (isBastard)
            {
                return null;
            }

            int dwarfRelicCount = 0;

            for (int i = 0; i < dwarves.Count; i++)
            {
                if (dwarves[i].Owner == playerColor && dwarves[i].RelicIndex != -1)
                {
                    dwarfRelicCount++;
                }
            }

            int rand = randomClass.Next(dwarfRelicCount, 10);
            bool needsRelic = false;

            switch (depth)
            {
                case Depth.DIRT:
                    if (rand <= 4)
                    {
                        needsRelic = true;
                    }
                    break;

                case Depth.STONE:
                    if (rand <= 5)
                    {
                        needsRelic = true;
                    }
                    break;

                case Depth.DEEP:
                    if (rand <= 6)
                    {
                        needsRelic = true;
                    }
                    break;
            }

            if (needsRelic)
            {
                return new Relic(depth, randomClass, monsterSaturation);
            }

            return null;
        }
    }
}
