/*
 * Sets up and runs the game's main loop on top of the XNA Game class. The constructor builds the
 * 1280x720 graphics device settings, five input handlers (four bound to gamepad buttons, one to
 * the keyboard), the XACT audio engine with its sound and wave banks, the phase manager and the
 * options. Initialize prepares the phase manager and tilesets, then the framework calls
 * LoadContent, which loads a few assets at once and starts a second thread that fills the
 * remaining public texture and font fields and finally sets DoneLoadingContent. Each Update
 * applies any deferred fullscreen switch, refreshes the mouse, time and safe-area rectangles,
 * ticks audio and then hands the frame to the phase manager, which also does all of the drawing.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using DelveDeeper.Utilities;
using DelveDeeper.GamePhases;

namespace DelveDeeper
{
    /// <summary>
    /// Because this derives from Game, the framework calls Initialize once, which in turn calls
    /// LoadContent, and then repeats Update and Draw every frame; the public fields below are the
    /// state those calls share.
    /// </summary>
    public class DelveDeeper : Microsoft.Xna.Framework.Game
    {
        //various constants
        private const float TILE_WIDTH = 350f;
        private const float TILE_LENGTH = 402f;

        /// <summary>
        /// Set by ToggleFullScreen and cleared by the next Update, so the mode switch always
        /// happens at the start of a frame rather than wherever the request was made.
        /// </summary>
        bool deferredFullscreenToggle;

        //loading status variable
        public bool DoneLoadingContent;

        /// <summary>
        /// Mutable integer pair; as a value type it is copied on assignment and defaults to (0,0).
        /// </summary>
        public struct Vec2Int
        {
            public int X;
            public int Y;
        }

        //these are all tileset textures
        //sorted by tileset then terrain then type

        //but first here's the background
        public Texture2D blankTexture;
        /// <summary>
        /// This texture and most of the fields below are assigned on the loading thread in
        /// LoadFutureContent, so they can still be null while DoneLoadingContent is false;
        /// blankTexture and goldScoreSparkleTexture are loaded earlier, in LoadContent.
        /// </summary>
        public Texture2D dwarfTexture;

        public Texture2D A_button;
        public Texture2D B_button;
        public Texture2D Start_button;

        /// <summary>
        /// Created with four slots in the constructor and filled by index, 0 to 3, on the loading
        /// thread, one coin texture per slot.
        /// </summary>
        public Texture2D[] PlayerCoins;

        public Texture2D dwarfPortraits;
        public Texture2D dwarfObjects;
        public Texture2D freeCameraTexture;
        public Texture2D readyTexture;
        public Texture2D portraitBG;
        public Texture2D boxAndChains;
        public Texture2D goldScoreSparkleTexture;

        public Texture2D sheet_background;

        //these are listed in the order they get drawn for convenience
        //for instance, the "cross" orientation dirt roads appear right away in the following tileset:

        //sheet_background:
        //       0      - off screen textures
        //       1      - empty space
        
        //sheet_null:
        //dirt:
        //       2      - null tiles
        
        //stone:
        //       3      - null tiles
        
        //deepstone:
        //       4      - null tiles
        
        //sheet_crook:
        //stone:  
        //       5         - crook roads
        
        //deepstone:
        //       6         - crook roads
        
        //sheet_cross:    
        //dirt:   
        //       7         - cross roads
        
        //stone:  
        //       8         - cross roads
        
        //sheet_fork:     
        //dirt:   
        //       9         - fork roads
        
        //stone:  
        //       10         - fork roads
        
        //sheet_jog:      
        //stone:  
        //       11        - jog roads
        
        //deepstone:
        //       12        - jog roads
        
        //sheet_joint:    
        //left:   
        //dirt:   
        //       13        - joint roads facing 'up/left'
        
        //stone:  
        //       14        - joint roads facing 'up/left'
        
        //deepstone:
        //       15        - joint roads facing 'up/left'

        //right:  
        //dirt:   
        //       16        - joint roads facing 'up/right'

        //stone:  
        //       17        - joint roads facing 'up/right'

        //deepstone:
        //       18        - joint roads facing 'up/right'

        //sheet_manifold: 
        //dirt:   
        //       19        - manifold_roads

        //stone:  
        //       20        - manifold_roads

        //sheet_split:    
        //dirt:   
        //       21        - split roads

        //stone:  
        //       22        - split roads

        //sheet_straight: 
        //dirt:   
        //       23        - straight roads
        
        //stone:  
        //       24        - straight roads

        //deep stone:
        //       25      - straight roads

        public Texture2D sheet_null_dirt;
        public Texture2D sheet_null_stone;
        public Texture2D sheet_null_deep;

        public Texture2D sheet_crook_stone;
        public Texture2D sheet_crook_deep;

        public Texture2D sheet_cross_dirt;
        public Texture2D sheet_cross_stone;

        public Texture2D sheet_fork_dirt;
        public Texture2D sheet_fork_stone;

        public Texture2D sheet_jog_stone;
        public Texture2D sheet_jog_deep;

        public Texture2D sheet_joint_left_dirt;
        public Texture2D sheet_joint_left_stone;
        public Texture2D sheet_joint_left_deep;

        public Texture2D sheet_joint_right_dirt;
        public Texture2D sheet_joint_right_stone;
        public Texture2D sheet_joint_right_deep;

        public Texture2D sheet_manifold_dirt;
        public Texture2D sheet_manifold_stone;

        public Texture2D sheet_split_dirt;
        public Texture2D sheet_split_stone;
        
        public Texture2D sheet_straight_dirt;
        public Texture2D sheet_straight_stone;
        public Texture2D sheet_straight_deep;

        /// <summary>
        /// Supports, stairs and gold minerals come in all three terrains, gems only in stone and
        /// deep, and mithril only in deep, matching the files LoadFutureContent loads.
        /// </summary>
        public Texture2D supports_bridges_dirt;
        public Texture2D supports_bridges_stone;
        public Texture2D supports_bridges_deep;

        public Texture2D miningCampTexture;
        public Texture2D lanternTexture;
        public Texture2D bgincidentalTexture;
        public Texture2D treasureTexture;
        public Texture2D treasurePileTexture;
        public Texture2D relicTexture;
        public Texture2D cursorTexture;
        public Texture2D stairTextureDirt;
        public Texture2D stairTextureStone;
        public Texture2D stairTextureDeep;
        public Texture2D mineralGoldDirtTexture;
        public Texture2D mineralGoldStoneTexture;
        public Texture2D mineralGoldDeepTexture;
        public Texture2D mineralGemStoneTexture;
        public Texture2D mineralGemDeepTexture;
        public Texture2D mineralMithrilDeepTexture;
        public Texture2D outerHexTexture;
        public Texture2D monsterPortraits;
        public Texture2D controlTexture;
        public Texture2D keyboardTexture;
        public Texture2D menuBG;
        public Texture2D smallBG;
        public Texture2D treasureSmallTexture;
        public Texture2D treasureNumbersTexture;
        public Texture2D normalNumbersTexture;
        public Texture2D bannerTexture;
        public Texture2D relicAlphaTexture;
        public Texture2D warningAxeTexture;
        public Texture2D warningAxeAlphaTexture;
        public Texture2D treasureAlphaTexture;
        public Texture2D mouseCursorTexture;
        public Texture2D buttonsTexture;
        public Texture2D slimeTexture;
        public Texture2D goblinTexture;
        public Texture2D jellyTexture;
        public Texture2D cubeTexture;
        public Texture2D bowieTexture;
        public Texture2D darkGuardTexture;
        public Texture2D darkDivinerTexture;
        public Texture2D grayRatmancerTexture;
        public Texture2D greenRatmancerTexture;
        public Texture2D mimicTexture;
        public Texture2D greenDragonTexture;
        public Texture2D redDragonTexture;
        public Texture2D blackDragonTexture;
        // Read only by the level editor; the incidental sheets are the ones Bazaar, Bank and Fairy load.
        public Texture2D bazaarTexture, beholderTexture, bankTexture, gnomeTexture, fountainTexture, fairyTexture;
        public Texture2D pinkDragonTexture, gnightTexture;
        public Texture2D lockTexture;

        //the spritebatch and menu fonts
        public SpriteBatch spriteBatch;

        //fonts for larger text
        public SpriteFont menuFont;
        /// <summary>
        /// Loaded in LoadContent before the loading thread starts, so this is the one font that can
        /// be drawn while the rest are still loading.
        /// </summary>
        public SpriteFont largeMenuFont;
        public SpriteFont smallMenuFont;
        public SpriteFont tinyMenuFont;

        /// <summary>
        /// Both fonts are assigned on the loading thread, after the three ds fonts.
        /// </summary>
        public SpriteFont cookies14;
        public SpriteFont cookies12;


        //The storage device used to save/load your stuffs.
        public StorageDevice device;

        //The Input Handlers
        private InputHandler I1, I2, I3, I4, I5;
        /// <summary>
        /// Replaced at the start of every Update; before the first Update it holds the default
        /// MouseState, whose position is (0,0).
        /// </summary>
        public MouseState mouseState;
        /// <summary>
        /// Indices 0 to 3 carry the gamepad bindings and index 4 the keyboard bindings, as set up
        /// in the constructor loop.
        /// </summary>
        public InputHandler[] handlers;

        //sound stuffs!
        public AudioEngine audioEngine;
        public SoundBank effects;
        public SoundBank music;
        public WaveBank effectWaves;
        public WaveBank musicWaves;
        /// <summary>
        /// Created once with the parameterless constructor and shared through this field.
        /// </summary>
        public System.Random randomClass;

        public Microsoft.Xna.Framework.Audio.AudioCategory musicCat;
        public Microsoft.Xna.Framework.Audio.AudioCategory effectCat;

        public Cursor cursor;

        /// <summary>
        /// Total game time in milliseconds, refreshed at the start of each Update.
        /// </summary>
        public double curTime;
        
        /// <summary>
        /// When true, the next Update calls Exit; the rest of that Update still runs after the
        /// call, because nothing returns early.
        /// </summary>
        public bool isFinished;

        //The Stack of GamePhases
        public GamePhaseManager gamePhaseManager;

        // Options
        public GameOptions options;
        public OptionsMenu optionsMenu;
        public AudioMenu audioMenu;

        public int SafeAreaPadding = 20;
        
        GraphicsDeviceManager graphics;

        /// <summary>
        /// These three rectangles stay empty until the first Update computes them from the back
        /// buffer.
        /// </summary>
        public Rectangle TitleSafeArea { get; set; }
        public Rectangle TVSafeArea { get; set; }
        public Rectangle Viewport { get; set; }
        
        /// <summary>
        /// Everything here runs before Initialize, so no content has been loaded yet; only the
        /// device settings, input bindings, audio files and options are prepared.
        /// </summary>
        public DelveDeeper()
        {
            graphics = new GraphicsDeviceManager(this);
            // Because of the Math.Min in the handler below, a lower sample count passes through
            // unchanged: a request of 2 stays 2, while 32 becomes 4.
            graphics.PreferMultiSampling = true;
            // MonoGame asks a new GL context for 32 samples, which most devices refuse; every
            // OpenGL 3 device must give 4, so that is the count multisampling asks for.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = Math.Min(e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount, 4);
            // This is only the preferred size; Update reads the actual back buffer size each
            // frame, so the safe areas follow whatever size the device really has.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            graphics.ApplyChanges();

            // mouseState has not been read yet here, so the cursor starts at (0,0) until the first
            // Update moves it.
            cursor = new Cursor(new Vector2(mouseState.X, mouseState.Y));
            
            this.Window.Title = "Delve Deeper Demo";

            DoneLoadingContent = false;

            PlayerCoins = new Texture2D[4];

            //make the handlers!
            //four for gamepads and one for the keyboard
            I1 = new InputHandler();
            I2 = new InputHandler();
            I3 = new InputHandler();
            I4 = new InputHandler();
            I5 = new InputHandler();
            // The five handlers are kept both in I1 to I5 and in this array, so both names refer
            // to the same objects.
            handlers = new InputHandler[5];

            handlers[0] = I1;
            handlers[1] = I2;
            handlers[2] = I3;
            handlers[3] = I4;
            handlers[4] = I5;

            // Several commands get two triggers, so either one fires them: DOWN comes from the
            // D-pad or the left stick on a pad, and from the Down arrow or S on the keyboard.
            for(int j = 0; j < handlers.Length; j++)
            {
                // Index 4 is the keyboard handler, so it alone gets Keys bindings; every other
                // index gets the same set of gamepad Buttons.
                if (j != 4)
                {
                    handlers[j].RegisterTrigger(Command.CANCEL, Buttons.B);

                    handlers[j].RegisterTrigger(Command.DOWN, Buttons.DPadDown);
                    handlers[j].RegisterTrigger(Command.DOWN, Buttons.LeftThumbstickDown);

                    handlers[j].RegisterTrigger(Command.UP, Buttons.DPadUp);
                    handlers[j].RegisterTrigger(Command.UP, Buttons.LeftThumbstickUp);

                    handlers[j].RegisterTrigger(Command.RIGHT, Buttons.DPadRight);
                    handlers[j].RegisterTrigger(Command.RIGHT, Buttons.LeftThumbstickRight);

                    handlers[j].RegisterTrigger(Command.LEFT, Buttons.DPadLeft);
                    handlers[j].RegisterTrigger(Command.LEFT, Buttons.LeftThumbstickLeft);

                    handlers[j].RegisterTrigger(Command.SELECT, Buttons.A);

                    handlers[j].RegisterTrigger(Command.ENDTURN, Buttons.Y);

                    handlers[j].RegisterTrigger(Command.PAUSE, Buttons.Start);

                    handlers[j].RegisterTrigger(Command.ZOOMIN, Buttons.RightTrigger);
                    handlers[j].RegisterTrigger(Command.ZOOMOUT, Buttons.LeftTrigger);

                    handlers[j].RegisterTrigger(Command.TOGGLEGRID, Buttons.X);
                }
                else
                {
                    // On the keyboard, CANCEL is Escape, PAUSE is F1, TOGGLEGRID is F2, ENDTURN is
                    // Q, and zoom uses the plus and minus keys.
                    handlers[j].RegisterTrigger(Command.CANCEL, Keys.Escape);

                    handlers[j].RegisterTrigger(Command.DOWN, Keys.Down);
                    handlers[j].RegisterTrigger(Command.DOWN, Keys.S);

                    handlers[j].RegisterTrigger(Command.UP, Keys.W);
                    handlers[j].RegisterTrigger(Command.UP, Keys.Up);

                    handlers[j].RegisterTrigger(Command.RIGHT, Keys.Right);
                    handlers[j].RegisterTrigger(Command.RIGHT, Keys.D);

                    handlers[j].RegisterTrigger(Command.LEFT, Keys.A);
                    handlers[j].RegisterTrigger(Command.LEFT, Keys.Left);

                    // SELECT has two keys, Enter or Space, while the gamepad uses only A.
                    handlers[j].RegisterTrigger(Command.SELECT, Keys.Enter);
                    handlers[j].RegisterTrigger(Command.SELECT, Keys.Space);

                    handlers[j].RegisterTrigger(Command.PAUSE, Keys.F1);

                    handlers[j].RegisterTrigger(Command.ZOOMIN, Keys.OemPlus);
                    handlers[j].RegisterTrigger(Command.ZOOMOUT, Keys.OemMinus);

                    handlers[j].RegisterTrigger(Command.TOGGLEGRID, Keys.F2);

                    handlers[j].RegisterTrigger(Command.ENDTURN, Keys.Q);
                }
            }

            randomClass = new System.Random();
 
            // With this set, Guide.IsTrialMode reports true, so any trial-mode checks behave as
            // though the game were running as a trial.
            Guide.SimulateTrialMode = true;

            // Must be set before the first Content.Load, which happens in LoadContent.
            Content.RootDirectory = "Content";


            //gamePhase!
            gamePhaseManager = new GamePhaseManager(this, graphics);
            // The phase manager gets both the game and the graphics manager; its Init, Load,
            // UpdateManager and DrawManager are called from the overrides below.
            optionsMenu = new OptionsMenu(this);
            audioMenu = new AudioMenu(this);

            //SOUND!
            audioEngine = new AudioEngine("Content\\Audio\\DelveDeeper.xgs");
            // These paths are opened directly by the audio classes, not through the
            // ContentManager, so the Content folder is spelled out in each one.
            effects = new SoundBank(audioEngine, "Content\\Audio\\Effects.xsb");
            effectWaves = new WaveBank(audioEngine, "Content\\Audio\\Effects.xwb");
            music = new SoundBank(audioEngine, "Content\\Audio\\Music.xsb");
            musicWaves = new WaveBank(audioEngine, "Content\\Audio\\Music.xwb");

            // Categories are looked up by name, so these strings have to match the categories
            // defined in the .xgs project.
            musicCat = audioEngine.GetCategory("Music");
            effectCat = audioEngine.GetCategory("Effects");

            // The saved volumes are pushed to the categories as soon as they exist.
            options = new GameOptions();
            options.SetGame(this);

            // Receives both sound banks, effects first and music second.
            Utilities.Sound.Initialize(effects, music);
        }

            protected override void Initialize()
        {
            // Both calls run before base.Initialize, which is what calls LoadContent, so they
            // happen before any asset is loaded.
            gamePhaseManager.Init();
            LocalGamePhase.InitTilesets();

            base.Initialize();
        }
        
        /// <summary>
        /// Loads only what the first frames need on the game thread, then returns while a second
        /// thread loads everything else.
        /// </summary>
        protected override void LoadContent()
        {
            // The phase manager loads first, ahead of the game's own assets.
            gamePhaseManager.Load();

            blankTexture = Content.Load<Texture2D>("Fonts/blank");
            
            //DEBUG FONT!
            largeMenuFont = this.Content.Load<SpriteFont>(@"Fonts\ds72");

            goldScoreSparkleTexture = Content.Load<Texture2D>(@"Sprites\goldscoresparkle");

            // The sprite batch is created here, on the game thread, before the loading thread
            // starts.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Running LoadFutureContent on its own thread lets Update and Draw keep running with
            // the assets already loaded. Threads are foreground by default, so the process waits
            // for this thread to finish even if the game exits mid-load.
            Thread LoadFutureThread = new Thread(new ThreadStart(LoadFutureContent));
            LoadFutureThread.Start();
        }

        /// <summary>
        /// Assigns the remaining public textures and fonts one after another through the shared
        /// ContentManager, then hands the device to LocalGamePhase.Load, and sets
        /// DoneLoadingContent last, so the flag becomes true only after every assignment above has
        /// completed.
        /// </summary>
        private void LoadFutureContent()
        {
            dwarfTexture = Content.Load<Texture2D>(@"Sprites\dwarves");

            menuFont = this.Content.Load<SpriteFont>(@"Fonts\ds48");
            smallMenuFont = this.Content.Load<SpriteFont>(@"Fonts\ds36");
            tinyMenuFont = this.Content.Load<SpriteFont>(@"Fonts\ds23");

            cookies14 = this.Content.Load<SpriteFont>(@"Fonts\cookies14pt");
            cookies12 = this.Content.Load<SpriteFont>(@"Fonts\cookies12pt");

            A_button = Content.Load<Texture2D>(@"Sprites\xboxControllerButtonA");
            B_button = Content.Load<Texture2D>(@"Sprites\xboxControllerButtonB");
            Start_button = Content.Load<Texture2D>(@"Sprites\xboxControllerStart");
            
            readyTexture = Content.Load<Texture2D>(@"Sprites\ReadyTexts");
            portraitBG = Content.Load<Texture2D>(@"Sprites\PortaitBoxSmall");

            // One coin per slot; the indices match the four entries created in the constructor.
            PlayerCoins[0] = Content.Load<Texture2D>(@"Sprites\PlayerCoin_01");
            PlayerCoins[1] = Content.Load<Texture2D>(@"Sprites\PlayerCoin_02");
            PlayerCoins[2] = Content.Load<Texture2D>(@"Sprites\PlayerCoin_03");
            PlayerCoins[3] = Content.Load<Texture2D>(@"Sprites\PlayerCoin_04");

            dwarfPortraits = Content.Load<Texture2D>(@"Sprites\dwarffaces");
            dwarfObjects = Content.Load<Texture2D>(@"Statboxes\dwarfmenuobjects");

            freeCameraTexture = Content.Load<Texture2D>(@"Statboxes\testarrows4");

            boxAndChains = Content.Load<Texture2D>(@"Sprites\TeamWoodFrame");
            
            supports_bridges_dirt = Content.Load<Texture2D>(@"Tilesets\incidentals\supports_bridges_dirt");
            supports_bridges_stone = Content.Load<Texture2D>(@"Tilesets\incidentals\supports_bridges_stone");
            supports_bridges_deep = Content.Load<Texture2D>(@"Tilesets\incidentals\supports_bridges_deep");
            stairTextureDirt = Content.Load<Texture2D>(@"Tilesets\incidentals\Stairs_Dirt");
            stairTextureStone = Content.Load<Texture2D>(@"Tilesets\incidentals\Stairs_Stone");
            stairTextureDeep = Content.Load<Texture2D>(@"Tilesets\incidentals\Stairs_Deep");
            mineralGoldDirtTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Gold_Dirt");
            mineralGoldStoneTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Gold_Stone");
            mineralGoldDeepTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Gold_Deep");
            mineralGemStoneTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Gem_Stone");
            mineralGemDeepTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Gem_Deep");
            mineralMithrilDeepTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\Minerals_Mithril_Deep");

            cursorTexture = Content.Load<Texture2D>(@"Tilesets\hexcursors");
            miningCampTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\miningcamp");
            lanternTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\lanterns");
            bgincidentalTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\backgroundincidentals");
            treasurePileTexture = Content.Load<Texture2D>(@"Sprites\treasurepiles");
            treasureSmallTexture = Content.Load<Texture2D>(@"Sprites\treasures");
            relicTexture = Content.Load<Texture2D>(@"Sprites\relics");
            relicAlphaTexture = Content.Load<Texture2D>(@"Sprites\relicsglow");

            outerHexTexture = Content.Load<Texture2D>(@"Tilesets\final\outerhexSheet");
            
            //texture for the HUD characters
            monsterPortraits = Content.Load<Texture2D>(@"Sprites\monsterfaces");

            controlTexture = Content.Load<Texture2D>(@"Backgrounds\Controls");
            keyboardTexture = Content.Load<Texture2D>(@"Backgrounds\KBControls");
            menuBG = Content.Load<Texture2D>(@"Backgrounds\MenuBG");
            smallBG = Content.Load<Texture2D>(@"Backgrounds\SmallBG");

            treasureNumbersTexture = Content.Load<Texture2D>(@"Sprites\treasurenumbers");
            normalNumbersTexture = Content.Load<Texture2D>(@"Sprites\normalnumbers");
            bannerTexture = Content.Load<Texture2D>(@"Tilesets\incidentals\banners");

            warningAxeTexture = Content.Load<Texture2D>(@"Sprites\warningcrossaxe");
            warningAxeAlphaTexture = Content.Load<Texture2D>(@"Sprites\warningspikealpha");
            treasureAlphaTexture = Content.Load<Texture2D>(@"Sprites\treasureglow");

            mouseCursorTexture = Content.Load<Texture2D>(@"Sprites\cursors");
            lockTexture = Content.Load<Texture2D>(@"Sprites\Lock");

            // Runs on the loading thread after mouseCursorTexture has been assigned.
            cursor.Load(this);

            buttonsTexture = Content.Load<Texture2D>(@"Statboxes\buttonSheet");

            slimeTexture = Content.Load<Texture2D>(@"Sprites\slimes");
            goblinTexture = Content.Load<Texture2D>(@"Sprites\goblins");
            jellyTexture = Content.Load<Texture2D>(@"Sprites\cubes");
            cubeTexture = Content.Load<Texture2D>(@"Sprites\gels");
            bowieTexture = Content.Load<Texture2D>(@"Sprites\jareth");
            darkGuardTexture = Content.Load<Texture2D>(@"Sprites\darkguard");
            darkDivinerTexture = Content.Load<Texture2D>(@"Sprites\darkdiviner");
            grayRatmancerTexture = Content.Load<Texture2D>(@"Sprites\grayRatmancer");
            greenRatmancerTexture = Content.Load<Texture2D>(@"Sprites\greenRatmancer");
            mimicTexture = Content.Load<Texture2D>(@"Sprites\mimic");
            greenDragonTexture = Content.Load<Texture2D>(@"Sprites\greenDragon");
            redDragonTexture = Content.Load<Texture2D>(@"Sprites\redDragon");
            blackDragonTexture = Content.Load<Texture2D>(@"Sprites\blackDragon");
            pinkDragonTexture = Content.Load<Texture2D>(@"Sprites\pinkDragon");
            gnightTexture = Content.Load<Texture2D>(@"Sprites\gnights");
            beholderTexture = Content.Load<Texture2D>(@"Sprites\beholder");
            bazaarTexture = Content.Load<Texture2D>(@"Tilesets\Incidentals\bazaar");
            gnomeTexture = Content.Load<Texture2D>(@"Sprites\gnomes");
            bankTexture = Content.Load<Texture2D>(@"Tilesets\Incidentals\bank");
            fairyTexture = Content.Load<Texture2D>(@"Sprites\fairy");
            fountainTexture = Content.Load<Texture2D>(@"Tilesets\Incidentals\fountain");

            // The background sheet and the road sheets are loaded last of the textures, in the
            // same order as the list in the field comments.
            sheet_background = Content.Load<Texture2D>(@"Tilesets\final\sheet_background");
            sheet_null_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_null_dirt");
            sheet_null_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_null_stone");
            sheet_null_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_null_deep");
            sheet_crook_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_crook_stone");
            sheet_crook_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_crook_deep");
            sheet_cross_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_cross_dirt");
            sheet_cross_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_cross_stone");
            sheet_fork_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_fork_dirt");
            sheet_fork_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_fork_stone");
            sheet_jog_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_jog_stone");
            sheet_jog_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_jog_deep");
            sheet_joint_left_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_left_dirt");
            sheet_joint_left_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_left_stone");
            sheet_joint_left_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_left_deep");
            sheet_joint_right_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_right_dirt");
            sheet_joint_right_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_right_stone");
            sheet_joint_right_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_joint_right_deep");
            sheet_manifold_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_manifold_dirt");
            sheet_manifold_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_manifold_stone");
            sheet_split_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_split_dirt");
            sheet_split_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_split_stone");
            sheet_straight_dirt = Content.Load<Texture2D>(@"Tilesets\final\sheet_straight_dirt");
            sheet_straight_stone = Content.Load<Texture2D>(@"Tilesets\final\sheet_straight_stone");
            sheet_straight_deep = Content.Load<Texture2D>(@"Tilesets\final\sheet_straight_deep");

            // Called only after all textures above are assigned, and before the loaded flag is
            // set.
            LocalGamePhase.Load(this, GraphicsDevice);

            // Locking the game instance puts a memory barrier around the write, so a reader that
            // takes the same lock sees every assignment made before it.
            lock (this)
            {
                DoneLoadingContent = true;
            }
        }
        
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Per-frame order: the deferred fullscreen switch first, then the exit check, time and
        /// mouse, safe areas, cursor, audio, and finally the phase manager, which therefore sees
        /// this frame's values.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The game thread sleeps 100 ms before and 100 ms after the switch, so a toggle frame
            // takes at least 200 ms longer than a normal one.
            if (deferredFullscreenToggle)
            {
                System.Threading.Thread.Sleep(100);
                graphics.ToggleFullScreen();
                graphics.ApplyChanges();
                // Cleared after the switch, so one request produces exactly one toggle.
                deferredFullscreenToggle = false;
                System.Threading.Thread.Sleep(100);
            }

		// Exit is requested here, but the rest of this Update still runs.
		if(isFinished)
	        {
			this.Exit();
        	    }

            curTime = gameTime.TotalGameTime.TotalMilliseconds;
            mouseState = Mouse.GetState();

            // Built from the real back buffer size, so it also changes after a fullscreen switch.
            Viewport = new Rectangle(0, 0, this.GraphicsDevice.PresentationParameters.BackBufferWidth,
                                         this.GraphicsDevice.PresentationParameters.BackBufferHeight);
            // The central 80 percent of the viewport: at 1280x720 this gives X 128, Y 72, width
            // 1024 and height 576.
            TitleSafeArea = new Rectangle(Viewport.X + (int)(Viewport.Width * 0.1),
                                          Viewport.Y + (int)(Viewport.Height * 0.1),
                                          (int)(Viewport.Width * 0.8),
                                          (int)(Viewport.Height * 0.8));

            // The central 90 percent: at 1280x720 this gives X 64, Y 36, width 1152 and height
            // 648.
            TVSafeArea = new Rectangle(Viewport.X + (int)(Viewport.Width * 0.05),
                                       Viewport.Y + (int)(Viewport.Height * 0.05),
                                       (int)(Viewport.Width * 0.9),
                                       (int)(Viewport.Height * 0.9));

            cursor.UpdateLocation(new Vector2(mouseState.X, mouseState.Y));
            // The XACT engine is updated once per frame so that sounds and category changes are
            // processed.
            audioEngine.Update();

            // Runs after the mouse, time and safe areas are refreshed, so the active phases see
            // this frame's values.
            gamePhaseManager.UpdateManager(gameTime);

            // Forces a full garbage collection on every frame, so its cost is paid on each Update,
            // including while the loading thread is still allocating.
            GC.Collect();

            base.Update(gameTime);

        }

        protected override void Draw(GameTime gameTime)
        {
            // All drawing is delegated to the phase manager; this method does not clear the screen
            // itself.
            gamePhaseManager.DrawManager();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Only records the request; the switch itself happens at the start of the next Update.
        /// </summary>
        internal void ToggleFullScreen()
        {
            deferredFullscreenToggle = true;
        }

        /// <summary>
        /// The folder the level editor saves its .map files to and lists them from, next to the
        /// "mapdata" folder MapLoader writes.
        /// </summary>
        public static string GetCustomMapDirectory()
        {
            // Combine only builds the path string under the per-user local application data
            // folder; the folder is not created or checked here.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "custommaps");
        }
    }
}
