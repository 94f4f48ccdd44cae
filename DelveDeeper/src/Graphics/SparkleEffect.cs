/*
 * Holds the sparkle emitters for treasures, added in groups per treasure and found again by the
 * treasure's map index. Load must run before the other methods, because it creates the list, loads
 * the shared texture and loads the effect. Update passes the camera matrices to the effect and
 * steps every emitter. Draw renders only the emitters whose origin lies inside the given X and Z
 * bounds. LowerTreasureAmmount shrinks a treasure's sparkles and removes its whole group once the
 * radius falls to 50 or less.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DelveDeeper.Graphics
{
    public class SparkleEffect
    {
        #region Private Variables
        private List<SparkleGenerator> treasureSparkles;

        /// <summary>
        /// Static, so one texture is shared by all instances and reloaded by each Load.
        /// </summary>
        private static Texture2D sparkleTexure;
        /// <summary>
        /// Every emitter draws through this effect; Update gives it the current view and
        /// projection.
        /// </summary>
        public ParticleEffectManager pEffect;
        #endregion

        // Constructor
        public SparkleEffect()
        {
            pEffect = new ParticleEffectManager();
        }

        #region Load
        public void Load(ContentManager content)
        {
            pEffect.Load(content);

            treasureSparkles = new List<SparkleGenerator>();

            sparkleTexure = content.Load<Texture2D>("Sprites\\Sparkle");
        }
        #endregion

        #region Update
        public void Update(double gt, Matrix curView, Matrix curProj, Random randomClass)
        {
            pEffect.Update(curView, curProj);

            for (int i = 0; i < treasureSparkles.Count; i++)
            {
                treasureSparkles[i].Update(gt, randomClass);
            }
        }
        #endregion

        #region Draw
        public void Draw(GraphicsDevice device, int camPosY, Random randomClass, float minX, float maxX, float minZ, float maxZ)
        {
            for (int i = 0; i < treasureSparkles.Count; i++)
            {
                // Bounds are inclusive, so an origin lying exactly on a limit is still drawn.
                if (!(treasureSparkles[i].Origin.X < minX) && !(treasureSparkles[i].Origin.X > maxX) && !(treasureSparkles[i].Origin.Z < minZ) && !(treasureSparkles[i].Origin.Z > maxZ))
                {
                    treasureSparkles[i].DrawSparkles(device, pEffect, sparkleTexure, camPosY, randomClass);
                }
            }
        }
        #endregion

        #region Add Sparkle
        public void AddTreasureSparkle(GraphicsDevice device, Treasure treasure, int ammount, TreasureType tt)
        {
            int rateReduction = 0;
            // Bigger treasures get a larger reduction: amounts 5, 4, 3 and 2 subtract 10, 6, 3 and
            // 1 from each rate, and any other amount subtracts nothing.
            switch (treasure.Ammount)
            {
                case 5:
                    rateReduction = 10;
                    break;
                case 4:
                    rateReduction = 6;
                    break;
                case 3:
                    rateReduction = 3;
                    break;
                case 2:
                    rateReduction = 1;
                    break;
            }

            // Each emitter's radius is 50 + 25 * Ammount; a gold treasure of amount 3 gets two
            // emitters of radius 125 with rates 12 and 9, and amount 5 gives rates 5 and 2. Gold
            // and mithril add two emitters, gems add three, and other types add none. Each one
            // carries the treasure's MapIndex.
            if (tt == TreasureType.GOLD)
            {
                // Y is fixed at 0.5 whatever the treasure's own height.
                SparkleGenerator temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (15 - rateReduction), SparkleType.GOLD, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);

                temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (12 - rateReduction), SparkleType.GOLD_SMALL, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);
            }
            else if (tt == TreasureType.GEM)
            {
                SparkleGenerator temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (11 - rateReduction), SparkleType.GEM_RED, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);

                temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (13 - rateReduction), SparkleType.GEM_GREEN, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);

                temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (15 - rateReduction), SparkleType.GEM_BLUE, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);
            }
            else if (tt == TreasureType.MITHRIL)
            {
                SparkleGenerator temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (15 - rateReduction), SparkleType.MITHRIL, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);

                temp = new SparkleGenerator(new Vector3(treasure.Origin.X, 0.5f, treasure.Origin.Z), (50 + (25 * treasure.Ammount)), (11 - rateReduction), SparkleType.MITHRIL_SMALL, treasure.MapIndex);
                temp.Load(device);
                treasureSparkles.Add(temp);
            }
        }
        #endregion

        #region Lower Treasure Ammount
        public void LowerTreasureAmmount(int mapIndex, int ammount)
        {
            int count = treasureSparkles.Count;
            bool remove = false;
            for (int i = 0; i < count; i++)
            {
                // The loop breaks after the first emitter with this map index, so the rest of the
                // group keeps its radius and rate.
                if (treasureSparkles[i].MapIndex == mapIndex)
                {
                    // Each call cuts 26 from the radius, so 125 becomes 99, 73 and then 47, and
                    // the group is removed on the third call; a radius of 75 goes on the first.
                    treasureSparkles[i].Radius -= 26;
                    // Rate rises by the amount passed for amounts 1 to 4; any other amount leaves
                    // it unchanged.
                    switch (ammount)
                    {
                        case 4:
                            treasureSparkles[i].Rate += 4;
                            break;
                        case 3:
                            treasureSparkles[i].Rate += 3;
                            break;
                        case 2:
                            treasureSparkles[i].Rate += 2;
                            break;
                        case 1:
                            treasureSparkles[i].Rate += 1;
                            break;
                    }
                    if (treasureSparkles[i].Radius <= 50)
                    {
                        remove = true;
                    }
                    break;
                }
            }
            if (remove)
            {
                // Removal runs after the loop and takes every emitter with this map index, not
                // just the one that was shrunk.
                RemoveFinishedTreasure(mapIndex);
            }
        }
        #endregion

        public void RemoveFinishedTreasure(int mapIndex)
        {
            // i steps back after each RemoveAt, so the item that slides into slot i is checked
            // too.
            for (int i = 0; i < treasureSparkles.Count; i++)
            {
                if (treasureSparkles[i].MapIndex == mapIndex)
                {
                    treasureSparkles.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
