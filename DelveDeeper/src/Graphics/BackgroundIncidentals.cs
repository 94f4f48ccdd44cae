/*
 * Builds a fixed background of hex tiles around two connection points and draws the ones whose
 * centers fall inside a given rectangle. The constructor lays two randomly wandering chains of
 * eleven outer hexes, one stepping toward negative X from the left point and one toward positive X
 * from the right point. It then fills columns of black hexes at increasing Z: one column per chain
 * link, plus a band across the span between the two points. Both tile lists are static, so every
 * instance shares them and each construction replaces them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Graphics
{
    public class BackgroundIncidentals
    {
        // Constants
        private const float WIDTH = 350.0f;
        private const float LENGTH = 402.0f;

        /// <summary>
        /// Static, so Draw on any instance draws whatever layout the most recent constructor built.
        /// </summary>
        private static List<BlackHex> blackHexes;
        private static List<OuterHex> outerHexes;

        /// <summary>
        /// Order matters: the left chain fills outer list indices 0 to 10 and the right chain 11 to
        /// 21, and SetUpBlackHexes reads those exact indices, up to 21 through a+1, so all 22 outer
        /// hexes must exist before it runs.
        /// </summary>
        public BackgroundIncidentals(ContentManager content, Vector3 connectionLeft, Vector3 connectionRight, GraphicsDevice device, Random randomClass)
        {
            blackHexes = new List<BlackHex>();
            outerHexes = new List<OuterHex>();

            SetUpOuterHexes(true, connectionLeft, device, randomClass);
            SetUpOuterHexes(false, connectionRight, device, randomClass);
            SetUpBlackHexes(connectionLeft, connectionRight, device);
        }

        // setup hexes for background
        private static void SetUpOuterHexes(bool isLeft, Vector3 startCenter, GraphicsDevice device, Random randomClass)
        {
            // initialize the wrap around spots
            OuterHex currentHex = null;

            // After the first, each hex is placed relative to the last hex in the shared list; for
            // the right chain that is its own previous link, because the left chain is already
            // complete.
            for (int a = 0; a < 11; a++)
            {
                if (a == 0)
                {
                    if (isLeft)
                    {
                        // The first link on either side sits one WIDTH outward from the connection
                        // point at the same Z and is always of type OUTER_RIGHT.
                        currentHex = new OuterHex(new Vector3(startCenter.X - WIDTH, 1, startCenter.Z), (int)OuterHexType.OUTER_RIGHT, false, 1);
                    }
                    else
                    {
                        currentHex = new OuterHex(new Vector3(startCenter.X + WIDTH, 1, startCenter.Z), (int)OuterHexType.OUTER_RIGHT, false, 1);
                    }
                }
                else
                {
                    // load the previous hex's type
                    int previousType;
                    if (isLeft)
                    {
                        // TileLocX of the last hex is compared against OuterHexType values to
                        // decide what may follow; if it matches none, nextType stays OUTER_RIGHT.
                        previousType = outerHexes[outerHexes.Count - 1].TileLocX;
                        int nextType = (int)OuterHexType.OUTER_RIGHT;

                        switch (previousType)
                        {
                            case (int)OuterHexType.OUTER_RIGHT:
                                // Draws from the inclusive range OUTER_RIGHT to OUTER_UP; after a
                                // RIGHT or LEFT link a draw of UP becomes DOWN, so UP never
                                // directly follows those two.
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_UP)
                                {
                                    nextType = (int)OuterHexType.OUTER_DOWN;
                                }
                                break;
                            case (int)OuterHexType.OUTER_UP:
                                // After an UP or DOWN link a draw of RIGHT becomes LEFT, so RIGHT
                                // never directly follows those two.
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_RIGHT)
                                {
                                    nextType = (int)OuterHexType.OUTER_LEFT;
                                }
                                break;
                            case (int)OuterHexType.OUTER_LEFT:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_UP)
                                {
                                    nextType = (int)OuterHexType.OUTER_DOWN;
                                }
                                break;
                            case (int)OuterHexType.OUTER_DOWN:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_RIGHT)
                                {
                                    nextType = (int)OuterHexType.OUTER_LEFT;
                                }
                                break;
                        }

                        Vector3 lastCenter = outerHexes[outerHexes.Count - 1].Center;

                        // RIGHT and DOWN step a full WIDTH outward at the same Z; UP and LEFT step
                        // half a WIDTH outward and 300 forward in Z. Example: from a last center
                        // of (-350, 1, 0), UP gives (-525, 1, 300) and DOWN gives (-700, 1, 0).
                        switch (nextType)
                        {
                            case (int)OuterHexType.OUTER_RIGHT:
                                currentHex = new OuterHex(new Vector3(lastCenter.X - WIDTH, 1, lastCenter.Z), (int)OuterHexType.OUTER_RIGHT, false, 1);
                                break;
                            case (int)OuterHexType.OUTER_UP:
                                currentHex = new OuterHex(new Vector3(lastCenter.X - (WIDTH / 2.0f), 1, lastCenter.Z + 300), (int)OuterHexType.OUTER_UP, false, 1);
                                break;
                            case (int)OuterHexType.OUTER_LEFT:
                                currentHex = new OuterHex(new Vector3(lastCenter.X - (WIDTH / 2.0f), 1, lastCenter.Z + 300), (int)OuterHexType.OUTER_LEFT, false, 1);
                                break;
                            case (int)OuterHexType.OUTER_DOWN:
                                // The third argument is true here only for DOWN, while on the
                                // right chain it is true for UP and LEFT, so the two chains differ
                                // in this flag.
                                currentHex = new OuterHex(new Vector3(lastCenter.X - WIDTH, 1, lastCenter.Z), (int)OuterHexType.OUTER_DOWN, true, 1);
                                break;
                        }
                    }
                    else
                    {
                        // Same type rules as the left branch, but every X step is added instead of
                        // subtracted.
                        previousType = outerHexes[outerHexes.Count - 1].TileLocX;
                        int nextType = (int)OuterHexType.OUTER_RIGHT;

                        switch (previousType)
                        {
                            case (int)OuterHexType.OUTER_RIGHT:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_UP)
                                {
                                    nextType = (int)OuterHexType.OUTER_DOWN;
                                }
                                break;
                            case (int)OuterHexType.OUTER_UP:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_RIGHT)
                                {
                                    nextType = (int)OuterHexType.OUTER_LEFT;
                                }
                                break;
                            case (int)OuterHexType.OUTER_LEFT:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_UP)
                                {
                                    nextType = (int)OuterHexType.OUTER_DOWN;
                                }
                                break;
                            case (int)OuterHexType.OUTER_DOWN:
                                nextType = randomClass.Next((int)OuterHexType.OUTER_RIGHT, (int)OuterHexType.OUTER_UP + 1);
                                if (nextType == (int)OuterHexType.OUTER_RIGHT)
                                {
                                    nextType = (int)OuterHexType.OUTER_LEFT;
                                }
                                break;
                        }

                        Vector3 lastCenter = outerHexes[outerHexes.Count - 1].Center;

                        switch (nextType)
                        {
                            case (int)OuterHexType.OUTER_RIGHT:
                                currentHex = new OuterHex(new Vector3(lastCenter.X + WIDTH, 1, lastCenter.Z), (int)OuterHexType.OUTER_RIGHT, false, 1);
                                break;
                            case (int)OuterHexType.OUTER_UP:
                                currentHex = new OuterHex(new Vector3(lastCenter.X + (WIDTH / 2.0f), 1, lastCenter.Z + 300), (int)OuterHexType.OUTER_UP, true, 1);
                                break;
                            case (int)OuterHexType.OUTER_LEFT:
                                currentHex = new OuterHex(new Vector3(lastCenter.X + (WIDTH / 2.0f), 1, lastCenter.Z + 300), (int)OuterHexType.OUTER_LEFT, true, 1);
                                break;
                            case (int)OuterHexType.OUTER_DOWN:
                                currentHex = new OuterHex(new Vector3(lastCenter.X + WIDTH, 1, lastCenter.Z), (int)OuterHexType.OUTER_DOWN, false, 1);
                                break;
                        }
                    }
                }

                // Every hex has Load called with the device before it is stored; clearing
                // currentHex means each pass must assign a new hex.
                currentHex.Load(device);
                outerHexes.Add(currentHex);
                currentHex = null;
            }
        }

        /// <summary>
        /// Each column has up to six slots 300 apart in Z, starting 300 past its base, with X
        /// alternating between two positions on successive slots.
        /// </summary>
        private static void SetUpBlackHexes(Vector3 leftStart, Vector3 rightStart, GraphicsDevice device)
        {
            BlackHex currentHex = null;
            int zOffset = 300;

            for (int a = 0; a < 10; ++a)
            {
                // Reads link a and its successor a+1, so a stops at 9 to stay within the left
                // chain's indices 0 to 10.
                float tempX = outerHexes[a].Center.X;
                float tempZ = outerHexes[a].Center.Z;
                bool done = false;

                for (int b = 0; b < 6; ++b)
                {
                    // If the next link is further along in Z (it stepped UP or LEFT), slot 0 is
                    // skipped but the offset still advances; both Z values are fixed, so this can
                    // only happen at b = 0. Example: base (-350, 0) with next Z 300 gives five
                    // hexes at Z 600 through 1800 instead of six from Z 300.
                    if (tempZ < outerHexes[a + 1].Center.Z && done == false)
                    {
                        zOffset += 300;
                        done = true;
                    }
                    else
                    {
                        // Even slots shift 175 toward negative X and odd slots sit at the link's
                        // X, giving the zig-zag stagger.
                        if (b % 2 == 0)
                        {
                            currentHex = new BlackHex(new Vector3(tempX - 175.00f, 1, tempZ + zOffset));
                        }
                        else
                        {
                            currentHex = new BlackHex(new Vector3(tempX, 1, tempZ + zOffset));
                        }
                        currentHex.Load(device);
                        blackHexes.Add(currentHex);
                        currentHex = null;
                        zOffset += 300;
                    }
                }

                zOffset = 300;
            }

            // add the lefts and right
            for (float tempX = leftStart.X; tempX <= (rightStart.X + WIDTH); tempX += WIDTH)
            {
                // Columns run from leftStart.X to rightStart.X + WIDTH in WIDTH steps, all based
                // on leftStart.Z; e.g. leftStart.X 0 and rightStart.X 700 give six-hex columns at
                // X 0, 350, 700 and 1050. If rightStart.X + WIDTH is below leftStart.X, none are
                // added.
                for (int c = 0; c < 6; ++c)
                {
                    if (c % 2 == 0)
                    {
                        currentHex = new BlackHex(new Vector3(tempX - 175.00f, 1, leftStart.Z + zOffset));
                    }
                    else
                    {
                        currentHex = new BlackHex(new Vector3(tempX, 1, leftStart.Z + zOffset));
                    }
                    currentHex.Load(device);
                    blackHexes.Add(currentHex);
                    currentHex = null;
                    zOffset += 300;
                }

                zOffset = 300;
            }

            // add the last for rights
            for (int a = 11; a < 21; ++a)
            {
                // Indices 11 to 20, with successor up to 21, cover the right chain, so the
                // even-slot stagger below goes toward positive X.
                float tempX = outerHexes[a].Center.X;
                float tempZ = outerHexes[a].Center.Z;
                bool done = false;

                for (int b = 0; b < 6; ++b)
                {
                    if (tempZ < outerHexes[a + 1].Center.Z && done == false)
                    {
                        zOffset += 300;
                        done = true;
                    }
                    else
                    {
                        if (b % 2 == 0)
                        {
                            currentHex = new BlackHex(new Vector3(tempX + 175.00f, 1, tempZ + zOffset));
                        }
                        else
                        {
                            currentHex = new BlackHex(new Vector3(tempX, 1, tempZ + zOffset));
                        }
                        currentHex.Load(device);
                        blackHexes.Add(currentHex);
                        currentHex = null;
                        zOffset += 300;
                    }
                }

                zOffset = 300;
            }
        }

        public void Update(GameTime gt, Vector4 ambient)
        {
        }

        /// <summary>
        /// Culls by center only: a hex is drawn when its center lies within the inclusive X and Z
        /// bounds, so one whose center is just outside is skipped even if its edge would show. All
        /// black hexes are drawn before any outer hex, each kind with its own effect.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D outerHexTexture, BasicEffectManager blackHexesBasicEffect, TexturedColoredEffectManager textureColoredEffect, float minX, float maxX, float minZ, float maxZ)
        {
            for (int a = 0; a < blackHexes.Count; ++a)
            {
                if (blackHexes[a].Center.X >= minX && blackHexes[a].Center.X <= maxX && blackHexes[a].Center.Z >= minZ && blackHexes[a].Center.Z <= maxZ)
                {
                    blackHexes[a].Draw(device, blackHexesBasicEffect);
                }
            }
            for (int a = 0; a < outerHexes.Count; ++a)
            {
                if (outerHexes[a].Center.X >= minX && outerHexes[a].Center.X <= maxX && outerHexes[a].Center.Z >= minZ && outerHexes[a].Center.Z <= maxZ)
                {
                    outerHexes[a].Draw(device, outerHexTexture, textureColoredEffect);
                }
            }
        }

        public void DrawEvilClouds(GraphicsDevice device, ParticleEffectManager pEffect, int cameraPosY)
        {
        }
    }
}
