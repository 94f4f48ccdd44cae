/*
 * Runs a dialogue pop-up that slides onto the screen, shows queued statements five wrapped lines
 * at a time beside a talking face, and slides off once the queue runs out. AddStatement queues a
 * face and a statement together. Update takes them out, plays a talk sound, moves the window,
 * handles the A button and flips talking frames, and Draw renders whatever state Update left. The
 * background, faces and font are static and set only by Load, so Load must run before Draw or any
 * wrapping. isFinished turns true when the slide-off ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using static DelveDeeper.Utilities.Sound;

namespace DelveDeeper.Graphics
{
    public class PopUpWindow
    {
        #region Declarations
        /// <summary>
        /// Pixel width a line may reach; FigureStrings breaks a line as soon as its measured width
        /// hits this value.
        /// </summary>
        const int TEXT_WIDTH = 438;

        PopUpData popUpData;
        PopUpType popUpType;

        FaceType faceType;
        string statement;
        /// <summary>
        /// Wrapped lines of the current page, at most five, drawn 30 pixels apart.
        /// </summary>
        List<string> lines;

        /// <summary>
        /// Top-left corner of the 633x225 window in screen pixels; Update moves it, and Draw places
        /// the text and face relative to it.
        /// </summary>
        Vector2 origin;

        /// <summary>
        /// Static, so every window shares the one copy filled by the first Load.
        /// </summary>
        static Texture2D popUpBackground;
        static Texture2D popUpFaces;
        static SpriteFont spriteFont;

        double previousGT;
        /// <summary>
        /// Time of the last accepted A press, or of arrival on screen for scoring and critical-hit
        /// windows; both HIT_DELAY and CRITICAL_HANG_DELAY count from it.
        /// </summary>
        double previousHitGT;
        const float HIT_DELAY = 500f;

        const float TALK_DELAY = 350f;
        const float CRITICAL_HANG_DELAY = 1000f;

        /// <summary>
        /// 1-based column of the current face frame in the faces sheet.
        /// </summary>
        int textureLocX;
        /// <summary>
        /// Pixels the window moves per Update while sliding.
        /// </summary>
        int velocity;
        bool isMovingOn;
        bool isMovingOff;
        /// <summary>
        /// True when FigureStrings stopped at five lines and left the rest of the text in
        /// statement.
        /// </summary>
        bool moreText;
        public bool isFinished;
        #endregion

        #region Constructor
        public PopUpWindow(PopUpType popUpType)
        {
            this.popUpType = popUpType;

            popUpData = new PopUpData();
            lines = new List<string>();

            // TUTORIAL starts 225 pixels above the top and drops in, while the other two start at
            // 945 and rise; any other type keeps a zero origin and zero velocity.
            switch (popUpType)
            {
                case PopUpType.TUTORIAL:
                    origin = new Vector2(323, -225);
                    velocity = 5;
                    break;
                case PopUpType.SCORING:
                case PopUpType.CRITICAL_HIT:
                    origin = new Vector2(323, 945);
                    velocity = 12;
                    break;
            }

            statement = null;
            faceType = FaceType.DONE;

            // Every window starts by sliding on, so Update ignores input until it is in place.
            this.IsMovingOn = true;
        }
        #endregion

        #region Load
        public void Load(ContentManager content)
        {
            // Each asset loads only if no earlier window has loaded it.
            if (ReferenceEquals(popUpBackground, null))
            {
                popUpBackground = content.Load<Texture2D>(@"Statboxes\popUpBackground");
            }

            if (ReferenceEquals(popUpFaces, null))
            {
                popUpFaces = content.Load<Texture2D>(@"Statboxes\popUpFaces");
            }

            if (ReferenceEquals(spriteFont, null))
            {
                spriteFont = content.Load<SpriteFont>(@"Fonts\cookies18pt");
            }
        }
        #endregion

        #region Update
        public void Update(double gt, bool aButtonHit)
        {
            #region FaceType Check
            // A null statement means none has started or the last one was dismissed; the next one
            // is wrapped into lines, and an empty queue starts the slide-off.
            if (this.statement == null)
            {
                this.statement = this.popUpData.GetStatement();
                if (this.statement != null)
                {
                    this.FigureStrings();
                }
                else
                {
                    isMovingOff = true;
                }
            }

            // GetFace also returns DONE on an empty queue; then no frame is set and MakeKingSpeak
            // plays nothing. Each face arrives with its own statement because AddStatement queues
            // both.
            if (this.faceType == FaceType.DONE)
            {
                this.faceType = this.popUpData.GetFace();

                switch (this.faceType)
                {
                    case FaceType.KING_NEUTRAL:
                        this.textureLocX = (int)KingTextureLocXs.NEUTRAL_1;
                        break;
                    case FaceType.KING_HAPPY:
                        this.textureLocX = (int)KingTextureLocXs.HAPPY_1;
                        break;
                    case FaceType.KING_SAD:
                        this.textureLocX = (int)KingTextureLocXs.SAD_1;
                        break;
                    case FaceType.KING_AWAITS:
                        this.textureLocX = (int)KingTextureLocXs.AWAITS;
                        break;
                    case FaceType.KING_BORED:
                        this.textureLocX = (int)KingTextureLocXs.BORED;
                        break;
                    case FaceType.KING_EXCITED:
                        this.textureLocX = (int)KingTextureLocXs.EXCITED;
                        break;
                    case FaceType.KING_PLEASED:
                        this.textureLocX = (int)KingTextureLocXs.PLEASED;
                        break;
                    case FaceType.KING_UNHAPPY:
                        this.textureLocX = (int)KingTextureLocXs.UNHAPPY;
                        break;
                }

                MakeKingSpeak();
            }
            #endregion

            #region MovingOn(up)
            // While sliding on, the method returns early, so button presses and face flips wait
            // until the window has arrived.
            if (isMovingOn == true)
            {
                switch (popUpType)
                {
                    case PopUpType.TUTORIAL:
                        this.origin = new Vector2(
                            this.origin.X,
                            this.origin.Y + velocity);

                        // At 5 pixels per step from -225, the window stops at 25, the first value
                        // past 20.
                        if (this.origin.Y > 20)
                        {
                            isMovingOn = false;
                        }
                        break;
                    case PopUpType.SCORING:
                    case PopUpType.CRITICAL_HIT:
                        this.origin = new Vector2(
                            this.origin.X,
                            this.origin.Y - velocity);

                        // From 945 at 12 per step, the window stops at 465, the first value below
                        // 475; recording the time starts the hang timer and blocks an immediate A
                        // press.
                        if (this.origin.Y < 475)
                        {
                            isMovingOn = false;
                            previousHitGT = gt;
                        }
                        break;
                }
                return;
            }
            #endregion
            #region MovingOff(down)
            else if (isMovingOff == true)
            {
                // Reached after the statement queue empties or the hang timer runs out; isFinished
                // is set once the window has passed its starting position.
                switch (popUpType)
                {
                    case PopUpType.TUTORIAL:
                        this.origin = new Vector2(
                            this.origin.X,
                            this.origin.Y - velocity);

                        if (this.origin.Y < -225)
                        {
                            isMovingOff = false;
                        }
                        break;
                    case PopUpType.SCORING:
                    case PopUpType.CRITICAL_HIT:
                        this.origin = new Vector2(
                            this.origin.X,
                            this.origin.Y + velocity);

                        if (this.origin.Y > 945)
                        {
                            isMovingOff = false;
                        }
                        break;
                }

                if (!isMovingOff)
                {
                    isFinished = true;
                }
                return;
            }
            #endregion
            #region SmartUp
            else
            {
                // if the popUpWindow is critical hit/scoring and is on screen
                if (popUpType == PopUpType.CRITICAL_HIT || popUpType == PopUpType.SCORING)
                {
                    if (!isMovingOff && !isMovingOn)
                    {
                        // Scoring and critical-hit windows leave by themselves 1000 gt units after
                        // they arrive or after the last accepted press, and slow to 5 pixels per
                        // step to do so.
                        if (gt > previousHitGT + CRITICAL_HANG_DELAY)
                        {
                            velocity = 5;
                            isMovingOff = true;
                        }
                    }
                }
#endregion
            }

            // A press counts only 500 gt units after the previous one, so a single held press does
            // not skip several pages.
            if (aButtonHit == true && gt > previousHitGT + HIT_DELAY)
            {
                // With text still pending, the next page is wrapped from the remainder kept in
                // statement.
                if (this.moreText == true)
                {
                    this.lines.Clear();
                    this.FigureStrings();
                    this.moreText = false;
                    this.previousHitGT = gt;
                }
                else
                {
                    // Clearing statement and face makes the next Update take the next pair, or
                    // start the slide-off if none is left.
                    this.statement = null;
                    this.faceType = FaceType.DONE;
                    this.lines.Clear();
                    this.moreText = false;
                    this.previousHitGT = gt;
                }
            }

            // Every 350 gt units the neutral, happy and sad faces swap between their two frames so
            // the face looks like it is talking; the other faces have one frame and stay still.
            if (gt > previousGT + TALK_DELAY)
            {
                switch (faceType)
                {
                    case FaceType.KING_NEUTRAL:
                        if (this.textureLocX == (int)KingTextureLocXs.NEUTRAL_1)
                        {
                            this.textureLocX = (int)KingTextureLocXs.NEUTRAL_2;
                        }
                        else
                        {
                            this.textureLocX = (int)KingTextureLocXs.NEUTRAL_1;
                        }
                        break;
                    case FaceType.KING_HAPPY:
                        if (this.textureLocX == (int)KingTextureLocXs.HAPPY_1)
                        {
                            this.textureLocX = (int)KingTextureLocXs.HAPPY_2;
                        }
                        else
                        {
                            this.textureLocX = (int)KingTextureLocXs.HAPPY_1;
                        }
                        break;
                    case FaceType.KING_SAD:
                        if (this.textureLocX == (int)KingTextureLocXs.SAD_1)
                        {
                            this.textureLocX = (int)KingTextureLocXs.SAD_2;
                        }
                        else
                        {
                            this.textureLocX = (int)KingTextureLocXs.SAD_1;
                        }
                        break;
                    case FaceType.KING_AWAITS:
                        break;
                    case FaceType.KING_BORED:
                        break;
                    case FaceType.KING_EXCITED:
                        break;
                    case FaceType.KING_PLEASED:
                        break;
                    case FaceType.KING_UNHAPPY:
                        break;
                }
                previousGT = gt;
            }
        }
        #endregion

        #region Draw
        public void Draw(SpriteBatch sb)
        {
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Rectangle origRect = new Rectangle((int)origin.X, (int)origin.Y, 633, 225);

            switch(this.popUpType)
            {
                case PopUpType.TUTORIAL:
                case PopUpType.SCORING:
                case PopUpType.CRITICAL_HIT:
                    sb.Draw(popUpBackground, origRect, new Rectangle(0, 0, 633, 225), Color.White);
                    break;
            }

            // Lines start 25 pixels in and 32 down, spaced 30 apart, so five lines fit inside the
            // 225-pixel box.
            for (int x = 0; x < lines.Count; x++)
            {
                sb.DrawString(
                    spriteFont,
                    lines[x],
                    new Vector2(origRect.X + 25, origRect.Y + 32 + (x * 30)),
                    Color.SaddleBrown);
            }

            if (this.faceType != FaceType.DONE)
            {
                // The face is a 135-pixel square from column textureLocX of the sheet; for
                // example, textureLocX 3 reads from source x 270.
                sb.Draw(
                    popUpFaces,
                    new Rectangle(
                        origRect.X + 473,
                        origRect.Y + 40,
                        135, 135),
                    new Rectangle(
                        (textureLocX - 1) * 135,
                        0, 135, 135),
                    Color.White);
            }

            sb.End();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Face and statement are queued together so Update takes them out as a pair.
        /// </summary>
        public void AddStatement(FaceType faceType, string statement)
        {
            popUpData.AddFace(faceType);
            popUpData.AddStatement(statement);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Several faces share one of four talk sounds; DONE plays none.
        /// </summary>
        private void MakeKingSpeak()
        {
            switch (this.faceType)
            {
                case FaceType.KING_NEUTRAL:
                case FaceType.KING_AWAITS:
                case FaceType.KING_BORED:
                case FaceType.KING_PLEASED:
                    Textbox.KingNormalTalk.Play();
                    break;
                case FaceType.KING_HAPPY:
                case FaceType.KING_EXCITED:
                    Textbox.KingHappyTalk.Play();
                    break;
                case FaceType.KING_SAD:
                    Textbox.KingSadTalk.Play();
                    break;
                case FaceType.KING_UNHAPPY:
                    Textbox.KingAngryTalk.Play();
                    break;
            }
        }
        /// <summary>
        /// Wraps statement into lines by adding one character at a time and measuring the text with
        /// spriteFont, which Load must already have set.
        /// </summary>
        private void FigureStrings()
        {
            string line = "";
            char[] chars = this.statement.ToCharArray();

            Vector2 tempSize = Vector2.Zero;

            for (int x = 0; x < chars.Length; x++)
            {
                // A page holds five lines; the unread rest, starting at the current character, is
                // kept in statement for the next A press.
                if (lines.Count == 5)
                {
                    this.statement = this.statement.Substring(x);
                    this.moreText = true;
                    break;
                }

                line = line + chars[x];
                tempSize = spriteFont.MeasureString(line);

                // Once the line reaches TEXT_WIDTH, it is cut at its last space, dropping both the
                // space and the partial word. x then moves back so the loop's increment resumes at
                // that word's first letter. For example, if "ab cd" overflows at x 4, x becomes 2
                // and the next pass reads "c".
                if (tempSize.X >= TEXT_WIDTH)
                {
                    int lastSpacePos = line.LastIndexOf(" ");
                    x -= line.Length - lastSpacePos - 1;    // set the x to be after the last space position
                    line = line.Substring(0, lastSpacePos); // builds a cloned string with the breaked text
                    this.lines.Add(line);                   // adds the string to the lines List
                    line = "";                              // reset the line to be blank for the line to continue building
                }

                // The last character closes the final, shorter line and ends the method; an empty
                // statement adds no lines.
                if (x == chars.Length - 1)
                {
                    this.lines.Add(line);
                    return;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Write-only; the constructor uses it to start the slide-on.
        /// </summary>
        public bool IsMovingOn
        {
            set { this.isMovingOn = value; }
        }

        public PopUpType PopUpType
        {
            get { return this.popUpType; }
        }
        #endregion
    }
}
