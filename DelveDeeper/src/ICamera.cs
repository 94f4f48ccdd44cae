/*
 * Declares what a camera must offer: moving by offsets or along a direction, rotating by heading,
 * pitch and roll in degrees, aiming at a target, setting a perspective projection and zooming
 * within a minimum and maximum. It also exposes orientation and position, its view and projection
 * matrices, and its axis vectors. Each implementer holds the state that these members read and
 * change.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace DelveDeeper
{
    //
    // Interface for cameras.
    //
    public interface ICamera
    {
        // Move the camera.
        void Move(float dx, float dy, float dz);
        void Move(Vector3 direction, Vector3 distance);

        // Rotate
        void Rotate(float headingDegrees, float pitchDegrees, float rollDegrees);

        // Look at a point.
        void LookAt(Vector3 target);
        /// <summary>
        /// This overload takes the eye position and up vector explicitly along with the target.
        /// </summary>
        void LookAt(Vector3 eye, Vector3 target, Vector3 up);

        // Perspective
        void Perspective(float fovx, float aspect, float znear, float zfar);

        // Zoom with limits
        void Zoom(float zoom, float minZoom, float maxZoom);

        // Properties
        Quaternion Orientation { get; set; }
        Vector3 Position { get; set; }
        Matrix ProjectionMatrix { get; }
        Vector3 ViewDirection { get; }
        Matrix ViewMatrix { get; }
        Matrix ViewProjectionMatrix { get; }
        Vector3 XAxis { get; }
        Vector3 YAxis { get; }
        Vector3 ZAxis { get; }
    }
}
