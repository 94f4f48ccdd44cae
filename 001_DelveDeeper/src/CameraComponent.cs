using Microsoft.Xna.Framework;

namespace DelveDeeper
{
    public class Camera
    {
        public enum Behavior
        {
            FirstPerson,
            Orbit
        }
    }

    public class CameraComponent : GameComponent
    {
        public CameraComponent(Game game)
            : base(game)
        {
        }
    }
}
