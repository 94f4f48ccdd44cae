/*
 * Spawns, animates and draws short-lived particles as point sprites. FairyDustGenerator emits one
 * FairyDust at a random height above its origin each time rate*10 time units pass, then steps
 * every live particle and drops those that report IsFinished. Each FairyDust climbs in Z on every
 * Update call and moves to its next animation frame every 100 time units, finishing on frame 5.
 * Drawing builds one FairyDustPointSprite per particle showing the requested frame and sends them
 * to the device as a point list. Load must run before Update or DrawFairyDust, because it creates
 * the particle list they both use.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Vertex layout for one particle. The field order, position then point size, must match
    /// VertexElements, because DrawUserPrimitives uploads the struct as raw vertex data.
    /// </summary>
    public struct FairyDustPointSprite : IVertexType
    {
        private Vector3 position;
        private float pointSize;

        public FairyDustPointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }

        /// <summary>
        /// Position takes bytes 0 to 11, and the point size starts at byte 12, right after the
        /// three floats of the Vector3.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
            new VertexElement[]
            {
                new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
                new VertexElement(sizeof(float) * 3, VertexElementFormat.Single, VertexElementUsage.PointSize, 0),
            };
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }

        /// <summary>
        /// 16 bytes: three floats of position plus one float of point size, matching the element
        /// offsets above.
        /// </summary>
        public static int SizeInBytes = sizeof(float) * 4;
    }

    public class FairyDust
    {
        /// <summary>
        /// Time units between frame steps. Both types use the same value, so a particle goes from
        /// frame 1 to frame 5 in four steps, about 400 units.
        /// </summary>
        private const float UNLIT_FRAME_RATE = 100;
        private const float LIT_FRAME_RATE = 100;

        private Vector3 origin;
        /// <summary>
        /// Time of the last frame step. The value -1 marks that Update has not run yet, so the
        /// first call adopts the current time instead of stepping at once.
        /// </summary>
        private double previousGT;
        private float size;
        private int frame;
        private bool isFinished;
        private FairyDustType fairyDustType;

        public FairyDust(Vector3 incOrigin, int incSize, FairyDustType fairyDustType)
        {
            this.origin = incOrigin;
            this.size = incSize;
            this.fairyDustType = fairyDustType;
            this.isFinished = false;

            frame = 1;
            previousGT = -1;

        }

        /// <summary>
        /// Steps the frame once at least the frame rate has passed since the last step, then raises
        /// Z by an amount chosen by the current frame. The rise is applied on every call, not per
        /// elapsed time, so a particle climbs faster when Update is called more often: ten calls at
        /// frame 1 add 30.
        /// </summary>
        public void Update(double gt)
        {
            if (previousGT < 0)
                previousGT = gt;

            switch (this.fairyDustType)
            {
                case FairyDustType.UNLIT:
                    if (previousGT + UNLIT_FRAME_RATE <= gt)
                    {
                        previousGT = gt;

                        frame += 1;

                        // Frame 5 is the last one. The particle still rises by 6 on this call, and
                        // the generator removes it during the same generator Update.
                        if (frame == 5)
                            isFinished = true;
                    }

                    // Later frames rise faster: 3 per call on frames 1 and 2, then 4, 5 and 6.
                    switch (frame)
                    {
                        case 1:
                        case 2:
                            origin.Z += 3f;
                            break;
                        case 3:
                            origin.Z += 4f;
                            break;
                        case 4:
                            origin.Z += 5f;
                            break;
                        case 5:
                            origin.Z += 6f;
                            break;
                    }
                    break;
                case FairyDustType.LIT:
                    if (previousGT + LIT_FRAME_RATE <= gt)
                    {
                        previousGT = gt;

                        frame += 1;

                        if (frame == 5)
                            isFinished = true;
                    }

                    switch (frame)
                    {
                        case 1:
                        case 2:
                            origin.Z += 3f;
                            break;
                        case 3:
                            origin.Z += 4f;
                            break;
                        case 4:
                            origin.Z += 5f;
                            break;
                        case 5:
                            origin.Z += 6f;
                            break;
                    }
                    break;

                default:
                    break;
            }
        }

        public bool IsFinished
        {
            get { return this.isFinished; }
        }

        public Vector3 Origin
        {
            get { return this.origin; }
        }

        public float Size
        {
            get { return this.size; }
        }

        public int Frame
        {
            get { return this.frame; }
        }
    }

    public class FairyDustGenerator
    {
        private Vector3 origin;
        private int radius;
        private float rate;
        /// <summary>
        /// Starts at 0 until the first emission, so the first particle appears once totalGameTime
        /// reaches rate*10.
        /// </summary>
        private double previousGT;
        private FairyDustType fairyDustType;

        private List<FairyDust> fairyDust;

        private VertexDeclaration pointSpriteVertexDeclaration;

        public FairyDustGenerator(Vector3 incOrigin, int incRadius, float incRate, FairyDustType fairyDustType)
        {
            this.origin = incOrigin;
            this.radius = incRadius;
            this.rate = incRate;
            this.fairyDustType = fairyDustType;
        }

        /// <summary>
        /// Creates the particle list. Update, GenerateRandomFairyDust and DrawFairyDust all index
        /// into it, so this must run first.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            this.fairyDust = new List<FairyDust>();

        }

        /// <summary>
        /// The generator follows the supplied origin on every call, so new particles spawn relative
        /// to where the caller is now. Particles already alive keep their own origin.
        /// </summary>
        public void Update(double totalGameTime, Vector3 origin, Random randomClass)
        {
            this.origin = origin;

            // The emission interval is rate*10 units. With rate 5, one particle is added whenever
            // 50 units have passed since the last emission. At most one particle is added per
            // call, even if several intervals have passed.
            if (previousGT + (this.rate * 10) <= totalGameTime)
            {
                switch (this.fairyDustType)
                {
                    case FairyDustType.UNLIT:
                        GenerateRandomFairyDust(randomClass);
                        break;
                    case FairyDustType.LIT:
                        GenerateRandomFairyDust(randomClass);
                        break;
                    default:
                        break;
                }

                previousGT = totalGameTime;
            }

            for (int i = 0; i < fairyDust.Count; i++)
            {
                fairyDust[i].Update(totalGameTime);
            }

            // Remove finished fairyDust

            int length = fairyDust.Count;

            // After RemoveAt, decrementing i and length keeps the scan on the element that slid
            // into slot i and stops it at the new end of the list.
            for (int i = 0; i < length; i++)
            {
                if (fairyDust[i].IsFinished)
                {
                    fairyDust.RemoveAt(i);
                    i--;
                    length--;
                }
            }
        }

        public void GenerateRandomFairyDust(Random randomClass)
        {
            // The offset is 0..radius inclusive and is applied to Z.
            int randomZOffset = randomClass.Next(0, (this.radius + 1));

            Vector3 tempOrigin = new Vector3(this.origin.X, this.origin.Y, this.origin.Z + randomZOffset);

            // The upper bound of Random.Next is exclusive, so sizes run from 80 to 119. A type
            // outside the switch keeps size 0.
            int randomSize = 0;

            switch (this.fairyDustType)
            {
                case FairyDustType.UNLIT:
                    randomSize = randomClass.Next(80, 120);
                    break;
                case FairyDustType.LIT:
                    randomSize = randomClass.Next(80, 120);
                    break;
                default:
                    break;
            }

            FairyDust tempFairyDust = new FairyDust(tempOrigin, randomSize, this.fairyDustType);

            this.fairyDust.Add(tempFairyDust);
        }

        /// <summary>
        /// Draws only the particles whose Frame equals the frame argument; particles on other
        /// frames are skipped in this call.
        /// </summary>
        public void DrawFairyDust(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D fairyDustTexture, int camPosY, int frame, float alpha, Random randomClass)
        {
            if (fairyDust.Count > 0)
            {
                // The first pass counts matches so the vertex array is sized exactly. With no
                // matches the method returns before it touches the effect or the device state.
                int count = 0;

                for (int i = 0; i < fairyDust.Count; i++)
                {
                    if (fairyDust[i].Frame == frame)
                        count++;
                }

                if (count == 0)
                    return;

                FairyDustPointSprite[] vertices = new FairyDustPointSprite[count];

                int j = 0;

                for (int i = 0; i < fairyDust.Count; i++)
                {
                    if (fairyDust[i].Frame == frame)
                    {
                        // Point size grows with particle size and shrinks as camPosY grows. Size
                        // 100 with camPosY 500 gives 10 * 3000 / 500 + 1 = 61. At camPosY 3500 the
                        // size is 1.
                        vertices[j] = new FairyDustPointSprite(fairyDust[i].Origin, ((fairyDust[i].Size * 0.1f) * (3500 - camPosY) / camPosY) + 1);

                        j++;
                    }
                }

                // The two types differ only in the Vector4 passed to the effect alongside the
                // texture and alpha.
                if (this.fairyDustType == FairyDustType.LIT)
                {
                    particleEffect.SetEffectParams(
                        fairyDustTexture,
                        new Vector4(1, 1, 0.2f, 1),
                        alpha);
                }
                else
                {
                    particleEffect.SetEffectParams(
                        fairyDustTexture,
                        new Vector4(0.5f, 0.5f, 1, 1),
                        alpha);
                }

                particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["FairyDust"];

                // Blending is switched off after drawing so later geometry is
                // unaffected.
                device.BlendState = BlendState.NonPremultiplied;


                foreach (EffectPass pass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    device.DrawUserPrimitives<FairyDustPointSprite>(PrimitiveType.PointList, vertices, 0, vertices.Length);

                }


                device.BlendState = BlendState.Opaque;
            }
        }

        #region Accessors

        public float Rate
        {
            get { return this.rate; }
            set { this.rate = value; }
        }

        public int Radius
        {
            get { return this.radius; }
            set { this.radius = value; }
        }

        public Vector3 Origin
        {
            get { return this.origin; }
            set { this.origin = value; }
        }

        public FairyDustType FairyDustType
        {
            get { return this.fairyDustType; }
            set { this.fairyDustType = value; }
        }

        #endregion
    }
}
