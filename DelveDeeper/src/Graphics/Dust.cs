#region File Description
//-----------------------------------------------------------------------------
// Dust.cs
//
// Simplified version of std ParticleSystem class that comes with the XNA Framework.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// A dust puff that drifts along X the whole time, rises while growing and sinks while fading.
    /// age plays the part alpha has in Sparkle and ends the puff at 0.
    /// </summary>
    public class Dust
    {
        #region Variables

        Vector3 origin; //origin of dust, the object remains in the place it originated
        Vector3 ambient; //color of the dust
        float age; //alpha color
        float size; //size of the dust
        Vector2 movementVector; //the x and y factor to affect the dust moving around
        bool isGrowing; //is the object growing to its maximum size and color, or is it shrinking back to zero?
        bool isFinished; //when the sprite has finished animation
        DustType dustType;

        #endregion

        #region Constructor
        public Dust(Vector3 incOrigin, int incSize, DustType incDustType, Vector2 incMovementVector)
        {
            origin = incOrigin;
            size = incSize;
            dustType = incDustType;

            // age is 0 before this line, so it starts at .1.
            age += .1f;
            isGrowing = true;
            isFinished = false;
            movementVector = incMovementVector;
            SetColor(); //sets the color based on the incDustType
        }
        #endregion

        #region Update
        public void Update()
        {
            // Movement runs before age is stepped, so each move uses the age from the previous
            // update. Drift therefore speeds up while growing and slows during the fade.
            origin.X += movementVector.X * age;

            if (isGrowing == false)
            {
                origin.Y -= (movementVector.Y * age);

                // Each DustType needs a case in both switches; a type with no case leaves age at
                // .1, so the puff keeps drifting and never finishes.
                switch (dustType)
                {
                    case DustType.DWARF_DIRT:
                        // Size is not clamped. DWARF_DIRT gains 8 per growing update but loses 12
                        // per fading one, so it can end smaller than it started.
                        size -= 12f;
                        age -= .2f;
                        break;
                    case DustType.DWARF_STONE:
                        size -= 12f;
                        age -= .2f;
                        break;
                    case DustType.DWARF_DEEP:
                        size -= 18f;
                        age -= .15f;
                        break;
                }

                if (age <= 0)
                {
                    age = 0;
                    isFinished = true;
                }
            }
            else
            {
                origin.Y += (movementVector.Y * age);

                switch (dustType)
                {
                    case DustType.DWARF_DIRT:
                        size += 8f;
                        age += .15f;
                        break;
                    case DustType.DWARF_STONE:
                        size += 5f;
                        age += .1f;
                        break;
                    case DustType.DWARF_DEEP:
                        size += 10f;
                        age += .15f;
                        break;
                }

                // Same turnaround as Sparkle: age must go just above 1, then drops back by .1
                // before fading begins.
                if (age > 1f)
                {
                    isGrowing = false;
                    age -= .1f;
                }
            }
        }
        #endregion

        #region Set Color
        private void SetColor() //based on the type of dust, the color is set here based on RGB values
        {
            switch (dustType)
            {
                case DustType.DWARF_DIRT:
                    ambient = new Vector3(.9f, .7f, .6f);
                    break;
                case DustType.DWARF_STONE:
                    ambient = new Vector3(.5f, .5f, .5f);
                    break;
                case DustType.DWARF_DEEP:
                    ambient = new Vector3(.4f, .8f, .6f);
                    break;
            }           
        }
        #endregion     

        #region Accessors
        /// <summary>
        /// Used to know when the dust is finished and can be removed
        /// </summary>
        public bool IsFinished
        {
            get { return isFinished; }
        }

        /// <summary>
        /// Location of the dust
        /// </summary>
        public Vector3 Origin
        {
            get { return origin; }
        }

        /// <summary>
        /// Color (RGB only) of the particle
        /// </summary>
        public Vector3 Ambient
        {
            get { return ambient; }
        }

        /// <summary>
        /// Size of the particle
        /// </summary>
        public float Size
        {
            get { return size; }
        }

        /// <summary>
        /// Color (RGBA) of the particle
        /// </summary>
        public Vector4 Color
        {
            get { return new Vector4(ambient.X, ambient.Y, ambient.Z, age); }
        }
        #endregion
    }
}
