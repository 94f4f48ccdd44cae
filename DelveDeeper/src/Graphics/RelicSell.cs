/*
 * Queues relics found by dwarves, shows the front one on a panel that slides in, and sells entries
 * one at a time into the owning player's score. AddRelicToSell appends to three parallel lists
 * (relic, dwarf index, beholder flag) whose index 0 is always the entry shown and sold next, and
 * SellRelic removes that entry from all three together. Update moves the panel between origin and
 * destination by clamped steps, flips the king frame on a slower timer, and in AI mode sells
 * through SellRelic. The lists, fonts, texture, bounds and timers are static, so every instance
 * shares them, while the animation flags and position belong to the instance. Load must run before
 * any drawing, because it loads the assets and computes the first layout.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static DelveDeeper.Utilities.Sound;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Graphics
{
    public class RelicSell
    {
        //////////////////////////////////////////////////////
        //CONSTANTS///////////////////////////////////////////
        //////////////////////////////////////////////////////
        const int ANIMATION_ON = 15;
        /// <summary>
        /// Pixels moved up per tick while sliding out, twice the inward step, so the panel leaves
        /// faster than it arrives.
        /// </summary>
        const int ANIMATION_OFF = 30;
        /// <summary>
        /// Minimum gap in gt between animation ticks, so the slide speed follows gt rather than how
        /// often Update is called.
        /// </summary>
        const double FRAME_DELAY = 10.0;
        /// <summary>
        /// Interval in gt between flips of animatedKing, which swaps the king portrait between its
        /// two frames.
        /// </summary>
        const double KING_DELAY = 250.0;
        /// <summary>
        /// Wait in gt, measured from previousAIGT, before an AI sale runs in Update.
        /// </summary>
        const double AI_SELL_DELAY = 8000.0;

        /// <summary>
        /// Static, so the last constructed instance sets the slide-in target for all instances.
        /// </summary>
        static Vector2 destination;

        //////////////////////////////////////////////////////
        //LISTS///////////////////////////////////////////////
        //////////////////////////////////////////////////////
        static List<Relic> relics;
        /// <summary>
        /// Parallel to relics: each entry is an index into the dwarf list that is passed to
        /// DrawWithData and SellRelic, so both calls need the same list that was used when queuing.
        /// </summary>
        static List<int> dwarfIndices;
        /// <summary>
        /// Parallel to relics: true for entries queued as beholder finds, which changes the king
        /// art and has already lowered the relic's Value.
        /// </summary>
        static List<bool> isBeholder;

        //////////////////////////////////////////////////////
        //DRAWING FONTS///////////////////////////////////////
        //////////////////////////////////////////////////////
        static SpriteFont smallds;
        static SpriteFont largeds;
        static SpriteFont smallCookies;

        //////////////////////////////////////////////////////
        //ELEMENT BOUNDS//////////////////////////////////////
        //////////////////////////////////////////////////////
        static Rectangle bounds;
        /// <summary>
        /// Every rectangle below is rebuilt from bounds by UpdateBounds, so they move with the
        /// panel as it slides.
        /// </summary>
        static Rectangle dwarfPicBounds;
        static Rectangle dwarfNameBounds;
        static Rectangle hasDiscoveredBounds;
        static Rectangle relicBlurbBounds;
        static Rectangle relicTypeBounds;
        static Rectangle valueBounds;
        static Rectangle relicNameBounds;
        static Rectangle relicDescriptionBounds;
        static Rectangle relicDescription1Bounds;
        static Rectangle relicDescription2Bounds;
        static Rectangle relicDescription3Bounds;
        static Rectangle relicDescription4Bounds;
        static Rectangle relicDescription5Bounds;
        static Rectangle relicDescription6Bounds;
        static Rectangle kingBounds;


        //////////////////////////////////////////////////////
        //DRAWING FIELDS//////////////////////////////////////
        //////////////////////////////////////////////////////
        static private double previousGT;
        static private Texture2D relicSellTexture;
        /// <summary>
        /// gt of the last king frame flip, compared against KING_DELAY.
        /// </summary>
        static private double previousKingGT;

        //////////////////////////////////////////////////////
        //ANIMATION FIELDS////////////////////////////////////
        //////////////////////////////////////////////////////
        public Vector2 origin;
        /// <summary>
        /// Only Y changes during animation, and UpdateBounds uses it as the panel's top edge, not
        /// its centre.
        /// </summary>
        public Vector2 curCenter;
        public bool isAnimatingOn;
        public bool isAnimatingOff;
        /// <summary>
        /// Set to false by AddRelicToSell; nothing else in this class changes it.
        /// </summary>
        public bool isFinished;

        public bool isAiSell;
        /// <summary>
        /// Set only through the PreviousAIGT setter; Update reads it but does not change it.
        /// </summary>
        double previousAIGT;
        bool animatedKing;

        //for use in scoretracker
        public bool justSoldRelic = false;
        public int justSoldRelicValue = 0;

        //////////////////////////////////////////////////////
        //CONSTRUCTORS////////////////////////////////////////
        //////////////////////////////////////////////////////
        public RelicSell(Vector2 incOrigin, Vector2 incCurCenter, Vector2 incDestination)
        {
            // These three lists are static, so constructing another instance empties the queue
            // that every existing instance sees.
            origin = incOrigin;
            curCenter = incCurCenter;
            destination = incDestination;

            relics = new List<Relic>();
            dwarfIndices = new List<int>();
            isBeholder = new List<bool>();
        }

        //////////////////////////////////////////////////////
        //LOADERS/////////////////////////////////////////////
        //////////////////////////////////////////////////////
        public void Load(ContentManager content)
        {
            smallds = content.Load<SpriteFont>("Fonts\\ds23");
            largeds = content.Load<SpriteFont>("Fonts\\ds36");
            smallCookies = content.Load<SpriteFont>("Fonts\\cookies14pt");
            relicSellTexture = content.Load<Texture2D>("Statboxes\\relicsellsheet");
            // Gives the bounds their first values from origin.X and the current curCenter.Y;
            // DrawEmpty and DrawWithData use them before any animation tick.
            UpdateBounds();
        }


        //////////////////////////////////////////////////////
        //EMERGENCY UPDATE////////////////////////////////////
        //////////////////////////////////////////////////////
        public void EmergencyUpdate() {
            // Only in AI mode: an empty queue starts the slide out, without clearing anything,
            // because the lists are already empty.
            if (isAiSell) {
                if (dwarfIndices.Count == 0 || relics.Count == 0) {
                    isAnimatingOff = true;
                }
            }
        }

        //////////////////////////////////////////////////////
        //UPDATE//////////////////////////////////////////////
        //////////////////////////////////////////////////////
        public void Update(double gt, PlayersData playerData)
        {
            //////////////////////////////////////////////////////
            //KING DWARF//////////////////////////////////////////
            //////////////////////////////////////////////////////
            if (gt > previousKingGT + KING_DELAY) {
                // Flips on its own timer, separate from the frame timer, so the king alternates
                // frames about every 250 units of gt while the panel moves every 10.
                animatedKing = !animatedKing;
                previousKingGT = gt;
            }

            //////////////////////////////////////////////////////
            //FRAME DELAY/////////////////////////////////////////
            //////////////////////////////////////////////////////
            if (gt > previousGT + FRAME_DELAY) {
                //////////////////////////////////////////////////////
                //ANIMATION///////////////////////////////////////////
                //////////////////////////////////////////////////////
                if (isAnimatingOn) {
                    // Slides the panel down toward destination. Example: from Y = -480 to a
                    // destination Y of 0 takes 32 ticks of 15, and the clamp below catches any
                    // overshoot.
                    curCenter.Y += ANIMATION_ON;

                    // Clamping to the exact target and clearing the flag stops further ticks from
                    // moving the panel past it.
                    if (curCenter.Y >= destination.Y) {
                        curCenter.Y = destination.Y;
                        isAnimatingOn = false;
                    }
                    UpdateBounds();
                }
                else if (isAnimatingOff) {
                    curCenter.Y -= ANIMATION_OFF;

                    // Stops at origin.Y. Example: from 0 to an origin Y of -480 takes 16 steps of
                    // 30.
                    if (curCenter.Y <= origin.Y) {
                        curCenter.Y = origin.Y;
                        isAnimatingOff = false;
                    }
                    UpdateBounds();
                }

                // Moves forward only when a tick was due, so the gaps between ticks build up from
                // the last tick rather than from each call.
                previousGT = gt;
            }
            //////////////////////////////////////////////////////////////////////////
            //AI SELLING//////////////////////////////////////////////////////////////
            //////////////////////////////////////////////////////////////////////////
            if (isAiSell) {
                // Sells the front entry once gt is more than AI_SELL_DELAY past previousAIGT.
                if (gt > previousAIGT + AI_SELL_DELAY) {
                    SellRelic(playerData, playerData.dwarves);

                    // SellRelic already empties the lists and starts the slide out on its last
                    // sale; this check also covers a call made on an empty queue, which sells
                    // nothing.
                    if (relics.Count == 0 || dwarfIndices.Count == 0) {
                        isAnimatingOff = true;
                        Reset();
                    }
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //DRAWERS/////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////
        public void DrawEmpty(SpriteBatch sb)
        {
            // NonPremultiplied blending is used for both draw paths on this sheet.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sb.Draw(relicSellTexture, bounds,  new Rectangle(0, 0, 410, 320), Color.White);
            sb.End();
        }

        /// <summary>
        /// Draws the front entry only; the texture is one sprite sheet holding the panel, the
        /// colour strips, and the king frames at y 480 and below.
        /// </summary>
        public void DrawWithData(SpriteBatch sb, List<Dwarf> dwarves, Texture2D dwarfFacesTexture)
        {
            //////////////////////////////////////////////////////
            //COLOR DECLARATION///////////////////////////////////
            //////////////////////////////////////////////////////
            PlayerColor relColor;

            // Returns without drawing anything, not even the empty panel, when either list is
            // empty, so callers wanting a frame on an empty queue use DrawEmpty.
            if (dwarfIndices.Count > 0) {
                // The owning player's colour tints the name strip, the relic name strip and the
                // description box.
                relColor = dwarves[dwarfIndices[0]].Owner;
            }
            else {
                return;
            }

            if (relics.Count == 0)
            {
                return;
            }

            Color drawColor = Color.White;
            // An owner colour outside these four cases leaves the tint white.
            switch (relColor)
            {
                case PlayerColor.RED:
                    drawColor = Color.Red;
                    break;
                case PlayerColor.BLUE:
                    drawColor = Color.Blue;
                    break;
                case PlayerColor.GREEN:
                    drawColor = Color.LawnGreen;
                    break;
                case PlayerColor.YELLOW:
                    drawColor = Color.Yellow;
                    break;
            }

            // Every line of text comes from index 0, the same entry that SellRelic will remove
            // next.
            string dwarfName = dwarves[dwarfIndices[0]].Name;
            string hasDiscovered = "has discovered";
            string relicBlurb = "";
            string relicValue = "";
            string relicName = relics[0].Name;
            string relicValueString = "Value: " + relics[0].Value;
            string relicDescription1 = relics[0].Description1;
            string relicDescription2 = relics[0].Description2;
            string relicDescription3 = relics[0].Description3;
            string relicDescription4 = relics[0].Description4;
            string relicDescription5 = relics[0].Description5;
            string relicDescription6 = relics[0].Description6;
            // Still king frame used unless a case below swaps it for the animated frame.
            Rectangle kingside = new Rectangle(0, 480, 90, 90);
            

            // Maps the numeric relic type to the article phrase shown under "has discovered"; any
            // number other than 0 to 7 reads "something".
            switch (relics[0].GetRelicType())
            {
                case 0: //RelicType.ARMOR
                    relicBlurb = "some armor";
                    break;
                case 1: //RelicType.BOOK
                    relicBlurb = "a book";
                    break;
                case 2: //RelicType.BOOZE
                    relicBlurb = "booze";
                    break;
                case 3: //RelicType.Clothing
                    relicBlurb = "clothing";
                    break;
                case 4: //RelicType.Fossil
                    relicBlurb = "a fossil";
                    break;
                case 5: //RelicType.Treasure
                    relicBlurb = "a treasure";
                    break;
                case 6: //RelicType.Weapon;
                    relicBlurb = "a weapon";
                    break;
                case 7: //RelicType.Food
                    relicBlurb = "a foodstuff";
                    break;
                default:
                    relicBlurb = "something";
                    break;
            }
            // Normal finds: every value tier has its own animated king frame 90 pixels further
            // right on the sheet, and the still frame at x 0 is kept on the off phase. Unknown
            // tiers never animate.
            if (!isBeholder[0]) {

                switch (relics[0].GetRelicValue()) {
                    // Cases compare the int from GetRelicValue against the enum cast to int, so
                    // both must use the same numbering.
                    case (int)RelicValue.DUSTY_RELIC:
                        relicValue = "of little value!";

                        if (animatedKing) {
                            kingside = new Rectangle(90, 480, 90, 90);
                        }

                        break;
                    case (int)RelicValue.NORMAL_RELIC:
                        relicValue = "of some value!";

                        if (animatedKing) {
                            kingside = new Rectangle(180, 480, 90, 90);
                        }

                        break;
                    case (int)RelicValue.EPIC_RELIC:
                        relicValue = "of epic value!";

                        if (animatedKing) {
                            kingside = new Rectangle(270, 480, 90, 90);
                        }

                        break;
                    case (int)RelicValue.BOGUS_RELIC:
                        relicValue = "of dubious value!";

                        if (animatedKing) {
                            kingside = new Rectangle(360, 480, 90, 90);
                        }

                        break;
                    default:
                        relicValue = "of unknown value!";
                        break;
                }
            }
            else {
                // Beholder finds use a 96 by 96 frame pair at x 450, switching rows rather than
                // columns, whatever the value tier.
                if (animatedKing) {
                    kingside = new Rectangle(450, 576, 96, 96);
                }
                else {
                    kingside = new Rectangle(450, 480, 96, 96);
                }

                // Value text matches the branch above; only the king art differs for beholder
                // finds.
                switch (relics[0].GetRelicValue()) {
                    case (int)RelicValue.DUSTY_RELIC:
                        relicValue = "of little value!";
                        break;
                    case (int)RelicValue.NORMAL_RELIC:
                        relicValue = "of some value!";
                        break;
                    case (int)RelicValue.EPIC_RELIC:
                        relicValue = "of epic value!";
                        break;
                    case (int)RelicValue.BOGUS_RELIC:
                        relicValue = "of dubious value!";
                        break;
                    default:
                        relicValue = "of unknown value!";
                        break;
                }
            }


            //////////////////////////////////////////////////////
            //CALCULATE TEXT SIZES////////////////////////////////
            //////////////////////////////////////////////////////
            Vector2 dwarfMeasure = smallCookies.MeasureString(dwarfName);
            Vector2 hasDiscoveredMeasure = smallds.MeasureString(hasDiscovered);
            Vector2 relicBlurbMeasure = smallds.MeasureString(relicBlurb);
            Vector2 relicValueMeasure = smallds.MeasureString(relicValue);
            Vector2 relicNameMeasure = Vector2.Zero;
            // Names of 18 or more characters use the smaller font so they fit the name strip; a 17
            // character name still uses the large font.
            if (relicName.Length >= 18)
            {
                relicNameMeasure = smallds.MeasureString(relicName);
            }
            else
            {
                relicNameMeasure = largeds.MeasureString(relicName);
            }
            Vector2 relicValueStringMeasure = smallds.MeasureString(relicValueString);
            Vector2 relicDescription1Measure = smallds.MeasureString(relicDescription1);
            Vector2 relicDescription2Measure = smallds.MeasureString(relicDescription2);
            Vector2 relicDescription3Measure = smallds.MeasureString(relicDescription3);
            Vector2 relicDescription4Measure = smallds.MeasureString(relicDescription4);
            Vector2 relicDescription5Measure = smallds.MeasureString(relicDescription5);
            Vector2 relicDescription6Measure = smallds.MeasureString(relicDescription6);

            ///////////////////////////////////////////////////////
            //DRAW////////////////////////////////////////////////
            ///////////////////////////////////////////////////////
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sb.Draw(relicSellTexture, bounds, new Rectangle(0, 0, 640, 480), Color.White);
            // PortLocX and PortLocY are 1-based cells on a 96 pixel grid: PortLocX 2 and PortLocY
            // 1 give a source at (96, 0). The cell is scaled into the 100 pixel picture box.
            sb.Draw(dwarfFacesTexture, dwarfPicBounds, new Rectangle((dwarves[dwarfIndices[0]].PortLocX - 1) * 96, (dwarves[dwarfIndices[0]].PortLocY - 1) * 96, 96, 96), Color.White);
            sb.Draw(relicSellTexture, dwarfNameBounds, new Rectangle(0, 600, 120, 20), drawColor);
            sb.Draw(relicSellTexture, kingBounds, kingside, Color.White);
            // Each string is centred in its box: left plus half the spare width, top plus 2 plus
            // half the spare height. Example: a 120 wide box with 80 wide text starts 20 pixels
            // in.
            sb.DrawString(smallCookies, dwarfName, new Vector2(dwarfNameBounds.Left + ((dwarfNameBounds.Width - dwarfMeasure.X) * 0.5f), dwarfNameBounds.Top + 2 + ((dwarfNameBounds.Height - dwarfMeasure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, hasDiscovered, new Vector2(hasDiscoveredBounds.Left + ((hasDiscoveredBounds.Width - hasDiscoveredMeasure.X) * 0.5f), hasDiscoveredBounds.Top + 2 + ((hasDiscoveredBounds.Height - hasDiscoveredMeasure.Y) * 0.5f)), Color.Black);
            sb.DrawString(smallds, relicBlurb, new Vector2(relicBlurbBounds.Left + ((relicBlurbBounds.Width - relicBlurbMeasure.X) * 0.5f), relicBlurbBounds.Top + 2 + ((relicBlurbBounds.Height - relicBlurbMeasure.Y) * 0.5f)), Color.Black);
            // relicValue is placed in relicTypeBounds, the third text row under the portrait line.
            sb.DrawString(smallds, relicValue, new Vector2(relicTypeBounds.Left + ((relicTypeBounds.Width - relicValueMeasure.X) * 0.5f), relicTypeBounds.Top + 2 + ((relicTypeBounds.Height - relicValueMeasure.Y) * 0.5f)), Color.Black);
            sb.DrawString(smallds, relicValueString, new Vector2(valueBounds.Left + ((valueBounds.Width - relicValueStringMeasure.X) * 0.5f), valueBounds.Top + 2 + ((valueBounds.Height - relicValueStringMeasure.Y) * 0.5f)), Color.Black);
            sb.Draw(relicSellTexture, relicNameBounds, new Rectangle(0, 570, 200, 30), drawColor);
            // Must check the same length as the measurement above so the font that draws matches
            // the font that measured.
            if (relicName.Length >= 18)
            {
                sb.DrawString(smallds, relicName, new Vector2(relicNameBounds.Left + ((relicNameBounds.Width - relicNameMeasure.X) * 0.5f), relicNameBounds.Top + 2 + ((relicNameBounds.Height - relicNameMeasure.Y) * 0.5f)), Color.White);
            }
            else
            {
                sb.DrawString(largeds, relicName, new Vector2(relicNameBounds.Left + ((relicNameBounds.Width - relicNameMeasure.X) * 0.5f), relicNameBounds.Top + 2 + ((relicNameBounds.Height - relicNameMeasure.Y) * 0.5f)), Color.White);
            }
            // Drawn before the six description lines so the text sits on top of the tinted box.
            sb.Draw(relicSellTexture, relicDescriptionBounds, new Rectangle(0, 620, 200, 130), drawColor);
            sb.DrawString(smallds, relicDescription1, new Vector2(relicDescription1Bounds.Left + ((relicDescription1Bounds.Width - relicDescription1Measure.X) * 0.5f), relicDescription1Bounds.Top + 2 + ((relicDescription1Bounds.Height - relicDescription1Measure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, relicDescription2, new Vector2(relicDescription2Bounds.Left + ((relicDescription2Bounds.Width - relicDescription2Measure.X) * 0.5f), relicDescription2Bounds.Top + 2 + ((relicDescription2Bounds.Height - relicDescription2Measure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, relicDescription3, new Vector2(relicDescription3Bounds.Left + ((relicDescription3Bounds.Width - relicDescription3Measure.X) * 0.5f), relicDescription3Bounds.Top + 2 + ((relicDescription3Bounds.Height - relicDescription3Measure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, relicDescription4, new Vector2(relicDescription4Bounds.Left + ((relicDescription4Bounds.Width - relicDescription4Measure.X) * 0.5f), relicDescription4Bounds.Top + 2 + ((relicDescription4Bounds.Height - relicDescription4Measure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, relicDescription5, new Vector2(relicDescription5Bounds.Left + ((relicDescription5Bounds.Width - relicDescription5Measure.X) * 0.5f), relicDescription5Bounds.Top + 2 + ((relicDescription5Bounds.Height - relicDescription5Measure.Y) * 0.5f)), Color.White);
            sb.DrawString(smallds, relicDescription6, new Vector2(relicDescription6Bounds.Left + ((relicDescription6Bounds.Width - relicDescription6Measure.X) * 0.5f), relicDescription6Bounds.Top + 2 + ((relicDescription6Bounds.Height - relicDescription6Measure.Y) * 0.5f)), Color.White);

            sb.End();
        }

        //////////////////////////////////////////////////////
        //RELIC QUEUING METHODS///////////////////////////////
        //////////////////////////////////////////////////////
        public void AddRelicToSell(Relic addRelic, int addDwarfIndex, bool addIsBeholder)
        {
            // Beholder finds are worth 2 less before they are queued, so the displayed value and
            // the sold value both include the cut. Example: a Value of 5 is shown and sold as 3,
            // and a Value of 1 becomes -1.
            if (addIsBeholder) {
                addRelic.Value -= 2;
            }

            // Appending to all three lists together keeps index i of each list describing the same
            // find.
            relics.Add(addRelic);
            dwarfIndices.Add(addDwarfIndex);
            isBeholder.Add(addIsBeholder);

            isFinished = false;
        }

        /// <summary>
        /// Sells only the front entry: adds its value to the score of the player whose colour
        /// matches the owning dwarf, counts it as a relic or, for a bogus one, as a bogus relic,
        /// then drops the front entry from all three lists. Returns the value sold, or 0 when the
        /// queue is empty.
        /// </summary>
        public int SellRelic(PlayersData playerData, List<Dwarf> dwarves)
        {
            if (relics.Count == 0 || dwarfIndices.Count == 0) return 0;
            //local variables to store information before modifying
            //the lists and player scores
            PlayerColor sellColor = dwarves[dwarfIndices[0]].Owner;
            int sellValue = relics[0].Value;
            justSoldRelic = true;
            justSoldRelicValue = sellValue;

            //find the player and update their score
            for (int i = 0; i < playerData.players.Count; i++)
            {
                // Only the first player whose colour matches gets the value; if no player matches,
                // no score changes but the entry is still removed.
                if (playerData.players[i].PlayerColor == sellColor)
                {
                    playerData.players[i].Score += sellValue;
                    // A bogus relic (value tier 3) is counted apart from the others; the value is
                    // added to the score either way.
                    if (relics[0].GetRelicValue() != (int)RelicValue.BOGUS_RELIC)
                    {
                        playerData.players[i].relicsCollected++;
                    }
                    else
                    {
                        playerData.players[i].bogusRelicsCollected++;
                    }
                    break;
                }
            }

            //we don't want the unsold reference to the relic to still hold the relics index
            dwarves[dwarfIndices[0]].RelicIndex = -1;

            //remove the dwarves index, relic, and bool
            dwarfIndices.RemoveAt(0);
            relics.RemoveAt(0);
            isBeholder.RemoveAt(0);

            //if that's all the relics, then we're done.
            //otherwise we'll play a jingle.
            if (dwarfIndices.Count == 0)
            {
                // Reset clears the already empty lists, and the panel then slides out.
                Reset();
                isAnimatingOff = true;
            }
            else
            {
                // Runs after the removal, so the sound matches the tier of the relic now at the
                // front, not the one just sold.
                PlayRelicSound();
            }
            return sellValue;
        }

        /// <summary>
        /// Clears all three lists together so they stay parallel; it does not change the animation
        /// flags or timers.
        /// </summary>
        public void Reset()
        {
            relics.Clear();
            dwarfIndices.Clear();
            isBeholder.Clear();
        }

        /// <summary>
        /// True whenever relics is not empty; the other two lists are not checked.
        /// </summary>
        public bool HasRelics()
        {
            if (relics.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 both for an empty queue and for a front dwarf at index 0, so call HasRelics
        /// first to tell them apart.
        /// </summary>
        public int GetCurDwarfIndex()
        {
            if (dwarfIndices.Count > 0)
            {
                return dwarfIndices[0];
            }

            return 0;
        }

        //to be used when moving from one sale to the next
        public void PlayRelicSound()
        {
            // Empty queue or an unmatched tier plays nothing.
            if (relics.Count > 0)
            {
                // Uses the RelicValue property here, while the draw and sell code use
                // GetRelicValue.
                switch (relics[0].RelicValue)
                {
                    case RelicValue.BOGUS_RELIC:
                        global::DelveDeeper.Utilities.Sound.Event.ScoreBogus.Play();
                        break;
                    case RelicValue.DUSTY_RELIC:
                        global::DelveDeeper.Utilities.Sound.Event.ScoreDusty.Play();
                        break;
                    case RelicValue.NORMAL_RELIC:
                        global::DelveDeeper.Utilities.Sound.Event.ScoreNormal.Play();
                        break;
                    case RelicValue.EPIC_RELIC:
                        global::DelveDeeper.Utilities.Sound.Event.ScoreEpic.Play();
                        break;
                    default:
                        break;
                }
            }
        }


        //////////////////////////////////////////////////////
        //UPDATE BOUNDS///////////////////////////////////////
        //////////////////////////////////////////////////////
        void UpdateBounds()
        {
            // Every box is rebuilt from origin.X and curCenter.Y. Example: origin.X 320 and
            // curCenter.Y -480 give a 640 by 480 panel at (320, -480) and a portrait box at (360,
            // -440).
            bounds = new Rectangle((int)origin.X, (int)curCenter.Y, 640, 480);
            dwarfPicBounds = new Rectangle(bounds.Left + 40, bounds.Top + 40, 100, 100);
            dwarfNameBounds = new Rectangle(bounds.Left + 30, dwarfPicBounds.Bottom, 120, 20);
            kingBounds = new Rectangle(bounds.Right - 140, bounds.Top + 40, 100, 100);
            // The three text rows after this one step down 20 pixels while each box is 30 tall, so
            // the rows overlap by 10 pixels and rely on centring.
            hasDiscoveredBounds = new Rectangle(dwarfPicBounds.Right + 30, bounds.Top + 60, 330, 30);
            relicBlurbBounds = new Rectangle(hasDiscoveredBounds.Left, hasDiscoveredBounds.Top + 20, 330, 30);
            relicTypeBounds = new Rectangle(hasDiscoveredBounds.Left, relicBlurbBounds.Top + 20, 330, 30);
            valueBounds = new Rectangle(bounds.Left + 60, bounds.Bottom - 65, 80, 20);
            relicNameBounds = new Rectangle(bounds.Left + 40, dwarfNameBounds.Bottom + 8, 560, 34);
            relicDescriptionBounds = new Rectangle(bounds.Left + 60, relicNameBounds.Bottom + 8, 520, 190);
            // The six description rows are 30 pixels each, stacked from 5 pixels into the 190
            // pixel box: 5 + 180 = 185.
            relicDescription1Bounds = new Rectangle(relicDescriptionBounds.Left, relicDescriptionBounds.Top + 5, 520, 30);
            relicDescription2Bounds = new Rectangle(relicDescription1Bounds.Left, relicDescription1Bounds.Bottom, 520, 30);
            relicDescription3Bounds = new Rectangle(relicDescription2Bounds.Left, relicDescription2Bounds.Bottom, 520, 30);
            relicDescription4Bounds = new Rectangle(relicDescription3Bounds.Left, relicDescription3Bounds.Bottom, 520, 30);
            relicDescription5Bounds = new Rectangle(relicDescription4Bounds.Left, relicDescription4Bounds.Bottom, 520, 30);
            relicDescription6Bounds = new Rectangle(relicDescription5Bounds.Left, relicDescription5Bounds.Bottom, 520, 30);
        }
        /// <summary>
        /// Write-only: callers set the start of the AI sale wait, and Update compares gt against
        /// it.
        /// </summary>
        public double PreviousAIGT
        {
            set { previousAIGT = value; }
        }
    }
}
