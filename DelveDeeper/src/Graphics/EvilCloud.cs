/*
 * Simulates one drifting cloud that first swells and then shrinks until it is finished; its owner
 * calls Update once per tick and reads Origin and Size to draw it. The age factor both scales each
 * step's movement and times the two phases.
 */
using Microsoft.Xna.Framework;

namespace DelveDeeper.Graphics
{
    public class EvilCloud
    {
        #region Private Variables
        private Vector3 origin;
        private float age;
        private float size;
        private Vector2 movementVector;

        private bool isGrowing;
        private bool isFinished;
        #endregion

        #region Constructors
        public EvilCloud(Vector3 incOrigin, int incSize, Vector2 incMovementVector)
        {
            origin = incOrigin;
            size = incSize;
            // age starts at 0, so this gives 0.1.
            age += 0.1f;
            isGrowing = true;
            isFinished = false;
            movementVector = incMovementVector;
        }
        #endregion

        #region Update
        public void Update()
        {
            // X drift applies in both phases and is scaled by age, so it is fastest near the turn
            // at age 1.
            origin.X += movementVector.X * age;

            // In the shrinking phase age drops 0.2 and size 4 per tick, so from about 0.91 the
            // cloud finishes after five ticks, 20 smaller.
            if (!isGrowing)
            {
                origin.Z -= movementVector.Y * age;

                size -= 4;
                age -= 0.2f;
                if (age <= 0)
                {
                    age = 0.0f;
                    isFinished = true;
                }
            }
            else
            {
                // In the growing phase age climbs 0.01 per tick from 0.1, so it passes 1 after
                // roughly 90 ticks, with size about 180 larger.
                origin.Z += movementVector.Y * age;

                size += 2;
                age += 0.01f;
                if (age > 1)
                {
                    isGrowing = false;
                    age -= 0.1f;
                }
            }
        }
        #endregion

        #region Get
        public bool IsFinished
        {
            get { return isFinished; }
        }
        public Vector3 Origin
        {
            get { return origin; }
        }
        public float Size
        {
            get { return size; }
        }
        #endregion
    }
}
