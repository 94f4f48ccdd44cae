using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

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

    /// <summary>
    /// The match camera. Its orientation is a quaternion (camera to world); the view matrix is the
    /// inverse of the camera's world matrix. FirstPerson puts the eye at Position; Orbit puts it
    /// OrbitOffsetDistance behind Position along the camera's back axis, looking at Position.
    /// The camera moves only when AllowInput is set: the game moves it through Position.
    /// </summary>
    public class CameraComponent : GameComponent, ICamera
    {
        // Camera heights above the board (y = 0) that the match zooms between. With the 90 degree
        // horizontal field of view on the 1280-pixel-wide screen a height h shows h / 640 world
        // units per pixel: the mouse drag multiplier (0.5 at DEPTH_NEAR to 4.0 at DEPTH_WAY_OUT,
        // LocalGamePhase.PreformMouseDragMove) then moves the board exactly with the cursor, and
        // each band doubles the height as the zoom step (13.125, 26.25, 52.5) doubles. At
        // DEPTH_NORMAL a tile shows at its own size, 350 by 402 pixels.
        public readonly float DEPTH_NEAR = 320f;
        public readonly float DEPTH_NORMAL = 640f;
        public readonly float DEPTH_OUT = 1280f;
        public readonly float DEPTH_WAY_OUT = 2560f;

        private Vector3 position;
        private Quaternion orientation = Quaternion.Identity;
        private Matrix projectionMatrix = Matrix.Identity;
        private float fovx = 90f, aspect = 16f / 9f, znear = 0.01f, zfar = 1000f;
        private float orbitOffsetDistance;
        private Keys[] moveKeys;

        public CameraComponent(Game game)
            : base(game)
        {
        }

        public Camera.Behavior CurrentBehavior { get; set; }
        public Vector3 Acceleration { get; set; }
        public Vector3 Velocity { get; set; }
        public Vector3 CurrentVelocity { get; private set; }
        public bool DebugInput { get; set; }
        public bool AllowInput { get; set; }
        public float OrbitMinZoom { get; set; }
        public float OrbitMaxZoom { get; set; }

        public float OrbitOffsetDistance
        {
            get { return orbitOffsetDistance; }
            set { orbitOffsetDistance = MathHelper.Clamp(value, OrbitMinZoom, OrbitMaxZoom); }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Quaternion Orientation
        {
            get { return orientation; }
            set { orientation = Quaternion.Normalize(value); }
        }

        public Vector3 XAxis { get { return Vector3.Transform(Vector3.UnitX, orientation); } }
        public Vector3 YAxis { get { return Vector3.Transform(Vector3.UnitY, orientation); } }
        public Vector3 ZAxis { get { return Vector3.Transform(Vector3.UnitZ, orientation); } }
        public Vector3 ViewDirection { get { return -ZAxis; } }

        public Matrix ViewMatrix
        {
            get
            {
                Vector3 eye = CurrentBehavior == Camera.Behavior.Orbit ? position + ZAxis * orbitOffsetDistance : position;
                return Matrix.Invert(Matrix.CreateFromQuaternion(orientation) * Matrix.CreateTranslation(eye));
            }
        }

        public Matrix ProjectionMatrix { get { return projectionMatrix; } }
        public Matrix ViewProjectionMatrix { get { return ViewMatrix * projectionMatrix; } }

        /// <summary>
        /// fovx is the horizontal field of view in degrees.
        /// </summary>
        public void Perspective(float fovx, float aspect, float znear, float zfar)
        {
            this.fovx = fovx;
            this.aspect = aspect;
            this.znear = znear;
            this.zfar = zfar;
            float fovy = 2f * (float)Math.Atan(Math.Tan(MathHelper.ToRadians(fovx) / 2f) / aspect);
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fovy, aspect, znear, zfar);
        }

        /// <summary>
        /// Heading turns about the world Y axis, pitch and roll about the camera's own X and Z
        /// axes; all in degrees. Rotate(0, -90, 0) from the start turns the view straight down.
        /// </summary>
        public void Rotate(float headingDegrees, float pitchDegrees, float rollDegrees)
        {
            orientation = Quaternion.Normalize(
                Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathHelper.ToRadians(headingDegrees)) * orientation *
                Quaternion.CreateFromYawPitchRoll(0f, MathHelper.ToRadians(pitchDegrees), MathHelper.ToRadians(rollDegrees)));
        }

        public void Move(float dx, float dy, float dz)
        {
            position += XAxis * dx + YAxis * dy + ZAxis * dz;
        }

        public void Move(Vector3 direction, Vector3 distance)
        {
            position += direction * distance;
        }

        public void LookAt(Vector3 target)
        {
            LookAt(CurrentBehavior == Camera.Behavior.Orbit ? position + ZAxis * orbitOffsetDistance : position, target, YAxis);
        }

        public void LookAt(Vector3 eye, Vector3 target, Vector3 up)
        {
            orientation = Quaternion.CreateFromRotationMatrix(Matrix.Invert(Matrix.CreateLookAt(eye, target, up)));
            if (CurrentBehavior == Camera.Behavior.Orbit)
            {
                position = target;
                OrbitOffsetDistance = Vector3.Distance(eye, target);
            }
            else
                position = eye;
        }

        /// <summary>
        /// Orbit: zoom is the distance to the target; FirstPerson: zoom is the horizontal field of
        /// view in degrees. Either is held between minZoom and maxZoom.
        /// </summary>
        public void Zoom(float zoom, float minZoom, float maxZoom)
        {
            zoom = MathHelper.Clamp(zoom, minZoom, maxZoom);
            if (CurrentBehavior == Camera.Behavior.Orbit)
                orbitOffsetDistance = zoom;
            else
                Perspective(zoom, aspect, znear, zfar);
        }

        /// <summary>
        /// W/S forward and back, A/D left and right, E/C up and down, used only while AllowInput.
        /// </summary>
        public void MapNormalModeKeys()
        {
            moveKeys = new Keys[] { Keys.W, Keys.S, Keys.A, Keys.D, Keys.E, Keys.C };
        }

        public override void Update(GameTime gameTime)
        {
            if (!AllowInput || moveKeys == null)
                return;

            KeyboardState ks = Keyboard.GetState();
            Vector3 direction = new Vector3(
                (ks.IsKeyDown(moveKeys[3]) ? 1 : 0) - (ks.IsKeyDown(moveKeys[2]) ? 1 : 0),
                (ks.IsKeyDown(moveKeys[4]) ? 1 : 0) - (ks.IsKeyDown(moveKeys[5]) ? 1 : 0),
                (ks.IsKeyDown(moveKeys[1]) ? 1 : 0) - (ks.IsKeyDown(moveKeys[0]) ? 1 : 0));
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Speeds up by Acceleration per second up to Velocity while a key is held, and stops
            // when none is.
            CurrentVelocity = direction == Vector3.Zero ? Vector3.Zero :
                Vector3.Min(CurrentVelocity + Acceleration * elapsed, Velocity);
            Move(direction.X * CurrentVelocity.X * elapsed, direction.Y * CurrentVelocity.Y * elapsed,
                direction.Z * CurrentVelocity.Z * elapsed);
        }
    }
}
