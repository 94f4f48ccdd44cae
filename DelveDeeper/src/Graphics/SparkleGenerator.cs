#region File Description
//-----------------------------------------------------------------------------
// SparkleGenerator.cs
//
// This class is made for table sparkles, is modeled after the ParticleSystem
// class that comes as a sample with the XNA Framework.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Owns the sparkles of one SparkleType around one origin. It adds at most one per Update and
    /// draws them all in a single point-list call.
    /// </summary>
    public class SparkleGenerator
    {
        #region Fields

        Vector3 origin; //the point of origin for generating positions of new sparkles
        int radius; //the radius for generating sparkles, given the point of origin
        int mapIndex; //the index of the map where this is being generted
        float rate; //the rate throttle of inverse seconds for generating new sparkles
        double previousGT; //the previous GameTime, used to throttle generation rate
        SparkleType sparkleType; //enum, which type of sparkle is this specific generator generating?

        //All particles belonging to this generator
        List<Sparkle> sparkles;

        //Configure Graphics
        VertexDeclaration pointSpriteVertexDeclaration;

        #endregion

        #region Constructor
        public SparkleGenerator(Vector3 incOrigin, int incRadius, float incRate, SparkleType incSparkleType, int incMapIndex)
        {
            origin = incOrigin;
            radius = incRadius;
            rate = incRate;
            sparkleType = incSparkleType;
            mapIndex = incMapIndex;
        }
        #endregion

        #region Load
        /// <summary>
        /// Must be called before Update, GenerateRandomSparkle or DrawSparkles, which all use the
        /// list created here. Calling it again drops every live sparkle.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            sparkles = new List<Sparkle>();

        }
        #endregion

        #region Update
        public void Update(double totalGameTime, Random randomClass)
        {
            // The interval is rate squared, in the units of totalGameTime, so the sign of rate
            // does not matter: rate 2 gives one sparkle every 4, rate .5 every .25. previousGT
            // starts at 0, and only one sparkle is added per call however much time has passed.
            if (previousGT + (rate * rate) <= totalGameTime) //once the gameTime has exceeded the desired new particle's frequency, then generate a new particle
            {
                GenerateRandomSparkle(randomClass);
                previousGT = totalGameTime; //make this gameTime the previous for comparison next update
            }

            //update all sparkles
            for (int i = 0; i < sparkles.Count; i++)
            {
                sparkles[i].Update();
            }

            //if a sparkle has animated its way from all the way open to fading, remove it from the list
            for (int i = sparkles.Count, j = 0; j < i; j++ )
            {
                if (sparkles[j].IsFinished == true)
                {
                    // Stepping j back rechecks the slot the next sparkle shifted into; i shrinks
                    // so the bound stays equal to the count.
                    sparkles.RemoveAt(j);
                    j--;
                    i--;
                }
            }
        }
        #endregion

        #region Generate Random Sparkle
        public void GenerateRandomSparkle(Random randomClass)
        {
            //generate a random sort of point within the radius parameter
            int randomX = randomClass.Next(-radius, radius); //below this, there is a further adjustment so the camera's field of view doesn't get a big gap with nothing
            // Random.Next excludes its upper bound and throws if min exceeds max, so radius must
            // be at least 25. With radius 100, including the jitter below, X lands from 120 below
            // to 118 above origin.X, and Z from 94 below to 94 above origin.Z.
            int randomZ = randomClass.Next(-(radius - 25), (radius - 25));

            //the random position for the sparkle - don't forget, D3D Y axis is up, and Z is positive coming towards you much like a piano
            Vector3 position = new Vector3(origin.X + randomX + randomClass.Next(-20, 20), 
                                           origin.Y,
                                           origin.Z - randomZ + randomClass.Next(-20, 20)); //included slight inward tweaks so camera angle doesn't keep finding black space
            int size = 0;

            // Upper bounds are exclusive. MITHRIL_SMALL can start at -2, and a type with no case
            // starts at size 0.
            switch (sparkleType)
            {
                case SparkleType.GOLD:
                    size = randomClass.Next(5, 15);
                    break;
                case SparkleType.GOLD_SMALL:
                    size = randomClass.Next(2, 10);
                    break;
                case SparkleType.GEM_RED:
                    size = randomClass.Next(4, 14);
                    break;
                case SparkleType.GEM_GREEN:
                    size = randomClass.Next(2, 14);
                    break;
                case SparkleType.GEM_BLUE:
                    size = randomClass.Next(2, 14);
                    break;
                case SparkleType.MITHRIL:
                    size = randomClass.Next(8, 18);
                    break;
                case SparkleType.MITHRIL_SMALL:
                    size = randomClass.Next(-2, 4);
                    break;
            }

            Sparkle newSparkle = new Sparkle(position, size, sparkleType);
            sparkles.Add(newSparkle);
        }
        #endregion
        
        #region Draw
        public void DrawSparkles(GraphicsDevice device, ParticleEffectManager particleEffect, Texture2D sparkleTexture, int camPosY, Random randomClass)
        {
            // With no sparkles nothing is drawn.
            if (sparkles.Count > 0)
            {
                //this is the list of points to be a single blit for all sparkles belonging to the one generator
                TreasurePointSprite[] points = new TreasurePointSprite[sparkles.Count];

                //put the sparkle's information into the array of points
                for (int i = 0; i < sparkles.Count; i++)
                {
                    // Point size is Size*.1*(3500-camPosY)/camPosY+1. Size 10 at camPosY 500 gives
                    // 7; at 3500 it gives 1. camPosY must be above zero, and above 3500 the scaled
                    // part turns negative.
                    points[i] = new TreasurePointSprite(sparkles[i].Origin, (sparkles[i].Size * .1f) * (3500 - camPosY) / camPosY + 1f);
                }

                //set the parameters for the particle effect
                particleEffect.SetEffectParams(sparkleTexture, sparkles[0].Color);

                //set the point sprite technique for rendering
                particleEffect.Effect.CurrentTechnique = particleEffect.Effect.Techniques["PointSprites"];


                //draw with the point sprite particle effect

                foreach (EffectPass pass in particleEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();

                    //configure the graphics device to use all point sprite vertices in the array
                    device.DrawUserPrimitives(PrimitiveType.PointList, points, 0, points.Length);

                }

            }
        }
        #endregion
               
        #region Accessors/Mutators
        public float Rate
        {
            get { return rate; }
            set { rate = value; }
        }

        /// <summary>
        /// A new radius applies from the next generated sparkle and must stay at least 25.
        /// </summary>
        public int Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        public int MapIndex
        {
            get { return mapIndex; }
        }

        public Vector3 Origin
        {
            get { return origin; }
        }
        #endregion
    }
}
