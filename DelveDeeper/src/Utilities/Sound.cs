/*
 * Gives the game named access to XACT audio cues held in two sound banks. Initialize stores both
 * banks in static fields, and each cue property, grouped into nested classes by part of the game,
 * looks its cue up by a fixed name string on every read. Every group reads the fx bank except
 * Music, which reads the music bank. Initialize must run before any property is read, because the
 * getters dereference the stored banks. It also calls an Initialize on each group except Music,
 * and Combat passes that call on to its own seven subgroups.
 */
using System.Linq;
using Microsoft.Xna.Framework.Audio;

namespace DelveDeeper.Utilities
{
    public class Sound
    {
        /// <summary>
        /// Shared by every nested class below; both stay null until Initialize runs, and a second
        /// Initialize call replaces them for all later reads.
        /// </summary>
        static SoundBank fx, music;
        /// <summary>
        /// Neither bank is checked here. A null music bank breaks only the Music properties, while
        /// a null fx bank breaks every other group, and each fails at its first property read
        /// rather than in this method.
        /// </summary>
        public static void Initialize(SoundBank fx, SoundBank music)
        {
            // The parameters have the same names as the static fields, so the Sound qualifier is
            // what reaches the fields; without it each line would assign a parameter to itself and
            // leave the banks null.
            Sound.fx = fx;
            Sound.music = music;

            // Every group except Music gets a call here; none of these calls depends on another or
            // on the order they run in.
            Interface.Initialize();
            RoundStart.Initialize();
            Ambient.Initialize();
            DwarfSelect.Initialize();
            DwarfMove.Initialize();
            Combat.Initialize();
            Event.Initialize();
            MenuSounds.Initialize();
            Textbox.Initialize();
            Endgame.Initialize();
            Logo.Initialize();
        }
        
        /// <summary>
        /// Property names here match their cue names one to one, e.g. TileRotateCW reads the cue
        /// "TileRotateCW"; most groups further down add a prefix to the cue name instead.
        /// </summary>
        public class Interface
        {
            public static void Initialize() { }
            /// <summary>
            /// Each read is a new GetCue call, so keep the returned Cue in a variable if the same
            /// sound must later be paused, stopped or checked; reading the property again looks the
            /// cue up afresh.
            /// </summary>
            public static Cue ZoomIn { get { return fx.GetCue("ZoomIn"); } }
            public static Cue ZoomOut { get { return fx.GetCue("ZoomOut"); } }
            //End turn
            public static Cue EndTurn { get { return fx.GetCue("EndTurn"); } }
            //Pause
            public static Cue Pause { get { return fx.GetCue("Pause"); } }
            //Resume
            public static Cue Resume { get { return fx.GetCue("Resume"); } }
            //Camp selection
            public static Cue CampSelect { get { return fx.GetCue("CampSelect"); } }
            //Select previous card
            public static Cue TilePrevious { get { return fx.GetCue("TilePrevious"); } }
            //Select next card
            public static Cue TileNext { get { return fx.GetCue("TileNext"); } }
            //Letting go of card
            public static Cue TileSelect { get { return fx.GetCue("TileSelect"); } }
            //Rotating clockwise
            public static Cue TileRotateCW { get { return fx.GetCue("TileRotateCW"); } }
            //Rotating counterclockwise
            public static Cue TileRotateCCW { get { return fx.GetCue("TileRotateCCW"); } }
            //Placing tile
            public static Cue TilePlace { get { return fx.GetCue("TilePlace"); } }
            //Discarding tile
            public static Cue TileDiscard { get { return fx.GetCue("TileDiscard"); } }
        }

        /// <summary>
        /// Dwarf and Evil read cue names with a "RoundStart" suffix ("DwarfRoundStart",
        /// "EvilRoundStart"), while GameStart reads plain "GameStart".
        /// </summary>
        public class RoundStart
        {
            public static void Initialize() { }
            //"Your recall..."
            public static Cue Dwarf { get { return fx.GetCue("DwarfRoundStart"); } }
            //"You remember..."
            public static Cue Evil { get { return fx.GetCue("EvilRoundStart"); } }
            //"You're here to delve..." ;)
            public static Cue GameStart { get { return fx.GetCue("GameStart"); } }
        }

        /// <summary>
        /// The top-level Ambient group, distinct from Combat.Ambient; its cue names add an
        /// "Ambient" prefix, so GoldMining reads "AmbientGoldMining".
        /// </summary>
        public class Ambient
        {
            public static void Initialize() { }
            //Character extracting material from rock and bouncing to nearby surface
            public static Cue GoldMining { get { return fx.GetCue("AmbientGoldMining"); } }
            //Character mining material via faceting and then popping out.
            public static Cue GemMining { get { return fx.GetCue("AmbientGemMining"); } }
            public static Cue MithrilMining { get { return fx.GetCue("AmbientMithrilMining"); } }
        }

        /// <summary>
        /// Cue names carry a "DwarfSelect" prefix, so Next reads "DwarfSelectNext"; these are
        /// separate cues from the MenuSounds ones with similar names.
        /// </summary>
        public class DwarfSelect
        {
            public static void Initialize() { }
            //Select next card
            public static Cue Next { get { return fx.GetCue("DwarfSelectNext"); } }
            //Select previous card
            public static Cue Previous { get { return fx.GetCue("DwarfSelectPrevious"); } }
            //Choose character
            public static Cue Select { get { return fx.GetCue("DwarfSelectSelect"); } }
        }

        /// <summary>
        /// Each cue name is the property name prefixed with "DwarfMove", e.g. WalkStone reads
        /// "DwarfMoveWalkStone"; EndTurn here is a different cue from Interface.EndTurn, which
        /// reads plain "EndTurn".
        /// </summary>
        public class DwarfMove
        {
            public static void Initialize() { }
            //footstep on normal dirt
            public static Cue WalkDirt { get { return fx.GetCue("DwarfMoveWalkDirt"); } }
            //footstep on stone
            public static Cue WalkStone { get { return fx.GetCue("DwarfMoveWalkStone"); } }
            //footstep in deeper area
            public static Cue WalkDeep { get { return fx.GetCue("DwarfMoveWalkDeep"); } }
            //going up or down stairs
            public static Cue Stairs { get { return fx.GetCue("DwarfMoveStairs"); } }
            //getting normal/dusty loot
            public static Cue DustyGet { get { return fx.GetCue("DwarfMoveDustyGet"); } }
            //getting normal loot
            public static Cue NormalGet { get { return fx.GetCue("DwarfMoveNormalGet"); } }
            //getting epic loot
            public static Cue EpicGet { get { return fx.GetCue("DwarfMoveEpicGet"); } }
            //getting treasure
            public static Cue TreasureGet { get { return fx.GetCue("DwarfMoveTreasureGet"); } }
            //dropping lantern (dwarf holds out, then puts down)
            public static Cue DropLantern { get { return fx.GetCue("DwarfMoveDropLantern"); } }
            //starting to mine (whack! once)
            public static Cue StartMining { get { return fx.GetCue("DwarfMoveStartMining"); } }
            //ending turn (lowering lantern, move to side)
            public static Cue EndTurn { get { return fx.GetCue("DwarfMoveEndTurn"); } }
            //beginning combat (swing fists, what the heck!)
            public static Cue BeginCombat { get { return fx.GetCue("DwarfMoveBeginCombat"); } }
        }

        /// <summary>
        /// Groups combat cues by action, then by character; the player classes Fighter, Miner and
        /// Scout appear in every action group except Ambient and Result, while the monster list
        /// varies from group to group.
        /// </summary>
        public class Combat
        {
            public static void Initialize()
            {
                Awaken.Initialize();
                Attack.Initialize();
                // Resolves to the nested Combat.Ambient, not Sound.Ambient, because C# name lookup
                // finds the innermost class of that name first; Sound.Initialize, outside Combat,
                // reaches the top-level one.
                Ambient.Initialize();
                Death.Initialize();
                Hit.Initialize();
                Hurt.Initialize();
                Result.Initialize();
            }

            //Enemy awekens
            public class Awaken
            {
                public static void Initialize() { }
                /// <summary>
                /// Player awaken cues use a "PlayerAwaken" prefix, so Scout reads
                /// "PlayerAwakenScout".
                /// </summary>
                public static Cue Fighter { get { return fx.GetCue("PlayerAwakenFighter"); } }
                public static Cue Miner { get { return fx.GetCue("PlayerAwakenMiner"); } }
                public static Cue Scout { get { return fx.GetCue("PlayerAwakenScout"); } }

                /// <summary>
                /// Monster awaken cues wrap the name as "Mob" plus name plus "Awaken", e.g. Slime
                /// reads "MobSlimeAwaken".
                /// </summary>
                public static Cue Slime { get { return fx.GetCue("MobSlimeAwaken"); } }
                public static Cue Goblin { get { return fx.GetCue("MobGoblinAwaken"); } }
                public static Cue Cube { get { return fx.GetCue("MobCubeAwaken"); } }
                public static Cue Diviner { get { return fx.GetCue("MobDivinerAwaken"); } }
                public static Cue Guard { get { return fx.GetCue("MobGuardAwaken"); } }
                public static Cue Jareth { get { return fx.GetCue("MobJarethAwaken"); } }
                public static Cue Ratmancer { get { return fx.GetCue("MobRatmancerAwaken"); } }
                public static Cue Mimic { get { return fx.GetCue("MobMimicAwaken"); } }
                public static Cue Dragon { get { return fx.GetCue("MobDragonAwaken"); } }
            }

            //Character attakcs -- that woosh noise ;)
            public class Attack
            {
                //Player
                public static void Initialize() { }
                /// <summary>
                /// Every cue name in this group is "CombatAttack" plus the property name, e.g. Cube
                /// reads "CombatAttackCube".
                /// </summary>
                public static Cue Fighter { get { return fx.GetCue("CombatAttackFighter"); } }
                public static Cue Miner { get { return fx.GetCue("CombatAttackMiner"); } }
                public static Cue Scout { get { return fx.GetCue("CombatAttackScout"); } }

                //Monster
                public static Cue Slime { get { return fx.GetCue("CombatAttackSlime"); } }
                public static Cue Goblin { get { return fx.GetCue("CombatAttackGoblin"); } }
                public static Cue Dragon { get { return fx.GetCue("CombatAttackDragon"); } }
                public static Cue Cube { get { return fx.GetCue("CombatAttackCube"); } }
                public static Cue Ratmancer { get { return fx.GetCue("CombatAttackRatmancer"); } }
                public static Cue Jareth { get { return fx.GetCue("CombatAttackJareth"); } }
                public static Cue Guard { get { return fx.GetCue("CombatAttackGuard"); } }
                public static Cue Diviner { get { return fx.GetCue("CombatAttackDiviner"); } }
                public static Cue Mimic { get { return fx.GetCue("CombatAttackMimic"); } }
                /// <summary>
                /// Gnight has attack, hurt and death cues among these groups but no awaken or hit
                /// cue.
                /// </summary>
                public static Cue Gnight { get { return fx.GetCue("CombatAttackGnight"); } }
            }

            //Whack!
            public class Hit
            {
                //Player
                public static void Initialize() { }
                /// <summary>
                /// Hit, Hurt and Death follow the same rule of "Combat" plus action plus name, e.g.
                /// Hurt.Dragon reads "CombatHurtDragon".
                /// </summary>
                public static Cue Fighter { get { return fx.GetCue("CombatHitFighter"); } }
                public static Cue Miner { get { return fx.GetCue("CombatHitMiner"); } }
                public static Cue Scout { get { return fx.GetCue("CombatHitScout"); } }

                //Monster
                public static Cue Slime { get { return fx.GetCue("CombatHitSlime"); } }
                public static Cue Goblin { get { return fx.GetCue("CombatHitGoblin"); } }
                public static Cue Dragon { get { return fx.GetCue("CombatHitDragon"); } }
                public static Cue Cube { get { return fx.GetCue("CombatHitCube"); } }
                public static Cue Ratmancer { get { return fx.GetCue("CombatHitRatmancer"); } }
                public static Cue Jareth { get { return fx.GetCue("CombatHitJareth"); } }
                public static Cue Guard { get { return fx.GetCue("CombatHitGuard"); } }
                public static Cue Diviner { get { return fx.GetCue("CombatHitDiviner"); } }
                public static Cue Mimic { get { return fx.GetCue("CombatHitMimic"); } }
            }

            //Arghhh!!!
            public class Hurt
            {
                //Player
                public static void Initialize() { }
                public static Cue Fighter { get { return fx.GetCue("CombatHurtFighter"); } }
                public static Cue Miner { get { return fx.GetCue("CombatHurtMiner"); } }
                public static Cue Scout { get { return fx.GetCue("CombatHurtScout"); } }

                //Monster
                public static Cue Slime { get { return fx.GetCue("CombatHurtSlime"); } }
                public static Cue Goblin { get { return fx.GetCue("CombatHurtGoblin"); } }
                public static Cue Dragon { get { return fx.GetCue("CombatHurtDragon"); } }
                public static Cue Cube { get { return fx.GetCue("CombatHurtCube"); } }
                public static Cue Ratmancer { get { return fx.GetCue("CombatHurtRatmancer"); } }
                public static Cue Jareth { get { return fx.GetCue("CombatHurtJareth"); } }
                public static Cue Guard { get { return fx.GetCue("CombatHurtGuard"); } }
                public static Cue Diviner { get { return fx.GetCue("CombatHurtDiviner"); } }
                public static Cue Mimic { get { return fx.GetCue("CombatHurtMimic"); } }
                public static Cue Gnight { get { return fx.GetCue("CombatHurtGnight"); } }
            }

            //Enemy dies
            public class Death
            {
                //Player
                public static void Initialize() { }
                /// <summary>
                /// Holds death cues for the three player classes as well as for the monsters.
                /// </summary>
                public static Cue Fighter { get { return fx.GetCue("CombatDeathFighter"); } }
                public static Cue Miner { get { return fx.GetCue("CombatDeathMiner"); } }
                public static Cue Scout { get { return fx.GetCue("CombatDeathScout"); } }

                //Monster
                public static Cue Slime { get { return fx.GetCue("CombatDeathSlime"); } }
                public static Cue Goblin { get { return fx.GetCue("CombatDeathGoblin"); } }
                public static Cue Dragon { get { return fx.GetCue("CombatDeathDragon"); } }
                public static Cue Cube { get { return fx.GetCue("CombatDeathCube"); } }
                public static Cue Ratmancer { get { return fx.GetCue("CombatDeathRatmancer"); } }
                public static Cue Jareth { get { return fx.GetCue("CombatDeathJareth"); } }
                public static Cue Guard { get { return fx.GetCue("CombatDeathGuard"); } }
                public static Cue Diviner { get { return fx.GetCue("CombatDeathDiviner"); } }
                public static Cue Mimic { get { return fx.GetCue("CombatDeathMimic"); } }
                public static Cue Gnight { get { return fx.GetCue("CombatDeathGnight"); } }
            }

            //Monster awaken and ready to attack
            public class Ambient
            {
                public static void Initialize() { }
                /// <summary>
                /// Only these two monsters have a cue in this group; names carry a "CombatAmbient"
                /// prefix, so DragonRoar reads "CombatAmbientDragonRoar".
                /// </summary>
                public static Cue DragonRoar { get { return fx.GetCue("CombatAmbientDragonRoar"); } }
                public static Cue Jareth { get { return fx.GetCue("CombatAmbientJareth"); } }
            }

            public class Result
            {
                public static void Initialize() { }
                /// <summary>
                /// The property names drop the "CombatPlayer" part that the cue names carry, so
                /// Defeat reads "CombatPlayerDefeat".
                /// </summary>
                public static Cue Victory { get { return fx.GetCue("CombatPlayerVictory"); } }
                public static Cue Defeat { get { return fx.GetCue("CombatPlayerDefeat"); } }
            }
        }

        /// <summary>
        /// Property names differ from cue names: each cue is "Ding" plus the property name with any
        /// leading "Score" removed, e.g. ScoreGem reads "DingGem" and Heal reads "DingHeal".
        /// </summary>
        public class Event
        {
            public static void Initialize() { }
            public static Cue Heal { get { return fx.GetCue("DingHeal"); } }
            public static Cue ScoreLoot { get { return fx.GetCue("DingLoot"); } }
            public static Cue ScoreBogus { get { return fx.GetCue("DingBogus"); } }
            public static Cue ScoreDusty { get { return fx.GetCue("DingDusty"); } }
            public static Cue ScoreNormal { get { return fx.GetCue("DingNormal"); } }
            public static Cue ScoreEpic { get { return fx.GetCue("DingEpic"); } }
            public static Cue ScoreGold { get { return fx.GetCue("DingGold"); } }
            public static Cue ScoreGem { get { return fx.GetCue("DingGem"); } }
            public static Cue ScoreMithril { get { return fx.GetCue("DingMithril"); } }
        }

        /// <summary>
        /// Cue names prefix "Menu" to the property name, e.g. TeamCancel reads "MenuTeamCancel";
        /// the four TeamSelect properties each read their own separate cue.
        /// </summary>
        public class MenuSounds
        {
            public static void Initialize() { }
            //Menu cycle next
            public static Cue Next { get { return fx.GetCue("MenuNext"); } }
            //Menu cycle prev
            public static Cue Prev { get { return fx.GetCue("MenuPrev"); } }
            //Climbing something
            public static Cue Select { get { return fx.GetCue("MenuSelect"); } }
            //Leaning back, trying something else
            public static Cue Cancel { get { return fx.GetCue("MenuCancel"); } }
            //Menu cycle SFX up
            public static Cue SoundFXUp { get { return fx.GetCue("MenuSoundFXUp"); } }
            //Menu cycle SFX down
            public static Cue SoundFXDown { get { return fx.GetCue("MenuSoundFXDown"); } }
            //One name pop from list to place
            public static Cue TeamSelectOne { get { return fx.GetCue("MenuTeamSelectOne"); } }
            //Two names fade in, slide over with box behind
            public static Cue TeamSelectTwo { get { return fx.GetCue("MenuTeamSelectTwo"); } }
            //Three names slide in quickly from the right
            public static Cue TeamSelectThree { get { return fx.GetCue("MenuTeamSelectThree"); } }
            //Four names slide in silently, one after the other
            public static Cue TeamSelectFour { get { return fx.GetCue("MenuTeamSelectFour"); } }
            //Lean back and remove a name
            public static Cue TeamCancel { get { return fx.GetCue("MenuTeamCancel"); } }
            //bish bish CHA-BISH!
            public static Cue BeginGame { get { return fx.GetCue("MenuBeginGame"); } }
        }

        /// <summary>
        /// Popup and Fade read "Textbox"-prefixed cues, but the four King properties read cue names
        /// with no group prefix, e.g. KingSadTalk reads "KingSadTalk".
        /// </summary>
        public class Textbox
        {
            public static void Initialize() { }
            //Textbox appears
            public static Cue Popup { get { return fx.GetCue("TextboxPopup"); } }
            //Textbox fades away
            public static Cue Fade { get { return fx.GetCue("TextboxFade"); } }
            //King says something sad
            public static Cue KingSadTalk { get { return fx.GetCue("KingSadTalk"); } }
            //King says something that makes sense
            public static Cue KingNormalTalk { get { return fx.GetCue("KingNormalTalk"); } }
            //King says something weird
            public static Cue KingHappyTalk { get { return fx.GetCue("KingHappyTalk"); } }
            //King says something that makes no sense
            public static Cue KingAngryTalk { get { return fx.GetCue("KingAngryTalk"); } }
        }

        /// <summary>
        /// Both cues use an "Endgame" prefix, so Coinstack reads "EndgameCoinstack".
        /// </summary>
        public class Endgame
        {
            public static void Initialize() { }
            //Drumroll preceeds the endgame ceremony!
            public static Cue Drumroll { get { return fx.GetCue("EndgameDrumroll"); } }
            //Copper pieces falling from tiles to the stack
            public static Cue Coinstack { get { return fx.GetCue("EndgameCoinstack"); } }
        }

        /// <summary>
        /// The only group that reads the music bank and the only one without an Initialize; reading
        /// any property before Sound.Initialize, or with a null music bank, fails when the bank is
        /// dereferenced. ThemeLow and ThemeHigh read "MainThemeLow" and "MainThemeHigh".
        /// </summary>
        public class Music
        {
            //Main menu, area 1
            public static Cue ThemeLow { get { return music.GetCue("MainThemeLow"); } }
            //Area 2
            public static Cue ThemeHigh { get { return music.GetCue("MainThemeHigh"); } }
            //Something to hear when you win
            public static Cue VictoryTheme { get { return music.GetCue("VictoryTheme"); } }
            //Something that plays on menu screens
            public static Cue MenuTheme { get { return music.GetCue("MenuTheme"); } }
        }

        /// <summary>
        /// Its single property reads a cue whose name matches the property name exactly.
        /// </summary>
        public class Logo
        {
            public static void Initialize() { }
            //Something for the game's name! Cha-CHA-CHAAA!
            public static Cue JalneNexLogoFadein { get { return fx.GetCue("JalneNexLogoFadein"); } }
        }

    }
}
