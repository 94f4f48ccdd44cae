using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// This effect is responsible managing the textured/colored
    /// shader.
    /// </summary>
    public class TexturedColoredEffectManager
    {
        /// <summary>
        /// The texture based effect.
        /// </summary>
        Effect effect;
        /// <summary>
        /// Parameters for setting which texture to use,
        /// the mesh's world matrix, and the view and 
        /// projection matrices.
        /// </summary>
        EffectParameter xView, xProjection, xWorld,
                        xTexture, xAmbient;

        /// <summary>
        /// Explicit constructor to avoid XML bloat.
        /// </summary>
        public TexturedColoredEffectManager()
        {
        }

        /// <summary>
        /// Loads the needed variables from the content manager
        /// into the program.
        /// </summary>
        /// <param name="content">The content manager based in the program.</param>
        public void Load(ContentManager content)
        {
            // Parameters are looked up only on the first load, so calling Load again keeps the
            // handles already stored.
            if (effect == null)
            {
                effect = content.Load<Effect>("Effects\\texturedcolored");
                xView = effect.Parameters["xView"];
                xProjection = effect.Parameters["xProjection"];
                xWorld = effect.Parameters["xWorld"];
                xTexture = effect.Parameters["xTexture"];
                xAmbient = effect.Parameters["xAmbient"];
            }
            // Set on every call, including repeat loads, so the technique is always
            // TexturedColored after Load.
            effect.CurrentTechnique = effect.Techniques["TexturedColored"];
        }

        /// <summary>
        /// Updates the view and projection and sets the 
        /// ambient lighting to the desired color.
        /// </summary>
        /// <param name="curView">Current view matrix to be set.</param>
        /// <param name="curProj">Current projection matrix to be set.</param>
        /// <param name="ambient">Ambient color to be set.</param>
        public void Update(Matrix curView, Matrix curProj, Vector3 ambient)
        {
            // Update must run after Load; before it these parameter handles are null.
            xView.SetValue(curView);
            xProjection.SetValue(curProj);
            xAmbient.SetValue(ambient);
        }

        /// <summary>
        /// Sets the parameters used when drawing using this effect,
        /// such as the world and texture.
        /// </summary>
        /// <param name="center">Center of the object.</param>
        /// <param name="scale">Scale of the object.</param>
        /// <param name="texture">Texture to be used when drawing.</param>
        public void SetEffectParams(Vector3 center, float scale, Texture2D texture)
        {
            // Scale comes before translation, so the object is scaled about its own origin and
            // then moved to center.
            xWorld.SetValue(Matrix.CreateScale(scale, scale, scale) *
                            Matrix.CreateTranslation(new Vector3(center.X, center.Y, center.Z)));
            xTexture.SetValue(texture);
        }

        /// <summary>
        /// Ambient lighting value.
        /// </summary>
        public Vector3 Ambient
        {
            get { return xAmbient.GetValueVector3(); }
            set { xAmbient.SetValue(value); }
        }

        /// <summary>
        /// Texture Effect.
        /// </summary>
        public Effect Effect
        {
            get { return effect; }
            set { effect = value; }
        }
    }
}
