/*
 * Runs a particle effect for dragon fire breath. FireballEffect owns a list of FireballGenerator
 * emitters and one shared ParticleEffectManager. Each emitter spawns batches of Fireball particles
 * and advances them once per update. Each particle drifts away from the emitter, grows, and is
 * dropped after it fades out. Drawing turns the live particles into point sprites and draws them
 * with additive blending. Load must run on both FireballEffect and each generator before Update or
 * Draw, because the lists are created there.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// One particle that grows in brightness, then fades, moving a fixed step per update. Its Alpha
    /// is not exposed and only times the two phases and the end of its life.
    /// </summary>
    public class Fireball
    {
        /// <summary>
        /// Current position, moved by Movement on every update; X and Z change, Y stays where the
        /// generator placed it.
        /// </summary>
        private Vector3 origin;
        /// <summary>
        /// Starts at zero so that SetMovement picks a random direction on the first update. Because
        /// X is never zero afterwards, the direction is chosen only once.
        /// </summary>
        private Vector3 Movement;
        private Vector3 ambient;

        private float Alpha;
        private float size;
        /// <summary>
        /// Sideways wobble added to Z only when drawing; origin itself is not changed by it.
        /// </summary>
        private float zOffset;

        /// <summary>
        /// True during the brightening phase; set to false once, when Alpha passes 1, and never set
        /// back.
        /// </summary>
        private bool IsGrowing;
        private bool isFinished;
        private bool IsFacingLeft;

        private FireType fireType;

        /// <summary>
        /// The int size is stored as a float, so later growth steps add to it without rounding.
        /// </summary>
        public Fireball(Vector3 incOrigin, int incSize, FireType incFireballType, bool isFacingLeft)
        {
            origin = incOrigin;
            Movement = Vector3.Zero;
            size = incSize;

            fireType = incFireballType;

            Alpha = 0.1f;
            zOffset = 0f;

            IsGrowing = true;
            isFinished = false;

            IsFacingLeft = isFacingLeft;

            SetColor();
        }

        /// <summary>
        /// Movement is applied before the phase logic, so a particle moves on its last update too.
        /// Alpha starts at 0.1 and rises by 0.05 per call, so the switch to fading comes after
        /// roughly eighteen to nineteen updates.
        /// </summary>
        public void Update(double gt, Random randomClass)
        {
            SetMovement(gt, randomClass);

            // Fading phase: size keeps growing while Alpha drops by a per-type step. For example,
            // RED_DRAGON starts near 0.95 and loses 0.06 per call, so it finishes in about sixteen
            // updates.
            if (!IsGrowing)
            {
                switch (fireType)
                {
                    case FireType.GREEN_DRAGON:
                        size += 3;
                        Alpha -= 0.07f;
                        break;
                    case FireType.RED_DRAGON:
                        size += 4;
                        Alpha -= 0.06f;
                        break;
                    case FireType.BLACK_DRAGON:
                        size += 4;
                        Alpha -= 0.05f;
                        break;
                }

                // Alpha is clamped at zero and the particle is flagged for removal by the
                // generator.
                if (Alpha <= 0)
                {
                    Alpha = 0;
                    isFinished = true;
                }
            }
            else
            {
                switch (fireType)
                {
                    case FireType.GREEN_DRAGON:
                        size += 5;
                        Alpha += 0.05f;
                        break;
                    case FireType.RED_DRAGON:
                        size += 5;
                        Alpha += 0.05f;
                        break;
                    case FireType.BLACK_DRAGON:
                        size += 6;
                        Alpha += 0.05f;
                        break;
                }

                // Passing 1 ends growth, and the first 0.1 of the fade is taken at once.
                if (Alpha > 1)
                {
                    IsGrowing = false;
                    Alpha -= 0.1f;
                }
            }
        }

        /// <summary>
        /// GREEN_DRAGON and RED_DRAGON get identical tints; only BLACK_DRAGON differs, with a bluer
        /// tint. A type outside these three leaves ambient at zero.
        /// </summary>
        private void SetColor()
        {
            switch (fireType)
            {
                case FireType.GREEN_DRAGON:
                    ambient = new Vector3(1f, 0.24f, 0.1f);
                    break;
                case FireType.RED_DRAGON:
                    ambient = new Vector3(1, 0.24f, 0.1f);
                    break;
                case FireType.BLACK_DRAGON:
                    ambient = new Vector3(0.25f, 0.24f, 0.6f);
                    break;
            }
        }

        /// <summary>
        /// Next(4, 8) yields 4 to 7, so X moves 4 to 7 units per update, negated when facing left.
        /// Z moves -1, 0 or 1, and Y gets a value in [-0.5, 0.5) that is never applied to origin.
        /// </summary>
        private void SetMovement(double gt, Random randomClass)
        {
            if (IsFacingLeft)
            {
                if (Movement == Vector3.Zero)
                    Movement = new Vector3(-randomClass.Next(4, 8), (float)(randomClass.NextDouble() - 0.5), randomClass.Next(-1, 2));

                if (IsGrowing)
                {
                    // gt is total game time, so all particles wobble in phase. For example, gt =
                    // 314.16 gives sin(1.5708) = 1 and a zOffset of 3.5 × Movement.Z. Particles
                    // with Z = 0 do not wobble.
                    zOffset = (float)Math.Sin((float)gt * 0.005f) * 3.5f * Movement.Z;

                    origin.X += Movement.X;
                    origin.Z += Movement.Z;
                    
                }
                else
                {
                    // The wobble amplitude drops from 3.5 to 1.5 once fading starts.
                    zOffset = (float)Math.Sin((float)gt * 0.005f) * 1.5f * Movement.Z;

                    origin.X += Movement.X;
                    origin.Z += Movement.Z;
                }
            }
            else
            {
                if (Movement == Vector3.Zero)
                    Movement = new Vector3(randomClass.Next(4, 8), (float)(randomClass.NextDouble() - 0.5), randomClass.Next(-1, 2));

                if (IsGrowing)
                {
                    zOffset = (float)Math.Sin((float)gt * 0.005f) * 3.5f * Movement.Z;

                    origin.X += Movement.X;
                    origin.Z += Movement.Z;

                }
                else
                {
                    zOffset = (float)Math.Sin((float)gt * 0.005f) * 1.5f * Movement.Z;

                    origin.X += Movement.X;
                    origin.Z += Movement.Z;
                }
            }
        }

        public bool IsFinished
        {
            get { return isFinished; }
        }

        public Vector3 Origin
        {
            get { return origin; }
        }
        public Vector3 Ambient
        {
            get { return ambient; }
        }
        public float Size
        {
            get { return size; }
        }
        public Vector4 Color
        {
            // The w component is always 0; the fade is not carried into the color.
            get { return new Vector4(ambient.X, ambient.Y, ambient.Z, 0); }
        }

        public float ZOffset
        {
            get { return zOffset; }
        }
    }

    /// <summary>
    /// Emitter that spawns particles at a fixed spot and direction, and keeps and draws its own
    /// live particles.
    /// </summary>
    public class FireballGenerator
    {
        private Vector3 Origin;
        private int radius;
        private float rate;

        /// <summary>
        /// Time of the last spawn batch. It starts at 0, so the first Update spawns as soon as
        /// totalGameTime reaches rate.
        /// </summary>
        private double previousGT;

        private List<Fireball> fireballs;

        private VertexDeclaration pointSpriteVertexDeclaration;

        private static readonly BlendState oneOneBlend = new BlendState { ColorSourceBlend = Blend.One, AlphaSourceBlend = Blend.One, ColorDestinationBlend = Blend.One, AlphaDestinationBlend = Blend.One };

        private bool IsFacingLeft;

        private FireType fireType;

        public FireballGenerator(Vector3 incOrigin, int incRadius, float incRate, FireType incFireType, bool isFacingLeft)
        {
            Origin = incOrigin;
            radius = incRadius;
            rate = incRate;
            fireType = incFireType;
            IsFacingLeft = isFacingLeft;
        }

        /// <summary>
        /// Creates the particle list that Update, GenerateRandomFireball and DrawFireballs use, so
        /// this must be called first.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            fireballs = new List<Fireball>();
            
        }

        public void Update(double totalGameTime, Random randomClass)
        {
            // When at least rate time units have passed since the last batch, twelve particles are
            // spawned at once.
            if (previousGT + rate <= totalGameTime)
            {
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);
                GenerateRandomFireball(randomClass);

                previousGT = totalGameTime;
            }

            for (int i = 0; i < fireballs.Count; i++)
            {
                fireballs[i].Update(totalGameTime, randomClass);
            }

            // Removing at i shifts later items down, so i and the cached count are both
            // decremented. This keeps the next particle from being skipped.
            for (int i = 0, size = fireballs.Count; i < size; i++)
            {
                if (fireballs[i].IsFinished)
                {
                    fireballs.RemoveAt(i);
                    i--;
                    size--;
                }
            }
        }

        /// <summary>
        /// xRand ranges over 0 to radius and is added in the facing direction, so particles start
        /// in a strip ahead of the emitter. zRand ranges over -5 to 5; negative Z offsets get Y 0.6
        /// instead of 0.4.
        /// </summary>
        public void GenerateRandomFireball(Random randomClass)
        {
            int xRand = randomClass.Next(0, radius + 1);
            int zRand = randomClass.Next(-5, 6);
            Vector3 newOrigin;
            if (zRand >= 0)
            {
                newOrigin = IsFacingLeft ? new Vector3(Origin.X - xRand, 0.4f, Origin.Z + zRand) :
                    new Vector3(Origin.X + xRand, 0.4f, Origin.Z + zRand);
            }
            
            else
            {
                newOrigin = IsFacingLeft ? new Vector3(Origin.X - xRand, 0.6f, Origin.Z + zRand) :
                    new Vector3(Origin.X + xRand, 0.6f, Origin.Z + zRand);
            }

            int newSize = 0;
            // Next excludes its upper bound, so GREEN_DRAGON starts at 30 to 59 and the other two
            // types at 35 to 64. An unlisted type keeps size 0.
            switch (fireType)
            {
                case FireType.GREEN_DRAGON:
                    newSize = randomClass.Next(30, 60);
                    break;
                case FireType.RED_DRAGON:
                    newSize = randomClass.Next(35, 65);
                    break;
                case FireType.BLACK_DRAGON:
                    newSize = randomClass.Next(35, 65);
                    break;
            }
            

            Fireball fireball = new Fireball(newOrigin, newSize, fireType, IsFacingLeft);
            fireballs.Add(fireball);
        }

        public void DrawFireballs(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D fireballTexture, int camPosY, Random randomClass)
        {
            if (fireballs.Count > 0)
            {
                DragonFirePointSprite[] pointSprites = new DragonFirePointSprite[fireballs.Count];

                for (int i = 0; i < fireballs.Count; i++)
                {
                    Vector3 newOrigin = fireballs[i].Origin;
                    // Point size shrinks as camPosY grows toward 3500. For example, Size 50 with
                    // camPosY 700 gives 5 × 2800 / 700 + 1 = 21. camPosY is the divisor, so it
                    // must be nonzero.
                    pointSprites[i] = new DragonFirePointSprite(new Vector3(newOrigin.X, newOrigin.Y, newOrigin.Z + fireballs[i].ZOffset), (fireballs[i].Size) * 0.1f * (3500 - camPosY) / camPosY + 1);
                }

                // The first particle's color is used for the whole batch; every particle here
                // shares the generator's fireType, so they all have the same tint.
                particleEffect.SetEffectParams(fireballTexture, fireballs[0].Color);
                particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["Fireball"];

                // One/One blending adds each sprite's color to what is already drawn, so
                // overlapping fireballs brighten instead of hiding each other.
                device.BlendState = oneOneBlend;


                foreach (EffectPass pass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    device.DrawUserPrimitives<DragonFirePointSprite>(PrimitiveType.PointList, pointSprites, 0, pointSprites.Length);
                }


                // Blending is switched off again afterwards, so later drawing is not additive.
                device.BlendState = BlendState.Opaque;
            }
        }

        public float Rate
        {
            get { return rate; }
            set { rate = value; }
        }
        public int Radius
        {
            get { return radius; }
            set { radius = value; }
        }
    }

    public class FireballEffect
    {
        private List<FireballGenerator> fireballs;
        /// <summary>
        /// Static, so every FireballEffect shares one texture, and each Load call replaces it.
        /// </summary>
        private static Texture2D fireballTexture;

        public ParticleEffectManager pEffect;

        public FireballEffect()
        {
            pEffect = new ParticleEffectManager();
        }

        public void Load(ContentManager content)
        {
            pEffect.Load(content);

            fireballs = new List<FireballGenerator>();
            fireballTexture = content.Load<Texture2D>("Sprites\\Fireball");
        }

        /// <summary>
        /// The view and projection are handed to the effect manager before the emitters advance, so
        /// drawing later in the frame uses this frame's camera.
        /// </summary>
        public void Update(double gt, Matrix curView, Matrix curProj, Random randomClass)
        {
            pEffect.Update(curView, curProj);

            for (int i = 0; i < fireballs.Count; i++)
            {
                fireballs[i].Update(gt, randomClass);
            }
        }

        /// <summary>
        /// Each emitter sets the effect parameters and blend state and issues its own draw calls.
        /// </summary>
        public void Draw(GraphicsDevice device, int camPosY, Random randomClass)
        {
            for (int i = 0; i < fireballs.Count; i++)
            {
                fireballs[i].DrawFireballs(device, pEffect, fireballTexture, camPosY, randomClass);
            }
        }

        /// <summary>
        /// Every emitter gets radius 50 and a spawn interval of 1. A fireType other than the three
        /// listed adds nothing.
        /// </summary>
        public void AddFireball(GraphicsDevice device, FireType fireType, Vector3 origin, bool isFacingLeft)
        {
            if (fireType == FireType.GREEN_DRAGON)
            {
                FireballGenerator newFireball = new FireballGenerator(origin, 50, 1f, FireType.GREEN_DRAGON, isFacingLeft);
                newFireball.Load(device);
                fireballs.Add(newFireball);
                
            }
            else if (fireType == FireType.RED_DRAGON)
            {
                FireballGenerator newFireball = new FireballGenerator(origin, 50, 1f, FireType.RED_DRAGON, isFacingLeft);
                newFireball.Load(device);
                fireballs.Add(newFireball);
            }
            else if (fireType == FireType.BLACK_DRAGON)
            {
                FireballGenerator newFireball = new FireballGenerator(origin, 50, 1f, FireType.BLACK_DRAGON, isFacingLeft);
                newFireball.Load(device);
                fireballs.Add(newFireball);
            }
        }

        /// <summary>
        /// Emitters are appended in AddFireball, so this removes the most recently added one; on an
        /// empty list it does nothing.
        /// </summary>
        public void RemoveTopmostFireballGenerator()
        {
            if (fireballs.Count > 0)
                fireballs.RemoveAt(fireballs.Count - 1);
        }
    }
}
