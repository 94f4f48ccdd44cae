/*
 * Draws the twelve edges of a bounding box as colored lines. Each Render call copies the box
 * corners into one static vertex array and draws it through a shared BasicEffect with vertex
 * colors and no lighting. World is never set, so the effect keeps its default identity and the
 * corners are used as world positions.
 */
namespace DelveDeeper.Utilities
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    #endregion

    public static class BoundingBoxRenderer
    {
        #region Fields

        private static BasicEffect effect;
        private static VertexDeclaration vertDecl;
        private static VertexPositionColor[] verts = new VertexPositionColor[8];
        /// <summary>
        /// These are pairs of corner indices, one line per pair. The first row loops corners 0 to
        /// 3, the second joins each corner i to i+4, and the third loops corners 4 to 7. That gives
        /// 24 indices and 12 lines.
        /// </summary>
        private static int[] indices = {
                                0,1, 1,2, 2,3, 3,0,
                                0,4, 1,5, 2,6, 3,7,
                                4,5, 5,6, 6,7, 7,4 };

        #endregion
    
        #region Methods

        public static void Render(BoundingBox box, GraphicsDevice graphicsDevice, Matrix view, Matrix projection, Color color)
        {
            // The effect is built once, on the device passed in the first time.
            // Later calls reuse it even if a different device is passed.
            if (effect == null)
            {
                effect = new BasicEffect(graphicsDevice);
                effect.VertexColorEnabled = true;
                effect.LightingEnabled = false;
            }

            Vector3[] corners = box.GetCorners();
            // All eight entries are overwritten on each call, so no position or color carries over
            // from a previous box.
            for (int i = 0; i < 8; i++)
            {
                verts[i].Position = corners[i];
                verts[i].Color = color;
            }

            effect.View = view;
            effect.Projection = projection;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.LineList,
                    verts, 0, 8,
                    indices, 0, indices.Length / 2);
            }
        }

        #endregion
    }
}
