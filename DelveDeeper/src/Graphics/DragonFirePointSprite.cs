/*
 * Describes one point-sprite vertex as a position of three floats followed by a size float. The
 * element list at offsets 0 and 12 builds the VertexDeclaration that the IVertexType property
 * hands to the graphics device.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Point-sprite vertex layout: a position followed by a size.
    /// </summary>
    public struct DragonFirePointSprite : IVertexType
    {
        private Vector3 position;
        private float pointSize;

        public DragonFirePointSprite(Vector3 position, float pointSize)
        {
            this.position = position;
            this.pointSize = pointSize;
        }

        /// <summary>
        /// The size element's offset, sizeof(float) * 3 = 12, assumes position's three floats are
        /// laid out before pointSize, so the field order must stay as it is.
        /// </summary>
        public readonly static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(sizeof(float) * 3, VertexElementFormat.Single, VertexElementUsage.PointSize, 0)
        };
        /// <summary>
        /// Static initializers run in textual order, so VertexElements must stay declared above
        /// this line or it would still be null here.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(VertexElements);
        VertexDeclaration IVertexType.VertexDeclaration { get { return VertexDeclaration; } }

        /// <summary>
        /// 16 bytes: three position floats plus one size float.
        /// </summary>
        public static int SizeInBytes = sizeof(float) * 4;
    }
}
