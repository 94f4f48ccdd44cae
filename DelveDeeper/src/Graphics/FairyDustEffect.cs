/*
 * Wraps one fairy dust generator and a particle effect manager and drives them each frame. Load
 * must run before Draw, and AddDustGenerator must run before Update, Draw, SetDustType or
 * SetDustYOrigin, because those use the generator field directly. Update passes the current view
 * and projection to the particle manager, then advances the generator. Draw renders four texture
 * layers through the generator.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Graphics
{
    public class FairyDustEffect
    {
        FairyDustGenerator dustGenerator;
        /// <summary>
        /// The textures are static, so every instance shares them, and each call to Load reloads
        /// all four and overwrites them.
        /// </summary>
        static Texture2D fairyDustTexture1, fairyDustTexture2, fairyDustTexture3, fairyDustTexture4;
        public ParticleEffectManager pEffect;


        public FairyDustEffect()
        {
            pEffect = new ParticleEffectManager();
        }

        //load content
        public void Load(ContentManager content)
        {
            pEffect.Load(content);
            fairyDustTexture1 = content.Load<Texture2D>("Sprites\\FairyDust_001");
            fairyDustTexture2 = content.Load<Texture2D>("Sprites\\FairyDust_002");
            fairyDustTexture3 = content.Load<Texture2D>("Sprites\\FairyDust_003");
            fairyDustTexture4 = content.Load<Texture2D>("Sprites\\FairyDust_004");
        }
        #region public methods

        //Update the fairy dust here
        public void Update(double gt, Matrix curView, Matrix curProj, Vector3 origin, Random randomClass)
        {
            // The particle manager gets this frame's view and projection before the generator
            // advances.
            pEffect.Update(curView, curProj);
            dustGenerator.Update(gt, origin, randomClass);
        }

        public void Draw(GraphicsDevice device, int camPosY, Random randomClass)
        {
            // Layers 1 to 4 are drawn in order, each with its own texture. The last value is 0.7,
            // 0.5, 0.3 and 0.1 for unlit dust, and 0.8, 0.6, 0.4 and 0.2 for lit dust, so each lit
            // layer's value is 0.1 higher.
            if (dustGenerator.FairyDustType == FairyDustType.UNLIT)
            {
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture1, camPosY, 1, 0.7f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture2, camPosY, 2, 0.5f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture3, camPosY, 3, 0.3f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture4, camPosY, 4, 0.1f, randomClass);
            }
            else
            {
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture1, camPosY, 1, 0.8f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture2, camPosY, 2, 0.6f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture3, camPosY, 3, 0.4f, randomClass);
                dustGenerator.DrawFairyDust(device, pEffect, fairyDustTexture4, camPosY, 4, 0.2f, randomClass);
            }
        }

        /// <summary>
        /// sets the fairy dust type - lit or unlit
        /// </summary>
        /// <param name="fairyDustType"></param>
        public void SetDustType(FairyDustType fairyDustType)
        {
            dustGenerator.FairyDustType = fairyDustType;
        }

        public void SetDustYOrigin(float y)
        {
            // Only Y is replaced; X and Z are copied from the current origin into a new vector.
            dustGenerator.Origin = new Vector3(dustGenerator.Origin.X, y, dustGenerator.Origin.Z);
        }

        /// <summary>
        /// Any existing generator is replaced. Both branches pass the same 10 and 8.0f and differ
        /// only in type. Any other enum value leaves the field unchanged.
        /// </summary>
        public void AddDustGenerator(GraphicsDevice device, FairyDustType fairyDustType, Vector3 origin)
        {
            if (fairyDustType == FairyDustType.UNLIT)
            {
                FairyDustGenerator UnlitdustGenerator = new FairyDustGenerator(origin, 10, 8.0f, FairyDustType.UNLIT);
                UnlitdustGenerator.Load(device);
                dustGenerator = UnlitdustGenerator;
            }
            else if (fairyDustType == FairyDustType.LIT)
            {
                FairyDustGenerator LitdustGenerator = new FairyDustGenerator(origin, 10, 8.0f, FairyDustType.LIT);
                LitdustGenerator.Load(device);
                dustGenerator = LitdustGenerator;
            }
        }

        #endregion
    }
}
