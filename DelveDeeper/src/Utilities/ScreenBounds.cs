/*
 * Tests whether a point, widened to a sphere whose radius is tolerance, touches the box callers
 * set in screenBBox; until it is set, that box has both corners at zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Utilities
{
    public class ScreenBounds
    {
        public BoundingBox screenBBox;

        public ScreenBounds()
        {
            screenBBox = new BoundingBox();
        }

        public bool TestBounds(Vector3 center, float tolerance)
        {
            BoundingSphere bs = new BoundingSphere(center, tolerance);
            
            if (screenBBox.Intersects(bs))
            {
                return true;
            }

            return false;
        }      
    }
}
