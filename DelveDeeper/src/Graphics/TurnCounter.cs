/*
 * Shows a centered "N of M" turn readout built from 30-pixel digit tiles, and derives an ambient
 * light color from how far the current turn is into a repeating cycle. The constructor fixes the
 * total-turn digits and their pixel width once. Assigning CurrentTurn recomputes the ambient color
 * and the current-turn digits. Draw reads both digit arrays and both widths to center the readout
 * inside bounds, drawing the separator text with a SpriteFont. digits and curTurnOffset are filled
 * only by the CurrentTurn setter, so Draw relies on CurrentTurn having been assigned at least
 * once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class TurnCounter
    {
        //Turn meta data
        private int currentTurn;
        /// <summary>
        /// Length of one ambient cycle in turns. It must be nonzero, because FigureAmbient takes
        /// currentTurn modulo it, and an integer modulo by zero throws.
        /// </summary>
        public int turnsPerCycle;
        /// <summary>
        /// Set to 1 by the constructor; nothing in this class changes it afterwards.
        /// </summary>
        public int currentCycle;

        //Ambient data
        public Vector3 ambient;
        /// <summary>
        /// Read only by Draw after construction. Its digits and totalTurnsOffset are computed once
        /// in the constructor, so assigning this field later changes which branch Draw takes
        /// without rebuilding totalTurnDigits.
        /// </summary>
        public int totalTurns;

        //Text Data
        public Rectangle bounds;
        /// <summary>
        /// Current-turn digits, most significant first. Each entry is 1-9, or 10 where the digit is
        /// zero, so that the value minus one is the sprite column.
        /// </summary>
        private int[] digits;
        private int[] totalTurnDigits;
        /// <summary>
        /// Pixel width of the current-turn number, 30 per digit; Draw uses it both for centering
        /// and to place the separator.
        /// </summary>
        private int curTurnOffset;
        private int totalTurnsOffset;

        /// <summary>
        /// The turn and cycle start at 1. The ambient color is computed for turn 1 here, but the
        /// current-turn digits are not; they are built by the CurrentTurn setter.
        /// </summary>
        public TurnCounter(int incTurnsPerCycle, int totalTurns)
        {
            currentTurn = 1;
            turnsPerCycle = incTurnsPerCycle;
            currentCycle = 1;
            this.totalTurns = totalTurns;

            bounds = new Rectangle(0, 50, 1280, 60);
            FigureAmbient();

            // Allows 30 pixels per digit of the total: 7 gives 30, 42 gives 60, and 150 gives 90.
            // Any total from 100 up is laid out as three digits.
            if (totalTurns < 10)
            {
                totalTurnsOffset = 30;
            }
            else if (totalTurns < 100)
            {
                totalTurnsOffset = 60;
            }
            else
            {
                totalTurnsOffset = 90;
            }

            FigureTotalDigits();
        }

        public void Draw(SpriteBatch sb, SpriteFont spriteFont, Texture2D normalNumbers)
        {
            string ofText = " of ";

            Vector2 textSize = spriteFont.MeasureString(ofText);

            // Total readout width is both numbers plus the separator. For example, turn 12 of 150
            // with separator width W gives 60 + 90 + W, which is centered in the 1280-pixel-wide
            // bounds.
            int fullTextLen = (int)(totalTurnsOffset + curTurnOffset + textSize.X);
                       
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The separator starts at the centered left edge plus the width of the current-turn
            // digits. It is centered vertically in the 60-pixel band, then nudged down 2 pixels.
            sb.DrawString(spriteFont, ofText, new Vector2(bounds.Left + (bounds.Width - fullTextLen) * 0.5f + curTurnOffset, bounds.Top + 2 + (bounds.Height - textSize.Y) / 2), Color.White);

            //Draws texture numbers for turn counter
            int xOffset = (int)((bounds.Width - fullTextLen) * 0.5f);

            // Digit tiles use the same centered start as the separator, but measured from x 0
            // rather than bounds.Left, and they sit 15 pixels below the top of bounds. Each
            // further digit is drawn 30 pixels to the right.
            if (currentTurn < 10)
            {
                // The source column is the digit minus one, at 30 pixels per column. Digit 1 reads
                // x 0, digit 9 reads x 240, and a zero stored as 10 reads x 270, so the sheet runs
                // 1 through 9, then 0.
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[0] - 30, 0, 30, 30), Color.White);
            }
            else if (currentTurn < 100)
            {
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[0] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 30, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[1] - 30, 0, 30, 30), Color.White);
            }
            else
            {
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[0] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 30, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[1] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 60, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * digits[2] - 30, 0, 30, 30), Color.White);
            }

            //MIDDLE

            xOffset += curTurnOffset + (int)spriteFont.MeasureString(ofText).X;

            // By now xOffset has moved past the current-turn digits and the separator width, so
            // the total's digits follow straight after " of ".
            if (totalTurns < 10)
            {
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[0] - 30, 0, 30, 30), Color.White);
            }
            else if (totalTurns < 100)
            {
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[0] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 30, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[1] - 30, 0, 30, 30), Color.White);
            }
            else
            {
                sb.Draw(normalNumbers, new Rectangle(xOffset, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[0] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 30, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[1] - 30, 0, 30, 30), Color.White);

                sb.Draw(normalNumbers, new Rectangle(xOffset + 60, bounds.Top + 15, 30, 30),
                    new Rectangle(30 * totalTurnDigits[2] - 30, 0, 30, 30), Color.White);
            }
          

            // Begin and End are paired inside Draw, so the caller must not already have this
            // SpriteBatch open.
            sb.End();


        }

        /// <summary>
        /// Splits the cycle into quarters by the fraction part = (currentTurn mod turnsPerCycle) /
        /// turnsPerCycle, which lies in [0, 1). Red and green fall linearly from .25 across the
        /// first quarter. With turnsPerCycle 8 and turn 1, part is .125, giving red and green .125
        /// and blue 0.
        /// </summary>
        public void FigureAmbient()
        {
            float red = 0;
            float green = 0;
            float blue = 0;

            int myTurn = currentTurn % turnsPerCycle;
            float part = (float)myTurn / turnsPerCycle;
            if (part <= .25f)
            {
                // At part 0, the first turn of every cycle, red and green are both .25.
                red += .25f - part;
                green += .25f - part;
            }
            else if (part <= .5f)
            {
                // Second quarter: only red rises again, from 0 just past .25 up to .25 at .5.
                red += part - .25f;
            }
            else if (part <= .75f)
            {
                // Third quarter, e.g. part .625: red = .125 - .25 = -.125, green = -.25, and blue
                // = 2 * .125 - .25 = 0. Because the doubled blue equals the amount subtracted,
                // blue nets to zero here, and red and green go negative.
                red += .75f - part;
                blue += part - .5f;
                blue *= 2;
                red -= 2 * (part - .5f);
                green -= 2 * (part - .5f);
                blue -= 2 * (part - .5f);
            }
            else
            {
                // Fourth quarter, e.g. part .875: red and green are .125 - .25 = -.125, and blue
                // again nets to 0. As part approaches 1, red and green climb toward .25, meeting
                // the first-quarter start value.
                red += part - .75f;
                green += part - .75f;
                blue += 1 - part;
                blue *= 2;
                red -= 2 * (1 - part);
                green -= 2 * (1 - part);
                blue -= 2 * (1 - part);
            }

            ambient.X = red;
            ambient.Y = green;
            ambient.Z = blue;

        }

        /// <summary>
        /// Splits currentTurn into one, two or three digits, sets curTurnOffset to 30 per digit,
        /// and stores zeros as 10 so Draw can map every digit to a sprite column by subtracting
        /// one. Each call allocates a new array sized to the digit count.
        /// </summary>
        private void FigureDigits()
        {
            if (currentTurn < 10)
            {
                curTurnOffset = 30;

                digits = new int[1];

                digits[0] = currentTurn;

                if (digits[0] == 0)
                {
                    digits[0] = 10;
                }
            }
            else if (currentTurn < 100)
            {
                curTurnOffset = 60;

                digits = new int[2];

                // For 47: digits[1] is 7, and digits[0] is (47 - 7) / 10 = 4.
                digits[1] = currentTurn % 10;
                digits[0] = (currentTurn - digits[1]) / 10;

                if (digits[0] == 0)
                {
                    digits[0] = 10;
                }
                if (digits[1] == 0)
                {
                    digits[1] = 10;
                }
            }
            else
            {
                curTurnOffset = 90;

                digits = new int[3];

                // For 105: digits[2] is 5, digits[1] is (5 - 5) / 10 = 0, and digits[0] is (105 -
                // 0 - 5) / 100 = 1. The zero is only remapped to 10 afterwards, so the hundreds
                // calculation uses the true tens digit.
                digits[2] = (currentTurn % 100) % 10;
                digits[1] = ((currentTurn % 100) - digits[2]) / 10;
                digits[0] = (currentTurn - (10 * digits[1]) - digits[2]) / 100;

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
            }


        }

        /// <summary>
        /// Same digit split as FigureDigits, applied to totalTurns and without setting a width,
        /// because the constructor sets totalTurnsOffset itself.
        /// </summary>
        private void FigureTotalDigits()
        {
            if (totalTurns < 10)
            {
                totalTurnDigits = new int[1];

                totalTurnDigits[0] = totalTurns;

                if (totalTurnDigits[0] == 0)
                {
                    totalTurnDigits[0] = 10;
                }
            }
            else if (totalTurns < 100)
            {
                totalTurnDigits = new int[2];

                totalTurnDigits[1] = totalTurns % 10;
                totalTurnDigits[0] = (totalTurns - totalTurnDigits[1]) / 10;

                if (totalTurnDigits[0] == 0)
                {
                    totalTurnDigits[0] = 10;
                }
                if (totalTurnDigits[1] == 0)
                {
                    totalTurnDigits[1] = 10;
                }
            }
            else
            {
                totalTurnDigits = new int[3];

                totalTurnDigits[2] = (totalTurns % 100) % 10;
                totalTurnDigits[1] = ((totalTurns % 100) - totalTurnDigits[2]) / 10;
                totalTurnDigits[0] = (totalTurns - (10 * totalTurnDigits[1]) - totalTurnDigits[2]) / 100;

                if (totalTurnDigits[0] == 0)
                {
                    totalTurnDigits[0] = 10;
                }
                if (totalTurnDigits[1] == 0)
                {
                    totalTurnDigits[1] = 10;
                }
                if (totalTurnDigits[2] == 0)
                {
                    totalTurnDigits[2] = 10;
                }
            }
        }
    

        public int CurrentTurn
        {
            get
            {
                return currentTurn;

            }
            // Every assignment refreshes both the ambient color and the digit array, even when the
            // value is unchanged.
            set
            {
                currentTurn = value;
                FigureAmbient();
                FigureDigits();
            }
        }
    }   
}
