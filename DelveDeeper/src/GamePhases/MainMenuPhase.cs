/*
 * Drives the game's front end, from the intro logo to the start of a local match. After the intro,
 * Update and Draw test the same screen flags in the same order: keyboard controls, pad controls,
 * game options, audio, credits, map select, team select, then the menu bar, so one screen reads
 * input and is drawn each frame. Menu items reach menu_callback, which mainly flips those flags;
 * map select fixes selectedMap and gameLength, and team select fills teamSelections,
 * currentSelections, currentDwarfSelection and readyState for seats 0 to 3, with slot 4 of the
 * per-slot arrays serving the mouse and keyboard. Several hit rectangles are written during Draw
 * and tested by Update on the next frame. StartGame hands the result to playerData and sets
 * readyToFinish, after which Draw fades to black and sets isFinished.
 */
#region
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using static DelveDeeper.Utilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace DelveDeeper.GamePhases
{
    public class MainMenuPhase : GamePhase
    {
        /// <summary>
        /// Milliseconds a slot must wait after an accepted input before its next one is taken: each
        /// screen clears delayAnalog[i] once the time passes previousGT[i] + 250. The same value is
        /// reused as the Y of menuOffset.
        /// </summary>
        const float INPUT_DELAY = 250; 
        #region privates

        /// <summary>
        /// The intro's timings count Update calls, not milliseconds, because totalMs grows by one
        /// per active Update. The logo fades in on calls 101 to 299 and out on calls 301 to 399,
        /// and calls 300 and 400 change nothing. With deltaOpacity at 0.015 the logo reaches full
        /// opacity after 67 calls and holds at 1.0 for the rest of the fade-in window.
        /// </summary>
        private const int PRESENTS_FADE_IN_START = 100;

        /// <summary>
        /// Fade-out runs from here to CHECK_FOR_AUTO_SAVE, 99 steps, of which 67 bring the opacity
        /// from 1.0 to 0.
        /// </summary>
        private const int PRESENTS_FADE_OUT_START = 300;

        /// <summary>
        /// The intro ends on the first call where totalMs exceeds 400. A skip sets totalMs to 401,
        /// the increment then makes it 402, and the end-of-intro branch runs in that same call.
        /// </summary>
        private const int CHECK_FOR_AUTO_SAVE = 100 + PRESENTS_FADE_OUT_START;

        #region Options Screen

        /// <summary>
        /// Screen flags that Update and Draw test in a fixed order; if more than one were set, the
        /// one checked first would own both input and drawing.
        /// </summary>
        public bool showingOptions;
        public bool showingAudio;
        public bool startingGame;
        public bool showingControls;
        public bool showingKBControls;
        /// <summary>
        /// Seat count for the team screen. It comes from mapPlayers, or from a fixed 2, 3 or 4 in
        /// menu_callback. It is compared with selected to allow further picks and used by StartGame
        /// to add players until every seat is filled.
        /// </summary>
        private int numPlayers;

        #endregion

        public enum SaveState
        {
            ASK_FOR_DEVICE,
            WAITING_FOR_DEVICE,
            ASK_FOR_AUTOSAVE,
            WAITING_FOR_AUTOSAVE,
            PENDING
        }

        #region MapSelect

        /// <summary>
        /// Which map-select text button the mouse is over. Update resets it to NONE on every
        /// map-select frame before hit-testing, and Draw paints the matching label yellow.
        /// </summary>
        private enum MouseOverMode
        {
            NONE,
            ACCEPT,
            CANCEL,
            TUTORIAL
        }

        private MouseOverMode currentMouseOver;

        

        #endregion

        /// <summary>
        /// Public; in this class it is assigned only here and when the intro ends, where it becomes
        /// PENDING.
        /// </summary>
        public SaveState state = SaveState.ASK_FOR_DEVICE;

        private IAsyncResult result;

        /// <summary>
        /// Intro step counter advanced by Update. Draw also reads it to decide whether the logo is
        /// inside its visible window.
        /// </summary>
        private double totalMs;

        /// <summary>
        /// Alpha of the intro logo, later reused by Draw's closing fade to black. That fade adds to
        /// whatever the intro left, so skipping the intro during its fade-in leaves a nonzero
        /// starting value and shortens the closing fade.
        /// </summary>
        private float currentOpacity;

        public Vector2 presentsSize;

        public Vector2 productionSize;

        public bool autoSaveCreateInProgress;

        public bool checkForTrial;

        /// <summary>
        /// Parallel map tables indexed by selectedMap. mapNames, mapPlayers, suggestedLengths and
        /// mapDescriptions each hold 10 entries and must stay the same length, because selectedMap
        /// wraps using mapNames.Length. The same index also picks the map's tile in the minimap
        /// sheet drawn in Draw.
        /// </summary>
        private static string[] mapNames = 
            new string[] { "Faceoff",
                           "Dragon's Gate",
                           "The Desert Divide",
                           "Oldcastle Mountain",
                           "Hilltop",
                           "Mines of Mordia",
                           "Cave of Crittery",
                           "Halls of Ratmancy",
                           "Escape From Slime Mountain",
                           "Crater"};
        /// <summary>
        /// Seat count per map; Draw has number glyphs only for 2, 3 and 4.
        /// </summary>
        private static int[] mapPlayers = new int[] { 2, 2, 2, 3, 3, 3, 3, 4, 4, 4 };
        /// <summary>
        /// Turn count loaded into gameLength whenever the map changes. The player can then move it
        /// anywhere within 10 to 99.
        /// </summary>
        private static int[] suggestedLengths = new int[] { 15, 15, 12, 18, 20, 25, 18, 20, 18, 22 };



        /// <summary>
        /// Wrapped into lines by FigureStrings so that each line fits mapDescriptionBounds.
        /// </summary>
        private static string[] mapDescriptions = 
            new string[] { "It's a two player face-off on this small, squarish, symmetric mountain, complete with all the treasure hording goodies. Evade the slimes and goblins on the upper levels as you delve deeper into the caves. The best loot's at the bottom!",
                           "Boding with mystery, the ancient Dragon's Gate stands as the dwarven kingdom's seventh most celebrated geological oddity. Known to be home to many ancient (and grumpy) dragons, two mining entrepreneurs have taken it upon themselves to 'alleviate' the mountain's current tenants of some of their vast hordes of treasure!",
                           "The king has commissioned a dig in a divided desert mountain prophesied in aboriginal dwarf lore to contain 'oodles and caboodles of shiny baubles and boobles'. Not knowing what a 'booble' is, the king has sent you upon the task of finding out!",
                           "Once the domain of clanlord Ulthgar the Gouty, a particularly roudy wedding party tragically caused numerous cave-ins in his former domain.  Now his haunted kingdom stands ready for plunder in the name of our glorious king!  Beware the evil dwemer that now infest Ulthgar's kingdom as you delve deeper into his domain.",
                           "Gooooooooold! Grab your picks and fight the king of the mountain for the rights to his rich gold vein in the middle of a goblin colony. Or try your luck with the dragons in the dungeon's depths, either way could be a valid path to victory.",
                           "What would a dwarven adventure be without its Token (that's a joke son) ripoff? Three teams race deep into and across the dangers of the Mines of Mordia searching for loot and adventure along the way! Beware of goblins and dragons as you position yourself against your opponents to reach the opposite side's bounty first!",
                           "Who's afraid of the dark? Not these three teams of dwarves! A sinuous mass of tunnels and crags await you in the Cave of Critters.  Find your way through it's interior towards its crunchy, critter-filled center where the greatest treasure of all awaits.",
                           "Why would a dwarf want to investigate the ancient mountain of rat magics most foul? Probably because those pesky ratmancers reputedly hold their verminious ceremonies in caves and temples full of riches ready for plunder. Those lacking rat-a-tude need not apply.",
                           "Choose one of four dwarven teams and delve into this broad and flat mountain: home to all kinds of oozy, vile muck-ridden creatures. Race to the bottom first, or find yourselves beard-deep in slimes! Be sure to bring plenty of soap... and a rather large towel.",
                           "Oh no! An asteroid has struck our beautiful dwarven kingdom! Fortunately, like most asteroids striking the dwarven kingdom, this asteroid is composed mostly of mithril. Four players can choose to start either closer to the dig or from a safer vantage in a race to claim the crater's bounty before the crags fill up with dark dwarves."};
        #endregion private variables

        #region static variables and methods

        public static String[] answers = new String[] {"Yes", "No"};

        /// <summary>
        /// Measured with menuFont in Load into presentsSize and productionSize.
        /// </summary>
        public static string presents = "Example Games";
        public static string production = "The Example Crew";
        

        #endregion static variables & methods

        #region Constructors

        /// <summary>
        /// Sizes every per-slot array at five: slots 0 to 3 match gamepads One to Four, and slot 4
        /// is shared by the mouse and game.handlers[4]. All slots start with their input delay
        /// running from game.curTime, so nothing is accepted for 250 ms after construction. The
        /// last loop indexes these five-entry arrays by game.handlers.Length, so there can be at
        /// most five handlers.
        /// </summary>
        public MainMenuPhase(DelveDeeper incGame)
        {
            // Default map. Map select accepts only index 6, because both the SELECT path and the
            // Accept-click path test for it, and Draw lays a lock over every other map.
            selectedMap = 6;
            phaseId = PhaseType.MAIN_MENU;
            game = incGame;

            menutheme = Music.MenuTheme;

            // Team picked by each slot: -1 means none, 0 to 3 are team numbers, and
            // (PlayerColor)(team + 1) is that team's color. Slot 4 mirrors the team of the seat
            // the mouse is configuring.
            teamSelections = new int[5];
            for (int i = 0; i < 5; i++)
                teamSelections[i] = -1;

            currentSelections = new int[5];
            // Column that each slot's coin sits in, 0 to 4. Column 2 is the neutral middle;
            // columns 0 and 1 show teams 0 and 1 and columns 3 and 4 show teams 2 and 3, so a
            // column above 2 maps to team column - 1.
            for (int i = 0; i < 5; i++)
                currentSelections[i] = 2;

            // previousGT holds the time of each slot's last accepted input, and delayAnalog says
            // whether that slot is still inside INPUT_DELAY.
            previousGT = new double[5];
            delayAnalog = new bool[5];

            // Row highlighted in each seat's team panel: 0 to 4 pick a dwarf, 5 is the Ready
            // button, and -1 means no team has been chosen yet.
            currentDwarfSelection = new int[5];
            for (int i = 0; i < currentDwarfSelection.Length; i++)
                currentDwarfSelection[i] = -1;

            // Whether each seat has confirmed its team. StartGame needs the count over seats 0 to
            // 3 to equal playerData.NumPlayers.
            readyState = new bool[5];
            for (int i = 0; i < readyState.Length; i++)
                readyState[i] = false;

            // Full-height click strips across the team screen. Strips 0, 1, 3 and 4 pick teams 0,
            // 1, 2 and 3, and the wider middle strip 2 is never hit-tested. Together the strips
            // span x = 96 to 1184.
            teamSelectBounds[0] = new Rectangle(96, 0, 200, 720);
            teamSelectBounds[1] = new Rectangle(296, 0, 200, 720);
            teamSelectBounds[2] = new Rectangle(496, 0, 288, 720);
            teamSelectBounds[3] = new Rectangle(784, 0, 200, 720);
            teamSelectBounds[4] = new Rectangle(984, 0, 200, 720);

            // Delays start for every handler, so input that was held while the phase was created
            // is not read at once.
            for (int i = 0; i < game.handlers.Length; i++)
            {
                delayAnalog[i] = true;
                previousGT[i] = game.curTime;
            }
        }
        #endregion Constructors

        #region Methods

        public override void Init()
        {
        
        }

        /// <summary>
        /// Loads content and builds the menu bar. The six items are added in the order the bar is
        /// drawn, and CheckCursorForMenuBar sets currentElement 0 to 5 by bar position, so this
        /// order must keep matching that layout.
        /// </summary>
        public override void Load()
        {
            // Most textures go into static fields, so every instance of this class shares whatever
            // the last Load stored.
            menuFont = game.Content.Load<SpriteFont>(@"Fonts\ds48");
            blankTexture = game.Content.Load<Texture2D>(@"Fonts\blank");
            dwarfTexture = game.Content.Load<Texture2D>(@"Sprites\dwarves");
            controllerTexture = game.Content.Load<Texture2D>(@"Sprites\con_front_ortho");
            lgLogoTexture = game.Content.Load<Texture2D>(@"Backgrounds\LunarLogoCropped");
            DDLogoTexture = game.Content.Load<Texture2D>(@"Backgrounds\DelveDeeperLogo");
            menuTextGray = game.Content.Load<Texture2D>(@"Sprites\Menu_Stone");
            menuTextGold = game.Content.Load<Texture2D>(@"Sprites\Menu_Gold");
            bannerBlue = game.Content.Load<Texture2D>(@"Tilesets\incidentals\Mine_Camp_Signpost_Blue");
            selectionBg = game.Content.Load<Texture2D>(@"Backgrounds\selectionbg");
            mapWoodFrame = game.Content.Load<Texture2D>(@"Sprites\mapWoodFrame");
            miniMaps = game.Content.Load<Texture2D>(@"Sprites\minimaps");
            mapSelectHeader = game.Content.Load<Texture2D>(@"Sprites\PickYourMap");
            normalNumbers = game.Content.Load<Texture2D>(@"Sprites\normalnumbers");
            menuFontSmall = game.Content.Load<SpriteFont>(@"Fonts\ds36");
            menuFontDescriptions = game.Content.Load<SpriteFont>(@"Fonts\cookies22pt");
            CreditsStone = game.Content.Load<Texture2D>(@"Sprites\Credits_Stone");
            CreditsGold = game.Content.Load<Texture2D>(@"Sprites\Credits_Gold");

            

            presentsSize = menuFont.MeasureString(presents);
            productionSize = menuFont.MeasureString(production);


            // mainMenu and playerData are created afresh on each Load, so team picks held by an
            // earlier playerData are not kept.
            mainMenu = new Menu(menuFont, blankTexture, dwarfTexture);
            playerData = new PlayersData();

            // The last argument is the string that menu_callback compares, so renaming one means
            // changing the matching branch there.
            mainMenu.AddItem("New Game", new MenuHandler(menu_callback), "Local");
            
            mainMenu.AddItem("Game Options", new MenuHandler(menu_callback), "Options");
            mainMenu.AddItem("Controls", new MenuHandler(menu_callback), "Controls");
            mainMenu.AddItem("Sound Options", new MenuHandler(menu_callback), "Sound");
            mainMenu.AddItem("Quit", new MenuHandler(menu_callback), "Quit");
            mainMenu.AddItem("Credits", new MenuHandler(menu_callback), "Credits");

            // Centres the menu horizontally; INPUT_DELAY (250) is reused as the vertical offset.
            menuOffset = new Vector2((game.Viewport.Width - mainMenu.Bounds.Width) / 2f, INPUT_DELAY); //yset = 250

            creditsScreen = new CreditsScreen();
        }

        /// <summary>
        /// Completion callback for an asynchronous Guide message box. It only ends the call, which
        /// collects the result and discards it.
        /// </summary>
        public void UserDisposedMessageBox(IAsyncResult result)
        {

            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Completion callback for the autosave question. It ends the intro whatever the answer.
        /// Only button 0 writes a new preferences file, built from a fresh GameOptions that also
        /// replaces game.options. A dismissed box gives a null answer and writes nothing.
        /// </summary>
        public void UserSelectedAutosaveOption(IAsyncResult result)
        {
            doneWithInto = true;
            int? ans = Guide.EndShowMessageBox(result);
            if (ans.HasValue && ans.Value == 0)
            {
                // Opens the game's storage container; the file is placed in its Path and written
                // through System.IO.
                StorageContainer container = game.device.OpenContainer("Delve Deeper");
                string filename = Path.Combine(container.Path, "DelveDeeperPreferences.sav");

                // FileMode.Create makes the file or truncates an existing one, so earlier
                // preferences are overwritten.
                FileStream localFile = File.Open(filename, FileMode.Create);

                GameOptions g = new GameOptions(game);
                game.options = g;

                // XmlSerializer writes GameOptions' public read/write members and requires the
                // type to have a public parameterless constructor.
                XmlSerializer s = new XmlSerializer(typeof(GameOptions));

                s.Serialize(localFile, g);

                // The stream is closed before the container is disposed, so the write is complete
                // when the container is released.
                localFile.Close();
                container.Dispose();

                // Cleared only on the path where the file was written.
                autoSaveCreateInProgress = false;
            }
        }

        #region updateVars
        /// <summary>
        /// Instance copies of the intro thresholds, compared against totalMs in Update and Draw.
        /// </summary>
        private int presentsFadeInStart = PRESENTS_FADE_IN_START;

        private int presentsFadeOutStart = PRESENTS_FADE_OUT_START;

        private int checkForAutoSave = CHECK_FOR_AUTO_SAVE;

        /// <summary>
        /// Opacity change per intro step.
        /// </summary>
        private float deltaOpacity = .015f;

        public Color presentsColor = Color.White;

        public Color productionColor = Color.White;
        #endregion

        /// <summary>
        /// Skips the intro from outside Update. It marks the intro done, starts the theme and sets
        /// playedSound so that Draw will not start the logo sound. Unlike the intro's own ending,
        /// it leaves state and game.options as they are.
        /// </summary>
        public void AdvanceToMenu()
        {
            doneWithInto = true;
            menutheme.Play();
            startedTheme = true;
            playedSound = true;
        }

        /// <summary>
        /// Runs once per frame. The intro branch only counts steps and fades. After the intro, the
        /// first screen flag that is set takes the frame, and the menu bar runs only when none is
        /// set. readyToStart is cleared at the top, so it holds only on frames where a ready pad or
        /// StartGame recomputes it.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            readyToStart = false;
            // Update phase
            mainMenu.Update(gametime);
            // Drives the sine wobble in UpdateMapSelectCursorBounds.
            previousCursorGT = gametime.TotalGameTime.TotalMilliseconds;

            #region doneWithInto
            if (!doneWithInto)
            {
                // SELECT from any handler skips the intro. This runs before the IsActive check, so
                // a skip made while the window is inactive is kept and takes effect on the next
                // active frame.
                foreach (InputHandler h in game.handlers)
                {
                    if (h.IsCommandActive(Command.SELECT))
                    {
                        totalMs = CHECK_FOR_AUTO_SAVE + 1;
                    }
                }

                // While the window is inactive the intro counter does not advance, so the intro
                // pauses.
                if (!game.IsActive)
                    return;

                if (game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    totalMs = CHECK_FOR_AUTO_SAVE + 1;
                }

                // One step per active Update call, so the intro's real length depends on the
                // update rate: at 60 calls per second the 400 steps take about 6.7 seconds.
                totalMs += 1;

                if (totalMs > presentsFadeInStart && totalMs < presentsFadeOutStart)
                {
                    // Clamped at 1.0; the remaining calls of the window keep the logo fully
                    // opaque.
                    currentOpacity = Math.Min(currentOpacity + deltaOpacity, 1.0f);
                    return;
                }

                if (totalMs > presentsFadeOutStart && totalMs < checkForAutoSave)
                {
                    // Clamped at 0, so a logo that never reached 1.0 still ends fully transparent.
                    currentOpacity = Math.Max(currentOpacity - deltaOpacity, 0.0f);
                    return;
                }

                // End of intro: the menu theme starts. game.options is replaced with a fresh
                // GameOptions here, so the map-select tutorial toggle and the options screens
                // always have an object to work with.
                if (totalMs > checkForAutoSave)
                {
                    doneWithInto = true;
                    state = SaveState.PENDING;
                    game.options = new GameOptions(game);
                    menutheme.Play();
                    return;
                }
            }
            #endregion doneWithInto
            else
            {
                // Keyboard controls page. Any confirm input from a slot whose delay has ended
                // swaps to the pad controls page and restarts that slot's delay. A confirm input
                // is A or B on the slot's pad, Space, Enter or the left mouse button. Keyboard and
                // mouse are read in every pass of the loop, so any ready slot can take them.
                if(showingKBControls)
                {
                    for (int i = 0; i < game.handlers.Length; i++)
                    {
                        
                        if (gametime.TotalGameTime.TotalMilliseconds >= (previousGT[i] + INPUT_DELAY))
                        {
                            delayAnalog[i] = false;
                        }
                        // Slots beyond 3 keep this default state with no buttons pressed, so for
                        // slot 4 only the keyboard and mouse count.
                        GamePadState padState = new GamePadState();
                        KeyboardState keyState = Keyboard.GetState();
                        switch (i)
                        {
                            case 0:
                                padState = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                                break;

                            case 1:
                                padState = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                                break;

                            case 2:
                                padState = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                                break;

                            case 3:
                                padState = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);
                                break;

                        }
                        if (padState.Buttons.A == ButtonState.Pressed || padState.Buttons.B == ButtonState.Pressed || keyState.IsKeyDown(Keys.Space) ||
                           keyState.IsKeyDown(Keys.Enter) || game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            if (!delayAnalog[i])
                            {
                                delayAnalog[i] = true;
                                previousGT[i] = game.curTime;
                                showingControls = true;
                                showingKBControls = false;
                            }
                        }
                    }
                    // Every frame on this page returns here, so nothing below runs while it is
                    // shown.
                    return; 
                }
                else if (showingControls)
                {
                    
                    // Pad controls page. The same confirm inputs close it and return to the menu
                    // bar.
                    for (int i = 0; i < game.handlers.Length; i++)
                    {
                        if (gametime.TotalGameTime.TotalMilliseconds >= (previousGT[i] + INPUT_DELAY))
                        {
                            delayAnalog[i] = false;
                        }
                        GamePadState padState = new GamePadState();
                        KeyboardState keyState = Keyboard.GetState();
                        switch (i)
                        {
                            case 0:
                                padState = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                                break;

                            case 1:
                                padState = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                                break;

                            case 2:
                                padState = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                                break;

                            case 3:
                                padState = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);
                                break;

                        }
                        if (padState.Buttons.A == ButtonState.Pressed || padState.Buttons.B == ButtonState.Pressed || keyState.IsKeyDown(Keys.Space) ||
                           keyState.IsKeyDown(Keys.Enter) || game.mouseState.LeftButton == ButtonState.Pressed)
                        {
                            if (!delayAnalog[i])
                            {
                                delayAnalog[i] = true;
                                previousGT[i] = game.curTime;
                                showingControls = false;
                            }
                        }
                    }
                    return;
                    
                }


                #region showOptions
                // Game options screen, gated by slot 4's delay. While the delay runs, the method
                // returns before optionsMenu.Update, so the options menu gets no updates for 250
                // ms after an accepted input. A true result restarts the delay. The screen closes
                // through DoneWithMenu, which menu_callback registered as the menu's Ok and Cancel
                // callback.
                if (showingOptions)
                {
                    if (delayAnalog[4])
                    {
                        if (game.curTime >= (previousGT[4] + INPUT_DELAY))
                        {
                            delayAnalog[4] = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                    if (game.optionsMenu.Update(gametime))
                    {
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                    }
                    return;
                }
                #endregion

                #region ShowAudio
                // Audio screen, gated by the same slot 4 delay and closed the same way as the
                // options screen, through audioMenu.
                if (showingAudio)
                {
                    if (delayAnalog[4])
                    {
                        if (game.curTime >= (previousGT[4] + INPUT_DELAY))
                        {
                            delayAnalog[4] = false;
                        }
                        else
                        {
                            return;
                        }
                    }
                    if (game.audioMenu.Update(gametime))
                    {
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                    }
                    return;
                }
                #endregion

                #region ShowCredits
                // Credits. The mouse and each slot's pad state are offered to TestForClickThrough
                // once per slot, with a default pad state for slot 4. The screen then advances by
                // game.curTime. IsFinished is cleared before leaving, so the next visit starts
                // unfinished.
                if (showCredits)
                {
                    for (int j = 0; j < game.handlers.Length; j++)
                    {
                        GamePadState padState = new GamePadState();
                        switch (j)
                        {
                            case 0:
                                padState = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                                break;

                            case 1:
                                padState = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                                break;

                            case 2:
                                padState = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                                break;

                            case 3:
                                padState = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);
                                break;
                        }
                        creditsScreen.TestForClickThrough(game.curTime, game.mouseState, padState);
                    }
                    creditsScreen.Update(game.curTime);
                    if (creditsScreen.IsFinished)
                    {
                        creditsScreen.IsFinished = false;
                        showCredits = false;
                    }
                    return;
                }
                #endregion ShowCredits

                #region ShowMapSelect
                // Map select. For each slot, the stick is read from its own pad and zeroed while
                // the slot's delay runs, but handler commands are read regardless. Row 0 changes
                // the map, row 1 changes the game length, and up or down flips between the rows.
                if (isMapSelect)
                {
                    currentMouseOver = MouseOverMode.NONE;
                    for (int i = 0; i < game.handlers.Length; i++)
                    {
                        if (gametime.TotalGameTime.TotalMilliseconds >= (previousGT[i] + INPUT_DELAY))
                        {
                            delayAnalog[i] = false;
                        }

                        // All four pads are read in every pass; only the one matching i is used
                        // below.
                        GamePadState state1 = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                        GamePadState state2 = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                        GamePadState state3 = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                        GamePadState state4 = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);

                        float analogX1 = 0;
                        float analogY1 = 0;

                        switch (i)
                        {
                            case 0:
                                analogX1 = state1.ThumbSticks.Left.X;
                                analogY1 = state1.ThumbSticks.Left.Y;
                                break;
                            case 1:
                                analogX1 = state2.ThumbSticks.Left.X;
                                analogY1 = state2.ThumbSticks.Left.Y;
                                break;
                            case 2:
                                analogX1 = state3.ThumbSticks.Left.X;
                                analogY1 = state3.ThumbSticks.Left.Y;
                                break;
                            case 3:
                                analogX1 = state4.ThumbSticks.Left.X;
                                analogY1 = state4.ThumbSticks.Left.Y;
                                break;
                        }

                        if (delayAnalog[i])
                        {
                            analogX1 = 0;
                            analogY1 = 0;
                        }

                        // On the map row, Left picks the previous map, wrapping from 0 to 9, and
                        // resets gameLength to that map's suggestion. On the length row it lowers
                        // gameLength with a floor of 10 and plays a sound only when the value
                        // changed. For example, 10 becomes 9, is clamped back to 10, and no sound
                        // plays.
                        if (game.handlers[i].IsCommandActive(Command.LEFT) || analogX1 < -.5f)
                        {
                            if (mapSelectCursorLoc == 0)
                            {
                                selectedMap--;
                                if (selectedMap < 0)
                                {
                                    selectedMap = mapNames.Length - 1;
                                }
                                // Bounds and wrapped text depend on the map name and description,
                                // so both are rebuilt after every map change.
                                UpdateMapSelectBounds();
                                FigureStrings();
                                gameLength = suggestedLengths[selectedMap];
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds;
                                delayAnalog[i] = true;

                                Utilities.Sound.MenuSounds.Prev.Play();
                            }
                            else
                            {
                                gameLength--;
                                if (gameLength < 10)
                                {
                                    gameLength = 10;
                                }
                                else
                                {
                                    Utilities.Sound.MenuSounds.Prev.Play();
                                }
                                UpdateMapSelectBounds();
                                FigureStrings();
                                // Backdating by 150 ms shortens this slot's delay to 100 ms, so
                                // holding a direction on the length row repeats faster than on the
                                // map row.
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds - 150;
                                delayAnalog[i] = true;
                            }
                        }
                        else if (game.handlers[i].IsCommandActive(Command.RIGHT) || analogX1 > .5f)
                        {
                            // Mirror of Left: the next map, wrapping from 9 to 0, or a gameLength
                            // step up to a ceiling of 99.
                            if (mapSelectCursorLoc == 0)
                            {
                                selectedMap++;
                                if (selectedMap >= mapNames.Length)
                                {
                                    selectedMap = 0;
                                }
                                UpdateMapSelectBounds();
                                FigureStrings();
                                gameLength = suggestedLengths[selectedMap];
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds;
                                delayAnalog[i] = true;

                                Utilities.Sound.MenuSounds.Next.Play();
                            }
                            else
                            {
                                gameLength++;
                                if (gameLength > 99)
                                {
                                    gameLength = 99;
                                }
                                else
                                {
                                    Utilities.Sound.MenuSounds.Next.Play();
                                }
                                UpdateMapSelectBounds();
                                FigureStrings();
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds - 150;
                                delayAnalog[i] = true;
                            }
                        }
                        else if (game.handlers[i].IsCommandActive(Command.UP) || analogY1 > .5f || game.handlers[i].IsCommandActive(Command.DOWN) || analogY1 < -.5f)
                        {
                            if (mapSelectCursorLoc == 0)
                            {
                                mapSelectCursorLoc = 1;
                            }
                            else
                            {
                                mapSelectCursorLoc = 0;
                            }

                            Utilities.Sound.MenuSounds.Next.Play();

                            UpdateMapSelectBounds();
                            previousGT[i] = gametime.TotalGameTime.TotalMilliseconds;
                            delayAnalog[i] = true;
                        }
                        // Recomputed on every pass, so the arrows follow the current row and keep
                        // wobbling.
                        UpdateMapSelectCursorBounds();

                        // SELECT moves on only for map 6. The team screen then gets mapPlayers[6],
                        // which is 3 seats, and a full availableColors list of teams 0 to 3.
                        if (game.handlers[i].IsCommandActive(Command.SELECT) && selectedMap == 6)
                        {
                            isMapSelect = false;
                            startingGame = true;
                            numPlayers = mapPlayers[selectedMap];
                            availableColors = new List<int>();
                            availableColors.Add(0);
                            availableColors.Add(1);
                            availableColors.Add(2);
                            availableColors.Add(3);
                            Utilities.Sound.MenuSounds.Select.Play();
                        }

                        // CANCEL returns to the menu bar and re-adds the six items in Load's
                        // order. The "Local" branch of menu_callback reset the menu when map
                        // select opened.
                        if (game.handlers[i].IsCommandActive(Command.CANCEL))
                        {
                            isMapSelect = false;
                            mainMenu.AddItem("New Game", new MenuHandler(menu_callback), "Local");
                            mainMenu.AddItem("Game Options", new MenuHandler(menu_callback), "Options");
                            mainMenu.AddItem("Controls", new MenuHandler(menu_callback), "Controls");
                            mainMenu.AddItem("Sound Options", new MenuHandler(menu_callback), "Sound");
                            mainMenu.AddItem("Quit", new MenuHandler(menu_callback), "Quit");
                            mainMenu.AddItem("Credits", new MenuHandler(menu_callback), "Credits");
                            Utilities.Sound.MenuSounds.Cancel.Play();
                        }
                    }
                    // Hover priority is Accept, then Cancel, then Tutorial.
                    int mouseX = game.mouseState.X;
                    int mouseY = game.mouseState.Y;

                    if (acceptBounds[1].Contains(mouseX, mouseY))
                    {
                        currentMouseOver = MouseOverMode.ACCEPT;
                    }
                    else if (cancelBounds[1].Contains(mouseX, mouseY))
                    {
                        currentMouseOver = MouseOverMode.CANCEL;
                    }
                    else if (tutorialBounds.Contains(mouseX, mouseY))
                    {
                        currentMouseOver = MouseOverMode.TUTORIAL;
                    }


                    // The mouse clicks below act only while the left button is held and slot 4's
                    // delay has ended. The handler loop above clears that delay when it reaches
                    // slot 4.
                    if (game.mouseState.LeftButton != ButtonState.Pressed)
                        return;
                    if (delayAnalog[4])
                        return;

                    
                    // On the map row, the left arrow picks the previous map. The right arrow, the
                    // name or the player-count text picks the next map. Clicking the length text
                    // moves the cursor to the length row.
                    if (mapSelectCursorLoc == 0)
                    {
                        
                        if (mapCursorBounds[0].Contains(mouseX, mouseY))
                        {
                            selectedMap--;
                            if (selectedMap < 0)
                            {
                                selectedMap = mapNames.Length - 1;
                            }
                            UpdateMapSelectBounds();
                            FigureStrings();
                            gameLength = suggestedLengths[selectedMap];
                            previousGT[4] = gametime.TotalGameTime.TotalMilliseconds;
                            delayAnalog[4] = true;

                            Utilities.Sound.MenuSounds.Prev.Play();
                            return;
                        }
                        if (mapCursorBounds[1].Contains(mouseX, mouseY) || mapNameBounds.Contains(mouseX, mouseY) || 
                            mapPlayersBounds[0].Contains(mouseX, mouseY) || mapPlayersBounds[1].Contains(mouseX, mouseY))
                        {
                            selectedMap++;
                            if (selectedMap >= mapNames.Length)
                            {
                                selectedMap = 0;
                            }
                            UpdateMapSelectBounds();
                            FigureStrings();
                            gameLength = suggestedLengths[selectedMap];
                            previousGT[4] = gametime.TotalGameTime.TotalMilliseconds;
                            delayAnalog[4] = true;

                            Utilities.Sound.MenuSounds.Next.Play();
                            return;
                        }
                        for (int gl = 0; gl < gameLengthBounds.Length; gl++)
                        {
                            if (gameLengthBounds[gl].Contains(mouseX, mouseY))
                            {
                                mapSelectCursorLoc = 1;
                                delayAnalog[4] = true;
                                previousGT[4] = game.curTime;
                                return;
                            }
                        }
                    }
                    else if (mapSelectCursorLoc == 1)
                    {
                        
                        // On the length row, clicking the map text returns to the map row. The
                        // arrows raise or lower gameLength within 10 to 99, with the same 100 ms
                        // repeat as the pad path.
                        if (mapNameBounds.Contains(mouseX, mouseY) || mapPlayersBounds[0].Contains(mouseX, mouseY) ||
                            mapPlayersBounds[1].Contains(mouseX, mouseY))
                        {
                            mapSelectCursorLoc = 0;
                            delayAnalog[4] = true;
                            previousGT[4] = game.curTime;
                            return;
                        }
                        if (mapCursorBounds[1].Contains(mouseX, mouseY))
                        {
                            gameLength++;
                            if (gameLength > 99)
                            {
                                gameLength = 99;
                            }
                            else
                            {
                                Utilities.Sound.MenuSounds.Next.Play();
                            }
                            UpdateMapSelectBounds();
                            FigureStrings();
                            previousGT[4] = gametime.TotalGameTime.TotalMilliseconds - 150;
                            delayAnalog[4] = true;

                            Utilities.Sound.MenuSounds.Next.Play();
                            return;
                        }
                        if (mapCursorBounds[0].Contains(mouseX, mouseY))
                        {
                            gameLength--;
                            if (gameLength < 10)
                            {
                                gameLength = 10;
                            }
                            else
                            {
                                Utilities.Sound.MenuSounds.Prev.Play();
                            }
                            UpdateMapSelectBounds();
                            FigureStrings();
                            previousGT[4] = gametime.TotalGameTime.TotalMilliseconds - 150;
                            delayAnalog[4] = true;

                            Utilities.Sound.MenuSounds.Next.Play();
                            return;
                        }
                    }
                    // Accept follows the same map-6 rule as SELECT. The delay restarted here keeps
                    // the held click from reaching the team screen, whose mouse handling waits on
                    // slot 4's delay.
                    if (acceptBounds[1].Contains(mouseX, mouseY) && selectedMap == 6)
                    {
                        isMapSelect = false;
                        startingGame = true;
                        numPlayers = mapPlayers[selectedMap];
                        availableColors = new List<int>();
                        availableColors.Add(0);
                        availableColors.Add(1);
                        availableColors.Add(2);
                        availableColors.Add(3);
                        Utilities.Sound.MenuSounds.Select.Play();
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                        return;
                    }
                    // Cancel click: the same as the CANCEL command, plus a restart of slot 4's
                    // delay.
                    if (cancelBounds[1].Contains(mouseX, mouseY))
                    {
                        isMapSelect = false;
                        mainMenu.AddItem("New Game", new MenuHandler(menu_callback), "Local");
                        mainMenu.AddItem("Game Options", new MenuHandler(menu_callback), "Options");
                        mainMenu.AddItem("Controls", new MenuHandler(menu_callback), "Controls");
                        mainMenu.AddItem("Sound Options", new MenuHandler(menu_callback), "Sound");
                        mainMenu.AddItem("Quit", new MenuHandler(menu_callback), "Quit");
                        mainMenu.AddItem("Credits", new MenuHandler(menu_callback), "Credits");
                        Utilities.Sound.MenuSounds.Cancel.Play();
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                        return;
                    }
                    // Flips the tutorial flag and saves the options at once, so the choice
                    // persists even if no game is started.
                    if (tutorialBounds.Contains(mouseX, mouseY))
                    {
                        if (game.options.TutorialMode)
                        {
                            game.options.TutorialMode = false;
                        }
                        else
                        {
                            game.options.TutorialMode = true;
                        }
                        game.options.save();
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                        return;
                    }
                }
                #endregion ShowMapSelect

                #region Show Start Game / Character Selection

                else if (startingGame)
                {

                    // Team selection. Slot 4, meaning the mouse plus game.handlers[4], is handled
                    // first. With no team held, it claims the first free non-pad seat for the
                    // clicked team; while holding one, it edits that seat's dwarves. Right-click
                    // removal, the cancel and start checks, and then pads 0 to 3 follow.
                    if (gametime.TotalGameTime.TotalMilliseconds >= (previousGT[4] + INPUT_DELAY))
                    {
                        delayAnalog[4] = false;
                    }

                    KeyboardState keyboardState = Keyboard.GetState();

                    int mouseX = game.mouseState.X;
                    int mouseY = game.mouseState.Y;

                    bool mouseClicked = false;

                    // This is the button level, not a click edge: a held button counts on every
                    // frame, so each handled click restarts slot 4's delay to stop repeats within
                    // 250 ms.
                    if (game.mouseState.LeftButton == ButtonState.Pressed)
                        mouseClicked = true;

                    bool mouseHandled = false;

                    if (!delayAnalog[4])
                    {
                        // teamSelections[4] == -1 means the mouse is not configuring a seat, so a
                        // click on a team strip may claim one.
                        if (teamSelections[4] == -1)
                        {
                            if (selected < numPlayers)
                            {
                                // First seat from 0 to 3 with no team and no connected pad. It is
                                // -1 when none is left, which blocks the pick.
                                int availablePlayerIndex = GetNextAvailablePlayerIndex();

                                // Strip 0 picks team 0 in column 0. Slot 4 copies the seat's team
                                // and column, which marks the mouse as busy with that seat.
                                if (teamSelectBounds[0].Contains(mouseX, mouseY) && mouseClicked != false)
                                {
                                    bool teamPickedAlready = CheckIfTeamIsAlreadyPicked(0);
                                    if (availablePlayerIndex != -1 && !teamPickedAlready)
                                    {
                                        MenuSounds.Select.Play();
                                        teamSelections[4] = 0;
                                        currentSelections[4] = 0;
                                        currentSelections[availablePlayerIndex] = 0;
                                        teamSelections[availablePlayerIndex] = currentSelections[availablePlayerIndex];
                                        // Removing the team here keeps StartGame's fill from using
                                        // it again.
                                        availableColors.Remove(teamSelections[availablePlayerIndex]);
                                        mouseHandled = true;
                                        selected++;
                                        // Adds the seat's player with its default dwarves and
                                        // moves any other coin standing in that column back to the
                                        // middle.
                                        SetUpTeamForAddedPlayer(availablePlayerIndex);
                                        // Records which seat the mouse now configures and that its
                                        // team came from the mouse. That mark is what lets the
                                        // mouse and keyboard cancel paths undo it.
                                        mouseHandlerPlayerIndex = availablePlayerIndex;
                                        mouseHandlerSelectedTeams[availablePlayerIndex] = true;
                                    }
                                }
                                else if (teamSelectBounds[1].Contains(mouseX, mouseY) && mouseClicked != false)
                                {
                                    bool teamPickedAlready = CheckIfTeamIsAlreadyPicked(1);
                                    if (availablePlayerIndex != -1 && !teamPickedAlready)
                                    {
                                        MenuSounds.Select.Play();
                                        teamSelections[4] = 1;
                                        currentSelections[4] = 1;
                                        currentSelections[availablePlayerIndex] = 1;
                                        teamSelections[availablePlayerIndex] = 1;
                                        availableColors.Remove(teamSelections[availablePlayerIndex]);
                                        mouseHandled = true;
                                        selected++;
                                        SetUpTeamForAddedPlayer(availablePlayerIndex);
                                        mouseHandlerPlayerIndex = availablePlayerIndex;
                                        mouseHandlerSelectedTeams[availablePlayerIndex] = true;
                                    }
                                }
                                else if (teamSelectBounds[3].Contains(mouseX, mouseY) && mouseClicked != false)
                                {
                                    // Strip 3 shows team 2, so the seat's column becomes 3 while
                                    // its team becomes 2.
                                    bool teamPickedAlready = CheckIfTeamIsAlreadyPicked(2);
                                    if (availablePlayerIndex != -1 && !teamPickedAlready)
                                    {
                                        MenuSounds.Select.Play();
                                        teamSelections[4] = 2;
                                        currentSelections[4] = 3;
                                        currentSelections[availablePlayerIndex] = 3;
                                        teamSelections[availablePlayerIndex] = 2;
                                        availableColors.Remove(teamSelections[availablePlayerIndex]);
                                        mouseHandled = true;
                                        selected++;
                                        SetUpTeamForAddedPlayer(availablePlayerIndex);
                                        mouseHandlerPlayerIndex = availablePlayerIndex;
                                        mouseHandlerSelectedTeams[availablePlayerIndex] = true;
                                    }
                                }
                                else if (teamSelectBounds[4].Contains(mouseX, mouseY))
                                {
                                    if (mouseClicked)
                                    {
                                        bool teamPickedAlready = CheckIfTeamIsAlreadyPicked(3);
                                        if (availablePlayerIndex != -1 && !teamPickedAlready)
                                        {
                                            MenuSounds.Select.Play();
                                            teamSelections[4] = 3;
                                            currentSelections[4] = 4;
                                            currentSelections[availablePlayerIndex] = 4;
                                            teamSelections[availablePlayerIndex] = 3;
                                            availableColors.Remove(teamSelections[availablePlayerIndex]);
                                            mouseHandled = true;
                                            selected++;
                                            SetUpTeamForAddedPlayer(availablePlayerIndex);
                                            mouseHandlerPlayerIndex = availablePlayerIndex;
                                            mouseHandlerSelectedTeams[availablePlayerIndex] = true;
                                        }
                                    }
                                }

                            }
                        }
                        else // this is the same player's turn
                        {
                            if (mouseHandlerPlayerIndex == -1)
                                return; // some other player is picking a team

                            #region keyboardHandling
                            // game.handlers[4] edits the configured seat. UP and DOWN move over
                            // six rows with wrap. Adding 5 mod 6 steps back by one, so row 0 goes
                            // to 5 (Ready) and row 5 goes to 4.
                            if (game.handlers[4].IsCommandActive(Command.UP))
                            {
                                MenuSounds.Prev.Play();
                                currentDwarfSelection[mouseHandlerPlayerIndex] = (currentDwarfSelection[mouseHandlerPlayerIndex] + 5) % 6;
                            }

                            if (game.handlers[4].IsCommandActive(Command.DOWN))
                            {
                                MenuSounds.Next.Play();
                                currentDwarfSelection[mouseHandlerPlayerIndex] = (currentDwarfSelection[mouseHandlerPlayerIndex] + 1) % 6;
                            }

                            // LEFT cycles the highlighted dwarf's type: FIGHTER becomes SCOUT,
                            // MINER becomes FIGHTER, and anything else becomes MINER. counter
                            // counts this team's dwarves in list order, so row n edits the team's
                            // n-th dwarf. Setting i to 5 and breaking ends both loops once the
                            // dwarf is changed.
                            if (game.handlers[4].IsCommandActive(Command.LEFT))
                            {
                                MenuSounds.Prev.Play();
                                int counter = 0;
                                for (int i = 0; i < 5; i++)
                                {
                                    for (int j = counter; j < playerData.dwarves.Count; j++)
                                    {
                                        if (playerData.dwarves[j].Owner == (PlayerColor)(teamSelections[mouseHandlerPlayerIndex] + 1))
                                        {
                                            if (counter == currentDwarfSelection[mouseHandlerPlayerIndex])
                                            {
                                                if (playerData.dwarves[j].DwarfType == DwarfType.FIGHTER)
                                                    playerData.dwarves[j].DwarfType = DwarfType.SCOUT;
                                                else if (playerData.dwarves[j].DwarfType == DwarfType.MINER)
                                                    playerData.dwarves[j].DwarfType = DwarfType.FIGHTER;
                                                else
                                                    playerData.dwarves[j].DwarfType = DwarfType.MINER;

                                                i = 5;
                                                break;
                                            }
                                            counter++;
                                        }
                                    }
                                }
                                counter = 0;

                                mouseHandled = true;
                            }

                            // RIGHT cycles the other way. A type value v becomes (v + 1) % 3 + 1,
                            // which for values 1 to 3 maps 1 to 3, 2 to 1 and 3 to 2.
                            if (game.handlers[4].IsCommandActive(Command.RIGHT))
                            {
                                MenuSounds.Next.Play();
                                int counter = 0;
                                for (int i = 0; i < 5; i++)
                                {
                                    for (int j = counter; j < playerData.dwarves.Count; j++)
                                    {
                                        if (playerData.dwarves[j].Owner == (PlayerColor)(teamSelections[mouseHandlerPlayerIndex] + 1))
                                        {
                                            if (counter == currentDwarfSelection[mouseHandlerPlayerIndex])
                                            {
                                                playerData.dwarves[j].DwarfType = (DwarfType)(((int)playerData.dwarves[j].DwarfType + 1) % 3 + 1);
                                                i = 5;
                                                break;
                                            }
                                            counter++;
                                        }
                                    }
                                }
                                counter = 0;

                                mouseHandled = true;
                            }

                            // SELECT on row 5 marks the seat ready and releases the mouse. Slot 4
                            // returns to no team and the middle column, so the next click can
                            // claim another seat.
                            if (game.handlers[4].IsCommandActive(Command.SELECT) && currentDwarfSelection[mouseHandlerPlayerIndex] == 5)
                            {
                                MenuSounds.Select.Play();
                                readyState[mouseHandlerPlayerIndex] = true;
                                mouseHandlerPlayerIndex = -1;
                                currentSelections[4] = 2;
                                teamSelections[4] = -1;
                                mouseHandled = true;
                            }
                            // CANCEL undoes a team the mouse picked. The player leaves playerData,
                            // the team returns to availableColors, and both the seat and slot 4
                            // are cleared. Only seats marked in mouseHandlerSelectedTeams pass
                            // this test.
                            if (game.handlers[4].IsCommandActive(Command.CANCEL) && teamSelections[mouseHandlerPlayerIndex] != -1
                                && mouseHandlerSelectedTeams[mouseHandlerPlayerIndex])
                            {
                                int i = teamSelections[mouseHandlerPlayerIndex];
                                MenuSounds.Cancel.Play();
                                playerData.RemovePlayer((PlayerColor)(i + 1));
                                availableColors.Add(i);
                                teamSelections[mouseHandlerPlayerIndex] = -1;
                                currentSelections[mouseHandlerPlayerIndex] = 2;
                                readyState[mouseHandlerPlayerIndex] = false;
                                currentSelections[4] = 2;
                                teamSelections[4] = -1;
                                mouseHandlerPlayerIndex = -1;
                                selected--;
                                mouseHandled = true;
                            }
                            #endregion

                            #region mouseHandling
                            // Draw fills portraitLocBounds with the configured seat's portrait
                            // frames in row order, so a click on frame i2 selects row i2. The test
                            // uses the positions from the previous Draw.
                            for (int i2 = 0; i2 < portraitLocBounds.Length; i2++)
                            {
                                if (portraitLocBounds[i2].Contains(mouseX, mouseY))
                                {
                                    if (mouseClicked)
                                    {
                                        MenuSounds.Next.Play();
                                        currentDwarfSelection[mouseHandlerPlayerIndex] = i2;
                                        mouseHandled = true;
                                    }
                                }
                            }

                            // The clickable arrows beside the highlighted portrait do the same as
                            // LEFT and RIGHT; arrowLocBounds also comes from Draw.
                            if (arrowLocBounds[0].Contains(mouseX, mouseY) && mouseClicked != false)
                            {
                                MenuSounds.Prev.Play();
                                int counter = 0;
                                for (int i = 0; i < 5; i++)
                                {
                                    for (int j = counter; j < playerData.dwarves.Count; j++)
                                    {
                                        if (playerData.dwarves[j].Owner == (PlayerColor)(teamSelections[mouseHandlerPlayerIndex] + 1))
                                        {
                                            if (counter == currentDwarfSelection[mouseHandlerPlayerIndex])
                                            {
                                                if (playerData.dwarves[j].DwarfType == DwarfType.FIGHTER)
                                                    playerData.dwarves[j].DwarfType = DwarfType.SCOUT;
                                                else if (playerData.dwarves[j].DwarfType == DwarfType.MINER)
                                                    playerData.dwarves[j].DwarfType = DwarfType.FIGHTER;
                                                else
                                                    playerData.dwarves[j].DwarfType = DwarfType.MINER;

                                                i = 5;
                                                break;
                                            }
                                            counter++;
                                        }
                                    }
                                }
                                counter = 0;

                                mouseHandled = true;
                            }
                            else if (arrowLocBounds[1].Contains(mouseX, mouseY) && mouseClicked != false)
                            {
                                MenuSounds.Next.Play();
                                int counter = 0;
                                for (int i = 0; i < 5; i++)
                                {
                                    for (int j = counter; j < playerData.dwarves.Count; j++)
                                    {
                                        if (playerData.dwarves[j].Owner == (PlayerColor)(teamSelections[mouseHandlerPlayerIndex] + 1))
                                        {
                                            if (counter == currentDwarfSelection[mouseHandlerPlayerIndex])
                                            {
                                                playerData.dwarves[j].DwarfType = (DwarfType)(((int)playerData.dwarves[j].DwarfType + 1) % 3 + 1);
                                                i = 5;
                                                break;
                                            }
                                            counter++;
                                        }
                                    }
                                }
                                counter = 0;

                                mouseHandled = true;
                            }
                            else if(readyTeamBounds.Contains(mouseX, mouseY))
                            {
                                // readyTeamBounds is the Ready button that Draw placed for the
                                // configured seat; clicking it does the same as SELECT on row 5.
                                if (mouseClicked)
                                {
                                    MenuSounds.Select.Play();
                                    readyState[mouseHandlerPlayerIndex] = true;
                                    mouseHandlerPlayerIndex = -1;
                                    currentSelections[4] = 2;
                                    teamSelections[4] = -1;
                                    mouseHandled = true;
                                }
                            }
                            #endregion
                        }
                    }

                    // Right-clicking a strip removes whichever mouse-picked seat holds that team,
                    // whether or not the mouse is configuring it now; slot 4 is cleared only when
                    // it is. This path ignores slot 4's delay, but once removed the team is no
                    // longer held, so a held button does not repeat.
                    if (game.mouseState.RightButton == ButtonState.Pressed) // Right mouse button cancel-type
                    {
                        int teamClicked = -1;

                        if (teamSelectBounds[0].Contains(mouseX, mouseY))
                        {
                            teamClicked = 0;
                        }
                        else if (teamSelectBounds[1].Contains(mouseX, mouseY))
                        {
                            teamClicked = 1;
                        }
                        else if (teamSelectBounds[3].Contains(mouseX, mouseY))
                        {
                            teamClicked = 2;
                        }
                        else if (teamSelectBounds[4].Contains(mouseX, mouseY))
                        {
                            teamClicked = 3;
                        }
                        // A right button held outside the four team strips returns here, so the
                        // checks and the pad loop below are skipped for that frame.
                        if (teamClicked == -1)
                        {
                            return;
                        }
                        for (int i = 0; i < teamSelections.Length; i++)
                        {
                            if (teamSelections[i] == teamClicked && mouseHandlerSelectedTeams[i])
                            {
                                MenuSounds.Cancel.Play();
                                playerData.RemovePlayer((PlayerColor)(teamClicked + 1));
                                availableColors.Add(teamClicked);
                                teamSelections[i] = -1;
                                currentSelections[i] = 2;
                                readyState[i] = false;
                                if (teamSelections[4] == teamClicked)
                                {
                                    currentSelections[4] = 2;
                                    teamSelections[4] = -1;
                                    mouseHandlerPlayerIndex = -1;
                                }
                                selected--;
                                mouseHandled = true;
                            }
                        }
                    }

                    // Any action by the mouse or handlers[4] restarts slot 4's delay.
                    if (mouseHandled)
                    {
                        delayAnalog[4] = true;
                        previousGT[4] = game.curTime;
                    }

                    // Leaving for map select needs no seat under mouse configuration and nothing
                    // handled this frame. Because of this, the CANCEL that just removed the
                    // mouse's team does not also leave the screen.
                    if (game.handlers[4].IsCommandActive(Command.CANCEL) || (mouseClicked && cancelGameBounds.Contains(mouseX, mouseY)))
                    {
                        if (mouseHandlerPlayerIndex == -1 && !mouseHandled)
                            CancelToMapSelect();
                    }
                    // PAUSE, the begin prompt and Accept all call StartGame. StartGame proceeds
                    // only when the ready count over seats 0 to 3 equals playerData.NumPlayers and
                    // that number is above zero.
                    if (game.handlers[4].IsCommandActive(Command.PAUSE) || (beginGameBounds.Contains(mouseX, mouseY) && mouseClicked != false) || 
                        (acceptGameBounds.Contains(mouseX, mouseY) && mouseClicked != false))
                    {
                        StartGame();
                    }
                    // Pads 0 to 3: one fewer than the handlers, which leaves out slot 4.
                    for (int i = 0; i < game.handlers.Length - 1; i++)
                    {
                        if (gametime.TotalGameTime.TotalMilliseconds >= (previousGT[i] + INPUT_DELAY))
                        {
                            delayAnalog[i] = false;
                        }
                        GamePadState currentState = new GamePadState();
                        switch (i)
                        {
                            case 0:
                                currentState = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                                break;

                            case 1:
                                currentState = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                                break;

                            case 2:
                                currentState = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                                break;

                            case 3:
                                currentState = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);
                                break;


                        }
                        float analogX = currentState.ThumbSticks.Left.X;
                        // The stick is ignored while the slot's delay runs; handler commands are
                        // not gated here.
                        if (delayAnalog[i])
                        {
                            analogX = 0;
                        }

                        if (teamSelections[i] == -1)
                        {
                            if (game.handlers[i].IsCommandActive(Command.LEFT) || analogX < -.5f)
                            {
                                int currentValue = currentSelections[i];
                                // Scans columns left of the current one. It skips columns whose
                                // team is already picked, and always allows the middle (2).
                                // The last allowed column found is the nearest free one to the
                                // left, so the coin ends up there; when none is free, the coin
                                // stays.
                                for (int j = 0; j < currentSelections[i]; j++)
                                {
                                    if (j != 2)
                                    {
                                        bool teamPickedAlready = false;
                                        for (int k = 0; k < 4; k++)
                                        {
                                            // Columns 3 and 4 show teams 2 and 3, so the column is
                                            // turned into its team (column minus one) before the
                                            // comparison.
                                            if (teamSelections[k] == (j > 2 ? j - 1 : j))
                                            {
                                                teamPickedAlready = true;
                                                break;
                                            }
                                        }
                                        if (teamPickedAlready)
                                            continue;
                                    }
                                    currentValue = j;
                                }
                                currentSelections[i] = currentValue;
                                MenuSounds.Prev.Play();
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds;
                                delayAnalog[i] = true;
                            }
                            if (game.handlers[i].IsCommandActive(Command.RIGHT) || analogX > .5f)
                            {
                                // Right scan, from column 4 downward. The last allowed column met
                                // is the nearest free one to the right. For example, with the coin
                                // at 2 and team 2 taken, column 4 is allowed and column 3 is
                                // skipped, so the coin jumps to 4.
                                int currentValue = currentSelections[i];
                                for (int j = 4; j > currentSelections[i]; j--)
                                {
                                    if (j != 2)
                                    {
                                        bool teamPickedAlready = false;
                                        for (int k = 0; k < 4; k++)
                                        {
                                            if (teamSelections[k] == (j > 2 ? j - 1 : j))
                                            {
                                                teamPickedAlready = true;
                                                break;
                                            }
                                        }
                                        if (teamPickedAlready)
                                            continue;
                                    }
                                    currentValue = j;
                                }
                                currentSelections[i] = currentValue;
                                MenuSounds.Next.Play();
                                previousGT[i] = gametime.TotalGameTime.TotalMilliseconds;
                                delayAnalog[i] = true;
                            }
                            // SELECT takes a team only while seats remain and the coin is off the
                            // middle. The taken test runs over all five slots, including the team
                            // the mouse is holding.
                            if (game.handlers[i].IsCommandActive(Command.SELECT) && selected < numPlayers && currentSelections[i] != 2)
                            {
                                bool teamPickedAlready = false;
                                for (int j = 0; j < teamSelections.Length; j++)
                                {
                                    if (currentSelections[i] < 2 && teamSelections[j] == currentSelections[i])
                                    {
                                        teamPickedAlready = true;
                                    }
                                    if (currentSelections[i] > 2 && teamSelections[j] == currentSelections[i] - 1)
                                    {
                                        teamPickedAlready = true;
                                    }
                                }
                                if (!teamPickedAlready)
                                {
                                    // Columns 0 and 1 are teams 0 and 1; columns 3 and 4 become
                                    // teams 2 and 3.
                                    if (currentSelections[i] < 2)
                                    {
                                        MenuSounds.Select.Play();
                                        teamSelections[i] = currentSelections[i];
                                        availableColors.Remove(teamSelections[i]);
                                        selected++;
                                    }
                                    else if (currentSelections[i] > 2)
                                    {
                                        MenuSounds.Select.Play();
                                        teamSelections[i] = currentSelections[i] - 1;
                                        availableColors.Remove(teamSelections[i]);
                                        selected++;
                                    }

                                    currentDwarfSelection[i] = 0;

                                    // Starting loadout per color, the same table that
                                    // SetUpTeamForAddedPlayer uses. This pad path passes true as
                                    // AddPlayer's last argument, where the mouse path passes
                                    // false.
                                    DwarfType[] playerConfig = new DwarfType[5];
                                    switch ((PlayerColor)(teamSelections[i] + 1))
                                    {
                                        case PlayerColor.RED:
                                            

                                            playerConfig[0] = DwarfType.MINER;
                                            playerConfig[1] = DwarfType.MINER;
                                            playerConfig[2] = DwarfType.FIGHTER;
                                            playerConfig[3] = DwarfType.FIGHTER;
                                            playerConfig[4] = DwarfType.SCOUT;
                                            break;
                                        case PlayerColor.BLUE:
                                            

                                            playerConfig[0] = DwarfType.MINER;
                                            playerConfig[1] = DwarfType.MINER;
                                            playerConfig[2] = DwarfType.MINER;
                                            playerConfig[3] = DwarfType.FIGHTER;
                                            playerConfig[4] = DwarfType.SCOUT;
                                            break;
                                        case PlayerColor.GREEN:
                                            

                                            playerConfig[0] = DwarfType.MINER;
                                            playerConfig[1] = DwarfType.FIGHTER;
                                            playerConfig[2] = DwarfType.FIGHTER;
                                            playerConfig[3] = DwarfType.SCOUT;
                                            playerConfig[4] = DwarfType.SCOUT;
                                            break;
                                        case PlayerColor.YELLOW:
                                            

                                            playerConfig[0] = DwarfType.MINER;
                                            playerConfig[1] = DwarfType.MINER;
                                            playerConfig[2] = DwarfType.FIGHTER;
                                            playerConfig[3] = DwarfType.SCOUT;
                                            playerConfig[4] = DwarfType.SCOUT;
                                            break;
                                    }
                                    // (PlayerIndex)i binds the new player to pad i.
                                    playerData.AddPlayer((PlayerColor)(teamSelections[i] + 1), true, (PlayerIndex)i, game.randomClass, playerConfig, true);
                                    // Other coins on the same column go back to the middle,
                                    // because that team is now taken.
                                    for (int j = 0; j < 4; j++)
                                    {
                                        if (j != i && currentSelections[j] == currentSelections[i])
                                        {
                                            currentSelections[j] = 2;
                                        }
                                    }
                                }
                            }
                            // CANCEL from a pad with no team leaves the whole team screen for map
                            // select and clears every seat.
                            if (game.handlers[i].IsCommandActive(Command.CANCEL))
                            {
                                CancelToMapSelect();
                            }
                        }
                        else
                        {

                            // A seat with a team that is not ready takes one action per frame,
                            // checked in the order SELECT on Ready, DOWN, UP, RIGHT, LEFT, CANCEL.
                            // These handler commands are not gated by delayAnalog.
                            if (!readyState[i])
                            {
                                if (game.handlers[i].IsCommandActive(Command.SELECT) && currentDwarfSelection[i] == 5)
                                {
                                    readyState[i] = true;
                                }
                                else if (game.handlers[i].IsCommandActive(Command.DOWN))
                                {
                                    MenuSounds.Next.Play();
                                    currentDwarfSelection[i] = (currentDwarfSelection[i] + 1) % 6;
                                }
                                else if (game.handlers[i].IsCommandActive(Command.UP))
                                {
                                    MenuSounds.Prev.Play();
                                    currentDwarfSelection[i] = (currentDwarfSelection[i] + 5) % 6;
                                }
                                else if (game.handlers[i].IsCommandActive(Command.RIGHT))
                                {
                                    // Same dwarf search and type cycle as the mouse path's RIGHT.
                                    MenuSounds.Next.Play();
                                    int counter = 0;
                                    for (int j = 0; j < 5; j++)
                                    {
                                        for (int k = counter; k < playerData.dwarves.Count; k++)
                                        {
                                            if (playerData.dwarves[k].Owner == (PlayerColor)(teamSelections[i] + 1))
                                            {
                                                if (counter == currentDwarfSelection[i])
                                                {
                                                    playerData.dwarves[k].DwarfType = (DwarfType)(((int)playerData.dwarves[k].DwarfType + 1) % 3 + 1);
                                                    j = 5;
                                                    break;
                                                }
                                                counter++;
                                            }
                                        }
                                    }
                                    counter = 0; 

                                }
                                else if (game.handlers[i].IsCommandActive(Command.LEFT))
                                {
                                    MenuSounds.Prev.Play();
                                    int counter = 0;
                                    for (int j = 0; j < 5; j++)
                                    {
                                        for (int k = counter; k < playerData.dwarves.Count; k++)
                                        {
                                            if (playerData.dwarves[k].Owner == (PlayerColor)(teamSelections[i] + 1))
                                            {
                                                if (counter == currentDwarfSelection[i])
                                                {
                                                    // The gamepad Left step undoes the Right step: it
                                                    // increments the enum and wraps FIGHTER to SCOUT, the
                                                    // reverse cycle the keyboard/mouse Left handlers spell out.
                                                    if (playerData.dwarves[k].DwarfType == DwarfType.FIGHTER)
                                                        playerData.dwarves[k].DwarfType = DwarfType.SCOUT;
                                                    else
                                                        playerData.dwarves[k].DwarfType++;

                                                    j = 5;
                                                    break;
                                                }
                                                counter++;
                                            }
                                        }
                                    }
                                    counter = 0;
                                }
                                else if (game.handlers[i].IsCommandActive(Command.CANCEL))
                                {
                                    // CANCEL drops the team: the player leaves playerData and the
                                    // team returns to availableColors. currentSelections is not
                                    // reset here, so the coin stays in its column.
                                    MenuSounds.Cancel.Play();
                                    playerData.RemovePlayer((PlayerColor)(teamSelections[i] + 1));
                                    availableColors.Add(teamSelections[i]);
                                    teamSelections[i] = -1;
                                    selected--;
                                    MenuSounds.Cancel.Play();
                                }
                            }
                            else
                            {
                                // Ready seat: ready seats 0 to 3 are recounted every frame, and
                                // readyToStart is set when the count equals playerData.NumPlayers.
                                int readyCount = 0;
                                for (int j = 0; j < 4; j++)
                                {
                                    if (readyState[j])
                                        readyCount++;
                                }
                                if (readyCount == playerData.NumPlayers)
                                {
                                    readyToStart = true;
                                }
                                // readyPhase runs from 0 to 719 and advances once per ready pad
                                // per frame, so two ready pads pulse the prompt twice as fast.
                                // Integer halving gives 0 to 359, and dividing by 2π gives up to
                                // about 57 radians, roughly nine sine cycles per wrap. The result
                                // is scaled to an alpha of 0 to 0.8, and phase 0 gives 0.4.
                                readyPhase = (readyPhase + 1) % 720;
                                readyOpacity = (float)((Math.Sin((readyPhase / 2) / (2 * Math.PI)) + 1.0) / 2.0) * .8f;

                                // CANCEL withdraws readiness. PAUSE starts the game once
                                // readyToStart holds in this frame.
                                if (game.handlers[i].IsCommandActive(Command.CANCEL))
                                {
                                    readyState[i] = false;
                                }
                                else if (game.handlers[i].IsCommandActive(Command.PAUSE) && readyToStart)
                                {
                                    StartGame();
                                }
                            }
                        }
                    }
                }
                #endregion

                #region mainMenu
                else
                {
                        // The menu bar reads input only after content loading is done, checked
                        // under the same lock on game that Draw takes. If any slot's delay is
                        // still running, the method returns, so later slots and the mouse check
                        // wait for another frame.
                        lock (game)
                        {
                            if (game.DoneLoadingContent)
                            {
                                for (int i = 0; i < game.handlers.Length; i++)
                                {
                                    if (delayAnalog[i])
                                    {
                                        if (game.curTime >= (previousGT[i] + INPUT_DELAY))
                                        {
                                            delayAnalog[i] = false;
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                    // The bar is horizontal, but both axes step through it: DOWN
                                    // and RIGHT move to the next item, UP and LEFT to the previous
                                    // one.
                                    if (game.handlers[i].IsCommandActive(Command.DOWN) ||
                                       game.handlers[i].IsCommandActive(Command.RIGHT))
                                    {
                                        mainMenu.Next();
                                        MenuSounds.Next.Play();
                                        delayAnalog[i] = true;
                                        previousGT[i] = game.curTime;
                                    }

                                    if (game.handlers[i].IsCommandActive(Command.UP) ||
                                        game.handlers[i].IsCommandActive(Command.LEFT))
                                    {
                                        mainMenu.Previous();
                                        MenuSounds.Prev.Play();
                                        delayAnalog[i] = true;
                                        previousGT[i] = game.curTime;
                                    }

                                    if (game.handlers[i].IsCommandActive(Command.SELECT))
                                    {
                                        mainMenu.SelectCurrentItem(); 
                                        MenuSounds.Select.Play();
                                        delayAnalog[i] = true;
                                        previousGT[i] = game.curTime;
                                    }
                                    // Called once per slot. It keeps its own slot 4 delay, so
                                    // mouse hover and clicks are still taken at most once per
                                    // INPUT_DELAY.
                                    CheckCursorForMenuBar();
                                }
                            }
                        }
                }
                #endregion mainMenu
            }
        }

        /// <summary>
        /// Draws the screen chosen by the same flag order that Update uses, then layers the closing
        /// fade and the mouse cursor on top. The first call plays the intro logo sound.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!playedSound)
            {
                Logo.JalneNexLogoFadein.Play();
                playedSound = true;
            }

            if (!doneWithInto)
            {
                // The logo is drawn only inside the fade window. It is centred in the title-safe
                // area at scale 1, or scaled to the area's height when it is taller. Example: a
                // 1000-pixel logo in a 648-pixel area gives Y = -176, so the scale becomes 0.648.
                if (totalMs > presentsFadeInStart && totalMs < checkForAutoSave)
                {
                    float scale = 1f;
                    Vector2 logoPosition = new Vector2((game.TitleSafeArea.Width - scale * lgLogoTexture.Width) / 2f,
                                                       (game.TitleSafeArea.Height - scale * lgLogoTexture.Height) / 2f);
                    if (logoPosition.Y < 0f)
                    {
                        scale = (float)game.TitleSafeArea.Height / (float)lgLogoTexture.Height;
                    }
                    logoPosition = new Vector2((game.TitleSafeArea.Width - scale * lgLogoTexture.Width) / 2f,
                                               (game.TitleSafeArea.Height - scale * lgLogoTexture.Height) / 2f);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(lgLogoTexture,
                        new Rectangle((int)logoPosition.X + game.TitleSafeArea.X, (int)logoPosition.Y + game.TitleSafeArea.Y,
                                      (int)(scale * lgLogoTexture.Width), (int)(scale * lgLogoTexture.Height)),
                        new Rectangle(0, 0, lgLogoTexture.Width, lgLogoTexture.Height),
                        new Color(Color.White, currentOpacity));
                    spriteBatch.End();
                }
            }
            else if (showingKBControls)
            {
                // Help pages draw the main logo stretched over the viewport at half brightness as
                // a backdrop. The page image then goes on top at 75% scale, centred horizontally
                // within the title-safe area and drawn from the top edge.
                float scale = 0.75f;
                Vector2 position = new Vector2((game.TitleSafeArea.Width - scale * game.keyboardTexture.Width) / 2f,
                                               (game.TitleSafeArea.Height - scale * game.keyboardTexture.Height) / 2f);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(DDLogoTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height), new Color(0.5f, 0.5f, 0.5f, 1f));
                spriteBatch.Draw(game.keyboardTexture,
                    new Rectangle((int)position.X + game.TitleSafeArea.X, 0,
                                  (int)(scale * game.keyboardTexture.Width), (int)(scale * game.keyboardTexture.Height)),
                    new Rectangle(0, 0, game.keyboardTexture.Width, game.keyboardTexture.Height),
                    Color.White);
                spriteBatch.End();
            }
            else if (showingControls)
            {
                float scale = 0.75f;
                Vector2 position = new Vector2((game.TitleSafeArea.Width - scale * game.controlTexture.Width) / 2f,
                                               (game.TitleSafeArea.Height - scale * game.controlTexture.Height) / 2f);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(DDLogoTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height), new Color(0.5f, 0.5f, 0.5f, 1f));
                spriteBatch.Draw(game.controlTexture,
                    new Rectangle((int)position.X + game.TitleSafeArea.X, 0,
                                  (int)(scale * game.controlTexture.Width), (int)(scale * game.controlTexture.Height)),
                    new Rectangle(0, 0, game.controlTexture.Width, game.controlTexture.Height),
                    Color.White);
                spriteBatch.End();
            }
            else if (showingOptions)
            {
                // The options and audio screens share the menuBG frame. Their menus draw
                // themselves after the batch ends, because they take the GraphicsDevice rather
                // than this batch.
                float scale = 0.75f;
                Vector2 position = new Vector2((game.TitleSafeArea.Width - scale * game.menuBG.Width) / 2f,
                                               (game.TitleSafeArea.Height - scale * game.menuBG.Height) / 2f);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(DDLogoTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height), new Color(0.5f, 0.5f, 0.5f, 1f));
                spriteBatch.Draw(game.menuBG,
                    new Rectangle((int)position.X + game.TitleSafeArea.X, 0,
                                  (int)(scale * game.menuBG.Width), (int)(scale * game.menuBG.Height)),
                    new Rectangle(0, 0, game.menuBG.Width, game.menuBG.Height),
                    Color.White);
                spriteBatch.End();
                game.optionsMenu.Draw(game.GraphicsDevice, "Game Options");
            }
            else if (showingAudio)
            {
                float scale = 0.75f;
                Vector2 position = new Vector2((game.TitleSafeArea.Width - scale * game.menuBG.Width) / 2f,
                                               (game.TitleSafeArea.Height - scale * game.menuBG.Height) / 2f);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(DDLogoTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height), new Color(0.5f, 0.5f, 0.5f, 1f));
                spriteBatch.Draw(game.menuBG,
                    new Rectangle((int)position.X + game.TitleSafeArea.X, 0,
                                  (int)(scale * game.menuBG.Width), (int)(scale * game.menuBG.Height)),
                    new Rectangle(0, 0, game.menuBG.Width, game.menuBG.Height),
                    Color.White);
                spriteBatch.End();
                game.audioMenu.Draw(game.GraphicsDevice, "Audio Options");
            }
            else if (showCredits)
            {
                creditsScreen.Draw(spriteBatch, game);
            }
            else if (isMapSelect)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(DDLogoTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height), new Color(0.5f, 0.5f, 0.5f, 1f));
                // Half-transparent gold backing behind the minimap.
                spriteBatch.Draw(blankTexture, miniMapBounds, new Color((byte)218, (byte)165, (byte)32, (byte)128));

                // The minimap sheet is a grid of 410 by 344 cells, four per row. Map 6 gives
                // column 2 and row (6 - 2) × 0.25 = 1, so its source is (820, 344).
                int miniMapColumn = selectedMap % 4;
                int miniMapRow = (int)((selectedMap - miniMapColumn) * 0.25f);
                spriteBatch.Draw(miniMaps, miniMapBounds, new Rectangle(miniMapColumn * 410, miniMapRow * 344, 410, 344), Color.White);
                // Every map other than 6 gets a lock overlay at 67% alpha, matching the rule that
                // only map 6 can be accepted.
                if (selectedMap != 6)
                {
                    spriteBatch.Draw(game.lockTexture, miniMapBounds,
                        new Rectangle(0, 0, game.lockTexture.Width, game.lockTexture.Height),
                        new Color(1f, 1f, 1f, 0.67f));
                }
                spriteBatch.Draw(mapWoodFrame, mapWoodFrameBounds, Color.White);
                spriteBatch.Draw(mapSelectHeader, mapSelectHeaderBounds, Color.White);

                spriteBatch.DrawString(menuFontSmall, mapNames[selectedMap] + " -", new Vector2(mapNameBounds.Left, mapNameBounds.Top), Color.White);
                // The number sheet has 30-pixel cells with digit d at x = 30 × (d - 1), so 2, 3
                // and 4 sit at 30, 60 and 90.
                switch (mapPlayers[selectedMap])
                {
                    case 2:
                        spriteBatch.Draw(normalNumbers, mapPlayersBounds[0], new Rectangle(30, 0, 30, 30), Color.White);
                        break;
                    case 3:
                        spriteBatch.Draw(normalNumbers, mapPlayersBounds[0], new Rectangle(60, 0, 30, 30), Color.White);
                        break;
                    case 4:
                        spriteBatch.Draw(normalNumbers, mapPlayersBounds[0], new Rectangle(90, 0, 30, 30), Color.White);
                        break;
                }
                spriteBatch.DrawString(menuFontSmall, " Players", new Vector2(mapPlayersBounds[1].Left, mapPlayersBounds[1].Top), Color.White);
                spriteBatch.DrawString(menuFontSmall, "Game Length: ", new Vector2(gameLengthBounds[0].Left, gameLengthBounds[0].Top), Color.White);

                // gameLength 25 splits into tens 2 and ones 5, drawn from x = 30 and x = 120. A
                // ones digit of 0 uses the cell at 270, so 20 reads from 30 and 270. The 10 to 99
                // range keeps the tens digit at 1 or more.
                int ones = gameLength % 10;
                int tens = (int)((gameLength - ones) * 0.1f);
                spriteBatch.Draw(normalNumbers, gameLengthBounds[1], new Rectangle(30 * tens - 30, 0, 30, 30), Color.White);
                if (ones != 0)
                {
                    spriteBatch.Draw(normalNumbers, gameLengthBounds[2], new Rectangle(30 * ones - 30, 0, 30, 30), Color.White);
                }
                else
                {
                    spriteBatch.Draw(normalNumbers, gameLengthBounds[2], new Rectangle(270, 0, 30, 30), Color.White);
                }

                spriteBatch.Draw(blankTexture, mapDescriptionBounds, new Color((byte)218, (byte)165, (byte)32, (byte)128));
                // Line spacing is the first line's height plus 5 pixels; an empty list draws
                // nothing.
                for (int line = 0; line < lines.Count; line++)
                {
                    spriteBatch.DrawString(menuFontDescriptions, lines[line],
                        new Vector2(mapDescriptionBounds.Left + 20,
                                    mapDescriptionBounds.Top + 20 + line * (5f + menuFontDescriptions.MeasureString(lines[0]).Y)),
                        Color.White);
                }

                // The left and right arrows come from two 120-pixel cells of freeCameraTexture.
                // They are drawn into mapCursorBounds, which UpdateMapSelectCursorBounds moves
                // each frame.
                spriteBatch.Draw(game.freeCameraTexture, mapCursorBounds[0], new Rectangle(360, 0, 120, 120), Color.White);
                spriteBatch.Draw(game.freeCameraTexture, mapCursorBounds[1], new Rectangle(120, 0, 120, 120), Color.White);

                spriteBatch.DrawString(game.tinyMenuFont, " Accept ", new Vector2(acceptBounds[1].Left, acceptBounds[1].Top),
                    currentMouseOver == MouseOverMode.ACCEPT ? Color.Yellow : Color.White);
                spriteBatch.DrawString(game.tinyMenuFont, " Cancel ", new Vector2(cancelBounds[1].Left, cancelBounds[1].Top),
                    currentMouseOver == MouseOverMode.CANCEL ? Color.Yellow : Color.White);
                if (game.options.TutorialMode)
                {
                    spriteBatch.DrawString(game.tinyMenuFont, " Tutorial: On ", new Vector2(tutorialBounds.Left, tutorialBounds.Top),
                        currentMouseOver == MouseOverMode.TUTORIAL ? Color.Yellow : Color.White);
                }
                else
                {
                    spriteBatch.DrawString(game.tinyMenuFont, " Tutorial: Off ", new Vector2(tutorialBounds.Left, tutorialBounds.Top),
                        currentMouseOver == MouseOverMode.TUTORIAL ? Color.Yellow : Color.White);
                }
                spriteBatch.End();
            }
            else if (startingGame)
            {
                // Background centred in the viewport; the text buttons use acceptGameBounds and
                // cancelGameBounds from UpdateMapSelectBounds.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(selectionBg,
                    new Rectangle((game.Viewport.Width - selectionBg.Width) / 2, (game.Viewport.Height - selectionBg.Height) / 2,
                                  selectionBg.Width, selectionBg.Height),
                    Color.White);
                // Accept begins the game and Cancel goes back to map select, where map select has
                // its own two buttons.
                spriteBatch.DrawString(game.tinyMenuFont, " Accept ", new Vector2(acceptGameBounds.Left, acceptGameBounds.Top), Color.White);
                spriteBatch.DrawString(game.tinyMenuFont, " Cancel ", new Vector2(cancelGameBounds.Left, cancelGameBounds.Top), Color.White);
                spriteBatch.End();

                // The team layout splits the title-safe area into five columns and, below a
                // 40-pixel top band, five rows. scale fits controllerTexture into one cell, and
                // bannerSize is used only to centre coins.
                int left = game.TitleSafeArea.Left;
                int top = game.TitleSafeArea.Top + 40;
                float columnWidth = game.TitleSafeArea.Width / 5f;
                float rowHeight = (game.TitleSafeArea.Height - 80) / 5f;
                float scale = Math.Min(columnWidth / controllerTexture.Width, rowHeight / controllerTexture.Height);
                Vector2 bannerSize = new Vector2(scale * bannerBlue.Width, scale * bannerBlue.Height);

                game.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                for (int player = 0; player < 4; player++)
                {
                    // The coins of the four pads tile a 2 × 2 block: pad 0 at offset (0, 0), pad 1
                    // at (35, 0), pad 2 at (0, 35) and pad 3 at (35, 35).
                    GamePadState padState = GamePad.GetState((PlayerIndex)player);
                    int portraitIndex = 0;
                    int coinOffsetX = (player + 1) % 2 == 0 ? 35 : 0;
                    int coinOffsetY = player > 1 ? 35 : 0;

                    // A seat is drawn in full when its pad is connected or its team came from the
                    // mouse; otherwise only its coin is drawn, at 25% alpha.
                    if (padState.IsConnected || mouseHandlerSelectedTeams[player])
                    {
                        // A seat with a team gets a dark panel over its column, the chains art and
                        // five dwarf slots, with the Ready button below them.
                        if (teamSelections[player] != -1)
                        {
                            PlayerColor teamColor = (PlayerColor)(teamSelections[player] + 1);
                            int panelHeight = game.TitleSafeArea.Height - 80;
                            int padding = 4;
                            int slots = 5;
                            int columnLeft = (int)(currentSelections[player] * columnWidth + left);

                            game.spriteBatch.Draw(blankTexture,
                                new Rectangle(columnLeft + 4, game.TitleSafeArea.Top, (int)columnWidth - 12, panelHeight + 20),
                                new Color(0.1f, 0.1f, 0.1f, 0.9f));
                            game.spriteBatch.Draw(game.boxAndChains,
                                new Rectangle(columnLeft - 6, 0, game.boxAndChains.Width, game.boxAndChains.Height),
                                Color.White);

                            // The five slots share the panel minus seven paddings and 20 pixels. A
                            // 648-pixel title-safe height gives a 568-pixel panel and (568 - 28 -
                            // 20) / 5 = 104 pixels per slot.
                            float slotHeight = (panelHeight - (slots + 2) * padding - 20) / 5f;

                            // Finds the team's first dwarf in playerData.dwarves.
                            int dwarfIndex = 0;
                            int firstDwarf = 0;
                            for (int d = 0; d < playerData.dwarves.Count; d++)
                            {
                                if (playerData.dwarves[d].Owner == teamColor)
                                {
                                    dwarfIndex = d;
                                    firstDwarf = d;
                                    break;
                                }
                            }

                            // Each slot takes the next dwarf of this team at or after dwarfIndex
                            // and then advances dwarfIndex by one. When the team's five dwarves
                            // sit together, slot s shows dwarf firstDwarf + s, and dwarfIndex -
                            // firstDwarf equals s for the highlight test.
                            for (int slot = 0; slot < 5; slot++)
                            {
                                for (int d = dwarfIndex; d < playerData.dwarves.Count; d++)
                                {
                                    if (playerData.dwarves[d].Owner != teamColor)
                                        continue;

                                    // Portrait side length: a 104-pixel slot gives 104 - 8 - 30 =
                                    // 66.
                                    float portraitExtent = slotHeight - 2 * padding - 30f;
                                    Rectangle portraitBounds = new Rectangle(
                                        columnLeft + (int)(columnWidth - portraitExtent) / 2,
                                        (int)(game.TitleSafeArea.Top + slot * slotHeight + (slot + 2) * padding + 33f),
                                        (int)portraitExtent, (int)portraitExtent);
                                    // Portrait coordinates are 1-based on a 96-pixel grid:
                                    // PortLocX 1 and PortLocY 1 read from (0, 0).
                                    Rectangle portraitSource = new Rectangle(
                                        96 * playerData.dwarves[d].PortLocX - 96,
                                        96 * playerData.dwarves[d].PortLocY - 96, 96, 96);
                                    Rectangle portraitFrame = new Rectangle(
                                        portraitBounds.Left - 13, portraitBounds.Top - 15,
                                        portraitBounds.Width + 24, portraitBounds.Height + 24);

                                    game.spriteBatch.Draw(game.portraitBG, portraitFrame, Color.White);
                                    // Frames are stored for Update only for the seat the mouse
                                    // configures, in slot order, so portraitLocBounds[n] matches
                                    // row n.
                                    if (player == mouseHandlerPlayerIndex)
                                    {
                                        portraitLocBounds[portraitIndex] = portraitFrame;
                                        portraitIndex++;
                                    }

                                    int labelTop = (int)(game.TitleSafeArea.Top + slot * slotHeight + (slot + 2) * padding + 5f);
                                    SpriteFont labelFont = game.cookies14;
                                    Vector2 labelSize;
                                    switch (playerData.dwarves[d].DwarfType)
                                    {
                                        case DwarfType.FIGHTER:
                                            labelSize = labelFont.MeasureString("Fighter");
                                            game.spriteBatch.DrawString(labelFont, "Fighter", new Vector2(columnLeft + (columnWidth - labelSize.X) / 2f, labelTop), Color.White);
                                            break;
                                        case DwarfType.MINER:
                                            labelSize = labelFont.MeasureString("Miner");
                                            game.spriteBatch.DrawString(labelFont, "Miner", new Vector2(columnLeft + (columnWidth - labelSize.X) / 2f, labelTop), Color.White);
                                            break;
                                        case DwarfType.SCOUT:
                                            labelSize = labelFont.MeasureString("Scout");
                                            game.spriteBatch.DrawString(labelFont, "Scout", new Vector2(columnLeft + (columnWidth - labelSize.X) / 2f, labelTop), Color.White);
                                            break;
                                    }

                                    game.spriteBatch.Draw(game.dwarfPortraits, portraitBounds, portraitSource, Color.White);

                                    // Arrows appear beside the highlighted dwarf of a seat that is
                                    // not ready. For the mouse's seat, their rectangles are kept
                                    // for Update's click tests.
                                    if (!readyState[player] && dwarfIndex - firstDwarf == currentDwarfSelection[player])
                                    {
                                        int arrowSize = 50;
                                        int arrowMargin = 10;
                                        int arrowTop = portraitBounds.Top + portraitBounds.Height / 2 - arrowSize / 2;
                                        Rectangle leftArrow = new Rectangle(columnLeft + arrowMargin, arrowTop, arrowSize, arrowSize);
                                        Rectangle rightArrow = new Rectangle(columnLeft + (int)columnWidth - (arrowSize + arrowMargin), arrowTop, arrowSize, arrowSize);
                                        if (mouseHandlerPlayerIndex == player)
                                        {
                                            arrowLocBounds[0] = leftArrow;
                                            arrowLocBounds[1] = rightArrow;
                                        }
                                        game.spriteBatch.Draw(game.freeCameraTexture, leftArrow, new Rectangle(360, 0, 120, 120), Color.White);
                                        game.spriteBatch.Draw(game.freeCameraTexture, rightArrow, new Rectangle(120, 0, 120, 120), Color.White);
                                    }
                                    dwarfIndex++;
                                    break;
                                }
                            }

                            Rectangle readySource;
                            Rectangle readyBounds;
                            // The Ready sheet stacks three 52-pixel states: normal at y 0,
                            // highlighted at 52 when row 5 is selected, and ready at 104, which is
                            // drawn one pixel lower.
                            if (!readyState[player])
                            {
                                if (currentDwarfSelection[player] == 5)
                                    readySource = new Rectangle(0, 52, 133, 52);
                                else
                                    readySource = new Rectangle(0, 0, 133, 52);
                                readyBounds = new Rectangle(columnLeft + ((int)columnWidth - 133) / 2 - 4,
                                    (int)(game.TitleSafeArea.Top + 5f * slotHeight + 7 * padding - 10f), 133, 52);
                            }
                            else
                            {
                                readySource = new Rectangle(0, 104, 133, 52);
                                readyBounds = new Rectangle(columnLeft + ((int)columnWidth - 133) / 2 - 4,
                                    (int)(game.TitleSafeArea.Top + 5f * slotHeight + 7 * padding - 9f), 133, 52);
                            }
                            if (player == mouseHandlerPlayerIndex)
                            {
                                readyTeamBounds = readyBounds;
                            }
                            game.spriteBatch.Draw(game.readyTexture, readyBounds, readySource, Color.White);
                        }
                        else if (currentSelections[player] == 2)
                        {
                            // A coin without a team is centred in the middle column. In columns 0
                            // and 1 it moves 40 pixels left, and in columns 3 and 4 it moves 40
                            // pixels right.
                            game.spriteBatch.Draw(game.PlayerCoins[player],
                                new Rectangle((int)(currentSelections[player] * columnWidth + (columnWidth - bannerSize.X) / 2f) + left + coinOffsetX,
                                              (int)(4f * rowHeight) + coinOffsetY + top, 35, 35),
                                Color.White);
                        }
                        else if (currentSelections[player] < 3)
                        {
                            game.spriteBatch.Draw(game.PlayerCoins[player],
                                new Rectangle((int)(currentSelections[player] * columnWidth + (columnWidth - bannerSize.X) / 2f) + left - 40 + coinOffsetX,
                                              (int)(4f * rowHeight) + coinOffsetY + top, 35, 35),
                                Color.White);
                        }
                        else
                        {
                            game.spriteBatch.Draw(game.PlayerCoins[player],
                                new Rectangle((int)(currentSelections[player] * columnWidth + (columnWidth - bannerSize.X) / 2f) + left + 40 + coinOffsetX,
                                              (int)(4f * rowHeight) + coinOffsetY + top, 35, 35),
                                Color.White);
                        }
                    }
                    else
                    {
                        game.spriteBatch.Draw(game.PlayerCoins[player],
                            new Rectangle((int)(currentSelections[player] * columnWidth + (columnWidth - bannerSize.X) / 2f) + left + coinOffsetX,
                                          (int)(4f * rowHeight) + coinOffsetY + top, 35, 35),
                            new Color(1f, 1f, 1f, 0.25f));
                    }

                    // The start prompt chooses its text from the first player's input type and
                    // fades with readyOpacity. It also sets beginGameBounds around both lines for
                    // Update's click test.
                    if (readyToStart && playerData.NumPlayers != 0)
                    {
                        string firstLine;
                        string secondLine;
                        if (playerData.players[0].isGamePad)
                        {
                            firstLine = "Press Start";
                            secondLine = "To Begin";
                        }
                        else
                        {
                            firstLine = "Click Here";
                            secondLine = "To Begin";
                        }
                        Vector2 firstSize = game.tinyMenuFont.MeasureString(firstLine);
                        Vector2 secondSize = game.tinyMenuFont.MeasureString(secondLine);
                        Vector2 firstPosition = new Vector2(game.TitleSafeArea.Center.X - firstSize.X / 2f, game.TitleSafeArea.Center.Y - firstSize.Y);
                        Vector2 secondPosition = new Vector2(game.TitleSafeArea.Center.X - secondSize.X / 2f, game.TitleSafeArea.Center.Y);
                        game.spriteBatch.DrawString(game.tinyMenuFont, firstLine, firstPosition, new Color(1f, 1f, 1f, readyOpacity));
                        game.spriteBatch.DrawString(game.tinyMenuFont, secondLine, secondPosition, new Color(1f, 1f, 1f, readyOpacity));
                        beginGameBounds = new Rectangle((int)firstPosition.X, (int)firstPosition.Y, (int)secondSize.X, (int)secondSize.Y * 2);
                    }
                }
                game.spriteBatch.End();
            }
            else
            {
                // Under the same lock as Update, the menu bar is drawn only once content is
                // loaded; before that, a Loading message is shown instead.
                lock (game)
                {
                    if (game.DoneLoadingContent)
                    {
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        spriteBatch.Draw(DDLogoTexture,
                            new Rectangle((game.Viewport.Width - DDLogoTexture.Width) / 2, (game.Viewport.Height - DDLogoTexture.Height) / 2,
                                          DDLogoTexture.Width, DDLogoTexture.Height),
                            Color.White);

                        string activeItem = mainMenu.ActiveItem;
                        // The bar's pieces come from one sheet and must sit where
                        // CheckCursorForMenuBar computes the same positions, so both use the
                        // 915-pixel centring and the 84-pixel bottom margin. Each piece is drawn
                        // gold when its label is mainMenu.ActiveItem.
                        int barLeft = (int)((game.TitleSafeArea.Width - 915) * 0.5f) + game.TitleSafeArea.Left;
                        int barTop = game.TitleSafeArea.Bottom - 84;

                        spriteBatch.Draw(activeItem == "New Game" ? menuTextGold : menuTextGray,
                            new Rectangle(barLeft, barTop, 150, 64), new Rectangle(0, 0, 150, 64), Color.White);
                        barLeft += 150;
                        spriteBatch.Draw(activeItem == "Game Options" ? menuTextGold : menuTextGray,
                            new Rectangle(barLeft, barTop, 215, 64), new Rectangle(150, 0, 215, 64), Color.White);
                        barLeft += 215;
                        spriteBatch.Draw(activeItem == "Controls" ? menuTextGold : menuTextGray,
                            new Rectangle(barLeft, barTop, 240, 64), new Rectangle(595, 0, 240, 64), Color.White);
                        barLeft += 240;
                        spriteBatch.Draw(activeItem == "Sound Options" ? menuTextGold : menuTextGray,
                            new Rectangle(barLeft, barTop, 170, 64), new Rectangle(835, 0, 170, 64), Color.White);
                        barLeft += 170;
                        spriteBatch.Draw(activeItem == "Quit" ? menuTextGold : menuTextGray,
                            new Rectangle(barLeft, barTop, 170, 64), new Rectangle(1005, 0, 140, 64), Color.White);

                        // creditBounds is set here and hit-tested in CheckCursorForMenuBar. Before
                        // the first menu-bar Draw it is empty and contains no point.
                        creditBounds = new Rectangle(game.TVSafeArea.Right - 20, game.TVSafeArea.Bottom - 165, CreditsGold.Width, CreditsGold.Height);
                        spriteBatch.Draw(activeItem == "Credits" ? CreditsGold : CreditsStone, creditBounds, Color.White);
                        spriteBatch.End();
                    }
                    else
                    {
                        Vector2 loadingSize = game.largeMenuFont.MeasureString("Loading...");
                        spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                        spriteBatch.DrawString(game.largeMenuFont, "Loading...",
                            new Vector2(game.TitleSafeArea.Center.X - loadingSize.X / 2f, game.TitleSafeArea.Center.Y - loadingSize.Y / 2f),
                            Color.White);
                        spriteBatch.End();
                    }
                }
            }

            // Closing fade after StartGame. Alpha grows by 0.01 per Draw from whatever
            // currentOpacity held, so starting from 0 it takes 101 draws to pass 1 and set
            // isFinished.
            if (readyToFinish)
            {
                currentOpacity += 0.01f;
                Vector2 loadingSize = game.menuFont.MeasureString("Loading...");
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(blankTexture, game.Viewport, new Color(0f, 0f, 0f, currentOpacity));
                spriteBatch.DrawString(game.menuFont, "Loading...",
                    new Vector2(game.TitleSafeArea.Center.X - loadingSize.X / 2f, game.TitleSafeArea.Center.Y - loadingSize.Y / 2f),
                    new Color(1f, 1f, 1f, currentOpacity));
                spriteBatch.End();
                if (currentOpacity > 1f)
                {
                    isFinished = true;
                }
            }

            // Drawn last, so the cursor stays above every screen and above the fade.
            if (game.DoneLoadingContent)
            {
                game.cursor.Draw(spriteBatch);
            }
        }

        
        #endregion Methods

        #region mouseVars
        /// <summary>
        /// Hit rectangles shared by Update and Draw. UpdateMapSelectBounds builds the map-select
        /// ones and the team screen's Accept and Cancel. portraitLocBounds, arrowLocBounds,
        /// readyTeamBounds, beginGameBounds and creditBounds are written during Draw, so Update
        /// tests what the previous frame drew.
        /// </summary>
        private Rectangle[] mapCursorBounds = new Rectangle[2];
        private Rectangle[] mapPlayersBounds = new Rectangle[2];
        private Rectangle[] gameLengthBounds = new Rectangle[3];
        private Rectangle[] acceptBounds = new Rectangle[2];
        private Rectangle[] cancelBounds = new Rectangle[2];
        private Rectangle mapWoodFrameBounds;
        private Rectangle miniMapBounds;
        private Rectangle mapSelectHeaderBounds;
        private Rectangle mapNameBounds;
        private Rectangle creditBounds;
        private Rectangle mapDescriptionBounds;
        private Rectangle tutorialBounds;
        /// <summary>
        /// Wrapped description lines built by FigureStrings.
        /// </summary>
        private List<string> lines = new List<string>();
        private Rectangle[] teamSelectBounds = new Rectangle[5];
        private Rectangle[] portraitLocBounds = new Rectangle[5];
        private Rectangle[] arrowLocBounds = new Rectangle[2];
        private Rectangle readyTeamBounds;
        private Rectangle beginGameBounds;
        private Rectangle acceptGameBounds;
        private Rectangle cancelGameBounds;
        /// <summary>
        /// Seat that the mouse and handlers[4] are configuring now; -1 when there is none.
        /// </summary>
        private int mouseHandlerPlayerIndex = -1;
        /// <summary>
        /// Seats whose team came from the mouse. Only these can be undone by the mouse, the
        /// handlers[4] cancel or a right-click.
        /// </summary>
        private bool[] mouseHandlerSelectedTeams = new bool[5];
        #endregion

        #region mapSelectVars
        /// <summary>
        /// These are static, so every instance shares the textures that the last Load stored.
        /// </summary>
        private static Texture2D blankTexture;
        private static Texture2D dwarfTexture;
        private static Texture2D mapWoodFrame;
        private static Texture2D miniMaps;
        private static Texture2D mapSelectHeader;
        private static Texture2D normalNumbers;
        private static Texture2D bannerBlue;
        private static Texture2D lgLogoTexture;
        private static Texture2D controllerTexture;
        private static Texture2D DDLogoTexture;
        private static Texture2D selectionBg;
        private static Texture2D menuTextGray;
        private static Texture2D menuTextGold;
        private static Texture2D CreditsStone;
        private static Texture2D CreditsGold;

        /// <summary>
        /// Menu music, started when the intro ends and stopped at once by StartGame.
        /// </summary>
        public Microsoft.Xna.Framework.Audio.Cue menutheme;

        public int[] teamSelections;
        public int[] currentSelections;
        public int[] currentDwarfSelection;
        public bool[] readyState;
        /// <summary>
        /// True only on frames where the ready count equals playerData.NumPlayers. Update clears it
        /// at the start of each frame.
        /// </summary>
        public bool readyToStart;
        /// <summary>
        /// readyPhase and readyOpacity drive the pulsing start prompt.
        /// </summary>
        public int readyPhase;
        public float readyOpacity;

        /// <summary>
        /// Number of seats with a team, including the players that StartGame adds; compared with
        /// numPlayers.
        /// </summary>
        private int selected;
        /// <summary>
        /// Team numbers that are still free. Picks remove from it, cancels add back to it, and
        /// StartGame fills empty seats from its front.
        /// </summary>
        private List<int> availableColors;

        private SpriteFont menuFont;
        private static SpriteFont menuFontSmall;
        private static SpriteFont menuFontDescriptions;

        private Vector2 menuOffset;
        private Menu mainMenu;

        private bool isMapSelect;

        /// <summary>
        /// Per-slot input cooldown; see INPUT_DELAY.
        /// </summary>
        private bool[] delayAnalog;
        private double[] previousGT;
        /// <summary>
        /// 0 when the map row is active, 1 for the game-length row.
        /// </summary>
        private int mapSelectCursorLoc;
        private int selectedMap;
        /// <summary>
        /// Match length in turns, from 10 to 99, passed on as playerData.numberOfTurns.
        /// </summary>
        private int gameLength;
        private int cursorDeltaX;
        private double previousCursorGT;

        private CreditsScreen creditsScreen;

        private bool showCredits;
        /// <summary>
        /// False while the intro plays.
        /// </summary>
        private bool doneWithInto;
        /// <summary>
        /// Set by StartGame; it makes Draw run the closing fade.
        /// </summary>
        private bool readyToFinish;

        public bool startedTheme;
        /// <summary>
        /// playedSound makes Draw play the intro logo sound only once.
        /// </summary>
        public bool playedSound;
        #endregion
        /// <summary>
        /// Runs when a menu item is chosen and receives the item's tag. Most branches only set
        /// screen flags; "Local" opens map select, and "Quit" ends the game through
        /// game.isFinished.
        /// </summary>
        private void menu_callback(object newPhase)
        {
            String sPhase = (String)newPhase;

            if (sPhase.Equals("Quit"))
            {
                game.isFinished = true;
                return;
            }
            else if (sPhase.Equals("Local"))
            {
                // selectedMap keeps its last value, so map select reopens on the previous map with
                // that map's suggested length.
                mainMenu.Reset();
                isMapSelect = true;
                UpdateMapSelectBounds();
                FigureStrings();
                gameLength = suggestedLengths[selectedMap];
                return;
            }
            else if (sPhase.Equals("Two Players"))
            {
                // These tags skip map select and open the team screen with a fixed seat count and
                // all four teams free.
                startingGame = true;
                numPlayers = 2;
                availableColors = new List<int>();
                availableColors.Add(0);
                availableColors.Add(1);
                availableColors.Add(2);
                availableColors.Add(3);
                return;
            }
            else if (sPhase.Equals("Three Players"))
            {
                startingGame = true;
                numPlayers = 3;
                availableColors = new List<int>();
                availableColors.Add(0);
                availableColors.Add(1);
                availableColors.Add(2);
                availableColors.Add(3);
                return;
            }
            else if (sPhase.Equals("Four Players"))
            {
                startingGame = true;
                numPlayers = 4;
                availableColors = new List<int>();
                availableColors.Add(0);
                availableColors.Add(1);
                availableColors.Add(2);
                availableColors.Add(3);
                return;
            }
            else if (sPhase.Equals("CancelToMain"))
            {
                // Leaves map select, clears playerData when it has players, and rebuilds the menu
                // items.
                isMapSelect = false;
                mainMenu.Reset();

                if(playerData.NumPlayers != 0)
                    playerData.Reset();

                mainMenu.AddItem("New Game", new MenuHandler(menu_callback), "Local");
                mainMenu.AddItem("Game Options", new MenuHandler(menu_callback), "Options");
                mainMenu.AddItem("Sound Options", new MenuHandler(menu_callback), "Sound");
                mainMenu.AddItem("Controls", new MenuHandler(menu_callback), "Controls");
                mainMenu.AddItem("Quit", new MenuHandler(menu_callback), "Quit");
                menuOffset = new Vector2((game.Viewport.Width - mainMenu.Bounds.Width) / 2f, INPUT_DELAY); //yset = 250
            }
            else if (sPhase.Equals("Options"))
            {

                // setCheckpoint runs first, so that DoneWithMenu can revert to it when the menu
                // closes with Cancel.
                game.optionsMenu.SetCancelCallback(new OptionsMenu.OptionsCompleteMethod(DoneWithMenu), "Cancel");
                game.optionsMenu.SetOkCallback(new OptionsMenu.OptionsCompleteMethod(DoneWithMenu), "Ok");
                game.options.setCheckpoint();
                showingOptions = true;
            }
            else if (sPhase.Equals("Sound"))
            {
                game.audioMenu.SetCancelCallback(new AudioMenu.OptionsCompleteMethod(DoneWithMenu), "Cancel");
                game.audioMenu.SetOkCallback(new AudioMenu.OptionsCompleteMethod(DoneWithMenu), "Ok");
                game.options.setCheckpoint();
                showingAudio = true;
            }
            else if (sPhase.Equals("Controls"))
            {
                showingKBControls = true;
                // Starts every slot's delay, so the press that chose Controls does not also close
                // the page.
                for (int j = 0; j < delayAnalog.Length; j++)
                {
                    previousGT[j] = game.curTime;
                    delayAnalog[j] = true;
                }
            }
            else if (sPhase.Equals("Credits"))
            {
                // Positions the credits from the current time before the credits branch starts
                // updating them.
                creditsScreen.CalculateInitialBounds(game.curTime, game);
                showCredits = true;
            }
        }

        /// <summary>
        /// Close callback shared by the options and audio menus. It clears both flags, then saves
        /// on "Ok" and reverts to the checkpoint for any other argument.
        /// </summary>
        public void DoneWithMenu(object arg)
        {
            showingOptions = false;
            showingAudio = false;

            if ((string)arg == "Ok")
            {
                game.options.save();
            }
            else
            {
                game.options.revertToCheckpoint();
            }
        }

        #region PlayerSelection

        /// <summary>
        /// finds player # who doesn't have a team selected and isn't a gamepad
        /// </summary>
        private int GetNextAvailablePlayerIndex()
        {
            // A seat counts as taken by a pad when that pad is connected; slot 4 keeps a default,
            // unconnected state. Only seats 0 to 3 can be returned. Example: with pad 0 connected
            // and seat 1 without a team, the result is 1; it is -1 when every seat has a team or a
            // pad.
            bool[] isPopulated = new bool[teamSelections.Length];
            for (int i = 0; i < isPopulated.Length; i++)
            {
                GamePadState padState = new GamePadState();
                switch (i)
                {
                    case 0:
                        padState = GamePad.GetState(PlayerIndex.One);
                        break;
                    case 1:
                        padState = GamePad.GetState(PlayerIndex.Two);
                        break;
                    case 2:
                        padState = GamePad.GetState(PlayerIndex.Three);
                        break;
                    case 3:
                        padState = GamePad.GetState(PlayerIndex.Four);
                        break;
                    default:
                        break;
                }

                if (padState.IsConnected)
                {
                    isPopulated[i] = true;
                }
            }
            for (int i = 0; i < teamSelections.Length - 1; i++)
            {
                if (teamSelections[i] == -1 && !isPopulated[i])
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Checks all five slots, so a team the mouse is holding in slot 4 also counts as picked.
        /// </summary>
        private bool CheckIfTeamIsAlreadyPicked(int teamNumber)
        {
            for (int i = 0; i < teamSelections.Length; i++)
            {
                if (teamSelections[i] == teamNumber)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts the seat's panel at row 0 and adds its player with the color's loadout of five
        /// dwarves. It then sends any other coin in the same column back to the middle.
        /// </summary>
        private void SetUpTeamForAddedPlayer(int playerIndex)
        {
            currentDwarfSelection[playerIndex] = 0;
            DwarfType[] playerConfig = new DwarfType[5];
            switch ((PlayerColor)(teamSelections[playerIndex] + 1))
            {
                case PlayerColor.RED:
                    playerConfig[0] = DwarfType.MINER;
                    playerConfig[1] = DwarfType.MINER;
                    playerConfig[2] = DwarfType.FIGHTER;
                    playerConfig[3] = DwarfType.FIGHTER;
                    playerConfig[4] = DwarfType.SCOUT;
                    break;
                case PlayerColor.BLUE:
                    playerConfig[0] = DwarfType.MINER;
                    playerConfig[1] = DwarfType.MINER;
                    playerConfig[2] = DwarfType.MINER;
                    playerConfig[3] = DwarfType.FIGHTER;
                    playerConfig[4] = DwarfType.SCOUT;
                    break;
                case PlayerColor.GREEN:
                    playerConfig[0] = DwarfType.MINER;
                    playerConfig[1] = DwarfType.FIGHTER;
                    playerConfig[2] = DwarfType.FIGHTER;
                    playerConfig[3] = DwarfType.SCOUT;
                    playerConfig[4] = DwarfType.SCOUT;
                    break;
                case PlayerColor.YELLOW:
                    playerConfig[0] = DwarfType.MINER;
                    playerConfig[1] = DwarfType.MINER;
                    playerConfig[2] = DwarfType.FIGHTER;
                    playerConfig[3] = DwarfType.SCOUT;
                    playerConfig[4] = DwarfType.SCOUT;
                    break;
            }
            playerData.AddPlayer((PlayerColor)(teamSelections[playerIndex] + 1), true, (PlayerIndex)playerIndex,
                                 game.randomClass, playerConfig, false);
            for (int i = 0; i < 4; i++)
            {
                if (i != playerIndex && currentSelections[i] == currentSelections[playerIndex])
                {
                    currentSelections[i] = 2;
                }
            }
        }

        /// <summary>
        /// Returns from the team screen to map select. It rebuilds the map-select layout, resets
        /// every seat, and removes all four colors from playerData, zeroing NumPlayers and
        /// selected. availableColors is refilled when the team screen opens again.
        /// </summary>
        private void CancelToMapSelect()
        {
            MenuSounds.Cancel.Play();
            #region functionality

            mainMenu.Reset();
            isMapSelect = true;
            UpdateMapSelectBounds();
            FigureStrings();
            gameLength = suggestedLengths[selectedMap];
            menuOffset = new Vector2((game.Viewport.Width - mainMenu.Bounds.Width) / 2f, INPUT_DELAY); //yset = 250

            #endregion
            #region remove added players

            for (int j = 0; j < teamSelections.Length; j++)
            {
                teamSelections[j] = -1;
            }
            for (int j = 0; j < currentSelections.Length; j++)
            {
                currentSelections[j] = 2;
            }

            for (int j = 0; j < readyState.Length; j++)
            {
                readyState[j] = false;
            }

            playerData.RemovePlayer(PlayerColor.RED);
            playerData.RemovePlayer(PlayerColor.BLUE);
            playerData.RemovePlayer(PlayerColor.GREEN);
            playerData.RemovePlayer(PlayerColor.YELLOW);

            playerData.NumPlayers = 0;
            selected = 0;

            #endregion
            startingGame = false;
            
        }

        private void StartGame()
        {
            #region ready?
            // The ready count over seats 0 to 3 must equal playerData.NumPlayers, and there must
            // be at least one player.
            int readyCount = 0;
            for (int j = 0; j < 4; j++)
            {
                if (readyState[j])
                    readyCount++;
            }
            if (readyCount == playerData.NumPlayers)
            {
                readyToStart = true;
            }
            #endregion
            if (readyToStart && playerData.NumPlayers > 0)
            {
                RoundStart.GameStart.Play();
                #region Add AI Bots

                // Fills the remaining seats from the front of availableColors, passing false as
                // AddPlayer's second argument and pad index 0. Example: on map 6 with one seat on
                // team 1, numPlayers is 3 and availableColors is [0, 2, 3], so teams 0 and 2 are
                // added, leaving [3].
                while (numPlayers - selected > 0)
                {
                    playerData.AddPlayer((PlayerColor)(availableColors[0] + 1), false, (PlayerIndex)0, game.randomClass, null, false);
                    selected++;
                    availableColors.RemoveAt(0);
                }

                #endregion

                // The chosen map name and turn count go to playerData for the next phase.
                playerData.mapName = mapNames[selectedMap];
                playerData.numberOfTurns = gameLength;
                nextPhase = PhaseType.LOCAL_GAME;

                // readyToFinish starts the fade in Draw, which then sets isFinished; the theme
                // stops at once.
                readyToFinish = true;
                menutheme.Stop(AudioStopOptions.Immediate);
            }
        }

        #endregion playerselection

        #region MouseHandling
        /// <summary>
        /// Hovering a piece of the menu bar or the credits button makes it the current item, and a
        /// held left button selects it. The method is gated by slot 4's delay, which restarts after
        /// each selection, so a held button fires at most once per 250 ms.
        /// </summary>
        private void CheckCursorForMenuBar()
        {
            if (delayAnalog[4])
            {
                if (game.curTime >= (previousGT[4] + INPUT_DELAY))
                {
                    delayAnalog[4] = false;
                }
                else
                {
                    return;
                }
            }
            int mouseX = game.mouseState.X;
            int mouseY = game.mouseState.Y;

            Rectangle singleBounds = new Rectangle();
            Rectangle multiBounds = new Rectangle();
            Rectangle controlBounds = new Rectangle();
            Rectangle soundBounds = new Rectangle();
            Rectangle quitBounds = new Rectangle();

            // Same geometry as the bar in Draw: pieces 150, 215, 240, 170 and 140 wide, starting
            // from a left edge centred on 915 pixels.
            int leftSide = (int) ((game.TitleSafeArea.Width - 915)*.5f) + game.TitleSafeArea.Left;
            int bottom = game.TitleSafeArea.Bottom - 84;
            singleBounds = new Rectangle(leftSide, bottom, 150, 64);
            leftSide += 150;
            multiBounds = new Rectangle(leftSide, bottom, 215, 64);
            leftSide += 215;
            controlBounds = new Rectangle(leftSide, bottom, 240, 64);
            leftSide += 240;
            soundBounds = new Rectangle(leftSide, bottom, 170, 64);
            leftSide += 170;
            quitBounds = new Rectangle(leftSide, bottom, 140, 64);

            bool mouseHandled = false;

            if (singleBounds.Contains(mouseX, mouseY))
            {
                // currentElement indices follow the Load order, from 0 for New Game through 5 for
                // Credits.
                mainMenu.currentElement = 0;
                mouseHandled = true;
            }
            else if (multiBounds.Contains(mouseX, mouseY))
            {
                mainMenu.currentElement = 1;
                mouseHandled = true;
            }
            else if (controlBounds.Contains(mouseX, mouseY))
            {
                mainMenu.currentElement = 2;
                mouseHandled = true;
            }
            else if (soundBounds.Contains(mouseX, mouseY))
            {
                mainMenu.currentElement = 3;
                mouseHandled = true;
            }
            else if (quitBounds.Contains(mouseX, mouseY))
            {
                mainMenu.currentElement = 4;
                mouseHandled = true;
            }
            else if (creditBounds.Contains(mouseX, mouseY))
            {
                mainMenu.currentElement = 5;
                mouseHandled = true;
            }

            // ButtonState has only Pressed and Released, so this means the left button is down.
            if (mouseHandled && game.mouseState.LeftButton != ButtonState.Released)
            {
                mainMenu.SelectCurrentItem();
                delayAnalog[4] = true;
                previousGT[4] = game.curTime;
            }
        }
        #endregion MouseHandling

        #region MapSelectHandlers
        /// <summary>
        /// Builds the map-select layout outward from the wood frame. The minimap sits inside the
        /// frame, the name and player count go below it, the game length below those, and the
        /// description box to its right. Cancel, Accept and Tutorial are right-aligned on the
        /// length line, with Cancel and Accept each keeping a square of their text height to their
        /// left. mapNameBounds is measured from the current map name, so this reruns on every map
        /// change.
        /// </summary>
        private void UpdateMapSelectBounds()
        {
            mapWoodFrameBounds = new Rectangle(0, -40, mapWoodFrame.Width, mapWoodFrame.Height);
            miniMapBounds = new Rectangle(mapWoodFrameBounds.Left + 12, mapWoodFrameBounds.Top + 176, 410, 344);
            mapSelectHeaderBounds = new Rectangle(
                (int)((game.Viewport.Width - mapSelectHeader.Width) * .5f),
                20, mapSelectHeader.Width, mapSelectHeader.Height);
            mapNameBounds = new Rectangle(
                mapWoodFrameBounds.Left + 60,
                mapWoodFrameBounds.Bottom + 40, 
                (int)menuFontSmall.MeasureString(mapNames[selectedMap] + " -").X, (int)menuFontSmall.MeasureString(mapNames[selectedMap]).Y);
            mapPlayersBounds[0] = new Rectangle(
                mapNameBounds.Right + 20, mapNameBounds.Top + 8, 30, 30);
            mapPlayersBounds[1] = new Rectangle(
                mapPlayersBounds[0].Right,
                mapNameBounds.Top,
                (int)(menuFontSmall.MeasureString(" Players").X + 30), (int)(menuFontSmall.MeasureString(" Players").Y));
            gameLengthBounds[0] = new Rectangle(
                mapNameBounds.Left,
                mapPlayersBounds[1].Bottom + 20,
                (int)(menuFontSmall.MeasureString("Game Length:").X + 30), (int)(menuFontSmall.MeasureString("Game Length:").Y));
            gameLengthBounds[1] = new Rectangle(
                gameLengthBounds[0].Right - 10,
                gameLengthBounds[0].Top + 8,
                30, 30);
            gameLengthBounds[2] = new Rectangle(
                gameLengthBounds[1].Right,
                gameLengthBounds[0].Top + 8,
                30, 30);
            mapDescriptionBounds = new Rectangle(
                mapWoodFrameBounds.Right + 40,
                mapWoodFrameBounds.Top + 176,
                game.Viewport.Width - mapWoodFrameBounds.Width - 80 , 344);
            Vector2 cancelMeasure = (game.tinyMenuFont.MeasureString(" Cancel "));
            Vector2 acceptMeasure = (game.tinyMenuFont.MeasureString(" Accept "));
            // Measured with the Off label, which is one character longer than the On label.
            Vector2 tutorialMeasure = (game.tinyMenuFont.MeasureString(" Tutorial: Off "));
            cancelBounds[1] = new Rectangle(
                game.Viewport.Width - (int)cancelMeasure.X - 40, 
                gameLengthBounds[0].Top + 10, (int)cancelMeasure.X, (int)cancelMeasure.Y);
            cancelBounds[0] = new Rectangle(
                cancelBounds[1].Left - (int)cancelMeasure.Y, 
                cancelBounds[1].Top, 
                (int)cancelMeasure.Y, (int)cancelMeasure.Y);
            acceptBounds[1] = new Rectangle(
                cancelBounds[0].Left - (int)acceptMeasure.X - 10, 
                cancelBounds[1].Top,
                (int)acceptMeasure.X, (int)acceptMeasure.Y);
            acceptBounds[0] = new Rectangle(
                acceptBounds[1].Left - (int)acceptMeasure.Y, 
                acceptBounds[1].Top,
                (int)acceptMeasure.Y, (int)acceptMeasure.Y);
            tutorialBounds = new Rectangle(
                acceptBounds[0].Left - (int)tutorialMeasure.X - 10, 
                cancelBounds[1].Top,
                (int)tutorialMeasure.X, (int)tutorialMeasure.Y);
            // The team screen's Accept and Cancel stand one above the other in the top right
            // corner: beside the team columns, whose click areas run the full screen height, and
            // clear of map select's buttons, so the click that cancels is not read there again.
            acceptGameBounds = new Rectangle(
                game.Viewport.Width - (int)acceptMeasure.X - 10, 20,
                (int)acceptMeasure.X, (int)acceptMeasure.Y);
            cancelGameBounds = new Rectangle(
                game.Viewport.Width - (int)cancelMeasure.X - 10, acceptGameBounds.Bottom,
                (int)cancelMeasure.X, (int)cancelMeasure.Y);
        }

        private void UpdateMapSelectCursorBounds()
        {
            // The arrows wobble by sin(t × 0.015) × 3 pixels, truncated to an int. One cycle takes
            // about 419 ms of previousCursorGT.
            cursorDeltaX = (int)((float)Math.Sin(previousCursorGT * 3 * .005f) * 3f);
            if (mapSelectCursorLoc == 0)
            {
                mapCursorBounds[0] = new Rectangle(
                    mapNameBounds.Left - 30 - cursorDeltaX, mapNameBounds.Top, 25, mapNameBounds.Height);
                mapCursorBounds[1] = new Rectangle(
                    mapPlayersBounds[1].Right - 20 + cursorDeltaX, mapNameBounds.Top, 25, mapNameBounds.Height);
            }
            else
            {
                mapCursorBounds[0] = new Rectangle(
                    gameLengthBounds[0].Left - 30 - cursorDeltaX, gameLengthBounds[0].Top, 25, gameLengthBounds[0].Height);
                mapCursorBounds[1] = new Rectangle(
                    gameLengthBounds[2].Right + 5 + cursorDeltaX, gameLengthBounds[0].Top, 25, gameLengthBounds[0].Height);
            }
        }

        /// <summary>
        /// Greedy word wrap. Characters are added one at a time and measured, and when the width
        /// reaches the box width less 40 (Draw indents the text 20 pixels), the text is cut at its
        /// last space and i steps back to that space. Example: "the caves" overflowing at "s" has
        /// its space at 3, so i moves back 9 - 3 - 1 = 5 places and the next line starts at "c".
        /// </summary>
        void FigureStrings()
        {
            lines.Clear();
            string tempstring = "";
            char[] chars = mapDescriptions[selectedMap].ToCharArray();
            Vector2 size = Vector2.Zero;
            for (int i = 0; i < chars.Length; i++)
            {
                tempstring = tempstring + chars[i];
                size = menuFontDescriptions.MeasureString(tempstring);
                if (size.X >= mapDescriptionBounds.Width - 40)
                {
                    int space = tempstring.LastIndexOf(" ");
                    i -= (tempstring.Length - space - 1);
                    tempstring = tempstring.Substring(0, space);
                    // Strings are immutable, so reassigning tempstring right after leaves the
                    // stored line as it is. The line has no trailing space because Substring
                    // stops before it.
                    lines.Add(tempstring);
                    tempstring = "";
                }
                // The last character flushes the remaining text as the final line.
                if (i == chars.Length - 1)
                {
                    lines.Add(tempstring);
                    break;
                }

            }
        }
        #endregion
    }
}
