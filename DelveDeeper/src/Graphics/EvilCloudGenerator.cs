/*
 * Spawns clouds on a timer at random points around a fixed origin, steps and culls them on each
 * update, and draws them all as one point-sprite batch. Load must run before Update,
 * GenerateRandomEvilCloud or DrawEvilClouds, because it creates the cloud list. Each spawn also
 * nudges an alpha value that swings between about -0.25 and 0.4. That value is copied into the Z
 * channel of the ambient vector passed to the effect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class EvilCloudGenerator
    {
        #region Private Variables
        private Vector3 origin;
        private Vector4 ambient;
        private int radiusX;
        private int radiusY;
        /// <summary>
        /// Minimum time between spawns, in the same units as the totalGameTime passed to Update.
        /// </summary>
        private float rate;
        private float alpha;
        private double previousGT;
        private List<EvilCloud> evilClouds;

        private VertexDeclaration pointSpriteVertexDeclaration;

        /// <summary>
        /// True while alpha is rising; it starts false, so alpha first falls from 0.
        /// </summary>
        private bool growAlpha;
        #endregion

        #region Constructor
        public EvilCloudGenerator(Vector3 incOrigin, int incRadiusX, int incRadiusY, float incRate)
        {
            origin = incOrigin;
            radiusX = incRadiusX;
            radiusY = incRadiusY;
            rate = incRate;
        }
        #endregion

        #region Load
        public void Load(GraphicsDevice device)
        {
            evilClouds = new List<EvilCloud>();

        }
        #endregion

        #region Update
        public void Update(double totalGameTime, Random randomClass)
        {
            // previousGT starts at 0, so with rate 0.5 the first spawn comes once totalGameTime
            // reaches 0.5, and each later one at least 0.5 after the previous spawn.
            if (previousGT + rate <= totalGameTime)
            {
                GenerateRandomEvilCloud(randomClass);

                previousGT = totalGameTime;

                // Alpha falls 0.005 per spawn until it reaches -0.25, then rises twice as fast
                // until it passes 0.4, so a full swing takes about 130 falling and 65 rising
                // spawns.
                if (!growAlpha)
                {
                    alpha -= 0.005f;
                    if (alpha <= -0.25)
                    {
                        growAlpha = true;
                    }
                }
                else
                {
                    alpha += 0.01f;
                    if (alpha > 0.4f)
                    {
                        growAlpha = false;
                    }
                }
                // This overwrites any Z set through the Ambient property on every spawn tick.
                ambient.Z = alpha;
            }

            for (int i = 0; i < evilClouds.Count; i++)
            {
                evilClouds[i].Update();
            }
            // RemoveAt shifts later items down, so i and the cached count both step back and the
            // same index is checked again.
            for (int i = 0, x = evilClouds.Count; i < x; i++)
            {
                if (evilClouds[i].IsFinished)
                {
                    evilClouds.RemoveAt(i);
                    i--; x--;
                }
            }
        }
        #endregion

        #region RandomGeneration
        public void GenerateRandomEvilCloud(Random randomClass)
        {
            // Random.Next excludes its upper bound, so offsets run from -radius to radius - 1; a
            // negative radius makes Next throw.
            int randX = randomClass.Next(-(radiusX), (radiusX));
            int randZ = randomClass.Next(-(radiusY), (radiusY));
            Vector3 pos = new Vector3(origin.X + randX, origin.Y, (origin.Z) - randZ);
            int tempSize = 0;
            // Starting size is 100 to 399, and each movement component is -10 to 9.
            tempSize = randomClass.Next(100, 400);
            Vector2 tempMovement = Vector2.Zero;
            tempMovement.X = randomClass.Next(-10, 10);
            tempMovement.Y = randomClass.Next(-10, 10);
            EvilCloud tempCloud = new EvilCloud(pos, tempSize, tempMovement);
            evilClouds.Add(tempCloud);
        }
        #endregion

        #region Draw
        public void DrawEvilClouds(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D evilCloudTexture, int camPosY, Random randomClass)
        {
            if (evilClouds.Count > 0)
            {
                DustPointSprite[] vertices = new DustPointSprite[evilClouds.Count];
                for (int i = 0; i < evilClouds.Count; i++)
                {
                    // Cloud size is used directly as the point size, without the camera-height
                    // scaling that the dust draw applies.
                    vertices[i] = new DustPointSprite(evilClouds[i].Origin, (evilClouds[i].Size));
                }
                particleEffect.SetEffectParams(evilCloudTexture, ambient, alpha);

                particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["PointSpritesEvilCloud"];

                foreach (EffectPass currentPass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    currentPass.Apply();

                    device.DrawUserPrimitives<DustPointSprite>(
                            PrimitiveType.PointList, vertices, 0, vertices.Length);

                }

            }
        }
        #endregion

        public float Rate
        {
            set { rate = value; }
            get { return rate; }
        }
        public Vector4 Ambient
        {
            set { ambient = value; }
            get { return ambient; }
        }
    }
}
