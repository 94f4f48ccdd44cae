using System;
using System.Collections.Generic;
using System.IO;
using DelveDeeper.GamePhases;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// The game board. Its layout is read from Maps/[map name].map, a JalneNex.MapData file whose
    /// playableHexMap holds one tile type id per grid cell (x across, y up from the bottom):
    /// 0 no hex, 1 an unexplored hex, 2 the left hex of a mining camp with 3 on the hex to its
    /// right and on the mine hex below them, 201-227 the outer ring, and the level editor's rooms:
    /// 1xx a dug tunnel, its tens the shape and its ones the turn as the editor's tile menus
    /// number them, and the same shapes as 3xx with a bazaar, 4xx with a bank and 5xx with a
    /// fairy fountain. Cell (0,0) sits at
    /// (startWidth, startDepth); cells are tileWidth apart across and 300 apart up the board
    /// (toward -Z), and odd rows are shifted half a hex right. Hexes are numbered row by row from
    /// the bottom, left to right, which is the numbering the MapLoader tables use. The built-in
    /// files leave three empty columns on the left and two empty rows at the bottom, which puts
    /// the board inside LocalGamePhase's camera bounds (X from 700, Z up to 0).
    /// </summary>
    public class Map
    {
        // rows are 300 apart, as the dwarf lanes, the camps and the backdrop assume
        private const float ROW_SPACING = 300f;

        // the six sides, turning clockwise as PlayHex turns openings; side i + 3 faces side i
        private static readonly Openings[] SIDES = { Openings.UPPERRIGHT, Openings.RIGHT, Openings.LOWERRIGHT,
                                                     Openings.LOWERLEFT, Openings.LEFT, Openings.UPPERLEFT };
        private static readonly TileLightType[] SIDE_LIGHTS = { TileLightType.UPPERRIGHT, TileLightType.RIGHT, TileLightType.LOWERRIGHT,
                                                                TileLightType.LOWERLEFT, TileLightType.LEFT, TileLightType.UPPERLEFT };
        // the sides that can hold stairs
        private static readonly int[] DIAGONALS = { 0, 2, 3, 5 };
        // the tunnel shape of a room id by its tens, in the order of the editor's tile menus
        private static readonly TilesetType[] ROOM_SHAPES = { TilesetType.CROOK, TilesetType.CROSS, TilesetType.FORK,
                                                              TilesetType.JOG, TilesetType.JOINT_LEFT, TilesetType.JOINT_RIGHT,
                                                              TilesetType.MANIFOLD, TilesetType.SPLIT, TilesetType.STRAIGHT };

        public List<PlayHex> playableHexes;
        public int DEPTH_DEEP;      // rows below this are deep
        public int DEPTH_STONE;     // rows below this (and not deep) are stone

        float startWidth;
        float startDepth;
        float tileWidth;
        float tileLength;

        JalneNex.MapData.MapData mapData;
        // playable hex index of each grid cell, -1 for none
        int[,] hexIndices;
        // per camp: its left hex, its right hex and its mine hex
        List<int[]> campIndices;
        int lastCentered;

        // used to read a tile's openings without touching the board
        PlayHex testHex;
        VertexPositionColor[] gridVertices;


        /// <summary>
        /// Reads the map file; the hexes are built by Init.
        /// </summary>
        public Map(float incStartWidth, float incStartDepth, float incTileWidth, float incTileLength, string mapName)
        {
            startWidth = incStartWidth;
            startDepth = incStartDepth;
            tileWidth = incTileWidth;
            tileLength = incTileLength;

            using (Stream stream = TitleContainer.OpenStream("Maps/" + mapName + ".map"))
            {
                BinaryReader br = new BinaryReader(stream);
                mapData = new JalneNex.MapData.MapData().Deserialize(br.ReadBytes((int)stream.Length));
            }

            DEPTH_DEEP = mapData.depth_deep;
            DEPTH_STONE = mapData.depth_stone;

            playableHexes = new List<PlayHex>();
            testHex = new PlayHex(0, 0, Vector3.Zero, new BoundingBox(), Depth.DIRT);
        }

        /// <summary>
        /// Builds the playable hexes, their neighbours and the mining camps. Rows are counted from
        /// the lowest row holding hexes, so the bottom row of the board is row 0.
        /// </summary>
        public void Init()
        {
            hexIndices = new int[Width, Length];
            campIndices = new List<int[]>();
            int firstRow = -1;

            for (int y = 0; y < Length; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    hexIndices[x, y] = -1;
                    int id = mapData.playableHexMap[x, y];
                    if (id >= 1 && id <= 3 || IsRoom(id))
                    {
                        if (firstRow == -1)
                            firstRow = y;
                        int row = y - firstRow;

                        Depth depth = Depth.DIRT;
                        if (row < DEPTH_STONE)
                            depth = Depth.STONE;
                        if (row < DEPTH_DEEP)
                            depth = Depth.DEEP;

                        Vector3 center = GetCenter(x, y);
                        Vector3 halfSize = new Vector3(tileWidth / 2, 1, tileLength / 2);
                        PlayHex hex = new PlayHex(row, x, center, new BoundingBox(center - halfSize, center + halfSize), depth);
                        hex.index = playableHexes.Count;
                        hexIndices[x, y] = hex.index;
                        playableHexes.Add(hex);
                    }
                }
            }

            for (int y = 0; y < Length; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (hexIndices[x, y] == -1)
                        continue;

                    PlayHex hex = playableHexes[hexIndices[x, y]];
                    int shift = y % 2;
                    hex.UR_index = GetIndex(x + shift, y + 1);
                    hex.R_index = GetIndex(x + 1, y);
                    hex.LR_index = GetIndex(x + shift, y - 1);
                    hex.LL_index = GetIndex(x - 1 + shift, y - 1);
                    hex.L_index = GetIndex(x - 1, y);
                    hex.UL_index = GetIndex(x - 1 + shift, y + 1);

                    // camp hexes take no tile until the camps are settled
                    if (mapData.playableHexMap[x, y] == 2 || mapData.playableHexMap[x, y] == 3)
                        hex.Openings = Openings.BLOCKED;
                    if (mapData.playableHexMap[x, y] == 2)
                        campIndices.Add(new int[] { hex.index, hex.R_index, hex.LR_index });
                }
            }

            // rooms are dug already, with the openings of their tunnel
            for (int y = 0; y < Length; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    int id = mapData.playableHexMap[x, y];
                    if (IsRoom(id))
                        UpdateHexOpenings(ROOM_SHAPES[id / 10 % 10], id % 10 - 1, hexIndices[x, y]);
                }
            }
        }

        /// <summary>
        /// Builds the hex outlines drawn when the grid is shown.
        /// </summary>
        public void Load(GraphicsDevice device, Matrix view, Matrix projection)
        {
            gridVertices = new VertexPositionColor[playableHexes.Count * 12];
            for (int i = 0; i < playableHexes.Count; i++)
            {
                Vector3 center = playableHexes[i].Center;
                for (int corner = 0; corner < 6; corner++)
                {
                    gridVertices[i * 12 + corner * 2] = new VertexPositionColor(center + GetCorner(corner), Color.White);
                    gridVertices[i * 12 + corner * 2 + 1] = new VertexPositionColor(center + GetCorner(corner + 1), Color.White);
                }
            }
        }

        public void Draw(GraphicsDevice device, BasicEffectManager basicEffect)
        {
            basicEffect.SetWorld(Vector3.Zero);
            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.LineList, gridVertices, 0, gridVertices.Length / 2);
            }
        }

        #region Board pieces

        /// <summary>
        /// The tile already laid on a room cell, or null: its shape and turn from the room id, its
        /// depth from its row, and its bazaar, bank or fountain from the hundreds.
        /// </summary>
        public Tile InitRooms(int x, int y, int tilesetNo)
        {
            int id = mapData.playableHexMap[x, y];
            if (!IsRoom(id))
                return null;

            PlayHex hex = playableHexes[hexIndices[x, y]];
            Tile tile = new Tile(hex.Center, 1f, hex.index, hex.Depth, ROOM_SHAPES[id / 10 % 10], tilesetNo);
            tile.Rotation = id % 10 - 1;
            tile.HasBazaar = id / 100 == 3;
            tile.HasBank = id / 100 == 4;
            tile.HasFountain = id / 100 == 5;
            return tile;
        }

        /// <summary>
        /// Ring cells are all drawn as the plain ring piece LocalGamePhase also lays on unclaimed
        /// camps.
        /// </summary>
        public OuterHex InitBorder(int x, int y)
        {
            int id = mapData.playableHexMap[x, y];
            if (id > 200 && id < 300)
                return new OuterHex(GetCenter(x, y), 1, false, 1);
            return null;
        }

        public BlankHex InitBlankHexes(int x, int y)
        {
            if (mapData.playableHexMap[x, y] == 1)
                return new BlankHex(GetCenter(x, y), hexIndices[x, y], playableHexes[hexIndices[x, y]].Depth);
            return null;
        }

        #endregion

        #region Mining camps

        public int GetNumMiningCamps()
        {
            return campIndices.Count;
        }

        /// <summary>
        /// The center of the camp's left hex.
        /// </summary>
        public Vector3 GetMiningCampCenter(int camp)
        {
            return playableHexes[campIndices[camp][0]].Center;
        }

        /// <summary>
        /// The camps must come in the order of GetMiningCampCenter.
        /// </summary>
        public void InitMiningCamps(List<MiningCamp> miningCamps)
        {
            for (int i = 0; i < miningCamps.Count; i++)
            {
                miningCamps[i].MapIndices = campIndices[i];
            }
        }

        /// <summary>
        /// The camp hex last centered on, or -1.
        /// </summary>
        public int IsLookingMiningCamp()
        {
            for (int i = 0; i < campIndices.Count; i++)
            {
                if (Array.IndexOf(campIndices[i], lastCentered) != -1)
                    return lastCentered;
            }
            return -1;
        }

        /// <summary>
        /// An unclaimed camp: its mine hex becomes an ordinary unexplored hex.
        /// </summary>
        public void CleanUpMiningCamps(int[] mapIndices)
        {
            playableHexes[mapIndices[2]].Openings = Openings.NONE;
        }

        /// <summary>
        /// A claimed camp: its mine hex is the start hex, open on every side, and both camp hexes
        /// lead down beside it. The computer's tile search only tries hexes next to a dug hex it
        /// can walk into from the mine, so the camp hexes give it its first places.
        /// </summary>
        public void CleanUpUsedCamps(int[] mapIndices)
        {
            playableHexes[mapIndices[0]].Openings = Openings.LOWERLEFT | Openings.LOWERRIGHT;
            playableHexes[mapIndices[1]].Openings = Openings.LOWERLEFT | Openings.LOWERRIGHT;
            playableHexes[mapIndices[2]].Openings = Openings.UPPERLEFT | Openings.LEFT | Openings.LOWERLEFT |
                                                    Openings.LOWERRIGHT | Openings.RIGHT | Openings.UPPERRIGHT;
            playableHexes[mapIndices[2]].IsStarthex = true;

            for (int i = 0; i < 3; i++)
            {
                CloseRoads(mapIndices[i]);
            }
        }

        #endregion

        #region Hex rules

        public void UpdateHexOpenings(TilesetType tilesetType, int rotation)
        {
            UpdateHexOpenings(tilesetType, rotation, lastCentered);
        }

        /// <summary>
        /// Gives the hex the openings of the tile placed on it, then closes every road between it
        /// and a neighbour that has no matching opening.
        /// </summary>
        public void UpdateHexOpenings(TilesetType tilesetType, int rotation, int index)
        {
            playableHexes[index].SetOpenings(tilesetType, rotation);
            CloseRoads(index);
        }

        public bool TestCurrentHexOpenings(Depth depth, TilesetType tilesetType, int rotation)
        {
            return TestCurrentHexOpenings(depth, tilesetType, rotation, lastCentered);
        }

        /// <summary>
        /// A tile fits an unexplored hex of its own depth when at least one of its roads meets a
        /// neighbour's opening.
        /// </summary>
        public bool TestCurrentHexOpenings(Depth depth, TilesetType tilesetType, int rotation, int hexId)
        {
            PlayHex hex = playableHexes[hexId];
            if (hex.Openings != Openings.NONE || hex.Depth != depth)
                return false;

            testHex.Openings = Openings.NONE;
            testHex.SetOpenings(tilesetType, rotation);

            for (int side = 0; side < 6; side++)
            {
                int neighbour = GetNeighbour(hex, side);
                if ((testHex.Openings & SIDES[side]) == SIDES[side] && neighbour != -1 &&
                    (playableHexes[neighbour].Openings & SIDES[(side + 3) % 6]) == SIDES[(side + 3) % 6])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the stairs of the hex and of its four diagonal neighbours: a hex has stairs on each
        /// diagonal side that is a road into its neighbour.
        /// </summary>
        public void SetStairsByHex(int index)
        {
            PlayHex hex = playableHexes[index];
            SetStairs(index);
            foreach (int side in DIAGONALS)
            {
                if (GetNeighbour(hex, side) != -1)
                    SetStairs(GetNeighbour(hex, side));
            }
        }

        /// <summary>
        /// A hex with a lantern is lit and lights its tile fully; a tile joined by a road to a lit
        /// hex takes light from that side. Bazaars, banks and fountains take their tile's light.
        /// </summary>
        public void SetLightingFlags(List<Tile> tiles, List<Bazaar> bazaars, List<Bank> banks, List<Fairy> fountains)
        {
            for (int i = 0; i < playableHexes.Count; i++)
            {
                playableHexes[i].IsLit = playableHexes[i].HasLantern;
            }

            for (int i = 0; i < tiles.Count; i++)
            {
                PlayHex hex = playableHexes[tiles[i].Index];
                tiles[i].ClearTileLightType();
                if (hex.IsLit)
                {
                    tiles[i].AddLightDirection(TileLightType.FULL);
                    continue;
                }
                for (int side = 0; side < 6; side++)
                {
                    if (IsConnected(hex, side) && playableHexes[GetNeighbour(hex, side)].IsLit)
                        tiles[i].AddLightDirection(SIDE_LIGHTS[side]);
                }
            }

            for (int i = 0; i < bazaars.Count; i++)
                bazaars[i].TileLightType = GetTileLightType(tiles, bazaars[i].PlayHexIndex);
            for (int i = 0; i < banks.Count; i++)
                banks[i].TileLightType = GetTileLightType(tiles, banks[i].PlayHexIndex);
            for (int i = 0; i < fountains.Count; i++)
                fountains[i].TileLightType = GetTileLightType(tiles, fountains[i].PlayHexIndex);
        }

        /// <summary>
        /// The (column, row) of the hex under the point, or (-1, -1).
        /// </summary>
        public Vector2 GetCurrentHex(Vector3 position)
        {
            int index = GetCurrentHex(position, true);
            if (index == -1)
                return new Vector2(-1, -1);
            return new Vector2(playableHexes[index].Column, playableHexes[index].Row);
        }

        /// <summary>
        /// The index of the hex under the point (the nearest hex center within half a tile
        /// length), or -1. The flag only tells this form from the one above.
        /// </summary>
        public int GetCurrentHex(Vector3 position, bool returnIndex)
        {
            int nearest = -1;
            float nearestDistance = tileLength * tileLength / 4;
            for (int i = 0; i < playableHexes.Count; i++)
            {
                float dx = playableHexes[i].Center.X - position.X;
                float dz = playableHexes[i].Center.Z - position.Z;
                if (dx * dx + dz * dz <= nearestDistance)
                {
                    nearest = i;
                    nearestDistance = dx * dx + dz * dz;
                }
            }
            return nearest;
        }

        /// <summary>
        /// The center of the hex under the point, or Vector3.Zero.
        /// </summary>
        public Vector3 GetNearestCenter(Vector3 position)
        {
            int index = GetCurrentHex(position, true);
            if (index == -1)
                return Vector3.Zero;
            return playableHexes[index].Center;
        }

        /// <summary>
        /// As above for the look-at point; the hex found becomes LastCentered.
        /// </summary>
        public Vector3 GetNearestCenter(BoundingSphere lookAt)
        {
            int index = GetCurrentHex(lookAt.Center, true);
            if (index == -1)
                return Vector3.Zero;
            lastCentered = index;
            return playableHexes[index].Center;
        }

        /// <summary>
        /// The hexes a dwarf can walk to along connected roads with the moves it has left, its own
        /// hex first. A hex holding monsters or another team's dwarves ends a walk in a fight, so
        /// no walk goes on past it.
        /// </summary>
        public List<int> GetValidHexMoveListForIndividualDwarf(int mapIndex, int movesRemaining)
        {
            List<int> validIndices = new List<int>();
            validIndices.Add(mapIndex);
            PlayerColor owner = playableHexes[mapIndex].Owner;

            int stepStart = 0;
            for (int step = 0; step < movesRemaining; step++)
            {
                int stepEnd = validIndices.Count;
                for (int i = stepStart; i < stepEnd; i++)
                {
                    PlayHex hex = playableHexes[validIndices[i]];
                    if (i > 0 && (hex.Monsters.Count > 0 || (hex.HasDwarves() && hex.Owner != owner)))
                        continue;

                    for (int side = 0; side < 6; side++)
                    {
                        if (IsConnected(hex, side) && !validIndices.Contains(GetNeighbour(hex, side)))
                            validIndices.Add(GetNeighbour(hex, side));
                    }
                }
                stepStart = stepEnd;
            }
            return validIndices;
        }

        #endregion

        #region Loading through MapLoader

        public List<TreasurePile> LoadMapTreasurePiles(GraphicsDevice device, DelveDeeper dd, MapLoader mapLoader)
        {
            List<TreasurePile> treasurePiles = mapLoader.GetTreasurePiles(dd);
            for (int i = 0; i < treasurePiles.Count; i++)
            {
                treasurePiles[i].SetOriginFromSerialization = playableHexes[treasurePiles[i].MapIndex].Center;
                treasurePiles[i].SetUpSerializedTreasurePilesForPlay();
                treasurePiles[i].Load(device);
                playableHexes[treasurePiles[i].MapIndex].TreasureIndex = i;
            }
            return treasurePiles;
        }

        /// <summary>
        /// Each relic is rolled afresh for its depth; ArrangeRelicsOnPlayHex places them after.
        /// </summary>
        public List<Relic> LoadMapRelics(GraphicsDevice device, DelveDeeper dd, MapLoader mapLoader)
        {
            List<Relic> relics = mapLoader.GetRelics(dd);
            for (int i = 0; i < relics.Count; i++)
            {
                relics[i].SetUpSerializedRelicsForPlay(dd.randomClass, dd.options.MonsterSaturation);
                relics[i].Origin = playableHexes[relics[i].MapIndex].Center;
                relics[i].Load(device);
                playableHexes[relics[i].MapIndex].relicIndices.Add(i);
            }
            return relics;
        }

        public void LoadMapMonsters(GraphicsDevice device, ContentManager content, MonsterManager monsterManager, MapLoader mapLoader, DelveDeeper dd)
        {
            List<SeralizableMonster> monsters = mapLoader.GetMonsters(dd);
            for (int i = 0; i < monsters.Count; i++)
            {
                monsterManager.AddSpecificMonsterToHex(monsters[i].monsterType, device, content,
                    playableHexes[monsters[i].MapIndex], monsters[i].MapIndex, dd.randomClass, dd.options.MonsterSaturation);
            }
        }

        public List<Treasure> LoadMapTreasures(GraphicsDevice device, MapLoader mapLoader, DelveDeeper dd)
        {
            List<Treasure> treasures = mapLoader.GetTreasures(dd);
            for (int i = 0; i < treasures.Count; i++)
            {
                Vector3 center = playableHexes[treasures[i].MapIndex].Center;
                treasures[i].Origin = new Vector3(center.X, 0.025f, center.Z);
                treasures[i].Scale = 1;
                treasures[i].Load(device);
                playableHexes[treasures[i].MapIndex].AvailableTreasure = treasures[i];
            }
            return treasures;
        }

        public List<MonsterParty> LoadMonsterParty(Depth depth, MapLoader mapLoader, DelveDeeper dd)
        {
            return mapLoader.GetMonsterParties(dd, depth);
        }

        #endregion

        #region Private methods

        // a tunnel (1xx), or one with a bazaar (3xx), a bank (4xx) or a fountain (5xx)
        private static bool IsRoom(int id)
        {
            return id / 100 == 1 || id / 100 == 3 || id / 100 == 4 || id / 100 == 5;
        }

        private Vector3 GetCenter(int x, int y)
        {
            return new Vector3(startWidth + x * tileWidth + (y % 2) * tileWidth / 2, 0, startDepth - y * ROW_SPACING);
        }

        private int GetIndex(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Length)
                return -1;
            return hexIndices[x, y];
        }

        private int GetNeighbour(PlayHex hex, int side)
        {
            switch (side)
            {
                case 0: return hex.UR_index;
                case 1: return hex.R_index;
                case 2: return hex.LR_index;
                case 3: return hex.LL_index;
                case 4: return hex.L_index;
                default: return hex.UL_index;
            }
        }

        /// <summary>
        /// A road on the side that the neighbour there answers with its own.
        /// </summary>
        private bool IsConnected(PlayHex hex, int side)
        {
            int neighbour = GetNeighbour(hex, side);
            return (hex.Openings & SIDES[side]) == SIDES[side] && neighbour != -1 &&
                   (playableHexes[neighbour].Openings & SIDES[(side + 3) % 6]) == SIDES[(side + 3) % 6];
        }

        /// <summary>
        /// A road that leads into no hex, or into a dug hex with no matching opening, is closed;
        /// so is a neighbour's road into this hex where this hex has no opening.
        /// </summary>
        private void CloseRoads(int index)
        {
            PlayHex hex = playableHexes[index];
            for (int side = 0; side < 6; side++)
            {
                int neighbour = GetNeighbour(hex, side);
                Openings back = SIDES[(side + 3) % 6];
                if ((hex.Openings & SIDES[side]) == SIDES[side])
                {
                    if (neighbour == -1 || (playableHexes[neighbour].Openings != Openings.NONE &&
                                            (playableHexes[neighbour].Openings & back) != back))
                        hex.Openings &= ~SIDES[side];
                }
                else if (neighbour != -1 && (playableHexes[neighbour].Openings & back) == back)
                {
                    playableHexes[neighbour].Openings &= ~back;
                }
            }
        }

        private void SetStairs(int index)
        {
            PlayHex hex = playableHexes[index];
            Stairs stairs = Stairs.DONTUSE;
            if (IsConnected(hex, 0))
                stairs |= Stairs.UPPERRIGHT;
            if (IsConnected(hex, 2))
                stairs |= Stairs.LOWERRIGHT;
            if (IsConnected(hex, 3))
                stairs |= Stairs.LOWERLEFT;
            if (IsConnected(hex, 5))
                stairs |= Stairs.UPPERLEFT;
            if (stairs == Stairs.DONTUSE)
                stairs = Stairs.NONE;
            hex.Stairs = stairs;
        }

        private TileLightType GetTileLightType(List<Tile> tiles, int index)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == index)
                    return tiles[i].TileLightType;
            }
            return TileLightType.NONE;
        }

        // the corners of a hex, clockwise from its top point
        private Vector3 GetCorner(int corner)
        {
            switch (corner % 6)
            {
                case 0: return new Vector3(0, 2, -tileLength / 2);
                case 1: return new Vector3(tileWidth / 2, 2, -tileLength / 4);
                case 2: return new Vector3(tileWidth / 2, 2, tileLength / 4);
                case 3: return new Vector3(0, 2, tileLength / 2);
                case 4: return new Vector3(-tileWidth / 2, 2, tileLength / 4);
                default: return new Vector3(-tileWidth / 2, 2, -tileLength / 4);
            }
        }

        #endregion

        /*** GETTERS AND SETTERS ***/

        public int Width
        {
            get { return mapData.width; }
        }

        public int Length
        {
            get { return mapData.height; }
        }

        public float StartWidth
        {
            get { return startWidth; }
        }

        public float StartDepth
        {
            get { return startDepth; }
        }

        public int LastCentered
        {
            get { return lastCentered; }
        }
    }
}
