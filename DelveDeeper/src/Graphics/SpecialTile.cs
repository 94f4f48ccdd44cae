/*
 * Holds a tile's map index and SpecialTileType and declares Load, Init, Update and Draw as virtual
 * methods with empty bodies, so a derived type that does not override one gets a no-op.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class SpecialTile
    {
        public SpecialTile()
        { }

        public int MapIndex
        {
            get
            {
                return mapIndex;
            }
            set
            {
                mapIndex = value;
            }
        }
        public SpecialTileType TileType
        {
            get
            {
                return tileType;
            }
            set
            {
                tileType = value;
            }
        }

        /// <summary>
        /// Until set, these hold 0 and the enum's default value.
        /// </summary>
        private int mapIndex;
        private SpecialTileType tileType;

        public virtual void Draw(GraphicsDevice device, Tileset tileset, Vector3 cameraPos)
        { }

        public virtual void Update(GraphicsDevice device, Matrix curView, Matrix curProj)
        { }

        public virtual void Load(GraphicsDevice device)
        { }

        public virtual void Init(GraphicsDevice device, Matrix curView, Matrix curProj)
        { }
    }
}
