/*
 * Builds and draws a flat backdrop rectangle under a map, split into a left and a right half that
 * each carry their own texture. The constructor picks a background set from the map name, then
 * sizes and places the rectangle from the map's tile counts. LoadContent loads the two textures by
 * that set name and builds both six-vertex halves from the stored width and length. DrawLeft and
 * DrawRight each pass the shared origin and their own texture to the effect manager and draw two
 * triangles per pass, so LoadContent must run before either draw call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace DelveDeeper.Graphics
{
    public class Background
    {
        /// <summary>
        /// Centre of the whole rectangle in world space; the vertices are built around local X=0
        /// and Z=0, and this point is handed to the effect at draw time.
        /// </summary>
        Vector3 origin;
        float width;
        float length;

        public Texture2D backgroundTextureLeft;
        public Texture2D backgroundTextureRight;

        VertexPositionTexture[] backgroundVerticesLeft;
        VertexPositionTexture[] backgroundVerticesRight;
        static VertexDeclaration backgroundVertexDeclaration;
        /// <summary>
        /// One sampler shared by both draw methods; mirror addressing would reflect texture
        /// coordinates outside 0 to 1, though the built vertices stay within that range.
        /// </summary>
        readonly SamplerState linearMirror = new SamplerState { Filter = TextureFilter.Linear, AddressU = TextureAddressMode.Mirror, AddressV = TextureAddressMode.Mirror };

        string mapName;
        /// <summary>
        /// Set only by the first switch in the constructor; a map name that matches none of its
        /// cases leaves it null.
        /// </summary>
        string bgName;

        public Background(int tilewidth, int tilelength, string mapName)
        {
            this.mapName = mapName;
            // Each tile column adds 350 on X and each row adds 300 on Z, the same steps used for
            // width and length. For example, 10 by 8 tiles gives X = (1 + 5) * 350 + 175 = 2275
            // and Z = (1.5 + 4) * -300 = -1650, with Y sitting 100 below zero.
            origin = new Vector3((1f + tilewidth * 0.5f) * 350f + 175f,
                                             -100f,
                                             (1.5f + tilelength * 0.5f) * -300f);

            // Several maps share one background set, and the names must match exactly, including
            // apostrophes and case.
            switch(mapName)
            {
                case "TestMap":
                case "Dragon's Gate":
                case "Cave of Crittery":
                    bgName = "Doom";
                    break;
                case "Faceoff":
                case "Hilltop":
                    bgName = "Lake";
                    break;
                case "Mines of Mordia":
                case "Oldcastle Mountain":
                    bgName = "Arctic";
                    break;
                case "The Desert Divide":
                case "Escape From Slime Mountain":
                    bgName = "Hills";
                    break;

                case "Crater":
                case "Halls of Ratmancy":
                    bgName = "Haunted";
                    break;
            }


            // Adds a margin of 14 columns and 10 rows beyond the map, so 10 by 8 tiles gives a
            // width of 8400 and a length of 5400.
            width = (14 + tilewidth) * 350f;
            length = (10 + tilelength) * 300f;

            // These maps get three extra rows of length. Because the rectangle is centred on
            // origin, the extra length moves each Z edge out by 450, and the origin shift decides
            // how that growth splits between the two edges.
            switch(mapName)
            {
                case "Hilltop":
                case "Crater":
                case "Dragon's Gate":
                case "Cave of Crittery":
                    // Shifting by 300 moves the positive-Z edge out by 150 and the negative-Z edge
                    // out by 750.
                    length += 900f;
                    origin.Z -= 300f;
                    break;
                case "Mines of Mordia":
                    length += 900f;
                    // Shifting by the full 450 keeps the positive-Z edge where it was and puts all
                    // 900 on the negative-Z side.
                    origin.Z -= 450f;
                    break;
            }
        }

        public void LoadContent(ContentManager content, GraphicsDevice device)
        {
            // Asset names are the set name with _Left or _Right appended, under Backgrounds.
            this.backgroundTextureLeft = content.Load<Texture2D>("Backgrounds\\" + this.bgName + "_Left");
            this.backgroundTextureRight = content.Load<Texture2D>("Backgrounds\\" + this.bgName + "_Right");
            // Building the vertices needs width and length from the constructor.
            this.LoadVerticies(device);
        }

        /// <summary>
        /// Fills two six-vertex triangle lists at local Y=0. The left half spans X from -width/2 to
        /// 0 and the right half from 0 to width/2, and both span Z from -length/2 to length/2. Each
        /// half maps its whole texture once, with V=1 at the positive-Z edge and V=0 at the
        /// negative-Z edge.
        /// </summary>
        private void LoadVerticies(GraphicsDevice device)
        {
            // First triangle - front
            backgroundVerticesLeft = new VertexPositionTexture[6];
            backgroundVerticesLeft[0].Position.X = -width * 0.5f;
            backgroundVerticesLeft[0].Position.Y = 0;
            backgroundVerticesLeft[0].Position.Z = length * 0.5f;
            backgroundVerticesLeft[0].TextureCoordinate.X = 0.0f;
            backgroundVerticesLeft[0].TextureCoordinate.Y = 1.0f;

            backgroundVerticesLeft[1].Position.X = -width * 0.5f;
            backgroundVerticesLeft[1].Position.Y = 0;
            backgroundVerticesLeft[1].Position.Z = -length * 0.5f;
            backgroundVerticesLeft[1].TextureCoordinate.X = 0.0f;
            backgroundVerticesLeft[1].TextureCoordinate.Y = 0.0f;

            backgroundVerticesLeft[2].Position.X = 0;
            backgroundVerticesLeft[2].Position.Y = 0;
            backgroundVerticesLeft[2].Position.Z = length * 0.5f;
            backgroundVerticesLeft[2].TextureCoordinate.X = 1.0f;
            backgroundVerticesLeft[2].TextureCoordinate.Y = 1.0f;


            // Vertices 3 and 4 repeat vertices 2 and 1, so the second triangle shares the first
            // one's diagonal and the pair covers the quad without a gap.
            backgroundVerticesLeft[3].Position.X = 0;
            backgroundVerticesLeft[3].Position.Y = 0;
            backgroundVerticesLeft[3].Position.Z = length * 0.5f;
            backgroundVerticesLeft[3].TextureCoordinate.X = 1.0f;
            backgroundVerticesLeft[3].TextureCoordinate.Y = 1.0f;

            backgroundVerticesLeft[4].Position.X = -width * 0.5f;
            backgroundVerticesLeft[4].Position.Y = 0;
            backgroundVerticesLeft[4].Position.Z = -length * 0.5f;
            backgroundVerticesLeft[4].TextureCoordinate.X = 0.0f;
            backgroundVerticesLeft[4].TextureCoordinate.Y = 0.0f;

            backgroundVerticesLeft[5].Position.X = 0;
            backgroundVerticesLeft[5].Position.Y = 0;
            backgroundVerticesLeft[5].Position.Z = -length * 0.5f;
            backgroundVerticesLeft[5].TextureCoordinate.X = 1.0f;
            backgroundVerticesLeft[5].TextureCoordinate.Y = 0.0f; 
            

            // The right half is the left half moved by width/2 on X, with the same texture
            // coordinates, so the two textures meet along X=0.
            backgroundVerticesRight = new VertexPositionTexture[6];
            backgroundVerticesRight[0].Position.X = 0;
            backgroundVerticesRight[0].Position.Y = 0;
            backgroundVerticesRight[0].Position.Z = length * 0.5f;
            backgroundVerticesRight[0].TextureCoordinate.X = 0.0f;
            backgroundVerticesRight[0].TextureCoordinate.Y = 1.0f;

            backgroundVerticesRight[1].Position.X = 0;
            backgroundVerticesRight[1].Position.Y = 0;
            backgroundVerticesRight[1].Position.Z = -length * 0.5f;
            backgroundVerticesRight[1].TextureCoordinate.X = 0.0f;
            backgroundVerticesRight[1].TextureCoordinate.Y = 0.0f;

            backgroundVerticesRight[2].Position.X = width * 0.5f;
            backgroundVerticesRight[2].Position.Y = 0;
            backgroundVerticesRight[2].Position.Z = length * 0.5f;
            backgroundVerticesRight[2].TextureCoordinate.X = 1.0f;
            backgroundVerticesRight[2].TextureCoordinate.Y = 1.0f;


            backgroundVerticesRight[3].Position.X = width * 0.5f;
            backgroundVerticesRight[3].Position.Y = 0;
            backgroundVerticesRight[3].Position.Z = length * 0.5f;
            backgroundVerticesRight[3].TextureCoordinate.X = 1.0f;
            backgroundVerticesRight[3].TextureCoordinate.Y = 1.0f;

            backgroundVerticesRight[4].Position.X = 0;
            backgroundVerticesRight[4].Position.Y = 0;
            backgroundVerticesRight[4].Position.Z = -length * 0.5f;
            backgroundVerticesRight[4].TextureCoordinate.X = 0.0f;
            backgroundVerticesRight[4].TextureCoordinate.Y = 0.0f;

            backgroundVerticesRight[5].Position.X = width * 0.5f;
            backgroundVerticesRight[5].Position.Y = 0;
            backgroundVerticesRight[5].Position.Z = -length * 0.5f;
            backgroundVerticesRight[5].TextureCoordinate.X = 1.0f;
            backgroundVerticesRight[5].TextureCoordinate.Y = 0.0f;

        }

        /// <summary>
        /// The sampler state is set inside the pass, after pass.Apply, and is left in place after
        /// drawing. Mirror addressing and linear filtering then stay set for later draws.
        /// </summary>
        public void DrawLeft(GraphicsDevice device, TexturedColoredEffectManager textureColoredEffect)
        {
            // Both halves pass the same origin, which keeps them joined at local X=0.
            textureColoredEffect.SetEffectParams(this.origin, 1f, this.backgroundTextureLeft);


            foreach (EffectPass pass in textureColoredEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.SamplerStates[0] = linearMirror;

                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, backgroundVerticesLeft,
                    0, 2);

            }

        }

        /// <summary>
        /// Follows the same steps as DrawLeft, using the right-hand texture and vertex array.
        /// </summary>
        public void DrawRight(GraphicsDevice device, TexturedColoredEffectManager textureColoredEffect)
        {
            textureColoredEffect.SetEffectParams(this.origin, 1f, this.backgroundTextureRight);


            foreach (EffectPass pass in textureColoredEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.SamplerStates[0] = linearMirror;

                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, backgroundVerticesRight,
                    0, 2);

            }

        }
    }
}
