/*
 * Plays the puff-of-smoke animation shown when a monster dies. PoofEffect owns a list of
 * PoofGenerators, one per death, created by AddDeathPoof. Each generator spawns Poofs in timed
 * bursts around its origin until its type's quota is reached, and each Poof steps through frames 1
 * to 11 while growing. Drawing goes frame by frame: for each frame, PoofEffect passes the matching
 * texture, and DrawPoofs batches every poof on that frame and Y layer into one point-sprite list.
 * PoofEffect.Load must run first, since it creates the generator list and the textures.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DelveDeeper.Graphics;
using DelveDeeper.GamePhases;
#endregion

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Vertex layout for one point sprite: a position followed by a point size, so
    /// DrawUserPrimitives can feed each poof as a single point.
    /// </summary>
    public struct DeathPoofPointSprite : IVertexType
    {
        private Vector3 position;
        private float pointSize;

        public DeathPoofPointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }

        /// <summary>
        /// Position takes bytes 0 to 11 and the size float starts at offset 12, matching the field
        /// order of the struct.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
            new VertexElement[]
        {
	        new VertexElement( 0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0 ),
	        new VertexElement( sizeof(float) * 3, VertexElementFormat.Single, VertexElementUsage.PointSize, 0 )
        };
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }

        /// <summary>
        /// Four floats, 16 bytes: three for position and one for size.
        /// </summary>
        public static int SizeInBytes = (3 + 1) * sizeof(float);
    };

    public class Poof
    {
        /// <summary>
        /// Time that must pass, in the units of the gt given to Update, before the frame advances.
        /// </summary>
        private const float POOF_FRAME_RATE = 50;
        private Vector3 origin;
        private double previousGT;
        private float size;
        private int frame;
        private bool isFinished;
        private PoofType poofType;

        public Poof(Vector3 incOrigin, int incSize, PoofType poofType)
        {
            this.origin = incOrigin;
            this.size = incSize;
            this.poofType = poofType;
            this.isFinished = false;
            this.frame = 1;
            // A negative value marks that no Update has run yet, so the first Update takes its gt
            // as the start time instead of jumping frames.
            this.previousGT = -1;
        }

        public void Update(double gt)
        {
            if (this.previousGT < 0)
                this.previousGT = gt;

            // At most one frame advances per call, even if several intervals have passed. Frame
            // starts at 1, so the 11th advance makes it 12 and ends the poof; frames 1 to 11 are
            // the ones drawn.
            if (this.previousGT + POOF_FRAME_RATE <= gt)
            {
                this.previousGT = gt;
                frame++;

                if (frame == 12)
                {
                    isFinished = true;
                }
            }
            // Growth happens per call, not per elapsed time, so how large a poof gets depends on
            // how often Update is called.
            this.size += 4.0f;
        }

        #region Accessors

        public bool IsFinished
        {
            get { return isFinished; }
        }

        public Vector3 Origin
        {
            get { return origin; }
        }

        public float Size
        {
            get { return size; }
        }

        public int Frame
        {
            get { return frame; }
        }

        #endregion
    }

    public class PoofGenerator
    {
        #region Variables

        private Vector3 origin;
        private int radius;
        private int poofCount;
        private float rate;
        /// <summary>
        /// Starts at 0, so the first burst comes once totalGameTime reaches rate times 10.
        /// </summary>
        private double previousGT;
        private PoofType poofType;
        private List<Poof> poofs;
        private VertexDeclaration pointSpriteVertexDeclaration;
        private bool isFinished;

        #endregion

        public PoofGenerator(Vector3 incOrigin, int incRadius, float incRate, PoofType poofType)
        {
            this.origin = incOrigin;
            this.radius = incRadius;
            this.rate = incRate;
            this.poofType = poofType;
        }

        public void Load(GraphicsDevice device)
        {
            // The list exists only after Load, so Update and DrawPoofs must not run before it; the
            // device is not used.
            poofs = new List<Poof>();

        }

        public void Update(double totalGameTime, Random randomClass)
        {
            // Bursts are spaced rate * 10 apart, which is 100 with the rate of 10 used by
            // AddDeathPoof. For SMALL_MOB, counts 0 through 10 each add one poof, 11 in all, and
            // the next burst sees 11 and marks the generator finished. MEDIUM_MOB adds two per
            // burst through count 30, 32 poofs in all; LARGE_MOB adds three through count 60, 63
            // poofs in all.
            if (this.previousGT + (rate * 10) <= totalGameTime)
            {
                switch (poofType)
                {
                    case PoofType.SMALL_MOB:
                        if (poofCount <= 10)
                        {
                            poofCount++;
                            GenerateRandomPoof(randomClass);
                        }
                        else
                        {
                            isFinished = true;
                        }
                        break;
                    case PoofType.MEDIUM_MOB:
                        if (poofCount <= 30)
                        {
                            poofCount += 2;
                            GenerateRandomPoof(randomClass);
                            GenerateRandomPoof(randomClass);
                        }
                        else
                        {
                            isFinished = true;
                        }
                        break;
                    case PoofType.LARGE_MOB:
                        if (poofCount <= 60)
                        {
                            poofCount += 3;
                            GenerateRandomPoof(randomClass);
                            GenerateRandomPoof(randomClass);
                            GenerateRandomPoof(randomClass);
                        }
                        else
                        {
                            isFinished = true;
                        }
                        break;
                }
                this.previousGT = totalGameTime;
            }

            // Existing poofs advance on every call, independently of the burst timer.
            for (int i = 0; i < this.poofs.Count; i++)
            {
                this.poofs[i].Update(totalGameTime);
            }

            // After RemoveAt, the next poof slides into index i, so i is stepped back to check
            // that slot and j is lowered to the new count.
            for (int i = 0, j = poofs.Count; i < j; i++)
            {
                if (poofs[i].IsFinished)
                {
                    poofs.RemoveAt(i);
                    i--;
                    j--;
                }
            }

        }

        public void GenerateRandomPoof(Random randomClass)
        {
            // The X spread is half again as wide as the Z spread. With radius 15, diameter is 22,
            // so X offsets run -22 to 22 and Z offsets -15 to 15, both inclusive because
            // Random.Next excludes its upper bound. Y is kept from the generator origin, and
            // DrawPoofs uses it to pick the front or back layer.
            int diameter = (int)(this.radius * 1.5f);
            int randomX = randomClass.Next(-diameter, diameter + 1);
            int randomZ = randomClass.Next(-radius, radius + 1);
            Vector3 poofOrigin = new Vector3(this.origin.X + randomX, this.origin.Y, this.origin.Z + randomZ);
            int size = 0;

            switch (poofType)
            {
                case PoofType.SMALL_MOB:
                    // Upper bounds are exclusive, so small poofs start at a size of 100 to 139.
                    size = randomClass.Next(100, 140);
                    break;
                case PoofType.MEDIUM_MOB:
                    size = randomClass.Next(150, 200);
                    break;
                case PoofType.LARGE_MOB:
                    size = randomClass.Next(180, 250);
                    break;
                case PoofType.BOSS_MOB:
                    size = randomClass.Next(25, 50);
                    break;
            }
            Poof poof = new Poof(poofOrigin, size, poofType);
            this.poofs.Add(poof);
        }

        /// <summary>
        /// Draws only the poofs currently on the given frame, using that frame's texture; the
        /// caller makes one call per frame number.
        /// </summary>
        public void DrawPoofs(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D poofTexture,
            int camPosY, int frame, bool isFront, Random randomClass)
        {
            if (poofs.Count > 0)
            {
                int frameCount = 0;
                // The first pass counts matches so the vertex array can be sized exactly, and the
                // second pass fills it using the same test. The front layer holds the poofs whose
                // origin Y is exactly 0.4f and the back layer those at 0.2f; a poof at any other Y
                // is not drawn.
                for (int i = 0; i < this.poofs.Count; i++)
                {
                    if (poofs[i].Frame == frame)
                    {
                        if (isFront && poofs[i].Origin.Y == 0.4f)
                        {
                            frameCount++;
                        }
                        else if (!isFront && poofs[i].Origin.Y == 0.2f)
                        {
                            frameCount++;
                        }
                    }
                }

                // Nothing matches this frame, so the effect and blend state are left untouched.
                if (frameCount == 0)
                    return;

                DeathPoofPointSprite[] pointList = new DeathPoofPointSprite[frameCount];

                int count = 0;

                for (int i = 0; i < poofs.Count; i++)
                {
                    if (poofs[i].Frame == frame)
                    {
                        if ((isFront && poofs[i].Origin.Y == 0.4f) || (!isFront && poofs[i].Origin.Y == 0.2f))
                        {
                            // Point size scales with camera height. For example, size 120 with
                            // camPosY 1000 gives 120 * 0.1 * 2500 / 1000 + 1 = 31. Size is a
                            // float, so the division is not truncated.
                            pointList[count] = new DeathPoofPointSprite(poofs[i].Origin, 
                                poofs[i].Size * 0.1f * (3500 - camPosY) / camPosY + 1.0f);
                            count++;
                        }
                    }
                }

                particleEffect.SetEffectParams(poofTexture, Vector4.One);
                // The technique stays on DeathPoof after this call, because the effect is the
                // static one shared through ParticleEffectManager.
                particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["DeathPoof"];

                // Non-premultiplied blending lets the texture's alpha shape the puff.
                device.BlendState = BlendState.NonPremultiplied;
                foreach (EffectPass pass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    device.DrawUserPrimitives<DeathPoofPointSprite>(PrimitiveType.PointList, pointList, 0, pointList.Length);
                }
                // Alpha blending is turned off again so later drawing isn't affected.
                device.BlendState = BlendState.Opaque;
            }
        }

        #region Accessors

        public float Rate
        {
            get { return rate; }
            set { this.rate = value; }
        }

        public int Radius
        {
            get { return radius; }
            set { this.radius = value; }
        }

        public bool IsFinished
        {
            get { return isFinished; }
        }

        #endregion
    }

    public class PoofEffect
    {
        #region Variables

        private List<PoofGenerator> poofs;
        /// <summary>
        /// Static, so every PoofEffect shares one set of frame textures, and each Load reloads all
        /// eleven.
        /// </summary>
        private static Texture2D poofTexture1;
        private static Texture2D poofTexture2;
        private static Texture2D poofTexture3;
        private static Texture2D poofTexture4;
        private static Texture2D poofTexture5;
        private static Texture2D poofTexture6;
        private static Texture2D poofTexture7;
        private static Texture2D poofTexture8;
        private static Texture2D poofTexture9;
        private static Texture2D poofTexture10;
        private static Texture2D poofTexture11;
        public ParticleEffectManager pEffect;

        #endregion

        public PoofEffect()
        {
            pEffect = new ParticleEffectManager();
        }

        public void Load(ContentManager content)
        {
            pEffect.Load(content);
            this.poofs = new List<PoofGenerator>();

            poofTexture1 = content.Load<Texture2D>("Sprites\\SuperPoof_001");
            poofTexture2 = content.Load<Texture2D>("Sprites\\SuperPoof_002");
            poofTexture3 = content.Load<Texture2D>("Sprites\\SuperPoof_003");
            poofTexture4 = content.Load<Texture2D>("Sprites\\SuperPoof_004");
            poofTexture5 = content.Load<Texture2D>("Sprites\\SuperPoof_005");
            poofTexture6 = content.Load<Texture2D>("Sprites\\SuperPoof_006");
            poofTexture7 = content.Load<Texture2D>("Sprites\\SuperPoof_007");
            poofTexture8 = content.Load<Texture2D>("Sprites\\SuperPoof_008");
            poofTexture9 = content.Load<Texture2D>("Sprites\\SuperPoof_009");
            poofTexture10 = content.Load<Texture2D>("Sprites\\SuperPoof_010");
            poofTexture11 = content.Load<Texture2D>("Sprites\\SuperPoof_011");
        }

        public void Update(double gt, Matrix curView, Matrix curProj, Random randomClass)
        {
            pEffect.Update(curView, curProj);

            // Same removal pattern as in PoofGenerator: j is stepped back so the generator shifted
            // into slot j is updated this call, and i tracks the shrinking count. A finished
            // generator is dropped at once, together with any poofs it still holds.
            for (int i = poofs.Count, j = 0; j < i; j++)
            {
                poofs[j].Update(gt, randomClass);
                if (poofs[j].IsFinished)
                {
                    poofs.RemoveAt(j);
                    i--;
                    j--;
                }
            }

        }

        public void Draw(GraphicsDevice device, int camPosY, bool isFront, Random randomClass)
        {
            // One DrawPoofs call per frame number, 1 to 11, each with its own texture, so every
            // frame is a separate draw. The calls run in a fixed, non-sequential frame order,
            // which decides which frame's poofs are drawn over which.
            for (int i = 0; i < this.poofs.Count; i++)
            {
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture1, camPosY, 1, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture11, camPosY, 11, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture10, camPosY, 10, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture2, camPosY, 2, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture9, camPosY, 9, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture3, camPosY, 3, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture8, camPosY, 8, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture7, camPosY, 7, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture4, camPosY, 4, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture6, camPosY, 6, isFront, randomClass);
                this.poofs[i].DrawPoofs(device, pEffect, poofTexture5, camPosY, 5, isFront, randomClass);
            }
        }

        /// <summary>
        /// Small, medium and large deaths use radius 15, 20 and 40 with rate 10; BOSS_MOB uses
        /// radius 20 with rate 5, which halves the burst interval. Any other type adds nothing.
        /// Load must have run first, since it creates the list.
        /// </summary>
        public void AddDeathPoof(GraphicsDevice device, PoofType poofType, Vector3 origin)
        {
            if (poofType == PoofType.SMALL_MOB)
            {
                PoofGenerator deathPoof = new PoofGenerator(origin, 15, 10.0f, PoofType.SMALL_MOB);
                deathPoof.Load(device);
                this.poofs.Add(deathPoof);
            }
            else if (poofType == PoofType.MEDIUM_MOB)
            {
                PoofGenerator deathPoof = new PoofGenerator(origin, 20, 10.0f, PoofType.MEDIUM_MOB);
                deathPoof.Load(device);
                this.poofs.Add(deathPoof);
            }
            else if (poofType == PoofType.LARGE_MOB)
            {
                PoofGenerator deathPoof = new PoofGenerator(origin, 40, 10.0f, PoofType.LARGE_MOB);
                deathPoof.Load(device);
                this.poofs.Add(deathPoof);
            }
            else if (poofType == PoofType.BOSS_MOB)
            {
                PoofGenerator deathPoof = new PoofGenerator(origin, 20, 5.0f, PoofType.BOSS_MOB);
                deathPoof.Load(device);
                this.poofs.Add(deathPoof);
            }
        }
    }
}
