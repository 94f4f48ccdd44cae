/*
 * Draws one flat textured rectangular tile at a world position through a BasicEffectManager, in a
 * plain version and two light-tinted versions. The constructors store the centre, the index and
 * the depth. Load builds six vertices once, and the index picks which part of the texture they
 * sample. Each draw call moves the quad to center with SetWorld, binds the given texture, then
 * draws two triangles for every pass of the effect's current technique.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DelveDeeper.Graphics
{
    public class BlankHex
    {
        /// <summary>
        /// Sizes in local units along X (WIDTH) and Z (LENGTH); the quad spans half of each either
        /// side of its origin, so X runs from -177 to 177 and Z from -203 to 203.
        /// </summary>
        private const float WIDTH = 354f;
        private const float LENGTH = 406f;
        private const float HALF_DIV_SQRT_3 = 0.288675135F; // (0.5 / (float)Math.Sqrt(3.0))
        private const float PI_OVER_THREE = 1.04719758F;
        private int index;
        private static int[] indices;
        private VertexPositionNormalTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Passed to SetWorld on every draw, so changing center moves the tile without rebuilding
        /// its vertices.
        /// </summary>
        public Vector3 center;
        Depth depth;

        public BlankHex(Vector3 incCenter, int incIndex, Depth incDepth)
        {
            center = incCenter;
            index = incIndex;
            depth = incDepth;
        }

        /// <summary>
        /// Leaves index at 0 and depth at its default, so this tile samples the first texture cell
        /// (U 0 to 0.5, V 0 to 1/3).
        /// </summary>
        public BlankHex(Vector3 incCenter)
        {
            center = incCenter;
        }

        /// <summary>
        /// This must run before any Draw call. The vertices stay null until then.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            LoadVerticies(device);
        }

        public void Draw(GraphicsDevice device, BasicEffectManager basicEffect, Texture2D blankHexTexture)
        {
            // World and texture are set before the passes because pass.Apply sends the effect's
            // current state to the device.
            basicEffect.SetWorld(center);
            basicEffect.SetTexture(blankHexTexture);


            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();


                // Render the hex
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }
        }

        public void DrawAsInvalid(GraphicsDevice device, BasicEffectManager basicEffect, Texture2D blankHexTexture)
        {
            // Draw sets neither light colour, so it uses whatever was last set; both tinted
            // variants therefore reset ambient and diffuse to one when they finish.
            basicEffect.SetWorld(center);
            basicEffect.SetTexture(blankHexTexture);
            // Full red ambient, with diffuse weighted threefold toward red.
            basicEffect.SetAmbientLightColor(new Vector3(1.0f, 0.0f, 0.0f));
            basicEffect.SetDiffuseLightColor(new Vector3(3.0f, 1.0f, 1.0f));


            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();


                // Render the hex
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }
            basicEffect.SetAmbientLightColor(Vector3.One);
            basicEffect.SetDiffuseLightColor(Vector3.One);
        }

        public void DrawAsValid(GraphicsDevice device, BasicEffectManager basicEffect, Texture2D blankHexTexture)
        {
            basicEffect.SetWorld(center);
            basicEffect.SetTexture(blankHexTexture);
            // Ambient and diffuse are both weighted toward the green channel.
            basicEffect.SetAmbientLightColor(new Vector3(0.8f, 1.0f, 0.3f));
            basicEffect.SetDiffuseLightColor(new Vector3(2.0f, 3.0f, 1.0f));


            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();


                // Render the hex
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }
            basicEffect.SetAmbientLightColor(Vector3.One);
            basicEffect.SetDiffuseLightColor(Vector3.One);
        }

        private void LoadVerticies(GraphicsDevice device)
        {
            // Picks a cell in a grid two columns wide and three rows high: i is the column plus
            // one (1 or 2) and j is the row (0 to 2). For index 5, i = 2 and j = 2, giving U 0.5
            // to 1 and V 2/3 to 1. Indices 0 to 5 map to six distinct cells, and index 6 repeats
            // index 0. A negative index gives negative remainders in C#, so the coordinates fall
            // outside 0 to 1.
            int j = index % 3;
            int i = (index % 2) + 1;

            // Two triangles, 0-1-2 and 3-4-5, share the diagonal from (-W/2, -L/2) to (W/2, L/2)
            // and together cover the rectangle. Every vertex sits at local Y = 1 with an upward
            // normal.
            vertices = new VertexPositionNormalTexture[6];

            vertices[0].Position.X = -(WIDTH / 2);
            vertices[0].Position.Y = 1;
            vertices[0].Position.Z = -(LENGTH / 2);
            vertices[0].Normal = Vector3.UnitY;
            // -X corners take the cell's left U and +X corners its right U; -Z corners take the
            // top V j/3 and +Z corners the bottom V (j+1)/3.
            vertices[0].TextureCoordinate.X = ((i - 1) / 2.0f);
            vertices[0].TextureCoordinate.Y = (j / 3.0f);

            vertices[1].Position.X = WIDTH / 2;
            vertices[1].Position.Y = 1;
            vertices[1].Position.Z = (LENGTH / 2);
            vertices[1].Normal = Vector3.UnitY;
            vertices[1].TextureCoordinate.X = (i / 2.0f);
            vertices[1].TextureCoordinate.Y = ((j + 1) / 3.0f);

            vertices[2].Position.X = -(WIDTH / 2);
            vertices[2].Position.Y = 1;
            vertices[2].Position.Z = (LENGTH / 2);
            vertices[2].Normal = Vector3.UnitY;
            vertices[2].TextureCoordinate.X = ((i - 1) / 2.0f);
            vertices[2].TextureCoordinate.Y = ((j + 1) / 3.0f);

            vertices[3].Position.X = WIDTH / 2;
            vertices[3].Position.Y = 1;
            vertices[3].Position.Z = (LENGTH / 2);
            vertices[3].Normal = Vector3.UnitY;
            vertices[3].TextureCoordinate.X = (i / 2.0f);
            vertices[3].TextureCoordinate.Y = ((j + 1) / 3.0f);

            vertices[4].Position.X = -(WIDTH / 2);
            vertices[4].Position.Y = 1;
            vertices[4].Position.Z = -(LENGTH / 2);
            vertices[4].Normal = Vector3.UnitY;
            vertices[4].TextureCoordinate.X = ((i - 1) / 2.0f);
            vertices[4].TextureCoordinate.Y = (j / 3.0f);

            vertices[5].Position.X = WIDTH / 2;
            vertices[5].Position.Y = 1;
            vertices[5].Position.Z = -(LENGTH / 2);
            vertices[5].Normal = Vector3.UnitY;
            vertices[5].TextureCoordinate.X = (i / 2.0f);
            vertices[5].TextureCoordinate.Y = (j / 3.0f);

        }

        private static void LoadIndices()
        {
            if (indices == null)
                indices = new int[3 * 6];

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

        /// <summary>
        /// The same value LoadVerticies uses to choose the texture cell.
        /// </summary>
        public int Index
        {
            get { return index; }
        }
        public Depth Depth
        {
            get { return depth; }
        }
    }
}
