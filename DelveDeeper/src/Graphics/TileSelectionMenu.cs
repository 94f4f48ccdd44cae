/*
 * Drives a side panel that slides in from the right screen edge and lets the player pick a depth,
 * then a tile type from a three-slot list for that depth. The caller runs Init, then Load, then
 * alternates Update and Draw. Update steps the slide on a fixed game-time delay, lays out the
 * panel and slot rectangles from the panel's current X, places the highlight cursor and pulses its
 * colour; Draw only reads that shared state. Selection and cancel calls record their choice and
 * set the slide flags, and Update carries the slide out, switching from depth mode to tile mode
 * once the depth panel is fully hidden. The tile order for each depth is written out separately in
 * Draw, NextTile, PreviousTile and SelectTile, so a change to one sequence has to be made in all
 * four.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using DelveDeeper.Utilities;

namespace DelveDeeper.Graphics
{
    public class TileSelectionMenu
    {
        /// <summary>
        /// Minimum gap, in the units of the gt value passed to Update, between two slide steps; the
        /// highlight pulse is not gated by it and advances on every Update call.
        /// </summary>
        private const float frameDelay = 10;

        #region Constants

        /// <summary>
        /// Half-transparent reddish tint for depth icons deeper than the depth passed to Draw; with
        /// the NonPremultiplied blend used in Draw, the alpha of 128 lets roughly half of the panel
        /// show through.
        /// </summary>
        private static Color unusableColor = new Color(128,64,64,128);
        /// <summary>
        /// Fraction of the screen width moved per slide step, truncated to whole pixels in the
        /// constructor: for a 1280-wide screen, 1280 × 0.02 = 25.6 becomes 25.
        /// </summary>
        private const float ANIMATION_COEFF = 0.02f;

        #endregion

        #region Fields
        /// <summary>
        /// Resting top-left corner of the depth panel; its Y is the top used for every depth-mode
        /// layout.
        /// </summary>
        private Vector2 destinationDepth;
        /// <summary>
        /// Resting top-left corner of the tile panel, 25 pixels higher than the depth panel, so
        /// both panels share a vertical centre: 301 / 2 ≈ 150 and 351 / 2 ≈ 175.
        /// </summary>
        private Vector2 destinationTile;

        /// <summary>
        /// Only X is read for layout, and it is used as the panel's left edge, not a centre; it
        /// runs from screenWidth or screenWidth + 216 (off-screen) down to the destination X (fully
        /// shown).
        /// </summary>
        private Vector2 curCenter;

        /// <summary>
        /// Pixels moved per slide step, fixed at construction from the screen width.
        /// </summary>
        private int animationAmmount;

        /// <summary>
        /// Index of the highlighted slot, 0 to 2, into depths in depth mode or tiles in tile mode;
        /// in tile mode the current tile sits in the middle slot, 1.
        /// </summary>
        private int cursorLoc;
        /// <summary>
        /// Screen width captured at construction; screenWidth + 216 is the fully hidden X, one
        /// panel width past the right edge.
        /// </summary>
        private int screenWidth;

        /// <summary>
        /// Panel rectangle on screen: 216 wide, 301 tall in depth mode and 351 tall in tile mode;
        /// recomputed only during slide steps.
        /// </summary>
        private Rectangle bounds;
        /// <summary>
        /// Rectangle the pulsing highlight is drawn into; copied from the slot under cursorLoc
        /// whenever no slide is running.
        /// </summary>
        private Rectangle cursor;
        /// <summary>
        /// Three depth icon slots, top to bottom for DIRT, STONE and DEEP.
        /// </summary>
        private Rectangle[] depths;
        /// <summary>
        /// Three tile slots holding the previous, current and next tile in the selected depth's
        /// sequence.
        /// </summary>
        private Rectangle[] tiles;
        /// <summary>
        /// Arrow slot 0 at the panel top, drawn when a previous tile exists; slot 1 at the bottom,
        /// drawn when a next tile exists.
        /// </summary>
        private Rectangle[] arrows;
        private Rectangle[] words;

        /// <summary>
        /// Static, so one Load call sets these for every instance, and Draw needs Load to have run
        /// first.
        /// </summary>
        private static Texture2D tileSelectTexture;
        private static Texture2D hexHilight;
        private static SpriteFont font;

        /// <summary>
        /// gt value at the last slide step; a new step runs only after at least frameDelay has
        /// passed since it.
        /// </summary>
        private double previousGT;

        /// <summary>
        /// True while the panel shows the depth choices, false while it shows the tile list; Update
        /// flips it at the end of each slide-out.
        /// </summary>
        private bool isDepthMode;
        /// <summary>
        /// Slide-in flag: while set, timed Update steps move the panel left, and SelectDepth,
        /// SelectTile and CancelToDepthSelect refuse to act.
        /// </summary>
        private bool isAnimatingOn;
        /// <summary>
        /// Slide-out flag: timed Update steps move the panel right until it is hidden, then the
        /// mode changes.
        /// </summary>
        private bool isAnimatingOff;
        /// <summary>
        /// Direction flags for the highlight pulse, one per channel: false means red and blue fall
        /// while green rises, true the reverse; each flips when its channel hits 0 or 255.
        /// </summary>
        private bool pulseRed;
        private bool pulseGreen;
        private bool pulseBlue;

        /// <summary>
        /// Highlight tint; starts white, then each channel bounces between 0 and 255 at its own
        /// step (red 10, green 5, blue 7), so the colour keeps cycling.
        /// </summary>
        private Color hilightColor;

        /// <summary>
        /// Depth chosen by SelectDepth; it picks the tile sequence and the background column used
        /// in tile mode, and holds the default Depth value until the first SelectDepth.
        /// </summary>
        private Depth selectedDepth;
        /// <summary>
        /// Tile shown in the middle slot; set to STRAIGHT when the tile panel starts sliding in,
        /// then moved by NextTile and PreviousTile.
        /// </summary>
        private TilesetType selectedTile;
        /// <summary>
        /// Set by the caller before SelectTile: 0 picks the middle tile, -1 the one before it, any
        /// other value the one after; Reset clears it to 0.
        /// </summary>
        public int selectedTileModifyer;

        #endregion

        #region Properties
        /// <summary>
        /// Setting X directly moves the panel, but the slot rectangles only follow on the next
        /// timed slide step.
        /// </summary>
        public Vector2 CurCenter
        {
            get { return curCenter; }
            set { curCenter = value; }
        }
        public bool IsAnimatingOn
        {
            get { return isAnimatingOn; }
            set { isAnimatingOn = value; }
        }
        public bool IsAnimatingOff
        {
            get { return isAnimatingOff; }
            set { isAnimatingOff = value; }
        }
        /// <summary>
        /// Setting this from outside changes which layout and slot array Update and Draw use,
        /// without running a slide.
        /// </summary>
        public bool IsDepthMode
        {
            get { return isDepthMode; }
            set { isDepthMode = value; }
        }
        /// <summary>
        /// Not range-checked; Update indexes depths or tiles with it, so a value outside 0 to 2
        /// throws there.
        /// </summary>
        public int CursorLoc
        {
            get { return cursorLoc; }
            set { cursorLoc = value; }
        }
        /// <summary>
        /// Read-only; only SelectDepth changes it.
        /// </summary>
        public Depth SelectedDepth
        {
            get { return selectedDepth; }
        }
        public TilesetType SelectedTile
        {
            // Tile in the middle slot; SelectTile may return one of its neighbours instead.
            get { return selectedTile; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Worked example for 1280×720: destinationDepth = (1064, 210), destinationTile = (1064,
        /// 185), the panel starts at X 1280 (just off the right edge) and moves 25 pixels per step.
        /// A slide-in takes nine steps: after eight, 1280 − 200 = 1080 is still right of 1064, and
        /// the ninth reaches 1055, which is clamped to 1064. Init must still be called before
        /// Update.
        /// </summary>
        public TileSelectionMenu(Vector2 screenSize)
        {
            destinationDepth = new Vector2(screenSize.X - 216, (screenSize.Y / 2) - 150);
            destinationTile = new Vector2(screenSize.X - 216, (screenSize.Y / 2) - 175);

            // Starts at the right screen edge at the depth panel's height, the same position Reset
            // uses.
            curCenter = new Vector2(screenSize.X, destinationDepth.Y);

            screenWidth = (int)screenSize.X;

            animationAmmount = (int)(screenWidth * ANIMATION_COEFF);

            previousGT = 0;

            // White is the starting point of the highlight pulse in Update.
            hilightColor = Color.White;

            // The slide flags stay false here, so nothing moves until Reset or the IsAnimatingOn
            // setter starts a slide.
            isDepthMode = true;
        }
        #endregion

        #region Init & Load
        /// <summary>
        /// Allocates the slot arrays; must run before Update, Draw, Reset or the bound getters,
        /// which all index them. Each rectangle stays empty until the first slide step lays it out.
        /// </summary>
        public void Init()
        {
            depths = new Rectangle[3];
            tiles = new Rectangle[3];
            arrows = new Rectangle[2];
            words = new Rectangle[3];
        }
        /// <summary>
        /// Loads the panel sheet, the hex highlight and the label font into the static fields;
        /// asset names are relative to the ContentManager's root directory.
        /// </summary>
        public void Load(ContentManager content)
        {
            tileSelectTexture = content.Load<Texture2D>("Statboxes\\tileselect");
            hexHilight = content.Load<Texture2D>("Statboxes\\whiteHexHilight");
            font = content.Load<SpriteFont>("Fonts\\cookies18pt");
        }
        #endregion

        #region Update & Draw
        /// <summary>
        /// Runs once per frame: first at most one timed slide step for the current mode, then the
        /// cursor placement, then one step of the highlight pulse.
        /// </summary>
        public void Update(Depth depth, double gt, InputHandler inputHandler)
        {
            #region Animations
            // Each mode runs a slide step only once frameDelay has passed since previousGT. The
            // last else of each branch re-enables the handler's input whenever no step runs, which
            // includes frames between two steps of a pending slide, because the timing check is
            // part of the first two conditions.
            if (isDepthMode)
            {
                // Slide-in step: move left by animationAmmount, and on the step that reaches or
                // passes the resting X, clamp to it and end the slide.
                if (isAnimatingOn && gt - previousGT >= frameDelay)
                {
                    curCenter.X -= animationAmmount;

                    if (curCenter.X <= destinationDepth.X)
                    {
                        curCenter.X = destinationDepth.X;
                        isAnimatingOn = false;
                    }

                    // Depth layout from the panel's top-left (L, T): depths[0] at (L+15, T+15);
                    // depths[1] at (L+60, T+98), since 15 + 90 − 45 = 60 and 15 + 103 − 20 = 98;
                    // depths[2] at (L+15, T+181). Each 90×103 hex overlaps the one above by 20
                    // pixels, and the bottom hex ends at T+284, inside the 301-pixel panel.
                    bounds = new Rectangle((int)curCenter.X, (int)destinationDepth.Y, 216, 301);
                    depths[0] = new Rectangle(bounds.Left + 15, bounds.Top + 15, 90, 103);
                    depths[1] = new Rectangle(depths[0].Right - 45, depths[0].Bottom - 20, 90, 103);
                    depths[2] = new Rectangle(bounds.Left + 15, depths[1].Bottom - 20, 90, 103);
                    // Recorded only when a step runs, so the next step waits a full frameDelay
                    // from here.
                    previousGT = gt;
                }
                else if (isAnimatingOff && gt - previousGT >= frameDelay)
                {
                    // Slide-out step; for a 1280-wide screen the panel goes from 1064 to the
                    // hidden X 1496 in 18 steps of 25, the 18th reaching 1514 and being clamped.
                    curCenter.X += animationAmmount;

                    // Once hidden, the depth panel hands over to tile mode: the slide-in flag is
                    // raised again, the cursor goes to the middle slot and the list starts at
                    // STRAIGHT, the first tile of every depth's sequence. This final step still
                    // lays out the depth shape; the tile layout is built on the next timed step.
                    if (curCenter.X >= screenWidth + 216)
                    {
                        curCenter.X = screenWidth + 216;
                        isAnimatingOff = false;
                        isAnimatingOn = true;
                        isDepthMode = false;
                        cursorLoc = 1;
                        selectedTile = TilesetType.STRAIGHT;
                    }

                    bounds = new Rectangle((int)curCenter.X, (int)destinationDepth.Y, 216, 301);
                    depths[0] = new Rectangle(bounds.Left + 15, bounds.Top + 15, 90, 103);
                    depths[1] = new Rectangle(depths[0].Right - 45, depths[0].Bottom - 20, 90, 103);
                    depths[2] = new Rectangle(bounds.Left + 15, depths[1].Bottom - 20, 90, 103);
                    previousGT = gt;
                }
                else if (!inputHandler.AllowInput)
                    inputHandler.AllowInput = true;
            }
            else
            {
                // Tile-mode slide-in: same stepping as in depth mode, but toward destinationTile.
                if (isAnimatingOn && gt - previousGT >= frameDelay)
                {
                    curCenter.X -= animationAmmount;

                    if (curCenter.X <= destinationTile.X)
                    {
                        curCenter.X = destinationTile.X;
                        isAnimatingOn = false;
                    }

                    // Tile layout from (L, T): tiles[0] at (L+15, T+40), tiles[1] at (L+60,
                    // T+123), tiles[2] at (L+15, T+206), ending at T+309. arrows[0] sits at (L+88,
                    // T+5) and arrows[1] at (L+88, T+286), because the panel bottom is T+351 and
                    // 351 − 65 = 286.
                    bounds = new Rectangle((int)curCenter.X, (int)destinationTile.Y, 216, 351);
                    tiles[0] = new Rectangle(bounds.Left + 15, bounds.Top + 40, 90, 103);
                    tiles[1] = new Rectangle(tiles[0].Right - 45, tiles[0].Bottom - 20, 90, 103);
                    tiles[2] = new Rectangle(bounds.Left + 15, tiles[1].Bottom - 20, 90, 103);
                    arrows[0] = new Rectangle(bounds.Left + 88, bounds.Top + 5, 60, 60);
                    arrows[1] = new Rectangle(bounds.Left + 88, bounds.Bottom - 65, 60, 60);
                    previousGT = gt;
                }
                else if (isAnimatingOff && gt - previousGT >= frameDelay)
                {
                    curCenter.X += animationAmmount;

                    // Once hidden, only the mode flips back to depth: no slide-in starts here, so
                    // the panel stays hidden until Reset or a caller raises IsAnimatingOn.
                    if (curCenter.X >= screenWidth + 216)
                    {
                        curCenter.X = screenWidth + 216;
                        isAnimatingOff = false;
                        isDepthMode = true;
                    }

                    bounds = new Rectangle((int)curCenter.X, (int)destinationTile.Y, 216, 351);
                    tiles[0] = new Rectangle(bounds.Left + 15, bounds.Top + 40, 90, 103);
                    tiles[1] = new Rectangle(tiles[0].Right - 45, tiles[0].Bottom - 20, 90, 103);
                    tiles[2] = new Rectangle(bounds.Left + 15, tiles[1].Bottom - 20, 90, 103);
                    arrows[0] = new Rectangle(bounds.Left + 88, bounds.Top + 5, 60, 60);
                    arrows[1] = new Rectangle(bounds.Left + 88, bounds.Bottom - 65, 60, 60);
                    previousGT = gt;
                }
                else if (!inputHandler.AllowInput)
                    inputHandler.AllowInput = true;
            }
            #endregion

            // The cursor follows cursorLoc only while the panel is still, so the highlight
            // rectangle is not moved during a slide; cursorLoc must be 0 to 2 here or the array
            // index throws.
            if (!isAnimatingOff && !isAnimatingOn)
            {
                if (isDepthMode)
                    cursor = depths[cursorLoc];
                else
                    cursor = tiles[cursorLoc];
            }

            #region Hilight MIXER
            // Red falls by 10 per call from 255 until it would drop below 0, then is clamped to 0
            // and starts rising; from white that takes 26 calls (245, 235, …, 5, then −5 clamped
            // to 0).
            int red;
            if (!pulseRed)
            {
                red = hilightColor.R - 10;
                if (red < 0)
                {
                    red = 0;
                    pulseRed = true;
                }
            }
            else
            {
                red = hilightColor.R + 10;
                if (red > 255)
                {
                    red = 255;
                    pulseRed = false;
                }
            }

            // Green starts out rising, so the first call from white computes 260, clamps it to 255
            // and turns green downward at once; after that it moves by 5 per call.
            int green;
            if (!pulseGreen)
            {
                green = hilightColor.G + 5;
                if (green > 255)
                {
                    green = 255;
                    pulseGreen = true;
                }
            }
            else
            {
                green = hilightColor.G - 5;
                if (green < 0)
                {
                    green = 0;
                    pulseGreen = false;
                }
            }

            // Blue moves by 7 per call, starting downward; 255 is not a multiple of 7, so the
            // clamp handles each turn: 255 − 36 × 7 = 3, and the next call clamps −4 to 0.
            int blue;
            if (!pulseBlue)
            {
                blue = hilightColor.B - 7;
                if (blue < 0)
                {
                    blue = 0;
                    pulseBlue = true;
                }
            }
            else
            {
                blue = hilightColor.B + 7;
                if (blue > 255)
                {
                    blue = 255;
                    pulseBlue = false;
                }
            }
            #endregion

            // The clamps above keep each int within 0 to 255, so these byte casts never wrap.
            hilightColor.R = (byte)red;
            hilightColor.G = (byte)green;
            hilightColor.B = (byte)blue;
        }

        /// <summary>
        /// Draws the panel in its own Begin/End pair, so it must not be called while spriteBatch
        /// already has a batch open. depth decides how many depth icons are drawn as usable. Each
        /// tile sheet is drawn from its top-left 350×402 region, and sheet_background holds one
        /// 350-wide column per depth.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Depth depth, Texture2D sheet_background, Texture2D sheet_straight, Texture2D sheet_crook, Texture2D sheet_jog, Texture2D sheet_joint_right, Texture2D sheet_joint_left, Texture2D sheet_split, Texture2D sheet_manifold, Texture2D sheet_fork, Texture2D sheet_cross, Texture2D arrowTexture)
        {
            // NonPremultiplied blending treats the alpha of unusableColor and of the textures as
            // plain transparency.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            #region Main Section

            // The panel sheet's 216×301 region at its origin is scaled into bounds, so in tile
            // mode, where bounds is 351 tall, it is stretched vertically.
            spriteBatch.Draw(tileSelectTexture, bounds, new Rectangle(0, 0, 216, 301), Color.White);

            // Exact float equality works because Update clamps to exactly screenWidth + 216 when a
            // slide-out ends; a hidden panel skips its contents and the highlight, though the
            // panel itself was already drawn above.
            if (curCenter.X == screenWidth + 216)
            {
                spriteBatch.End();
                return;
            }

            #region Depth Mode

            if (isDepthMode)
            {
                // Icons come from the column at x 432 of the panel sheet, one 180×206 cell per
                // depth at y 0, 206 and 412, drawn at half size into the 90×103 slots. Depths
                // deeper than the one passed in are tinted unusableColor: DIRT leaves one icon
                // plain, STONE two and DEEP all three.
                switch (depth)
                {
                    case Depth.DIRT:
                        spriteBatch.Draw(tileSelectTexture, depths[0], new Rectangle(432, 0, 180, 206), Color.White);
                        spriteBatch.Draw(tileSelectTexture, depths[1], new Rectangle(432, 206, 180, 206), unusableColor);
                        spriteBatch.Draw(tileSelectTexture, depths[2], new Rectangle(432, 412, 180, 206), unusableColor);
                        break;
                    case Depth.STONE:
                        spriteBatch.Draw(tileSelectTexture, depths[0], new Rectangle(432, 0, 180, 206), Color.White);
                        spriteBatch.Draw(tileSelectTexture, depths[1], new Rectangle(432, 206, 180, 206), Color.White);
                        spriteBatch.Draw(tileSelectTexture, depths[2], new Rectangle(432, 412, 180, 206), unusableColor);
                        break;
                    case Depth.DEEP:
                        spriteBatch.Draw(tileSelectTexture, depths[0], new Rectangle(432, 0, 180, 206), Color.White);
                        spriteBatch.Draw(tileSelectTexture, depths[1], new Rectangle(432, 206, 180, 206), Color.White);
                        spriteBatch.Draw(tileSelectTexture, depths[2], new Rectangle(432, 412, 180, 206), Color.White);
                        break;
                }
                // Labels are drawn after the icons so they land on top in this Deferred batch.
                DrawText(spriteBatch, depth);
            }
            #endregion

            #region Tile Mode
            else
            {
                // Each case draws the previous tile in tiles[0], the current one in tiles[1] and
                // the next in tiles[2], each over its depth's background cell, plus arrow 0 when a
                // previous tile exists and arrow 1 when a next one does. At STRAIGHT, the first
                // tile, tiles[0] and arrow 0 are left out; at the last tile, tiles[2] and arrow 1
                // are.
                switch (selectedDepth)
                {
                    case Depth.DIRT:
                        // DIRT sequence: STRAIGHT, JOINT_RIGHT, JOINT_LEFT, SPLIT, MANIFOLD, FORK,
                        // CROSS, drawn over the background cell at x 0 of sheet_background.
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                // Backgrounds are drawn before the tile art because Deferred mode
                                // draws in call order, which puts the art on top.
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                // Arrows are tinted SandyBrown; arrow 1 uses the cell at x 240 of
                                // arrowTexture and arrow 0 the cell at x 0.
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOINT_RIGHT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown); 
                                break;
                            case TilesetType.JOINT_LEFT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.SPLIT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.MANIFOLD:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.FORK:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_cross, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            // Last DIRT tile: no next slot and no arrow 1.
                            case TilesetType.CROSS:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_cross, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                break;
                        }
                        break;
                    // STONE sequence: STRAIGHT, CROOK, JOG, JOINT_RIGHT, JOINT_LEFT, SPLIT,
                    // MANIFOLD, FORK, CROSS, drawn over the background cell at x 350.
                    case Depth.STONE:
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.CROOK:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOG:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOINT_RIGHT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOINT_LEFT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.SPLIT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.MANIFOLD:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_split, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.FORK:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_manifold, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_cross, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.CROSS:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(350, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_fork, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_cross, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                break;
                        }
                        break;
                    // DEEP has the shortest sequence: STRAIGHT, CROOK, JOG, JOINT_RIGHT,
                    // JOINT_LEFT, drawn over the background cell at x 700.
                    case Depth.DEEP:
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.CROOK:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_straight, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOG:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_crook, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            case TilesetType.JOINT_RIGHT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[2], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_jog, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[2], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                spriteBatch.Draw(arrowTexture, arrows[1], new Rectangle(240, 0, 120, 120), Color.SandyBrown);
                                break;
                            // Last DEEP tile, so only the previous and current slots and arrow 0
                            // are drawn.
                            case TilesetType.JOINT_LEFT:
                                spriteBatch.Draw(sheet_background, tiles[0], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_background, tiles[1], new Rectangle(700, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_right, tiles[0], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(sheet_joint_left, tiles[1], new Rectangle(0, 0, 350, 402), Color.White);
                                spriteBatch.Draw(arrowTexture, arrows[0], new Rectangle(0, 0, 120, 120), Color.SandyBrown);
                                break;
                        }
                        break;
                }
            }
            #endregion

                #endregion

            #region Hilight
            // Same still-panel condition that Update uses before moving the cursor, so the
            // highlight is drawn only at a settled slot.
            if (!isAnimatingOff && !isAnimatingOn)
                spriteBatch.Draw(hexHilight, cursor, hilightColor);
            #endregion

            spriteBatch.End();
        }
        #endregion

        #region Tile Navigation
        /// <summary>
        /// Moves the cursor down among the depths unlocked by depth and wraps to the top: DIRT
        /// allows only slot 0, so nothing moves; STONE toggles between 0 and 1; DEEP cycles 0, 1,
        /// 2, 0.
        /// </summary>
        public void NextDepth(Depth depth)
        {
            switch (depth)
            {
                case Depth.DIRT:
                    break;
                case Depth.STONE:
                    if (cursorLoc == 1)
                        cursorLoc = 0;
                    else
                        cursorLoc++;
                    break;
                case Depth.DEEP:
                    if (cursorLoc == 2)
                        cursorLoc = 0;
                    else
                        cursorLoc++;
                    break;
            }
        }
        /// <summary>
        /// Mirror of NextDepth: moves up and wraps from slot 0 to the last unlocked slot, 1 for
        /// STONE and 2 for DEEP.
        /// </summary>
        public void PreviousDepth(Depth depth)
        {
            switch (depth)
            {
                case Depth.DIRT:
                    break;
                case Depth.STONE:
                    if (cursorLoc == 0)
                        cursorLoc = 1;
                    else
                        cursorLoc--;
                    break;
                case Depth.DEEP:
                    if (cursorLoc == 0)
                        cursorLoc = 2;
                    else
                        cursorLoc--;
                    break;
            }
        }

        /// <summary>
        /// Advances selectedTile one place along selectedDepth's sequence and stops at the last
        /// tile rather than wrapping; a tile not in that depth's sequence is left unchanged. The
        /// break inside each if leaves the switch, which keeps the chained ifs from advancing
        /// several places in one call, such as STRAIGHT running straight through to CROSS.
        /// </summary>
        public void NextTile()
        {
            switch (selectedDepth)
            {
                case Depth.DIRT:
                    if (selectedTile == TilesetType.STRAIGHT)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.JOINT_LEFT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_LEFT)
                    {
                        selectedTile = TilesetType.SPLIT;
                        break;
                    }
                    if (selectedTile == TilesetType.SPLIT)
                    {
                        selectedTile = TilesetType.MANIFOLD;
                        break;
                    }
                    if (selectedTile == TilesetType.MANIFOLD)
                    {
                        selectedTile = TilesetType.FORK;
                        break;
                    }
                    if (selectedTile == TilesetType.FORK)
                    {
                        selectedTile = TilesetType.CROSS;
                        break;
                    }
                    break;
                case Depth.STONE:
                    if (selectedTile == TilesetType.STRAIGHT)
                    {
                        selectedTile = TilesetType.CROOK;
                        break;
                    }
                    if (selectedTile == TilesetType.CROOK)
                    {
                        selectedTile = TilesetType.JOG;
                        break;
                    }
                    if (selectedTile == TilesetType.JOG)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.JOINT_LEFT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_LEFT)
                    {
                        selectedTile = TilesetType.SPLIT;
                        break;
                    }
                    if (selectedTile == TilesetType.SPLIT)
                    {
                        selectedTile = TilesetType.MANIFOLD;
                        break;
                    }
                    if (selectedTile == TilesetType.MANIFOLD)
                    {
                        selectedTile = TilesetType.FORK;
                        break;
                    }
                    if (selectedTile == TilesetType.FORK)
                    {
                        selectedTile = TilesetType.CROSS;
                        break;
                    }
                    break;
                // DEEP stops at JOINT_LEFT, so tiles from later in the other sequences are never
                // reached here.
                case Depth.DEEP:
                    if (selectedTile == TilesetType.STRAIGHT)
                    {
                        selectedTile = TilesetType.CROOK;
                        break;
                    }
                    if (selectedTile == TilesetType.CROOK)
                    {
                        selectedTile = TilesetType.JOG;
                        break;
                    }
                    if (selectedTile == TilesetType.JOG)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    // JOINT_LEFT is the last DEEP tile, so this is the final check and needs no
                    // break of its own.
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.JOINT_LEFT;
                    }
                    break;
            }
        }
        /// <summary>
        /// Moves selectedTile one place back in selectedDepth's sequence and stops at STRAIGHT; the
        /// checks run from the end of the list backwards, and each break again limits the call to
        /// one move.
        /// </summary>
        public void PreviousTile()
        {
            switch (selectedDepth)
            {
                case Depth.DIRT:
                    if (selectedTile == TilesetType.CROSS)
                    {
                        selectedTile = TilesetType.FORK;
                        break;
                    }
                    if (selectedTile == TilesetType.FORK)
                    {
                        selectedTile = TilesetType.MANIFOLD;
                        break;
                    }
                    if (selectedTile == TilesetType.MANIFOLD)
                    {
                        selectedTile = TilesetType.SPLIT;
                        break;
                    }
                    if (selectedTile == TilesetType.SPLIT)
                    {
                        selectedTile = TilesetType.JOINT_LEFT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_LEFT)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.STRAIGHT;
                        break;
                    }
                    break;
                case Depth.STONE:
                    if (selectedTile == TilesetType.CROSS)
                    {
                        selectedTile = TilesetType.FORK;
                        break;
                    }
                    if (selectedTile == TilesetType.FORK)
                    {
                        selectedTile = TilesetType.MANIFOLD;
                        break;
                    }
                    if (selectedTile == TilesetType.MANIFOLD)
                    {
                        selectedTile = TilesetType.SPLIT;
                        break;
                    }
                    if (selectedTile == TilesetType.SPLIT)
                    {
                        selectedTile = TilesetType.JOINT_LEFT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_LEFT)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.JOG;
                        break;
                    }
                    if (selectedTile == TilesetType.JOG)
                    {
                        selectedTile = TilesetType.CROOK;
                        break;
                    }
                    if (selectedTile == TilesetType.CROOK)
                    {
                        selectedTile = TilesetType.STRAIGHT;
                        break;
                    }
                    break;
                case Depth.DEEP:
                    // DEEP's backward chain starts at JOINT_LEFT, its last tile.
                    if (selectedTile == TilesetType.JOINT_LEFT)
                    {
                        selectedTile = TilesetType.JOINT_RIGHT;
                        break;
                    }
                    if (selectedTile == TilesetType.JOINT_RIGHT)
                    {
                        selectedTile = TilesetType.JOG;
                        break;
                    }
                    if (selectedTile == TilesetType.JOG)
                    {
                        selectedTile = TilesetType.CROOK;
                        break;
                    }
                    if (selectedTile == TilesetType.CROOK)
                    {
                        selectedTile = TilesetType.STRAIGHT;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the menu to the start of a selection: depth mode, cursor on the first depth, no
        /// pending modifier, and a slide-in from the right screen edge. If no depth-mode slide step
        /// has run yet, depths[0] is still empty; Update sets the cursor again once the slide ends.
        /// </summary>
        public void Reset()
        {
            isAnimatingOn = true;
            isDepthMode = true;
            // X starts at screenWidth, the right edge, not at the hidden X screenWidth + 216 that
            // a slide-out ends on, so this slide-in is 216 pixels shorter.
            curCenter = new Vector2(screenWidth, destinationDepth.Y);
            cursorLoc = 0;
            selectedTileModifyer = 0;
            cursor = depths[cursorLoc];
        }

        /// <summary>
        /// Commits the depth under the cursor and starts the slide-out that leads to tile mode.
        /// Returns the chosen slot index (0 DIRT, 1 STONE, 2 DEEP), or −1 while the panel is still
        /// sliding in.
        /// </summary>
        public int SelectDepth()
        {
            if (isAnimatingOn)
                return -1;

            // Saved before cursorLoc is moved to the middle tile slot below.
            int temp = cursorLoc;

            // A slot outside 0 to 2 leaves selectedDepth unchanged but still starts the slide-out.
            switch (cursorLoc)
            {
                case 0:
                    selectedDepth = Depth.DIRT;
                    break;
                case 1:
                    selectedDepth = Depth.STONE;
                    break;
                case 2:
                    selectedDepth = Depth.DEEP;
                    break;
            }

            isAnimatingOff = true;
            // The cursor moves to the middle tile slot ahead of tile mode; Update sets it to 1
            // again when the mode switch happens.
            cursorLoc = 1;
            return temp;
        }

        /// <summary>
        /// Returns the tile in the slot picked by selectedTileModifyer and starts the slide-out
        /// back to depth mode, or DONTUSE while the panel is still sliding in. The neighbour
        /// lookups below repeat the sequences used by NextTile and PreviousTile: with STONE and JOG
        /// selected, −1 returns CROOK and 1 returns JOINT_RIGHT.
        /// </summary>
        public TilesetType SelectTile()
        {
            // Stays DONTUSE when the requested neighbour does not exist, such as −1 at STRAIGHT or
            // a next tile at the last one; the slide-out still starts in those cases.
            TilesetType temp = TilesetType.DONTUSE;

            if (isAnimatingOn)
                return TilesetType.DONTUSE;

            // 0 picks the middle slot, which is selectedTile itself.
            if (selectedTileModifyer == 0)
            {
                isAnimatingOff = true;
                temp = selectedTile;
            }
            else if (selectedTileModifyer == -1)
            {
                // −1 picks the tile before selectedTile in the depth's sequence, the one drawn in
                // tiles[0].
                switch (selectedDepth)
                {
                    case Depth.DIRT:
                        switch (selectedTile)
                        {
                            case TilesetType.CROSS:
                                temp = TilesetType.FORK;
                                break;
                            case TilesetType.FORK:
                                temp = TilesetType.MANIFOLD;
                                break;
                            case TilesetType.MANIFOLD:
                                temp = TilesetType.SPLIT;
                                break;
                            case TilesetType.SPLIT:
                                temp = TilesetType.JOINT_LEFT;
                                break;
                            case TilesetType.JOINT_LEFT:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.STRAIGHT;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                    case Depth.STONE:
                        switch (selectedTile)
                        {
                            case TilesetType.CROSS:
                                temp = TilesetType.FORK;
                                break;
                            case TilesetType.FORK:
                                temp = TilesetType.MANIFOLD;
                                break;
                            case TilesetType.MANIFOLD:
                                temp = TilesetType.SPLIT;
                                break;
                            case TilesetType.SPLIT:
                                temp = TilesetType.JOINT_LEFT;
                                break;
                            case TilesetType.JOINT_LEFT:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.JOG;
                                break;
                            case TilesetType.JOG:
                                temp = TilesetType.CROOK;
                                break;
                            case TilesetType.CROOK:
                                temp = TilesetType.STRAIGHT;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                    case Depth.DEEP:
                        switch (selectedTile)
                        {
                            case TilesetType.JOINT_LEFT:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.JOG;
                                break;
                            case TilesetType.JOG:
                                temp = TilesetType.CROOK;
                                break;
                            case TilesetType.CROOK:
                                temp = TilesetType.STRAIGHT;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                }
            }
            else 
            {
                // Any other modifier picks the tile after selectedTile, the one drawn in tiles[2].
                switch (selectedDepth)
                {
                    case Depth.DIRT:
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.JOINT_LEFT;
                                break;
                            case TilesetType.JOINT_LEFT:
                                temp = TilesetType.SPLIT;
                                break;
                            case TilesetType.SPLIT:
                                temp = TilesetType.MANIFOLD;
                                break;
                            case TilesetType.MANIFOLD:
                                temp = TilesetType.FORK;
                                break;
                            case TilesetType.FORK:
                                temp = TilesetType.CROSS;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                    case Depth.STONE:
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                temp = TilesetType.CROOK;
                                break;
                            case TilesetType.CROOK:
                                temp = TilesetType.JOG;
                                break;
                            case TilesetType.JOG:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.JOINT_LEFT;
                                break;
                            case TilesetType.JOINT_LEFT:
                                temp = TilesetType.SPLIT;
                                break;
                            case TilesetType.SPLIT:
                                temp = TilesetType.MANIFOLD;
                                break;
                            case TilesetType.MANIFOLD:
                                temp = TilesetType.FORK;
                                break;
                            case TilesetType.FORK:
                                temp = TilesetType.CROSS;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                    case Depth.DEEP:
                        switch (selectedTile)
                        {
                            case TilesetType.STRAIGHT:
                                temp = TilesetType.CROOK;
                                break;
                            case TilesetType.CROOK:
                                temp = TilesetType.JOG;
                                break;
                            case TilesetType.JOG:
                                temp = TilesetType.JOINT_RIGHT;
                                break;
                            case TilesetType.JOINT_RIGHT:
                                temp = TilesetType.JOINT_LEFT;
                                break;
                        }
                        isAnimatingOff = true;
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Returns false without changing anything while a slide-in is running; otherwise calls
        /// Reset, which slides the depth panel in from the right edge, and returns true.
        /// </summary>
        public bool CancelToDepthSelect()
        {
            if (isAnimatingOn)
                return false;

            Reset();
            return true;
        }
        #endregion

        #region Getters/Setters

        /// <summary>
        /// Panel rectangle as last laid out by Update; it equals Rectangle.Empty before the first
        /// slide step.
        /// </summary>
        public Rectangle GetBounds()
        {
            return bounds;
        }
        /// <summary>
        /// These slot getters return the last laid-out rectangle, or Rectangle.Empty for an index
        /// at or past the array length; Init must have run first.
        /// </summary>
        public Rectangle GetDepthBounds(int index)
        {
            if (index < depths.Length)
                return depths[index];
            return Rectangle.Empty;
        }
        public Rectangle GetArrowBounds(int index)
        {
            if (index < arrows.Length)
                return arrows[index];
            return Rectangle.Empty;
        }
        public Rectangle GetTileBounds(int index)
        {
            if (index < tiles.Length)
                return tiles[index];
            return Rectangle.Empty;
        }

        #endregion

        #region Helper Methods
        /// <summary>
        /// Writes Dirt, Stone and Deep centred on the three depth icons, 2 pixels below true
        /// centre. The slot under the cursor is yellow, other unlocked depths white, and depths
        /// locked by the depth passed in red; Dirt is never red.
        /// </summary>
        private void DrawText(SpriteBatch spriteBatch, Depth depth)
        {
            // Centring example: a label measuring 40×30 in a 90×103 slot is drawn at (Left + 25,
            // Top + 2 + 36.5).
            Vector2 size = font.MeasureString("Dirt");

            if (cursorLoc != 0)
                spriteBatch.DrawString(font, "Dirt", new Vector2(depths[0].Left + (depths[0].Width - size.X) / 2, depths[0].Top + 2 + (depths[0].Height - size.Y) / 2), Color.White);
            else
                spriteBatch.DrawString(font, "Dirt", new Vector2(depths[0].Left + (depths[0].Width - size.X) / 2, depths[0].Top + 2 + (depths[0].Height - size.Y) / 2), Color.Yellow);

            size = font.MeasureString("Stone");

            // Stone is locked only when depth is DIRT, so any other value counts as unlocked here.
            if (depth == Depth.DIRT)
                spriteBatch.DrawString(font, "Stone", new Vector2(depths[1].Left + (depths[1].Width - size.X) / 2, depths[1].Top + 2 + (depths[1].Height - size.Y) / 2), Color.Red);
            else
            {
                if (cursorLoc != 1)
                    spriteBatch.DrawString(font, "Stone", new Vector2(depths[1].Left + (depths[1].Width - size.X) / 2, depths[1].Top + 2 + (depths[1].Height - size.Y) / 2), Color.White);
                else
                    spriteBatch.DrawString(font, "Stone", new Vector2(depths[1].Left + (depths[1].Width - size.X) / 2, depths[1].Top + 2 + (depths[1].Height - size.Y) / 2), Color.Yellow);
            }

            size = font.MeasureString("Deep");

            // Deep is unlocked only when depth is exactly DEEP.
            if (depth != Depth.DEEP)
                spriteBatch.DrawString(font, "Deep", new Vector2(depths[2].Left + (depths[2].Width - size.X) / 2, depths[2].Top + 2 + (depths[2].Height - size.Y) / 2), Color.Red);
            else
            {
               if (cursorLoc != 2)
                   spriteBatch.DrawString(font, "Deep", new Vector2(depths[2].Left + (depths[2].Width - size.X) / 2, depths[2].Top + 2 + (depths[2].Height - size.Y) / 2), Color.White);
               else
                   spriteBatch.DrawString(font, "Deep", new Vector2(depths[2].Left + (depths[2].Width - size.X) / 2, depths[2].Top + 2 + (depths[2].Height - size.Y) / 2), Color.Yellow);
            }
        }
        #endregion
    }
}
