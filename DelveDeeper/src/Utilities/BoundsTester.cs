/*
 * Draws a flat, half-transparent rectangle in 3D space. The constructor stores a size and an
 * origin, Load builds a six-vertex quad once, and Draw passes the origin and an alpha of 0.5 to
 * the effect manager before rendering the quad with the given texture. Load must be called before
 * Draw, which otherwise has no vertices to send.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;

namespace DelveDeeper.Utilities {
    public class BoundsTester {

        Rectangle bounds;
        Vector3 origin;
        VertexPositionTexture[] vertices;
        VertexDeclaration vertexDeclaration;

        public BoundsTester(Rectangle bounds, Vector3 origin) {
            this.bounds = bounds;
            this.origin = origin;
        }

        #region load

        public void Load(GraphicsDevice device) {
            // Builds the quad only once, so repeated Load calls reuse it.
            if (vertices == null) {
                LoadVertices(device);
            }
        }

        #endregion

        #region draw

        /// <summary>
        /// Sends both triangles in each pass of the current technique; a count of 2 with
        /// TriangleList reads all six vertices.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D blankTexture, BasicEffectManager basicEffect) {
            basicEffect.SetWorldAndAlpha(origin, .5f);

            basicEffect.Effect.Texture = blankTexture;
            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes) {
                pass.Apply();

                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertices, 0, 2);

            }
        }

        #endregion

        #region load vertices

        /// <summary>
        /// Builds two triangles in the XZ plane at y 0, centred on the local origin; bounds of 64
        /// by 32 give X from -32 to 32 and Z from -16 to 16. Texture coordinates run from 0 to 1
        /// across the quad.
        /// </summary>
        private void LoadVertices(GraphicsDevice device) {
            vertices = new VertexPositionTexture[6];
            vertices[0].Position = new Vector3(-bounds.Width * .5f, 0, -bounds.Height * .5f);
            vertices[0].TextureCoordinate.X = 0;
            vertices[0].TextureCoordinate.Y = 0;
            vertices[1].Position = new Vector3(bounds.Width * .5f, 0, bounds.Height * .5f);
            vertices[1].TextureCoordinate.X = 1; 
            vertices[1].TextureCoordinate.Y = 1; 
            vertices[2].Position = new Vector3(-bounds.Width * .5f, 0, bounds.Height * .5f);
            vertices[2].TextureCoordinate.X = 0; 
            vertices[2].TextureCoordinate.Y = 1;
            vertices[3].Position = new Vector3(bounds.Width * .5f, 0, bounds.Height * .5f);
            vertices[3].TextureCoordinate.X = 1; 
            vertices[3].TextureCoordinate.Y = 1; 
            vertices[4].Position = new Vector3(-bounds.Width * .5f, 0, -bounds.Height * .5f);
            vertices[4].TextureCoordinate.X = 0; 
            vertices[4].TextureCoordinate.Y = 0; 
            vertices[5].Position = new Vector3(bounds.Width * .5f, 0, -bounds.Height * .5f);
            vertices[5].TextureCoordinate.X = 1; 
            vertices[5].TextureCoordinate.Y = 0; 

        }

        #endregion
    }
}
