using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Point-sprite vertex layout: a position followed by a size.
    /// </summary>
    public struct DragonFirePointSprite
    {
        private Vector3 position;
        private float pointSize;

        public DragonFirePointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }

        public readonly static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Single, VertexElementMethod.Default, VertexElementUsage.PointSize, 0)
        };

        /// <summary>
        /// 16 bytes: three position floats plus one size float.
        /// </summary>
        public static int SizeInBytes = sizeof(float) * 4;
    }
}
