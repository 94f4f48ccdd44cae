/*
 * Shows a floating number sprite for a treasure type: a quad that drifts along -Z every frame,
 * steps through seven animation frames and then fades out. Load must run before Draw so that the
 * vertex array exists. Update advances the animation on a 100 ms timer of game time and rebuilds
 * the quad's texture coordinates. It sets isFinished when the fade reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Graphics
{
    public class TreasureNumbers
    {
        /// <summary>
        /// Milliseconds of game time between animation steps.
        /// </summary>
        const float FRAME_DELAY = 100;

        const float WIDTH = 50;
        const float LENGTH = 40;

        private int textureLocX;
        private int textureLocY;

        private int fullAlphaCycles;

        private float alpha;

        private Vector3 origin;

        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        private double previousGT;

        public bool isFinished;

        /// <summary>
        /// The treasure type picks the texture row: GOLD 1, GEM 2, MITHRIL 3, and any other type
        /// falls back to row 1. The column starts at frame 1 at full opacity.
        /// </summary>
        public TreasureNumbers(TreasureType tt, Vector3 origin)
        {
            switch(tt)
            {
                case TreasureType.GOLD:
                    textureLocY = 1;
                    break;

                case TreasureType.GEM:
                    textureLocY = 2;
                    break;

                case TreasureType.MITHRIL:
                    textureLocY = 3;
                    break;
            
                default:
                    textureLocY = 1;
                    break;
            }

            this.origin = origin;

            textureLocX = 1;
            alpha = 1;
        }

        /// <summary>
        /// Builds the vertices only once; later rebuilds come from Update.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            if (vertices == null)
            {
                LoadVertices(device);
            }
        }

        public void Update(GraphicsDevice device, GameTime gt)
        {
            // The drift happens on every call, outside the timer, so its speed follows the frame
            // rate.
            origin.Z -= 1;

            // previousGT starts at 0, so the first call after 100 ms of game time steps at once.
            if (gt.TotalGameTime.TotalMilliseconds > previousGT + FRAME_DELAY)
            {
                textureLocX += 1;
                // Columns cycle from 1 to 7, matching the seven columns LoadVertices divides the
                // texture into.
                if (textureLocX == 8)
                {
                    textureLocX = 1;
                }

                // The first six steps keep full opacity. After that each step removes 0.05, so the
                // fade lasts about twenty steps, roughly two seconds at 100 ms each.
                if (fullAlphaCycles > 5)
                {
                    alpha -= .05f;
                    if (alpha <= 0f)
                    {
                        isFinished = true;
                        // Returns before rebuilding, so the quad keeps its previous frame.
                        return;
                    }
                }
                else
                {
                    fullAlphaCycles++;
                }

                LoadVertices(device);
                previousGT = gt.TotalGameTime.TotalMilliseconds;
            }
        }

        public void Draw(GraphicsDevice device, Texture2D treasureNumbersTexture, BasicEffectManager basicEffect)
        {
            basicEffect.SetWorldAndAlpha(origin, alpha);
            basicEffect.Effect.Texture = treasureNumbersTexture;
            // Lighting off: these quads carry no normals, and the unlit colour equals the lit one here.
            basicEffect.Effect.LightingEnabled = false;

            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.DrawUserPrimitives
                (
                PrimitiveType.TriangleList, vertices, 0, 2
                );
            }
            // Turned back on so that later users of the shared effect draw with lighting.
            basicEffect.Effect.LightingEnabled = true;
        }

        /// <summary>
        /// Builds a 50 by 40 quad lying flat in the XZ plane as two triangles, mapped onto one cell
        /// of a texture grid with 7 columns and 3 rows. Example: column 3, row 2 maps U from 2/7 to
        /// 3/7 and V from 1/3 to 2/3.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            vertices = new VertexPositionTexture[6];
            vertices[0].Position = new Vector3(-WIDTH * .5f, 0f, -LENGTH * .5f);
            vertices[0].TextureCoordinate.X = (textureLocX - 1) / 7f;
            vertices[0].TextureCoordinate.Y = (textureLocY - 1) / 3f;
            vertices[1].Position = new Vector3(WIDTH * .5f, 0f, LENGTH * .5f);
            vertices[1].TextureCoordinate.X = (textureLocX) / 7f;
            vertices[1].TextureCoordinate.Y = (textureLocY) / 3f;
            vertices[2].Position = new Vector3(-WIDTH * .5f, 0f, LENGTH * .5f);
            vertices[2].TextureCoordinate.X = (textureLocX - 1) / 7f;
            vertices[2].TextureCoordinate.Y = (textureLocY) / 3f;
            vertices[3].Position = new Vector3(WIDTH * .5f, 0f, LENGTH * .5f);
            vertices[3].TextureCoordinate.X = (textureLocX) / 7f;
            vertices[3].TextureCoordinate.Y = (textureLocY) / 3f;
            vertices[4].Position = new Vector3(-WIDTH * .5f, 0f, -LENGTH * .5f);
            vertices[4].TextureCoordinate.X = (textureLocX - 1) / 7f;
            vertices[4].TextureCoordinate.Y = (textureLocY - 1) / 3f;
            vertices[5].Position = new Vector3(WIDTH * .5f, 0f, -LENGTH * .5f);
            vertices[5].TextureCoordinate.X = (textureLocX) / 7f;
            vertices[5].TextureCoordinate.Y = (textureLocY - 1) / 3f;

        }
    }
}
