/*
 * Draws an animated scoreboard with one row per player plus one row for the evil team, sliding it
 * down from above its resting position when first shown. Init allocates the row rectangles and
 * Load fills the shared static texture and fonts; both must run before Update or Draw use them.
 * Update advances three effects from the game time: the slide-in, which rebuilds every row
 * rectangle through UpdateBounds, the pulsing size of the first row's name font, and the bobbing
 * goblin sprites beside the evil row. Draw walks the rows starting from a given player, passing
 * through the evil row, and records which row the evil team landed on so the next Update can place
 * the goblins there.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DelveDeeper.Graphics
{
    public class Scoreboard
    {

        /// <summary>
        /// The order matters: Update steps through the sizes with ++ and --, so SMALL and LARGE are
        /// the two ends of the pulse.
        /// </summary>
        enum FontSize { SMALL = 0, SMALLMID, MEDIUM, MIDLARGE, LARGE };

        static Color winningColor = new Color(255, 255, 128, 255);

        /// <summary>
        /// frameDelay and fontDelay are the minimum gaps between animation steps, in the same units
        /// as the gt passed to Update; ANIMATION_COEFF scales screen width into pixels moved per
        /// slide step.
        /// </summary>
        const float frameDelay = 10.0f;
        const float ANIMATION_COEFF = 0.002f;
        const float fontDelay = 75.0f;

        //top left corner of bounds
        Vector2 origin;

        //t the moment, used during animation, but the final center
        //should be offset relative to the number of players
        Vector2 curCenter;

        //bounds used for drawing
        Rectangle bounds;

        //numPlayers + 1 - left side of scoreboard (top of names)
        Rectangle[] names;

        //numPlayers + 1 - right side of scoreboard (top of scores)
        Rectangle[] scores;

        //2 team evvil dudes
        Rectangle[] goblinBoogies;

        int numPlayers;

       

        /// <summary>
        /// Static, so every Scoreboard shares the texture and fonts set by the most recent Load
        /// call.
        /// </summary>
        static Texture2D scoreboardTexture;

        static SpriteFont smallFont;
        static SpriteFont smallmidFont;
        static SpriteFont mediumFont;
        static SpriteFont midlargeFont;
        static SpriteFont largeFont;

        int animationAmmount;

        FontSize fontSize;

        double previousGT;
        double previousFontGT;

        bool isAnimating;

        /// <summary>
        /// Row beside which the goblins are drawn; starts at numPlayers, the last row, and Draw
        /// resets it to wherever the evil row was drawn.
        /// </summary>
        int boogiePos;
        /// <summary>
        /// Goblin animation frame; Draw reads the sprite at x = evilIndex * 26 on the sprite strip
        /// at y 470.
        /// </summary>
        int evilIndex;
        int boogieOffset;
        int boogieOffsetX;

        /// <summary>
        /// Starts false, so the first font step sees SMALL, flips this to true and grows.
        /// </summary>
        bool fontGrowing;
       


        public Scoreboard(Vector2 incOrigin, int incScreenWidth, int incNumPlayers)
        {
            numPlayers = incNumPlayers;
            boogiePos = incNumPlayers;

            origin = incOrigin;

            // Starts the board above its resting place by the height of its rows plus a margin.
            // With 4 players Y = -(40 + 30 * 5) = -190, while the board is 30 + 30 * 5 = 180 tall.
            curCenter = new Vector2(30, -(40 + 30 * (incNumPlayers + 1)));

            previousGT = 0;
            previousFontGT = 0;

            fontSize = FontSize.SMALL;
                        
            // Pixels moved per slide step, truncated to an integer; a 1280-wide screen gives
            // (int)2.56 = 2.
            animationAmmount = (int)(incScreenWidth * ANIMATION_COEFF);
            IsAnimating = true;

            //evil index is the animation frame for the goblin moving down the street
            // it can only animate 2 - 3 so its initial value is 1
            evilIndex = 1;

        }

        /// <summary>
        /// Sizes both arrays to numPlayers + 1 rows, the extra row being the evil team, then fills
        /// them; Update and Draw index these arrays.
        /// </summary>
        public void Init()
        {
            names = new Rectangle[numPlayers + 1];
            scores = new Rectangle[numPlayers + 1];
            goblinBoogies = new Rectangle[2];

            UpdateBounds();
        }

        public void Load(ContentManager content)
        {
            scoreboardTexture = content.Load<Texture2D>("Statboxes\\scoreboard");
            smallFont = content.Load<SpriteFont>("Fonts\\cookies14pt");
            smallmidFont = content.Load<SpriteFont>("Fonts\\cookies16pt");
            mediumFont = content.Load<SpriteFont>("Fonts\\cookies18pt");
            midlargeFont = content.Load<SpriteFont>("Fonts\\cookies20pt");
            largeFont = content.Load<SpriteFont>("Fonts\\cookies22pt");
        }

        /// <summary>
        /// Called once per frame with the current game time. The goblin rectangles are recomputed
        /// on every call from a sine of gt, while the goblin frame, font size and slide position
        /// only step once their delay has passed since their last step.
        /// </summary>
        public void Update(double gt, bool isEvilMove)
        {

            //goblin bounce
            float bouncePhase = (float)gt * 0.005f;
            if (!isEvilMove)
            {
                //normal goblin move (peaceful)                
                boogieOffset = (int)((float)Math.Sin(bouncePhase) * 3.5f);
                // The two goblins bob in opposite vertical directions by an integer offset in
                // -3..3. Top + 17 with a 26-pixel sprite centers it on the 20-pixel row that
                // starts at Top + 20: both centers fall at Top + 30 for row 0.
                goblinBoogies[0] = new Rectangle(bounds.Left + 30,
                    bounds.Top + boogieOffset + 17 + 30 * boogiePos, 26, 26);
                goblinBoogies[1] = new Rectangle(bounds.Right - 52,
                    bounds.Top - boogieOffset + 17 + 30 * boogiePos, 26, 26);
            }
            else
            {
                //evil day goblin boogie!
                boogieOffset = (int) ((float)Math.Sin(bouncePhase * 2) * 4.5f);
                // The evil bounce runs at twice the base frequency with a larger amplitude and
                // adds a sideways sway at three times the frequency, mirrored for the right
                // goblin.
                boogieOffsetX = (int)((float)Math.Sin(bouncePhase * 3) * 3f);
                goblinBoogies[0] = new Rectangle(bounds.Left + 20 + boogieOffsetX,
                    bounds.Top + boogieOffset + 17 + 30 * boogiePos, 26, 26);
                goblinBoogies[1] = new Rectangle(bounds.Right - 42 - boogieOffsetX,
                    bounds.Top - boogieOffset + 17 + 30 * boogiePos, 26, 26);
            }

            //big letters animation
            if (gt - previousFontGT >= fontDelay)
            {
                //animate goblins

                if (isEvilMove)
                {
                    // Alternates frames 2 and 3 while the evil move lasts; any other value, such
                    // as the peaceful frame 1, enters the cycle at 2.
                    switch (evilIndex)
                    {
                        case 2: evilIndex = 3; break;
                        case 3: evilIndex = 2; break;
                        default: evilIndex = 2; break;
                    }
                }
                else
                    evilIndex = 1;

                //animate font
                if (fontGrowing)
                {
                    // Moves one size per fontDelay and turns around at each end: SMALL, SMALLMID,
                    // MEDIUM, MIDLARGE, LARGE, MIDLARGE, and so on back down to SMALL.
                    if (fontSize == FontSize.LARGE)
                    {
                        fontGrowing = false;
                        fontSize--;
                    }
                    else
                        fontSize++;
                }
                else
                {
                    if (fontSize == FontSize.SMALL)
                    {
                        fontGrowing = true;
                        fontSize++;
                    }
                    else
                        fontSize--;
                }

                previousFontGT = gt;
            }

            //scoreboard entrance animation
            if (isAnimating)
            {
                if (gt - previousGT >= frameDelay)
                {
                    // Slides down by animationAmmount per frameDelay and clamps at origin.Y, where
                    // the entrance animation stops for good; the bounds are rebuilt after each
                    // step so every row follows.
                    curCenter.Y += animationAmmount;

                    if (curCenter.Y >= origin.Y)
                    {
                        curCenter.Y = origin.Y;
                        isAnimating = false;
                    }

                    //update rectangles
                    UpdateBounds();

                    previousGT = gt;
                }
            }
        }


        /// <summary>
        /// Draws each row in turn, putting player curPlayer in row 0 and the following players
        /// after it; past the last player comes the evil row (curPlayer -1), then the count wraps
        /// to player 0. Example: 3 players and curPlayer 1 give the rows player 1, player 2, evil
        /// team, player 0. Passing -1 puts the evil row first, where it gets the pulsing font.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, global::DelveDeeper.GamePhases.PlayersData playerData, int curPlayer)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //draw backgrop for scoreboard
            switch (numPlayers)
            {
                // Picks the backdrop slice whose height equals the bounds height 30 + 30 *
                // (numPlayers + 1): 120, 150 or 180 for 2, 3 or 4 players, so it is not stretched
                // vertically; other player counts draw no backdrop.
                case 2: spriteBatch.Draw(scoreboardTexture, bounds,
                    new Rectangle(0, 0, 350, 120), Color.White); break;
                case 3: spriteBatch.Draw(scoreboardTexture, bounds,
                    new Rectangle(0, 120, 350, 150), Color.White); break;
                case 4: spriteBatch.Draw(scoreboardTexture, bounds,
                    new Rectangle(0, 270, 350, 180), Color.White); break;

                default: break;
            }

            //for each player

            //test for winner
            
            for (int i = 0; i < numPlayers + 1; i++)
            {

                // The leader is the first player with the highest score above 0. Ties keep the
                // earlier player, and if every score is 0 leaderColor stays NONE. It is recomputed
                // for each row with the same result.
                int scorenum = 0;
                GamePhases.PlayerColor leaderColor = GamePhases.PlayerColor.NONE;

                //determine winning score
                for (int j = 0; j < playerData.NumPlayers; j++)
                {
                    if (playerData.players[j].Score > scorenum)
                    {
                        leaderColor = playerData.players[j].PlayerColor;
                        scorenum = playerData.players[j].Score;
                    }
                }

                Color text = Color.White;


                

                //the color of the backing bar on the team evvil
                Color scoreColor;

                // curPlayer -1 marks the evil team's row, which gets a brown bar and keeps white
                // text; player rows take their team color for the bar.
                if (curPlayer != -1)
                {
                    //deterermine actual team colors for players (color of bar)
                    switch (playerData.players[curPlayer].PlayerColor)
                    {
                        case GamePhases.PlayerColor.RED:
                            scoreColor = Color.Red;
                            break;
                        case GamePhases.PlayerColor.BLUE:
                            scoreColor = Color.Blue;
                            break;
                        case GamePhases.PlayerColor.GREEN:
                            scoreColor = Color.LawnGreen;
                            break;
                        case GamePhases.PlayerColor.YELLOW:
                            scoreColor = Color.Yellow;
                            break;
                        default:
                            scoreColor = Color.White;
                            break;
                    }

                    //for coloring the text of the winner
                    if (playerData.players[curPlayer].PlayerColor == leaderColor)
                    {
                        // Only the leader's row uses winningColor text.
                        text = winningColor;
                    }
                }
                else
                    //this is the color of the evil team bar
                    scoreColor = Color.Brown;


                if (curPlayer != -1)
                {
                    //draw names and scores backing cub
                    spriteBatch.Draw(scoreboardTexture, names[i], new Rectangle(0, 450, 280, 20), scoreColor);
                    spriteBatch.Draw(scoreboardTexture, scores[i], new Rectangle(280, 450, 30, 20), scoreColor);

                    //draw scores strings
                    string toPrint = playerData.players[curPlayer].Score + "";
                    // Centers the text in its box: x = Left + (Width - textWidth) / 2, and y the
                    // same way plus 2 pixels.
                    Vector2 textDim = smallFont.MeasureString(toPrint);

                    spriteBatch.DrawString(smallFont, playerData.players[curPlayer].Score + "",
                        new Vector2(scores[i].Left + (scores[i].Width - textDim.X) * 0.5f,
                            scores[i].Top + 2 + (scores[i].Height - textDim.Y) * 0.5f), text);

                    toPrint = playerData.players[curPlayer].Name + "";

                    //special drawing code for local players (first)
                    if (i == 0)
                    {
                        // Row 0 uses the font picked by the pulsing fontSize; every other row uses
                        // the small font.
                        switch (fontSize)
                        {
                            case FontSize.SMALL:
                                textDim = smallFont.MeasureString(toPrint);
                                spriteBatch.DrawString(smallFont, toPrint,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.SMALLMID:
                                textDim = smallmidFont.MeasureString(toPrint);
                                spriteBatch.DrawString(smallmidFont, toPrint,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.MEDIUM:
                                textDim = mediumFont.MeasureString(toPrint);
                                spriteBatch.DrawString(mediumFont, toPrint,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.MIDLARGE:
                                textDim = midlargeFont.MeasureString(toPrint);
                                spriteBatch.DrawString(midlargeFont, toPrint,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.LARGE:
                                textDim = largeFont.MeasureString(toPrint);
                                spriteBatch.DrawString(largeFont, toPrint,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;

                            default: break;
                        }

                    }
                    else//default drawing code for all other players
                    {
                        textDim = smallFont.MeasureString(toPrint);
                        spriteBatch.DrawString(smallFont, toPrint,
                            new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                    }

                }
                else
                {
                    //a special case where the team evil bar is actually 10 pixels wider
                    spriteBatch.Draw(scoreboardTexture, new Rectangle(names[i].X, names[i].Y, 310, 20), new Rectangle(0, 450, 280, 20), scoreColor);

                    //the dwarves with laser vision
                    string evilTeamName = "TEAM EVVIL";

                    //change the width of the bounds
                    names[i].Width = 310;

                    //adjust font for size for the first position
                    if (i == 0)
                    {
                        // The evil bar is drawn 310 wide from the same 280-wide source, and
                        // names[i].Width is widened to 310 so the label centers over it. The
                        // change stays on the rectangle until UpdateBounds rebuilds it, which
                        // happens only while the board slides in.
                        switch (fontSize)
                        {
                            case FontSize.SMALL:
                                Vector2 textDim = smallFont.MeasureString(evilTeamName);
                                spriteBatch.DrawString(smallFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.SMALLMID:
                                textDim = smallmidFont.MeasureString(evilTeamName);
                                spriteBatch.DrawString(smallmidFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.MEDIUM:
                                textDim = mediumFont.MeasureString(evilTeamName);
                                spriteBatch.DrawString(mediumFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.MIDLARGE:
                                textDim = midlargeFont.MeasureString(evilTeamName);
                                spriteBatch.DrawString(midlargeFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;
                            case FontSize.LARGE:
                                textDim = largeFont.MeasureString(evilTeamName);
                                spriteBatch.DrawString(largeFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                                break;

                            default: break;
                        }
                    }
                    else//default player drawing code
                    {
                        Vector2 textDim = smallFont.MeasureString(evilTeamName);
                        spriteBatch.DrawString(smallFont, evilTeamName,
                                    new Vector2(names[i].Left + (names[i].Width - textDim.X) * 0.5f,
                                        names[i].Top + 2 + (names[i].Height - textDim.Y) * 0.5f), text);
                    }


                    //draw goblins
                    spriteBatch.Draw(scoreboardTexture, goblinBoogies[0], new Rectangle(evilIndex * 26, 470, 26, 26), Color.White);
                    // The right goblin uses the same frame, mirrored horizontally.
                    spriteBatch.Draw(scoreboardTexture, goblinBoogies[1], new Rectangle(evilIndex * 26, 470, 26, 26), Color.White, 0, Vector2.One, SpriteEffects.FlipHorizontally, 0);
                    
                    // Records the evil row so the next Update positions the goblins beside it; the
                    // goblins drawn in this call used the value from the frame before.
                    boogiePos = i;
                }



                //increment for eachitme (except the last one)
                curPlayer++;
                // Passing the last player yields -1, the evil row; the next increment then gives
                // player 0.
                if (curPlayer == playerData.players.Count)
                    curPlayer = -1;


            }
           




            spriteBatch.End();

        }




        /*** LOGIC AND DRAWING METHODS **/

        private void UpdateBounds()
        {
            //update the scoreboard bounds based on the curCenter ;)
            bounds = new Rectangle((int)origin.X, (int)curCenter.Y, 350, 30 + 30 * (numPlayers + 1));



            // The board takes its X from origin and its Y from curCenter. Rows are 30 pixels apart
            // starting 20 below the top, and each name box spans x 20 to 300 with its score box
            // from 300 to 330 inside the 350-wide board. Example: row 2 starts at Top + 80.
            for (int i = 0; i < numPlayers + 1; i++)
            {
                names[i] = new Rectangle(bounds.Left + 20, bounds.Top + 20 + 30 * i, 280, 20);
                scores[i] = new Rectangle(bounds.Left + 300, bounds.Top + 20 + 30 * i, 30, 20);
            }


        }


        public bool IsAnimating
        {
            get { return isAnimating; }
            set { isAnimating = value; }
        }


        public Vector2 CurCenter
        {
            get { return curCenter; }
            set { curCenter = value; }
        }


    }
}
