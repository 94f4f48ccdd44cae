/*
 * Runs the end-of-game victory screen: the constructor starts the victory theme and picks one
 * award phrase per player slot, LoadContent lays out the stadium, dwarf and coin rectangles from
 * the player count and scores, and Update and Draw then share that state frame by frame. Update
 * moves through three stages held in flags: a fade-in driven by colorFactor, a coin-stacking
 * animation that raises each leader dwarf one coin per tick until a stack reaches the top score,
 * and a finished stage with falling confetti. Draw renders whatever those fields hold, adding
 * award text, confetti and the winner banner only once isFinished is set. LoadContent must run
 * before the first Update or Draw, since both index the arrays it creates. After finishing, a
 * select command or left click stops the music and ends the current game phase.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;
using static DelveDeeper.Utilities.Sound;
#endregion
namespace DelveDeeper.Graphics
{
    public class EndGame
    {
        #region Declaration Section
        /// <summary>
        /// Milliseconds between fade steps; each step adds 0.01 to colorFactor, so the fade needs
        /// roughly 100 steps, a bit over 3 seconds once frame timing is included.
        /// </summary>
        public const double FADE_DELAY = 30.0;
        /// <summary>
        /// Milliseconds between cheer frames; cheerOffset advances once per interval for every
        /// dwarf at the same time.
        /// </summary>
        public const double DWARF_ANIM_DELAY = 200.0;
        /// <summary>
        /// Milliseconds between coin placements; each interval adds one coin to every stack that
        /// still has coins left.
        /// </summary>
        public const double COIN_ANIM_DELAY = 150.0; //150

        /// <summary>
        /// Y of the bottom coin in each stack; coin n (counting from 0) is placed at COIN_Y_OFFSET
        /// - 4n, so each coin sits 4 px above the previous one.
        /// </summary>
        public const int COIN_Y_OFFSET = 456;
        /// <summary>
        /// Starting top edge of every dwarf rectangle; leaders move 4 px up from here per coin
        /// placed, while pack dwarves stay put.
        /// </summary>
        public const int DWARF_Y_OFFSET = 381;
        /// <summary>
        /// Shift from a leader's X to the first of its four pack dwarves; the pack then sits at
        /// leader X -50, -30, +30 and +50.
        /// </summary>
        public const int DWARF_X_ADJUST = -50;
        /// <summary>
        /// Leader X for player slots 0 to 3, each adding 50 to a base position; coins for that slot
        /// stack at this X plus 30.
        /// </summary>
        public const int DWARF_1_OFFSET = 337 + 50;
        public const int DWARF_2_OFFSET = 578 + 50;
        public const int DWARF_3_OFFSET = 816 + 50;
        public const int DWARF_4_OFFSET = 1055 + 50;

        // Variable use
        DelveDeeper game;

        // Local State
        public bool isFadingIn;
        /// <summary>
        /// Set by Update when a coin stack reaches highestScore; gates confetti, award text, the
        /// banner, the winner line and the exit input.
        /// </summary>
        public bool isFinished;
        /// <summary>
        /// Fade level from 0 to 1, used for all four channels of the tint in Draw, so the scene
        /// goes from transparent black to full colour.
        /// </summary>
        public float colorFactor;

        /// <summary>
        /// Refreshed from game.Viewport at the start of every Update; Draw sizes the backgrounds
        /// from it, while the layout rectangles use fixed pixel positions.
        /// </summary>
        Rectangle bounds;

        // Rectangles
        Rectangle bigBanner;
        /// <summary>
        /// Four pack dwarves per player, at indices 4*slot to 4*slot+3; the array length is
        /// players.Count*4, so only slots below the count exist.
        /// </summary>
        Rectangle[] cheeringDwarves;
        /// <summary>
        /// One per player; its Y rises as coins are added, so the leader rides on top of its own
        /// stack.
        /// </summary>
        Rectangle[] leaderDwarves;
        /// <summary>
        /// Four fixed slots, one 145x40 box per player slot in which the award text is centred;
        /// only slots below the player count are set.
        /// </summary>
        Rectangle[] awardPhrases = new Rectangle[4];

        /// <summary>
        /// Coin rectangles per player slot, sized to that player's score and empty when the score
        /// is 0 or less; slots beyond the player count stay null.
        /// </summary>
        Rectangle[] coins1;
        Rectangle[] coins2;
        Rectangle[] coins3;
        Rectangle[] coins4;

        /// <summary>
        /// Coins placed so far per slot; -1 marks a slot with no player, which Update skips and
        /// Draw's loops treat as zero coins.
        /// </summary>
        int coin1count;
        int coin2count;
        int coin3count;
        int coin4count;

        /// <summary>
        /// Sprite-sheet column of the cheer animation, used as source X = 100 * cheerOffset; starts
        /// at 0, then cycles 1 to 4.
        /// </summary>
        int cheerOffset;

        // Textures
        Texture2D stadiumTexture;
        Texture2D bigBannerTexture;
        Texture2D coinTexture;

        // Data Passed in
        List<Dwarf> dwarves;
        PlayersData playerData;
        /// <summary>
        /// Timestamps in total game milliseconds of the last fade step, coin tick and cheer frame;
        /// each stage runs on its own clock.
        /// </summary>
        double previousGT = 0;
        double previousCoinGT = 0;
        double previousDwarfGT = 0;
        /// <summary>
        /// Starts low so the first comparison in LoadContent replaces it; afterwards it holds the
        /// best score among the players.
        /// </summary>
        int highestScore = -100;

        // Animated Text optional
        SpriteFont spriteFont;
        SpriteFont awardFont;
        /// <summary>
        /// Indexes into playerData.players of every player tied at highestScore, in player order;
        /// more than one entry produces the tie text.
        /// </summary>
        List<int> winningPlayers;

        /// <summary>
        /// Display text of the single award kept for each player slot, filled by FigureAwards from
        /// the constructor.
        /// </summary>
        string[] awardStrings = new string[4];

        // Music Control
        bool soundStopped = false;
        /// <summary>
        /// The cue started in the constructor; soundStopped makes the exit path stop it and switch
        /// phase only once, even if the button stays held over several frames.
        /// </summary>
        Cue victoryTheme;

        // Confetti
        List<Confetti> confetti;



        // Award Phrases
        private enum AwardPhrases
        {
            /// <summary>
            /// Award categories. The stat-based ones are handed to the top player by
            /// FindAwardWinner; LEAST_EFFECTIVE, MOSTLY_HARMLESS, PAUPER_PRINCE and TROD_UPON also
            /// form the consolation pool for players who won nothing.
            /// </summary>
            NONE,
            CONQUEROR,
            EXTERMINATOR,
            MOST_VIOLENT,
            ARCHEOLOGIST,
            SILVER_PLATED,
            BEJEWLED,
            GILDED,
            DEEPEST_DELVER,
            EXCAVATOR,
            TRASH_MASTER,
            TROD_UPON,
            FRATRICIDAL,
            THIN_BEARDED,
            MOSTLY_HARMLESS,
            LEAST_EFFECTIVE,
            PAUPER_PRINCE
        }

        /// <summary>
        /// Candidate awards per player slot, in the order FigureAwards added them; each list is cut
        /// down to exactly one entry before being turned into text.
        /// </summary>
        List<AwardPhrases> awards0;
        List<AwardPhrases> awards1;
        List<AwardPhrases> awards2;
        List<AwardPhrases> awards3;

        /// <summary>
        /// One piece of confetti; UpdateConfetti moves it by direction on every Update call once
        /// the screen is finished and respawns it at the top when it leaves the area.
        /// </summary>
        private class Confetti
        {
            public Vector2 position;
            /// <summary>
            /// Per-update step in pixels, always whole numbers: X from -5 to 4 and Y from 0 to 9,
            /// because the random values are divided as integers before the cast.
            /// </summary>
            public Vector2 direction;
            /// <summary>
            /// Radians, applied around the piece's top-left corner; a random amount between 0 and 1
            /// is added every update, so the spin is uneven.
            /// </summary>
            public float rotation;
            public Color color;
        }

        #endregion
        #region Initializer Section
        /// <summary>
        /// Stores the game and player data, starts the victory theme at once and decides the
        /// awards, so awardStrings are ready before any drawing; rectangles and textures are only
        /// set up later in LoadContent.
        /// </summary>
        public EndGame(DelveDeeper game, List<Dwarf> dwarves, PlayersData playerData, GraphicsDevice gd)
        {
            winningPlayers = new List<int>();
            this.game = game;
            this.dwarves = new List<Dwarf>();
            this.playerData = new PlayersData();

            this.bounds = game.Viewport;
            this.dwarves = dwarves;
            this.playerData = playerData;

            this.isFadingIn = true;
            this.colorFactor = 0.0f;

            // Stays -1 until LoadContent sets the slots that have players to 0; slots left at -1
            // are skipped by Update and drawn as empty.
            this.coin1count = -1;
            this.coin2count = -1;
            this.coin3count = -1;
            this.coin4count = -1;

            this.highestScore = -100;

            // Start music
            victoryTheme = Music.VictoryTheme;
            // Music starts on construction, before content is loaded; it is stopped only by the
            // exit input in Update.
            victoryTheme.Play();


            // The lists must exist before FigureAwards runs, since it adds to them directly.
            this.awards0 = new List<AwardPhrases>();
            this.awards1 = new List<AwardPhrases>();
            this.awards2 = new List<AwardPhrases>();
            this.awards3 = new List<AwardPhrases>();
            FigureAwards(this.playerData, game.randomClass);
        }

        /// <summary>
        /// Loads textures and fonts and builds every rectangle from the player count and scores.
        /// Must run after construction and before Update or Draw; player counts outside 2 to 4
        /// leave every coin count at -1 and the coin arrays null.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            // set textures
            this.stadiumTexture = content.Load<Texture2D>("Backgrounds\\stadium");
            this.bigBannerTexture = content.Load<Texture2D>("Backgrounds\\Big_Banner");
            this.coinTexture = content.Load<Texture2D>("Sprites\\coins");
            this.spriteFont = game.largeMenuFont;
            this.awardFont = game.cookies14;

            // setup rectangles
            cheeringDwarves = new Rectangle[playerData.players.Count * 4];
            // Sizes follow the player count: four pack dwarves and one leader per player.
            leaderDwarves = new Rectangle[playerData.players.Count];



            // The banner keeps its texture size and is centred horizontally at the top of the
            // viewport; for example a 1280-wide viewport and an 800-wide texture place it at X
            // 240.
            this.bigBanner = new Rectangle((int)((bounds.Width - this.bigBannerTexture.Width) * 0.5f), 0, bigBannerTexture.Width, bigBannerTexture.Height);


            // The first pass finds the top score and the second collects everyone who equals it,
            // so all tied players are listed as winners.
            for (int i = 0; i < playerData.players.Count; i++)
            {
                if (playerData.players[i].Score > highestScore)
                {
                    highestScore = playerData.players[i].Score;
                }
            }

            for (int i = 0; i < playerData.players.Count; i++)
            {
                if (playerData.players[i].Score == highestScore)
                {
                    winningPlayers.Add(i);
                }
            }

            // Each case fills only its own slot and then jumps: 4 sets slot 3 and goes to case 3,
            // which sets slot 2 and goes to case 2, which sets slots 0 and 1. So every slot below
            // the player count is set exactly once.
            switch (playerData.players.Count)
            {
                case 2:
                    // player 1

                    if (playerData.players[0].Score > 0)
                    {
                        // One rectangle per point, so a player who scores 7 gets 7 coins; a score
                        // of 0 or below gives an empty array and that stack never grows.
                        coins1 = new Rectangle[playerData.players[0].Score];
                    }
                    else
                    {
                        coins1 = new Rectangle[0];
                    }

                    // player 2
                    if (playerData.players[1].Score > 0)
                    {
                        coins2 = new Rectangle[playerData.players[1].Score];
                    }
                    else
                    {
                        coins2 = new Rectangle[0];
                    }

                    // Marks both slots active so Update starts filling them.
                    this.coin1count = 0;
                    this.coin2count = 0;

                    // player 1 pack
                    this.cheeringDwarves[0] = new Rectangle(DWARF_1_OFFSET + DWARF_X_ADJUST, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[1] = new Rectangle(DWARF_1_OFFSET + DWARF_X_ADJUST + 20, DWARF_Y_OFFSET, 100, 80);

                    // Pack for slot 0: base 387 - 50 = 337 gives dwarves at X 337, 357, 417 and
                    // 437, two on each side of the leader at 387.
                    this.cheeringDwarves[2] = new Rectangle(DWARF_1_OFFSET + DWARF_X_ADJUST + 80, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[3] = new Rectangle(DWARF_1_OFFSET + DWARF_X_ADJUST + 100, DWARF_Y_OFFSET, 100, 80);

                    // player 2 pack
                    this.cheeringDwarves[4] = new Rectangle(DWARF_2_OFFSET + DWARF_X_ADJUST, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[5] = new Rectangle(DWARF_2_OFFSET + DWARF_X_ADJUST + 20, DWARF_Y_OFFSET, 100, 80);

                    this.cheeringDwarves[6] = new Rectangle(DWARF_2_OFFSET + DWARF_X_ADJUST + 80, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[7] = new Rectangle(DWARF_2_OFFSET + DWARF_X_ADJUST + 100, DWARF_Y_OFFSET, 100, 80);


                    // Leaders
                    this.leaderDwarves[0] = new Rectangle(DWARF_1_OFFSET, DWARF_Y_OFFSET, 100, 80);
                    // Leaders start at the slot's base X and the common top edge; Update moves
                    // them up as coins go under them.
                    this.leaderDwarves[1] = new Rectangle(DWARF_2_OFFSET, DWARF_Y_OFFSET, 100, 80);


                    // award phrases
                    this.awardPhrases[0] = new Rectangle(cheeringDwarves[0].Left + 30, cheeringDwarves[0].Bottom + 30, 145, 40);
                    // The award box sits 30 px right of the pack's first dwarf and 30 px below its
                    // bottom: for slot 0 that is X 337 + 30 = 367 and Y 381 + 80 + 30 = 491.
                    this.awardPhrases[1] = new Rectangle(cheeringDwarves[4].Left + 30, cheeringDwarves[4].Bottom + 30, 145, 40);


                    break;
                // Three players: sets slot 2, then goes to case 2 for slots 0 and 1.
                case 3:
                    // player 3
                    if (playerData.players[2].Score > 0)
                    {
                        coins3 = new Rectangle[playerData.players[2].Score];
                    }
                    else
                    {
                        coins3 = new Rectangle[0];
                    }

                    this.coin3count = 0;

                    // player 3 pack
                    this.cheeringDwarves[8] = new Rectangle(DWARF_3_OFFSET + DWARF_X_ADJUST, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[9] = new Rectangle(DWARF_3_OFFSET + DWARF_X_ADJUST + 20, DWARF_Y_OFFSET, 100, 80);

                    this.cheeringDwarves[10] = new Rectangle(DWARF_3_OFFSET + DWARF_X_ADJUST + 80, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[11] = new Rectangle(DWARF_3_OFFSET + DWARF_X_ADJUST + 100, DWARF_Y_OFFSET, 100, 80);

                    // Leaders
                    this.leaderDwarves[2] = new Rectangle(DWARF_3_OFFSET, DWARF_Y_OFFSET, 100, 80);


                    // award phrases
                    this.awardPhrases[2] = new Rectangle(cheeringDwarves[8].Left + 30, cheeringDwarves[8].Bottom + 30, 145, 40);

                    // fall through!
                    goto case 2;

                // Four players: sets slot 3, then goes to case 3 and from there to case 2.
                case 4:
                    // player 4
                    if (playerData.players[3].Score > 0)
                    {
                        coins4 = new Rectangle[playerData.players[3].Score];
                    }
                    else
                    {
                        coins4 = new Rectangle[0];
                    }

                    this.coin4count = 0;

                    // player 4 pack
                    this.cheeringDwarves[12] = new Rectangle(DWARF_4_OFFSET + DWARF_X_ADJUST, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[13] = new Rectangle(DWARF_4_OFFSET + DWARF_X_ADJUST + 20, DWARF_Y_OFFSET, 100, 80);

                    this.cheeringDwarves[14] = new Rectangle(DWARF_4_OFFSET + DWARF_X_ADJUST + 80, DWARF_Y_OFFSET, 100, 80);
                    this.cheeringDwarves[15] = new Rectangle(DWARF_4_OFFSET + DWARF_X_ADJUST + 100, DWARF_Y_OFFSET, 100, 80);

                    // Leaders
                    this.leaderDwarves[3] = new Rectangle(DWARF_4_OFFSET, DWARF_Y_OFFSET, 100, 80);


                    // award phrases
                    this.awardPhrases[3] = new Rectangle(cheeringDwarves[12].Left + 30, cheeringDwarves[12].Bottom + 30, 145, 40);

                    // fall through!
                    goto case 3;
            }
        }
        #endregion
        #region Update Section
        /// <summary>
        /// Advances one frame: fade first, then coin stacking, then confetti once finished; the
        /// cheer animation and the exit input are checked on every call whatever the stage.
        /// randomClass drives the confetti motion.
        /// </summary>
        public void Update(GameTime gt, Random randomClass)
        {
            this.bounds = game.Viewport;
            if (isFadingIn)
            {
                // Fade steps are timed rather than taken every frame, so the fade length does not
                // depend on the frame rate beyond the 30 ms granularity.
                if (gt.TotalGameTime.TotalMilliseconds > previousGT + FADE_DELAY)
                {

                    this.colorFactor += 0.01f;

                    // Fading ends on the step that reaches 1, and coin stacking begins on the next
                    // call; colorFactor keeps the value of that final step.
                    if (this.colorFactor >= 1.0f)
                    {
                        this.isFadingIn = false;
                    }

                    previousGT = gt.TotalGameTime.TotalMilliseconds;

                }
            }
            else
            {
                // Coin stage: every 150 ms each active stack still short of its score gets one
                // coin, with all stacks growing together, so stacks with lower scores stop first.
                if (!isFinished)
                {
                    if (gt.TotalGameTime.TotalMilliseconds > previousCoinGT + COIN_ANIM_DELAY)
                    {
                        // With a top score of 0 or less no coin count can ever reach it, so the
                        // stacking phase ends here immediately.
                        if (highestScore <= 0)
                        {
                            isFinished = true;
                        }

                        // The -1 test comes first and short-circuits, so coins3 and coins4 are not
                        // read while null in smaller games; the length test stops a stack at its
                        // owner's score.
                        if (coin1count != -1 && coin1count < coins1.Length)
                        {
                            // The new coin goes 4 px above the last and the leader moves up 4 px
                            // with it: the third coin (count 2) lands at Y 456 - 8 = 448, and
                            // after three coins the leader's top is 381 - 12 = 369.
                            coins1[coin1count] = new Rectangle(leaderDwarves[0].X + 30, COIN_Y_OFFSET - coin1count * 4, 40, 4);
                            leaderDwarves[0] = new Rectangle(leaderDwarves[0].X, leaderDwarves[0].Top - 4, 100, 80);

                            coin1count++;

                            // Only a top scorer's stack can reach highestScore, and it is the last
                            // to stop growing, so the stage ends when the tallest stack is
                            // complete; tied stacks finish on the same tick.
                            if (coin1count == highestScore)
                            {
                                isFinished = true;
                            }
                        }
                        if (coin2count != -1 && coin2count < coins2.Length)
                        {
                            coins2[coin2count] = new Rectangle(leaderDwarves[1].X + 30, COIN_Y_OFFSET - coin2count * 4, 40, 4);

                            leaderDwarves[1] = new Rectangle(leaderDwarves[1].X, leaderDwarves[1].Top - 4, 100, 80);

                            coin2count++;

                            if (coin2count == highestScore)
                            {
                                isFinished = true;
                            }
                        }
                        if (coin3count != -1 && coin3count < coins3.Length)
                        {
                            coins3[coin3count] = new Rectangle(leaderDwarves[2].X + 30, COIN_Y_OFFSET - coin3count * 4, 40, 4);

                            leaderDwarves[2] = new Rectangle(leaderDwarves[2].X, leaderDwarves[2].Top - 4, 100, 80);

                            coin3count++;

                            if (coin3count == highestScore)
                            {
                                isFinished = true;
                            }
                        }

                        if (coin4count != -1 && coin4count < coins4.Length)
                        {
                            coins4[coin4count] = new Rectangle(leaderDwarves[3].X + 30, COIN_Y_OFFSET - coin4count * 4, 40, 4);

                            leaderDwarves[3] = new Rectangle(leaderDwarves[3].X, leaderDwarves[3].Top - 4, 100, 80);

                            coin4count++;

                            if (coin4count == highestScore)
                            {
                                isFinished = true;
                            }
                        }

                        // One timestamp for all four stacks keeps them in step.
                        previousCoinGT = gt.TotalGameTime.TotalMilliseconds;
                    }
                }
                else
                {
                    // Called every frame rather than on a timer, so confetti speed follows the
                    // frame rate.
                    UpdateConfetti(randomClass);
                }
            }

            // Runs in every stage, so the crowd cheers during the fade and stacking as well.
            if (gt.TotalGameTime.TotalMilliseconds > previousDwarfGT + DWARF_ANIM_DELAY)
            {

                this.cheerOffset++;

                // Wraps to 1, not 0: frames cycle 1, 2, 3, 4, and column 0 is shown only before
                // the first tick.
                if (this.cheerOffset >= 5)
                {
                    this.cheerOffset = 1;
                }

                previousDwarfGT = gt.TotalGameTime.TotalMilliseconds;

            }

            // Any handler's SELECT command or a pressed left mouse button counts; the mouse test
            // sits inside the loop, so it is evaluated once per handler.
            foreach (InputHandler iHandler in game.handlers)
            {
                if (iHandler.IsCommandActive(Command.SELECT) || game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    // Input before the finished stage is ignored, so the animation cannot be
                    // skipped.
                    if (isFinished)
                    {
                        if (!this.soundStopped)
                        {
                            victoryTheme.Stop(AudioStopOptions.Immediate);
                            this.soundStopped = true;
                            // Hands control back to the phase manager: the current phase is marked
                            // finished with the main-menu bypass as its successor.
                            game.gamePhaseManager.curPhase.nextPhase = PhaseType.MAIN_MENU_BYPASS;
                            game.gamePhaseManager.curPhase.isFinished = true;

                        }
                    }
                }
            }


        }
        #endregion

        #region Draw Section
        /// <summary>
        /// Draws the whole screen in one SpriteBatch pass from the state Update keeps: faded
        /// backgrounds, stadium and dwarves, coin stacks, and once finished the award text,
        /// confetti, banner and winner line. Draw order is paint order, so the banner covers any
        /// confetti beneath it. dwarfTexture is read as 100x80 frames.
        /// </summary>
        public void Draw(SpriteBatch sb, Texture2D dwarfTexture, Texture2D backgroundTextureLeft, Texture2D backgroundTextureRight, Texture2D blankTexture, Random randomClass)
        {
            // With NonPremultiplied blending, scaling alpha together with RGB fades the scene in
            // from fully transparent.
            Color newColor = new Color(this.colorFactor, this.colorFactor, this.colorFactor, this.colorFactor);
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            int halfWidth = bounds.Center.X;
            // Two background halves side by side, each halfWidth wide, with the stadium drawn over
            // the full viewport on top of them.
            sb.Draw(backgroundTextureLeft, new Rectangle(bounds.Left, bounds.Top, halfWidth, this.bounds.Height), newColor);
            sb.Draw(backgroundTextureRight, new Rectangle(bounds.Center.X, bounds.Top, halfWidth, this.bounds.Height), newColor);
            sb.Draw(stadiumTexture, bounds, newColor);

            int myOffset = 0;

            for (int i = 0; i < this.cheeringDwarves.Length; i++)
            {
                // The entry read from playerData.dwarves is i + 1 + myOffset, where myOffset
                // counts the multiples of 5 already passed: i = 0 to 5 read entries 1 to 6, and i
                // = 6 reads entry 8. With four players the list must hold at least 19 entries.
                int dwarfOffset = 0;
                //// choose the which dwarf
                switch (playerData.dwarves[i + 1 + myOffset].DwarfType)
                {
                    // Sheet rows: each dwarf type has its own 80-px row inside a colour block.
                    case DwarfType.MINER:
                        dwarfOffset = 0;
                        break;
                    case DwarfType.SCOUT:
                        dwarfOffset = 80;
                        break;
                    case DwarfType.FIGHTER:
                        dwarfOffset = 160;
                        break;
                }

                // chooose the which color
                switch (playerData.dwarves[i + 1 + myOffset].Owner)
                {
                    // Colour blocks are 240 px (three rows) apart, and colours without a case use
                    // the first block; a green FIGHTER reads from Y 160 + 480 = 640.
                    case PlayerColor.BLUE:
                        dwarfOffset += 240;
                        break;
                    case PlayerColor.GREEN:
                        dwarfOffset += 480;
                        break;
                    case PlayerColor.YELLOW:
                        dwarfOffset += 720;
                        break;
                }

                // Incremented after the index has been used, so the skip takes effect from the
                // next dwarf.
                if (i % 5 == 0 && i != 0)
                    myOffset++;



                // The same frame column is used for every dwarf, so the whole crowd animates in
                // step.
                sb.Draw(dwarfTexture, this.cheeringDwarves[i], new Rectangle(100 * cheerOffset, dwarfOffset, 100, 80), newColor);

            }

            // Draws only the coins placed so far; a count of -1 or 0 draws nothing.
            int coin1Offset = 0;
            for (int i = 0; i < coin1count; i++)
            {
                // Coins cycle through three 10x2 strips of the coin texture (Y 0, 2, 4), scaled up
                // to the 40x4 rectangle; they are drawn untinted because they appear only after
                // the fade.
                sb.Draw(this.coinTexture, this.coins1[i], new Rectangle(0, 2 * coin1Offset, 10, 2), Color.White);
                coin1Offset++;
                if (coin1Offset == 3)
                {
                    coin1Offset = 0;
                }
            }

            int coin2Offset = 0;
            for (int i = 0; i < coin2count; i++)
            {
                sb.Draw(this.coinTexture, this.coins2[i], new Rectangle(0, 2 * coin2Offset, 10, 2), Color.White);
                coin2Offset++;
                if (coin2Offset == 3)
                {
                    coin2Offset = 0;
                }
            }

            int coin3Offset = 0;
            for (int i = 0; i < coin3count; i++)
            {
                sb.Draw(this.coinTexture, this.coins3[i], new Rectangle(0, 2 * coin3Offset, 10, 2), Color.White);
                coin3Offset++;
                if (coin3Offset == 3)
                {
                    coin3Offset = 0;
                }
            }

            int coin4Offset = 0;
            for (int i = 0; i < coin4count; i++)
            {
                sb.Draw(this.coinTexture, this.coins4[i], new Rectangle(0, 2 * coin4Offset, 10, 2), Color.White);
                coin4Offset++;
                if (coin4Offset == 3)
                {
                    coin4Offset = 0;
                }
            }

            // draw the leaders
            int leaderOffset = 0;
            // Leaders use the same sheet and tint; their entries in playerData.dwarves are 0, 5,
            // 10 and 15.
            for (int i = 0; i < leaderDwarves.Length; i++)
            {
                int dwarfOffset = 0;
                //// choose the which dwarf
                switch (playerData.dwarves[leaderOffset].DwarfType)
                {
                    case DwarfType.MINER:
                        dwarfOffset = 0;
                        break;
                    case DwarfType.SCOUT:
                        dwarfOffset = 80;
                        break;
                    case DwarfType.FIGHTER:
                        dwarfOffset = 160;
                        break;
                }

                // chooose the which color
                switch (playerData.dwarves[leaderOffset].Owner)
                {
                    case PlayerColor.BLUE:
                        dwarfOffset += 240;
                        break;
                    case PlayerColor.GREEN:
                        dwarfOffset += 480;
                        break;
                    case PlayerColor.YELLOW:
                        dwarfOffset += 720;
                        break;
                }

                // Stride of 5 entries per leader; advanced before drawing, but this leader's row
                // was already chosen above.
                leaderOffset += 5;

                sb.Draw(dwarfTexture, this.leaderDwarves[i], new Rectangle(100 * cheerOffset, dwarfOffset, 100, 80), newColor);

            }

            // Everything below appears only after the coin stage ends.
            if (isFinished)
            {
                Vector2 awardSize = Vector2.Zero;

                // Same fall-through as LoadContent: 4 draws slot 3 and goes on, 3 draws slot 2,
                // and case 2 draws slots 0 and 1.
                switch (playerData.players.Count)
                {
                    case 4:
                        // Text is centred in its box as Left + (Width - textWidth) / 2, so 85-px
                        // text in the 145-px box starts 30 px in; the height is centred the same
                        // way.
                        awardSize = awardFont.MeasureString(awardStrings[3]);
                        sb.DrawString(awardFont, awardStrings[3], new Vector2(awardPhrases[3].Left + (awardPhrases[3].Width - awardSize.X) * 0.5f, awardPhrases[3].Top + (awardPhrases[3].Height - awardSize.Y) * 0.5f), Color.Brown);
                        goto case 3;
                    case 3:
                        awardSize = awardFont.MeasureString(awardStrings[2]);
                        sb.DrawString(awardFont, awardStrings[2], new Vector2(awardPhrases[2].Left + (awardPhrases[2].Width - awardSize.X) * 0.5f, awardPhrases[2].Top + (awardPhrases[2].Height - awardSize.Y) * 0.5f), Color.Brown);
                        // fall through!
                        goto case 2;
                    case 2:

                        // Award Phrases
                        awardSize = awardFont.MeasureString(awardStrings[0]);
                        sb.DrawString(awardFont, awardStrings[0], new Vector2(awardPhrases[0].Left + (awardPhrases[0].Width - awardSize.X) * 0.5f, awardPhrases[0].Top + (awardPhrases[0].Height - awardSize.Y) * 0.5f), Color.Brown);

                        awardSize = awardFont.MeasureString(awardStrings[1]);
                        sb.DrawString(awardFont, awardStrings[1], new Vector2(awardPhrases[1].Left + (awardPhrases[1].Width - awardSize.X) * 0.5f, awardPhrases[1].Top + (awardPhrases[1].Height - awardSize.Y) * 0.5f), Color.Brown);

                        break;

                }

                // Null until UpdateConfetti first runs, which happens on the Update after
                // isFinished is set.
                if (confetti != null)
                {
                    foreach (Confetti confettiPiece in confetti)
                    {
                        // Skips pieces more than 5 px outside a 1280x720 area, including those
                        // still waiting above the top edge.
                        if (confettiPiece.position.X > -5.0f && confettiPiece.position.X < 1285.0f && confettiPiece.position.Y > -5.0f && confettiPiece.position.Y < 725.0f)
                        {
                            // blankTexture scaled by 5 and rotated about its top-left corner, in
                            // the piece's random colour and alpha.
                            sb.Draw(blankTexture, confettiPiece.position, null, confettiPiece.color, confettiPiece.rotation, Vector2.Zero, 5.0f, SpriteEffects.None, 0.0f);
                        }
                    }
                }

                // draw overlay
                sb.Draw(bigBannerTexture, this.bigBanner, Color.White);

                // Write for score
                string scoreString = "";
                SpriteFont curFont = game.largeMenuFont;

                // A sole winner gets the WINS! line; a tie lists every tied name.
                if (winningPlayers.Count == 1)
                {
                    scoreString = String.Format("{0} WINS!", playerData.players[winningPlayers[0]].Name);
                }
                else
                {
                    StringBuilder names = new StringBuilder();
                    // Writes all but the last name, with a comma after each except the one before
                    // "and": winners A, B, C give "A, " and "B ", then "and C TIE!", making "A, B
                    // and C TIE!"; two winners give "A and B TIE!".
                    for (int i = 0; i < winningPlayers.Count - 1; i++)
                    {
                        names.AppendFormat("{0}{1} ", playerData.players[winningPlayers[i]].Name, i == winningPlayers.Count - 2 ? "" : ",");
                    }
                    names.AppendFormat("and {0} TIE!", playerData.players[winningPlayers[winningPlayers.Count - 1]].Name);

                    scoreString = names.ToString();

                }

                Vector2 scoreSize = curFont.MeasureString(scoreString);


                // Steps down from the large to the small to the tiny menu font while the text is
                // wider than the banner minus 210 px; the tiny font is used even if the text is
                // still too wide.
                if (scoreSize.X > this.bigBanner.Width - 210)
                {
                    curFont = game.smallMenuFont;
                    scoreSize = curFont.MeasureString(scoreString);
                }
                if (scoreSize.X > this.bigBanner.Width - 210)
                {
                    curFont = game.tinyMenuFont;
                    scoreSize = curFont.MeasureString(scoreString);
                }


                // Centred horizontally on the banner and vertically within a 120-px band starting
                // at Y 125.
                sb.DrawString(curFont, scoreString, new Vector2(bigBanner.Left + (bigBanner.Width - scoreSize.X) * 0.5f, 125 + ((120 - scoreSize.Y) * 0.5f)), Color.SaddleBrown);

            }

            // The single End for the Begin above; every draw in this method is batched between the
            // two.
            sb.End();
        }
        #endregion

        /// <summary>
        /// Creates the confetti on the first call, then moves every piece one step and recycles
        /// those that leave the area, which is a fixed 1280x720 region rather than bounds.
        /// </summary>
        private void UpdateConfetti(Random randomClass)
        {
            // The 10000 pieces are allocated once; later calls reuse them.
            if (this.confetti == null)
            {
                confetti = new List<Confetti>(10000);
                for (int i = 0; i < 10000; i++)
                {
                    Confetti newConfetti = new Confetti();
                    // Starts pieces up to a full screen height above the top, so they fall in over
                    // time instead of appearing all at once.
                    newConfetti.position = new Vector2((float)randomClass.Next(0, 1280), (float)randomClass.Next(-720, 0));
                    newConfetti.direction = new Vector2((float)(randomClass.Next(-100, 100) / 20), (float)(randomClass.Next(0, 200) / 20));
                    newConfetti.rotation = (float)randomClass.NextDouble();
                    byte[] b = new byte[4];
                    randomClass.NextBytes(b);
                    // Four random bytes give red, green, blue and alpha, so some pieces are nearly
                    // transparent.
                    newConfetti.color = new Color(b[0], b[1], b[2], b[3]);
                    confetti.Add(newConfetti);
                }
            }

            for (int i = 0; i < confetti.Count; i++)
            {
                confetti[i].position += confetti[i].direction;
                confetti[i].rotation += (float)randomClass.NextDouble();

                // Leaving past the left edge (X at or below 0), the right (past 1280) or the
                // bottom (Y 720 or more) respawns the piece at the top edge with new speed, spin
                // and colour; pieces above the top are not caught here.
                if (this.confetti[i].position.X <= 0 || confetti[i].position.X > 1280 || confetti[i].position.Y >= 720)
                {
                    confetti[i].position = new Vector2((float)randomClass.Next(0, 1280), (float)0);
                    confetti[i].direction = new Vector2((float)(randomClass.Next(-100, 100) / 20), (float)(randomClass.Next(0, 200) / 20));
                    confetti[i].rotation = (float)randomClass.NextDouble();
                    byte[] b = new byte[4];
                    randomClass.NextBytes(b);
                    confetti[i].color = new Color(b[0], b[1], b[2], b[3]);
                }
            }

        }

        /// <summary>
        /// Gives each stat-based award to the player with the highest value, makes sure every
        /// player slot then holds at least one award by drawing from a consolation pool, and
        /// finally keeps a single award per slot and stores its text in awardStrings.
        /// </summary>
        private void FigureAwards(PlayersData playerData, Random randomClass)
        {
            int awardWinnerIndex = -1;
            int fallbackIndex = -1;

            // Each category is scored in turn; FindAwardWinner returns a player index, or -1 when
            // nobody qualifies.
            awardWinnerIndex =  FindAwardWinner(playerData, AwardPhrases.ARCHEOLOGIST);

            // An index of 0 to 3 adds the award to that slot's list, while -1 matches no case and
            // the award is dropped; one player can collect many awards.
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.ARCHEOLOGIST);

                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.ARCHEOLOGIST);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.ARCHEOLOGIST);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.ARCHEOLOGIST);
                    
                    break;
            }


            awardWinnerIndex = FindAwardWinner(playerData, AwardPhrases.BEJEWLED);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.BEJEWLED);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.BEJEWLED);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.BEJEWLED);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.BEJEWLED);
                    
                    break;
            }

            awardWinnerIndex = FindAwardWinner(playerData, AwardPhrases.CONQUEROR);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.CONQUEROR);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.CONQUEROR);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.CONQUEROR);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.CONQUEROR);
                    
                    break;
            }


            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.DEEPEST_DELVER);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.DEEPEST_DELVER);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.DEEPEST_DELVER);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.DEEPEST_DELVER);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.DEEPEST_DELVER);
                    
                    break;
            }

            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.EXCAVATOR);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.EXCAVATOR);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.EXCAVATOR);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.EXCAVATOR);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.EXCAVATOR);
                    
                    break;
            }


            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.EXTERMINATOR);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.EXTERMINATOR);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.EXTERMINATOR);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.EXTERMINATOR);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.EXTERMINATOR);
                    
                    break;
            }


            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.FRATRICIDAL);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.FRATRICIDAL);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.FRATRICIDAL);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.FRATRICIDAL);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.FRATRICIDAL);
                    
                    break;
            }


            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.GILDED);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.GILDED);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.GILDED);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.GILDED);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.GILDED);
                    
                    break;
            }


            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.MOST_VIOLENT);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.MOST_VIOLENT);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.MOST_VIOLENT);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.MOST_VIOLENT);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.MOST_VIOLENT);
                    
                    break;
            }

            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.SILVER_PLATED);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.SILVER_PLATED);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.SILVER_PLATED);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.SILVER_PLATED);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.SILVER_PLATED);
                    
                    break;
            }

            awardWinnerIndex =
 FindAwardWinner(playerData, AwardPhrases.TRASH_MASTER);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.TRASH_MASTER);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.TRASH_MASTER);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.TRASH_MASTER);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.TRASH_MASTER);
                    
                    break;
            }


            awardWinnerIndex = FindAwardWinner(playerData, AwardPhrases.TROD_UPON);
            switch (awardWinnerIndex)
            {
                case 0:
                        this.awards0.Add(AwardPhrases.TROD_UPON);
                    
                    break;
                case 1:
                        this.awards1.Add(AwardPhrases.TROD_UPON);
                    
                    break;
                case 2:
                        this.awards2.Add(AwardPhrases.TROD_UPON);
                    
                    break;
                case 3:
                        this.awards3.Add(AwardPhrases.TROD_UPON);
                    
                    break;
            }


            // FALLBACKS HERE
            List<AwardPhrases> fallbacks = new List<AwardPhrases>();
            // Consolation pool; a player draws from it only if no category went to them.
            fallbacks.Add(AwardPhrases.LEAST_EFFECTIVE);
            fallbacks.Add(AwardPhrases.MOSTLY_HARMLESS);
            fallbacks.Add(AwardPhrases.PAUPER_PRINCE);
            fallbacks.Add(AwardPhrases.TROD_UPON);
            fallbackIndex = -1;

            // Same fall-through as LoadContent, so with four players the slots are served in the
            // order 3, 2, 0, 1, which decides who draws first from the pool.
            switch (playerData.players.Count)
            {
                case 2:

                    if (awards0.Count == 0)
                    {
                        // Next(1, Count) picks from index 1 upward, so LEAST_EFFECTIVE at index 0
                        // is never drawn; removing each pick keeps two players from getting the
                        // same consolation award.
                        fallbackIndex = randomClass.Next(1, fallbacks.Count);
                        awards0.Add(fallbacks[fallbackIndex]);
                        fallbacks.RemoveAt(fallbackIndex);
                    }

                    if (awards1.Count == 0)
                    {
                        fallbackIndex = randomClass.Next(1, fallbacks.Count);
                        awards1.Add(fallbacks[fallbackIndex]);
                        fallbacks.RemoveAt(fallbackIndex);
                    }
                    // Leaves one award per slot before its text is stored.
                    this.ReduceAwardsToOne(awards0, randomClass);
                    this.ReduceAwardsToOne(awards1, randomClass);
                    awardStrings[0] = this.GetAwardStringFromPhrase(awards0[0]);
                    awardStrings[1] = this.GetAwardStringFromPhrase(awards1[0]);

                    break;
                case 3:

                    if (awards2.Count == 0)
                    {
                        fallbackIndex = randomClass.Next(1, fallbacks.Count);
                        awards2.Add(fallbacks[fallbackIndex]);
                        fallbacks.RemoveAt(fallbackIndex);
                    }


                    this.ReduceAwardsToOne(awards2, randomClass);
                    awardStrings[2] = this.GetAwardStringFromPhrase(awards2[0]);

                    // fall through!
                    goto case 2;
                case 4:

                    if (awards3.Count == 0)
                    {
                        fallbackIndex = randomClass.Next(1, fallbacks.Count);
                        awards3.Add(fallbacks[fallbackIndex]);
                        fallbacks.RemoveAt(fallbackIndex);
                    }


                    this.ReduceAwardsToOne(awards3, randomClass);
                    awardStrings[3] = this.GetAwardStringFromPhrase(awards3[0]);

                    // fall through!
                    goto case 3;
            }
        }

        /// <summary>
        /// Removes random entries until one remains; an empty list is left as is. The random index
        /// starts at 1, so entry 0 is never removed: the award kept is always the first one added,
        /// which in FigureAwards follows the order ARCHEOLOGIST, BEJEWLED, CONQUEROR and so on.
        /// </summary>
        private void ReduceAwardsToOne(List<AwardPhrases> awards, Random randomClass)
        {
            while (awards.Count > 1)
            {
                awards.RemoveAt(randomClass.Next(1, awards.Count));
            }
        }

        /// <summary>
        /// Maps an award to the text shown under its player; the spellings here are exactly what
        /// appears on screen.
        /// </summary>
        private string GetAwardStringFromPhrase(AwardPhrases awardPhrase)
        {
            switch (awardPhrase)
            {
                case AwardPhrases.ARCHEOLOGIST:
                    return "Archaeologist";

                case AwardPhrases.BEJEWLED:
                    return "Bejewled";

                case AwardPhrases.CONQUEROR:
                    return "Conqueror";

                case AwardPhrases.DEEPEST_DELVER:
                    return "Deepest Delver";

                case AwardPhrases.EXCAVATOR:
                    return "Excavator";

                case AwardPhrases.EXTERMINATOR:
                    return "Exterminator";

                case AwardPhrases.FRATRICIDAL:
                    return "Fratricidal";

                case AwardPhrases.GILDED:
                    return "Gilded";

                case AwardPhrases.LEAST_EFFECTIVE:
                    return "Least Effective";

                case AwardPhrases.MOST_VIOLENT:
                    return "Most Violent";

                case AwardPhrases.MOSTLY_HARMLESS:
                    return "Mostly Harmless";

                case AwardPhrases.PAUPER_PRINCE:
                    return "Pauper Prince";

                case AwardPhrases.SILVER_PLATED:
                    return "Silver-Plated";

                case AwardPhrases.THIN_BEARDED:
                    return "Thin-Bearded";

                case AwardPhrases.TRASH_MASTER:
                    return "Trashmaster";

                case AwardPhrases.TROD_UPON:
                    return "Trod-Upon";


                // Values without a case, such as NONE, take this branch.
                default:
                    return "";
            }

        }

        /// <summary>
        /// Linear scan for the player with the largest value of the stat tied to the award. The
        /// strict comparison keeps the earliest index on ties, so relic counts [3, 5, 5] give
        /// player 1.
        /// </summary>
        private int FindAwardWinner(PlayersData playerData, AwardPhrases awardPhrase)
        {
            // Starting at -1 lets a stat of 0 still win, so with any players each category goes to
            // someone; -1 is returned only when there are no players or every value is negative.
            int maxCount = -1;
            int awardWinner = -1;

            switch (awardPhrase)
            {
                case AwardPhrases.ARCHEOLOGIST:
                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].relicsCollected > maxCount)
                        {
                            maxCount = playerData.players[i].relicsCollected;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;

                case AwardPhrases.BEJEWLED:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].gemsCollected > maxCount)
                        {
                            maxCount = playerData.players[i].gemsCollected;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;

                case AwardPhrases.CONQUEROR:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].battlesWon > maxCount)
                        {
                            maxCount = playerData.players[i].battlesWon;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.DEEPEST_DELVER:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].deepTilesPlayed > maxCount)
                        {
                            maxCount = playerData.players[i].deepTilesPlayed;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.EXCAVATOR:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].tilesPlayed > maxCount)
                        {
                            maxCount = playerData.players[i].tilesPlayed;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.EXTERMINATOR:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].monstersKilled > maxCount)
                        {
                            maxCount = playerData.players[i].monstersKilled;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.FRATRICIDAL:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].dwarvesKilled > maxCount)
                        {
                            maxCount = playerData.players[i].dwarvesKilled;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.GILDED:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].goldCollected > maxCount)
                        {
                            maxCount = playerData.players[i].goldCollected;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                case AwardPhrases.MOST_VIOLENT:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        // Most Violent adds dwarf and monster kills: 2 and 3 give 5, which beats a
                        // player with 4 and 0.
                        if ((playerData.players[i].dwarvesKilled + playerData.players[i].monstersKilled) > maxCount)
                        {
                            maxCount = (playerData.players[i].dwarvesKilled + playerData.players[i].monstersKilled);
                            awardWinner = i;
                        }
                    }

                    return awardWinner;

                case AwardPhrases.SILVER_PLATED:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].mithrilCollected > maxCount)
                        {
                            maxCount = playerData.players[i].mithrilCollected;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;
                case AwardPhrases.TRASH_MASTER:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].bogusRelicsCollected > maxCount)
                        {
                            maxCount = playerData.players[i].bogusRelicsCollected;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;
                case AwardPhrases.TROD_UPON:

                    for (int i = 0; i < playerData.players.Count; i++)
                    {
                        if (playerData.players[i].battlesLost > maxCount)
                        {
                            maxCount = playerData.players[i].battlesLost;
                            awardWinner = i;
                        }
                    }

                    return awardWinner;


                // Awards without a scan here return -1.
                default:
                    return awardWinner;
            }
        }

    }
}
