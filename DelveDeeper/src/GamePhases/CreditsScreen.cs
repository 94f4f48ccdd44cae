/*
 * Plays a scrolling credits sequence. CalculateInitialBounds measures each credit line with the
 * menu font and stacks the lines, centred, below the bottom of the viewport. It also seeds
 * thirteen randomly chosen, randomly placed pictures with timed fades. Update then moves every
 * line up one pixel per scroll step and starts a white fade once the last line's top passes above
 * the screen; TestForClickThrough can start that fade early. Draw renders the pictures, then the
 * text, then the white overlay. When the overlay reaches full opacity, IsFinished turns true and
 * IsCalculated false, so CalculateInitialBounds must run again before the next showing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.GamePhases {
    public class CreditsScreen {

        /// <summary>
        /// Minimum gap in gt between scroll steps; each step moves all text up one pixel and,
        /// during the white fade, adds 0.01 to its alpha. If gt is in milliseconds and updates
        /// arrive about 16.7 apart, every update passes this gap, so the text climbs one pixel per
        /// update.
        /// </summary>
        private const double OFFSET_DELAY = 10;
        /// <summary>
        /// Wait after a picture's cue fires before its alpha starts rising.
        /// </summary>
        private const double FADE_DELAY = 50;
        /// <summary>
        /// Time after the cue plus FADE_DELAY that must pass before a picture may start fading out;
        /// the fade-out also needs the alpha to have reached 1.
        /// </summary>
        private const double FADE_HOLD = 4000;
        /// <summary>
        /// Mouse and gamepad input is ignored until this much gt has passed since
        /// CalculateInitialBounds recorded initialGT.
        /// </summary>
        private const double CLICK_THROUGH_DELAY = 5000;

        /// <summary>
        /// The layout code reads entries by fixed index, and betaTestersBounds draws entries 13 to
        /// 46, so adding or removing names means changing the bound arrays and the hard-coded
        /// indices together.
        /// </summary>
        private static string[] creditStrings = new string[] {
            /* 00 */ "Delve Deeper Development Team",
            /* 01 */ "---------------------------------",
            /* 02 */ "Lead Developer",
            /* 03 */ "Robin Tallow",
            /* 04 */ "Art Design And Direction",
            /* 05 */ "Casey Ordell",
            /* 06 */ "Supporting Development",
            /* 07 */ "Jordan Vesk",
            /* 08 */ "Music",
            /* 09 */ "Lars Holloway",
            /* 10 */ "Drew Penning",
            /* 11 */ "Sound Engineering",
            /* 12 */ "Casey Ordell",
            /* 13 */ "Beta Testers",
            /* 14 */ "---------------------------------",
            /* 15 */ "Alex Marrow",
            /* 16 */ "Sam Brindle",
            /* 17 */ "Chris Calloway",
            /* 18 */ "Taylor Denning",
            /* 19 */ "Jamie Fenwick",
            /* 20 */ "Morgan Garrity",
            /* 21 */ "Riley Hastings",
            /* 22 */ "Avery Hollis",
            /* 23 */ "Quinn Ashby",
            /* 24 */ "Parker Holm",
            /* 25 */ "Reese Hartwell",
            /* 26 */ "Pebble",
            /* 27 */ "Kit Kestrel",
            /* 28 */ "Cameron Lowell",
            /* 29 */ "Dana Merriweather",
            /* 30 */ "Elliot Mayhew",
            /* 31 */ "Frankie Milbourne",
            /* 32 */ "Harper Jessup",
            /* 33 */ "Nugget",
            /* 34 */ "Jesse Northam",
            /* 35 */ "Kendall Pryor",
            /* 36 */ "Logan Pike",
            /* 37 */ "Micah Quarles",
            /* 38 */ "Noel Radford",
            /* 39 */ "Oakley Rowe",
            /* 40 */ "Peyton Selden",
            /* 41 */ "Rowan Sterling",
            /* 42 */ "Sidney Thorne",
            /* 43 */ "Terry Tolliver",
            /* 44 */ "Val Whitlock",
            /* 45 */ "Wren Westbury",
            /* 46 */ "Blake Winslow"
        };

        // animation progression
        double initialGT;
        /// <summary>
        /// gt of the last scroll step, used by Update to pace scrolling; CalculateInitialBounds
        /// resets it together with initialGT, the start time for the picture cues and the
        /// click-through delay.
        /// </summary>
        double previousGT;
        /// <summary>
        /// Each bound array holds one rectangle per credit line in creditStrings order; Draw uses
        /// only Left and Top, and UpdateBounds moves the whole set up together.
        /// </summary>
        Rectangle[] delveDeeperDevelopmentTeamBounds = new Rectangle[2];
        Rectangle[] leadDeveloperBounds = new Rectangle[2];
        Rectangle[] artAndArtDirectionBounds = new Rectangle[2];
        Rectangle[] supportingDevelopmentBounds = new Rectangle[2];
        Rectangle[] musicBounds = new Rectangle[3];
        Rectangle[] soundEngineeringBounds = new Rectangle[2];
        /// <summary>
        /// Thirty-four slots map to creditStrings[13] through creditStrings[46], covering the
        /// heading, its rule and thirty-two names; a longer array would read past the string list.
        /// </summary>
        Rectangle[] betaTestersBounds = new Rectangle[34];
        /// <summary>
        /// Gate for Update and Draw: false until CalculateInitialBounds has laid out the lines, and
        /// set false again when the white fade completes.
        /// </summary>
        bool isCalculated;

        // fading to white
        bool isFadingToWhite;
        /// <summary>
        /// Opacity of the full-screen white overlay, raised by 0.01 per scroll step while
        /// isFadingToWhite is true.
        /// </summary>
        float fadeToWhiteAlpha;
        /// <summary>
        /// Update sets this when the overlay reaches full opacity; only the IsFinished setter
        /// clears it.
        /// </summary>
        bool isFinished;

        // fade in images
        enum FadeInImage {
            /// <summary>
            /// The order matters because CalculateInitialBounds casts a random integer to this
            /// enum, so 0 gives DWARVES and 9 gives SLIMES.
            /// </summary>
            DWARVES,
            BOWIE,
            CUBE,
            DARK_DIVINER,
            DARK_GUARD,
            GREEN_DRAGON,
            GOBLINS,
            MIMIC,
            GREEN_RATMANCER,
            SLIMES
        }
        /// <summary>
        /// Must equal the number of FadeInImage values, because the random pick is Random.Next(0,
        /// fadeInImageCount), which returns 0 to 9 for a count of 10.
        /// </summary>
        int fadeInImageCount = 10;
        /// <summary>
        /// Per-slot state, one entry for each cue in fadeInCues; this array records whether a
        /// slot's cue has fired.
        /// </summary>
        bool[] fadeInFlags = new bool[13];
        Point[] fadeInOrigins = new Point[13];
        /// <summary>
        /// Offsets from initialGT, six thousand apart. Slot x starts when gt exceeds initialGT +
        /// fadeInCues[x], so slot 2 starts after initialGT + 18000.
        /// </summary>
        double[] fadeInCues = new double[] { 6000, 12000, 18000, 24000, 30000, 36000, 42000, 48000, 54000, 60000, 66000, 72000, 78000 };
        /// <summary>
        /// gt at which each slot's cue fired; FADE_DELAY and FADE_HOLD are measured from it.
        /// </summary>
        double[] fadeInGts = new double[13];
        /// <summary>
        /// Current opacity of each slot; DrawFadeIns skips slots whose value is exactly 0.
        /// </summary>
        float[] fadeInAlphas = new float[13];
        /// <summary>
        /// True once a slot has had full opacity and its hold time, after which its alpha falls.
        /// </summary>
        bool[] fadeInFinished = new bool[13];
        /// <summary>
        /// Screen rectangle of each slot, centred on its random origin at the texture's own size.
        /// </summary>
        Rectangle[] fadeInRectangles = new Rectangle[13];
        /// <summary>
        /// Texture shown by each slot; the picks are independent, so the same picture can appear in
        /// several slots.
        /// </summary>
        FadeInImage[] fadeInImages = new FadeInImage[13];

        /// <summary>
        /// All setup happens in CalculateInitialBounds, which needs the font, viewport and random
        /// source of the game object.
        /// </summary>
        public CreditsScreen() {}

        /// <summary>
        /// Advances the credits by one call. Scrolling and the white fade are paced by
        /// OFFSET_DELAY, but UpdateFadeIns runs on every call, so picture alphas change by 0.01 per
        /// call and their speed follows the update rate.
        /// </summary>
        public void Update(double gt) {

            ////////////////////////////////
            // calculate bounds if needed //
            ////////////////////////////////
            if (!isCalculated) {
                // Nothing moves until CalculateInitialBounds has run.
                return;
            }

            /////////////////////////
            // animate credit list //
            /////////////////////////
            if (gt > (previousGT + OFFSET_DELAY)) {
                // Exactly one pixel per step, however far gt has moved on, so a long stall is not
                // caught up.
                UpdateBounds();

                //////////////////////
                // fade to white if //
                // credit list done //
                //////////////////////
                if (isFadingToWhite == true) {
                    // Starting from 0, this takes about 100 scroll steps to reach 1.
                    fadeToWhiteAlpha += .01f;
                    if (fadeToWhiteAlpha >= 1) {
                        // Signals the caller that the sequence is over.
                        isFinished = true;
                        // Resetting here leaves the screen ready to be recalculated, and
                        // CalculateInitialBounds resets the fade-in arrays.
                        isCalculated = false;
                        fadeToWhiteAlpha = 0;
                        isFadingToWhite = false;
                    }
                }
                // Stored only when a step happens, so the next step waits a full OFFSET_DELAY from
                // this one.
                previousGT = gt;
            }

            ///////////////////////////////
            // update and fade in images //
            ///////////////////////////////
            UpdateFadeIns(gt);
        }

        /// <summary>
        /// Starts the white fade early if the left mouse button or gamepad A is down, but only once
        /// more than CLICK_THROUGH_DELAY has passed since initialGT. With initialGT 1000, input
        /// counts from gt 6001 on. It reads the current state rather than a new press, so a button
        /// already held also triggers it; repeated calls just set the same flag.
        /// </summary>
        public void TestForClickThrough(double gt, MouseState mouseState, GamePadState gp) {
            //////////////////
            // check inputs //
            //////////////////
            if ((initialGT + CLICK_THROUGH_DELAY) < gt) {
                if (mouseState.LeftButton == ButtonState.Pressed || gp.IsButtonDown(Buttons.A)) {
                            isFadingToWhite = true;
                }
            }
        }

        /// <summary>
        /// Draws in two SpriteBatch passes. DrawFadeIns opens and closes its own batch first, so
        /// the pictures lie under the text, and the white overlay drawn last covers everything.
        /// </summary>
        public void Draw(SpriteBatch sb, DelveDeeper dd) {
            if (!isCalculated) {
                return;
            }

            // fading in images
            DrawFadeIns(sb, dd);

            // Begin is valid here only because DrawFadeIns has already called End; SpriteBatch
            // throws if Begin is called again before End.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // credits
            sb.DrawString(dd.menuFont, creditStrings[0], new Vector2(delveDeeperDevelopmentTeamBounds[0].Left, delveDeeperDevelopmentTeamBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[1], new Vector2(delveDeeperDevelopmentTeamBounds[1].Left, delveDeeperDevelopmentTeamBounds[1].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[2], new Vector2(leadDeveloperBounds[0].Left, leadDeveloperBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[3], new Vector2(leadDeveloperBounds[1].Left, leadDeveloperBounds[1].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[4], new Vector2(artAndArtDirectionBounds[0].Left, artAndArtDirectionBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[5], new Vector2(artAndArtDirectionBounds[1].Left, artAndArtDirectionBounds[1].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[6], new Vector2(supportingDevelopmentBounds[0].Left, supportingDevelopmentBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[7], new Vector2(supportingDevelopmentBounds[1].Left, supportingDevelopmentBounds[1].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[8], new Vector2(musicBounds[0].Left, musicBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[9], new Vector2(musicBounds[1].Left, musicBounds[1].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[10], new Vector2(musicBounds[2].Left, musicBounds[2].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[11], new Vector2(soundEngineeringBounds[0].Left, soundEngineeringBounds[0].Top), Color.White);
            sb.DrawString(dd.menuFont, creditStrings[12], new Vector2(soundEngineeringBounds[1].Left, soundEngineeringBounds[1].Top), Color.White);
            for (int x = 0; x < betaTestersBounds.Length; x++) {
                sb.DrawString(dd.menuFont, creditStrings[13 + x], new Vector2(betaTestersBounds[x].Left, betaTestersBounds[x].Top), Color.White);
            }

            // fading to white
            if (isFadingToWhite == true) {
                // Covers the whole viewport with blankTexture tinted white at fadeToWhiteAlpha; it
                // comes after the text in the same deferred batch, so it is drawn on top.
                sb.Draw(dd.blankTexture, new Rectangle(0, 0, dd.Viewport.Width, dd.Viewport.Height), new Color(1f, 1f, 1f, fadeToWhiteAlpha)); 
            }

            sb.End();
        }

        /// <summary>
        /// Lays out every credit line and seeds the pictures for a new showing, using gt as the
        /// start time. Each line is centred with x = (Viewport.Width - textWidth) / 2, so a
        /// 300-pixel line on a 1280-wide viewport starts at x 490. Each line sits 10 pixels below
        /// the previous line's bottom, or 80 where a new section heading begins.
        /// </summary>
        public void CalculateInitialBounds(double gt, DelveDeeper dd) {
            // Both time bases restart here, so cues, click-through and scrolling all count from
            // this call.
            previousGT = gt;
            initialGT = gt;
            // Each run fades the pictures in afresh.
            System.Array.Clear(fadeInFlags, 0, fadeInFlags.Length);
            System.Array.Clear(fadeInFinished, 0, fadeInFinished.Length);
            System.Array.Clear(fadeInAlphas, 0, fadeInAlphas.Length);
            Vector2 measureString = new Vector2();

            //////////////////////
            // MEASURE THE S T R I N G S
            //////////////////////
            /* 00 */ measureString = dd.menuFont.MeasureString(creditStrings[0]);
            // The top edge equals the viewport height, so the list starts just out of sight and
            // scrolls in from the bottom.
            delveDeeperDevelopmentTeamBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), dd.Viewport.Height, (int)measureString.X, (int)measureString.Y);
            /* 01 */ measureString = dd.menuFont.MeasureString(creditStrings[1]);
            delveDeeperDevelopmentTeamBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), delveDeeperDevelopmentTeamBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 02 */ measureString = dd.menuFont.MeasureString(creditStrings[2]);
            // An 80-pixel gap separates sections; the same gap comes before each heading below.
            leadDeveloperBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), delveDeeperDevelopmentTeamBounds[1].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 03 */ measureString = dd.menuFont.MeasureString(creditStrings[3]);
            leadDeveloperBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), leadDeveloperBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 04 */ measureString = dd.menuFont.MeasureString(creditStrings[4]);
            artAndArtDirectionBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), leadDeveloperBounds[1].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 05 */ measureString = dd.menuFont.MeasureString(creditStrings[5]);
            artAndArtDirectionBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), artAndArtDirectionBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 06 */ measureString = dd.menuFont.MeasureString(creditStrings[6]);
            supportingDevelopmentBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), artAndArtDirectionBounds[1].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 07 */ measureString = dd.menuFont.MeasureString(creditStrings[7]);
            supportingDevelopmentBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), supportingDevelopmentBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 08 */ measureString = dd.menuFont.MeasureString(creditStrings[8]);
            musicBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), supportingDevelopmentBounds[1].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 09 */ measureString = dd.menuFont.MeasureString(creditStrings[9]);
            musicBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), musicBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 10 */ measureString = dd.menuFont.MeasureString(creditStrings[10]);
            musicBounds[2] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), musicBounds[1].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 11 */ measureString = dd.menuFont.MeasureString(creditStrings[11]);
            soundEngineeringBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), musicBounds[2].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 12 */ measureString = dd.menuFont.MeasureString(creditStrings[12]);
            soundEngineeringBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), soundEngineeringBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 13+ */ measureString = dd.menuFont.MeasureString(creditStrings[13]);
            // The beta tester block follows the last section with the same 80-pixel gap; its
            // heading, rule and names then stack with 10-pixel gaps.
            betaTestersBounds[0] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), soundEngineeringBounds[1].Bottom + 80, (int)measureString.X, (int)measureString.Y);
            /* 13+ */ measureString = dd.menuFont.MeasureString(creditStrings[14]);
            betaTestersBounds[1] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), betaTestersBounds[0].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            /* 13+ */ measureString = dd.menuFont.MeasureString(creditStrings[15]);
            betaTestersBounds[2] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), betaTestersBounds[1].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            // Same layout rule as the three lines above, continued to the last slot.
            for (int x = 3; x < betaTestersBounds.Length; x++) {
                measureString = dd.menuFont.MeasureString(creditStrings[13 + x]);
                betaTestersBounds[x] = new Rectangle((int)((dd.Viewport.Width - measureString.X) / 2), betaTestersBounds[x - 1].Bottom + 10, (int)measureString.X, (int)measureString.Y);
            }

            /////////////////////////
            // seed fade in images //
            /////////////////////////
            int fadeMaxX = dd.Viewport.Width - 400;
            // Origins fall in x from 200 up to Width - 400 and in y from 100 up to Height - 200,
            // upper bounds exclusive. Random.Next throws if the lower bound exceeds the upper, so
            // the viewport must be at least 600 by 300.
            int fadeMaxY = dd.Viewport.Height - 200;
            for (int x = 0; x < fadeInOrigins.Length; x++) {
                fadeInOrigins[x] = new Point(dd.randomClass.Next(200, fadeMaxX), dd.randomClass.Next(100, fadeMaxY));
            }
            for (int x = 0; x < fadeInRectangles.Length; x++) {
                fadeInImages[x] = (FadeInImage)dd.randomClass.Next(0, fadeInImageCount);
                switch (fadeInImages[x]) {
                    case FadeInImage.BOWIE:
                        // Each case centres the texture on the origin by subtracting half its
                        // size; an origin of (500, 300) with a 128 by 64 texture gives a rectangle
                        // at (436, 268).
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.bowieTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.bowieTexture.Height * .5f), dd.bowieTexture.Width, dd.bowieTexture.Height);
                        break;
                    case FadeInImage.CUBE:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.cubeTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.cubeTexture.Height * .5f), dd.cubeTexture.Width, dd.cubeTexture.Height);
                        break;
                    case FadeInImage.DARK_DIVINER:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.darkDivinerTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.darkDivinerTexture.Height * .5f), dd.darkDivinerTexture.Width, dd.darkDivinerTexture.Height);
                        break;
                    case FadeInImage.DARK_GUARD:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.darkGuardTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.darkGuardTexture.Height * .5f), dd.darkGuardTexture.Width, dd.darkGuardTexture.Height);
                        break;
                    case FadeInImage.DWARVES:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.dwarfTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.dwarfTexture.Height * .5f), dd.dwarfTexture.Width, dd.dwarfTexture.Height);
                        break;
                    case FadeInImage.GOBLINS:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.goblinTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.goblinTexture.Height * .5f), dd.goblinTexture.Width, dd.goblinTexture.Height);
                        break;
                    case FadeInImage.GREEN_DRAGON:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.greenDragonTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.greenDragonTexture.Height * .5f), dd.greenDragonTexture.Width, dd.greenDragonTexture.Height);
                        break;
                    case FadeInImage.GREEN_RATMANCER:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.greenRatmancerTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.greenRatmancerTexture.Height * .5f), dd.greenRatmancerTexture.Width, dd.greenRatmancerTexture.Height);
                        break;
                    case FadeInImage.MIMIC:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.mimicTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.mimicTexture.Height * .5f), dd.mimicTexture.Width, dd.mimicTexture.Height);
                        break;
                    case FadeInImage.SLIMES:
                        fadeInRectangles[x] = new Rectangle(fadeInOrigins[x].X - (int)(dd.slimeTexture.Width * .5f), fadeInOrigins[x].Y - (int)(dd.slimeTexture.Height * .5f), dd.slimeTexture.Width, dd.slimeTexture.Height);
                        break;
                }
            }

            ////////////////////////////////
            // note that the bounds where //
            // calculated succesfully     //
            ////////////////////////////////
            isCalculated = true;
        }

        /// <summary>
        /// Read by the caller to leave the credits; the setter lets the caller clear the flag,
        /// since Update only ever sets it true.
        /// </summary>
        public bool IsFinished {
            get { return isFinished; }
            set { isFinished = value; }
        }

        /// <summary>
        /// Turns false again after the white fade ends, which shows that CalculateInitialBounds
        /// must run before Update and Draw do anything.
        /// </summary>
        public bool IsCalculated {
            get { return isCalculated; }
        }

        /// <summary>
        /// Moves every credit rectangle up one pixel, then starts the white fade once the last
        /// line's top edge is above the screen.
        /// </summary>
        private void UpdateBounds() {
            // Offset changes the rectangles in place because array elements are variables.
            // Rectangle is a struct, so calling Offset on a copy, such as a List indexer result,
            // would move nothing.
            Point moveRectangle = new Point(0, -1);

            delveDeeperDevelopmentTeamBounds[0].Offset(moveRectangle);
            delveDeeperDevelopmentTeamBounds[1].Offset(moveRectangle);
            leadDeveloperBounds[0].Offset(moveRectangle);
            leadDeveloperBounds[1].Offset(moveRectangle);
            artAndArtDirectionBounds[0].Offset(moveRectangle);
            artAndArtDirectionBounds[1].Offset(moveRectangle);
            supportingDevelopmentBounds[0].Offset(moveRectangle);
            supportingDevelopmentBounds[1].Offset(moveRectangle);
            musicBounds[0].Offset(moveRectangle);
            musicBounds[1].Offset(moveRectangle);
            musicBounds[2].Offset(moveRectangle);
            soundEngineeringBounds[0].Offset(moveRectangle);
            soundEngineeringBounds[1].Offset(moveRectangle);
            for (int x = 0; x < betaTestersBounds.Length; x++) {
                betaTestersBounds[x].Offset(moveRectangle);
            }

            // A top edge above 0 is enough, so the lower part of the last line can still be
            // visible when the fade starts; later steps just set the flag again.
            if (betaTestersBounds[betaTestersBounds.Length - 1].Y < 0) {
                isFadingToWhite = true;
            }
        }

        /// <summary>
        /// Runs the timeline of each slot. A slot fires when gt passes its cue, waits FADE_DELAY,
        /// then gains 0.01 alpha per call. Once alpha has reached 1 and FADE_HOLD has also passed,
        /// it loses 0.01 per call down to 0. For a cue fired at gt 7000, the rise starts after 7050
        /// and the fall after 11050 at the earliest.
        /// </summary>
        private void UpdateFadeIns(double gt) {
            // start fade ins
            for (int x = 0; x < fadeInCues.Length; x++) {
                // The flag makes each cue fire only once per showing; CalculateInitialBounds
                // clears the flags for the next one.
                if ((fadeInCues[x] + initialGT) < gt && fadeInFlags[x] == false) {
                    fadeInGts[x] = gt;
                    fadeInFlags[x] = true;
                }
            }

            // check if fade should be applied
            for (int x = 0; x < fadeInFlags.Length; x++) {
                if (fadeInFlags[x] == true) {
                    // Until FADE_DELAY has passed, a slot keeps its current alpha, which is 0 on a
                    // fresh showing.
                    if ((fadeInGts[x] + FADE_DELAY) < gt) {
                        if (fadeInFinished[x] == false) {
                            fadeInAlphas[x] += .01f;
                            if (fadeInAlphas[x] >= 1f) {
                                // The hold is measured from the cue plus FADE_DELAY, not from
                                // reaching full opacity, so time spent rising counts toward
                                // FADE_HOLD.
                                if ((fadeInGts[x] + FADE_DELAY + FADE_HOLD) < gt) {
                                    fadeInFinished[x] = true;
                                }
                            }
                        }
                        else {
                            fadeInAlphas[x] -= .01f;
                            // Held at 0 so that the != 0 test in DrawFadeIns stops drawing the
                            // slot.
                            if (fadeInAlphas[x] <= 0) {
                                fadeInAlphas[x] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws each slot with a non-zero alpha in its own batch, tinting the texture by (0.85,
        /// 0.58, 0.4) at the slot's alpha; with NonPremultiplied blending, that alpha acts as plain
        /// opacity over what is already on screen.
        /// </summary>
        private void DrawFadeIns(SpriteBatch sb, DelveDeeper dd) {
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            for (int x = 0; x < fadeInAlphas.Length; x++) {
                if (fadeInAlphas[x] != 0) {
                    switch (fadeInImages[x]) {
                        case FadeInImage.BOWIE:
                            sb.Draw(dd.bowieTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.CUBE:
                            sb.Draw(dd.cubeTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.DARK_DIVINER:
                            sb.Draw(dd.darkDivinerTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.DARK_GUARD:
                            sb.Draw(dd.darkGuardTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.DWARVES:
                            sb.Draw(dd.dwarfTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.GOBLINS:
                            sb.Draw(dd.goblinTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.GREEN_DRAGON:
                            sb.Draw(dd.greenDragonTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.GREEN_RATMANCER:
                            sb.Draw(dd.greenRatmancerTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.MIMIC:
                            sb.Draw(dd.mimicTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                        case FadeInImage.SLIMES:
                            sb.Draw(dd.slimeTexture, fadeInRectangles[x], new Color(.85f, .58f, .4f, fadeInAlphas[x]));
                            break;
                    }
                }
            }
            sb.End();
        }
    }
}
