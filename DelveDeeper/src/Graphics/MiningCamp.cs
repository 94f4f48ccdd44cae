/*
 * Builds a mining camp as four flat textured quads in the XZ plane, each stored as two triangles
 * in its own six-vertex array. The constructor derives three anchor points from the given origin.
 * Init then creates a lighting effect and the vertex arrays, and it must run before any draw or
 * mouse-corner read. DrawCampBG draws the bottom quad, and DrawCampFG draws the top, incidental
 * and banner quads in that order. SetTextureIndex records a capture and rebuilds the vertices, so
 * the banner shows the chosen column of the banner texture.
 */
namespace DelveDeeper.Graphics
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using global::DelveDeeper.GamePhases;

    /// <summary>
    /// Class that abstracts out a mining camp.
    /// </summary>
    public class MiningCamp
    {
        #region Constants
        /// <summary>
        /// These are the quad sizes in world units. The bottom and incidental quads span ±WIDTH/2
        /// by ±LENGTH/2 (±176 by ±202). The top quad spans ±(WIDTH+0.5) in X, about twice as wide.
        /// The banner spans ±BANNER_WIDTH/2 (±182.5) by ±LENGTH/2.
        /// </summary>
        private const float WIDTH = 352.0f;
        private const float LENGTH = 404.0f;
        private const float BANNER_WIDTH = 365.0f;
        #endregion

        #region Fields
        /// <summary>
        /// Each array holds two triangles as six unindexed vertices for DrawUserPrimitives. Their
        /// positions are relative to an anchor, which is added back in MousePositionUL and
        /// MousePositionLR and passed to SetEffectParams when drawing.
        /// </summary>
        private VertexPositionNormalTexture[] topCampVertices;
        private VertexDeclaration topCampVertexDeclaration;
        private VertexPositionNormalTexture[] bottomCampVertices;
        private VertexDeclaration bottomCampVertexDeclartaion;
        private VertexPositionNormalTexture[] incidentalVertices;
        private VertexDeclaration incidentalVertexDeclaration;
        private VertexPositionNormalTexture[] bannerVertices;
        private VertexDeclaration bannerVertexDeclaration;
        public BasicEffect effect;

        // Origins
        private Vector3 botOrigin;
        private Vector3 topOrigin;
        private Vector3 bannerOrigin;

        /// <summary>
        /// The constructor does not write this field, because its parameter of the same name hides
        /// it. It therefore stays the zero vector until set through this property.
        /// </summary>
        public Vector3 Origin{get{return origin;}set{origin = value;}}//**************************
        private Vector3 origin = new Vector3();
        /// <summary>
        /// A textureindex that will be used to
        /// determine which texture the banners should display based
        /// on if and when we capture a mining camp
        /// </summary>
        private float textureIndex;
        /// <summary>
        /// This is -1 until SetTextureIndex is called, and DrawCampFG skips the banner while it
        /// equals -1. The exact float comparison holds because the value is assigned the literal.
        /// </summary>
        public float TextureIndex{get{return textureIndex;}}//***********************
        private int[] mapIndices;
        /// <summary>
        /// Init replaces this with a fresh three-element array, so an array set before Init is
        /// discarded.
        /// </summary>
        public int[] MapIndices{get{return mapIndices;}set{mapIndices = value;}}//************************
        public PlayerColor playerColor;
        private bool isHilighted;
        /// <summary>
        /// When true, both draw methods pass the vector (2,2,0,1) instead of Vector4.Zero to the
        /// tile effect for the bottom and incidental quads. The top quad and the banner are drawn
        /// the same either way.
        /// </summary>
        public bool IsHilighted{get{return isHilighted;}set{isHilighted = value;}}//********************
        /// <summary>
        /// Origin for the mousepicked vector.
        /// </summary>
        public Vector3 MousePositionUL{get{return topCampVertices[0].Position + topOrigin;}}//****************
        /// <summary>
        /// Both picking corners are a vertex position plus its anchor. With origin (0,0,0),
        /// MousePositionUL is (-352.5,1,-202.5)+(175,0,0) = (-177.5,1,-202.5). This one is
        /// (176,0,202)+(175,0,300) = (351,0,502). Together they bound the top and bottom quads.
        /// </summary>
        public Vector3 MousePositionLR{get{return bottomCampVertices[1].Position + botOrigin;}}//**************
        #endregion

        #region Constructor
        public MiningCamp(Vector3 origin)
        {
            // With origin (0,0,0), topOrigin is (175,0,0), botOrigin is (175,0,300) and
            // bannerOrigin is (175,0,-300). The camp parts therefore sit 300 units apart along Z,
            // with Y forced to 0 whatever the origin's Y.
            topOrigin = new Vector3(origin.X + 175, 0, origin.Z);
            botOrigin = new Vector3(origin.X + 175, 0, origin.Z + 300);
            bannerOrigin = topOrigin;
            bannerOrigin.Z -= 300;
            // -1 marks an uncaptured camp. The banner UVs built from it (-0.75 to -0.5) are never
            // drawn, because DrawCampFG checks for -1 first.
            textureIndex = -1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// This method will initialize all of the variables for the mining camp
        /// </summary>
        /// <param name="device"></param>
        public void Init(GraphicsDevice device)
        {
            // Calling Init again replaces mapIndices with a zeroed array, builds a new effect and
            // rebuilds every vertex array with the current textureIndex.
            mapIndices = new int[3];
            effect = new BasicEffect(device);
            effect.Alpha = 1;
            effect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
            effect.SpecularColor = new Vector3(1.0f, 1.0f, 1.0f);
            effect.SpecularPower = 5.0f;
            effect.AmbientLightColor = new Vector3(1.0f, 1.0f, 1.0f);
            effect.LightingEnabled = true;
            effect.TextureEnabled = true;
            effect.World = Matrix.Identity;
            
            // Builds the vertex arrays, which must exist before any Draw or MousePosition call.
            LoadVerticies(device);//Creates all of the Mining Camp Verticies
        }

        /// <summary>
        /// This method will update all of the matrixes for the mining camps and ensure that the locations are persistent
        /// This method will also be necessary in the future if the mining camps have orthogonal camera movements that do 
        /// not adhere to the current rotations idea for rotating the entire board
        /// </summary>
        /// <param name="curView"></param>
        /// <param name="curProj"></param>
        public void Update(Matrix curView, Matrix curProj)
        {
            // Only the BasicEffect created in Init receives these matrices, so Init must have run
            // first or effect is null.
            effect.View = curView;
            effect.Projection = curProj;
        }

        /// <summary>
        /// This method is responsible for drawing that part of the mining camp that will be covered by tiles.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="campTexture"></param>
        public void DrawCampBG(GraphicsDevice device, Texture2D campTexture, TileEffectManager tileLightIncidentals)
        {
            //Bottom Camp Texture
            if(isHilighted)
                tileLightIncidentals.SetEffectParams(TileLightType.FULL, campTexture, botOrigin, botOrigin, true, 1.0f, new Vector4(2,2,0,1));
            else
                tileLightIncidentals.SetEffectParams(TileLightType.FULL, campTexture, botOrigin, botOrigin, true, 1.0f, Vector4.Zero);
            // The blend state is set after each pass is applied and before the draw, so the bottom
            // quad's texture alpha blends with what is already drawn. Opaque is restored
            // afterwards so that later draws by other code are not blended.
            foreach (EffectPass pass in tileLightIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, bottomCampVertices, 0, 2);
            }
            device.BlendState = BlendState.Opaque;
        }//--------------------------------------------------------------------------------

        /// <summary>
        /// This method is responsible for drawing the part of the camp on top of the tiles.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="campTexture"></param>
        public void DrawCampFG(GraphicsDevice device, Texture2D campTexture, Texture2D bannerTexture, TileEffectManager tileLightIncidentals, TexturedColoredEffectManager texturedColoredEffect)
        {
            //Top camp Texture
            texturedColoredEffect.SetEffectParams(topOrigin, 1.0f, campTexture);
            // One NonPremultiplied blend state covers the top, incidental and banner draws and is
            // reset to Opaque at the end. The top quad (Z -202.5 to 202.5 around topOrigin)
            // overlaps the incidental quad (Z 98 to 502) and the banner (Z -502 to -98). The draw
            // order therefore decides which appears over the other.
            device.BlendState = BlendState.NonPremultiplied;
            foreach (EffectPass pass in texturedColoredEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, topCampVertices, 0, 2);
            }

            //Incidental Texture
            if(isHilighted)
                tileLightIncidentals.SetEffectParams(TileLightType.FULL, campTexture, botOrigin, botOrigin, true, 1.0f, new Vector4(2,2,0,1));
            else
                tileLightIncidentals.SetEffectParams(TileLightType.FULL, campTexture, botOrigin, botOrigin, true, 1.0f, Vector4.Zero);
            // This uses the same tile-effect settings and highlight choice as DrawCampBG, at
            // botOrigin. The incidental quad covers the bottom quad's footprint, one unit higher.
            foreach (EffectPass pass in tileLightIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, incidentalVertices, 0, 2);
            }
            
            //Banner draw
            if (textureIndex != -1)
            {
                // The banner UVs were fixed when LoadVerticies last ran, so they reflect the
                // textureIndex stored at that time.
                texturedColoredEffect.SetEffectParams(bannerOrigin, 1.0f, bannerTexture);
                foreach (EffectPass pass in texturedColoredEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, bannerVertices, 0, 2);
                }
            }

            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// this method is responsible for setting the tex coordinates of the camp banners for the case in which a mining camp has been captured
        /// </summary>
        /// <param name="incIndex"></param>
        public void SetTextureIndex(float incIndex, GraphicsDevice device, PlayerColor incPlayerColor)
        {
            // The banner UVs are computed from textureIndex inside LoadVerticies, so all arrays
            // are rebuilt here. Storing the index alone would leave the banner showing its
            // previous column.
            textureIndex = incIndex;
            playerColor = incPlayerColor;
            LoadVerticies(device);
        }

        /// <summary>
        /// Every quad lists its corners in the same order: (-X,-Z), (+X,+Z), (-X,+Z), then (+X,+Z),
        /// (-X,-Z), (+X,-Z). This gives two triangles that share the diagonal, and every vertex has
        /// an upward normal.
        /// </summary>
        private void LoadVerticies(GraphicsDevice device)
        {
            #region Bottom Can Verticies
            // New arrays are allocated on each call, so any arrays held elsewhere from an earlier
            // call are no longer the ones drawn.
            bottomCampVertices = new VertexPositionNormalTexture[6];
            topCampVertices = new VertexPositionNormalTexture[6];
            incidentalVertices = new VertexPositionNormalTexture[6];
            bannerVertices = new VertexPositionNormalTexture[6];

            // The bottom quad lies at Y 0, spans ±176 by ±202, and takes its UVs from the
            // lower-left quarter of the camp texture (U 0 to 0.5, V 0.5 to 1).
            bottomCampVertices[0].Position.X = -WIDTH/2;
            bottomCampVertices[0].Position.Y = 0;
            bottomCampVertices[0].Position.Z = -LENGTH/2;
            bottomCampVertices[0].Normal = Vector3.UnitY;
            bottomCampVertices[0].TextureCoordinate.X = 0;
            bottomCampVertices[0].TextureCoordinate.Y = 0.5f;

            bottomCampVertices[1].Position.X = WIDTH/2;
            bottomCampVertices[1].Position.Y = 0;
            bottomCampVertices[1].Position.Z = LENGTH/2;
            bottomCampVertices[1].Normal = Vector3.UnitY;
            bottomCampVertices[1].TextureCoordinate.X = 0.5f;
            bottomCampVertices[1].TextureCoordinate.Y = 1;

            bottomCampVertices[2].Position.X = -WIDTH / 2;
            bottomCampVertices[2].Position.Y = 0;
            bottomCampVertices[2].Position.Z = LENGTH / 2;
            bottomCampVertices[2].Normal = Vector3.UnitY;
            bottomCampVertices[2].TextureCoordinate.X = 0;
            bottomCampVertices[2].TextureCoordinate.Y = 1;

            bottomCampVertices[3].Position.X = WIDTH/2;
            bottomCampVertices[3].Position.Y = 0;
            bottomCampVertices[3].Position.Z = LENGTH / 2;
            bottomCampVertices[3].Normal = Vector3.UnitY;
            bottomCampVertices[3].TextureCoordinate.X = 0.5f;
            bottomCampVertices[3].TextureCoordinate.Y = 1;

            bottomCampVertices[4].Position.X = -WIDTH/2;
            bottomCampVertices[4].Position.Y = 0;
            bottomCampVertices[4].Position.Z = -LENGTH/2;
            bottomCampVertices[4].Normal = Vector3.UnitY;
            bottomCampVertices[4].TextureCoordinate.X = 0;
            bottomCampVertices[4].TextureCoordinate.Y = 0.5f;

            bottomCampVertices[5].Position.X = WIDTH/2;
            bottomCampVertices[5].Position.Y = 0;
            bottomCampVertices[5].Position.Z = -LENGTH/2;
            bottomCampVertices[5].Normal = Vector3.UnitY;
            bottomCampVertices[5].TextureCoordinate.X = 0.5f;
            bottomCampVertices[5].TextureCoordinate.Y = 0.5f;
            #endregion

            #region Top Can Verticies
            // The top quad lies at Y 1, one unit above the bottom layer, and extends to ±352.5 in
            // X and ±202.5 in Z. It uses the upper half of the camp texture (U 0 to 1, V 0 to
            // 0.5).
            topCampVertices[0].Position.X = -WIDTH-0.5f;
            topCampVertices[0].Position.Y = 1;
            topCampVertices[0].Position.Z = -LENGTH/2-0.5f;
            topCampVertices[0].Normal = Vector3.UnitY;
            topCampVertices[0].TextureCoordinate.X = 0;
            topCampVertices[0].TextureCoordinate.Y = 0;

            topCampVertices[1].Position.X = WIDTH+0.5f;
            topCampVertices[1].Position.Y = 1;
            topCampVertices[1].Position.Z = LENGTH/2+0.5f;
            topCampVertices[1].Normal = Vector3.UnitY;
            topCampVertices[1].TextureCoordinate.X = 1;
            topCampVertices[1].TextureCoordinate.Y = 0.5f;

            topCampVertices[2].Position.X = -WIDTH-0.5f;
            topCampVertices[2].Position.Y = 1;
            topCampVertices[2].Position.Z = LENGTH/2+0.5f;
            topCampVertices[2].Normal = Vector3.UnitY;
            topCampVertices[2].TextureCoordinate.X = 0;
            topCampVertices[2].TextureCoordinate.Y = 0.5f;

            topCampVertices[3].Position.X = WIDTH+0.5f;
            topCampVertices[3].Position.Y = 1;
            topCampVertices[3].Position.Z = LENGTH/2+0.5f;
            topCampVertices[3].Normal = Vector3.UnitY;
            topCampVertices[3].TextureCoordinate.X = 1;
            topCampVertices[3].TextureCoordinate.Y = 0.5f;

            topCampVertices[4].Position.X = -WIDTH-0.5f;
            topCampVertices[4].Position.Y = 1;
            topCampVertices[4].Position.Z = -LENGTH/2-0.5f;
            topCampVertices[4].Normal = Vector3.UnitY;
            topCampVertices[4].TextureCoordinate.X = 0;
            topCampVertices[4].TextureCoordinate.Y = 0;

            topCampVertices[5].Position.X = WIDTH+0.5f;
            topCampVertices[5].Position.Y = 1;
            topCampVertices[5].Position.Z = -LENGTH/2-0.5f;
            topCampVertices[5].Normal = Vector3.UnitY;
            topCampVertices[5].TextureCoordinate.X = 1;
            topCampVertices[5].TextureCoordinate.Y = 0;
            #endregion

            #region Incidental Verticies
            // The incidental quad has the same footprint as the bottom quad but lies at Y 1. It
            // uses the lower-right quarter of the camp texture (U 0.5 to 1, V 0.5 to 1), so the
            // three camp quads split that texture without overlap.
            incidentalVertices[0].Position.X = -WIDTH/2;
            incidentalVertices[0].Position.Y = 1;
            incidentalVertices[0].Position.Z = -LENGTH/2;
            incidentalVertices[0].Normal = Vector3.UnitY;
            incidentalVertices[0].TextureCoordinate.X = 0.5f;
            incidentalVertices[0].TextureCoordinate.Y = 0.5f;

            incidentalVertices[1].Position.X = WIDTH/2;
            incidentalVertices[1].Position.Y = 1;
            incidentalVertices[1].Position.Z = LENGTH/2;
            incidentalVertices[1].Normal = Vector3.UnitY;
            incidentalVertices[1].TextureCoordinate.X = 1;
            incidentalVertices[1].TextureCoordinate.Y = 1;

            incidentalVertices[2].Position.X = -WIDTH/2;
            incidentalVertices[2].Position.Y = 1;
            incidentalVertices[2].Position.Z = LENGTH/2;
            incidentalVertices[2].Normal = Vector3.UnitY;
            incidentalVertices[2].TextureCoordinate.X = 0.5f;
            incidentalVertices[2].TextureCoordinate.Y = 1;

            incidentalVertices[3].Position.X = WIDTH/2;
            incidentalVertices[3].Position.Y = 1;
            incidentalVertices[3].Position.Z = LENGTH/2;
            incidentalVertices[3].Normal = Vector3.UnitY;
            incidentalVertices[3].TextureCoordinate.X = 1;
            incidentalVertices[3].TextureCoordinate.Y = 1;

            incidentalVertices[4].Position.X = -WIDTH/2;
            incidentalVertices[4].Position.Y = 1;
            incidentalVertices[4].Position.Z = -LENGTH/2;
            incidentalVertices[4].Normal = Vector3.UnitY;
            incidentalVertices[4].TextureCoordinate.X = 0.5f;
            incidentalVertices[4].TextureCoordinate.Y = 0.5f;

            incidentalVertices[5].Position.X = WIDTH/2;
            incidentalVertices[5].Position.Y = 1;
            incidentalVertices[5].Position.Z = -LENGTH/2;
            incidentalVertices[5].Normal = Vector3.UnitY;
            incidentalVertices[5].TextureCoordinate.X = 1;
            incidentalVertices[5].TextureCoordinate.Y = 0.5f;
            #endregion

            #region Banner Verticies
            // The banner takes the full texture height and a U range one quarter wide, from
            // (textureIndex-2)/4 to (textureIndex-1)/4. For textureIndex 3 that is 0.25 to 0.5,
            // the second of four columns. Values 2 to 5 select columns one to four, and other
            // values fall outside 0 to 1.
            bannerVertices[0].Position.X = -BANNER_WIDTH/2;
            bannerVertices[0].Position.Y = 0;
            bannerVertices[0].Position.Z = -LENGTH/2;
            bannerVertices[0].Normal = Vector3.UnitY;
            bannerVertices[0].TextureCoordinate.X = (textureIndex-2)/4f;
            bannerVertices[0].TextureCoordinate.Y = 0.0f;

            bannerVertices[1].Position.X = BANNER_WIDTH/2;
            bannerVertices[1].Position.Y = 0;
            bannerVertices[1].Position.Z = LENGTH/2;
            bannerVertices[1].Normal = Vector3.UnitY;
            bannerVertices[1].TextureCoordinate.X = (textureIndex-1)/4f;
            bannerVertices[1].TextureCoordinate.Y = 1.0f;

            bannerVertices[2].Position.X = -BANNER_WIDTH/2;
            bannerVertices[2].Position.Y = 0;
            bannerVertices[2].Position.Z = LENGTH/2;
            bannerVertices[2].Normal = Vector3.UnitY;
            bannerVertices[2].TextureCoordinate.X = (textureIndex-2)/4f;
            bannerVertices[2].TextureCoordinate.Y = 1.0f;

            bannerVertices[3].Position.X = BANNER_WIDTH/2;
            bannerVertices[3].Position.Y = 0;
            bannerVertices[3].Position.Z = LENGTH/2;
            bannerVertices[3].Normal = Vector3.UnitY;
            bannerVertices[3].TextureCoordinate.X = (textureIndex-1)/4f;
            bannerVertices[3].TextureCoordinate.Y = 1.0f;

            bannerVertices[4].Position.X = -BANNER_WIDTH/2;
            bannerVertices[4].Position.Y = 0;
            bannerVertices[4].Position.Z = -LENGTH/2;
            bannerVertices[4].Normal = Vector3.UnitY;
            bannerVertices[4].TextureCoordinate.X = (textureIndex-2)/4f;
            bannerVertices[4].TextureCoordinate.Y = 0.0f;

            bannerVertices[5].Position.X = BANNER_WIDTH/2;
            bannerVertices[5].Position.Y = 0;
            bannerVertices[5].Position.Z = -LENGTH/2;
            bannerVertices[5].Normal = Vector3.UnitY;
            bannerVertices[5].TextureCoordinate.X = (textureIndex-1)/4f;
            bannerVertices[5].TextureCoordinate.Y = 0.0f;
            #endregion

        }
        #endregion
    }
}
