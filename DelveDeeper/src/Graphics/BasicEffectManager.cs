using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// The basic effect manager is responsible for drawing
    /// certain objects because of its default lighting effects.
    /// </summary>
    public class BasicEffectManager
    {


        /// <summary>
        /// The basic effect to use when drawing objects.
        /// </summary>
        BasicEffect effect;


        /// <summary>
        /// Generic constructor, just need to create it.
        /// </summary>
        public BasicEffectManager()
        {

        }

        /// <summary>
        /// Loads the basice effect variables using the device grabbed from
        /// the DelveDeeper program.
        /// </summary>
        /// <param name="device">The graphics device grabbed from DelveDeeper.</param>
        /// <param name="lightTextureEnabled">Whether lighting and texturing will be enabled.</param>
        /// <param name="vertexColorEnabled">Whether or not to enable vertex color.</param>
        public void Load(GraphicsDevice device, bool lightTextureEnabled, bool vertexColorEnabled)
        {
            // The effect is built only once; later calls keep the first configuration.
            if (effect == null)
            {
                // Lighting and texture take priority; vertex color is used only when lighting and
                // texture are off.
                if (lightTextureEnabled)
                {
                    effect = new BasicEffect(device);
                    effect.Alpha = 1.0f;
                    effect.DiffuseColor = Vector3.One;
                    // White diffuse, specular and ambient light leave texture colors unchanged.
                    effect.SpecularColor = Vector3.One;
                    effect.SpecularPower = 5.0f;
                    effect.AmbientLightColor = Vector3.One;
                    effect.LightingEnabled = true;
                    effect.TextureEnabled = true;
                }
                else if (vertexColorEnabled)
                {
                    effect = new BasicEffect(device);
                    effect.VertexColorEnabled = vertexColorEnabled;
                }

                // This runs even when both flags are false and no effect has been created.
                effect.PreferPerPixelLighting = true;
            }
        }

        /// <summary>
        /// Updates the view and projection matrices.
        /// </summary>
        /// <param name="curView">Current view matrix to be set.</param>
        /// <param name="curProj">Current projection matrix to be set.</param>
        public void Update(Matrix curView, Matrix curProj)
        {
            // Call after Load; every setter here needs the effect to exist.
            effect.View = curView;
            effect.Projection = curProj;
        }

        /// <summary>
        /// Sets the alpha channel of the effect.
        /// </summary>
        /// <param name="alpha">Current alpha value to set.</param>
        public void SetAlpha(float alpha)
        {
            effect.Alpha = alpha;
        }

        /// <summary>
        /// Sets the ambient lighting color.
        /// </summary>
        /// <param name="color">Color value to be set.</param>
        public void SetAmbientLightColor(Vector3 color)
        {
            effect.AmbientLightColor = color;
        }

        /// <summary>
        /// Sets the diffuse lighting color.
        /// </summary>
        /// <param name="color">Color value to be set.</param>
        public void SetDiffuseLightColor(Vector3 color)
        {
            effect.DiffuseColor = color;
        }


        /// <summary>
        /// Sets the world translation matrix for the object
        /// </summary>
        /// <param name="translation">Translation matrix for the world</param>
        public void SetWorld(Vector3 translation)
        {
            effect.World = Matrix.CreateTranslation(new Vector3(translation.X,
                translation.Y,
                translation.Z));

            // Each SetWorld resets alpha to fully opaque, so any earlier SetAlpha value is lost.
            effect.Alpha = 1.0f;
        }

        /// <summary>
        /// Same as the other SetWorld, but with a scale multiplier.
        /// </summary>
        /// <param name="scale">Scale factor</param>
        /// <param name="translation">Translation matrix for the world</param>
        public void SetWorld(float scale, Vector3 translation)
        {
            // Scale is applied before translation, so the model is scaled about its own origin.
            effect.World = Matrix.CreateScale(scale, scale, scale) *
                           Matrix.CreateTranslation(new Vector3(translation.X, 
                                                                translation.Y,
                                                                translation.Z));
            effect.Alpha = 1.0f;
        }

        /// <summary>
        /// Sets the world to use a translation and adds an alpha channel.
        /// </summary>
        /// <param name="translation">Translation of the world matrix.</param>
        /// <param name="alpha">Alpha channel to apply to the matrix.</param>
        public void SetWorldAndAlpha(Vector3 translation, float alpha)
        {
            // Unlike SetWorld, these methods keep the given alpha instead of resetting it to 1.
            effect.Alpha = alpha;

            effect.World = Matrix.CreateTranslation(new Vector3(translation.X, 
                                                                translation.Y, 
                                                                translation.Z));

        }

        /// <summary>
        /// Sets the world to use a scale and translation, also adds an alpha channel.
        /// </summary>
        /// <param name="translation">Translation of the world matrix.</param>
        /// <param name="scale">The scaling facto to apply to the world.</param>
        /// <param name="alpha">The alpha channel to apply to the model.</param>

        public void SetWorldScaleAndAlpha(Vector3 translation, float scale, float alpha)
        {
            effect.Alpha = alpha;

            effect.World = Matrix.CreateScale(scale, scale, scale) *
                            Matrix.CreateTranslation(new Vector3(translation.X,
                                                                translation.Y,
                                                                translation.Z));
        }

        /// <summary>
        /// Sets the texture for the effect to use.
        /// </summary>
        /// <param name="texture">2-D texture used when the effect is drawn.</param>
        public void SetTexture(Texture2D texture)
        {
            effect.Texture = texture;
        }

        /// <summary>
        /// The basic effect that is internally used.
        /// </summary>
        public BasicEffect Effect
        {
            get { return effect; }
            set { effect = value; }
        }
    }
}
