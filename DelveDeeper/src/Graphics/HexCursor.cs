/*
 * Draws a flat textured rectangle on the ground plane that follows the camera's X and Z, picking
 * one of three frames from a sheet laid out in three columns. The vertex array is static: the
 * first Load builds it from that instance's width and length, and every cursor then draws and
 * edits the same quad. UpdateTextureLocation on one instance therefore changes the frame shown by
 * all. Load must run before Draw, the mouse-corner properties or UpdateTextureLocation, since they
 * read that array.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    public class HexCursor
    {
        private const float HALF_DIV_SQRT_3 = 0.28867513f;


        Vector3 center;
        float width;
        float length;

        /// <summary>
        /// Starts at 1 to match the frame LoadVertices writes, so a request for frame 1 before any
        /// other change does nothing.
        /// </summary>
        int cursorType = 1;

        static VertexPositionNormalTexture[] vertices;

        static VertexDeclaration vertexDeclaration;

        public Vector3 Center
        {
            get { return center; }
        }

        /// <summary>
        /// World corner of vertex 0, at (-width/2, 0, -length/2) from the centre; LR gives the
        /// opposite (+width/2, 0, +length/2) corner.
        /// </summary>
        public Vector3 MousePositionUL
        {
            get { return (vertices[0].Position + center); }
        }

        public Vector3 MousePositionLR
        {
            get { return (vertices[1].Position + center); }
        }

        public HexCursor(Vector3 incCenter, float incWidth, float incLength)
        {
            center = incCenter;
            width = incWidth;
            length = incLength;
        }


        /// <summary>
        /// Later instances reuse the quad built with the first instance's width and length.
        /// </summary>
        public void Load(GraphicsDevice device)
        {
            if (vertices == null)
                LoadVertices(device);
        }


        /// <summary>
        /// Follows the camera across the ground plane only; Y keeps the value given to the
        /// constructor.
        /// </summary>
        public void Update(Vector3 cameraPos)
        {
            if (cameraPos.X == center.X && cameraPos.Z == center.Z)
                return;

            center.X = cameraPos.X;
            center.Z = cameraPos.Z;
        }


        public void Draw(GraphicsDevice device, Texture2D texture, BasicEffectManager basicEffect)
        {
            // The quad is built around the origin, so the world transform moves it to the cursor's
            // centre.
            basicEffect.SetWorld(center);

            basicEffect.Effect.Texture = texture;


            foreach (var pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Blending is turned on inside the pass and turned off again after the passes, so
                // later draws are not left blended.
                device.BlendState = BlendState.NonPremultiplied;

                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }


            device.BlendState = BlendState.Opaque;
        }


        private void LoadVertices(GraphicsDevice device)
        {
            vertices = new VertexPositionNormalTexture[6];

            // Six vertices form two triangles, (0,1,2) and (3,4,5), covering a width × length
            // rectangle at Y = 0. The left edge samples U = 1/3 and the right edge U = 0, so frame
            // 1 appears mirrored left to right.
            vertices[0].Position.X = -width * 0.5f;
            vertices[0].Position.Y = 0.0f;
            vertices[0].Position.Z = -length * 0.5f;
            vertices[0].Normal = Vector3.UnitY;
            vertices[0].TextureCoordinate.X = (1.0f / 3.0f);
            vertices[0].TextureCoordinate.Y = 0.0f;

            vertices[1].Position.X = width * 0.5f;
            vertices[1].Position.Y = 0.0f;
            vertices[1].Position.Z = length * 0.5f;
            vertices[1].Normal = Vector3.UnitY;
            vertices[1].TextureCoordinate.X = (0.0f / 3.0f);
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].Position.X = -width * 0.5f;
            vertices[2].Position.Y = 0.0f;
            vertices[2].Position.Z = length * 0.5f;
            vertices[2].Normal = Vector3.UnitY;
            vertices[2].TextureCoordinate.X = (1.0f / 3.0f);
            vertices[2].TextureCoordinate.Y = 1.0f;

            vertices[3].Position.X = width * 0.5f;
            vertices[3].Position.Y = 0.0f;
            vertices[3].Position.Z = length * 0.5f;
            vertices[3].Normal = Vector3.UnitY;
            vertices[3].TextureCoordinate.X = (0.0f / 3.0f);
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].Position.X = -width * 0.5f;
            vertices[4].Position.Y = 0.0f;
            vertices[4].Position.Z = -length * 0.5f;
            vertices[4].Normal = Vector3.UnitY;
            vertices[4].TextureCoordinate.X = (1.0f / 3.0f);
            vertices[4].TextureCoordinate.Y = 0.0f;

            vertices[5].Position.X = width * 0.5f;
            vertices[5].Position.Y = 0.0f;
            vertices[5].Position.Z = -length * 0.5f;
            vertices[5].Normal = Vector3.UnitY;
            vertices[5].TextureCoordinate.X = (0.0f / 3.0f);
            vertices[5].TextureCoordinate.Y = 0.0f;

        }


        /// <summary>
        /// Selects frame n by spanning U from n/3 on the left edge to (n-1)/3 on the right; for n =
        /// 3 that is 1.0 to 0.667. It edits the shared array, so every cursor shows the new frame.
        /// </summary>
        public void UpdateTextureLocation(GraphicsDevice device, int incCursorType)
        {
            if (cursorType == incCursorType)
                return;

            cursorType = incCursorType;

            vertices[0].TextureCoordinate.X = (cursorType / 3.0f);
            vertices[0].TextureCoordinate.Y = 0.0f;

            vertices[1].TextureCoordinate.X = ((cursorType - 1) / 3.0f);
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].TextureCoordinate.X = (cursorType / 3.0f);
            vertices[2].TextureCoordinate.Y = 1.0f;

            vertices[3].TextureCoordinate.X = ((cursorType - 1) / 3.0f);
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].TextureCoordinate.X = (cursorType / 3.0f);
            vertices[4].TextureCoordinate.Y = 0.0f;

            vertices[5].TextureCoordinate.X = ((cursorType - 1) / 3.0f);
            vertices[5].TextureCoordinate.Y = 0.0f;
        }
    }
}
