/*
 * Tests of CameraComponent's view matrix, reading results by moving points into view space with
 * it: a camera turned straight down must sit at the view origin with the point below it straight
 * ahead, and an orbit camera's zoom must stop at its bounds.
 */
using DelveDeeper;
using Microsoft.Xna.Framework;
using Xunit;

namespace DelveDeeper.Tests
{
    public class CameraTests
    {
        [Fact]
        public void ViewPutsTheCameraAtTheOriginLookingWhereItIsTurned()
        {
            CameraComponent camera = new CameraComponent(null);
            camera.Rotate(0, -90, 0);
            camera.Position = new Vector3(700f, camera.DEPTH_NORMAL, -800f);

            Vector3 eye = Vector3.Transform(camera.Position, camera.ViewMatrix);
            Vector3 below = Vector3.Transform(new Vector3(700f, 0f, -800f), camera.ViewMatrix);

            Assert.True(eye.Length() < 0.01f);
            // Turned straight down, the board point under the camera lies straight ahead (-Z).
            Assert.True(Vector3.Distance(below, new Vector3(0f, 0f, -camera.DEPTH_NORMAL)) < 0.01f);
        }

        [Fact]
        public void OrbitZoomStaysBetweenItsBounds()
        {
            CameraComponent camera = new CameraComponent(null);
            camera.CurrentBehavior = Camera.Behavior.Orbit;
            camera.OrbitMinZoom = 1.5f;
            camera.OrbitMaxZoom = 5.0f;

            // Zooming by 100 overshoots the 5.0 maximum and zooming by 0 undershoots the 1.5
            // minimum, so both calls test the clamp; in Orbit, Position's view-space length is the
            // zoom distance.
            camera.Zoom(100f, camera.OrbitMinZoom, camera.OrbitMaxZoom);
            float farthest = Vector3.Transform(camera.Position, camera.ViewMatrix).Length();
            camera.Zoom(0f, camera.OrbitMinZoom, camera.OrbitMaxZoom);
            float nearest = Vector3.Transform(camera.Position, camera.ViewMatrix).Length();

            // Precision 3 compares to three decimal places.
            Assert.Equal(5.0f, farthest, 3);
            Assert.Equal(1.5f, nearest, 3);
        }
    }
}
