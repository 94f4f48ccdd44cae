/*
 * Defines point-sprite vertex layouts and a dust emitter that follows a moving dwarf. Each Update
 * re-centres the emitter on the dwarf and spawns dust behind it at a pace tied to its velocity. It
 * then advances every particle and drops the finished ones. DrawDust turns the particles into one
 * point list sized by camera height. Load must be called first because it creates the particle
 * list, and SetDustType picks the size range for later particles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DelveDeeper.Graphics
{
    #region VertexDeclarationNeeded
    /// <summary>
    /// Vertex made of a position and a per-point size; the element offsets must match the field
    /// order, with position in bytes 0 to 11 and size in bytes 12 to 15.
    /// </summary>
    public struct TreasurePointSprite : IVertexType
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
             new VertexElement(
             0, // offset
             VertexElementFormat.Vector3, // format
             VertexElementUsage.Position, // usage
             0),  // usage index

            new VertexElement(12, VertexElementFormat.Single,
                VertexElementUsage.PointSize, 0)
        };
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }

        // Describes the byte size of the structure.
        public static int SizeInBytes = (3 + 1) * sizeof(float);

        private Vector3 position;
        private float pointSize;

        public TreasurePointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }
    }

    /// <summary>
    /// Same layout as TreasurePointSprite; the dust and cloud draws build their arrays from this
    /// type.
    /// </summary>
    public struct DustPointSprite : IVertexType
    {
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
             new VertexElement(
             0, // offset
             VertexElementFormat.Vector3, // format
             VertexElementUsage.Position, // usage
             0),  // usage index

            new VertexElement(12, VertexElementFormat.Single,
                VertexElementUsage.PointSize, 0)
        };
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }

        // Describes the byte size of the structure.
        public static int SizeInBytes = (3 + 1) * sizeof(float);

        private Vector3 position;
        private float pointSize;

        public DustPointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }
    }
    #endregion

    public class DustGenerator
    {
        #region Private Variables
        private Vector3 origin;
        private int radius;
        private int dwarfIndex;
        private float rate;
        private double previousGT;
        private DustType dustType;
        private List<Dust> dust;

        private VertexDeclaration pointSpriteVertexDeclaration;

        /// <summary>
        /// Set from the facing value on each Update; it flips the spawn side and the drift
        /// direction of new dust.
        /// </summary>
        bool isFacingRight;
        #endregion

        #region Constructor
        public DustGenerator(Vector3 incOrigin, int incRadius, float incRate, DustType incDustType, int incDwarfIndex)
        {
            origin = incOrigin;
            radius = incRadius;
            rate = incRate;
            dustType = incDustType;
            dwarfIndex = incDwarfIndex;
        }

        public void Load(GraphicsDevice device)
        {
            dust = new List<Dust>();

        }
        #endregion

        public void Update(double totalGameTime, Vector3 incOrigin, int incFacing, float incVelocity, Random randomClass)
        {
            // Origin and rate are replaced on every call, so a value set through Rate lasts only
            // until the next update.
            origin = incOrigin;
            rate = incVelocity;
            if (incFacing == (int)Dwarf.Facing.RIGHT)
            {
                isFacingRight = true;
            }
            else
            {
                isFacingRight = false;
            }

            // Dust spawns only while velocity is at least 1, and the wait between spawns is
            // velocity squared; velocity 3 waits 9 units of totalGameTime.
            if (rate >= 1)
            {
                if (previousGT + (rate * rate) <= totalGameTime)
                {
                    GenerateRandomDust(randomClass);

                    previousGT = totalGameTime;
                }
            }

            for (int i = 0; i < dust.Count; i++)
            {
                dust[i].Update();
            }
            // Stepping i and the cached count back after RemoveAt keeps the next item from being
            // skipped.
            for (int i = 0, x = dust.Count; i < x; i++)
            {
                if (dust[i].IsFinished)
                {
                    dust.RemoveAt(i);
                    i--; x--;
                }
            }
        }

        public void GenerateRandomDust(Random randomClass)
        {
            // Next excludes its upper bound, so offsets run from 1 to radius - 1; a radius below 1
            // makes Next throw.
            int randX = randomClass.Next(1, radius);
            int randZ = randomClass.Next(1, radius);
            // Facing right puts new dust on the negative X side of the dwarf, and facing left puts
            // it on the positive side.
            if (isFacingRight)
            {
                randX = -randX;
            }
            // Z is shifted 40 before randZ is subtracted, so new dust lies between origin.Z + 41 -
            // radius and origin.Z + 39.
            Vector3 pos = new Vector3(origin.X + randX, origin.Y, (origin.Z + 40) - randZ);
            int tempSize = 0;
            // Any other dust type leaves the size at 0.
            switch (dustType)
            {
                case DustType.DWARF_DIRT:
                    tempSize = randomClass.Next(20, 30);
                    break;
                case DustType.DWARF_STONE:
                    tempSize = randomClass.Next(15, 20);
                    break;
                case DustType.DWARF_DEEP:
                    tempSize = randomClass.Next(40, 50);
                    break;
            }
            Vector2 tempMovement = Vector2.Zero;
            // Horizontal drift is -4 to -1 when facing right and 0 to 3 otherwise, matching the
            // spawn side; vertical drift is 4 to 7.
            if (isFacingRight)
            {
                tempMovement.X = randomClass.Next(-4, 0);
            }
            else
            {
                tempMovement.X = randomClass.Next(0, 4);
            }
            tempMovement.Y = randomClass.Next(4, 8);
            Dust tempDust = new Dust(pos, tempSize, dustType, tempMovement);
            dust.Add(tempDust);
        }

        public void DrawDust(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D dustTexture, int camPosY, bool isDark, Random randomClass)
        {
            if (dust.Count > 0)
            {
                DustPointSprite[] vertices = new DustPointSprite[dust.Count];
                for (int i = 0; i < dust.Count; i++)
                {
                    // Point size is size * 0.1 * (3500 - camPosY) / camPosY + 1; size 25 at
                    // camPosY 500 gives 2.5 * 3000 / 500 + 1 = 16, and the size falls toward 1 as
                    // camPosY nears 3500.
                    vertices[i] = new DustPointSprite(dust[i].Origin, (dust[i].Size * (0.1f) * (3500 - camPosY) / camPosY) + 1);
                }
                // Only the first particle's Color reaches the effect, so the whole batch is tinted
                // with it.
                particleEffect.SetEffectParams(dustTexture, dust[0].Color);
                if (!isDark)
                {
                    particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["PointSpritesDust"];
                }
                else
                {
                    particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["PointSpritesDustDark"];
                }
                // Non-premultiplied blending uses the dust texture's alpha to fade the sprites
                // over what lies behind them.
                device.BlendState = BlendState.NonPremultiplied;

                foreach (EffectPass currentPass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    currentPass.Apply();

                    device.DrawUserPrimitives<DustPointSprite>(
                            PrimitiveType.PointList, vertices, 0, vertices.Length);

                }

                // Blending is switched back off so later draws are not blended.
                device.BlendState = BlendState.Opaque;
            }
        }

        public void SetDustType(Depth depth)
        {
            // Depths not listed keep the current type; only dust spawned afterwards gets the new
            // size range.
            switch (depth)
            {
                case Depth.DIRT:
                    dustType = DustType.DWARF_DIRT;
                    break;
                case Depth.STONE:
                    dustType = DustType.DWARF_STONE;
                    break;
                case Depth.DEEP:
                    dustType = DustType.DWARF_DEEP;
                    break;
            }
        }

        #region Set-Get
        public float Rate
        {
            set { rate = value; }
            get { return rate; }
        }
        public int Radius
        {
            set { radius = value; }
            get { return radius; }
        }
        /// <summary>
        /// Tells which dwarf this emitter belongs to; it is fixed at construction.
        /// </summary>
        public int DwarfIndex
        {
            get { return dwarfIndex; }
        }
        #endregion
    }
}
