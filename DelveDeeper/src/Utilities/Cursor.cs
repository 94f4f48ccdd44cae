namespace DelveDeeper.Utilities
{
    #region Using Statements
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    #endregion

    /// <summary>
    /// This is a custom implementation of a cursor that is independent of any control that it lies over
    /// </summary>
    public class Cursor
    {
        #region Enums
        /// <summary>
        /// These are the types of cursors that we can set on our cursor at any given time
        /// </summary>
        public enum CursorType
        {
            DIRECTIONAL_UPPER_RIGHT,
            DIRECTIONAL_RIGHT,
            DIRECTIONAL_LOWER_RIGHT,
            DIRECTIONAL_DOWN,
            DIRECTIONAL_LOWER_LEFT,
            DIRECTIONAL_LEFT,
            DIRECTIONAL_UPPER_LEFT,
            DIRECTIONAL_UP,
            DWARF,
            HEX,
            PICK,
            CROSS,
            DEFAULT_GOLD,
            GRABBY_HAND
        }
        #endregion

        #region Fields and Properties
        /// <summary>
        /// Source rectangle inside the shared sprite sheet; every shape is a 40x40 cell in one row,
        /// so the cell for index n starts at x = 40 * n.
        /// </summary>
        private Rectangle bounds;               // This is how we pick out which cursor will be loaded to the screen
        private Vector2 location;               // This is where the mouse cursor is currently
        /// <summary>
        /// Pixel inside the 40x40 cell that marks the point of the shape. It is subtracted from the
        /// mouse location so that pixel lands on the mouse rather than the top left corner.
        /// </summary>
        private Vector2 hotSpot;                // This is the x,y offset for drawing the cursor in the proper spot for x,y drawing calculations on the actual cursor
        /// <summary>
        /// Static, so every Cursor shares the one sheet, and a later Load call replaces it for all
        /// of them.
        /// </summary>
        private static Texture2D cursorTexture; // This is our texture where all the mouse cursors are stored
        private CursorType cursorType;          // This is what kind of cursor type is currently set and being displayed
        #endregion

        #region Constructor
        /// <summary>
        /// The cursor starts as DEFAULT_GOLD, so bounds and hotSpot are valid before any other type
        /// is chosen.
        /// </summary>
        public Cursor(Vector2 loc)
        {
            location = loc;
            SwitchCursorType(CursorType.DEFAULT_GOLD);
        }
        #endregion

        #region Methods
        /// <summary>
        /// This is the actual load method for the class
        /// </summary>
        /// <param name="dd"></param>
        public void Load(DelveDeeper dd)
        {
            // Must run before Draw, because Draw reads cursorTexture and nothing else assigns it.
            cursorTexture = dd.mouseCursorTexture;
        }

        /// <summary>
        /// This method draws our mouse cursor onto the screen
        /// </summary>
        /// <param name="sb"></param>
        public void Draw(SpriteBatch sb)
        {
            // Draw opens and closes its own SpriteBatch pass, so it must not be called inside
            // another Begin/End on the same batch.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Example: with DEFAULT_GOLD (hot spot 3,3) and the mouse at 100,50, the 40x40 cell is
            // drawn from 97,47 to 137,87.
            sb.Draw(cursorTexture, new Rectangle((int)(location.X - hotSpot.X), (int)(location.Y - hotSpot.Y), 40, 40), bounds, Color.White);
            sb.End();
        }

        /// <summary>
        /// This sets the cursor type on our cursor in order to display properly on the screen
        /// </summary>
        /// <param name="cursorType"></param>
        public void SwitchCursorType(CursorType cursorType)
        {
            this.cursorType = cursorType;

            // Cells follow the enum order, 40 pixels apart: the eight arrows take x = 0 to 280,
            // then DWARF at 320 up to GRABBY_HAND at 520. Adding a shape means adding both a sheet
            // cell and a case here.
            switch (this.cursorType)
            {
                case CursorType.DIRECTIONAL_UPPER_RIGHT:
                    bounds = new Rectangle(0, 0, 40, 40);
                    // The arrow hot spots sit off centre, toward the tip of each arrow. The
                    // symmetric shapes use 20,20, the middle of the cell, and DEFAULT_GOLD uses
                    // 3,3, near its top left.
                    hotSpot = new Vector2(25, 13);
                    break;
                case CursorType.DIRECTIONAL_RIGHT:
                    bounds = new Rectangle(40, 0, 40, 40);
                    hotSpot = new Vector2(27, 19);
                    break;
                case CursorType.DIRECTIONAL_LOWER_RIGHT:
                    bounds = new Rectangle(80, 0, 40, 40);
                    hotSpot = new Vector2(25, 26);
                    break;
                case CursorType.DIRECTIONAL_DOWN:
                    bounds = new Rectangle(120, 0, 40, 40);
                    hotSpot = new Vector2(19, 27);
                    break;
                case CursorType.DIRECTIONAL_LOWER_LEFT:
                    bounds = new Rectangle(160, 0, 40, 40);
                    hotSpot = new Vector2(15, 25);
                    break;
                case CursorType.DIRECTIONAL_LEFT:
                    bounds = new Rectangle(200, 0, 40, 40);
                    hotSpot = new Vector2(11, 19);
                    break;
                case CursorType.DIRECTIONAL_UPPER_LEFT:
                    bounds = new Rectangle(240, 0, 40, 40);
                    hotSpot = new Vector2(14, 14);
                    break;
                case CursorType.DIRECTIONAL_UP:
                    bounds = new Rectangle(280, 0, 40, 40);
                    hotSpot = new Vector2(20, 11);
                    break;
                case CursorType.DWARF:
                    bounds = new Rectangle(320, 0, 40, 40);
                    hotSpot = new Vector2(20, 20);
                    break;
                case CursorType.HEX:
                    bounds = new Rectangle(360, 0, 40, 40);
                    hotSpot = new Vector2(20, 20);
                    break;
                case CursorType.PICK:
                    bounds = new Rectangle(400, 0, 40, 40);
                    hotSpot = new Vector2(20, 20);
                    break;
                case CursorType.CROSS:
                    bounds = new Rectangle(440, 0, 40, 40);
                    hotSpot = new Vector2(20, 20);
                    break;
                case CursorType.DEFAULT_GOLD:
                    bounds = new Rectangle(480, 0, 40, 40);
                    hotSpot = new Vector2(3, 3);
                    break;
                case CursorType.GRABBY_HAND:
                    bounds = new Rectangle(520, 0, 40, 40);
                    hotSpot = new Vector2(20, 20);
                    // There is no default case, so a value outside the enum keeps the previous
                    // bounds and hotSpot while cursorType still changes.
                    break;
            }

        }//---------------------------------------------------------------------------

        /// <summary>
        /// This updates the mouse location on the cursor bar on the screen.
        /// </summary>
        /// <param name="location"></param>
        public void UpdateLocation(Vector2 location)
        {
            this.location = location;
        }

        /// <summary>
        /// This will return the actual pixel in the game screen instead of the cursor location plus the hotspot offset.
        /// </summary>
        /// <returns></returns>
        public Point GetLocation()
        {
            // Returns the pixel the hot spot lands on, which is the stored location itself.
            // With the mouse at 100,50 this gives 100,50 whatever the hot spot. The casts to int
            // truncate any fraction.
            return new Point((int)location.X, (int)location.Y);
        }

        #endregion
    }
}
