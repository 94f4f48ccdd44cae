/*
 * Configures the tile lighting shader. Load reads one of two compiled effects and caches handles
 * to its parameters and techniques. Update refreshes the camera matrices and the time-based
 * flicker values on each frame. Before each tile is drawn, one of the two SetEffectParams
 * overloads picks a technique and fills in that tile's world matrix, texture and light inputs. All
 * handles point into one Effect, so parameter values carry over from one tile to the next, and
 * this class issues no draw calls itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;



namespace DelveDeeper.Graphics
{
    public class TileEffectManager
    {
        /// <summary>
        /// Selects which effect Load reads, and makes the first SetEffectParams overload use the
        /// non-foreground techniques for foreground tiles too.
        /// </summary>
        private bool isIncidentals;

        /// <summary>
        /// Flicker values recomputed in Update from total game time: variation (-0.25..0.25) tints
        /// the spotlight colour, edgevariation (-1..1) moves the light heights up and down, and
        /// dwarfMoveVariation (-0.05..0.05) feeds the highlighted techniques.
        /// </summary>
        float variation;
        float edgevariation;
        private float dwarfMoveVariation;

        /// <summary>
        /// Accumulates elapsed milliseconds divided by 500, so it grows by about 2 per second of
        /// play.
        /// </summary>
        float m_Timer;

        //params for full lit
        private Effect effect;
        private EffectParameter xView;
        private EffectParameter xProjection;
        private EffectParameter xWorld;
        private EffectParameter xTexture;
        private EffectParameter xAmbient;
        private EffectParameter xLightPosition;
        private EffectParameter xConeDecay;
        private EffectParameter xLightStrength;
        private EffectParameter xLightShade;

        //params for light edge
        private EffectParameter xLEDir0;
        /// <summary>
        /// Each xLEDirN flag switches one edge light on or off in the shader and xLightPositionN
        /// places it; N from 0 to 5 runs upper right, right, lower right, lower left, left, upper
        /// left.
        /// </summary>
        private EffectParameter xLightPosition0;
        private EffectParameter xLEDir1;
        private EffectParameter xLightPosition1;
        private EffectParameter xLEDir2;
        private EffectParameter xLightPosition2;
        private EffectParameter xLEDir3;
        private EffectParameter xLightPosition3;
        private EffectParameter xLEDir4;
        private EffectParameter xLightPosition4;
        private EffectParameter xLEDir5;
        private EffectParameter xLightPosition5;
        private EffectParameter xCenter;
        private EffectParameter xAlpha;
        private EffectParameter xTileCenter;
        private EffectParameter xVariation;

        //techniques
        EffectTechnique SpotLight;
        EffectTechnique FullLitAmbient;
        EffectTechnique FullLit;
        EffectTechnique FullLitAlpha;
        EffectTechnique LightEdge;
        EffectTechnique FGLightEdge;
        EffectTechnique LightEdgeAmbient;
        EffectTechnique LightEdgeAlpha;
        EffectTechnique LightEdgeShadow;
        EffectTechnique Unlit;
        EffectTechnique UnlitFG;
        EffectTechnique UnlitAmbient;
        EffectTechnique UnlitAlpha;
        EffectTechnique UnlitShadow;
        EffectTechnique DwarfMoveUnlit;
        EffectTechnique DwarfMoveUnlitFG;
        EffectTechnique DwarfMoveLightEdge;
        EffectTechnique DwarfMoveFGLightEdge;
        EffectTechnique DwarfMoveSpotlight;

        /// <summary>
        /// Does no work; Load must run before any other method, because every handle stays null
        /// until then.
        /// </summary>
        public TileEffectManager()
        {

        }

        /// <summary>
        /// Loads an effect only when none is set yet, so a second call or an earlier Effect
        /// assignment keeps the existing shader even if the incidentals flag now differs. The
        /// parameter and technique handles are fetched again on every call either way.
        /// </summary>
        public void Load(ContentManager content, bool incIsIncidentals)
        {
            isIncidentals = incIsIncidentals;

            if (effect == null && isIncidentals == false)
            {
                effect = content.Load<Effect>(@"Effects\tilelight");
            }
            else if (effect == null && isIncidentals == true)
            {
                effect = content.Load<Effect>(@"Effects\tilelightincidentals");
            }

            // Handles are looked up by name once, so the per-tile calls set values through cached
            // handles; each name must match a declaration in the loaded shader.
            xView = effect.Parameters["xView"];
            xProjection = effect.Parameters["xProjection"];
            xWorld = effect.Parameters["xWorld"];
            xTexture = effect.Parameters["xTexture"];
            xAmbient = effect.Parameters["xAmbient"];
            xLightPosition = effect.Parameters["xLightPosition"];
            xConeDecay = effect.Parameters["xConeDecay"];
            xLightStrength = effect.Parameters["xLightStrength"];
            xLightShade = effect.Parameters["xLightShade"];
            xLEDir0 = effect.Parameters["xLEDir0"];
            xLightPosition0 = effect.Parameters["xLightPosition0"];
            xLEDir1 = effect.Parameters["xLEDir1"];
            xLightPosition1 = effect.Parameters["xLightPosition1"];
            xLEDir2 = effect.Parameters["xLEDir2"];
            xLightPosition2 = effect.Parameters["xLightPosition2"];
            xLEDir3 = effect.Parameters["xLEDir3"];
            xLightPosition3 = effect.Parameters["xLightPosition3"];
            xLEDir4 = effect.Parameters["xLEDir4"];
            xLightPosition4 = effect.Parameters["xLightPosition4"];
            xLEDir5 = effect.Parameters["xLEDir5"];
            xLightPosition5 = effect.Parameters["xLightPosition5"];
            xCenter = effect.Parameters["xCenter"];
            xAlpha = effect.Parameters["xAlpha"];
            xTileCenter = effect.Parameters["xTileCenter"];
            xVariation = effect.Parameters["xVariation"];

            SpotLight = effect.Techniques["SpotLight"];
            FullLitAmbient = effect.Techniques["FullLitAmbient"];
            FullLit = effect.Techniques["FullLit"];
            FullLitAlpha = effect.Techniques["FullLitAlpha"];
            LightEdge = effect.Techniques["LightEdge"];
            FGLightEdge = effect.Techniques["FGLightEdge"];
            LightEdgeAmbient = effect.Techniques["LightEdgeAmbient"];
            LightEdgeAlpha = effect.Techniques["LightEdgeAlpha"];
            LightEdgeShadow = effect.Techniques["LightEdgeShadow"];
            Unlit = effect.Techniques["Unlit"];
            UnlitFG = effect.Techniques["UnlitFG"];
            UnlitAmbient=effect.Techniques["UnlitAmbient"];
            UnlitAlpha = effect.Techniques["UnlitAlpha"];
            UnlitShadow = effect.Techniques["UnlitShadow"];
            DwarfMoveUnlit = effect.Techniques["DwarfMoveUnlit"];
            DwarfMoveUnlitFG = effect.Techniques["DwarfMoveUnlitFG"];
            DwarfMoveLightEdge = effect.Techniques["DwarfMoveLightEdge"];
            DwarfMoveFGLightEdge = effect.Techniques["DwarfMoveFGLightEdge"];
            DwarfMoveSpotlight = effect.Techniques["DwarfMoveSpotlight"];
        }

        /// <summary>
        /// Must run each frame before that frame's SetEffectParams calls: it computes the flicker
        /// values they read, and it sets view and projection, which all tiles share.
        /// </summary>
        public void Update(Matrix curView, Matrix curProj, GameTime gameTime)
        {
            // Example: at 2 s of game time, variation = sin(2) * 0.25 ≈ 0.227, edgevariation =
            // sin(7) ≈ 0.657 and dwarfMoveVariation ≈ 0.033.
            float timer = (float)gameTime.TotalGameTime.TotalMilliseconds/1000.0f;
            variation = (float)Math.Sin(timer) * 0.25f;
            edgevariation = (float)Math.Sin(timer * 3.5f);
            dwarfMoveVariation = ((float)Math.Sin(timer * 3.5f)) * 0.05f;
            m_Timer += ((float)gameTime.ElapsedGameTime.Milliseconds / 500.0f);
            xView.SetValue(curView);
            xProjection.SetValue(curProj);
        }

        /// <summary>
        /// Per-tile setup with depth-tinted spotlights and highlight variants: scale and center
        /// build the world matrix, and foreground tiles get their own techniques unless this is the
        /// incidentals manager.
        /// </summary>
        public void SetEffectParams(
            Depth depth, TileLightType tileLightType, Vector3 center,
            float scale, Texture2D texture, bool isFg, bool isHilighted)
        {
            // A zero scale would shrink the tile to a point, so it is treated as 1.
            if (scale == 0) scale = 1;

            //set indiv params
            xWorld.SetValue(
                Matrix.CreateScale(scale) *
                Matrix.CreateTranslation(new Vector3(center.X, center.Y, center.Z)));

            xTexture.SetValue(texture);

            // FULL is tested as a bit mask, so any type that contains all of FULL's bits takes the
            // spotlight path; NONE must match exactly, and every other type is edge-lit.
            if ((tileLightType & TileLightType.FULL) == TileLightType.FULL)
            {

                // Highlighted tiles switch to the DwarfMove variant of the technique and receive
                // dwarfMoveVariation; the same pattern repeats in each branch below.
                if (isHilighted)
                {
                    effect.CurrentTechnique = DwarfMoveSpotlight;
                    xVariation.SetValue(dwarfMoveVariation);
                }
                else
                {
                    effect.CurrentTechnique = SpotLight;
                }

                // The spotlight sits above the tile centre, and its height moves between 225 and
                // 275 with edgevariation.
                xLightPosition.SetValue(new Vector3(center.X, 250 + 25 * edgevariation, center.Z));
                xConeDecay.SetValue(55f);
                xLightStrength.SetValue(0.5f);

                // Depth tints the light, with variation moving one channel by up to 0.25: at
                // variation 0.25, DIRT gives (0.9, 0.9, 0.5) and STONE gives (1, 0.5, 0.25); any
                // other depth uses white.
                switch (depth)
                {
                    case Depth.DIRT:
                        xLightShade.SetValue(new Vector3(0.9f, 0.9f, 0.25f + variation)); break;
                    case Depth.STONE:
                        xLightShade.SetValue(new Vector3(1, 0.25f + variation, 0.25f)); break;
                    case Depth.DEEP:
                        xLightShade.SetValue(new Vector3(0.25f, 1, 0.75f + variation)); break;
                    default:
                        xLightShade.SetValue(Vector3.One); break;
                }
            }
            else if (tileLightType == TileLightType.NONE)
            {
                // Background tiles, and every tile when this is the incidentals manager, use the
                // plain techniques; only foreground tiles of the main manager take the FG ones.
                if (isFg == false || isIncidentals)
                {
                    if (isHilighted)
                    {
                        effect.CurrentTechnique = DwarfMoveUnlit;
                        xVariation.SetValue(dwarfMoveVariation);
                    }
                    else
                    {
                        effect.CurrentTechnique = Unlit;
                    }
                  
                }
                else
                {
                    if (isHilighted)
                    {
                        effect.CurrentTechnique = DwarfMoveUnlitFG;
                        xVariation.SetValue(dwarfMoveVariation);
                    }
                    else
                    {
                        effect.CurrentTechnique = UnlitFG;
                    }
                   
                }
            }
            else
            {
                if (isFg == false || isIncidentals)
                {
                    if (isHilighted)
                    {
                        effect.CurrentTechnique = DwarfMoveLightEdge;
                        xVariation.SetValue(dwarfMoveVariation);
                    }
                    else
                    {
                        effect.CurrentTechnique = LightEdge;
                    }
                   
                }
                else
                {
                    if (isHilighted)
                    {
                        effect.CurrentTechnique = DwarfMoveFGLightEdge;
                        xVariation.SetValue(dwarfMoveVariation);
                    }
                    else
                    {
                        effect.CurrentTechnique = FGLightEdge;
                    }
                  
                }

                //upper right
                if ((tileLightType & TileLightType.UPPERRIGHT) == TileLightType.UPPERRIGHT)
                {
                    // Each of the six flags is written as true or false on every edge-lit call,
                    // because effect parameters keep their last value and a light enabled for the
                    // previous tile would otherwise stay on.
                    xLEDir0.SetValue(true);
                    xLightPosition0.SetValue(
                        new Vector3(center.X + 175, 80 + edgevariation, center.Z - 101.0363f));
                }
                else
                {
                    xLEDir0.SetValue(false);
                }

                //right
                if ((tileLightType & TileLightType.RIGHT) == TileLightType.RIGHT)
                {
                    xLEDir1.SetValue(true);
                    // The left and right lights sit 350 to the side at height 125; the four
                    // diagonal ones sit 175 across and 101.0363 forward or back at height 80. All
                    // of them move up or down by edgevariation.
                    xLightPosition1.SetValue(
                        new Vector3(center.X + 350, 125 + edgevariation, center.Z));
                }
                else
                {
                    xLEDir1.SetValue(false);
                }

                //lower right
                if ((tileLightType & TileLightType.LOWERRIGHT) == TileLightType.LOWERRIGHT)
                {
                    xLEDir2.SetValue(true);
                    xLightPosition2.SetValue(
                        new Vector3(center.X + 175, 80 + edgevariation, center.Z + 101.0363f));
                }
                else
                {
                    xLEDir2.SetValue(false);
                }

                //lower left
                if ((tileLightType & TileLightType.LOWERLEFT) == TileLightType.LOWERLEFT)
                {
                    xLEDir3.SetValue(true);
                    xLightPosition3.SetValue(
                        new Vector3(center.X - 175, 80 +  edgevariation, center.Z + 101.0363f));
                }
                else
                {
                    xLEDir3.SetValue(false);
                }

                //left
                if ((tileLightType & TileLightType.LEFT) == TileLightType.LEFT)
                {
                    xLEDir4.SetValue(true);
                    xLightPosition4.SetValue(
                        new Vector3(center.X - 350, 125 + edgevariation, center.Z));
                }
                else
                {
                    xLEDir4.SetValue(false);
                }

                //upper left
                if ((tileLightType & TileLightType.UPPERLEFT) == TileLightType.UPPERLEFT)
                {
                    xLEDir5.SetValue(true);
                    xLightPosition5.SetValue(
                        new Vector3(center.X - 175, 80 + edgevariation, center.Z - 101.0363f));
                }
                else
                {
                    xLEDir5.SetValue(false);
                }

            }
        }

        /// <summary>
        /// Per-tile setup with a separate tile centre: the world matrix has no scale, center and
        /// tileCenter both go to the shader, and the edge lights are placed around tileCenter
        /// rather than center. The technique depends on visibility, ambient colour and alpha
        /// instead of depth and highlighting.
        /// </summary>
        public void SetEffectParams(
            TileLightType tileLightType, Texture2D texture, Vector3 center,
            Vector3 tileCenter, bool isVisable, float alpha,
            Vector4 ambient)
        {

            //set indiv params
            xWorld.SetValue(
                Matrix.CreateTranslation(new Vector3(center.X, center.Y, center.Z)));

            xTexture.SetValue(texture);
            xCenter.SetValue(center);
            xTileCenter.SetValue(tileCenter);

            // This branch never reads isVisable, so full-lit tiles never take a shadow technique.
            if ((tileLightType & TileLightType.FULL) == TileLightType.FULL)
            {
                // A non-zero ambient takes priority over alpha: ambient (0.2, 0.2, 0.2, 1) with
                // alpha 0.5 still picks FullLitAmbient and leaves xAlpha unchanged. Alpha must be
                // exactly 1 for the opaque technique; any other value, including one above 1,
                // selects the alpha technique.
                if (ambient != Vector4.Zero)
                {
                    xAmbient.SetValue(ambient);
                    effect.CurrentTechnique = FullLitAmbient;
                }
                else if (alpha == 1)
                {
                    effect.CurrentTechnique = FullLit;
                }
                else
                {
                    xAlpha.SetValue(alpha);
                    effect.CurrentTechnique = FullLitAlpha;
                }

            }
            else if (tileLightType == TileLightType.NONE)
            {
                if (isVisable)
                {
                    if (ambient != Vector4.Zero)
                    {
                        xAmbient.SetValue(ambient);
                        effect.CurrentTechnique = UnlitAmbient;
                    }
                    else if (alpha == 1)
                    {
                        effect.CurrentTechnique = Unlit;
                    }
                    else
                    {
                        xAlpha.SetValue(alpha);
                        effect.CurrentTechnique = UnlitAlpha;
                    }
                }
                else
                {
                    // Hidden tiles get the shadow technique whatever their ambient and alpha.
                    effect.CurrentTechnique = UnlitShadow;
                }
            }
            else
            {
                if (isVisable)
                {
                    if (ambient != Vector4.Zero)
                    {
                        xAmbient.SetValue(ambient);
                        effect.CurrentTechnique = LightEdgeAmbient;
                    }
                    else if (alpha == 1)
                    {
                        effect.CurrentTechnique = LightEdge;
                    }
                    else
                    {
                        xAlpha.SetValue(alpha);
                        effect.CurrentTechnique = LightEdgeAlpha;
                    }

                }
                else
                {
                    effect.CurrentTechnique = LightEdgeShadow;
                }

                //upper right
                if ((tileLightType & TileLightType.UPPERRIGHT) == TileLightType.UPPERRIGHT)
                {
                    // Same six-way flag reset as in the first overload, but the offsets are taken
                    // from tileCenter, so the lights stay around the tile even when center is
                    // elsewhere.
                    xLEDir0.SetValue(true);
                    xLightPosition0.SetValue(
                        new Vector3(tileCenter.X + 175, 80 + edgevariation, tileCenter.Z - 101.0363f));
                }
                else
                {
                    xLEDir0.SetValue(false);
                }

                //right
                if ((tileLightType & TileLightType.RIGHT) == TileLightType.RIGHT)
                {
                    xLEDir1.SetValue(true);
                    xLightPosition1.SetValue(
                        new Vector3(tileCenter.X + 350, 125 + edgevariation, tileCenter.Z));
                }
                else
                {
                    xLEDir1.SetValue(false);
                }

                //lower right
                if ((tileLightType & TileLightType.LOWERRIGHT) == TileLightType.LOWERRIGHT)
                {
                    xLEDir2.SetValue(true);
                    xLightPosition2.SetValue(
                        new Vector3(tileCenter.X + 175, 80 + edgevariation, tileCenter.Z + 101.0363f));
                }
                else
                {
                    xLEDir2.SetValue(false);
                }

                //lower left
                if ((tileLightType & TileLightType.LOWERLEFT) == TileLightType.LOWERLEFT)
                {
                    xLEDir3.SetValue(true);
                    xLightPosition3.SetValue(
                        new Vector3(tileCenter.X - 175, 80 + edgevariation, tileCenter.Z + 101.0363f));
                }
                else
                {
                    xLEDir3.SetValue(false);
                }

                //left
                if ((tileLightType & TileLightType.LEFT) == TileLightType.LEFT)
                {
                    xLEDir4.SetValue(true);
                    xLightPosition4.SetValue(
                        new Vector3(tileCenter.X - 350, 125 + edgevariation, tileCenter.Z));
                }
                else
                {
                    xLEDir4.SetValue(false);
                }

                //upper left
                if ((tileLightType & TileLightType.UPPERLEFT) == TileLightType.UPPERLEFT)
                {
                    xLEDir5.SetValue(true);
                    xLightPosition5.SetValue(
                        new Vector3(tileCenter.X - 175, 80 + edgevariation, tileCenter.Z - 101.0363f));
                }
                else
                {
                    xLEDir5.SetValue(false);
                }

            }
        }


        /// <summary>
        /// Gets or Sets the Effect
        /// </summary>
        public Effect Effect
        {
            get { return effect; }
            // Assigning an effect before Load makes Load skip the content load and cache handles
            // from this effect; assigning after Load leaves the cached handles pointing at the
            // previous effect until Load runs again.
            set { effect = value; }
        }
    }
}
