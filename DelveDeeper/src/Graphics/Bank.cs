/*
 * Draws a bank on a map hex as flat textured quads: a background layer, four animated gnome
 * sprites and a supports layer. The constructor lines the gnomes up and sets their starting
 * frames. Load then builds every vertex array and loads the two textures, which are static and so
 * shared by every Bank. Update toggles each gnome between a pair of sprite frames on its own
 * timer. Now and then it starts a shift, where the lead gnome walks back past the others while
 * they step forward, and it rebuilds only the gnome vertices when something changed. The three
 * Draw methods render each layer with parameters handed to a TileEffectManager.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// An incidental on map
    /// </summary>
    public class Bank
    {
        /// <summary>
        /// Stores the hex index, centre and depth, then derives every gnome's starting state from
        /// the centre; the gnome positions are computed only here, so a later change to center
        /// would not move them.
        /// </summary>
        public Bank(int playHexIndex, Vector3 center, Depth depth)
        {
            this.depth = depth;
            this.playHexIndex = playHexIndex;
            this.center = center;

            // Gnome frame numbering
            // 1st Frame = 0
            // Last Frame = 5
            // Frame Loc X => 1 - 6 (this is multiplied by 1/6)
            gnomeFrameLocX = new int[4];
            // Every starting column is odd, so the first frame change steps each gnome up to the
            // even column above it: 3 to 4, 1 to 2 and 5 to 6.
            gnomeFrameLocX[0] = 3;
            gnomeFrameLocX[1] = 1;
            gnomeFrameLocX[2] = 5;
            gnomeFrameLocX[3] = 1;

            gnomeCenters = new Vector3[4];
            // The gnomes stand in a row 30 units apart, at X offsets -60, -30, 0 and +30 from the
            // bank centre and 30 units further along Z; index 3 at +30 is the rightmost, matching
            // the initial leadGnomeIndex.
            gnomeCenters[0].X = center.X - 60;
            gnomeCenters[0].Y = 0;
            gnomeCenters[0].Z = center.Z + 30;

            gnomeCenters[1].X = center.X - 30;
            gnomeCenters[1].Y = 0;
            gnomeCenters[1].Z = center.Z + 30;

            gnomeCenters[2].X = center.X;
            gnomeCenters[2].Y = 0;
            gnomeCenters[2].Z = center.Z + 30;

            gnomeCenters[3].X = center.X + 30;
            gnomeCenters[3].Y = 0;
            gnomeCenters[3].Z = center.Z + 30;

            facings = new Facing[4];
            facings[0] = Facing.RIGHT;
            facings[1] = Facing.RIGHT;
            facings[2] = Facing.RIGHT;
            facings[3] = Facing.RIGHT;

            // Both arrays start at zero, so each gnome changes frame on the first Update whose
            // gameTime is above zero.
            previousGT = new double[4];
            nextFrameDelay = new double[4];
        }

        /// <summary>
        /// Must run before any Draw call, because it is the only place the background and supports
        /// quads are built; Update rebuilds gnome vertices only. The null checks make the static
        /// textures load once for all banks.
        /// </summary>
        public void Load(GraphicsDevice device, ContentManager content)
        {
            gnomeVertexDeclarations = new VertexDeclaration[4];


            LoadVertices(device, false);

            if (gnomeTexture == null)
                gnomeTexture = content.Load<Texture2D>("Sprites" + "\\" + "gnomes");

            if (bankTexture == null)
                bankTexture = content.Load<Texture2D>("Tilesets" + "\\" + "Incidentals" + "\\" + "bank");
        }
        /// <summary>
        /// Quads are built around the origin in local coordinates, not at gnomeCenters; each
        /// gnome's position reaches the effect at draw time instead. Gnome i owns six vertices
        /// starting at i * 6, forming two triangles flat in the XZ plane with +Y as the normal.
        /// </summary>
        private void LoadVertices(GraphicsDevice device, bool justGnome)
        {
            // Gnome
            gnomeVertices = new VertexPositionNormalTexture[6 * gnomeCenters.Length];
            for (int i = 0; i < gnomeCenters.Length; i++)
            {
                // Frame column n covers u from (n - 1) / 6 to n / 6 of the gnome sheet; for column
                // 3 that is 0.333 to 0.5. LEFT puts the lower u on the -X edge and RIGHT puts it
                // on the +X edge, so the two facings are mirror images of one frame. In both, -Z
                // maps to v 0 and +Z to v 1.
                if (facings[i] == Facing.LEFT)
                {
                    // Triangle 1
                    gnomeVertices[i * 6 + 0].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 0].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 0].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 0].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 0].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 0].TextureCoordinate.Y = 0f;

                    gnomeVertices[i * 6 + 1].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 1].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 1].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 1].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 1].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 1].TextureCoordinate.Y = 1f;

                    gnomeVertices[i * 6 + 2].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 2].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 2].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 2].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 2].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 2].TextureCoordinate.Y = 1f;


                    // Triangle 2
                    gnomeVertices[i * 6 + 3].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 3].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 3].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 3].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 3].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 3].TextureCoordinate.Y = 1f;

                    gnomeVertices[i * 6 + 4].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 4].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 4].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 4].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 4].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 4].TextureCoordinate.Y = 0f;

                    gnomeVertices[i * 6 + 5].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 5].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 5].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 5].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 5].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 5].TextureCoordinate.Y = 0f;
                }
                else
                {
                    // Triangle 1
                    gnomeVertices[i * 6 + 0].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 0].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 0].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 0].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 0].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 0].TextureCoordinate.Y = 0f;

                    gnomeVertices[i * 6 + 1].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 1].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 1].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 1].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 1].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 1].TextureCoordinate.Y = 1f;

                    gnomeVertices[i * 6 + 2].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 2].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 2].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 2].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 2].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 2].TextureCoordinate.Y = 1f;


                    // Triangle 2
                    gnomeVertices[i * 6 + 3].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 3].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 3].Position.Z = GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 3].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 3].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 3].TextureCoordinate.Y = 1f;

                    gnomeVertices[i * 6 + 4].Position.X = -GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 4].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 4].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 4].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 4].TextureCoordinate.X = (float)gnomeFrameLocX[i] * (1f / 6);
                    gnomeVertices[i * 6 + 4].TextureCoordinate.Y = 0f;

                    gnomeVertices[i * 6 + 5].Position.X = GNOME_WIDTH * 0.5f;
                    gnomeVertices[i * 6 + 5].Position.Y = 0.2f;
                    gnomeVertices[i * 6 + 5].Position.Z = -GNOME_LENGTH * 0.5f;
                    gnomeVertices[i * 6 + 5].Normal = Vector3.UnitY;
                    gnomeVertices[i * 6 + 5].TextureCoordinate.X = ((float)gnomeFrameLocX[i] - 1f) * (1f / 6);
                    gnomeVertices[i * 6 + 5].TextureCoordinate.Y = 0f;
                }

            }

            // When justGnome is true, as from Update, the bank quads keep their existing arrays.
            // The bank texture is split in halves: the supports use u 0.5 to 1 at Y 0.8, and the
            // background uses u 0 to 0.5 at Y 0.05, with the gnomes at Y 0.2 between them.
            if (!justGnome)
            {
                // Supports backdrop
                supportsVertices = new VertexPositionNormalTexture[6];

                supportsVertices[0].Position.X = -WIDTH * 0.5f;
                supportsVertices[0].Position.Y = 0.8f;
                supportsVertices[0].Position.Z = -LENGTH * 0.5f;
                supportsVertices[0].Normal = Vector3.UnitY;
                supportsVertices[0].TextureCoordinate.X = 0.5f;
                supportsVertices[0].TextureCoordinate.Y = 0f;

                supportsVertices[1].Position.X = WIDTH * 0.5f;
                supportsVertices[1].Position.Y = 0.8f;
                supportsVertices[1].Position.Z = LENGTH * 0.5f;
                supportsVertices[1].Normal = Vector3.UnitY;
                supportsVertices[1].TextureCoordinate.X = 1f;
                supportsVertices[1].TextureCoordinate.Y = 1f;

                supportsVertices[2].Position.X = -WIDTH * 0.5f;
                supportsVertices[2].Position.Y = 0.8f;
                supportsVertices[2].Position.Z = LENGTH * 0.5f;
                supportsVertices[2].Normal = Vector3.UnitY;
                supportsVertices[2].TextureCoordinate.X = 0.5f;
                supportsVertices[2].TextureCoordinate.Y = 1f;

                // Triangle 2
                supportsVertices[3].Position.X = WIDTH * 0.5f;
                supportsVertices[3].Position.Y = 0.8f;
                supportsVertices[3].Position.Z = LENGTH * 0.5f;
                supportsVertices[3].Normal = Vector3.UnitY;
                supportsVertices[3].TextureCoordinate.X = 1f;
                supportsVertices[3].TextureCoordinate.Y = 1f;

                supportsVertices[4].Position.X = -WIDTH * 0.5f;
                supportsVertices[4].Position.Y = 0.8f;
                supportsVertices[4].Position.Z = -LENGTH * 0.5f;
                supportsVertices[4].Normal = Vector3.UnitY;
                supportsVertices[4].TextureCoordinate.X = 0.5f;
                supportsVertices[4].TextureCoordinate.Y = 0f;

                supportsVertices[5].Position.X = WIDTH * 0.5f;
                supportsVertices[5].Position.Y = 0.8f;
                supportsVertices[5].Position.Z = -LENGTH * 0.5f;
                supportsVertices[5].Normal = Vector3.UnitY;
                supportsVertices[5].TextureCoordinate.X = 1f;
                supportsVertices[5].TextureCoordinate.Y = 0f;


                // Background Incidental
                bgincidentalVertices = new VertexPositionNormalTexture[6];

                // Triangle 1
                bgincidentalVertices[0].Position.X = -WIDTH * 0.5f;
                bgincidentalVertices[0].Position.Y = 0.05f;
                bgincidentalVertices[0].Position.Z = -LENGTH * 0.5f;
                bgincidentalVertices[0].Normal = Vector3.UnitY;
                bgincidentalVertices[0].TextureCoordinate.X = 0f;
                bgincidentalVertices[0].TextureCoordinate.Y = 0f;

                bgincidentalVertices[1].Position.X = WIDTH * 0.5f;
                bgincidentalVertices[1].Position.Y = 0.05f;
                bgincidentalVertices[1].Position.Z = LENGTH * 0.5f;
                bgincidentalVertices[1].Normal = Vector3.UnitY;
                bgincidentalVertices[1].TextureCoordinate.X = 0.5f;
                bgincidentalVertices[1].TextureCoordinate.Y = 1f;

                bgincidentalVertices[2].Position.X = -WIDTH * 0.5f;
                bgincidentalVertices[2].Position.Y = 0.05f;
                bgincidentalVertices[2].Position.Z = LENGTH * 0.5f;
                bgincidentalVertices[2].Normal = Vector3.UnitY;
                bgincidentalVertices[2].TextureCoordinate.X = 0f;
                bgincidentalVertices[2].TextureCoordinate.Y = 1f;

                // Triangle 2
                bgincidentalVertices[3].Position.X = WIDTH * 0.5f;
                bgincidentalVertices[3].Position.Y = 0.05f;
                bgincidentalVertices[3].Position.Z = LENGTH * 0.5f;
                bgincidentalVertices[3].Normal = Vector3.UnitY;
                bgincidentalVertices[3].TextureCoordinate.X = 0.5f;
                bgincidentalVertices[3].TextureCoordinate.Y = 1f;

                bgincidentalVertices[4].Position.X = -WIDTH * 0.5f;
                bgincidentalVertices[4].Position.Y = 0.05f;
                bgincidentalVertices[4].Position.Z = -LENGTH * 0.5f;
                bgincidentalVertices[4].Normal = Vector3.UnitY;
                bgincidentalVertices[4].TextureCoordinate.X = 0f;
                bgincidentalVertices[4].TextureCoordinate.Y = 0f;

                bgincidentalVertices[5].Position.X = WIDTH * 0.5f;
                bgincidentalVertices[5].Position.Y = 0.05f;
                bgincidentalVertices[5].Position.Z = -LENGTH * 0.5f;
                bgincidentalVertices[5].Normal = Vector3.UnitY;
                bgincidentalVertices[5].TextureCoordinate.X = 0.5f;
                bgincidentalVertices[5].TextureCoordinate.Y = 0f;

                // ---------------------------------------------------------- //

            }
        }

        /// <summary>
        /// Runs one animation step. A gnome changes frame once gameTime passes its previousGT plus
        /// nextFrameDelay, so the delay constants share gameTime's units; movement during a shift,
        /// by contrast, is a fixed amount per call.
        /// </summary>
        public void Update(GraphicsDevice device, double gameTime, Random randomClass)
        {
            bool loadVertices = false;

            #region Gnome
            if (!isShifting)
            {
                for (int i = 0; i < gnomeCenters.Length; i++)
                {
                    // A gnome left facing LEFT after a shift is turned back to RIGHT once idle,
                    // which needs a vertex rebuild.
                    if (facings[i] != Facing.RIGHT)
                    {
                        facings[i] = Facing.RIGHT;
                        loadVertices = true;
                    }

                    // Advance frame
                    if (gameTime > (previousGT[i] + nextFrameDelay[i]))
                    {
                        // Frames alternate within the pairs 1-2, 3-4 and 5-6: an even column steps
                        // down and then waits 300, an odd one steps up and then waits 500.
                        // Starting from 3, a gnome shows 4, 3, 4 and so on.
                        if (gnomeFrameLocX[i] % 2 == 0)
                        {
                            gnomeFrameLocX[i]--;
                            nextFrameDelay[i] = GNOME_IDLE_FRAME_DELAY_1;
                        }
                        else
                        {
                            gnomeFrameLocX[i]++;
                            nextFrameDelay[i] = GNOME_IDLE_FRAME_DELAY_2;
                        }

                        // Check to begin shift
                        int shiftChance = randomClass.Next(1, 100);
                        if (shiftChance < 5)
                        {
                            isShifting = true;
                            totalLeftShift = 0;
                            totalRightShift = 0;
                        }

                        previousGT[i] = gameTime;
                        loadVertices = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < gnomeCenters.Length; i++)
                {
                    // Each call moves the other gnomes forward while totalRightShift is below 30
                    // and the lead back while totalLeftShift is below 90. The counters rise by 1
                    // and 2 after the loop, so the others move for 30 calls, the lead for 45, and
                    // the shift ends on the 46th call.
                    if (i != leadGnomeIndex)
                    {
                        if (totalRightShift < 30)
                            gnomeCenters[i].X += GNOME_MOVE_SPEED_FWD;
                    }
                    else
                    {
                        facings[i] = Facing.LEFT;
                        if (totalLeftShift < 90)
                            gnomeCenters[i].X -= GNOME_MOVE_SPEED_BWD;
                        else
                        {
                            // With the starting row, the lead moves from +30 to -60 and the others
                            // reach -30, 0 and +30, so the row keeps its spacing with the former
                            // lead now at the back.
                            isShifting = false;
                            // A running maximum over X that starts from the old lead, with >=
                            // letting a later index win ties; in the example above it ends on
                            // gnome 2 at +30. leadGnomeIndex changes inside the outer loop, so
                            // later indices in this same pass are compared with the new lead.
                            for (int j = 0; j < gnomeCenters.Length; j++)
                            {
                                if (gnomeCenters[j].X >= gnomeCenters[leadGnomeIndex].X)
                                    leadGnomeIndex = j;
                            }
                        }
                    }
                }

                // These counters advance by fixed amounts regardless of the speed constants, so
                // they measure calls, not distance moved.
                totalRightShift++;
                totalLeftShift+=2;

                // The gnome vertices are rebuilt on every shifting call, since frames and the
                // lead's LEFT facing can change at any call.
                loadVertices = true;

                // Advance frame
                for (int i = 0; i < gnomeCenters.Length; i++)
                {
                    // Walking uses the same frame pairs as idling but shorter waits: 150 for the
                    // gnomes moving forward and 100 for the lead.
                    if (gameTime > (previousGT[i] + nextFrameDelay[i]))
                    {
                        if (gnomeFrameLocX[i] % 2 == 0)
                            gnomeFrameLocX[i]--;
                        else
                            gnomeFrameLocX[i]++;

                        if (i != leadGnomeIndex)
                            nextFrameDelay[i] = GNOME_WALKING_FRAME_DELAY_FWD;
                        else
                            nextFrameDelay[i] = GNOME_WALKING_FRAME_DELAY_BWD;

                        previousGT[i] = gameTime;
                    }
                }
            }
            #endregion

            if (loadVertices)
                LoadVertices(device, true);
        }

        /// <summary>
        /// Draws the background quad with the bank texture at the bank centre. The blend state is
        /// set inside each pass so texture alpha blends with what is already drawn.
        /// </summary>
        public void DrawBGIncidentals(GraphicsDevice device, TileEffectManager tileEffect)
        {
            tileEffect.SetEffectParams(depth, tileLightType, center, 1f, bankTexture, false, isHilighted);
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives(PrimitiveType.TriangleList, bgincidentalVertices, 0, 2);

            }

            // This is reset after the passes so the blend state does not leak into other map
            // draws.
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Sets the effect once per gnome with that gnome's centre and the bank centre, then draws
        /// only that gnome's two triangles by starting at vertex i * 6. Opaque blending is restored
        /// after each gnome.
        /// </summary>
        public void DrawGnomes(GraphicsDevice device, TileEffectManager tileEffectIncidentalEffect)
        {
            for (int i = 0; i < this.gnomeCenters.Length; i++)
            {
                tileEffectIncidentalEffect.SetEffectParams(this.tileLightType, gnomeTexture, this.gnomeCenters[i], this.center, true, 1f, Vector4.Zero);
                foreach (EffectPass pass in tileEffectIncidentalEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    device.BlendState = BlendState.NonPremultiplied;
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, gnomeVertices, (i * 6), 2);

                }

                device.BlendState = BlendState.Opaque;
            }
        }

        /// <summary>
        /// Same effect setup as the background, drawing the supports quad, which sits higher at Y
        /// 0.8.
        /// </summary>
        public void DrawSupports(GraphicsDevice device, TileEffectManager tileEffect)
        {
            tileEffect.SetEffectParams(depth, tileLightType, center, 1f, bankTexture, false, isHilighted);
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives(PrimitiveType.TriangleList, supportsVertices, 0, 2);

            }

            device.BlendState = BlendState.Opaque;
        }

        public int PlayHexIndex
        {
            get { return playHexIndex; }
            set { playHexIndex = value; }
        }

        public TileLightType TileLightType
        {
            get { return tileLightType; }
            set { tileLightType = value; }
        }

        public Vector3 Center
        {
            get { return center; }
        }

        public bool IsHilighted
        {
            get { return isHilighted; }
            set { isHilighted = value; }
        }

        // Size
        private static float WIDTH = 350;
        private static float LENGTH = 402;
        private static float GNOME_WIDTH = 27;
        private static float GNOME_LENGTH = 47;

        // Animation
        private static float GNOME_IDLE_FRAME_DELAY_1 = 300;
        private static float GNOME_IDLE_FRAME_DELAY_2 = 500;
        private static float GNOME_WALKING_FRAME_DELAY_FWD = 150;
        private static float GNOME_WALKING_FRAME_DELAY_BWD = 100;
        /// <summary>
        /// Distance per shift equals call count times speed: 30 calls at the forward speed and 45
        /// at the backward speed, so at 1 and 2 both end 90 units apart. Changing either speed
        /// without the Update limits breaks the row spacing.
        /// </summary>
        private static float GNOME_MOVE_SPEED_FWD = 1f;
        private static float GNOME_MOVE_SPEED_BWD = 2f;

        // Data
        private int playHexIndex;
        /// <summary>
        /// Sprite column per gnome, 1 to 6 on a six-column sheet.
        /// </summary>
        private int[] gnomeFrameLocX;
        private Vector3 center;
        private Vector3[] gnomeCenters;
        private static Texture2D gnomeTexture;
        private static Texture2D bankTexture;
        private VertexPositionNormalTexture[] gnomeVertices;
        private VertexPositionNormalTexture[] supportsVertices;
        private VertexPositionNormalTexture[] bgincidentalVertices;
        private VertexDeclaration[] gnomeVertexDeclarations;
        private VertexDeclaration supportsVertexDeclaration;
        private VertexDeclaration bgincidetnalVertexDeclaration;
        /// <summary>
        /// Time of each gnome's last frame change, and the wait before its next one.
        /// </summary>
        private double[] previousGT;
        private double[] nextFrameDelay;
        private TileLightType tileLightType;
        private Facing[] facings;
        private Depth depth;
        /// <summary>
        /// The gnome that walks back during a shift; 3 is the rightmost in the starting row.
        /// </summary>
        private int leadGnomeIndex = 3;
        private bool isShifting = false;
        private bool isHilighted = false;
        /// <summary>
        /// Shift progress counters, reset to zero whenever a shift starts.
        /// </summary>
        private int totalRightShift = 0;
        private int totalLeftShift = 0;

        // -------------------------------------------------------------------------- //
        // Enums
        // -------------------------------------------------------------------------- //
        private enum Facing { RIGHT = 1, LEFT = 2 };
    }
}
