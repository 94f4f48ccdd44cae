/*
 * Animates and draws a market tile made of three textured quads built in local space: a ground
 * layer and a supports layer cut from two halves of one shared texture, and a sprite-sheet
 * creature whose frame, facing and position change over time. Load fills the vertex arrays and the
 * two static textures. Update then advances a timer-driven state held in previousGT,
 * nextFrameDelay and beholderFrameLocX, and rebuilds only the creature quad when its frame or
 * facing changes. Awaken and Sleep switch between a slow bob in place and a back-and-forth drift
 * of up to 150 units either side. The three Draw methods hand each layer's texture, light type and
 * placement to a TileEffectManager and draw two triangles per layer.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Draws one market tile in three layers: a ground quad, a supports quad and a floating
    /// beholder sprite. Load must run before any Draw or Update, because it builds every vertex
    /// array.
    /// </summary>
    public class Bazaar
    {
        /// <summary>
        /// Full X and Z extent of the ground and supports quads; LoadVertices uses half of each, so
        /// those quads span -175..175 in X and -201..201 in Z around the local origin.
        /// </summary>
        private static float WIDTH = 350f;
        private static float LENGTH = 402;

        /// <summary>
        /// Size of the creature quad in local X and Z, giving a span of -34..34 by -42.5..42.5.
        /// </summary>
        private static float BEHOLDER_WIDTH = 68;
        private static float BEHOLDER_LENGTH = 85;
        /// <summary>
        /// Interval, in the units of the gameTime passed to Update, between timed ticks once the
        /// creature settles into frame 1 while asleep or frame 3 while awake.
        /// </summary>
        private static float BEHOLDER_ASLEEP_MOVE_DELAY = 100f;
        private static float BEHOLDER_AWAKE_MOVE_DELAY = 100f;
        /// <summary>
        /// Distance added to or taken from beholderXOffset on every awake Update call, whatever
        /// time has passed; at 1.5 a full crossing from -150 to 150 takes 200 calls.
        /// </summary>
        private static float BEHOLDER_X_MOVE_SPEED = 1.5f;

        //tile and tile pieces placement and geometry.
        private int playHexIndex;
        /// <summary>
        /// Column of the three-column creature sprite sheet, 1 to 3; LoadVertices maps column n to
        /// U from (n-1)/3 to n/3, so column 2 covers about 0.333 to 0.667. The code uses 1 while
        /// asleep, 3 while awake and 2 for the in-between and blink frames.
        /// </summary>
        private int beholderFrameLocX;
        /// <summary>
        /// Tile position handed to every effect call; the vertex arrays themselves stay centered on
        /// the local origin.
        /// </summary>
        private Vector3 center;
        private Vector3 beholderCenter;
        /// <summary>
        /// Resting point of the creature; every move recomputes beholderCenter from it, so height
        /// and drift replace earlier values instead of piling up.
        /// </summary>
        private Vector3 originalBeholderCenter;
        /// <summary>
        /// Horizontal drift from originalBeholderCenter, kept within -150..150 while awake and left
        /// unchanged while asleep.
        /// </summary>
        private float beholderXOffset;
        /// <summary>
        /// Game time of the last timed tick; the next tick runs once gameTime exceeds previousGT +
        /// nextFrameDelay.
        /// </summary>
        private double previousGT;
        private double nextFrameDelay;

        // media:
        private static Texture2D beholderTexture, bazaarTexture;

        /// <summary>
        /// Six vertices each, two triangles per quad, replaced with new arrays by LoadVertices.
        /// </summary>
        private VertexPositionNormalTexture[] beholderVertices;
        private VertexPositionNormalTexture[] supportsVertices;
        private VertexPositionNormalTexture[] bgincidentalVertices;

        private VertexDeclaration beholderVertexDeclaration, supportsVertexDeclaration, bgincidetnalVertexDeclaration;
        /// <summary>
        /// Passed to every effect call and set from outside through the TileLightType property.
        /// </summary>
        private TileLightType tileLightType;

        //other:
        private Facing facing;
        /// <summary>
        /// Handed to the ground and supports effect calls only.
        /// </summary>
        private Depth depth;

        /// <summary>
        /// Selects which branch of Update runs.
        /// </summary>
        private bool isAwake;
        /// <summary>
        /// Drift direction while awake; it starts false, so the first drift after waking goes
        /// toward +X.
        /// </summary>
        private bool isMovingLeft;

        /// <summary>
        /// Forwarded to the ground and supports effects; DrawBeholder does not pass it.
        /// </summary>
        private bool isHilighted;

        private enum Facing
        {
            RIGHT = 1,
            LEFT = 2
        };

        /// <summary>
        /// Stores placement and sets the creature's resting point; no vertices exist until Load
        /// runs.
        /// </summary>
        public Bazaar(int playHexIndex, Vector3 center, Depth depth)
        {
            this.depth = depth;
            this.playHexIndex = playHexIndex;
            this.center = center;

            this.originalBeholderCenter = center;
            this.beholderFrameLocX = 1;

            // The rest point sits 15 above the tile center in Z, and its Y is zeroed whatever the
            // center's Y is.
            this.originalBeholderCenter.Z += 15.0f;
            this.originalBeholderCenter.Y = 0.0f;
            this.beholderCenter = this.originalBeholderCenter;

            // Initial mirroring, which the vertices built in Load follow.
            this.facing = Facing.LEFT;
        }

        /// <summary>
        /// Must run before Update or any Draw, because both read the vertex arrays, which stay null
        /// until this call builds all three.
        /// </summary>
        public void Load(GraphicsDevice device, ContentManager content)
        {
            // Passing false builds the ground and supports as well as the creature quad.
            this.LoadVertices(device, false);

            if (beholderTexture == null)
                Bazaar.beholderTexture = content.Load<Texture2D>("Sprites\\beholder");
            if (bazaarTexture == null)
                Bazaar.bazaarTexture = content.Load<Texture2D>("Tilesets\\Incidentals\\bazaar");
        }

        /// <summary>
        /// Advances the creature by one step. Asleep, it acts only when the timer elapses; awake,
        /// it drifts on every call and uses the timer for frames and bobbing. Vertices are rebuilt
        /// only when needed for a new frame or facing, since position reaches the effect through
        /// beholderCenter, not through the vertices.
        /// </summary>
        public void Update(GraphicsDevice device, double gameTime, Random randomClass)
        {
            bool reloadVertices = false;
            // update beholder position and frame number
            if (!this.isAwake)
            {
                // Asleep, nothing is rebuilt unless the frame changes.
                if (gameTime > (this.previousGT + this.nextFrameDelay))
                {
                    // Frame 2 is what Sleep leaves behind; the first tick after it settles on
                    // frame 1 with the shorter default delay, so the 500 set by Sleep holds frame
                    // 2 that long. Sleep does not reset previousGT, so that wait counts from the
                    // last tick, not from the Sleep call.
                    if (this.beholderFrameLocX == 2)
                    {
                        this.nextFrameDelay = Bazaar.BEHOLDER_ASLEEP_MOVE_DELAY;
                        this.beholderFrameLocX = 1;
                        reloadVertices = true;
                    }

                    // Bob height is sin(gameTime * 0.0015) * 3, truncated toward zero to a whole
                    // number in -3..3. At gameTime 1000, sin(1.5) is about 0.997, giving 2.99,
                    // which becomes 2.
                    float arg = (float)gameTime * 0.005f;
                    float height = (int)((float)Math.Sin((double)(arg * 0.3f)) * 3.0f);

                    // Rebuilt from the rest point each tick; X keeps whatever drift the creature
                    // had when it fell asleep.
                    this.beholderCenter = this.originalBeholderCenter;
                    this.beholderCenter.Z += height;
                    this.beholderCenter.X += this.beholderXOffset;
                    this.previousGT = gameTime;
                }
            }
            // Beholder is awake
            else
            {
                // Drift runs on every call, not on the timer. Passing either bound clamps the
                // offset, reverses direction and flips the facing, which needs new texture
                // coordinates.
                if (this.isMovingLeft)
                {
                    this.beholderXOffset -= BEHOLDER_X_MOVE_SPEED;

                    // From -149.5 a step gives -151, past the bound, so the offset is clamped to
                    // -150 and the creature turns to face right.
                    if (this.beholderXOffset < -150.0f)
                    {
                        this.facing = Facing.RIGHT;
                        this.beholderXOffset = -150.0f;
                        this.isMovingLeft = false;
                        reloadVertices = true;
                    }
                }
                else
                {
                    this.beholderXOffset += BEHOLDER_X_MOVE_SPEED;

                    if (this.beholderXOffset > 150.0f)
                    {
                        this.facing = Facing.LEFT;
                        this.beholderXOffset = 150.0f;
                        this.isMovingLeft = true;
                        reloadVertices = true;
                    }
                }

                if (gameTime > (this.previousGT + this.nextFrameDelay))
                {
                    // Frame 2 is the one set by Awaken or by a blink; one tick later it changes to
                    // frame 3 with the standard delay.
                    if (this.beholderFrameLocX == 2)
                    {
                        this.nextFrameDelay = Bazaar.BEHOLDER_AWAKE_MOVE_DELAY;
                        this.beholderFrameLocX = 3;
                    }

                    // make him blink sometimes
                    int randomInt = randomClass.Next(1, 100);
                    if (randomInt < 5)
                    {
                        this.beholderFrameLocX = 2;
                        this.nextFrameDelay = 250.0;
                    }

                    // Awake bob is sin(gameTime * 0.0025) * 5, truncated to a whole number in
                    // -5..5: a larger and faster swing than while asleep.
                    float arg = (float)gameTime * 0.005f;
                    float height = (int)((float)Math.Sin((double)(arg * 0.5f)) * 5.0f);

                    this.beholderCenter = this.originalBeholderCenter;
                    this.beholderCenter.X += this.beholderXOffset;
                    this.beholderCenter.Z += height;

                    // Always rebuilt here, since the frame may have changed in either step above.
                    reloadVertices = true;
                    this.previousGT = gameTime;
                }
                else
                {
                    // Between ticks only X follows the drift; Z keeps the last bob height, so
                    // height changes only on ticks.
                    float previousZ = this.beholderCenter.Z;
                    this.beholderCenter = this.originalBeholderCenter;
                    this.beholderCenter.X += this.beholderXOffset;
                    this.beholderCenter.Z = previousZ;
                }
            }

            // Only the creature quad is rebuilt; the ground and supports do not change after Load.
            if (reloadVertices)
                LoadVertices(device, true);
        }

        /// <summary>
        /// Draws the ground quad with the left half of the shared bazaar texture, using the tile's
        /// depth, light type and highlight state.
        /// </summary>
        public void DrawBGIncidentals(GraphicsDevice device, TileEffectManager tileEffect)
        {
            tileEffect.SetEffectParams(
                this.depth,
                this.tileLightType,
                this.center,
                1.0f,
                Bazaar.bazaarTexture,
                false,
                this.isHilighted);


            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Alpha blending is switched on after pass.Apply so that any state the pass
                // applies cannot override it. It is switched off again after the passes so later
                // draws start opaque.
                device.BlendState = BlendState.NonPremultiplied;

                // Six vertices from offset 0 make the two triangles of the quad.
                device.DrawUserPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList, this.bgincidentalVertices, 0, 2);

            }


            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Draws the creature quad. Its vertices sit around the local origin, so its placement
        /// comes from the beholderCenter and center given to this effect overload; isHilighted is
        /// not passed.
        /// </summary>
        public void DrawBeholder(GraphicsDevice device, TileEffectManager tileEffectIncidentalEffect)
        {
            tileEffectIncidentalEffect.SetEffectParams(
                this.tileLightType,
                Bazaar.beholderTexture,
                this.beholderCenter,
                this.center,
                true,
                0.9f,
                Vector4.Zero);


            foreach (EffectPass pass in tileEffectIncidentalEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Same blend handling as DrawBGIncidentals: set after pass.Apply and put back to
                // opaque after the loop.
                device.BlendState = BlendState.NonPremultiplied;

                device.DrawUserPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList, this.beholderVertices, 0, 2);

            }


            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Draws the supports quad from the right half of the bazaar texture with the same effect
        /// settings as the ground.
        /// </summary>
        public void DrawSupports(GraphicsDevice device, TileEffectManager tileEffect)
        {
            tileEffect.SetEffectParams(
                this.depth,
                this.tileLightType,
                this.center,
                1.0f,
                Bazaar.bazaarTexture,
                false,
                this.isHilighted);


            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;

                device.DrawUserPrimitives<VertexPositionNormalTexture>(
                    PrimitiveType.TriangleList, this.supportsVertices, 0, 2);

            }


            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Does nothing if already awake. Frame 2 is shown for 500 until the first awake tick swaps
        /// in frame 3, and the creature quad is rebuilt at once so frame 2 appears on the next
        /// draw.
        /// </summary>
        public void Awaken(GraphicsDevice device)
        {
            if(!this.isAwake)
            {
                this.isAwake = true;
                this.beholderFrameLocX = 2;
                this.nextFrameDelay = 500.0;
                this.LoadVertices(device, true);
            }
        }

        /// <summary>
        /// Counterpart of Awaken: frame 2 for 500, then the asleep branch drops it to frame 1.
        /// beholderXOffset is kept, so the creature bobs wherever it stopped.
        /// </summary>
        public void Sleep(GraphicsDevice device)
        {
            if(this.isAwake)
            {
                this.isAwake = false;
                this.beholderFrameLocX = 2;
                this.nextFrameDelay = 500.0;
                this.LoadVertices(device, true);
            }
        }

        /// <summary>
        /// Builds flat quads in the local X-Z plane with upward normals as two triangles: (0,1,2)
        /// covers the -X/+Z half and (3,4,5) the +X/-Z half, sharing the diagonal from (-X,-Z) to
        /// (+X,+Z). With justBeholder true only the creature quad is rebuilt.
        /// </summary>
        private void LoadVertices(GraphicsDevice device, bool justBeholder)
        {
            this.beholderVertices = new VertexPositionNormalTexture[6];

            // LEFT maps the frame's lower U edge to -X, and the else branch swaps the edges to
            // mirror the sprite. With frame 3 facing LEFT, U runs from about 0.667 at -X to 1.0 at
            // +X.
            if (this.facing == Facing.LEFT)
            {
                this.beholderVertices[0].Position.X = -BEHOLDER_WIDTH * 0.5f;
                // Y 0.2 places the creature between the ground at 0.05 and the supports at 0.8.
                this.beholderVertices[0].Position.Y = 0.2f;
                this.beholderVertices[0].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[0].Normal = Vector3.UnitY;
                this.beholderVertices[0].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[0].TextureCoordinate.Y = 0.0f;

                this.beholderVertices[1].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[1].Position.Y = 0.2f;
                this.beholderVertices[1].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[1].Normal = Vector3.UnitY;
                this.beholderVertices[1].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[1].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[2].Position.X = -BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[2].Position.Y = 0.2f;
                this.beholderVertices[2].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[2].Normal = Vector3.UnitY;
                this.beholderVertices[2].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[2].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[3].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[3].Position.Y = 0.2f;
                this.beholderVertices[3].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[3].Normal = Vector3.UnitY;
                this.beholderVertices[3].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[3].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[4].Position.X = -BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[4].Position.Y = 0.2f;
                this.beholderVertices[4].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[4].Normal = Vector3.UnitY;
                this.beholderVertices[4].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[4].TextureCoordinate.Y = 0.0f;

                this.beholderVertices[5].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[5].Position.Y = 0.2f;
                this.beholderVertices[5].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[5].Normal = Vector3.UnitY;
                this.beholderVertices[5].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[5].TextureCoordinate.Y = 0.0f;
            }
            else
            {
                this.beholderVertices[0].Position.X = -BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[0].Position.Y = 0.2f;
                this.beholderVertices[0].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[0].Normal = Vector3.UnitY;
                this.beholderVertices[0].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[0].TextureCoordinate.Y = 0.0f;

                this.beholderVertices[1].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[1].Position.Y = 0.2f;
                this.beholderVertices[1].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[1].Normal = Vector3.UnitY;
                this.beholderVertices[1].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[1].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[2].Position.X = -BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[2].Position.Y = 0.2f;
                this.beholderVertices[2].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[2].Normal = Vector3.UnitY;
                this.beholderVertices[2].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[2].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[3].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[3].Position.Y = 0.2f;
                this.beholderVertices[3].Position.Z = BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[3].Normal = Vector3.UnitY;
                this.beholderVertices[3].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[3].TextureCoordinate.Y = 1.0f;

                this.beholderVertices[4].Position.X = -BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[4].Position.Y = 0.2f;
                this.beholderVertices[4].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[4].Normal = Vector3.UnitY;
                this.beholderVertices[4].TextureCoordinate.X = (float)this.beholderFrameLocX / 3.0f;
                this.beholderVertices[4].TextureCoordinate.Y = 0.0f;

                this.beholderVertices[5].Position.X = BEHOLDER_WIDTH * 0.5f;
                this.beholderVertices[5].Position.Y = 0.2f;
                this.beholderVertices[5].Position.Z = -BEHOLDER_LENGTH * 0.5f;
                this.beholderVertices[5].Normal = Vector3.UnitY;
                this.beholderVertices[5].TextureCoordinate.X = ((float)this.beholderFrameLocX - 1f) / 3.0f;
                this.beholderVertices[5].TextureCoordinate.Y = 0.0f;
            }

            if (!justBeholder)
            {
                // The ground and supports are fixed once built, so only the Load call builds them.
                this.supportsVertices = new VertexPositionNormalTexture[6];
                this.bgincidentalVertices = new VertexPositionNormalTexture[6];

                // The supports take U 0.5..1.0, the right half of the bazaar texture, at Y 0.8.
                this.supportsVertices[0].Position.X = -Bazaar.WIDTH * 0.5f;
                this.supportsVertices[0].Position.Y = 0.8f;
                this.supportsVertices[0].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.supportsVertices[0].Normal = Vector3.UnitY;
                this.supportsVertices[0].TextureCoordinate.X = 0.5f;
                this.supportsVertices[0].TextureCoordinate.Y = 0.0f;

                this.supportsVertices[1].Position.X = Bazaar.WIDTH * 0.5f;
                this.supportsVertices[1].Position.Y = 0.8f;
                this.supportsVertices[1].Position.Z = Bazaar.LENGTH * 0.5f;
                this.supportsVertices[1].Normal = Vector3.UnitY;
                this.supportsVertices[1].TextureCoordinate.X = 1.0f;
                this.supportsVertices[1].TextureCoordinate.Y = 1.0f;

                this.supportsVertices[2].Position.X = -Bazaar.WIDTH * 0.5f;
                this.supportsVertices[2].Position.Y = 0.8f;
                this.supportsVertices[2].Position.Z = Bazaar.LENGTH * 0.5f;
                this.supportsVertices[2].Normal = Vector3.UnitY;
                this.supportsVertices[2].TextureCoordinate.X = 0.5f;
                this.supportsVertices[2].TextureCoordinate.Y = 1.0f;

                this.supportsVertices[3].Position.X = Bazaar.WIDTH * 0.5f;
                this.supportsVertices[3].Position.Y = 0.8f;
                this.supportsVertices[3].Position.Z = Bazaar.LENGTH * 0.5f;
                this.supportsVertices[3].Normal = Vector3.UnitY;
                this.supportsVertices[3].TextureCoordinate.X = 1.0f;
                this.supportsVertices[3].TextureCoordinate.Y = 1.0f;

                this.supportsVertices[4].Position.X = -Bazaar.WIDTH * 0.5f;
                this.supportsVertices[4].Position.Y = 0.8f;
                this.supportsVertices[4].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.supportsVertices[4].Normal = Vector3.UnitY;
                this.supportsVertices[4].TextureCoordinate.X = 0.5f;
                this.supportsVertices[4].TextureCoordinate.Y = 0.0f;

                this.supportsVertices[5].Position.X = Bazaar.WIDTH * 0.5f;
                this.supportsVertices[5].Position.Y = 0.8f;
                this.supportsVertices[5].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.supportsVertices[5].Normal = Vector3.UnitY;
                this.supportsVertices[5].TextureCoordinate.X = 1.0f;
                this.supportsVertices[5].TextureCoordinate.Y = 0.0f;

                // The ground takes U 0..0.5, the left half of the same texture, at Y 0.05.
                this.bgincidentalVertices[0].Position.X = -Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[0].Position.Y = 0.05f;
                this.bgincidentalVertices[0].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[0].Normal = Vector3.UnitY;
                this.bgincidentalVertices[0].TextureCoordinate.X = 0.0f;
                this.bgincidentalVertices[0].TextureCoordinate.Y = 0.0f;

                this.bgincidentalVertices[1].Position.X = Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[1].Position.Y = 0.05f;
                this.bgincidentalVertices[1].Position.Z = Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[1].Normal = Vector3.UnitY;
                this.bgincidentalVertices[1].TextureCoordinate.X = 0.5f;
                this.bgincidentalVertices[1].TextureCoordinate.Y = 1.0f;

                this.bgincidentalVertices[2].Position.X = -Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[2].Position.Y = 0.05f;
                this.bgincidentalVertices[2].Position.Z = Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[2].Normal = Vector3.UnitY;
                this.bgincidentalVertices[2].TextureCoordinate.X = 0.0f;
                this.bgincidentalVertices[2].TextureCoordinate.Y = 1.0f;

                this.bgincidentalVertices[3].Position.X = Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[3].Position.Y = 0.05f;
                this.bgincidentalVertices[3].Position.Z = Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[3].Normal = Vector3.UnitY;
                this.bgincidentalVertices[3].TextureCoordinate.X = 0.5f;
                this.bgincidentalVertices[3].TextureCoordinate.Y = 1.0f;

                this.bgincidentalVertices[4].Position.X = -Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[4].Position.Y = 0.05f;
                this.bgincidentalVertices[4].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[4].Normal = Vector3.UnitY;
                this.bgincidentalVertices[4].TextureCoordinate.X = 0.0f;
                this.bgincidentalVertices[4].TextureCoordinate.Y = 0.0f;

                this.bgincidentalVertices[5].Position.X = Bazaar.WIDTH * 0.5f;
                this.bgincidentalVertices[5].Position.Y = 0.05f;
                this.bgincidentalVertices[5].Position.Z = -Bazaar.LENGTH * 0.5f;
                this.bgincidentalVertices[5].Normal = Vector3.UnitY;
                this.bgincidentalVertices[5].TextureCoordinate.X = 0.5f;
                this.bgincidentalVertices[5].TextureCoordinate.Y = 0.0f;

            }

        }

        #region Properties
        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        public int PlayHexIndex
        {
            get { return this.playHexIndex; }
            set { this.playHexIndex = value; }
        }

        /// <summary>
        /// Read by all three Draw methods on their next call, so changing it needs no vertex
        /// rebuild.
        /// </summary>
        public TileLightType TileLightType
        {
            get { return this.tileLightType; }
            set { this.tileLightType = value; }
        }

        /// <summary>
        /// Read-only, because the tile center is fixed after construction and
        /// originalBeholderCenter was derived from it.
        /// </summary>
        public Vector3 Center
        {
            get { return this.center; }
        }

        /// <summary>
        /// Takes effect on the next ground and supports draw; the creature quad ignores it.
        /// </summary>
        public bool IsHilighted
        {
            get { return this.isHilighted; }
            set { this.isHilighted = value; }
        }

        #endregion

    }
}
