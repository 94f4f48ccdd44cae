/*
 * Drives one active game phase at a time. UpdateManager polls the connected gamepads and the
 * keyboard handler, then replaces the phase once it reports finished, then updates it. DrawManager
 * clears the screen and draws that phase. The phase list is rebuilt at each transition and keeps
 * one entry, with curPhase pointing at it. The constructor must run first, then Init, which sets
 * up the camera and creates the main menu, then Load, which needs the graphics device and
 * phaseList[0]. The camera is built here, registered as a game component, and later handed to the
 * local game phase.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Utilities;

namespace DelveDeeper.GamePhases
{
  public class GamePhaseManager
  {
    private GraphicsDeviceManager graphics;
    private GraphicsDevice device;
    private SpriteBatch spriteBatch;
    private SpriteFont systemSpriteFont;
    private Vector2 fontPos;
    private CameraComponent camera;
    private InputMode inputMode;
    private KeyboardState currentKeyboardState;
    private KeyboardState prevKeyboardState;
    private PlayersData playerData;

    private DelveDeeper game;

    private List<GamePhase> phaseList;
    /// <summary>
    /// After every transition in UpdateManager this is the same object as phaseList[0].
    /// </summary>
    public GamePhase curPhase;

    public GamePhaseManager(DelveDeeper incGame, GraphicsDeviceManager graphics)
    {

      game = incGame;
      this.graphics = graphics;
      camera = new CameraComponent(game);
      phaseList = new List<GamePhase>();
      playerData = new PlayersData();
      game.Components.Add(camera);

      //Instantiate to normal by default
      inputMode = InputMode.NORMAL;
    }

    public void Init()
    {
      InitCamera();

      curPhase = new MainMenuPhase(game);
      phaseList.Add(curPhase);

      // Only Init runs on the first main menu here; its Load waits for Load, once the graphics
      // device exists.
      phaseList[0].Init();

      fontPos = new Vector2(1.0f, 1.0f);
    }

    public void Load()
    {
      // The device is stored here because phases created later in UpdateManager receive this field
      // when they load.
      device = graphics.GraphicsDevice;
      spriteBatch = new SpriteBatch(device);
      systemSpriteFont = game.Content.Load<SpriteFont>(@"Fonts\testfont");

      phaseList[0].Load();
    }

    public void UpdateManager(GameTime gameTime)
    {
      GamePadState state1 = GamePad.GetState(PlayerIndex.One);
      // Handlers 0 to 3 belong to gamepad players one to four and are checked only while that pad
      // is connected; handlers[4] is checked every frame without a player index.
      if (state1.IsConnected) game.handlers[0].CheckInput(gameTime, PlayerIndex.One);
      GamePadState state2 = GamePad.GetState(PlayerIndex.Two);
      if (state2.IsConnected) game.handlers[1].CheckInput(gameTime, PlayerIndex.Two);
      GamePadState state3 = GamePad.GetState(PlayerIndex.Three);
      if (state3.IsConnected) game.handlers[2].CheckInput(gameTime, PlayerIndex.Three);
      GamePadState state4 = GamePad.GetState(PlayerIndex.Four);
      if (state4.IsConnected) game.handlers[3].CheckInput(gameTime, PlayerIndex.Four);
      
      game.handlers[4].CheckInput(gameTime);
      
      if (phaseList[0].isFinished) {
        // When the main menu finishes, its player data is copied here so the next LocalGamePhase
        // receives it, and every handler drops its left-stick right and left triggers.
        if(phaseList[0].phaseId == PhaseType.MAIN_MENU) {
          //transfer data
          playerData = phaseList[0].playerData;
          
          foreach(InputHandler h in game.handlers) {
            h.DeregisterTrigger(Command.RIGHT, Buttons.LeftThumbstickRight);
            h.DeregisterTrigger(Command.LEFT, Buttons.LeftThumbstickLeft);
          }
        }
        // Each case clears the list before adding the new phase, so the count stays at one; a
        // nextPhase with no case leaves the finished phase in place, and this check repeats on the
        // next frame.
        switch(phaseList[0].nextPhase) {
          case PhaseType.MAIN_MENU:
            phaseList.Clear();
            curPhase = new MainMenuPhase(game);
            phaseList.Add(curPhase);
            curPhase.Init();
            curPhase.Load();
            break;
          case PhaseType.MAIN_MENU_BYPASS:
            phaseList.Clear();
            curPhase = new MainMenuPhase(game);
            ((MainMenuPhase)curPhase).AdvanceToMenu();
            phaseList.Add(curPhase);
            curPhase.Init();
            curPhase.Load();
            break;
          case PhaseType.LOCAL_GAME:
            phaseList.Clear();
            curPhase = new LocalGamePhase(game, camera, playerData);
            phaseList.Add(curPhase);
            curPhase.Init();
            // Unlike the menu phases, the local game loads with the stored device and the current
            // gameTime.
            curPhase.Load(device, gameTime);
            break;
          default:
            break;
        }
      }

      // This runs after any transition, so F12 is checked once per frame whatever the phase.
      ProcessInput();

      //Just something to double check that something's there
      if (phaseList.Count == 1) {
        // Every case makes the same Update call, and the enclosing count check skips the update
        // unless exactly one phase is held.
        switch(phaseList[0].phaseId){
          case PhaseType.MAIN_MENU:
            phaseList[0].Update(gameTime);
            break;
          case PhaseType.LOCAL_GAME:
            phaseList[0].Update(gameTime);
            break;

          default:
            phaseList[0].Update(gameTime);
            break;
          
        }
      }
    }

    public void DrawManager()
    {
      // Clearing to black every frame means any area the phase leaves undrawn shows black.
      device.Clear(Color.Black);


      //Just something to double check that something's there
      if (phaseList.Count == 1) {
        switch(phaseList[0].phaseId){
          case PhaseType.MAIN_MENU:
            phaseList[0].Draw(spriteBatch);
            break;
          case PhaseType.LOCAL_GAME:
            phaseList[0].Draw(spriteBatch);
            break;

          default:
            phaseList[0].Draw(spriteBatch);
            break;
          
        }
      }

    }

    private void ChangeCameraBehavior(Camera.Behavior behavior)
    {
      // The method does nothing when the behavior is unchanged, so the -30 orbit rotation is
      // applied only on entering Orbit.
      if (camera.CurrentBehavior != behavior)
      {
        // Change behavior
        camera.CurrentBehavior = behavior;

        // Set any behavior specific settings
        if (behavior == Camera.Behavior.Orbit)
        {
          camera.Rotate(0, -30, 0);
        }
      }
    }

    private void InitCamera()
    {
      // Initialize camera
      camera.Position = new Vector3(0.0f, 0.0f, 0.0f);
      camera.Acceleration = new Vector3(200.0f, 200.0f, 200.0f);
      camera.Velocity = new Vector3(50.0f, 50.0f, 50.0f);

      camera.OrbitMinZoom = 1.5f;
      camera.OrbitMaxZoom = 5.0f;
      // The zoom starts at the near limit, 1.5, inside the range 1.5 to 5.0.
      camera.OrbitOffsetDistance = camera.OrbitMinZoom;

      // Initialize camera controller
      camera.DebugInput = false;
      camera.AllowInput = false;

      // Set camera parameters
      ChangeCameraBehavior(Camera.Behavior.FirstPerson);
      camera.Rotate(0, -90, 0);
      camera.Position = camera.Position;// Apply constraints

      // Map keys
      camera.MapNormalModeKeys();
    }

    /// <summary>
    /// This is true only on the first frame a key is down. For example, holding F12 for five frames
    /// toggles full screen once, because from the second frame the previous state also shows the
    /// key down.
    /// </summary>
    private bool KeyJustPressed(Keys key)
    {
      return currentKeyboardState.IsKeyDown(key) &&
          prevKeyboardState.IsKeyUp(key);
    }

    private void ProcessInput()
    {
      // The old state must be saved before the new one is read; otherwise both would match and
      // KeyJustPressed could never be true.
      prevKeyboardState = currentKeyboardState;
      currentKeyboardState = Keyboard.GetState();
      GamePad.GetState(PlayerIndex.One,
          GamePadDeadZone.IndependentAxes);

      if (KeyJustPressed(Keys.F12))
      {
      	game.ToggleFullScreen();
      }
    }

    /// <summary>
    /// Builds overlay text from inputMode. DEBUG shows FPS and the camera's behavior, position to 3
    /// significant digits and velocity to 2. Other modes show only a header. The text is drawn in
    /// fuchsia at fontPos (1,1), which needs the font and sprite batch set up by Load.
    /// </summary>
    private void DrawText()
    {
      String inputModeMessage = null;
        
      StringBuilder sb = new StringBuilder();
      Color textColor = Color.Fuchsia;

      if (inputMode == InputMode.DEBUG)
      {
        sb.AppendLine("DEBUG MODE \n");
        sb.AppendFormat("FPS: {0}\n", FrameCounter.CalculateFrameRate());
        sb.Append("Camera:\n");
        sb.AppendFormat("  Behavior: {0}\n", camera.CurrentBehavior);
        sb.AppendFormat("  Position: x:{0} y:{1} z:{2}\n",
            camera.Position.X.ToString("g3"),
            camera.Position.Y.ToString("g3"),
            camera.Position.Z.ToString("g3"));
        sb.AppendFormat("  Velocity: x:{0} y:{1} z:{2}\n",
            camera.CurrentVelocity.X.ToString("g2"),
            camera.CurrentVelocity.Y.ToString("g2"),
            camera.CurrentVelocity.Z.ToString("g2"));

        inputModeMessage = sb.ToString();
      }
      else
      {
        sb.AppendLine("NORMAL MODE \n");
        
        playerData.GetCurrentPlayer();

        inputModeMessage = sb.ToString();
      }

      // Immediate sorting with non-premultiplied blending, used for a single string between Begin
      // and End.
      spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
      spriteBatch.DrawString(systemSpriteFont, inputModeMessage, fontPos, textColor);
      spriteBatch.End();
    }

    /// <summary>
    /// Only DEBUG selects the detailed overlay in DrawText; NORMAL and CAMERA_AUTOMOVE both get the
    /// plain header, and the constructor starts at NORMAL.
    /// </summary>
    private enum InputMode
    {
      NORMAL = 1,
      DEBUG = 2,
      CAMERA_AUTOMOVE = 3,
    }
  }
}
