/*
 * Draws a flat black hexagon at a per-instance center, with every instance sharing one static set
 * of geometry. Load builds the seven vertices, the eighteen indices and the GPU vertex and index
 * buffers, each behind its own null check, so only the first call does work and later calls reuse
 * the shared data. Draw hands the center to the effect manager, then for every pass binds the
 * shared buffers and draws six triangles that fan out from the center vertex. Load must run before
 * any Draw, since the buffers start out null.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace DelveDeeper.Graphics
{
    public class BlackHex
    {
        // BEGIN: constants ----------------------------------------------------
        const float WIDTH = 352.0f;
        /// <summary>
        /// Tip-to-tip length along Z; the two tips sit at Z = ±202.
        /// </summary>
        const float LENGTH = 404.0f;
        /// <summary>
        /// About 0.288675; multiplied by WIDTH it gives about 101.61, the Z of the four side
        /// corners.
        /// </summary>
        const float HALF_DIV_SQRT_3 = 0.5f / 1.73205081f;
        const float PI_OVER_THREE = MathHelper.Pi / 3f;
        // END: constants ------------------------------------------------------

        // BEGIN: private variables --------------------------------------------
        Vector3 center;
        /// <summary>
        /// These four static fields are shared by every hexagon and are filled once, on the device
        /// passed to the first Load call.
        /// </summary>
        static int[] indices;
        static VertexPositionColor[] vertices;
        static VertexDeclaration vertexDeclaration;

        static VertexBuffer vertexBuffer;
        static IndexBuffer indexBuffer;
        // END: private variables ----------------------------------------------

        // BEGIN: public properties --------------------------------------------
        public Vector3 Center
        {
            get { return center; }
        }
        // END: public properties ----------------------------------------------

        // BEGIN: public methods -----------------------------------------------
        public BlackHex(Vector3 incCenter)
        {
            // The center is the only per-instance state and is used as the world position when
            // drawing.
            this.center = incCenter;
        }

        /// <summary>
        /// Vertices and indices are generated before the buffers, because each buffer is sized from
        /// the matching array's Length.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            // Generate the list of vertices
            if (vertices == null)
            {
                LoadVerticies(device);
            }

            // Generate the list of indices
            if (indices == null)
            {
                LoadIndices();
            }

            // Create and fill the vertex buffer
            if (vertexBuffer == null)
            {
                // Vertex count; the vertex type gives the size of one vertex
                vertexBuffer = new VertexBuffer(device, typeof(VertexPositionColor),
                    vertices.Length,
                    BufferUsage.WriteOnly);
                // Copies all 7 vertices into the buffer once; later Load calls skip this because
                // the buffer is no longer null.
                vertexBuffer.SetData<VertexPositionColor>(vertices);
            }

            // Fill the index buffer
            if (indexBuffer == null)
            {
                // 32-bit indices, 18 entries, matching the array built in LoadIndices.
                indexBuffer = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits,
                    indices.Length, BufferUsage.WriteOnly);

                indexBuffer.SetData(indices);
            }
        }

        /// <summary>
        /// Load must run first so the shared buffers exist.
        /// </summary>
        public void Draw(GraphicsDevice device, BasicEffectManager basicEffect)
        {
            // Set before the pass loop, so this hexagon's position is in place before any pass is
            // applied.
            basicEffect.SetWorld(center);

            foreach (EffectPass effectPass in
                basicEffect.Effect.CurrentTechnique.Passes)
            {
                effectPass.Apply();

                device.SetVertexBuffer(vertexBuffer);
                device.Indices = indexBuffer;
                // Draws from 7 vertices starting at index 0, producing 6 triangles that use all 18
                // indices; these counts must change along with the vertex and index tables.
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
                    7, 0, 6);


            }
        }
        // END: public methods -------------------------------------------------

        // BEGIN: private methods ----------------------------------------------
        private static void LoadVerticies(GraphicsDevice device)
        {
            // A couple of constants used to calculate vertices
            float x = WIDTH / 2f;
            // With WIDTH 352, x = 176 and z ≈ 352 × 0.288675 ≈ 101.61.
            float z = WIDTH * HALF_DIV_SQRT_3;

            // Every vertex has Y = 1.0 and the color black, so the hexagon is a flat black plate
            // one unit above its center's height.
            vertices = new VertexPositionColor[7];
            // Center vertex
            vertices[0].Position.X = 0.0f;
            vertices[0].Position.Y = 1.0f;
            vertices[0].Position.Z = 0.0f;
            vertices[0].Color = Color.Black;

            // Corners 1 to 6 run around the rim: the tip at -Z, the two -X corners, the tip at +Z,
            // then the two +X corners.
            vertices[1].Position.X = 0.0f;
            vertices[1].Position.Y = 1.0f;
            vertices[1].Position.Z = -(LENGTH / 2.0f);
            vertices[1].Color = Color.Black;

            vertices[2].Position.X = -x;
            vertices[2].Position.Y = 1.0f;
            vertices[2].Position.Z = -z;
            vertices[2].Color = Color.Black;

            vertices[3].Position.X = -x;
            vertices[3].Position.Y = 1.0f;
            vertices[3].Position.Z = z;
            vertices[3].Color = Color.Black;

            vertices[4].Position.X = 0.0f;
            vertices[4].Position.Y = 1.0f;
            vertices[4].Position.Z = (LENGTH / 2.0f);
            vertices[4].Color = Color.Black;

            vertices[5].Position.X = x;
            vertices[5].Position.Y = 1.0f;
            vertices[5].Position.Z = z;
            vertices[5].Color = Color.Black;

            vertices[6].Position.X = x;
            vertices[6].Position.Y = 1.0f;
            vertices[6].Position.Z = -z;
            vertices[6].Color = Color.Black;

        }

        private static void LoadIndices()
        {
            // The array is allocated only once; later calls overwrite the same 18 entries.
            if (indices == null)
            {
                indices = new int[6 * 3];
            }
            // Each group of three joins the center vertex 0 with two neighbouring rim corners, for
            // example (2,1,0) and (3,2,0), so the six groups cover the six wedges of the hexagon.
            indices[0] = 2;
            indices[1] = 1;
            indices[2] = 0;
            indices[3] = 3;
            indices[4] = 2;
            indices[5] = 0;
            indices[6] = 3;
            indices[7] = 0;
            indices[8] = 4;
            indices[9] = 4;
            indices[10] = 0;
            indices[11] = 5;
            indices[12] = 0;
            indices[13] = 6;
            indices[14] = 5;
            indices[15] = 0;
            indices[16] = 1;
            indices[17] = 6;
        }
        // END: private methods ------------------------------------------------
    }
}
