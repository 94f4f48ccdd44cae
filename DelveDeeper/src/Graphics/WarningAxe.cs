/*
 * Draws a 100 × 100 flat textured rectangle at a settable origin in two passes. The first pass
 * draws an alpha texture tinted with a pulsing red colour and blended; the second draws the axe
 * texture with a white diffuse colour. Update drives the pulse, whose colour and direction are
 * static and so shared by every axe. Load must run before Draw, since it builds the vertex array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class WarningAxe
    {
        const float WIDTH = 100.0f;
        const float LENGTH = 100.0f;

        Vector3 origin;

        VertexPositionTexture[] vertices;

        VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Red pulses between about 0.5 and 1.0 while green and blue stay 0.25; being static, it is
        /// shared by every axe.
        /// </summary>
        static Vector3 alphaColor = new Vector3(0.0f, 0.25f, 0.25f);

        static bool isRedRising;

        public Vector3 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public WarningAxe(Vector3 origin)
        {
            this.origin = origin;
        }


        /// <summary>
        /// Rebuilds the vertex array on every call.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            LoadVerticies(device);
        }


        /// <summary>
        /// Each call moves red by 0.01. From the starting 0, the first call drops it to -0.01,
        /// which flips it to rising; it climbs for about 100 calls to 1.0, then swings between 1.0
        /// and 0.5, about 100 calls per full cycle. When several axes update each frame, the shared
        /// pulse advances once per axe.
        /// </summary>
        public void Update(double gt)
        {
            if (isRedRising)
            {
                alphaColor.X += 0.01f;
                if (alphaColor.X >= 1.0f)
                {
                    isRedRising = false;
                }
            }

            else
            {
                alphaColor.X -= 0.01f;
                if (alphaColor.X <= 0.5f)
                {
                    isRedRising = true;
                }
            }
        }


        public void Draw(GraphicsDevice device, Texture2D warningAxeTexture, Texture2D warningAxeAlphaTexture, BasicEffectManager basicEffect)
        {
            basicEffect.SetWorld(origin);
            // Lighting off: these quads carry no normals; the tint goes through the diffuse colour.
            basicEffect.Effect.LightingEnabled = false;


            // First draw: the alpha texture tinted by the pulsing colour, blended over what is
            // already drawn.
            basicEffect.SetDiffuseLightColor(alphaColor);

            basicEffect.SetTexture(warningAxeAlphaTexture);



            foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }


            device.BlendState = BlendState.Opaque;

            // Diffuse colour and texture are restored so the second pass, and any later user of the
            // effect, draws unchanged.
            basicEffect.SetDiffuseLightColor(Vector3.One);

            basicEffect.SetTexture(warningAxeTexture);



            foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }

            basicEffect.Effect.LightingEnabled = true;
        }


        private void LoadVerticies(GraphicsDevice device)
        {
            vertices = new VertexPositionTexture[6];

            // The whole texture, U and V from 0 to 1, is stretched unmirrored across the quad at Y
            // = 0.
            vertices[0].Position = new Vector3(-WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            vertices[0].TextureCoordinate.X = 0.0f;
            vertices[0].TextureCoordinate.Y = 0.0f;

            vertices[1].Position = new Vector3(WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[1].TextureCoordinate.X = 1.0f;
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].Position = new Vector3(-WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[2].TextureCoordinate.X = 0.0f;
            vertices[2].TextureCoordinate.Y = 1.0f;

            vertices[3].Position = new Vector3(WIDTH * 0.5f, 0.0f, LENGTH * 0.5f);
            vertices[3].TextureCoordinate.X = 1.0f;
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].Position = new Vector3(-WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            vertices[4].TextureCoordinate.X = 0.0f;
            vertices[4].TextureCoordinate.Y = 0.0f;

            vertices[5].Position = new Vector3(WIDTH * 0.5f, 0.0f, -LENGTH * 0.5f);
            vertices[5].TextureCoordinate.X = 1.0f;
            vertices[5].TextureCoordinate.Y = 0.0f;

        }
    }
}
