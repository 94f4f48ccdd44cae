/*
 * Shows four controller-button glyphs arranged in a diamond near the lower right of the screen,
 * each with an optional caption beside it. Load must run first: it loads the font and glyph sheet,
 * places the buttons from the screen size, then captions A and X. Each Set*Button call stores a
 * caption and measures it to place the text around its button. Draw renders a grey glyph for a
 * null caption, or a white glyph plus its text otherwise. All rectangles, captions, font and
 * texture are static, so every instance shares them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace DelveDeeper.Graphics
{
    public class ControllerLayout
    {
        const int OFFSET = 50;


        int screenWidth;
        int screenHeight;

        static Rectangle Y_Button = new Rectangle();
        static Rectangle X_Button = new Rectangle();
        static Rectangle A_Button = new Rectangle();
        static Rectangle B_Button = new Rectangle();

        static Rectangle Y_Description = new Rectangle();
        static Rectangle X_Description = new Rectangle();
        static Rectangle A_Description = new Rectangle();
        static Rectangle B_Description = new Rectangle();

        /// <summary>
        /// A null caption marks a button as unavailable: Draw then greys its glyph and draws no
        /// text.
        /// </summary>
        static string Y_Text;
        static string X_Text;
        static string A_Text;
        static string B_Text;


        static SpriteFont spriteFont;

        static Texture2D buttonTextures;


        public string AText
        {
            get { return A_Text; }
        }


        /// <summary>
        /// Only stores the screen size; button positions are computed from it in Load.
        /// </summary>
        public ControllerLayout(int incScreenWidth, int incScreenHeight)
        {
            this.screenWidth = incScreenWidth;
            this.screenHeight = incScreenHeight;
        }


        public void Load(ContentManager content)
        {
            spriteFont = content.Load<SpriteFont>("fonts\\cookies14pt");

            buttonTextures = content.Load<Texture2D>("statboxes\\buttonglyphs");

            // For a 1280 × 720 screen, Y sits at (1030, 470). X, B and A are placed from it at
            // (990, 510), (1070, 510) and (1030, 550), each 40 × 40.
            Y_Button = new Rectangle((screenWidth - 200 - OFFSET), (screenHeight - 200 - OFFSET), 40, 40);
            X_Button = new Rectangle((Y_Button.Left - 40), (Y_Button.Center.Y + 20), 40, 40);
            A_Button = new Rectangle((Y_Button.X), (Y_Button.Bottom + 40), 40, 40);
            B_Button = new Rectangle((Y_Button.Right), (Y_Button.Center.Y + 20), 40, 40);

            SetAButton("Select Camp");
            SetXButton("Grid On");
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            // Begin and End are called here, so Draw must be called outside any other Begin/End
            // pair on the same batch.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            if (Y_Text == null)
                spriteBatch.Draw(buttonTextures, Y_Button, new Rectangle((80 * 3), 0,  80, 80), Color.Gray);

            else
            {
                spriteBatch.Draw(buttonTextures, Y_Button, new Rectangle((80 * 3), 0, 80, 80), Color.White);
                spriteBatch.DrawString(spriteFont, Y_Text, new Vector2(Y_Description.X, Y_Description.Y), Color.White);
            }


            if (X_Text == null)
                spriteBatch.Draw(buttonTextures, X_Button, new Rectangle((80 * 2), 0,  80, 80), Color.Gray);

            else
            {
                spriteBatch.Draw(buttonTextures, X_Button, new Rectangle((80 * 2), 0, 80, 80), Color.White);
                spriteBatch.DrawString(spriteFont, X_Text, new Vector2(X_Description.X, X_Description.Y), Color.White);
            }


            if (A_Text == null)
                spriteBatch.Draw(buttonTextures, A_Button, new Rectangle(0, 0,  80, 80), Color.Gray);

            else
            {
                spriteBatch.Draw(buttonTextures, A_Button, new Rectangle(0, 0, 80, 80), Color.White);
                spriteBatch.DrawString(spriteFont, A_Text, new Vector2(A_Description.X, A_Description.Y), Color.White);
            }


            if (B_Text == null)
                spriteBatch.Draw(buttonTextures, B_Button, new Rectangle((80 * 1), 0,  80, 80), Color.Gray);

            else
            {
                spriteBatch.Draw(buttonTextures, B_Button, new Rectangle((80 * 1), 0, 80, 80), Color.White);
                spriteBatch.DrawString(spriteFont, B_Text, new Vector2(B_Description.X, B_Description.Y), Color.White);
            }

            spriteBatch.End();
        }


        /// <summary>
        /// Centres the caption horizontally above the button with a 5-pixel gap. It measures with
        /// the font loaded in Load, so it needs Load to have run.
        /// </summary>
        public void SetYButton(string text)
        {
            Y_Text = text;

            Vector2 size = spriteFont.MeasureString(text);
            Y_Description = new Rectangle(((int)(Y_Button.Center.X - (size.X * 0.5f))), ((int)(Y_Button.Top - size.Y - 5)), ((int)size.X), ((int)size.Y));
        }


        public void SetXButton(string text)
        {
            X_Text = text;

            Vector2 size = spriteFont.MeasureString(text);
            // The caption is right-aligned 5 pixels left of the button and vertically centred,
            // nudged down 2 pixels.
            X_Description = new Rectangle(((int)(X_Button.Left - size.X - 5)), ((int)(X_Button.Center.Y - (size.Y * 0.5f) + 2)), ((int)size.X), ((int)size.Y));
        }


        public void SetAButton(string text)
        {
            A_Text = text;

            Vector2 size = spriteFont.MeasureString(text);
            // The A caption is centred below the button with a 5-pixel gap.
            A_Description = new Rectangle(((int)(A_Button.Center.X - (size.X * 0.5f))), ((int)(A_Button.Bottom + 5)), ((int)size.X), ((int)size.Y));
        }


        public void SetBButton(string text)
        {
            B_Text = text;

            Vector2 size = spriteFont.MeasureString(text);
            // The B caption starts 5 pixels right of the button and is centred vertically like X.
            B_Description = new Rectangle(((int)(B_Button.Right + 5)), ((int)(B_Button.Center.Y - (size.Y * 0.5f) + 2)), ((int)size.X), ((int)size.Y));
        }


        /// <summary>
        /// Greys the Y, A and B glyphs on the next Draw; the X caption is left unchanged.
        /// </summary>
        public void Reset()
        {
            Y_Text = null;
            A_Text = null;
            B_Text = null;
        }
    }
}
