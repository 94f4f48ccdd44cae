using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// A tile sheet image with its size in tiles, its kind and its depth layer.
    /// </summary>
    public class Tileset
    {
        /// <summary>
        /// The depth is stored here but has no accessor in this class.
        /// </summary>
        private Depth depth;
        // A set of tiles.

        // The image representing the drawn Tileset
        private Texture2D tilesetTexture;
        // The width of the Tileset (in tiles)
        private int        width;
        // The heigth of the Tileset (in tiles)
        private int        height;
        // The TilesetType -> which sort of tileset
        private TilesetType tilesetType;

        /// <summary>
        /// Constructs a new Tileset object
        /// </summary>
        /// <param name="incWidth">Tileset width in number of Tiles</param>
        /// <param name="incHeight">Tileset height in number of Tiles</param>
        public Tileset(int incWidth, int incHeight, TilesetType incTilesetType, Depth depth)
        {
            // The sizes are counted in tiles, not pixels.
            width = incWidth;
            height = incHeight;
            tilesetType = incTilesetType;
            this.depth = depth;
        }

        /// <summary>
        /// Loads the Tileset image from the content.
        /// </summary>
        /// <param name="content"></param>
        public void LoadContent(ContentManager content, String tilesetName)
        {
            // Load the spritesheet Texture2D.
            tilesetTexture = content.Load<Texture2D>("Tilesets" + @"\" + "final" + @"\" + tilesetName);
        }

        /// <summary>
        /// Uses an already loaded texture in place of the content pipeline. The texture is only
        /// referenced, so whoever supplied it keeps ownership.
        /// </summary>
        public void LoadContent(Texture2D tileset)
        {
            tilesetTexture = tileset;
        }

        /// <summary>
        /// Reads & returns the Tileset texture.
        /// </summary>
        public Texture2D TilesetTexture
        {
            get { return tilesetTexture; }
        }

        /// <summary>
        /// Reads & returns the width of tileset.
        /// </summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Reads & returns the height of tileset.
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Reads & returns the type of tileset.
        /// </summary>
        public TilesetType TilesetType
        {
            get { return tilesetType; }
        }
    }
}
