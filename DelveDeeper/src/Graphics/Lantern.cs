/*
 * Draws a 350 × 402 flat textured rectangle at a fixed map position, showing one frame of a sheet
 * laid out in three columns. The constructor decides from depth and the bazaar flag whether it is
 * a lantern, which stays on frame 1, or a brazier, which starts on frame 2 and sits lower. Update
 * then flips a brazier between frames 2 and 3 and rebuilds its vertices, and Draw renders the
 * current quad with lighting off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class Lantern
    {
        private const float WIDTH  = 350.0f;
        private const float LENGTH = 402.0f;

        private const float NEXT_FLAME_DELAY = 250.0f;


        int mapIndex;
        Vector3 origin;
        float textureLocX;
        /// <summary>
        /// Starts at 0, so a brazier's first frame change happens once gt passes 250.
        /// </summary>
        double previousGT;

        VertexPositionTexture[] vertices;

        VertexDeclaration vertexDeclaration;

        bool isMiningCamp;
        bool isBrazier;

        public int MapIndex
        {
            get { return mapIndex; }
        }

        public bool IsMiningCamp
        {
            get { return isMiningCamp; }
        }

        public bool IsBrazier
        {
            get { return isBrazier; }
        }

        public Vector3 Origin
        {
            get { return origin; }
        }

        /// <summary>
        /// DEEP, or isBazaar (which overrides depth), makes a brazier on frame 2; every other case
        /// is a lantern on frame 1. Braziers sit at Y 0.45 and lanterns at 0.9, replacing the Y of
        /// incOrigin.
        /// </summary>
        public Lantern(int incMapIndex, Vector3 incOrigin, Depth depth, bool isMiningCamp, bool isBazaar)
        {
            this.mapIndex = incMapIndex;
            this.origin = incOrigin;
            this.isMiningCamp = isMiningCamp;

            switch (depth)
            {
                case (Depth.DIRT):
                case (Depth.STONE):
                {
                    this.textureLocX = 1.0f;
                    break;
                }

                case (Depth.DEEP):
                {
                    this.textureLocX = 2.0f;
                    this.isBrazier = true;
                    break;
                }

                default:
                {
                    this.textureLocX = 1.0f;
                    break;
                }
            }

            if (isBazaar)
            {
                this.isBrazier = true;
                this.textureLocX = 2.0f;
            }
                
            if (isBrazier)
                origin.Y = 0.45f;

            else
                origin.Y = 0.9f;
        }


        /// <summary>
        /// Builds the quad only on the first call; Update rebuilds it afterwards whenever the frame
        /// changes.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            if (vertices == null)
                LoadVerticies(device);
        }


        public void Update(GraphicsDevice device, double gt)
        {
            // Frame 1 marks a static lantern; only braziers, which start on frame 2, animate.
            if (textureLocX == 1.0f)
                return;

            if (gt > previousGT + NEXT_FLAME_DELAY)
            {
                // Frames cycle 2, 3, 2: after 3 the increment gives 4, which wraps back to 2. The
                // values stay whole numbers, so the exact float comparisons hold.
                textureLocX++;

                if (textureLocX == 4.0f)
                {
                    textureLocX = 2.0f;
                }

                // A fresh vertex array is built with the new U range.
                LoadVerticies(device);

                previousGT = gt;
            }
        }


        public void Draw(GraphicsDevice device, Texture2D lanternTexture, BasicEffectManager basicEffect)
        {
            basicEffect.SetWorld(origin);

            basicEffect.Effect.Texture = lanternTexture;
            // Lighting off: these quads carry no normals, and the unlit colour equals the lit one here.
            basicEffect.Effect.LightingEnabled = false;


            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Point sampling with clamping keeps the pixel art sharp and avoids filtering in
                // texels from the neighbouring frame column.
                device.SamplerStates[0] = SamplerState.PointClamp;


                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }
            // Lighting is switched back on for the effect's next user.
            basicEffect.Effect.LightingEnabled = true;

        }


        private void LoadVerticies(GraphicsDevice device)
        {
            vertices = new VertexPositionTexture[6];

            vertices[0].Position               = new Vector3(-WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            // Frame f spans U from (f-1)/3 to f/3, so frame 2 maps 0.333 to 0.667. Left maps to
            // the lower U here, so the frame is not mirrored.
            vertices[0].TextureCoordinate.X    = ((textureLocX - 1.0f) / 3.0f);
            vertices[0].TextureCoordinate.Y    = 0.0f;

            vertices[1].Position               = new Vector3(WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[1].TextureCoordinate.X    = ((textureLocX) / 3.0f);
            vertices[1].TextureCoordinate.Y    = 1.0f;

            vertices[2].Position               = new Vector3(-WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[2].TextureCoordinate.X    = ((textureLocX - 1.0f) / 3.0f);
            vertices[2].TextureCoordinate.Y    = 1.0f;

            vertices[3].Position               = new Vector3(WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[3].TextureCoordinate.X    = ((textureLocX) / 3.0f);
            vertices[3].TextureCoordinate.Y    = 1.0f;

            vertices[4].Position               = new Vector3(-WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            vertices[4].TextureCoordinate.X    = ((textureLocX - 1.0f) / 3.0f);
            vertices[4].TextureCoordinate.Y    = 0.0f;

            vertices[5].Position               = new Vector3(WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            vertices[5].TextureCoordinate.X    = ((textureLocX) / 3.0f);
            vertices[5].TextureCoordinate.Y    = 0.0f;

        }
    }
}
