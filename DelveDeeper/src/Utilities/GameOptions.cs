/*
 * Wraps the application's persisted settings store as game options: each property reads and writes
 * a Properties.Settings.Default entry directly, so the values live in that store rather than in
 * this object. When a game reference is present, the volume setters also push recomputed levels to
 * the game's music and effect audio categories. The saturation settings step through fixed label
 * arrays. setCheckpoint and revertToCheckpoint snapshot and restore every option, and save
 * persists the store.
 */
using System;

namespace DelveDeeper.Utilities
{
    public class GameOptions
    {
        /// <summary>
        /// Master scales both music and effects, so this setter recomputes both category volumes.
        /// </summary>
        public int MasterVolume
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Master; }
            set
            {
                global::DelveDeeper.Properties.Settings.Default.Master = value;

                // With no game set, only the stored value changes. Each category volume is Master
                // times its own setting over 81: Master 9 and Music 4 give 36 / 81 ≈ 0.44, and 9
                // and 9 give 1.0.
                if (game != null)
                {
                    /// Recalculate volumes
                    game.musicCat.SetVolume(global::DelveDeeper.Properties.Settings.Default.Master *
                                            global::DelveDeeper.Properties.Settings.Default.Music / 81f);

                    game.effectCat.SetVolume(global::DelveDeeper.Properties.Settings.Default.Master *
                                             global::DelveDeeper.Properties.Settings.Default.Effects / 81f);
                }
            }
        }

        /// <summary>
        /// Only the music category is recomputed here; the effects category keeps its current
        /// level.
        /// </summary>
        public int MusicVolume
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Music; }
            set
            {
                global::DelveDeeper.Properties.Settings.Default.Music = value;

                if (game != null)
                {
                    /// Recalculate music volume
                    game.musicCat.SetVolume(global::DelveDeeper.Properties.Settings.Default.Master *
                                            global::DelveDeeper.Properties.Settings.Default.Music / 81f);
                }
            }
        }

        /// <summary>
        /// Only the effects category is recomputed here; the music category keeps its current
        /// level.
        /// </summary>
        public int EffectVolume
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Effects; }
            set
            {
                global::DelveDeeper.Properties.Settings.Default.Effects = value;

                if (game != null)
                {
                    /// Recalculate effects volume
                    game.effectCat.SetVolume(global::DelveDeeper.Properties.Settings.Default.Master *
                                             global::DelveDeeper.Properties.Settings.Default.Effects / 81f);
                }
            }
        }

        public int MonsterSaturation
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Monsters; }
            set { global::DelveDeeper.Properties.Settings.Default.Monsters = value; }
        }

        /// <summary>
        /// The label array is indexed directly, so a stored value outside 0 to 4 throws
        /// IndexOutOfRangeException; the gold and relic label getters behave the same way.
        /// </summary>
        public string MonsterSaturationString
        {
            get { return MonsterSaturations[MonsterSaturation]; }
        }

        /// <summary>
        /// There are five labels, so positions 0 to 4 are the only values the label getter can
        /// index, and the Next and Prev methods step across exactly this range.
        /// </summary>
        public static string[] MonsterSaturations = 
        { 
            "1 - Monsters?  What monsters?", 
            "2 - Nothing to be scared of",
            "3 - Knee deep in slimes",
            "4 - They're everywhere!",
            "5 - Standing room only"
        };

        /// <summary>
        /// Steps up one level without wrapping: the guard stops at the last index, so the modulo
        /// never takes effect. For example, 2 becomes 3 and returns true, while 4 stays at 4 and
        /// returns false.
        /// </summary>
        public bool NextMonsters()
        {
            if (MonsterSaturation < MonsterSaturations.Length - 1)
            {
                MonsterSaturation = (MonsterSaturation + 1) % MonsterSaturations.Length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adding Length - 1 and taking the modulo equals subtracting one once the guard has
        /// excluded 0: 3 gives (3 + 4) % 5 = 2. At 0 the value is left alone and the method returns
        /// false.
        /// </summary>
        public bool PrevMonsters()
        {
            if (MonsterSaturation > 0)
            {
                MonsterSaturation = (MonsterSaturation + MonsterSaturations.Length - 1) % MonsterSaturations.Length;
                return true;
            }
            return false;
        }

        public int GoldSaturation
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Minerals; }
            set { global::DelveDeeper.Properties.Settings.Default.Minerals = value; }
        }

        public string GoldSaturationString
        {
            get { return GoldSaturations[GoldSaturation]; }
        }

        public static string[] GoldSaturations = 
        { 
            "1 - Spare some change?", 
            "2 - Ooh, sparkly!",
            "3 - Plenty to go around",
            "4 - Wow, that's a lot of gold!",
            "5 - GOLD... GOLD... GOLD!"
        };

        /// <summary>
        /// Uses the same non-wrapping step as NextMonsters, applied to the gold labels.
        /// </summary>
        public bool NextGolds()
        {
            if (GoldSaturation < GoldSaturations.Length - 1)
            {
                GoldSaturation = (GoldSaturation + 1) % GoldSaturations.Length;
                return true;
            }
            return false;
        }

        public bool PrevGolds()
        {
            if (GoldSaturation > 0)
            {
                GoldSaturation = (GoldSaturation + GoldSaturations.Length - 1) % GoldSaturations.Length;
                return true;
            }
            return false;
        }

        public int RelicSaturation
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Relics; }
            set { global::DelveDeeper.Properties.Settings.Default.Relics = value; }
        }

        public string RelicSaturationString
        {
            get { return RelicSaturations[RelicSaturation]; }
        }

        public static string[] RelicSaturations = 
        { 
            "1 - Nothing to speak of",
            "2 - Treasure!",
            "3 - More Treasure!",
            "4 - Even more treasure!",
            "5 - Ye Gods! So much Treasure!"
        };

        /// <summary>
        /// Uses the same non-wrapping step as NextMonsters, applied to the relic labels.
        /// </summary>
        public bool NextRelics()
        {
            if (RelicSaturation < RelicSaturations.Length - 1)
            {
                RelicSaturation = (RelicSaturation + 1) % RelicSaturations.Length;
                return true;
            }
            return false;
        }

        public bool PrevRelics()
        {
            if (RelicSaturation > 0)
            {
                RelicSaturation = (RelicSaturation + RelicSaturations.Length - 1) % RelicSaturations.Length;
                return true;
            }
            return false;
        }

        public bool TutorialMode
        {
            get { return global::DelveDeeper.Properties.Settings.Default.Tutorial; }
            set { global::DelveDeeper.Properties.Settings.Default.Tutorial = value; }
        }

        /// <summary>
        /// values checkpointed on
        /// </summary>
        private int _MasterVolume;
        /// <summary>
        /// These snapshot slots are filled by setCheckpoint. Until it runs they hold 0 and false,
        /// and revertToCheckpoint would write those values back into the settings store.
        /// </summary>
        private int _MusicVolume;
        private int _EffectVolume;
        private int _MonsterSaturation;
        private int _GoldSaturation;
        private int _RelicSaturation;
        private bool _TutorialMode;

        /// <summary>
        /// This is set by the constructor or by SetGame. While it is null, the volume setters skip
        /// the audio categories entirely.
        /// </summary>
        private DelveDeeper game;

        public GameOptions() { }

        public GameOptions(DelveDeeper game)
        {
            this.game = game;
        }

        /// <summary>
        /// Only used by the DelveDeeper object itself because it needs a reference to its own object,
        /// otherwise the config file causes infinite recursion
        /// </summary>
        /// <param name="game"></param>
        public void SetGame(DelveDeeper game)
        {
            this.game = game;
            // The self-assignment runs the MasterVolume setter, so the stored music and effects
            // volumes reach the audio categories as soon as the game is known.
            MasterVolume = MasterVolume;
        }

        /// <summary>
        /// Copies every current stored value into the private snapshot fields without touching the
        /// settings store.
        /// </summary>
        public void setCheckpoint()
        {
            _MasterVolume = MasterVolume;
            _MusicVolume = MusicVolume;
            _EffectVolume = EffectVolume;
            _MonsterSaturation = MonsterSaturation;
            _GoldSaturation = GoldSaturation;
            _RelicSaturation = RelicSaturation;
            _TutorialMode = TutorialMode;
        }

        public void revertToCheckpoint()

        {
            // Restoring goes through the public setters, so the volume levels are recomputed and
            // reapplied to the audio categories when a game is set.
            MasterVolume = _MasterVolume;
            MusicVolume = _MusicVolume;
            EffectVolume = _EffectVolume;
            MonsterSaturation = _MonsterSaturation;
            GoldSaturation = _GoldSaturation;
            RelicSaturation = _RelicSaturation;
            TutorialMode = _TutorialMode;
        }

        /// <summary>
        /// Persists the settings store; any exception is caught and reported as a false return
        /// instead of propagating.
        /// </summary>
        public bool save()
        {
            try
            {
                global::DelveDeeper.Properties.Settings.Default.Save();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
