/*
 * Builds and animates a short-lived number of up to three digits, drawn as one textured quad per
 * digit cut from a sprite sheet of 12 columns and 4 rows, plus an extra sign quad for
 * COMBAT_DAMAGE and HEALING. The constructor splits the value into digits, picks the sheet row
 * from the NumberType and lays out one origin per digit. Load must run before Draw, because Draw
 * reads vertex arrays that only LoadVertices creates. For every type but NORMAL, each Update moves
 * the origins and, every FADE_STEP_DELAY milliseconds, counts hold steps and then lowers alpha
 * until isFinished is set. Draw renders from the origins and alpha through the BasicEffectManager
 * passed in, switching its lighting off and back on.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// This is a attempt at making a throwaway number class
    /// </summary>
    public class NormalNumbers
    {
        /// <summary>
        /// Milliseconds between fade steps; Update compares it against
        /// GameTime.TotalGameTime.TotalMilliseconds plus previousGT.
        /// </summary>
        private const float FADE_STEP_DELAY = 100;
        /// <summary>
        /// WIDTH spans each quad along Z and LENGTH along X, so every glyph quad is 30 by 30 units
        /// centred on its origin before world scale; Draw halves this for COMBAT_DAMAGE.
        /// </summary>
        private const float WIDTH = 30;
        private const float LENGTH = 30;

        /// <summary>
        /// The type selects the sheet row through numberLocY, the layout offsets in the
        /// constructor, the motion and fade rate in Update, and whether a sign quad exists.
        /// </summary>
        public enum NumberType
        {
            NORMAL,
            SCORING,
            COMBAT_DAMAGE,
            HEALING
        }

        private NumberType numberType;

        /// <summary>
        /// One sheet column per digit, most significant first; a zero digit is stored as 10, so
        /// stored values run 1 to 10.
        /// </summary>
        private int[] digits;
        /// <summary>
        /// Holds 1, 2 or 3 and decides which origins, vertex arrays and draw calls are used, so it
        /// must agree with the lengths of digits and origin.
        /// </summary>
        private int numberDigits;
        /// <summary>
        /// Sheet row 1 to 4; texture V runs from (numberLocY - 1) / 4 to numberLocY / 4, so row 2
        /// covers V 0.25 to 0.5.
        /// </summary>
        private int numberLocY;
        /// <summary>
        /// Counts fade steps spent at full alpha; fading starts only once this passes 5, so six
        /// steps, at least 600 ms, hold first.
        /// </summary>
        private int fullAlphaCycles;

        // here for alpha 
        private float alpha;

        // need the position of each one individually though
        private Vector3[] origin;

        /// <summary>
        /// Resting positions the COMBAT_DAMAGE bounce adds its offset to; it is filled for
        /// COMBAT_DAMAGE and for three-digit HEALING and stays null otherwise, so only the
        /// COMBAT_DAMAGE path in Update may read it.
        /// </summary>
        private Vector3[] startOrigin;

        /// <summary>
        /// Despite the name, this quad carries digits[0], the leftmost and most significant digit
        /// drawn at origin[0]; verticesTens and verticesHundreds carry digits[1] and digits[2].
        /// </summary>
        private VertexPositionTexture[] verticesOnes;
        private VertexDeclaration vertexDeclarationOnes;

        private VertexPositionTexture[] verticesTens;
        private VertexDeclaration vertexDeclarationTens;

        private VertexPositionTexture[] verticesHundreds;
        private VertexDeclaration vertexDeclarationHundreds;

        private VertexPositionTexture[] verticesPlus;
        private VertexDeclaration vertexDeclarationPlus;

        /// <summary>
        /// Total milliseconds at the last fade step; because it starts at 0, the first step fires
        /// on the first Update after 100 ms of game time.
        /// </summary>
        private double previousGT;

        
        /// <summary>
        /// Scaled start time for the COMBAT_DAMAGE bounce; -1 marks it as not yet captured, and the
        /// first Update replaces it.
        /// </summary>
        private double startGT;

        /// <summary>
        /// Set once alpha reaches zero or below; Update never sets it for NORMAL, so a NORMAL
        /// number never reports finished.
        /// </summary>
        public bool isFinished;

        /// <summary>
        /// Splits number into up to three digits and fills origin with one position per digit, 24
        /// units apart around the given origin, then applies per-type offsets; no vertices are
        /// built here, so Load must follow before Draw.
        /// </summary>
        public NormalNumbers(NumberType numberType, int number, Vector3 origin)
        {
            // update so the y is different according to the case
            this.numberType = numberType;

            // Row order on the sheet is NORMAL 1, COMBAT_DAMAGE 2, HEALING 3, SCORING 4; both the
            // digit quads and the sign quad read this row.
            switch (numberType)
            {
                case NumberType.NORMAL:
                    numberLocY=1;
                    break;
                case NumberType.COMBAT_DAMAGE:
                    numberLocY=2;
                    break;
                case NumberType.HEALING:
                    numberLocY=3;
                    break;
                case NumberType.SCORING:
                    numberLocY=4;
                    break;
            }

            // find out how many digits there are and store them in an array
            if (number < 10)
            {
                // Values below 10 take the single-digit branch, and the digit is stored unchanged
                // apart from the zero remap.
                digits = new int[1];

                digits[0] = number;

                // Column c spans U from (c - 1) / 12 to c / 12, and c = 0 would fall off the left
                // edge, so zero is drawn from column 10, U 0.75 to 0.833.
                if (digits[0] == 0)
                {
                    digits[0] = 10;
                }

                numberDigits = 1;
                this.origin = new Vector3[1];
                this.origin[0] = origin;

                // HEALING shifts the digit 12 units right; Draw puts the sign quad 24 units left
                // of origin[0], so the sign lands 12 units left of the given origin.
                if (numberType == NumberType.HEALING)
                {
                    this.origin[0].X += 12;
                }

                // COMBAT_DAMAGE nudges the digit 6 units right and copies the result into
                // startOrigin, the base position of the bounce in Update.
                if (numberType == NumberType.COMBAT_DAMAGE)
                {
                    this.origin[0].X += 6;

                    startOrigin = new Vector3[1];
                    startOrigin[0] = this.origin[0];
                }
            }
            else if (number < 100)
            {
                digits = new int[2];

                digits[1] = number % 10;
                // Example: 47 gives digits[1] = 7 and digits[0] = (47 - 7) / 10 = 4; 40 gives
                // digits[1] = 0, which is remapped to 10 below.
                digits[0] = (number - digits[1]) / 10;

                if (digits[0] == 0)
                {
                    digits[0] = 10;
                }

                if (digits[1] == 0)
                {
                    digits[1] = 10;
                }

                numberDigits = 2;
                this.origin = new Vector3[2];
                // The two digits sit 12 units either side of the given origin, 24 apart, so their
                // 30-unit quads overlap by 6 units.
                this.origin[0] = new Vector3(origin.X - 12, origin.Y, origin.Z);
                this.origin[1] = new Vector3(origin.X + 12, origin.Y, origin.Z);

                // HEALING moves both digits 12 units right, keeping their spacing.
                if (numberType == NumberType.HEALING)
                {
                    this.origin[0].X += 12;
                    this.origin[1].X += 12;
                }

                // COMBAT_DAMAGE draws at half scale, so each digit moves 5 units inward, from 24
                // apart to 14 apart, to suit 15-unit scaled quads.
                if (numberType == NumberType.COMBAT_DAMAGE)
                {
                    this.origin[0].X += 5;
                    this.origin[1].X -= 5;

                    startOrigin = new Vector3[2];
                    startOrigin[0] = this.origin[0];
                    startOrigin[1] = this.origin[1];
                }
            }
            else
            {
                digits = new int[3];

                digits[2] = (number % 100) % 10;
                digits[1] = ((number % 100) - digits[2]) / 10;
                // Example: 305 gives digits[2] = 5, digits[1] = (5 - 5) / 10 = 0, remapped to 10,
                // and digits[0] = (305 - 5) / 100 = 3.
                digits[0] = (number - (10 * digits[1] + digits[2])) / 100;

                if (digits[0] == 0)
                {
                    digits[0] = 10;
                }

                if (digits[1] == 0)
                {
                    digits[1] = 10;
                }

                if (digits[2] == 0)
                {
                    digits[2] = 10;
                }

                numberDigits = 3;
                this.origin = new Vector3[3];
                // The three digits sit at -24, 0 and +24 on X from the given origin.
                this.origin[0] = new Vector3(origin.X - 24, origin.Y, origin.Z);
                this.origin[1] = origin;
                this.origin[2] = new Vector3(origin.X + 24, origin.Y, origin.Z);

                // HEALING shifts all three 12 units right and, only in this branch, also records
                // startOrigin, although the HEALING path in Update moves origin directly.
                if (numberType == NumberType.HEALING)
                {
                    this.origin[0].X += 12;
                    this.origin[1].X += 12;
                    this.origin[2].X += 12;

                    startOrigin = new Vector3[3];
                    startOrigin[0] = this.origin[0];
                    startOrigin[1] = this.origin[1];
                    startOrigin[2] = this.origin[2];
                }

                if (numberType == NumberType.COMBAT_DAMAGE)
                {
                    // At half scale the outer digits move 12 units inward, leaving 12 units
                    // between centres for 15-unit quads.
                    this.origin[0].X += 12;
                    this.origin[2].X -= 12;

                    startOrigin = new Vector3[3];
                    startOrigin[0] = this.origin[0];
                    startOrigin[1] = this.origin[1];
                    startOrigin[2] = this.origin[2];
                }
            }

            // A startGT of -1 tells the first COMBAT_DAMAGE Update to capture the current time;
            // alpha starts fully opaque.
            startGT = -1;
            alpha = 1.0f;
        }

        /// <summary>
        /// Call this before using the numbers, it loads stuff!
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            // Builds the digit and sign vertex arrays that Draw reads; they stay null until this
            // call or a fade step in Update runs.
            LoadVertices(device);
        }

        /// <summary>
        /// Advances motion once per call and the fade once per FADE_STEP_DELAY. The caller should
        /// drop the object once isFinished is true.
        /// </summary>
        public void Update(GraphicsDevice device, GameTime gt)
        {
            // SCORING and HEALING move by a fixed step per call, so their speed follows the call
            // rate; COMBAT_DAMAGE motion is derived from game time instead.
            switch (numberType)
            {
                case NumberType.NORMAL:
                    {
                        // NORMAL neither moves nor fades, so alpha stays 1 and isFinished stays
                        // false.
                        break;
                    }
                case NumberType.SCORING:
                    {
                        // make it float upwards while it fades out

                        // do some shiftign to make it look right
                        switch (numberDigits)
                        {
                            case 1:
                                {
                                    // Each call moves every digit 1 unit down Z and 10 units up Y;
                                    // the quads lie flat in the XZ plane, so the Y step moves them
                                    // along the axis their faces point along.
                                    origin[0].Z -= 1;
                                    origin[0].Y += 10;
                                    break;
                                }
                            case 2:
                                {
                                    origin[0].Z -= 1;
                                    origin[1].Z -= 1;
                                    origin[0].Y += 10;
                                    origin[1].Y += 10;
                                    break;
                                }
                            case 3:
                                {
                                    origin[0].Z -= 1; ;
                                    origin[1].Z -= 1;
                                    origin[2].Z -= 1;
                                    origin[0].Y += 10;
                                    origin[1].Y += 10;
                                    origin[2].Y += 10;
                                    break;
                                }
                        }

                        // Fade steps are gated on 100 ms of game time since previousGT, so several
                        // Update calls can pass between two steps.
                        if (gt.TotalGameTime.TotalMilliseconds > previousGT + FADE_STEP_DELAY)
                        {
                            // The first six steps only raise fullAlphaCycles from 0 to 6 and hold
                            // full alpha; alpha starts dropping from the seventh step.
                            if (fullAlphaCycles > 5)
                            {
                                // At 0.05 per 100 ms step, alpha takes about 20 steps, roughly two
                                // seconds, to go from 1 to 0; float rounding may need one step
                                // more.
                                alpha -= 0.05f;

                                if (alpha <= 0)
                                {
                                    // we done
                                    isFinished = true;
                                    // Returning here skips the previousGT update, so if Update is
                                    // still called afterwards, every call re-enters this branch
                                    // and lowers alpha further.
                                    return;
                                }
                            }
                            else
                            {
                                fullAlphaCycles++;
                            }

                            // Rebuilds every vertex array from digits and numberLocY; alpha
                            // reaches the screen through the effect in Draw, not through these
                            // vertices.
                            LoadVertices(device);

                            // The timer restarts from this call, so a late frame delays every
                            // later step rather than being caught up.
                            previousGT = gt.TotalGameTime.TotalMilliseconds;
                        }

                        break;
                    }
                case NumberType.HEALING:
                    {
                        // do some shiftign to make it look right
                        switch (numberDigits)
                        {
                            case 1:
                                {
                                    // HEALING moves each digit 1 unit down Z per call, with no Y
                                    // motion.
                                    origin[0].Z -= 1;
                                    break;
                                }
                            case 2:
                                {
                                    origin[0].Z -= 1; ;
                                    origin[1].Z -= 1;
                                    break;
                                }
                            case 3:
                                {
                                    origin[0].Z -= 1;
                                    origin[1].Z -= 1;
                                    origin[2].Z -= 1;
                                    break;
                                }
                        }

                        // HEALING uses the same schedule as SCORING: six held steps, then 0.05 off
                        // alpha per step.
                        if (gt.TotalGameTime.TotalMilliseconds > previousGT + FADE_STEP_DELAY)
                        {
                            if (fullAlphaCycles > 5)
                            {
                                alpha -= 0.05f;

                                if (alpha <= 0)
                                {
                                    // we done
                                    isFinished = true;
                                    return;
                                }
                            }
                            else
                            {
                                fullAlphaCycles++;
                            }

                            LoadVertices(device);

                            previousGT = gt.TotalGameTime.TotalMilliseconds;
                        }

                        break;
                    }
                case NumberType.COMBAT_DAMAGE:
                    {
                        // The first call stores its own time in the same scaled units as nowGT, so
                        // the wave starts at phase 0 with the digits at rest.
                        if (startGT == -1)
                        {
                            // The factor 0.005 turns milliseconds into radians for Math.Sin, so
                            // 200 ms advances the phase by 1.
                            startGT = (gt.TotalGameTime.TotalMilliseconds) *0.005f;
                        }

                        // nowGT is 0 on the first call and grows more negative. j below is
                        // |(int)(sin(nowGT) * 5)|, truncated toward zero, so it ranges 0 to 5 and
                        // repeats every pi radians, about 628 ms. Example: 100 ms in, nowGT =
                        // -0.5, sin gives -0.479, times 5 is -2.40, truncation gives -2, so j = 2.
                        float nowGT = ((float)startGT) - (((float)gt.TotalGameTime.TotalMilliseconds) * 0.005f);

                        // this is the motion for the sine 
                        // this isn't the best or most fluid way to do this
                        int j = Math.Abs((int)(((float)Math.Sin(nowGT)) * 5));

                        switch (numberDigits)
                        {
                            case 1:
                                {
                                    // Z is set from startOrigin, not added to, so the digits
                                    // bounce between 0 and 5 units above their resting Z without
                                    // drifting, and X and Y stay where the constructor put them.
                                    origin[0].Z = startOrigin[0].Z + j;
                                    break;
                                }
                            case 2:
                                {
                                    origin[0].Z = startOrigin[0].Z + j;
                                    origin[1].Z = startOrigin[1].Z + j;
                                    break;
                                }
                            case 3:
                                {
                                    origin[0].Z = startOrigin[0].Z + j;
                                    origin[1].Z = startOrigin[1].Z + j;
                                    origin[2].Z = startOrigin[2].Z + j;
                                    break;
                                }
                        }

                        if (gt.TotalGameTime.TotalMilliseconds > previousGT + FADE_STEP_DELAY)
                        {
                            if (fullAlphaCycles > 5)
                            {
                                // Combat numbers fade four times faster, 0.2 per step, so about
                                // five steps follow the six held ones, roughly 1.1 s in all.
                                alpha -= 0.2f;

                                if (alpha <= 0)
                                {
                                    // we done
                                    isFinished = true;
                                    return;
                                }
                            }
                            else
                            {
                                fullAlphaCycles++;
                            }

                            LoadVertices(device);

                            previousGT = gt.TotalGameTime.TotalMilliseconds;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Draws each digit with its own world transform and effect pass loop, then draws the sign
        /// quad for COMBAT_DAMAGE and HEALING.
        /// </summary>
        public void Draw(GraphicsDevice device, Texture2D treasureNumbersTexture,
            BasicEffectManager basicEffect)
        {
            // The texture passed in must be the sheet whose 12 columns and 4 rows match the UVs
            // that LoadVertices computes.
            basicEffect.Effect.Texture = treasureNumbersTexture;
            // Lighting off: these quads carry no normals, and the unlit colour equals the lit one here.
            basicEffect.Effect.LightingEnabled = false;

            // Each digit gets its own world setup and pass loop; origin[0], origin[1] and
            // origin[2] pair with verticesOnes, verticesTens and verticesHundreds in that order.
            switch (numberDigits)
            {
                case 1:
                    {
                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            // COMBAT_DAMAGE digits draw at scale 0.5 and the other types at unit
                            // scale, matching the tighter spacing set in the constructor.
                            basicEffect.SetWorldScaleAndAlpha(origin[0], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[0], alpha);
                        }


                        // The world and alpha must be set before pass.Apply, which pushes the
                        // effect's current state to the device for the draw that follows.
                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            // Six vertices form two triangles that make up the 30 by 30 quad.
                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesOnes, 0, 2);

                        }

                        break;
                    }
                case 2:
                    {
                        // draw the first

                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            basicEffect.SetWorldScaleAndAlpha(origin[0], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[0], alpha);
                        }


                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            // This is the leftmost glyph, digits[0], drawn through verticesOnes at
                            // origin[0].
                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesOnes, 0, 2);

                        }


                        // draw the second

                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            basicEffect.SetWorldScaleAndAlpha(origin[1], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[1], alpha);
                        }


                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            // This is the second glyph, digits[1], drawn at origin[1].
                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesTens, 0, 2);

                        }

                        break;
                    }
                case 3:
                    {
                        // draw the first

                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            basicEffect.SetWorldScaleAndAlpha(origin[0], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[0], alpha);
                        }


                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesOnes, 0, 2);

                        }


                        // draw the second
                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            basicEffect.SetWorldScaleAndAlpha(origin[1], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[1], alpha);
                        }


                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesTens, 0, 2);

                        }


                        // draw the third
                        if (numberType == NumberType.COMBAT_DAMAGE)
                        {
                            basicEffect.SetWorldScaleAndAlpha(origin[2], 0.5f, alpha);
                        }
                        else
                        {
                            basicEffect.SetWorldAndAlpha(origin[2], alpha);
                        }


                        foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                        {
                            pass.Apply();


                            // This is the third glyph, digits[2], drawn at the rightmost origin.
                            device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                              verticesHundreds, 0, 2);

                        }

                        break;
                    }
            }

            // Only these two types have a sign quad; verticesPlus is never built for NORMAL or
            // SCORING, and this guard keeps Draw from reading it for them.
            if (numberType == NumberType.COMBAT_DAMAGE || numberType == NumberType.HEALING)
            {
                switch (numberType)
                {
                    case NumberType.COMBAT_DAMAGE:
                        {
                            switch (numberDigits)
                            {
                                case 1:
                                    {
                                        // With one digit, the half-scale sign sits 12 units left
                                        // of the digit; a digit at X 106 puts the sign at X 94.
                                        basicEffect.SetWorldScaleAndAlpha(new Vector3(origin[0].X - 12, origin[0].Y,
                                            origin[0].Z), 0.5f, alpha);
                                        break;
                                    }
                                // With two or three digits, the sign sits 10 units left of the
                                // leftmost digit, at the same half scale.
                                case 2:
                                    {
                                        // draw the plus on the left
                                        basicEffect.SetWorldScaleAndAlpha(new Vector3(origin[0].X - 10, origin[0].Y,
                                            origin[0].Z), 0.5f, alpha);
                                        break;
                                    }
                                case 3:
                                    {
                                        basicEffect.SetWorldScaleAndAlpha(new Vector3(origin[0].X - 10, origin[0].Y,
                                            origin[0].Z), 0.5f, alpha);
                                        break;
                                    }
                            }
                            break;
                        }
                    case NumberType.HEALING:
                        {
                            // The HEALING sign is unscaled and sits 24 units left of the first
                            // digit, one full digit spacing.
                            basicEffect.SetWorldAndAlpha(new Vector3(origin[0].X - 24, origin[0].Y, origin[0].Z), alpha);
                            break;
                        }
                }

                // The sign is drawn with whichever world and alpha the switch above set.
                foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
                {
                    pass.Apply();


                    device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList,
                      verticesPlus, 0, 2);

                }

            }
            // Restores lighting on the effect passed in, so later draws through it are lit again.
            basicEffect.Effect.LightingEnabled = true;
        }

        /// <summary>
        /// Fills one six-vertex quad per digit, then the sign quad for HEALING or COMBAT_DAMAGE.
        /// Each quad lies in the XZ plane at Y 0, from -15 to 15 on both axes, and its UVs pick
        /// column digits[i] and row numberLocY from a sheet cut into 12 columns and 4 rows.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            switch (numberDigits)
            {
                case 1:
                    {
                        // New arrays are allocated on every call, including each fade step in
                        // Update.
                        verticesOnes = new VertexPositionTexture[6];

                        // Triangle one uses corners (-15,-15), (15,15) and (-15,15); triangle two
                        // uses (15,15), (-15,-15) and (15,-15). Both wind the same way round the
                        // shared diagonal, so reordering one turns it to face the other side.
                        verticesOnes[0].Position = new Vector3(-LENGTH/2, 0, -WIDTH/2);
                        // U spans (d - 1) / 12 to d / 12 for stored digit d; digit 4 covers 0.25
                        // to 0.333, and a remapped zero, stored as 10, covers 0.75 to 0.833.
                        verticesOnes[0].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        // The Z -15 edge takes the top of the row, V (numberLocY - 1) / 4, and the
                        // Z +15 edge takes the bottom, V numberLocY / 4.
                        verticesOnes[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesOnes[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[1].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[2].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[3].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[4].TextureCoordinate.X = (digits[0]- 1) / 12.0f;
                        verticesOnes[4].TextureCoordinate.Y = (numberLocY -1) / 4.0f;

                        verticesOnes[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[5].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;



                        break;
                    }
                case 2:
                    {
                        // The two-digit case repeats the one-digit quad for digits[0] and adds a
                        // second quad for digits[1].
                        verticesOnes = new VertexPositionTexture[6];

                        verticesOnes[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[0].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesOnes[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[1].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[2].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[3].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[4].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesOnes[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[5].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;



                        // The second glyph quad has the same geometry, with its column taken from
                        // digits[1].
                        verticesTens = new VertexPositionTexture[6];

                        verticesTens[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[0].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesTens[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[1].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[2].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[3].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[4].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesTens[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[5].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;


                        break;
                    }
                case 3:
                    {
                        // The three-digit case builds all three quads the same way.
                        verticesOnes = new VertexPositionTexture[6];

                        verticesOnes[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[0].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesOnes[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[1].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[2].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesOnes[3].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesOnes[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[4].TextureCoordinate.X = (digits[0] - 1) / 12.0f;
                        verticesOnes[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesOnes[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesOnes[5].TextureCoordinate.X = (digits[0]) / 12.0f;
                        verticesOnes[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;



                        verticesTens = new VertexPositionTexture[6];

                        verticesTens[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[0].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesTens[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[1].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[2].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesTens[3].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesTens[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[4].TextureCoordinate.X = (digits[1] - 1) / 12.0f;
                        verticesTens[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesTens[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesTens[5].TextureCoordinate.X = (digits[1]) / 12.0f;
                        verticesTens[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;


                        // The third glyph quad takes its column from digits[2].
                        verticesHundreds = new VertexPositionTexture[6];

                        verticesHundreds[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesHundreds[0].TextureCoordinate.X = (digits[2] - 1) / 12.0f;
                        verticesHundreds[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesHundreds[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesHundreds[1].TextureCoordinate.X = (digits[2]) / 12.0f;
                        verticesHundreds[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesHundreds[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesHundreds[2].TextureCoordinate.X = (digits[2] - 1) / 12.0f;
                        verticesHundreds[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesHundreds[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesHundreds[3].TextureCoordinate.X = (digits[2]) / 12.0f;
                        verticesHundreds[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesHundreds[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesHundreds[4].TextureCoordinate.X = (digits[2] - 1) / 12.0f;
                        verticesHundreds[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesHundreds[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesHundreds[5].TextureCoordinate.X = (digits[2]) / 12.0f;
                        verticesHundreds[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;


                        break;
                    }
            }

            // create the plus here

            switch (numberType)
            {
                case NumberType.HEALING:
                    {
                        // The HEALING sign uses column 11, U 10/12 to 11/12, in the HEALING row;
                        // NORMAL and SCORING get no sign array.
                        verticesPlus = new VertexPositionTexture[6];

                        verticesPlus[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[0].TextureCoordinate.X = (10) / 12.0f;
                        verticesPlus[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesPlus[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[1].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[2].TextureCoordinate.X = (10) / 12.0f;
                        verticesPlus[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[3].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[4].TextureCoordinate.X = (10) / 12.0f;
                        verticesPlus[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesPlus[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[5].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;


                        break;
                    }
                case NumberType.COMBAT_DAMAGE:
                    {
                        // The COMBAT_DAMAGE sign uses the last column, U 11/12 to 1, in row 2.
                        verticesPlus = new VertexPositionTexture[6];

                        verticesPlus[0].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[0].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[0].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesPlus[1].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[1].TextureCoordinate.X = (12) / 12.0f;
                        verticesPlus[1].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[2].Position = new Vector3(-LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[2].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[2].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[3].Position = new Vector3(LENGTH / 2, 0, WIDTH / 2);
                        verticesPlus[3].TextureCoordinate.X = (12) / 12.0f;
                        verticesPlus[3].TextureCoordinate.Y = (numberLocY) / 4.0f;

                        verticesPlus[4].Position = new Vector3(-LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[4].TextureCoordinate.X = (11) / 12.0f;
                        verticesPlus[4].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;

                        verticesPlus[5].Position = new Vector3(LENGTH / 2, 0, -WIDTH / 2);
                        verticesPlus[5].TextureCoordinate.X = (12) / 12.0f;
                        verticesPlus[5].TextureCoordinate.Y = (numberLocY - 1) / 4.0f;


                        break;
                    }
            }
        }
    }
}
