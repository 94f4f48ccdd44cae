using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// The in-game nametag displayed by every dwarf.  While animating it
    /// grows open until it reaches its full size, at which point the name
    /// is drawn.  When animated again it shrinks shut and flags itself
    /// for removal.
    /// </summary>
    public class DwarfNametag
    {
        /// <summary>
        /// Holds the measured size of the name text.
        /// </summary>
        private Vector2 nameSize;
        private Vector2 boxPosition;
        private Vector3 dwarfPos;
        private Rectangle bounds;
        private Rectangle maxBounds;
        private static SpriteFont font;
        private Color bgColor;
        /// <summary>
        /// Both step sizes come from screen width times 1/200, so a 1280 pixel wide screen gives 6
        /// pixels per frame.
        /// </summary>
        private int animationAmmountX;   // pixels to increase width and height for each draw
        private int animationAmmountY;
        private int dwarfIndex;
        private int curWidth;
        private int curHeight;
        /// <summary>
        /// Time of the last call, in milliseconds, used to pace animation frames.
        /// </summary>
        private double previousGT;      // track the game time to change animation frame efficiently
        private string name;
        private bool isAnimating;
        private bool isShrinking;
        private bool destroyMe;
        /// <summary>
        /// The vertical step also uses screen width, so width and height grow by the same amount.
        /// </summary>
        private const float ANIMATION_COEFFX = 1f/200f; // defines size of growth from width of screen
        private const float ANIMATION_COEFFY = 1f/200f; // defines size of growth from width of screen
        private const float FRAMEDELAY = 10.0f;  // number of milliseconds between animation frames


        /// <summary>
        /// Creates a nametag for a dwarf at the given position
        /// </summary>
        /// <param name="incScreenWidth">width of the viewport to fine-tune animation speed</param>
        /// <param name="gd">Graphics Device to project information on</param>
        /// <param name="incDwarfPos">World location of dwarf</param>
        /// <param name="incPlayerColor">color of the owning player, used for the background</param>
        public DwarfNametag(int incScreenWidth, GraphicsDevice gd, Vector3 incDwarfPos, PlayerColor incPlayerColor)
        {
            // The int cast truncates, so screens narrower than 200 pixels give a step of 0 and the
            // box never grows or shrinks.
            animationAmmountX = (int)(incScreenWidth * ANIMATION_COEFFX);
            animationAmmountY = (int)(incScreenWidth * ANIMATION_COEFFY);
            // Placeholder text until Name is set; Load measures whatever name is current.
            name = "Ballocks Name";
            dwarfPos = incDwarfPos;
            curWidth = 0;
            curHeight = 0;
            SetBgColor(incPlayerColor);
        }


        /// <summary>
        /// Loads all neccessary content (as of 16 Feb, a font) from the DelveDeeper object
        /// for use by the dwarf nametag
        /// </summary>
        /// <param name="content"></param>
        /// <param name="dd"></param>
        public void Load(ContentManager content, DelveDeeper dd)
        {
            // The font is static, so the last Load call sets it for every nametag.
            font = dd.cookies14;
            // Measured once here; a name set after Load keeps the old size for centering and box
            // size.
            nameSize = font.MeasureString(name);
        }


        /// <summary>
        /// Calls other update methods to position the box and animate it
        /// </summary>
        /// <param name="gameTime">tracks total running time of game</param>
        /// <param name="curProj">projection matrix</param>
        /// <param name="curView">view matrix</param>
        /// <param name="gd">graphics device</param>
        public void Update(GameTime gameTime, Matrix curProj, Matrix curView, GraphicsDevice gd)
        {
            // The position is recomputed every update so the box follows the dwarf and the camera.
            UpdateBoxPosition(curProj, curView, gd);
            if (isAnimating)
            {
                UpdateBounds(gameTime);
            }
        }


        /// <summary>
        /// Draws the dwarf nametag on the screen with border and score/HP text
        /// </summary>
        /// <param name="spriteBatch">opened spritebatch from calling class</param>
        /// <param name="blankTexture">to draw background of box</param>
        public void Draw(SpriteBatch spriteBatch, Texture2D blankTexture)
        {
            // Opens and closes its own batch, so the caller must not have a batch already begun.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(blankTexture, bounds, bgColor);
            // The top and left edges are light and the bottom and right edges dark, which gives
            // the box a raised look.
            spriteBatch.Draw(blankTexture, new Rectangle(bounds.X - 1, bounds.Y - 1, bounds.Width + 1, 1), Color.LightGoldenrodYellow);
            spriteBatch.Draw(blankTexture, new Rectangle(bounds.X - 1, bounds.Y - 1, 1, bounds.Height + 2), Color.LightGoldenrodYellow);
            spriteBatch.Draw(blankTexture, new Rectangle(bounds.X - 1, bounds.Y + bounds.Height, bounds.Width + 1, 1), Color.Goldenrod);
            spriteBatch.Draw(blankTexture, new Rectangle(bounds.X + bounds.Width, bounds.Y - 1, 1, bounds.Height + 2), Color.Goldenrod);
            // The name is drawn only once the box is still, either fully open or fully shut.
            if (!isAnimating)  // if not animating, draw score
            {
                // Centers the text inside the box; the extra 2 nudges it down by one pixel.
                spriteBatch.DrawString(font, name,
                    new Vector2(bounds.Left + ((bounds.Width - nameSize.X) * .5f),
                        bounds.Top + ((bounds.Height - nameSize.Y + 2) * .5f)), Color.White);
            }
            spriteBatch.End();
        }
                
        
        /// <summary>
        /// Updates the correct boxPosition x and y from the world
        /// space 3d model coordinates of the dwarf sprite
        /// </summary>
        /// <param name="curProj">projection matrix to project 3d coordinate to 2d pixel coordinate</param>
        /// <param name="curView">view matrix to project 3d coordinate to 2d pixel coordinate</param>
        /// <param name="gd">graphics device to project 3d coordinate to 2d pixel coordinate</param>
        public void SetInitialBounds(
            Matrix curProj, 
            Matrix curView, 
            GraphicsDevice gd)
        {
            // Projects a point offset by 1 in X and Z at height 0.3 above the dwarf into screen
            // pixels.
            Vector3 pos = gd.Viewport.Project(
                Vector3.Zero,
                curProj,
                curView,
                Matrix.CreateTranslation(new Vector3(dwarfPos.X + 1, 0.3f, dwarfPos.Z + 1)));
            boxPosition.X = pos.X;
            boxPosition.Y = pos.Y;

            bounds = new Rectangle(  // start size at 0 for when it expands
                (int)boxPosition.X,
                (int)boxPosition.Y,
                0,
                0);

            // Final size is the text plus 4 pixels on each side and 2 pixels above and below,
            // centered on boxPosition.
            maxBounds = new Rectangle(  // slightly larger than the score text, final bounds after expanding
                (int)boxPosition.X - (int)(nameSize.X * .5f) - 4,
                (int)boxPosition.Y - (int)(nameSize.Y * .5f) - 2,
                (int)nameSize.X + 8,
                (int)nameSize.Y + 4);
        }


        /// <summary>
        /// Called by Update function, updates boxPosition from dwarf move and calculate new bounds
        /// </summary>
        /// <param name="curProj">projection matrix</param>
        /// <param name="curView">view matrix</param>
        /// <param name="gd">graphics device</param>
        private void UpdateBoxPosition(Matrix curProj, Matrix curView, GraphicsDevice gd)
        {
            // Uses a Z offset of 3, not the 1 used in SetInitialBounds, so the box sits at a
            // different point than the initial bounds.
            Vector3 pos = gd.Viewport.Project(
                Vector3.Zero,
                curProj,
                curView,
                Matrix.CreateTranslation(new Vector3(dwarfPos.X + 1, 0.3f, dwarfPos.Z + 3)));
            boxPosition.X = pos.X;
            boxPosition.Y = pos.Y;

            // Keeps the box centered on the projected point as the width and height change.
            bounds.X = (int)boxPosition.X - (int)(0.5f * curWidth);
            bounds.Y = (int)boxPosition.Y - (int)(0.5f * curHeight);
            // These fixed offsets replace the text-based offsets set in SetInitialBounds.
            maxBounds.X = (int)(boxPosition.X - 50);
            maxBounds.Y = (int)(boxPosition.Y - 10);
        }


        /// <summary>
        /// Updates animation bounds for opening and closing the box
        /// </summary>
        /// <param name="gameTime">tracks total running time of game</param>
        private void UpdateBounds(GameTime gameTime)
        {
            // Advances at most one step per FRAMEDELAY milliseconds, so the speed does not depend
            // on frame rate.
            if (gameTime.TotalGameTime.TotalMilliseconds - previousGT >= FRAMEDELAY)
            {
                if (!isShrinking)
                {
                    if (bounds.X <= maxBounds.X)
                        bounds.X = maxBounds.X;
                    else bounds.X -= animationAmmountX;

                    if (bounds.Y >= maxBounds.Y + maxBounds.Height)
                        bounds.Y = maxBounds.Y;
                    else bounds.Y += animationAmmountY;

                    // Reaching full width ends the opening; the next animation run will shrink the
                    // box.
                    if (bounds.Width >= maxBounds.Width)
                    {
                        curWidth = maxBounds.Width;
                        isShrinking = true;
                        isAnimating = false;
                    }
                    else curWidth += animationAmmountX;

                    if (bounds.Height >= maxBounds.Height)
                        curHeight = maxBounds.Height;
                    else curHeight += animationAmmountY;
                }
                else  // shrink opposite of above beginning when UpdateBounds is called
                {
                    // Shrinking reverses each step of the growth and clamps back to the projected
                    // point.
                    if (bounds.X >= boxPosition.X)
                        bounds.X = (int)boxPosition.X;
                    else bounds.X += animationAmmountX;

                    if (bounds.Y <= boxPosition.Y - maxBounds.Height)
                        bounds.Y = (int)boxPosition.Y;
                    else bounds.Y -= animationAmmountY;

                    // Zero width ends the shrink and flags the tag so its owner can remove it.
                    if (bounds.Width <= 0)
                    {
                        curWidth = 0;
                        destroyMe = true;
                        isAnimating = false;
                    }
                    else curWidth -= animationAmmountX;

                    if (bounds.Height <= 0)
                        curHeight = 0;
                    else curHeight -= animationAmmountY;
                }
                // Width and height are applied only on a frame step, after both branches have
                // clamped them.
                bounds.Height = curHeight;
                bounds.Width = curWidth;
            }
            // Stores the milliseconds component (0 to 999), while the check above uses total
            // milliseconds.
            previousGT = gameTime.TotalGameTime.Milliseconds;
        }


        /// <summary>
        /// Sets the box background from the owner's color; unknown colors fall back to white.
        /// </summary>
        private void SetBgColor(PlayerColor playerColor)
        {
            switch (playerColor)
            {
                case PlayerColor.RED:
                    bgColor = Color.Firebrick;
                    break;
                case PlayerColor.BLUE:
                    bgColor = Color.Navy;
                    break;
                case PlayerColor.GREEN:
                    bgColor = Color.LawnGreen;
                    break;
                case PlayerColor.YELLOW:
                    bgColor = Color.Goldenrod;
                    break;
                default:
                    bgColor = Color.White;
                    break;
            }                  
            // Alpha 192 of 255 makes the background about 75 percent opaque.
            bgColor.A = 192;
        }


        /// <summary>
        /// Returns or assigns the current name
        /// </summary>
        public string Name
        {
            set { name = value; }
            get { return name; }
        }


        /// <summary>
        /// Returns or assigns the animation flag
        /// </summary>
        public bool IsAnimating
        {
            set { isAnimating = value; }
            get { return isAnimating; }
        }


        /// <summary>
        /// Returns or assigns the shrink flag
        /// </summary>
        public bool IsShrinking
        {
            set { isShrinking = value; }
            get { return isShrinking; }
        }


        /// <summary>
        /// Returns or assigns the destroy flah
        /// </summary>
        public bool DestroyMe
        {
            get { return destroyMe; }
            set { destroyMe = value; }
        }
        
        
        /// <summary>
        /// Returns or assigns the internal dwarfIndex
        /// </summary>
        public int DwarfIndex
        {
            set { dwarfIndex = value; }
            get { return dwarfIndex; }
        }


        /// <summary>
        /// Returns or assigns the position of the dwarf using this nametag
        /// </summary>
        public Vector3 DwarfPos
        {
            // The stored position is shifted 55 units in Z, so the getter never returns the value
            // that was set.
            set
            {
                dwarfPos = value;
                dwarfPos.Z += 55;
            }
            get { return dwarfPos; }
        }
    }
}
