#region File Description
//-----------------------------------------------------------------------------
// Sparkle.cs
//
// Modeled after the ParticleSystem class that comes with the XNA Framework.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// One glint that stays at its origin. It grows and brightens until alpha passes 1, then
    /// shrinks and fades until alpha reaches 0, when IsFinished turns true.
    /// </summary>
    public class Sparkle
    {
        #region Variables

        Vector3 origin; //origin of sparkle, the object remains in the place it originated
        Vector3 ambient; //color of the particle
        float alpha; //alpha color
        float size; //size of the particle
        bool isGrowing; //is the sprite growing to its maximum size and color, or is it shrinking back to zero?
        bool isFinished; //when the sprite has finished animation, did it fade out? (set to true if so)
        SparkleType sparkleType;

        #endregion

        #region Constructor
        public Sparkle(Vector3 incOrigin, int incSize, SparkleType incSparkleType)
        {
            origin = incOrigin;
            size = incSize;
            sparkleType = incSparkleType;            

            // Alpha starts low so the glint fades in; every type steps it upward from here.
            alpha = .1f;
            isGrowing = true;
            isFinished = false;
            // Must run after sparkleType is assigned, since the color is chosen from it.
            SetColor(); //sets the color based on the incSparkleType
        }
        #endregion

        #region Update
        public void Update()
        {
            if (isGrowing == false)
            {
                // Each SparkleType needs a case in both switches; a type with no case leaves alpha
                // at .1, so the sparkle never finishes.
                switch (sparkleType)
                {
                    case SparkleType.GOLD:
                        // Size is not clamped and can fall below its starting value. GOLD grows
                        // for 5 updates (+15) and fades for 7 (-21), ending 6 below where it
                        // began.
                        size -= 3f;
                        alpha -= .15f;
                        break;
                    case SparkleType.GOLD_SMALL:
                        size -= 2f;
                        alpha -= .1f;
                        break;
                    case SparkleType.MITHRIL:
                        size -= 2f;
                        alpha -= .1f;
                        break;
                    case SparkleType.GEM_RED:
                        size -= 2f;
                        alpha -= .05f;
                        break;
                    case SparkleType.GEM_BLUE:
                        size -= 2f;
                        alpha -= .05f;
                        break;
                    case SparkleType.GEM_GREEN:
                        size -= 2f;
                        alpha -= .05f;
                        break;
                    case SparkleType.MITHRIL_SMALL:
                        size -= 2f;
                        alpha -= .08f;
                        break;
                }

                // Clamping keeps Color's alpha from going negative; once IsFinished is true the
                // generator removes the sparkle.
                if (alpha <= 0)
                {
                    alpha = 0;
                    isFinished = true;
                }
            }
            else
            {
                switch (sparkleType)
                {
                    case SparkleType.GOLD:
                        size += 3f;
                        alpha += .2f;
                        break;
                    case SparkleType.GOLD_SMALL:
                        size += 2f;
                        alpha += .1f;
                        break;
                    case SparkleType.GEM_RED:
                        size += 2f;
                        alpha += .05f;
                        break;
                    case SparkleType.GEM_GREEN:
                        size += 2f;
                        alpha += .05f;
                        break;
                    case SparkleType.GEM_BLUE:
                        size += 2f;
                        alpha += .05f;
                        break;
                    case SparkleType.MITHRIL:
                        size += 3;
                        alpha += .15f;
                        break;
                    case SparkleType.MITHRIL_SMALL:
                        size++;
                        alpha += .04f;
                        break;
                }

                // Alpha must go strictly above 1, then drops back by .1 so fading starts from
                // about the peak. GOLD runs .1, .3, .5, .7, .9, 1.1, turning after 5 updates and
                // fading from 1.0.
                if (alpha > 1f)
                {
                    isGrowing = false;
                    alpha -= .1f;
                }
            }
        }
        #endregion

        #region Set Color
        private void SetColor() //based on the type of sparkle, the color is set here based on RGB values
        {
            switch (sparkleType)
            {
                case SparkleType.GOLD:
                    ambient = new Vector3(1f, .84f, 0f);
                    break;
                case SparkleType.GOLD_SMALL:
                    ambient = new Vector3(.84f, 1f, .2f);
                    break;
                case SparkleType.GEM_GREEN:
                    ambient = new Vector3(.5f, 1f, 0f);
                    break;
                case SparkleType.GEM_BLUE:
                    ambient = new Vector3(0f, 0f, .6f);
                    break;
                case SparkleType.GEM_RED:
                    ambient = new Vector3(.7f, .2f, 0f);
                    break;
                case SparkleType.MITHRIL:
                    ambient = new Vector3(.83f, .83f, .83f);
                    break;
                case SparkleType.MITHRIL_SMALL:
                    ambient = new Vector3(.9f, .9f, 1f);
                    break;
            }           
        }
        #endregion     

        #region Accessors
        /// <summary>
        /// Used to know when the sparkle is finished and can be removed
        /// </summary>
        public bool IsFinished
        {
            get { return isFinished; }
        }

        /// <summary>
        /// Location of sparkle, which remains at that place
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
            // Only alpha changes between updates; the RGB part is fixed at construction.
            get { return new Vector4(ambient.X, ambient.Y, ambient.Z, alpha); }
        }
        #endregion
    }
}
