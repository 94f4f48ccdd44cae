using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Represents an Outer Hex on the edge of the Outer Ring
    /// </summary>
    public class OuterHex
    {
        #region Declarations
        // Width and Length of the hex laid end to end
        const float WIDTH = 352f;
        /// <summary>
        /// Texture coordinates are normalised to 0..1, so a half pixel is 0.5 divided by the sheet
        /// size in that axis; the X and Y values differ because the sheet's width and height
        /// differ.
        /// </summary>
        const float LENGTH = 404f;
        // measurement of 0.5p
        const float PIXEL_OFFSET_X = 0.0007143f;
        // measurement of 0.5p
        const float PIXEL_OFFSET_Y = 0.0024876f;

        /// <summary>
        /// Columns run from 1; TileLocX of n maps to the quarter of the sheet from (n-1)*0.25 to
        /// n*0.25, so only 1 to 4 stay on the sheet.
        /// </summary>
        int tileLocX; // X coordinate in Tile Sheet
        /// <summary>
        /// Values 1 and 2 pick the first two rows; any other value falls through to the third row.
        /// </summary>
        int tileLocY; // Y coordinate in Tile Sheet (First Row is 1)
        int index; // the index of this ring in the outer board
        /// <summary>
        /// When set, the left and right texture edges are swapped so the tile is drawn mirrored.
        /// </summary>
        bool flipYAxis; // whether or not it flips UpDown

        VertexPositionNormalTexture[] vertices;
        VertexDeclaration vertexDeclaration;
        Vector3 center;
        #endregion

        #region Constructor
        /// <summary>
        /// Vertices are not built here; Load must be called with a device before Draw, or Draw has
        /// no vertex data.
        /// </summary>
        public OuterHex(Vector3 incCenter, int incIndex, int incTileLocX, bool incFlipYAxis, int tileLocY)
        {
            this.center = incCenter;
            this.index = incIndex;
            this.tileLocX = incTileLocX;
            this.flipYAxis = incFlipYAxis;
            this.tileLocY = tileLocY;
        }

        /// <summary>
        /// Leaves index at its default of zero.
        /// </summary>
        public OuterHex(Vector3 incCenter, int incTileLocX, bool incFlipYAxis, int tileLocY)
        {
            this.center = incCenter;
            this.tileLocX = incTileLocX;
            this.flipYAxis = incFlipYAxis;
            this.tileLocY = tileLocY;
        }
        #endregion

        #region Load
        /// <summary>
        /// Sets up the vertices
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            LoadVerticies(device);
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the two triangles as one flat textured quad placed at center by the effect
        /// parameters.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D outerHexTexture, TexturedColoredEffectManager textureColoredEffect)
        {
            textureColoredEffect.SetEffectParams(this.center, 1f, outerHexTexture);

            // Sampler states are set inside each pass, after pass.Apply, so every pass draws with
            // the same settings.
            foreach (EffectPass pass in textureColoredEffect.Effect.CurrentTechnique.Passes) 
            {
                pass.Apply();
                // Set texture settings.
                // Clamping keeps coordinates at the tile's edge from wrapping round to the
                // opposite side of the sheet.
                // Point filtering reads single texels, so no colour from a neighbouring tile
                // blends in at the tile's edges.
                device.SamplerStates[0] = SamplerState.PointClamp;
                // Draw the sprite.
                device.DrawUserPrimitives(
                PrimitiveType.TriangleList,
                    vertices, 0, 2);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a quad of two triangles, (0,1,2) and (3,4,5), lying flat at height 1 and facing
        /// up along Y. The corners span -WIDTH/2..WIDTH/2 in X and -LENGTH/2..LENGTH/2 in Z, for
        /// example -176..176 and -202..202.
        /// </summary>
        private void LoadVerticies(GraphicsDevice device)
        {
            vertices = new VertexPositionNormalTexture[6];
            // Upper Left Corner
            vertices[0].Position.X = -WIDTH / 2;
            vertices[0].Position.Y = 1;
            vertices[0].Position.Z = -(LENGTH / 2);
            vertices[0].Normal = Vector3.UnitY;
            // Lower Right Corner
            vertices[1].Position.X = WIDTH / 2;
            vertices[1].Position.Y = 1;
            vertices[1].Position.Z = (LENGTH / 2);
            vertices[1].Normal = Vector3.UnitY;
            // Lower Left Corner
            vertices[2].Position.X = -WIDTH / 2;
            vertices[2].Position.Y = 1;
            vertices[2].Position.Z = (LENGTH / 2);
            vertices[2].Normal = Vector3.UnitY;
            // Lower Right Corner
            vertices[3].Position.X = WIDTH / 2;
            vertices[3].Position.Y = 1;
            vertices[3].Position.Z = (LENGTH / 2);
            vertices[3].Normal = Vector3.UnitY;
            // Upper Left Corner
            vertices[4].Position.X = -WIDTH / 2;
            vertices[4].Position.Y = 1;
            vertices[4].Position.Z = -(LENGTH / 2);
            vertices[4].Normal = Vector3.UnitY;
            // Upper Right Corner
            vertices[5].Position.X = WIDTH / 2;
            vertices[5].Position.Y = 1;
            vertices[5].Position.Z = -(LENGTH / 2);
            vertices[5].Normal = Vector3.UnitY;
            // The texture Y ranges for the three rows are the same in both branches; only the X
            // edges are swapped.
            if (!this.flipYAxis)
            {
                // this switch sets texture coordinates appropriately
                if (tileLocY == 1)
                {
                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    // Each tile's coordinates are pulled in by half a pixel from the tile's
                    // border, so point sampling never picks up texels from a neighbouring tile.
                    vertices[0].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.33084574f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.33084574f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.33084574f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                }
                else if (tileLocY == 2)
                {
                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[0].TextureCoordinate.Y = 0.33582094f;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.6641791f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.6641791f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.6641791f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0.33582094f;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0.33582094f;
                }
                else
                {
                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[0].TextureCoordinate.Y = 0.6691543f;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.9975124f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.9975124f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.9975124f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0.6691543f;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0.6691543f;
                }
            }
            else
            {
                // this switch sets texture coordinates appropriately
                if (tileLocY == 1)
                {

                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    // This is mirrored: the left corners take the tile's right edge and the right
                    // corners take its left edge.
                    vertices[0].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.33084574f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.33084574f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.33084574f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0f + PIXEL_OFFSET_Y;
                }
                else if (tileLocY == 2)
                {
                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[0].TextureCoordinate.Y = 0.33582094f;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.6641791f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.6641791f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.6641791f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0.33582094f;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0.33582094f;
                }
                else
                {
                    // Upper Left Corner
                    vertices[0].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[0].TextureCoordinate.Y = 0.6691543f;
                    // Lower Right Corner
                    vertices[1].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[1].TextureCoordinate.Y = 0.9975124f;
                    // Lower Left Corner
                    vertices[2].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[2].TextureCoordinate.Y = 0.9975124f;
                    // Lower Right Corner
                    vertices[3].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[3].TextureCoordinate.Y = 0.9975124f;
                    // Upper Left Corner
                    vertices[4].TextureCoordinate.X = tileLocX * 0.25f - PIXEL_OFFSET_X;
                    vertices[4].TextureCoordinate.Y = 0.6691543f;
                    // Upper Right Corner
                    vertices[5].TextureCoordinate.X = ((tileLocX - 1) * 0.25f) + PIXEL_OFFSET_X;
                    vertices[5].TextureCoordinate.Y = 0.6691543f;
                }
            }
        }
        #endregion

        #region Properties
        public int TileLocX
        {
            get { return this.tileLocX; }
        }

        public Vector3 Center
        {
            get { return this.center; }
        }
        #endregion
    }
}
