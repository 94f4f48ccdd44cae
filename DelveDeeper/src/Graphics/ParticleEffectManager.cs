/*
 * Wraps the one point-sprite shader shared by all particle drawing. The effect is held in a static
 * field, so the first Load fills it for every instance, and later Loads only reselect the
 * PointSprites technique. Update pushes the camera matrices each frame, and the SetEffectParams
 * overloads set world, texture, ambient and, optionally, alpha just before a draw. Load must run
 * before any other member, since the others dereference the effect.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace DelveDeeper.Graphics
{
    public class ParticleEffectManager
    {
        #region Variables

        /// <summary>
        /// Static, so every manager reads and writes the same parameters; values set through one
        /// instance are seen by all.
        /// </summary>
        private static Effect effect;

        #endregion

        public ParticleEffectManager()
        {
        }

        public void Load(ContentManager content)
        {
            if (effect == null)
                effect = content.Load<Effect>("Effects\\PointSprite");

            effect.CurrentTechnique = effect.Techniques["PointSprites"];
        }

        public void Update(Matrix curView, Matrix curProj)
        {
            effect.Parameters["xView"].SetValue(curView);
            effect.Parameters["xProjection"].SetValue(curProj);
        }

        public void SetEffectParams(Texture2D texture, Vector4 ambient)
        {
            effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            effect.Parameters["xTexture"].SetValue(texture);
            effect.Parameters["xAmbient"].SetValue(ambient);
        }

        public void SetEffectParams(Texture2D texture, Vector4 ambient, float alpha)
        {
            effect.Parameters["xWorld"].SetValue(Matrix.Identity);
            effect.Parameters["xTexture"].SetValue(texture);
            effect.Parameters["xAmbient"].SetValue(ambient);
            effect.Parameters["xAlpha"].SetValue(alpha);
        }

        public Effect Effect
        {
            get { return effect; }
        }
    }
}
