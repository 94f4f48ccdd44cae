/*
 * Represents one treasure pickup drawn as a flat textured square lying in the XZ plane. Load must
 * run first, because it builds the six vertices that UpdateTextureCoords and Draw both read. The
 * amount picks one of five equal columns of the treasure texture, so changing Ammount after
 * loading needs a call to UpdateTextureCoords before the new column shows. Placement, scale,
 * depth, lighting and highlight are not baked into the vertices; Draw hands them to the shared
 * tile effect on every call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class Treasure
    {

        public Treasure() { }

        /// <summary>
        /// Constructor: Passed all needed initialization information
        /// </summary>
        public Treasure(TreasureType incTreasureType, int incAmmount, Depth incDepth) 
        {
            this.depth = incDepth; 
            this.treasureType = incTreasureType;
            this.ammount = incAmmount;
            // -1 marks a treasure with no map slot yet; the parameterless constructor leaves it at
            // 0 instead.
            this.mapIndex = -1;
        }

        public int Ammount
        {
            get { return ammount; }
            set { ammount = value; }
        }

        public Vector3 Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        public int MapIndex
        {
            get { return mapIndex; }
            set { mapIndex = value; }
        }

        public TreasureType TreasureType
        {
            get { return treasureType; }
            set { treasureType = value; }
        }

        /// <summary>
        /// This is write-only, and scale stays 0 until it is set; Draw passes it straight to the
        /// effect.
        /// </summary>
        public float Scale
        {
            set { scale = value; }
        }

        public Depth Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public bool IsHilighted
        {
            get { return isHilighted; }
            set { isHilighted = value; }
        }

        /// <summary>
        /// Load content
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            LoadVerticies(device);
        }

        public void UpdateTextureCoords()
        {
            // These values must match those set in LoadVerticies vertex by vertex, or the quad
            // samples a sheared or wrong column.
            vertices[0].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[0].TextureCoordinate.Y = 0.0f;

            vertices[1].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[2].TextureCoordinate.Y = 1.0f;

            vertices[3].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[4].TextureCoordinate.Y = 0.0f;

            vertices[5].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[5].TextureCoordinate.Y = 0.0f;

        }

        /// <summary>
        /// Load must have run first, since vertices is null until then.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D treasureTexture, TileEffectManager tileEffect,
                          TileLightType thisTilesLighting)
        {
            //Effect Stuff
            tileEffect.SetEffectParams(depth, thisTilesLighting, origin, scale, treasureTexture, false,
                                       isHilighted);      

            //Draw
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                // Each pass is applied before drawing so that its shader state is active for the
                // triangles.
                pass.Apply();
                // Draws two triangles from the six vertices, starting at index 0.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2); 
            }
        }

       

        /// <summary>
        /// Private function that loads the treasure's verticies
        /// </summary>
        private void LoadVerticies(GraphicsDevice device)
        {         
            //Define model:  
            vertices = new VertexPositionTexture[6];

            //Definition of treasure's verticies

            vertices[0].Position = new Vector3(-WIDTH / 2, 0.0f, -LENGTH / 2);
            // NUM_TEXTURES_X is a float, so this is float division: an amount of 3 gives a left
            // edge of 0.4 and a right edge of 0.6. Amounts 1 through 5 keep coordinates within 0
            // to 1. Vertices 0 to 2 form one triangle and 3 to 5 the other, covering a square
            // centred on the model origin at height 0, with the -LENGTH/2 edge at texture Y 0 and
            // the +LENGTH/2 edge at Y 1.
            vertices[0].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[0].TextureCoordinate.Y = 0.0f;

            vertices[1].Position = new Vector3(WIDTH / 2, 0.0f, LENGTH / 2);
            vertices[1].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].Position = new Vector3(-WIDTH / 2, 0.0f, LENGTH / 2);
            vertices[2].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[2].TextureCoordinate.Y = 1.0f;

            vertices[3].Position = new Vector3(WIDTH / 2, 0.0f, LENGTH / 2);
            vertices[3].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].Position = new Vector3(-WIDTH / 2, 0.0f, -LENGTH / 2);
            vertices[4].TextureCoordinate.X = (ammount - 1) / NUM_TEXTURES_X;
            vertices[4].TextureCoordinate.Y = 0.0f;

            vertices[5].Position = new Vector3(WIDTH / 2, 0.0f, -LENGTH / 2);
            vertices[5].TextureCoordinate.X = ammount / NUM_TEXTURES_X;
            vertices[5].TextureCoordinate.Y = 0.0f;

        }

        #region Fields

        /// <summary>
        /// Model-space size of the square; the effect's scale is applied on top of it.
        /// </summary>
        const float WIDTH = 350, LENGTH = 402;
        /// <summary>
        /// Number of columns in the treasure texture strip. It is kept as a float so that the
        /// texture coordinate divisions are not truncated to integers.
        /// </summary>
        const float NUM_TEXTURES_X = 5;

        Depth depth;
        TreasureType treasureType;
        int mapIndex;
        Vector3 origin;
        VertexPositionTexture[] vertices;
        VertexDeclaration vertexDeclaration;
        float scale;
        int ammount;
        bool isHilighted;

        #endregion

    }
}
