/*
 * Spawns, ages and draws short-lived spinning square particles for score effects. The gold, gem
 * and mithril emitters move by a fixed step on each Update and drop 10 to 19 new GoldScoreSparkles
 * around their position. They stop once X drops below 0, Y passes a bottom limit, or their
 * direction is zero. The scoreboard emitter stays in place and spawns rising
 * ScoreboardScoreSparkles for its first 20 updates, then waits for them to fade. Each emitter owns
 * its particle list: Update ages and culls particles before spawning, and Draw wraps all of them
 * in its own SpriteBatch Begin/End pair, so it must not be called inside another Begin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// One falling particle: it moves by its own movY per update while spinning, colorIndex picks a
    /// colour slot in whichever emitter draws it, and isFinished tells that emitter to drop it.
    /// </summary>
    public class GoldScoreSparkle
    {
        /// <summary>
        /// Drawn as a size-by-size square whose top-left corner starts at the spawn point; Draw
        /// passes Vector2.Zero as the origin, so rotation turns the square around that corner.
        /// </summary>
        public Rectangle pos;
        public float rot = 0;
        int movY = 0;
        /// <summary>
        /// Acts only as a lifespan counter: it is private, and the emitters draw with fixed colours
        /// rather than this value.
        /// </summary>
        float alpha = 1f;
        public int colorIndex;
        public bool isFinished = false;

        public GoldScoreSparkle(Vector2 origin, int movY, int size, float rot, int colorIndex)
        {
            pos = new Rectangle((int)origin.X, (int)origin.Y, size, size);
            this.movY = movY;
            this.rot = rot;
            this.colorIndex = colorIndex;
        }

        public void Update()
        {
            // Positive movY moves the square down the screen; the emitters pass values from 2 to
            // 7.
            pos.Y += movY;
            rot += 30.0f; 
            // Starting at 1 and losing 0.15 per call, alpha is about 0.1 after six calls and below
            // zero on the seventh, so every sparkle lives exactly seven updates.
            alpha -= 0.15f;
            if (alpha <= 0.0f) { isFinished = true; }
        }
    }

    /// <summary>
    /// The scoreboard's particle: same state and seven-update lifespan as GoldScoreSparkle, but its
    /// Update always rises by a fixed 8 pixels rather than by its own step.
    /// </summary>
    public class ScoreboardScoreSparkle
    {
        public Rectangle pos;
        public float rot = 0;
        int movY = 0;
        float alpha = 1f;
        public int colorIndex;
        public bool isFinished = false;

        public ScoreboardScoreSparkle(Vector2 origin, int movY, int size, float rot, int colorIndex)
        {
            pos = new Rectangle((int)origin.X, (int)origin.Y, size, size);
            this.movY = movY;
            this.rot = rot;
            this.colorIndex = colorIndex;
        }

        public void Update()
        {
            // Subtracting moves the square up the screen, 8 pixels per update whatever movY was
            // given.
            pos.Y -= 8;
            rot += 30.0f;
            alpha -= 0.15f;
            if (alpha <= 0.0f) { isFinished = true; }
        }
    }

    /// <summary>
    /// Emitter that moves across the screen by direction on each Update, leaving a trail of
    /// GoldScoreSparkles coloured from five slots; the slots are protected instance fields so a
    /// subclass can recolour them in its constructor.
    /// </summary>
    public class GoldScoreSparkleGenerator
    {
        Vector2 pos;
        Vector2 direction;

        /// <summary>
        /// Owned by this emitter: GenerateRandomSparkle adds particles here and Update removes them
        /// once they are finished.
        /// </summary>
        System.Collections.Generic.List<GoldScoreSparkle> sparkles;

        /// <summary>
        /// Becomes true when the moved position leaves the allowed area or direction is zero, and
        /// nothing in this class resets it.
        /// </summary>
        public bool isFinished = false;
        /// <summary>
        /// Chooses the bottom edge that ends the emitter: Y above 650 when true, Y above 720
        /// otherwise.
        /// </summary>
        private bool isOpenOnStatbox;

        public GoldScoreSparkleGenerator(Vector2 pos, Vector2 direction, bool isOpenOnStatbox)
        {
            this.pos = pos;
            this.direction = direction;
            this.isOpenOnStatbox = isOpenOnStatbox;
            sparkles = new System.Collections.Generic.List<GoldScoreSparkle>();
        }

        /// <summary>
        /// Ages every particle, culls finished ones, then moves the emitter and, if it is still in
        /// bounds, spawns a new batch. Because of this order, particles that finish during this
        /// call are gone before Draw, and new ones are drawn at their spawn point before their
        /// first move.
        /// </summary>
        public void Update(System.Random randomClass)
        {
            // count is taken before both loops and only changes with removals, so the bounds of
            // both passes cover exactly the particles that existed when this call began.
            int count = sparkles.Count;
            for (int i = 0; i < count; ++i)
            {
                sparkles[i].Update();
            }

            for (int i = 0; i < count; ++i)
            {
                if (sparkles[i].isFinished)
                {
                    // After RemoveAt the next item slides into index i, so i and count both step
                    // back to re-check that slot and to stop at the new end of the list.
                    sparkles.RemoveAt(i);
                    --i;
                    --count;
                }
            }

            // The emitter moves before the bounds test, so the test sees this update's new
            // position. Example: at Y 700 moving (0, 10) with the 720 limit, it reaches 710 and
            // then 720 and keeps spawning, then finishes at 730.
            pos += direction;

            if (isOpenOnStatbox == false)
            {
                // Only the left and bottom edges are tested, and a zero direction ends the emitter
                // on its first Update before it spawns anything.
                if (pos.X < 0 || pos.Y > 720 || direction == Vector2.Zero)
                {
                    isFinished = true;
                    return;
                }
            }
            else
            {
                if (pos.X < 0 || pos.Y > 650 || direction == Vector2.Zero)
                {
                    isFinished = true;
                    return;
                }
            }

            // Random.Next excludes its upper bound, so each update adds 10 to 19 sparkles.
            int numberToGen = randomClass.Next(10, 20);
            for (int i = 0; i < numberToGen; ++i)
            { 
                GenerateRandomSparkle(randomClass); 
            }
        }

        public void Draw(SpriteBatch sb, Texture2D sparkleTexture)
        {
            // NonPremultiplied blending treats the alpha of the slot colours as straight alpha.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            for (int i = 0; i < sparkles.Count; ++i)
            {
                // colorIndex is spawned in 1..5, so every sparkle hits one case; the switch has no
                // default, so a value outside 1..5 draws nothing.
                switch (sparkles[i].colorIndex)
                {
                    case 1:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gold_1, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 2:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gold_2, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);  
                        } break;
                    case 3:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gold_3, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 4:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gold_4, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);                           
                        } break;
                    case 5:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gold_5, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                }
            }

            sb.End();
        }


        /// <summary>
        /// Jitters the spawn point by -5..5 on each axis, then picks a fall speed of 2..7, a size
        /// of 1..14, a starting rotation of 0..359 and a colour slot of 1..5 (every upper bound is
        /// exclusive).
        /// </summary>
        void GenerateRandomSparkle(System.Random randomClass)
        {
            GoldScoreSparkle newSparkle = new GoldScoreSparkle(
                    new Vector2(pos.X + randomClass.Next(-5, 6), pos.Y + randomClass.Next(-5, 6)),
                    randomClass.Next(2, 8),
                    randomClass.Next(1, 15),
                    randomClass.Next(0, 360),
                    randomClass.Next(1, 6));
            sparkles.Add(newSparkle);
        }

        /// <summary>
        /// Protected and per instance, unlike the static gem colours, so
        /// MithrilScoreSparkleGenerator can overwrite them; Draw reads the current values on every
        /// call.
        /// </summary>
        protected Color _gold_1 = new Color(1.0f, 1f, 0.0f, 1.0f);
        protected Color _gold_2 = new Color(1.0f, 1f, 1f, 1.0f);
        protected Color _gold_3 = new Color(0.9f, 0.7f, 0f, 1.0f);
        protected Color _gold_4 = new Color(1.0f, 1f, .3f, 1.0f);
        protected Color _gold_5 = new Color(1.0f, 1f, .6f, 1.0f);
    }

    /// <summary>
    /// Same moving emitter, bounds and culling as the gold one, but with six shared colour slots;
    /// it reuses GoldScoreSparkle for its particles.
    /// </summary>
    public class GemScoreSparkleGenerator
    {
        Vector2 pos;
        Vector2 direction;

        System.Collections.Generic.List<GoldScoreSparkle> sparkles;

        public bool isFinished = false;
        private bool isOpenOnStatbox;

        public GemScoreSparkleGenerator(Vector2 pos, Vector2 direction, bool isOpenOnStatbox)
        {
            this.pos = pos;
            this.direction = direction;
            this.isOpenOnStatbox = isOpenOnStatbox;
            sparkles = new System.Collections.Generic.List<GoldScoreSparkle>();
        }

        public void Update(System.Random randomClass)
        {
            int count = sparkles.Count;
            for (int i = 0; i < count; ++i)
            {
                sparkles[i].Update();
            }

            for (int i = 0; i < count; ++i)
            {
                if (sparkles[i].isFinished)
                {
                    sparkles.RemoveAt(i);
                    --i;
                    --count;
                }
            }

            pos += direction;

            if (isOpenOnStatbox == false)
            {
                if (pos.X < 0 || pos.Y > 720 || direction == Vector2.Zero)
                {
                    isFinished = true;
                    return;
                }
            }
            else
            {
                if (pos.X < 0 || pos.Y > 650 || direction == Vector2.Zero)
                {
                    isFinished = true;
                    return;
                }
            }

            int numberToGen = randomClass.Next(10, 20);
            for (int i = 0; i < numberToGen; ++i)
            {
                GenerateRandomSparkle(randomClass);
            }
        }

        public void Draw(SpriteBatch sb, Texture2D sparkleTexture)
        {
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            for (int i = 0; i < sparkles.Count; ++i)
            {
                switch (sparkles[i].colorIndex)
                {
                    case 1:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_1, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 2:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_2, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 3:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_3, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 4:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_4, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 5:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_5, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        } break;
                    case 6:
                        {
                            sb.Draw(sparkleTexture, sparkles[i].pos, null, _gem_6, sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
                        }break;
                }
            }

            sb.End();
        }

        /// <summary>
        /// Identical to the gold spawner except that the colour slot runs from 1 to 6, so the sixth
        /// gem colour can be chosen.
        /// </summary>
        void GenerateRandomSparkle(System.Random randomClass)
        {
            GoldScoreSparkle newSparkle = new GoldScoreSparkle(
                    new Vector2(pos.X + randomClass.Next(-5, 6), pos.Y + randomClass.Next(-5, 6)),
                    randomClass.Next(2, 8),
                    randomClass.Next(1, 15),
                    randomClass.Next(0, 360),
                    randomClass.Next(1, 7));
            sparkles.Add(newSparkle);
        }

        /// <summary>
        /// Static, so every gem emitter shares these six colours, selected by colorIndex 1..6 in
        /// Draw.
        /// </summary>
        private static Color _gem_1 = new Color(1.0f, 0.0f, 0f, 1.0f);
        private static Color _gem_2 = new Color(1.0f, 0.5f, 0.5f, 1.0f);
        private static Color _gem_3 = new Color(0.0f, 1.0f, 0f, 1.0f);
        private static Color _gem_4 = new Color(0.5f, 1.0f, .5f, 1.0f);
        private static Color _gem_5 = new Color(0.0f, 0.0f, 1f, 1.0f);
        private static Color _gem_6 = new Color(0.5f, 0.5f, 1f, 1.0f);
    }

    /// <summary>
    /// The gold emitter with mithril's silver and pale blue in its five colour slots.
    /// </summary>
    public class MithrilScoreSparkleGenerator : GoldScoreSparkleGenerator
    {
        /// <summary>
        /// The base constructor runs first, then these assignments replace all five gold colours on
        /// this instance only; spawning and the 1..5 colour range are unchanged.
        /// </summary>
        public MithrilScoreSparkleGenerator(Vector2 pos, Vector2 direction, bool isOpenOnStatbox)
            : base(pos, direction, isOpenOnStatbox)
        {
            _gold_1 = new Color(0.75f, 0.85f, 1f, 1.0f);
            _gold_2 = new Color(1.0f, 1f, 1f, 1.0f);
            _gold_3 = new Color(0.6f, 0.7f, 0.9f, 1.0f);
            _gold_4 = new Color(0.85f, 0.9f, 0.95f, 1.0f);
            _gold_5 = new Color(0.5f, 0.8f, 1f, 1.0f);
        }
    }

    /// <summary>
    /// A burst beside the scoreboard when points are scored: for its first 20 updates it spawns
    /// rising ScoreboardScoreSparkles in gold, gem and mithril colours where it stands, then
    /// finishes once the last of them has faded.
    /// </summary>
    public class ScoreboardScoreSparkleGenerator
    {
        Vector2 pos;
        /// <summary>
        /// Counts Update calls; spawning happens only while its value before the increment is below
        /// 20.
        /// </summary>
        int updates = 0;

        System.Collections.Generic.List<ScoreboardScoreSparkle> sparkles;

        public bool isFinished = false;

        public ScoreboardScoreSparkleGenerator(Vector2 pos)
        {
            this.pos = pos;
            sparkles = new System.Collections.Generic.List<ScoreboardScoreSparkle>();
        }

        /// <summary>
        /// Ages and culls first, then on calls 1 to 20 spawns 10 to 19 rising sparkles, and from
        /// the 21st call on only reports whether any are left. With the seven-update lifespan, the
        /// last batch from call 20 is removed on call 27, which is when isFinished turns true.
        /// </summary>
        public void Update(System.Random randomClass)
        {
            for (int i = 0; i < sparkles.Count; ++i)
            {
                sparkles[i].Update();
            }
            sparkles.RemoveAll(sparkle => sparkle.isFinished);

            // The post-increment compares the old value: calls that see 0..19 spawn, and the call
            // that sees 20 and every later call skip spawning.
            if (updates++ >= 20)
            {
                // Recomputed on every later call, so it turns true only once the list is empty.
                isFinished = sparkles.Count == 0;
                return;
            }

            int numberToGen = randomClass.Next(10, 20);
            for (int i = 0; i < numberToGen; ++i)
            {
                // colorIndex 1..5 covers the five entries of _colors once Draw subtracts 1.
                sparkles.Add(new ScoreboardScoreSparkle(
                    new Vector2(pos.X + randomClass.Next(-5, 6), pos.Y + randomClass.Next(-5, 6)),
                    randomClass.Next(2, 8),
                    randomClass.Next(1, 15),
                    randomClass.Next(0, 360),
                    randomClass.Next(1, 6)));
            }
        }

        public void Draw(SpriteBatch sb, Texture2D sparkleTexture)
        {
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            for (int i = 0; i < sparkles.Count; ++i)
            {
                // Subtracting 1 maps the 1-based colour slot onto _colors[0..4].
                sb.Draw(sparkleTexture, sparkles[i].pos, null, _colors[sparkles[i].colorIndex - 1], sparkles[i].rot, Vector2.Zero, SpriteEffects.None, 0);
            }

            sb.End();
        }

        /// <summary>
        /// Copies of gold slots 1 and 3, gem slots 1 and 3, and the first mithril colour, in that
        /// order.
        /// </summary>
        private static Color[] _colors = {
            new Color(1.0f, 1f, 0.0f, 1.0f), new Color(0.9f, 0.7f, 0f, 1.0f), new Color(1.0f, 0.0f, 0f, 1.0f),
            new Color(0.0f, 1.0f, 0f, 1.0f), new Color(0.75f, 0.85f, 1f, 1.0f) };
    }
}
