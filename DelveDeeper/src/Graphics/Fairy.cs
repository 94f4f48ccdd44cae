using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Animated fairy that hovers over an animated fountain on one hex and emits dust. Load must
    /// run before Update, the draw methods or the TileLightType setter, because they use the dust
    /// effect and vertices that Load creates.
    /// </summary>
    public class Fairy
        //class modeled after TreasureSack
    {
        // North/south is Z-axis.  East/west is X-axis.

       
        static float WIDTH = 350;
        /// <summary>
        /// Fountain quad size in world units. It is drawn around the hex center, so it spans
        /// -175..175 in X and -201..201 in Z.
        /// </summary>
        static float LENGTH = 402;

        /// <summary>
        /// Fairy sprite quad size. It is drawn around fairyCenter, so it spans -25..25 in X and Z.
        /// </summary>
        static float FAIRY_WIDTH = 50;  
        static float FAIRY_LENGTH = 50;
        
        /// <summary>
        /// ////////////!FAIRY CHARACTERISTICS!///////////////////
        /// </summary>
        //Add a facing to the fairy so it doesn't just sit still to make it look like it is actually doing something
        enum Facing
        {
            /// <summary>
            /// Picks the horizontal drift direction and whether the sprite frame is mirrored in
            /// LoadVertices.
            /// </summary>
            RIGHT = 1, LEFT = 2
        };

        //Here they gotta flutter their wings or at least make it look like it
        static float FAIRY_IDLE_DELAY     = 200f;
        /// <summary>
        /// At half the idle delay, the frame loop runs twice as fast while the player is on the
        /// hex.
        /// </summary>
        static float FAIRY_ACTIVE_DELAY   = 100f;     // milliseconds

        //Needed a little extra delay for the fountain so it could be seen better
        static float FOUNTAIN_DELAY = 300f;     // milliseconds

        /// <summary>
        /// Only stored and exposed through PlayHexIndex. Rendering uses center, not this index.
        /// </summary>
        int playHexIndex;  // which hex on the Map grid this fairy/pile is on

        //This is all set up to just flutter about and provide a little graphical flair for now.
        int fairyFrameLocX;
        /// <summary>
        /// Both frame counters are 1-based. The fairy cycles 1..4 and the fountain 1..3, matching
        /// the strip division in LoadVertices.
        /// </summary>
        int fountainFrameLocX;
       
        /// <summary>
        /// Game time in milliseconds of the last frame step. It starts at 0, so the first Update
        /// past the delay steps the frame right away.
        /// </summary>
        double previousGT;
        double previousFountainGT;

        /// <summary>
        /// Shared by all instances and loaded only by the first Load, so every fairy must use the
        /// same asset paths.
        /// </summary>
        static Texture2D fairyTexture = null;
        static Texture2D fountainTexture = null;

         
        /// <summary>
        /// Hex center. The fountain and the effect parameters are placed from it, and it never
        /// moves after construction.
        /// </summary>
        Vector3 center;

        /// <summary>
        /// originalFairyCenter is the rest point that the wobble offsets are added to each frame,
        /// so the offsets never accumulate.
        /// </summary>
        Vector3 fairyCenter, originalFairyCenter;

        //vertices of 2 triangles that form the fairy pile for drawing
       VertexPositionNormalTexture[] fairyVertices;
       VertexPositionNormalTexture[] bgincidentalVertices;

        /// <summary>
        /// These are rebuilt on every LoadVertices call, so the ones made in Load are replaced on
        /// the first Update.
        /// </summary>
        VertexDeclaration fairyVertexDeclaration;
        VertexDeclaration bgincidetnalVertexDeclaration;
        TileLightType tileLightType;
        Facing facing;
        Depth depth;

        /// <summary>
        /// Switched only by SetToActive and SetToInactive, and chooses which animation branch
        /// Update runs.
        /// </summary>
        bool isActive;
        bool isHilighted;

        //used along with the other variables to just make the fairy look like it is a fairy
        float fairyXOffset;

        //each pile has its own "force" Generator for sending dust out
        FairyDustEffect fairyDustEffect;

        /// <summary>
        /// Only stores position and state. Nothing graphical exists until Load is called.
        /// </summary>
        public Fairy(int playHexIndex, Vector3 center, Depth depth)
        {
            this.depth = depth;

            this.playHexIndex = playHexIndex;

            this.center = center;

            this.fairyFrameLocX = 1;

            this.fountainFrameLocX = 1;

            this.originalFairyCenter = center;
            // Moves the rest point 10 units north of the hex center and puts it at the ground
            // height.
            originalFairyCenter.Z -= 10f;
            originalFairyCenter.Y = 0f;

            this.fairyCenter = originalFairyCenter;

            this.facing = Facing.LEFT;
        }

        public void Load(GraphicsDevice device, Microsoft.Xna.Framework.Content.ContentManager content)
        {

            fairyDustEffect = new FairyDustEffect();
            fairyDustEffect.Load(content);

            // The generator is seeded at the rest point. Update then passes the moving fairy
            // center each frame.
            fairyDustEffect.AddDustGenerator(device, FairyDustType.UNLIT, this.fairyCenter);
            // Matches the idle hover height of 0.2 set in Update. SetToActive and SetToInactive
            // keep the two values in step.
            fairyDustEffect.SetDustYOrigin(0.2f);
            

            // A full build, including the fountain, so both vertex arrays exist before the first
            // draw.
            this.LoadVertices(device, false);

            if (fairyTexture == null)
                fairyTexture = content.Load<Texture2D>("Sprites\\fairy");

            if(fountainTexture == null)
                fountainTexture = content.Load<Texture2D>("Tilesets\\Incidentals\\fountain");
        }

        /// <summary>
        /// gameTime is in milliseconds. The fairy quad is rebuilt every call, and the fountain quad
        /// only on calls where its frame steps.
        /// </summary>
        public void Update(GraphicsDevice device, double gameTime, Matrix curView, Matrix curProj, Random randomClass)
        {
            bool reloadVertexBackgroundIncidental = false;

            //if it isn't active then just idly flutter a little
            if (!isActive)
            {
                // At most one frame step per call, however much time has passed since the last
                // step.
                if (gameTime > this.previousGT + FAIRY_IDLE_DELAY)
                {
                    ++this.fairyFrameLocX;

                    if (this.fairyFrameLocX > 4)
                        this.fairyFrameLocX = 1;

                    this.previousGT = gameTime;
                }

                // Wobble up-and-down/side-to-side.  GameTime in milliseconds.
                float bobPhase = (float)gameTime * 0.005f;
                // The sine wave is truncated to a whole number, so the bob moves in steps of
                // -5..5. At 0.005 per millisecond, one full bob takes about 1257 ms.
                float verticalOffset = (int)(((float)Math.Sin(bobPhase) * 5));

                if (facing == Facing.LEFT)
                {
                    // The drift is per call, not per millisecond, so its speed follows the update
                    // rate. It turns around once it passes ±150.
                    fairyXOffset -= 1f;

                    if (fairyXOffset < -150f)
                        facing = Facing.RIGHT;
                }
                else
                {
                    fairyXOffset += 1f;

                    if (fairyXOffset > 150f)
                        facing = Facing.LEFT;
                }

                Vector3 newFairyCenter = originalFairyCenter;
                newFairyCenter.Z += verticalOffset;

                //0.2f so it will look like they are hovering a little as they fly about like mad
                newFairyCenter.Y = 0.2f;

                newFairyCenter.X += fairyXOffset;
                this.fairyCenter = newFairyCenter;
            }

            //If it's active then flutter faster between frames
            //and give it more wobble to "get ticked off"
            else
            {
                if (gameTime > this.previousGT + FAIRY_ACTIVE_DELAY)
                {
                    ++this.fairyFrameLocX;

                    if (this.fairyFrameLocX > 4)
                        this.fairyFrameLocX = 1;

                    this.previousGT = gameTime;
                }

                // Wobble up-and-down/side-to-side.  GameTime in milliseconds.
                float bobPhase = (float)gameTime * 0.005f;
                // Faster and wider bob than idle: the whole-number range is -8..8 and the period
                // is about 1047 ms.
                float verticalOffset = (int)(((float)Math.Sin(bobPhase*1.2f) * 8));

                if (facing == Facing.LEFT)
                {
                    fairyXOffset -= 1.5f;

                    // The turnaround limit is ±125, tighter than idle. An offset left beyond it
                    // when the state changes walks back one step per call.
                    if (fairyXOffset < -125f)
                        facing = Facing.RIGHT;
                }
                else
                {
                    fairyXOffset += 1.5f;

                    if (fairyXOffset > 125f)
                        facing = Facing.LEFT;
                }

                Vector3 newFairyCenter = originalFairyCenter;
                newFairyCenter.Z += verticalOffset;

                // Raised hover height. It matches the 0.6 dust origin set in SetToActive.
                newFairyCenter.Y = 0.6f;

                newFairyCenter.X += fairyXOffset;
                this.fairyCenter = newFairyCenter;
            }

            //Background flicker on a slightly slower delay frame rate
            if (gameTime > this.previousFountainGT + FOUNTAIN_DELAY)
            {
                ++this.fountainFrameLocX;

                // The fountain texture strip holds three frames.
                if (this.fountainFrameLocX > 3)
                    this.fountainFrameLocX = 1;

                // The fountain quad only changes when its frame steps, so the full rebuild is done
                // only then.
                reloadVertexBackgroundIncidental = true;
                this.previousFountainGT = gameTime;
            }

            // Runs after the fairy center is updated, so the dust follows this frame's position.
            this.fairyDustEffect.Update(gameTime, curView, curProj, this.fairyCenter,randomClass);

            //hold off on generating the background indicental vertices
            if (reloadVertexBackgroundIncidental)
            {
                LoadVertices(device, false);
                // A full rebuild also rebuilds the fairy, so the fairy-only rebuild below is
                // skipped.
                return;
            }

            LoadVertices(device, true);
        }

        /// <summary>
        /// sets the Fairy to the active state (when the player IS standing on the hex!)
        /// </summary>
        public void SetToActive(GraphicsDevice device)
        {
            this.isActive = true;
            this.fairyDustEffect.SetDustYOrigin(0.6f);
        }

        /// <summary>
        /// sets the Fairy to the inactive state (when the player ISN'T standing on the hex!)
        /// </summary>
        public void SetToInactive(GraphicsDevice device)
        {
            this.isActive = false;
            this.fairyDustEffect.SetDustYOrigin(0.2f);
        }

        #region Rendering

        //Modeled after treasure sack
        public void DrawBGIncidentals(GraphicsDevice device, TileEffectManager tileEffect)
        {
            // The fountain is positioned from the hex center because its vertices are built
            // relative to it.
            tileEffect.SetEffectParams(this.depth, this.tileLightType, this.center, 1f, fountainTexture, false, isHilighted);


            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // The alpha blend state is set inside the pass, after pass.Apply, and turned back
                // off once all passes are done.
                device.BlendState = BlendState.NonPremultiplied;

                device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, bgincidentalVertices,
                    0, 2);

            }


            device.BlendState = BlendState.Opaque;
        }

        //Also modeled after treasure sack
        public void DrawFairy(GraphicsDevice device, TileEffectManager tileEffectIncidentalEffect, int camPosY, Random randomClass)
        {
            /////////////!PARTICLES!//////////////
            /// Particle effects are used to draw the dust the fairy generates!
            /// All the particle effects are contained in the FairyDustEffect class

            this.fairyDustEffect.Draw(device, camPosY, randomClass);

            // The dust is drawn before the sprite, so the sprite is rendered over its own dust.
            tileEffectIncidentalEffect.SetEffectParams(this.tileLightType, fairyTexture, this.fairyCenter, this.center, true, 1f, Vector4.Zero);

            // Draw the sprite


            foreach (EffectPass pass in tileEffectIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives<VertexPositionNormalTexture>(PrimitiveType.TriangleList, fairyVertices,
                    0, 2);

            }


            //Set the AlphaBlendEnabled back to false for further drawing
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// LoadVertices is a function to generate all the necessary vertices to fill out the contents of a fairy.
        /// </summary>
        /// <param name="device"></param>
        private void LoadVertices(GraphicsDevice device, bool justFairy)
        {
            // The texture strip holds 4 frames, so frame n spans u=(n-1)/4..n/4. For example,
            // frame 3 spans 0.5..0.75. Facing RIGHT swaps the edges to mirror the sprite.
            float left, right;

            //First Triangle Strip corresponds to the fairy itself

            fairyVertices = new VertexPositionNormalTexture[6];   

            //Sets the appropriate vertices up
            if (facing == Facing.LEFT)
            {
                left = (fairyFrameLocX - 1f) / 4f;
                right = fairyFrameLocX / 4f;
            }
            else
            {
                left = fairyFrameLocX / 4f;
                right = (fairyFrameLocX - 1f) / 4f;
            }

            fairyVertices[0].Position.X = -FAIRY_WIDTH * 0.5f;
            // All vertices sit at the same small Y. The hover height comes from fairyCenter, which
            // is passed as an effect parameter.
            fairyVertices[0].Position.Y = 0.2f;
            fairyVertices[0].Position.Z = -FAIRY_LENGTH * 0.5f;
            fairyVertices[0].Normal = Vector3.UnitY;
            fairyVertices[0].TextureCoordinate.X = left;
            fairyVertices[0].TextureCoordinate.Y = 0;


            fairyVertices[1].Position.X = (FAIRY_WIDTH) * 0.5f;
            fairyVertices[1].Position.Y = 0.2f;
            fairyVertices[1].Position.Z = (FAIRY_LENGTH) * 0.5f;
            fairyVertices[1].Normal = Vector3.UnitY;
            fairyVertices[1].TextureCoordinate.X = right;
            fairyVertices[1].TextureCoordinate.Y = 1f;

            fairyVertices[2].Position.X = -FAIRY_WIDTH*0.5f;
            fairyVertices[2].Position.Y = 0.2f;
            fairyVertices[2].Position.Z = (FAIRY_LENGTH) * 0.5f;
            fairyVertices[2].Normal = Vector3.UnitY;
            fairyVertices[2].TextureCoordinate.X = left;
            fairyVertices[2].TextureCoordinate.Y = 1f;

            fairyVertices[3].Position.X = (FAIRY_WIDTH) * 0.5f;
            fairyVertices[3].Position.Y = 0.2f;
            fairyVertices[3].Position.Z = (FAIRY_LENGTH) * 0.5f;
            fairyVertices[3].Normal = Vector3.UnitY;
            fairyVertices[3].TextureCoordinate.X = right;
            fairyVertices[3].TextureCoordinate.Y = 1f;

            fairyVertices[4].Position.X = -FAIRY_WIDTH*0.5f;
            fairyVertices[4].Position.Y = 0.2f;
            fairyVertices[4].Position.Z = -FAIRY_LENGTH * 0.5f;
            fairyVertices[4].Normal = Vector3.UnitY;
            fairyVertices[4].TextureCoordinate.X = left;
            fairyVertices[4].TextureCoordinate.Y = 0f;

            fairyVertices[5].Position.X = FAIRY_WIDTH * 0.5f;
            fairyVertices[5].Position.Y = 0.2f;
            fairyVertices[5].Position.Z = -FAIRY_LENGTH*0.5f;
            fairyVertices[5].Normal = Vector3.UnitY;
            fairyVertices[5].TextureCoordinate.X = right;
            fairyVertices[5].TextureCoordinate.Y = 0f;


            // The fountain only needs new vertices when its frame has changed
            if (justFairy)
                return;

            // Two triangles covering a WIDTH by LENGTH rectangle. Frame n spans u=(n-1)/3..n/3;
            // for example, frame 2 spans about 0.333..0.667.
            bgincidentalVertices = new VertexPositionNormalTexture[6];

            bgincidentalVertices[0].Position.X = -WIDTH * 0.5f;
            // Kept at 0.05, just above the floor and below the fairy's 0.2.
            bgincidentalVertices[0].Position.Y = 0.05f;
            bgincidentalVertices[0].Position.Z = -LENGTH * 0.5f;
            bgincidentalVertices[0].Normal = Vector3.UnitY;
            bgincidentalVertices[0].TextureCoordinate.X = (fountainFrameLocX - 1) / 3f;
            bgincidentalVertices[0].TextureCoordinate.Y = 0f;

            bgincidentalVertices[1].Position.X = WIDTH * 0.5f;
            bgincidentalVertices[1].Position.Y = 0.05f;
            bgincidentalVertices[1].Position.Z = LENGTH * 0.5f;
            bgincidentalVertices[1].Normal = Vector3.UnitY;
            bgincidentalVertices[1].TextureCoordinate.X = fountainFrameLocX / 3f;
            bgincidentalVertices[1].TextureCoordinate.Y = 1f;

            bgincidentalVertices[2].Position.X = -WIDTH * 0.5f;
            bgincidentalVertices[2].Position.Y = 0.05f;
            bgincidentalVertices[2].Position.Z = LENGTH * 0.5f;
            bgincidentalVertices[2].Normal = Vector3.UnitY;
            bgincidentalVertices[2].TextureCoordinate.X = (fountainFrameLocX - 1) / 3f;
            bgincidentalVertices[2].TextureCoordinate.Y = 1f;

            bgincidentalVertices[3].Position.X = WIDTH * 0.5f;
            bgincidentalVertices[3].Position.Y = 0.05f;
            bgincidentalVertices[3].Position.Z = LENGTH * 0.5f;
            bgincidentalVertices[3].Normal = Vector3.UnitY;
            bgincidentalVertices[3].TextureCoordinate.X = fountainFrameLocX / 3f;
            bgincidentalVertices[3].TextureCoordinate.Y = 1f;

            bgincidentalVertices[4].Position.X = -WIDTH * 0.5f;
            bgincidentalVertices[4].Position.Y = 0.05f;
            bgincidentalVertices[4].Position.Z = -LENGTH * 0.5f;
            bgincidentalVertices[4].Normal = Vector3.UnitY;
            bgincidentalVertices[4].TextureCoordinate.X = (fountainFrameLocX - 1) / 3f;
            bgincidentalVertices[4].TextureCoordinate.Y = 0f;

            bgincidentalVertices[5].Position.X = WIDTH * 0.5f;
            bgincidentalVertices[5].Position.Y = 0.05f;
            bgincidentalVertices[5].Position.Z = -LENGTH * 0.5f;
            bgincidentalVertices[5].Normal = Vector3.UnitY;
            bgincidentalVertices[5].TextureCoordinate.X = fountainFrameLocX / 3f;
            bgincidentalVertices[5].TextureCoordinate.Y = 0f;

        }

        #endregion Rendering

        /////////////!GETTERS!//////////


        public int PlayHexIndex
        {
            get
            {
                return this.playHexIndex;
            }
            set
            {
                this.playHexIndex = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
        }

        public TileLightType TileLightType
        {
            get
            {
                return this.tileLightType;
            }
            set
            {
                this.tileLightType = value;

                //Sets the dust Type to be unlit if the tile isn't lit or lit if it is lit
                if (this.tileLightType != TileLightType.NONE)
                    this.fairyDustEffect.SetDustType(FairyDustType.LIT);
                else
                    this.fairyDustEffect.SetDustType(FairyDustType.UNLIT);
            }
        }

        public Vector3 Center
        {
            get
            {
                return this.center;
            }
        }

        public bool IsHilighted
        {
            get
            {
                return this.isHilighted;
            }
            set
            {
                this.isHilighted = value;
            }
        }
    }
}
