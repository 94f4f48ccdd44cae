/*
 * Draws a bridge as a textured flat rectangle at a position taken from a tile, and keeps that
 * tile's index and a highlight flag. The six-vertex, two-triangle geometry is a single static
 * array shared by all bridges, and the first Load call builds it. Draw passes the depth, light
 * type, shifted origin, texture and highlight state to the tile effect manager, then sends the
 * vertices straight from memory for every pass, without GPU buffers.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace DelveDeeper.Graphics
{
    public class Bridge
    {
        // BEGIN: constants ----------------------------------------------------
        private const float WIDTH = 250;
        private const float LENGTH = 75;
        /// <summary>
        /// Subtracted from the incoming Z, so the bridge moves 65.5 units toward +Z; an input Z of
        /// 100 gives an origin Z of 165.5.
        /// </summary>
        private const float Z_OFFSET = -65.5f;
        // END: constants ------------------------------------------------------

        // BEGIN: private variables --------------------------------------------
        private int tileIndex;
        private Vector3 origin;
        private static VertexPositionNormalTexture[] vertices;
        private static VertexDeclaration vertexDeclaration;
        /// <summary>
        /// Starts false and is read on every Draw, so setting the property changes the very next
        /// frame.
        /// </summary>
        private bool isHilighted;
        // END: private variables ----------------------------------------------

        // BEGIN: public properties --------------------------------------------
        public int TileIndex
        {
            get { return tileIndex; }
        }

        public bool IsHilighted
        {
            get { return isHilighted; }
            set { isHilighted = value; }
        }
        // END: public properties ----------------------------------------------

        // BEGIN: public methods -----------------------------------------------
        public Bridge(Vector3 incOrigin, int incTileIndex)
        {
            // X and Y are copied unchanged; only Z is shifted.
            origin.X = incOrigin.X;
            origin.Y = incOrigin.Y;
            origin.Z = incOrigin.Z - Z_OFFSET;
            this.tileIndex = incTileIndex;
        }

        /// <summary>
        /// Only the first call on any bridge builds the shared vertices; later calls on any
        /// instance do nothing.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            if (vertices == null)
            {
                InitVertices(device);
            }
        }

        /// <summary>
        /// Load must have run on some bridge first, or the static vertex data is still null when
        /// drawn.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D bridgeTexture,
            Depth depth, TileLightType tileLightType, TileEffectManager tileEffect)
        {
            // The per-instance values are handed to the effect before the pass loop, so each Apply
            // uses this bridge's origin, texture and highlight state.
            tileEffect.SetEffectParams(depth, tileLightType, origin, 1f,
                bridgeTexture, false, isHilighted);
            foreach (EffectPass effectPass in
                tileEffect.Effect.CurrentTechnique.Passes)
            {
                effectPass.Apply();

                // Two triangles from the shared six-entry array, starting at vertex 0; the
                // vertices are sent from the CPU on every call.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices,
                    0, 2);

            }
        }
        // END: public methods -------------------------------------------------

        // BEGIN: private methods ----------------------------------------------
        private static void InitVertices(GraphicsDevice device)
        {
            // Two separate triangles, (0,1,2) and (3,4,5); vertices 3 and 4 repeat 1 and 0, so
            // both triangles share the diagonal from (-125,-37.5) to (125,37.5).
            vertices = new VertexPositionNormalTexture[6];

            // left top
            vertices[0].Position.X = -(WIDTH / 2f);
            // Every vertex sits at Y = 0.6 with an upward normal, so the bridge is a level plate
            // just above its origin's height.
            vertices[0].Position.Y = 0.6f;
            vertices[0].Position.Z = -(LENGTH / 2f);
            vertices[0].Normal = Vector3.Up;
            // U runs from 0 at -X to 1 at +X and V from 0 at -Z to 1 at +Z, so the whole texture
            // stretches once across the 250 × 75 rectangle.
            vertices[0].TextureCoordinate.X = 0;
            vertices[0].TextureCoordinate.Y = 0;

            // right bottom
            vertices[1].Position.X = (WIDTH / 2f);
            vertices[1].Position.Y = 0.6f;
            vertices[1].Position.Z = (LENGTH / 2f);
            vertices[1].Normal = Vector3.Up;
            vertices[1].TextureCoordinate.X = 1;
            vertices[1].TextureCoordinate.Y = 1;

            // left bottom
            vertices[2].Position.X = -(WIDTH / 2f);
            vertices[2].Position.Y = 0.6f;
            vertices[2].Position.Z = (LENGTH / 2f);
            vertices[2].Normal = Vector3.Up;
            vertices[2].TextureCoordinate.X = 0;
            vertices[2].TextureCoordinate.Y = 1;

            // right bottom
            vertices[3].Position.X = (WIDTH / 2f);
            vertices[3].Position.Y = 0.6f;
            vertices[3].Position.Z = (LENGTH / 2f);
            vertices[3].Normal = Vector3.Up;
            vertices[3].TextureCoordinate.X = 1;
            vertices[3].TextureCoordinate.Y = 1;

            // left top
            vertices[4].Position.X = -(WIDTH / 2f);
            vertices[4].Position.Y = 0.6f;
            vertices[4].Position.Z = -(LENGTH / 2f);
            vertices[4].Normal = Vector3.Up;
            vertices[4].TextureCoordinate.X = 0;
            vertices[4].TextureCoordinate.Y = 0;

            // right top
            vertices[5].Position.X = (WIDTH / 2f);
            vertices[5].Position.Y = 0.6f;
            vertices[5].Position.Z = -(LENGTH / 2f);
            vertices[5].Normal = Vector3.Up;
            vertices[5].TextureCoordinate.X = 1;
            vertices[5].TextureCoordinate.Y = 0;

        }
        // END: private methods ------------------------------------------------
    }
}
