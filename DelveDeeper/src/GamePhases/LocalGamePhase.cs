/*
 * Holds the state and setup for a game played on one machine without networking: tile and camera
 * constants, input bookkeeping, the game's object lists, and tilesets and effect managers that are
 * static and so shared by every instance. The constructor sets the phase id and starting input
 * mode, builds the pause menu, and starts the two theme cues. Init then builds the interface,
 * board, cursor, mining camps and background, and places the camera. InitTilesets must run before
 * the static Load, because Load fills the sheet objects that InitTilesets creates. Pause menu
 * items route through HandleMenuItem, which mostly switches pauseMode.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Utilities;
using static DelveDeeper.Utilities.Sound;
using DelveDeeper.Combat;
#endregion

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// This class implements the "core" phase of the game: when the user
    /// is playing on the local machine without networking. Some variables
    /// are defiend for eventual networking: PlayersData class and shared backgrounds.
    /// </summary>
    public partial class LocalGamePhase : GamePhase
    {
		#region Constants
		/// <summary>
		/// Both tile sizes go to the Map constructor in Init. TILE_LENGTH is also used in the
		/// fallback camera position there.
		/// </summary>
		private const float TILE_WIDTH = 350; //350
		private const float TILE_LENGTH = 402;
		private const double INPUT_DELAY_ANALOG = 250;
        private const double INPUT_DELAY_MOUSE = 200;
        private const int MOVE_DELAY_LENGTH = 500;
		private const float CAMERA_FOV = 90f;			//camera fov
		private const float CAMERA_ZNEAR = .01f;
		private const float CAMERA_ZFAR = 4600.0f;
		/// <summary>
		/// Init also uses this value, 175, as an X offset for mining camp origins and in the
		/// fallback camera X, not only as a camera bound.
		/// </summary>
		private const float CAMERABOUNDSMINX = 700f;
		private const float CAMERABOUNDSMINY = 175f;
		private const float CAMERABOUNDSMAXY = 4550f;
		private const float CAMERABOUNDSMAXZ = -0f;
		/// <summary>
		/// Unlike the bounds above, these two are instance fields rather than constants, so they
		/// can be changed at runtime.
		/// </summary>
		private float CAMERABOUNDSMAXX = 10150;
		private float CAMERABOUNDSMINZ = -7000;
		#endregion

        #region Instance Variables
        #region INPUT VARIABLES
        bool delayCursor = false;
        /// <summary>
        /// These are parallel arrays of four entries, one delay flag and one last time stamp per
        /// index.
        /// </summary>
        bool[] delayAnalog = new bool[4];
        double previousCursorGT = 0;
        double[] previousAnalogGT = new double[4];
        private Vector3 holdCamLoc= Vector3.Zero;
        private double holdCamLength= 0;
        private InputMode dwarfAIMode;
        private DwarfIndividualMoveAI dwarfIndividualMoveAI;



        bool isDraggingMouse = false;
        private MouseOverMode currMouseOver= MouseOverMode.NONE;
        /// <summary>
        /// Copied from the map in Init right after the map is built, so they hold no useful value
        /// before Init.
        /// </summary>
        private int DEPTH_DEEP;
        private int DEPTH_STONE;
        #endregion

		Map map;
		HexCursor hexCursor;

		InputMode inputMode;

		BoundingSphere bsLookAt;
		Vector2 currentHex;
		Vector3 autoMoveDirection;
		Vector3 autoMoveDestination;
		/// <summary>
		/// Init sets this to -1, which means no dwarf is being moved.
		/// </summary>
		int curDwarf; //Index of Dwarf being moved
		int prevMouseScrollWheelValue;
        int prevMouseDragX;
        int prevMouseDragY;
        int prevMouseX;
        int prevMouseY;
        int currMouseX;
        int currMouseY;

        double previousGT;
        double gtseedVal;
        /// <summary>
        /// Shared callback for every pause menu item. cbArg is the key given as the third argument
        /// to AddItem in the constructor, not the visible label. Both sides have static type
        /// string, so == compares text. A null or unknown key matches no branch and changes
        /// nothing, but a non-string argument throws on the cast.
        /// </summary>
        public void HandleMenuItem(Object cbArg)
        {
            if ((String)cbArg == "Resume")
            {
                pauseMode = PauseMode.NONE;
            }
            else if ((String)cbArg == "Quit") //"Quit" = end game w confirm
            {
                // Both confirmation screens start with the hover on CANCEL.
                currMouseOver = MouseOverMode.CANCEL; 
                pauseMode = PauseMode.CONFIRM_ABANDON;
            }
            else if ((String)cbArg == "Exit") //"Exit" = exit to windows w confirm
            {
                currMouseOver = MouseOverMode.CANCEL;
                pauseMode = PauseMode.CONFIRM_EXIT;
            }
            else if ((String)cbArg == "Controls")
            {
                pauseMode = PauseMode.KBCONTROLS;
            }
            else if ((String)cbArg == "Sound")
            {
                pauseMode = PauseMode.AUDIO;
                // Both audio buttons go to HandleAudioExit and are told apart by their argument.
                // The checkpoint is saved before the menu is used, so Cancel can restore the
                // options as they were on entry.
                game.audioMenu.SetCancelCallback(HandleAudioExit, "Cancel");
                game.audioMenu.SetOkCallback(HandleAudioExit, "Ok");
                game.options.setCheckpoint();
            }
            else if ((String)cbArg == "Demo")
            {
                // Converts every player to AI with no isHuman check, so SetToAI also runs on
                // players that are already AI.
                for (int i = 0; i < playerData.players.Count; i++)
                {
                    playerData.players[i].isHuman = false;
                    playerData.players[i].SetToAI();
                }
            }
            else if ((String)cbArg == "Abandon Current Player")
            {
                // Only a human current player is switched, so SetToAI is never called twice on a
                // player that is already an AI. The monster turn has no current player (-1).
                if (playerData.CurrentPlayer != -1 && playerData.players[playerData.CurrentPlayer].isHuman)
                {
                    playerData.players[playerData.CurrentPlayer].isHuman = false;
                    playerData.players[playerData.CurrentPlayer].SetToAI();
                }
            }
            else if ((String)cbArg == "Control Current Player")
            {
                // The reverse of "Abandon Current Player": it acts only on an AI current player
                // and skips the monster turn (-1).
                if (playerData.CurrentPlayer != -1 && !playerData.players[playerData.CurrentPlayer].isHuman)
                {
                    playerData.players[playerData.CurrentPlayer].isHuman = true;
                    playerData.players[playerData.CurrentPlayer].SetToHuman();
                }
            }
        }

        /// <summary>
        /// Any argument other than "Cancel", including "Ok", saves the options. Either way the
        /// player goes back to the pause menu rather than straight into play.
        /// </summary>
        public void HandleAudioExit(Object cbArg)
        {
            if ((String)cbArg == "Cancel")
            {
                game.options.revertToCheckpoint();
            }
            else
            {
                game.options.save();
            }
            pauseMode = PauseMode.MENU;
        }

		List<MouseMoveDwarfPath> mouseMovingDwarves;

		/// <summary>
		/// Init allocates this with five entries.
		/// </summary>
		bool[] movedDwarves;

        public Cue gameThemeLow;
        public Cue gameThemeHigh;
        public Cue victoryTheme;

		PlayerColor currentPlayer;

		// Pop-Up Windows
		List<PopUpWindow> popUpWindows;
		string currentActionMessage = "";

		// Pause Menu Stuff
        Menu PauseMenu;
		PauseMode pauseMode;
		/// <summary>
		/// The int arguments convert to float, so the float overload applies and this is black at
		/// half alpha.
		/// </summary>
		Color MenuMask = new Color(0,0,0,.5f);

		Menu dwarfMenu;

		// Combat
		List<Combat.Combat> combats;
        public EndGame endGame;
        public String mapName;

		/// <summary>
		/// Static and shared by all instances. InitTilesets creates these sheets and Load gives
		/// them their content, in that order.
		/// </summary>
		private static Tileset sheet_background;
		private static Tileset sheet_null_dirt;
		private static Tileset sheet_null_stone;
		private static Tileset sheet_null_deep;
		private static Tileset sheet_crook_stone;
		private static Tileset sheet_crook_deep;
		private static Tileset sheet_cross_dirt;
		private static Tileset sheet_cross_stone;
		private static Tileset sheet_fork_dirt;
		private static Tileset sheet_fork_stone;
		private static Tileset sheet_jog_stone;
        private static Tileset sheet_jog_deep;
        private static Tileset sheet_joint_left_dirt;
		private static Tileset sheet_joint_left_stone;
        private static Tileset sheet_joint_left_deep;
        private static Tileset sheet_joint_right_dirt;
		private static Tileset sheet_joint_right_stone;
        private static Tileset sheet_joint_right_deep;
        private static Tileset sheet_manifold_dirt;
		private static Tileset sheet_manifold_stone;
		private static Tileset sheet_split_dirt;
		private static Tileset sheet_split_stone;
		private static Tileset sheet_straight_dirt;
		private static Tileset sheet_straight_stone;
		private static Tileset sheet_straight_deep;
		/// <summary>
		/// Created by InitAndLoadEffects. Init also calls it, so each Init replaces these shared
		/// managers and the monster manager.
		/// </summary>
		private static TileEffectManager tileEffect;
		private static TileEffectManager tileEffectIncidental;
		private static TexturedColoredEffectManager texturedColoredEffect;
		private static BasicEffectManager ghostTileBasicEffect;
		private static BasicEffectManager miningCampBasicEffect;
		private static BasicEffectManager simpleColoredVertexBasicEffect;
		private static BasicEffectManager simpleTexturedBasicEffect;
		private static SpriteBatch spriteBatch;
		private static SpriteFont menuFont;
		private static MonsterManager monsterManager;
		/// <summary>
		/// Monster parties are kept in separate lists for dirt, stone, deep and bonus.
		/// </summary>
		private List<MonsterParty> dirtParties;
		private List<MonsterParty> stoneParties;
		private List<MonsterParty> deepParties;
		private List<MonsterParty> bonusParties;
		private SparkleEffect treasureSparkles;

		// Game Objects
		private List<Tile> tiles;
		private List<Bazaar> bazaars;
		private List<Bank> banks;
		private List<Fairy> fountains;
		private List<OuterHex> outerHexes;
		private List<BlankHex> blankHexes;
		private List<MiningCamp> miningCamps;
		private List<Lantern> lanterns;
		private List<Treasure> treasures;
		private List<TreasureNumbers> treasureNumbers;
		private List<NormalNumbers> normalNumbers;
		private List<TreasurePile> treasurePiles;
		private List<DwarfNametag> nametags;
		private List<WarningAxe> warningAxes;
		private List<Relic> relics;
        
        
        
        private List<GoldScoreSparkleGenerator> goldScoreSparkleGenerators;
        private List<GemScoreSparkleGenerator> gemScoreSparkleGenerators;
        private List<MithrilScoreSparkleGenerator> mithrilScoreSparkleGenerators;
        private List<ScoreboardScoreSparkleGenerator> scoreboardScoreSparkleGenerators;
		// Necessary to know possible moves
		private List<int> validMoveHexes;
		private List<int> lavaHexes;

		private Tile curTile;
		private Tile ghostTile;
        private Treasure curTreasure;
		private Relic curRelic;

		// Lava
		private Lava lava;

		// screen boundaries
		float minX, maxX, minZ, maxZ;

		// Interface Elements
		Statbox statbox;
        Scoreboard scoreboard;
        ControllerLayout controllerLayout;
        TileSelectionMenu tileSelectionMenu;
        RelicSell relicSell;
		BattleOverlay battleOverlay;
		static Background background;
		static BackgroundIncidentals backgroundIncidentals;
		TurnCounter turnCounter;

		// Tutorial Mode
		Tutorial tutorial;

		// Geometry
		double curTime;
		int currentDepth;
		/// <summary>
		/// The constructor sets these to -1, meaning the state has not been recorded.
		/// </summary>
		int EOThexIndex;
		int EOTdwarfIndex;
		int BOTDwarfIndex;

		// Control Flags
		bool loadMonsters;
		bool isCentered;
		bool cameraAutoMove;
		bool isEndGame;
		bool snapToGrid;
		bool acceptMoveInput;
		bool showHexMap;
		bool pauseInputForPopUps;

        //button locations
        private Rectangle yesBounds;
        private Rectangle noBounds;
        private Rectangle menuButtonBounds;
        private Rectangle endTurnButtonBounds;
        private Rectangle tileDropAcceptBounds;
        private Rectangle tileDropUndoBounds;
        private Rectangle tileDropCWBounds;
        private Rectangle tileDropCCWBounds;

		/// <summary>
		/// Only the core state and the pause menu are set here. The object lists, map and interface
		/// stay null until Init runs.
		/// </summary>
		public LocalGamePhase(DelveDeeper incGame, CameraComponent incCamera, PlayersData incPlayerData)
		{
			phaseId = PhaseType.LOCAL_GAME;

			// VERY IMPORTANT INITIAL VARIABLES
			game = incGame;
			camera = incCamera;
			// Play starts by choosing a mining camp.
			inputMode = InputMode.CAMPSELECT;
			snapToGrid = true;
			acceptMoveInput = false;
			playerData = incPlayerData;
            mapName = playerData.mapName;

			loadMonsters = true;

            // The labels differ from the keys HandleMenuItem checks. For example, "Audio" sends
            // "Sound" and "Abandon Game" sends "Quit".
            PauseMenu = new Menu(game.menuFont, game.blankTexture, game.dwarfTexture);
            PauseMenu.AddItem("Resume Game", HandleMenuItem, "Resume");
            PauseMenu.AddItem("Abandon Control", HandleMenuItem, "Abandon Current Player");
            PauseMenu.AddItem("Take Control", HandleMenuItem, "Control Current Player");
            PauseMenu.AddItem("Controls", HandleMenuItem, "Controls");
            PauseMenu.AddItem("Audio", HandleMenuItem, "Sound");
            PauseMenu.AddItem("Abandon Game", HandleMenuItem, "Quit");
            PauseMenu.AddItem("Exit to Windows", HandleMenuItem, "Exit");
            
			holdCamLoc = Vector3.Zero;
			holdCamLength = 0;

			EOThexIndex = -1;
			EOTdwarfIndex = -1;
			BOTDwarfIndex = -1; // -1 = "STATE NOT RECORDED"

			// In XNA, MouseState.ScrollWheelValue is a running total, so the current total is
			// stored as the baseline for later differences.
			prevMouseScrollWheelValue = game.mouseState.ScrollWheelValue;

            gameThemeHigh = Music.ThemeHigh;
            gameThemeLow = Music.ThemeLow;

            // Both theme cues start together.
            gameThemeHigh.Play();
            gameThemeLow.Play();
		}

		/// <summary>
		/// Creates each shared sheet from two integer arguments, a tile type and a depth. Not every
		/// type exists at every depth: crook has only stone and deep, and cross, fork, manifold and
		/// split have no deep sheet.
		/// </summary>
		public static void InitTilesets()
		{
			sheet_background = new Tileset(3, 6, TilesetType.BACKGROUND, 
				Depth.DIRT);

			sheet_null_dirt = new Tileset(3, 6, TilesetType.BLOCKED, 
				Depth.DIRT);
			sheet_null_stone = new Tileset(3, 6, TilesetType.BLOCKED, 
				Depth.STONE);
			sheet_null_deep = new Tileset(3, 6, TilesetType.BLOCKED, 
				Depth.DEEP);

			sheet_crook_stone = new Tileset(2, 3, TilesetType.CROOK, 
				Depth.STONE);
			sheet_crook_deep = new Tileset(2, 3, TilesetType.CROOK, 
				Depth.DEEP);

			sheet_cross_dirt = new Tileset(1, 3, TilesetType.CROSS, 
				Depth.DIRT);
			sheet_cross_stone = new Tileset(1, 3, TilesetType.CROSS, 
				Depth.STONE);

			sheet_fork_dirt = new Tileset(2, 3, TilesetType.FORK,
				Depth.DIRT);
			sheet_fork_stone = new Tileset(2, 3, TilesetType.FORK, 
				Depth.STONE);

			sheet_jog_stone = new Tileset(2, 3, TilesetType.JOG, 
				Depth.STONE);
            sheet_jog_deep = new Tileset(2, 3, TilesetType.JOG,
				Depth.DEEP);

			sheet_joint_left_dirt = new Tileset(2, 3, TilesetType.JOINT_LEFT,
				Depth.DIRT);
			sheet_joint_left_stone = new Tileset(2, 3, TilesetType.JOINT_LEFT,
				Depth.STONE);
            sheet_joint_left_deep = new Tileset(2, 3, TilesetType.JOINT_LEFT,
				Depth.DEEP);

			sheet_joint_right_dirt = new Tileset(2, 3, TilesetType.JOINT_RIGHT,
				Depth.DIRT);
			sheet_joint_right_stone = new Tileset(2, 3, TilesetType.JOINT_RIGHT,
				Depth.STONE);
            sheet_joint_right_deep = new Tileset(2, 3, TilesetType.JOINT_RIGHT,
				Depth.DEEP);

			sheet_manifold_dirt = new Tileset(2, 3, TilesetType.MANIFOLD,
				Depth.DIRT);
			sheet_manifold_stone = new Tileset(2, 3, TilesetType.MANIFOLD,
				Depth.STONE);

			sheet_split_dirt = new Tileset(1, 2, TilesetType.SPLIT,
				Depth.DIRT);
			sheet_split_stone = new Tileset(1, 2, TilesetType.SPLIT,
				Depth.STONE);

			sheet_straight_dirt = new Tileset(1, 3, TilesetType.STRAIGHT,
				Depth.DIRT);
			sheet_straight_stone = new Tileset(1, 3, TilesetType.STRAIGHT,
				Depth.STONE);
			sheet_straight_deep = new Tileset(1, 3, TilesetType.STRAIGHT,
				Depth.DEEP);
		}

		/// <summary>
		/// Loads each effect manager. The tile managers differ only by their boolean argument. The
		/// ghost tile, mining camp and simple textured managers use (true, false) and the coloured
		/// vertex manager uses (false, true). A new MonsterManager replaces any previous one.
		/// </summary>
		public static void InitAndLoadEffects(GraphicsDevice device, ContentManager content)
		{
			tileEffect = new TileEffectManager();
			tileEffect.Load(content, false);

			tileEffectIncidental = new TileEffectManager();
			tileEffectIncidental.Load(content, true);

			texturedColoredEffect = new TexturedColoredEffectManager();
			texturedColoredEffect.Load(content);

			ghostTileBasicEffect = new BasicEffectManager();
			ghostTileBasicEffect.Load(device, true, false);

			miningCampBasicEffect = new BasicEffectManager();
			miningCampBasicEffect.Load(device, true, false);

			simpleColoredVertexBasicEffect = new BasicEffectManager();
			simpleColoredVertexBasicEffect.Load(device, false, true);

			simpleTexturedBasicEffect = new BasicEffectManager();
			simpleTexturedBasicEffect.Load(device, true, false);

			monsterManager = new MonsterManager();
		}

		/// <summary>
		/// Order matters here. The map must exist before its depth values are copied and before
		/// camps, background and incidentals are built. The current player is picked before the AI
		/// check, so an AI first player is handed to the dwarf AI in CAMPSELECT mode.
		/// </summary>
		public override void Init()
		{
			// The stat box sits 50 px from the left edge and 225 px above the bottom of the
			// viewport.
			statbox = new Statbox(new Vector2(50, (game.Viewport.Height - 225)), 
				game.Viewport.Width, game.Viewport.Height, game);

            scoreboard = new Scoreboard(new Vector2(50, 30),
                game.Viewport.Width, playerData.NumPlayers);
 
            controllerLayout = new ControllerLayout(game.Viewport.Width,
                game.Viewport.Height);

            tileSelectionMenu = new TileSelectionMenu(new Vector2(game.Viewport.Width, 
				game.Viewport.Height));
            			
			// The first two positions are the same, 480 px above the top of the screen. The third
			// centres a 640x480 area: on a 1280x720 viewport, x = (1280-640)*.5 = 320 and y =
			// (720-480)*.5 = 120.
			relicSell = new RelicSell(
                new Vector2((game.Viewport.Width - 640) * .5f, -480), 
                new Vector2((game.Viewport.Width - 640) * .5f, -480), 
                new Vector2((game.Viewport.Width - 640) * .5f,
				(game.Viewport.Height - 480) * .5f));


			// init/assign lists of various types of objects
			popUpWindows = new List<PopUpWindow>();
			tiles = new List<Tile>();
			bazaars = new List<Bazaar>();
			banks = new List<Bank>();
			fountains = new List<Fairy>();
			outerHexes = new List<OuterHex>();
			blankHexes = new List<BlankHex>();
			miningCamps = new List<MiningCamp>();
			lanterns = new List<Lantern>();
			treasures = new List<Treasure>();
			treasureNumbers = new List<TreasureNumbers>();
			normalNumbers = new List<NormalNumbers>();
			treasurePiles = new List<TreasurePile>();
			combats = new List<Combat.Combat>();
			warningAxes = new List<WarningAxe>();
			relics = new List<Relic>();
			goldScoreSparkleGenerators = new List<GoldScoreSparkleGenerator>();
			gemScoreSparkleGenerators = new List<GemScoreSparkleGenerator>();
            mithrilScoreSparkleGenerators = new List<MithrilScoreSparkleGenerator>();
            scoreboardScoreSparkleGenerators = new List<ScoreboardScoreSparkleGenerator>();

			validMoveHexes = new List<int>();
			lavaHexes = new List<int>();
			nametags = new List<DwarfNametag>();
			
			dirtParties = new List<MonsterParty>();
			stoneParties = new List<MonsterParty>();
			deepParties = new List<MonsterParty>();
			bonusParties = new List<MonsterParty>();

			movedDwarves = new bool[5];

			curTile = null;
			ghostTile = null;
			curTreasure = null;
			curRelic = null;
			lava = null;
			mouseMovingDwarves = new List<MouseMoveDwarfPath>();
			curDwarf = -1;

            // The end-turn button is 120x70 and the menu button sits right below it at the same
            // left edge. On 1280x720 the end-turn button spans (1110,530)-(1230,600) and the menu
            // button starts at (1110,600).
            endTurnButtonBounds = new Rectangle(game.Viewport.Width - 170, game.Viewport.Height - 190, 120, 70);
            menuButtonBounds = new Rectangle(endTurnButtonBounds.Left,endTurnButtonBounds.Bottom, 120, 70);
            // The turn count comes from playerData and the turn starts at 1.
            turnCounter = new TurnCounter(8, playerData.numberOfTurns);
			turnCounter.CurrentTurn = 1;

			//Initializes board
			map = new Map(-350, 525, TILE_WIDTH, TILE_LENGTH, mapName);
            
            hexCursor = new HexCursor(new Vector3(camera.Position.X, 1, camera.Position.Z), 400, 460);

			DEPTH_DEEP = map.DEPTH_DEEP;
			DEPTH_STONE = map.DEPTH_STONE;

			// enable all input
            foreach (InputHandler ih in game.handlers)
            {
                ih.AllowInput = true;
            }

			// init all
			statbox.Init();
			scoreboard.Init();
			map.Init();
			tileSelectionMenu.Init();


			// camera settings
			InitCameraForPlay();
      
			// The first player comes from playerData before the action message is set.
			currentPlayer = playerData.GetNextPlayer();
            SetCurrentActionMessage();

			// used by host to run AI
			if (playerData.GetCurrentPlayerObject().isHuman == false)
			{
				TransitionToDWARFAI(InputMode.CAMPSELECT);
			}

			// Each camp's origin is shifted from the hex centre by -175 in X, -201 (half of
			// TILE_LENGTH) in Z and -0.6 in Y before Init. For example, a centre of (1000,0,-500)
			// gives an origin of (825,-0.6,-701).
			for (int i = 0; i < map.GetNumMiningCamps(); i++)
			{
				Vector3 miningCampCenter = map.GetMiningCampCenter(i);
				MiningCamp newCamp = new MiningCamp(miningCampCenter);
				miningCampCenter.X -= CAMERABOUNDSMINY;
				miningCampCenter.Z -= 201;
				miningCampCenter.Y -= .6f;
				newCamp.Origin = miningCampCenter;
				newCamp.Init(game.GraphicsDevice);
                
				miningCamps.Add(newCamp);
			}

			// Initializes various geometry
			background = new Background(map.Width, map.Length, mapName);

			// Finds the row-0 hex with the largest centre X. If none lies right of the map origin,
			// the corner stays at (-350,0,525). playableHexes[0] is read below, so the list must
			// not be empty.
			Vector3 bottomRightCorner = new Vector3(-350, 0, 525);
			for (int i = 0; i < map.playableHexes.Count; i++)
			{
				if (map.playableHexes[i].Row == 0)
					if (map.playableHexes[i].Center.X > bottomRightCorner.X)
						bottomRightCorner = map.playableHexes[i].Center;
			}
			backgroundIncidentals = new BackgroundIncidentals(game.Content, map.playableHexes[0].Center, 
				bottomRightCorner, game.GraphicsDevice, game.randomClass);
			// End init geometry

			map.InitMiningCamps(miningCamps);
			

			InitRooms();
			InitAndLoadEffects(game.GraphicsDevice, game.Content);

            // The camera starts over the first camp at normal height. With no camps it falls back
            // to a formula: for StartWidth 0, StartDepth 0 and Length 10, X = 0+2975+175 = 3150
            // and Z = 0.75*10*-402 + 100.5 = -2914.5.
            if (miningCamps.Count > 0)
            {
                camera.Position = new Vector3(miningCamps[0].Origin.X, camera.DEPTH_NORMAL,
                    miningCamps[0].Origin.Z);
            }
            else
            {
                camera.Position = new Vector3(map.StartWidth + 2975 +
                    CAMERABOUNDSMINY, camera.DEPTH_NORMAL, map.StartDepth + 0.75f * map.Length * -TILE_LENGTH + TILE_LENGTH / 4f);
            }
            
			isCentered = true;
			// A zero-radius sphere at the camera's starting position.
			bsLookAt = new BoundingSphere(camera.Position, 0);

            game.GraphicsDevice.BlendState = BlendState.AlphaBlend;

			// The game starts with one dirt relic, built using the monster saturation option.
			Relic newRelic = new Relic(Depth.DIRT, game.randomClass, 
				game.options.MonsterSaturation);
			newRelic.Load(game.GraphicsDevice);
			relics.Add(newRelic);

			tutorial = new Tutorial();
		}

		/// <summary>
		/// Copies the menu font and loads each sheet's content from the game's textures. Calling
		/// this before InitTilesets would hit null sheet references.
		/// </summary>
		public static void Load(DelveDeeper game, GraphicsDevice device)
		{
			menuFont = game.menuFont;

			sheet_background.LoadContent(game.sheet_background);
			sheet_null_dirt.LoadContent(game.sheet_null_dirt);
			sheet_null_stone.LoadContent(game.sheet_null_stone);
			sheet_null_deep.LoadContent(game.sheet_null_deep);

			sheet_crook_stone.LoadContent(game.sheet_crook_stone);
			sheet_crook_deep.LoadContent(game.sheet_crook_deep);

			sheet_cross_dirt.LoadContent(game.sheet_cross_dirt);
			sheet_cross_stone.LoadContent(game.sheet_cross_stone);

			sheet_fork_dirt.LoadContent(game.sheet_fork_dirt);
			sheet_fork_stone.LoadContent(game.sheet_fork_stone);

			sheet_jog_stone.LoadContent(game.sheet_jog_stone);
			sheet_jog_deep.LoadContent(game.sheet_jog_deep);

			sheet_joint_left_dirt.LoadContent(game.sheet_joint_left_dirt);
			sheet_joint_left_stone.LoadContent(game.sheet_joint_left_stone);
            sheet_joint_left_deep.LoadContent(game.sheet_joint_left_deep);

			sheet_joint_right_dirt.LoadContent(game.sheet_joint_right_dirt);
			sheet_joint_right_stone.LoadContent(game.sheet_joint_right_stone);
			sheet_joint_right_deep.LoadContent(game.sheet_joint_right_deep);

			sheet_manifold_dirt.LoadContent(game.sheet_manifold_dirt);
			sheet_manifold_stone.LoadContent(game.sheet_manifold_stone);

			sheet_split_dirt.LoadContent(game.sheet_split_dirt);
			sheet_split_stone.LoadContent(game.sheet_split_stone);

			sheet_straight_dirt.LoadContent(game.sheet_straight_dirt);
			sheet_straight_stone.LoadContent(game.sheet_straight_stone);
			sheet_straight_deep.LoadContent(game.sheet_straight_deep);

			// The window object is created only to call Load with the content manager. The local
			// reference is cleared afterwards and the object is not kept.
			PopUpWindow type = new PopUpWindow(PopUpType.CRITICAL_HIT);
			type.Load(game.Content);
			type = null;


		}
        #endregion
    }
}
