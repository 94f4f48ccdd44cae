/*
 * Bundles a depth, map index, rotation and tileset type; mapIndex starts at -1 when constructed.
 */
using DelveDeeper.Graphics;

namespace DelveDeeper.Monsters
{
    public class GoodHexReturns
    {
        public Depth depth;
        public int mapIndex;
        public int rotation;
        public TilesetType tilesetType;

        public GoodHexReturns()
        {
            mapIndex   = -1;
        }
    }
}
