/*
 * Base class for a game phase: every lifecycle method is an empty virtual hook, so a derived phase
 * runs only the steps it overrides. It also holds public fields for the finished flag, camera,
 * player data, game and phase ids.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.GamePhases
{
    public class GamePhase
    {
        public bool isFinished;

        public CameraComponent camera;

        public PlayersData       playerData;

        public DelveDeeper       game;

        public PhaseType         phaseId;
        public PhaseType         nextPhase;

        public virtual void Init()
        {
        }

        public virtual void Load()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        public virtual void Load(GraphicsDevice device, GameTime gameTime)
        {
        }

        public virtual void Draw()
        {
        }
    }
}
