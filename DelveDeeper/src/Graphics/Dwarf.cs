/*
 * Models one player's dwarf on a hex cave map. It keeps the dwarf's combat stats, carried loot and
 * world position, runs its movement on flat ground and on stairs, and animates it by picking a
 * cell of a shared 20-by-12 sprite sheet and rebuilding a six-vertex quad from that cell. The
 * constructor fixes stats, sheet row and portrait cell from type and owner; Init must follow
 * before Update, Draw or the Depth setter, since it creates the dust generator, loads the shared
 * textures and builds the first quad. Movement calls (MoveDwarf, MoveStairs,
 * AdvanceToAutomoveDestination) change velocity, origin and animationType and raise
 * updateFrameDelay, which the next Update consumes to restart the frame timer and pick a delay.
 * Update sends each call down one of four paths (knocked out, automoving, normal or combat), each
 * timed by previousFrameGT plus nextFrameDelay in milliseconds of total game time.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.GamePhases;
using Microsoft.Xna.Framework.Audio;

namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Each instance owns its stats, loot list, quad and dust generator, while the two sprite
    /// textures are static and shared by every dwarf.
    /// </summary>
    public class Dwarf
    {

        #region Constants

        /// <summary>
        /// The width of the dwarf's bounding square.
        /// </summary>
        private const float WIDTH = 100.0f;
        /// <summary>
        /// The height of the dwarf's bounding square.
        /// </summary>
        private const float LENGTH = 80.0f;
        /// <summary>
        /// The number of textures that fit into the y axis of our dwarves' spritesheet.
        /// </summary>
        private const float NUM_TEXTURES_Y = 12;
        /// <summary>
        /// The number of textures that fit into the x axis of our dwarves' spritesheet.
        /// </summary>
        private const float NUM_TEXTURES_X = 20;
        /// <summary>
        /// The x deceleration of the dwarf.
        /// </summary>
        private const float DECELERATION_X = 0.5f;
        /// <summary>
        /// The y deceleration of the dwarf.
        /// </summary>
        private const float DECELERATION_Y = 0.5f;
        /// <summary>
        /// The max velocity a dwarf can attain on flat ground.
        /// </summary>
        private const float MAX_VELOCITY = 5.0f;
        /// <summary>
        /// The max attainable velocity for a dwarf on stairs.
        /// </summary>
        private const float MAX_STAIR_VELOCITY = 2.0f;
        /// <summary>
        /// A coefficient that is applied to vertical velocity.
        /// </summary>
        private const float RISE_COEFF = 1.714285f;
        #endregion
        #region Enumerations

        /// <summary>
        /// The possible animations our dwarves are capable of.
        /// </summary>
        public enum AnimationType
        {
            NONE,
            IDLE,
            RUNNING_RIGHT,
            RUNNING_LEFT,
            STAIRS_RIGHT_UP,
            STAIRS_LEFT_UP,
            STAIRS_RIGHT_DOWN,
            STAIRS_LEFT_DOWN,
            /// <summary>
            /// Entered when a hit leaves hp at zero or below; Update then holds column 16 and stops
            /// all further animation unless hp becomes positive again.
            /// </summary>
            KOED,
            /// <summary>
            /// Cycles columns 17 to 20 with per-column delays chosen in Update; SetUpForEndedMove
            /// picks it when isOnMine is set.
            /// </summary>
            MINING
        };

        /// <summary>
        /// The two possible facings our dwarves are capable of.
        /// </summary>
        public enum Facing
        {
            /// <summary>
            /// Nothing here assigns NONE except SetFacing given 0; LoadVerticies treats any facing
            /// other than RIGHT like LEFT.
            /// </summary>
            NONE,
            RIGHT,
            LEFT
        };

        #endregion
        #region Fields

        /// <summary>
        /// Picks the sprite-sheet row in InitializeDwarfStats and the portrait column in
        /// GetPortLocByStats.
        /// </summary>
        private PlayerColor owner;

        private DwarfType dwarfType;
        private AnimationType animationType;
        /// <summary>
        /// Written only through the PreviousAnimationType property, which ignores IDLE, so it keeps
        /// the last non-idle animation; MoveStairs and GetCurrentHexPosition read it to learn which
        /// stair run an idle dwarf is standing on.
        /// </summary>
        private AnimationType previousAnimationType;
        private Facing facing;

        /// <summary>
        /// Index into the map's hex list; -1 from the constructor until the dwarf is placed, and
        /// while it stays -1 Draw finds no tile and lights the dwarf fully.
        /// </summary>
        private int mapIndex;
        /// <summary>
        /// Hex left on the most recent counted hex change; GetHexEnterPosition compares it with the
        /// neighbours of mapIndex.
        /// </summary>
        private int previousIndex;
        private int hexPosition;

        private int score;
        /// <summary>
        /// Identity handed to the dust generator and exposed read-only.
        /// </summary>
        private int index;
        /// <summary>
        /// 1-based portrait cell: the column comes from the owner, the row from the dwarf type.
        /// </summary>
        private int portLocX;
        private int portLocY;

        private int maxDmg;
        private int minDmg;
        private int critChance;
        private int hp;
        private int maxHp;
        /// <summary>
        /// Per-turn allowance; InitializeDwarfStats copies it into movesRemaining, and each hex
        /// change in MoveDwarf or MoveStairs spends one.
        /// </summary>
        private int move;
        private int movesRemaining;
        private int miningSpeed;
        /// <summary>
        /// Upper bound on carried items, checked by AddTreasure.
        /// </summary>
        private int capacity;
        /// <summary>
        /// -1 from the constructor; only stored and exposed here.
        /// </summary>
        private int relicIndex;
        private int sleep;
        private string name;
        
        /// <summary>
        /// World position. X is horizontal, Z falls as the dwarf climbs stairs, and Y is 0.5 on
        /// flat ground and 0.1 on stairs. The quad vertices are offsets from it.
        /// </summary>
        private Vector3 origin;

        /// <summary>
        /// Target of AdvanceToAutomoveDestination; the direction decides whether a stair leg along
        /// Z comes before the horizontal leg, and both are reset to zero and NONE on arrival.
        /// </summary>
        private Vector3 automoveDestination;
        private Openings automoveDirection;

        /// <summary>
        /// Six vertices forming two triangles, replaced by a new array in LoadVerticies whenever
        /// the column changes; null until Init.
        /// </summary>
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;
        /// <summary>
        /// 1-based row and column on the sheet. The code uses columns 1–4 for idle, 5–10 for
        /// running or stairs, 11 for combat stance, 12–14 for a strike, 15 for hurt, 16 for knocked
        /// out and 17–20 for mining.
        /// </summary>
        private float textureIndexY;
        private float textureIndexX;
        /// <summary>
        /// Signed speed in world units per movement call. On flat ground positive means rightward;
        /// on stairs the animation gives the direction and only the magnitude is applied.
        /// </summary>
        private float velocity;
        /// <summary>
        /// Milliseconds to wait after previousFrameGT before the next frame; 0 makes the next
        /// Update advance at once.
        /// </summary>
        private double nextFrameDelay;
        /// <summary>
        /// Total game time in milliseconds when the current frame started.
        /// </summary>
        private double previousFrameGT;

        private bool isSelected;
        /// <summary>
        /// Raised whenever the animation or frame changes; Update consumes it to restart the timer
        /// and recompute nextFrameDelay, then clears it.
        /// </summary>
        private bool updateFrameDelay;
        private bool isOnStairs;
        private bool isInCombat;
        /// <summary>
        /// While set during combat, Update plays the 5–10 walking cycle at 50 ms per frame without
        /// moving the dwarf.
        /// </summary>
        private bool isMovingToBattlePosition;
        /// <summary>
        /// Combat flags read by GetNextCombatFrame, where attacking takes precedence over getting
        /// hit; isStriking is set at the strike frame and cleared only through its property.
        /// </summary>
        private bool isAttacking;
        private bool isGettingHit;
        private bool isStriking;
        /// <summary>
        /// While set outside combat, Update moves the dwarf toward automoveDestination on every
        /// call and skips the normal animation code.
        /// </summary>
        private bool isAutomoving;
        /// <summary>
        /// Makes SetUpForEndedMove enter MINING instead of IDLE.
        /// </summary>
        private bool isOnMine;
        /// <summary>
        /// Net X offset of an attack advance in steps of 12; the retreat at column 14 walks it back
        /// to zero so the dwarf ends where the attack began.
        /// </summary>
        private int backMovement;

        /// <summary>
        /// Used as a stack: RemoveTreasure takes the most recently added item.
        /// </summary>
        private List<TreasureType> treasures;

        private DustGenerator dustGenerator;

        /// <summary>
        /// Static and shared by all dwarves; the first Init loads each one and later calls reuse
        /// it.
        /// </summary>
        private static Texture2D poofTexture;
        private static Texture2D dwarfTexture;
        /// <summary>
        /// Chooses footstep sounds and, through the Depth setter, the dust type.
        /// </summary>
        private Depth depth;

        /// <summary>
        /// Light type of the dwarf's tile from the last Draw; DrawDust reads it, so it reflects the
        /// most recent Draw rather than the current position.
        /// </summary>
        public TileLightType tlType;
        public int homeBaseMapIndex;
        /// <summary>
        /// Cue for the mining sound; replaced with a new cue from the sound bank each time it is
        /// played.
        /// </summary>
        public Cue ambientMining;

        #endregion

        #region Methods

        /// <summary>
        /// Attaches data to graphical representations of our dwarves so that they can be managed easier.
        /// </summary>
        /// <param name="incName"></param>
        /// <param name="incOwner"></param>
        /// <param name="incIndex"></param>
        public Dwarf(string incName, PlayerColor incOwner, int incIndex, DwarfType incDwarfType)
        {
            this.name = incName;
            this.owner = incOwner;
            this.index = incIndex;
            // -1 marks a dwarf not yet on any hex.
            this.mapIndex = -1;
            this.score = 0;
            this.dwarfType = incDwarfType;
            this.hexPosition = -1;
            this.relicIndex = -1;
            this.facing = Facing.RIGHT;
            this.depth = Depth.DIRT;

            this.treasures = new List<TreasureType>();

            // Stats read dwarfType and Owner, so both are assigned above first; this also sets hp,
            // movesRemaining, the sheet row, column 1 and IDLE.
            InitializeDwarfStats();
            GetPortLocByStats();
        }

        /// <summary>
        /// Loads the dwarves verticies and storing them into a vertex buffer as well as loading effects for lighting.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="content"></param>
        public void Init(GraphicsDevice device, ContentManager content, DelveDeeper dd)
        {
            // Fetched now so Update can test IsPlaying before any mining sound has played.
            this.ambientMining = dd.effects.GetCue("AmbientGoldMining");
            // Built from the current origin and velocity; for a new dwarf velocity is 0, so the
            // third argument is 5.0. Update later feeds the generator the live origin.
            this.dustGenerator = new DustGenerator(this.origin, 10, 5.0f - this.velocity, DustType.DWARF_DIRT, this.index);
            this.dustGenerator.Load(device);

            // The null check lets the first Init load the texture and every later dwarf reuse the
            // static.
            if (poofTexture == null)
            {
                poofTexture = content.Load<Texture2D>("Sprites\\poof");
            }

            if (dwarfTexture == null)
            {
                dwarfTexture = content.Load<Texture2D>("Sprites\\dwarves");
            }

            // Draw and the MousePosition properties need the array built here.
            LoadVerticies(device);
        }

        /// <summary>
        /// Updates the dwarf with data given.
        /// </summary>
        /// <param name="gt"></param>
        /// <param name="curHex"></param>
        /// <param name="device"></param>
        /// <param name="camLoc"></param>
        /// <param name="dd"></param>
        public void Update(GameTime gt, GraphicsDevice device, PlayHex curHex, Vector3 camLoc, DelveDeeper dd)
        {

            // Goes through the Depth setter so the dust type follows the hex the dwarf is in.
            if (curHex.Depth != this.depth)
            {
                this.Depth = curHex.Depth;
            }

            // Dust is updated on every call, even for a knocked-out dwarf, because it runs before
            // any early return.
            this.dustGenerator.Update(gt.TotalGameTime.TotalMilliseconds, this.origin, (int)this.facing, Math.Abs(this.velocity), dd.randomClass);

            // Knocked-out path, entered through the KOED animation or when hp has been set to zero
            // or below from outside.
            if (this.animationType == AnimationType.KOED || this.hp <= 0)
            {
                this.isGettingHit = false;
                // Column 16 marks the death frame as already applied, so the death sound plays
                // once; GetNextCombatFrame also sets 16 after its own death sound, which keeps
                // this branch from repeating it.
                if (this.textureIndexX != 16.0f)
                {
                    switch (this.dwarfType)
                    {
                        case DwarfType.FIGHTER:
                            Utilities.Sound.Combat.Death.Fighter.Play();
                            break;
                        case DwarfType.MINER:
                            Utilities.Sound.Combat.Death.Miner.Play();
                            break;
                        case DwarfType.SCOUT:
                            Utilities.Sound.Combat.Death.Scout.Play();
                            break;
                        default:
                            break;
                    }
                    this.textureIndexX = 16.0f;

                    LoadVerticies(device);
                }

                // A KOED dwarf whose hp is positive again returns to IDLE and carries on with this
                // call; with no hp left the call ends here and nothing further animates.
                if (this.hp > 0)
                {
                    this.animationType = AnimationType.IDLE;
                    this.updateFrameDelay = true;
                }
                else
                {
                    return;
                }
            }

            if (!this.isInCombat)
            {

                // Automove advances the position on every call rather than per frame, so its speed
                // follows the update rate; only the sprite frame waits on the timer.
                if (this.isAutomoving)
                {
                    this.AdvanceToAutomoveDestination();
                    // Both facings run the same 5–10 cycle (9 becomes 10, 10 wraps to 5); facing
                    // only changes the mirrored UVs in LoadVerticies.
                    if (gt.TotalGameTime.TotalMilliseconds >= this.previousFrameGT + this.nextFrameDelay)
                    {
                        if (this.facing == Facing.LEFT)
                        {
                            if (this.textureIndexX < 10.0f)
                            {
                                this.textureIndexX++;
                            }
                            else
                            {
                                this.textureIndexX = 5.0f;
                            }
                        }
                        else if (this.textureIndexX < 10.0f)
                        {
                            this.textureIndexX++;
                        }
                        else
                        {
                            this.textureIndexX = 5.0f;
                        }

                        LoadVerticies(device);
                        this.updateFrameDelay = true;
                        this.previousFrameGT = gt.TotalGameTime.TotalMilliseconds;
                    }
                    // Fixed 50 ms per walking frame while automoving; the return skips the normal
                    // animation code below.
                    if (this.updateFrameDelay)
                    {
                        this.nextFrameDelay = 50.0f;
                        this.updateFrameDelay = false;
                    }
                    return;
                }

                // GetNextFrame advances the frame and raises updateFrameDelay. When idle or
                // stopped (and not mining) the delay is preset to 200 ms, which the block below
                // keeps because it overrides only for nonzero velocity.
                if (gt.TotalGameTime.TotalMilliseconds >= this.previousFrameGT + this.nextFrameDelay)
                {
                    this.GetNextFrame(device);

                    if (this.animationType == AnimationType.IDLE || this.velocity == 0.0f)
                    {
                        if (this.animationType != AnimationType.MINING)
                        {
                            this.nextFrameDelay = 200.0f;
                        }
                    }
                }
                // Runs after a frame change or after any movement call that raised the flag,
                // restarting the timer from now.
                if (this.updateFrameDelay)
                {
                    this.previousFrameGT = gt.TotalGameTime.TotalMilliseconds;

                    if (this.animationType == AnimationType.MINING)
                    {
                        // A column outside 17–20, for example 1 after SetAnimationType switched to
                        // mining, snaps to 17 with zero delay so the cycle starts on the next
                        // call.
                        if (this.textureIndexX < 17 || this.textureIndexX > NUM_TEXTURES_X)
                        {
                            this.textureIndexX = 17.0f;
                            this.nextFrameDelay = 0.0f;
                        }
                        else
                        {
                            // Delay for the column just shown: 17 holds 200 ms, 18 and 19 hold 100
                            // ms, 20 holds 300 ms, a 700 ms cycle, with the sound starting on
                            // column 19.
                            switch ((int)this.textureIndexX)
                            {
                                case 17:
                                    this.nextFrameDelay = 200.0f;
                                    break;
                                case 18:
                                    this.nextFrameDelay = 100.0f;
                                    break;
                                case 19:
                                    // IsPlaying keeps this dwarf from stacking mining sounds.
                                    if (!this.ambientMining.IsPlaying)
                                    {
                                        double distance = Math.Sqrt(Math.Pow(Math.Abs(camLoc.X - this.origin.X), 2.0) + Math.Pow(Math.Abs(camLoc.Y - this.origin.Y), 2.0) + Math.Pow(Math.Abs(camLoc.Y - this.origin.Y), 2.0));

                                        // Camera height scales the distance: below 570 by 2.5,
                                        // below 1140 by 1.5, below 2275 unchanged, and higher than
                                        // that it is forced to 5000 so the check below fails and
                                        // nothing plays. A raw distance of 1000 with the camera at
                                        // Y 800 becomes 1500 and plays.
                                        if (camLoc.Y < 570.0d)
                                        {
                                            distance *= 2.5;
                                        }
                                        else if (camLoc.Y < 1140.0d)
                                        {
                                            distance *= 1.5;
                                        }
                                        else if (camLoc.Y < 2275.0d)
                                        {
                                            distance *= 1.0;
                                        }
                                        else
                                        {
                                            distance = 5000.0;
                                        }



                                        if (distance < 5000)
                                        {
                                            // An XNA Cue instance can be played only once, so a
                                            // fresh one is fetched before each play; the distance
                                            // reaches the sound through the cue variable.
                                            this.ambientMining = dd.effects.GetCue("AmbientGoldMining");
                                            this.ambientMining.SetVariable("Distance To Dwarf", (float)distance);
                                            this.ambientMining.Play();
                                        }
                                    }
                                    this.nextFrameDelay = 100.0f;
                                    break;
                                case 20:
                                    this.nextFrameDelay = 300.0f;
                                    break;
                                default:
                                    break;
                            }
                            
                        }
                        this.updateFrameDelay = false;
                    }
                    else
                    {
                        // The delay grows with speed: velocity 5 gives 100 ms, velocity 1 gives 20
                        // ms, which is raised to the 30 ms floor. At zero velocity the delay
                        // already set is kept, subject to the same floor.
                        if (this.velocity != 0.0f)
                        {
                            this.nextFrameDelay = Math.Abs(NUM_TEXTURES_X * this.velocity);
                        }
                        if (this.nextFrameDelay < 30.0f)
                        {
                            this.nextFrameDelay = 30.0f;
                        }
                        this.updateFrameDelay = false;
                    }
                }
            }
            else
            {
                // In combat, the walk to the battle position uses the same 5–10 cycle at 50 ms as
                // automove but leaves origin unchanged here.
                if (this.isMovingToBattlePosition)
                {
                    if (gt.TotalGameTime.TotalMilliseconds >= this.previousFrameGT + this.nextFrameDelay)
                    {
                        if (this.facing == Facing.LEFT)
                        {
                            if (this.textureIndexX < 10.0f)
                            {
                                this.textureIndexX++;
                            }
                            else
                            {
                                this.textureIndexX = 5.0f;
                            }
                        }
                        else if (this.textureIndexX < 10.0f)
                        {
                            this.textureIndexX++;
                        }
                        else
                        {
                            this.textureIndexX = 5.0f;
                        }

                        LoadVerticies(device);
                        this.updateFrameDelay = true;
                        this.previousFrameGT = gt.TotalGameTime.TotalMilliseconds;
                    }
                    if (this.updateFrameDelay)
                    {
                        this.nextFrameDelay = 50.0f;
                        this.updateFrameDelay = false;
                    }
                }
                else
                {
                    // Once in position, velocity is forced to zero and GetNextCombatFrame drives
                    // the attack and hit sequences against the hex center X; the timer is
                    // restarted here because the combat frame code never raises updateFrameDelay.
                    if (this.velocity != 0.0f)
                    {
                        this.velocity = 0.0f;
                    }
                    if (gt.TotalGameTime.TotalMilliseconds >= this.previousFrameGT + this.nextFrameDelay)
                    {
                        this.GetNextCombatFrame(device, gt, curHex.Center.X);
                        this.previousFrameGT = gt.TotalGameTime.TotalMilliseconds;
                    }
                }
            }
        }

        /// <summary>
        /// Sets all animations to idle and resets all other variables for a completed move.
        /// </summary>
        public void SetUpForEndedMove()
        {
            // Returns to flat-ground height.
            this.origin.Y = 0.5f;
            this.velocity = 0.0f;
            // Records the animation that just ended; the property ignores IDLE.
            this.PreviousAnimationType = this.animationType;
            if (this.isOnMine)
            {
                this.animationType = AnimationType.MINING;
                // Column 17 puts the mining cycle in range, so Update does not need to snap it.
                this.textureIndexX = 17;
            }
            else
            {
                this.animationType = AnimationType.IDLE;
            }
            // Makes the next Update restart the timer with the new animation's delay.
            this.updateFrameDelay = true;
        }

        /// <summary>
        /// Sets the dwarf to not being on stairs.
        /// </summary>
        public void MoveOffOfStairs()
        {
            // Only the flag and height change; animation and Z are not touched.
            this.isOnStairs = false;
            this.origin.Y = 0.5f;
        }

        /// <summary>
        /// Draws the dwarves to the screen with respect to the hexes lighting.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="tiles"></param>
        /// <param name="tileEffectIncidental"></param>
        public void Draw(GraphicsDevice device, List<Tile> tiles, TileEffectManager tileEffectIncidental)
        {
            // Linear search for the tile whose Index equals mapIndex, taking its light type and
            // center for the shader.
            bool isTileFound = false;
            for (int i = 0, count = tiles.Count; i < count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    this.tlType = tiles[i].TileLightType;
                    tileEffectIncidental.SetEffectParams(this.tlType, Dwarf.dwarfTexture, this.origin, tiles[i].Center, true, 1f, Vector4.Zero);
                    isTileFound = true;
                    break;
                }
            }
            // With no match, for example while mapIndex is still -1, the dwarf is drawn at full
            // light with a zero tile center.
            if (!isTileFound)
            {
                tileEffectIncidental.SetEffectParams(TileLightType.FULL, Dwarf.dwarfTexture, this.origin, Vector3.Zero, true, 1f, Vector4.Zero);
            }

            // Each pass draws the 6 vertices as 2 triangles with NonPremultiplied blending so the
            // sprite's alpha shows; Opaque is restored afterwards so later drawing is not blended.
            foreach (EffectPass pass  in tileEffectIncidental.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertices, 0, 2);
            }
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Draws the dust to the screen.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="particleEffect"></param>
        public void DrawDust(GraphicsDevice device, ParticleEffectManager particleEffect, int cameraPosY, Random randomClass)
        {
            // Draws nothing until some Init has loaded the poof texture.
            if (Dwarf.poofTexture != null)
            {
                // The flag passed is true only when the tile found in the last Draw had no light.
                if (this.tlType == TileLightType.NONE)
                {
                    this.dustGenerator.DrawDust(device, particleEffect, Dwarf.poofTexture, cameraPosY, true,randomClass);
                }
                else
                {
                    this.dustGenerator.DrawDust(device, particleEffect, Dwarf.poofTexture, cameraPosY, false, randomClass);
                }
            }
        }

        /// <summary>
        /// Sets the dwarves facing.
        /// </summary>
        /// <param name="facingInt"></param>
        public void SetFacing(int facingInt)
        {
            // The integer follows Facing (0 NONE, 1 RIGHT, 2 LEFT) and is cast without a range
            // check; the quad is not rebuilt here, so a new facing shows at the next
            // LoadVerticies.
            if ((int)this.facing == facingInt)
            {
                return;
            }

            this.facing = (Facing)facingInt;
        }

        /// <summary>
        /// Sets the dwarves animationtype.
        /// </summary>
        /// <param name="incAnimationType"></param>
        public void SetAnimationType(int incAnimationType)
        {
            // Unlike internal transitions, this neither records the previous animation nor raises
            // updateFrameDelay, so the new animation appears only once the running frame delay
            // expires.
            if ((int)this.animationType == incAnimationType)
            {
                return;
            }

            this.animationType = (AnimationType)incAnimationType;
        }

        /// <summary>
        /// Add loot to the dwarf.
        /// </summary>
        /// <param name="treasureType"></param>
        /// <returns></returns>
        public bool AddTreasure(TreasureType treasureType)
        {
            // Full once the count equals capacity: a scout with capacity 3 accepts three items and
            // refuses the fourth, returning false and adding nothing.
            if (this.treasures.Count == this.capacity)
            {
                return false;
            }
            this.treasures.Add(treasureType);
            return true;
        }

        /// <summary>
        /// Removes a piece of treasure.
        /// </summary>
        /// <returns></returns>
        public TreasureType RemoveTreasure()
        {
            // The last item added comes out first; an empty list yields NONE instead of throwing.
            if (this.treasures.Count > 0)
            {
                TreasureType indexTreasure = this.treasures[this.treasures.Count - 1];
                this.treasures.RemoveAt(this.treasures.Count - 1);

                return indexTreasure;
            }
            else
            {
                return TreasureType.NONE;
            }
        }

        /// <summary>
        /// Scores the dwarfs treasures to their owner.
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public int ScoreLoot(Player player)
        {
            int tempScore = 0;
            // The count is read once and each pass pops one item, so the loop empties the list.
            // Gold scores 1, gem 2 and mithril 3, and any other type scores 0 but is still
            // removed; GOLD, GEM, GEM gives 5 and adds one gold and two gems to the player's
            // counters.
            for (int i = 0, count = this.treasures.Count; i < count; i++)
            {
                TreasureType treasure = this.RemoveTreasure();
                if (treasure == TreasureType.GOLD)
                {
                    player.goldCollected++;
                    tempScore += 1;
                }
                else if (treasure == TreasureType.GEM)
                {
                    player.gemsCollected++;
                    tempScore += 2;
                }
                else if (treasure == TreasureType.MITHRIL)
                {
                    player.mithrilCollected++;
                    tempScore += 3;
                }
            }

            this.treasures.Clear();

            // Added to the dwarf's running score; the return covers only this batch.
            this.score += tempScore;
            return tempScore;
        }

        /// <summary>
        /// Moves the dwarf on flat ground.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="testOpenings"></param>
        /// <param name="rightOpenings"></param>
        /// <param name="leftOpenings"></param>
        /// <param name="curHexCenter"></param>
        /// <param name="testIndex"></param>
        /// <returns></returns>
        public bool MoveDwarf(float x, Openings testOpenings, Openings rightOpenings, Openings leftOpenings, Vector3 curHexCenter, int testIndex)
        {
            // Halved input: a full push of 1.0 adds 0.5 to velocity per call.
            x *= DECELERATION_X;
            // Any flat move clears the stair flag, so GetCurrentHexPosition switches to its
            // left/right test.
            this.isOnStairs = false;

            // Entering a new hex costs one move. With none left, origin steps back by one velocity
            // and velocity is reversed so the dwarf bounces back toward the hex it came from, and
            // mapIndex keeps its old value.
            if (testIndex != this.mapIndex)
            {
                if (this.movesRemaining <= 0)
                {
                    this.origin.X -= this.velocity;
                    this.velocity = -this.velocity;
                    return false;
                }
                this.movesRemaining--;
                this.previousIndex = this.mapIndex;
                this.mapIndex = testIndex;
            }

            // The animation switches only on a change of direction, so the frame timer is not
            // reset on every call.
            if (x > 0)
            {
                if (this.animationType != AnimationType.RUNNING_RIGHT)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.RUNNING_RIGHT;
                    this.updateFrameDelay = true;
                }
            }
            else if (x < 0)
            {
                if (this.animationType != AnimationType.RUNNING_LEFT)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.RUNNING_LEFT;
                    this.updateFrameDelay = true;
                }
            }

            // Acceleration stops at ±5 and an overshoot is clamped, so 4.8 plus 0.5 becomes 5.
            if (x < 0)
            {
                if (this.velocity > -MAX_VELOCITY)
                {
                    this.velocity += x;
                    if (this.velocity < -MAX_VELOCITY)
                    {
                        this.velocity = -MAX_VELOCITY;
                    }
                }
            }
            else if (x > 0)
            {
                if (this.velocity < MAX_VELOCITY)
                {
                    this.velocity += x;
                    if (this.velocity > MAX_VELOCITY)
                    {
                        this.velocity = MAX_VELOCITY;
                    }
                }
            }
            else
            {
                if (this.velocity > 0)
                {
                    this.velocity -= DECELERATION_X;
                    if (this.velocity < 0)
                    {
                        this.velocity = 0;
                    }
                }
                if (this.velocity < 0)
                {
                    this.velocity += DECELERATION_X;
                    if (this.velocity > 0)
                    {
                        this.velocity = 0;
                    }
                }
            }
            // Movement is free when this hex and its neighbour both open on the side being
            // travelled; otherwise the dwarf moves only while within 120 units of the hex center.
            // With center X 400 and no right opening it moves right while X is below 520, so a
            // step of 5 from 519 ends at 524.
            if (((testOpenings & Openings.RIGHT) == Openings.RIGHT &&
                (rightOpenings & Openings.LEFT) == Openings.LEFT &&
                this.velocity > 0) ||
                ((testOpenings & Openings.LEFT) == Openings.LEFT &&
                (leftOpenings & Openings.RIGHT) == Openings.RIGHT &&
                this.velocity < 0))
            {
                this.origin.X += this.velocity;
            }
            else if ((this.origin.X < curHexCenter.X + 120.0f && this.velocity > 0) ||
                (this.origin.X > curHexCenter.X - 120.0f && this.velocity < 0))
            {
                this.origin.X += this.velocity;
            }

            // Stopping outside combat switches to IDLE and returns false; true means the dwarf is
            // still moving, or stopped during combat.
            if (this.velocity == 0 && !this.isInCombat)
            {
                this.PreviousAnimationType = this.animationType;
                this.animationType = AnimationType.IDLE;
                this.updateFrameDelay = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the dwarf on stairs.
        /// </summary>
        /// <param name="leftThumb"></param>
        /// <param name="curHexCenter"></param>
        /// <param name="curHexStairs"></param>
        /// <param name="aboveFloor"></param>
        /// <param name="belowFloor"></param>
        /// <param name="testIndex"></param>
        /// <returns></returns>
        public bool MoveStairs(Vector2 leftThumb, Vector3 curHexCenter, Stairs curHexStairs, float aboveFloor, float belowFloor, int testIndex)
        {
            // Same move cost as on flat ground. With no moves left on a stair animation, X steps
            // back by velocity, Z shifts by velocity times RISE_COEFF, velocity becomes zero and
            // the call returns false; for any other animation the check falls through and the hex
            // change is still counted.
            if (testIndex != this.mapIndex)
            {
                if (this.movesRemaining <= 0)
                {
                    switch (this.animationType)
                    {
                        case AnimationType.STAIRS_LEFT_UP:
                            this.origin.X += this.velocity;
                            this.origin.Z += this.velocity * RISE_COEFF;
                            this.velocity = 0.0f;
                            return false;
                        case AnimationType.STAIRS_RIGHT_UP:
                            this.origin.X -= this.velocity;
                            this.origin.Z += this.velocity * RISE_COEFF;
                            this.velocity = 0.0f;
                            return false;
                        case AnimationType.STAIRS_LEFT_DOWN:
                            this.origin.X += this.velocity;
                            this.origin.Z += this.velocity * RISE_COEFF;
                            this.velocity = 0.0f;
                            return false;
                        case AnimationType.STAIRS_RIGHT_DOWN:
                            this.origin.X -= this.velocity;
                            this.origin.Z += this.velocity * RISE_COEFF;
                            this.velocity = 0.0f;
                            return false;
                        default:
                            break;
                    }
                }
                this.movesRemaining--;
                this.previousIndex = this.mapIndex;
                this.mapIndex = testIndex;
            }
            // On stairs, the current stair animation hands off to ProcessStairMove, with the hex
            // center Z as the floor height it measures against.
            if (this.isOnStairs)
            {
                if (this.animationType == AnimationType.STAIRS_LEFT_UP)
                {
                    return ProcessStairMove(AnimationType.STAIRS_LEFT_UP, leftThumb, curHexCenter.Z, curHexStairs);
                }
                else if (this.animationType == AnimationType.STAIRS_RIGHT_UP)
                {
                    return ProcessStairMove(AnimationType.STAIRS_RIGHT_UP, leftThumb, curHexCenter.Z, curHexStairs);
                }
                else if (this.animationType == AnimationType.STAIRS_LEFT_DOWN)
                {
                    return ProcessStairMove(AnimationType.STAIRS_LEFT_DOWN, leftThumb, curHexCenter.Z, curHexStairs);
                }
                else if (this.animationType == AnimationType.STAIRS_RIGHT_DOWN)
                {
                    return ProcessStairMove(AnimationType.STAIRS_RIGHT_DOWN, leftThumb, curHexCenter.Z, curHexStairs);
                }
                else if (this.animationType == AnimationType.IDLE)
                {
                    // Idle on stairs, the last stair run picks the flight to resume. The halved
                    // stick Y must exceed 0.25 (stick above 0.5) to climb; any smaller value,
                    // including no input, starts down at that possibly zero speed, and exactly
                    // 0.25 returns false. A stick Y of 0.8 gives 0.4 and adds 0.2 to velocity.
                    if (this.previousAnimationType == AnimationType.STAIRS_LEFT_UP ||
                        this.previousAnimationType == AnimationType.STAIRS_LEFT_DOWN)
                    {
                        float leftThumbDistance = leftThumb.Y * DECELERATION_X;

                        if (leftThumbDistance > 0.25f)
                        {
                            this.velocity += 0.5f * leftThumbDistance;
                            this.origin.X -= Math.Abs(this.velocity);
                            this.origin.Z -= Math.Abs(this.velocity) * RISE_COEFF;
                            this.PreviousAnimationType = this.animationType;
                            this.animationType = AnimationType.STAIRS_LEFT_UP;
                            this.updateFrameDelay = true;
                            return true;
                        }
                        else if (leftThumbDistance < 0.25f)
                        {
                            this.velocity += 0.5f * leftThumbDistance;
                            this.origin.X += Math.Abs(this.velocity);
                            this.origin.Z += Math.Abs(this.velocity) * RISE_COEFF;
                            this.PreviousAnimationType = this.animationType;
                            this.animationType = AnimationType.STAIRS_LEFT_DOWN;
                            this.updateFrameDelay = true;
                            return true;
                        }
                    }
                    else if (this.previousAnimationType == AnimationType.STAIRS_RIGHT_UP ||
                        this.previousAnimationType == AnimationType.STAIRS_RIGHT_DOWN)
                    {
                        float leftThumbDistance = leftThumb.Y * DECELERATION_X;

                        if (leftThumbDistance > 0.25f)
                        {
                            this.velocity += 0.5f * leftThumbDistance;
                            this.origin.X += Math.Abs(this.velocity);
                            this.origin.Z -= Math.Abs(this.velocity) * RISE_COEFF;
                            this.PreviousAnimationType = this.animationType;
                            this.animationType = AnimationType.STAIRS_RIGHT_UP;
                            this.updateFrameDelay = true;
                            return true;
                        }
                        else if (leftThumbDistance < 0.25f)
                        {
                            this.velocity += 0.5f * leftThumbDistance;
                            this.origin.X -= Math.Abs(this.velocity);
                            this.origin.Z += Math.Abs(this.velocity) * RISE_COEFF;
                            this.PreviousAnimationType = this.animationType;
                            this.animationType = AnimationType.STAIRS_RIGHT_DOWN;
                            this.updateFrameDelay = true;
                            return true;
                        }
                    }
                    return false;
                }
            }
            // Off stairs, entry needs the dwarf inside a 15-unit window beside the hex center, a
            // stair flag on that side and the stick pushed past 0.5 up or down. With center X 400
            // the left window is X between 355 and 370 and the right one between 430 and 445.
            if (!this.isOnStairs)
            {
                float midPointX = curHexCenter.X;

                float leftThumbDistance = leftThumb.Y * DECELERATION_X;

                // The left window with upper-left stairs climbs: the dwarf is placed 42.5 units
                // left of center less one step, at stair height 0.1, and at hex center Z plus 12
                // less one rise step.
                if (this.origin.X + 30.0f < midPointX &&
                    this.origin.X + 45.0f > midPointX &&
                    (curHexStairs & Stairs.UPPERLEFT) == Stairs.UPPERLEFT &&
                    leftThumbDistance > 0.25f)
                {
                    this.origin.X = midPointX - 42.5f - Math.Abs(velocity);
                    this.origin.Y = 0.1f;
                    this.origin.Z = curHexCenter.Z + NUM_TEXTURES_Y - Math.Abs(velocity) * RISE_COEFF;
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_LEFT_UP;
                    this.updateFrameDelay = true;
                    this.isOnStairs = true;
                }
                else if (this.origin.X - 30.0f > midPointX &&
                    this.origin.X - 45.0f < midPointX &&
                    (curHexStairs & Stairs.UPPERRIGHT) == Stairs.UPPERRIGHT &&
                    leftThumbDistance > 0.25f)
                {
                    this.origin.X = midPointX + 42.5f + Math.Abs(velocity);
                    this.origin.Y = 0.1f;
                    this.origin.Z = curHexCenter.Z + NUM_TEXTURES_Y - Math.Abs(velocity) * RISE_COEFF;
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_RIGHT_UP;
                    this.updateFrameDelay = true;
                    this.isOnStairs = true;
                }
                else if (this.origin.X + 30.0f < midPointX &&
                    this.origin.X + 45.0f > midPointX &&
                    (curHexStairs & Stairs.LOWERRIGHT) == Stairs.LOWERRIGHT &&
                    leftThumbDistance < -0.25f)
                {
                    this.origin.X = midPointX - 42.5f + Math.Abs(velocity);
                    this.origin.Y = 0.1f;
                    this.origin.Z = curHexCenter.Z + NUM_TEXTURES_Y + Math.Abs(velocity) * RISE_COEFF;
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_LEFT_DOWN;
                    this.updateFrameDelay = true;
                    this.isOnStairs = true;
                }
                else if (this.origin.X - 30.0f > midPointX &&
                    this.origin.X - 45.0f < midPointX &&
                    (curHexStairs & Stairs.LOWERLEFT) == Stairs.LOWERLEFT &&
                    leftThumbDistance < -0.25f)
                {
                    this.origin.X = midPointX + 42.5f - Math.Abs(velocity);
                    this.origin.Y = 0.1f;
                    this.origin.Z = curHexCenter.Z + NUM_TEXTURES_Y + Math.Abs(velocity) * RISE_COEFF;
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_RIGHT_DOWN;
                    this.updateFrameDelay = true;
                    this.isOnStairs = true;
                }
            }
            // Also returned right after stepping onto stairs; only ProcessStairMove and the idle
            // resume return true.
            return false;
        }

        /// <summary>
        /// Moves the dwarf along a given direction.
        /// </summary>
        /// <param name="vel"></param>
        /// <param name="direction"></param>
        public void MoveByDirection(float vel, Vector2 direction)
        {
            // Direction X moves the dwarf along X and direction Y along Z.
            this.origin.X += direction.X;
            this.origin.Z += direction.Y;
        }

        /// <summary>
        /// Gets the direction the dwarf has entered the current hex.
        /// </summary>
        /// <param name="playableHexes"></param>
        /// <returns></returns>
        public Openings GetHexEnterPosition(List<PlayHex> playableHexes)
        {
            // Matches previousIndex against the current hex's neighbour indices in the order left,
            // right, upper-left, upper-right, lower-left, lower-right; the first match wins and no
            // match gives NONE. mapIndex must be a valid list index, so -1 throws.
            if (playableHexes[this.mapIndex].L_index == this.previousIndex)
            {
                return Openings.LEFT;
            }
            if (playableHexes[this.mapIndex].R_index == this.previousIndex)
            {
                return Openings.RIGHT;
            }
            if (playableHexes[this.mapIndex].UL_index == this.previousIndex)
            {
                return Openings.UPPERLEFT;
            }
            if (playableHexes[this.mapIndex].UR_index == this.previousIndex)
            {
                return Openings.UPPERRIGHT;
            }
            if (playableHexes[this.mapIndex].LL_index == this.previousIndex)
            {
                return Openings.LOWERLEFT;
            }
            if (playableHexes[this.mapIndex].LR_index == this.previousIndex)
            {
                return Openings.LOWERRIGHT;
            }
            return Openings.NONE;
        }

        /// <summary>
        /// Gets the direction the given dwarf resides within their current hex.
        /// </summary>
        /// <param name="playableHexes"></param>
        /// <returns></returns>
        public Openings GetCurrentHexPosition(List<PlayHex> playableHexes)
        {
            // Needs a valid mapIndex, like GetHexEnterPosition.
            float hexX = playableHexes[this.mapIndex].Center.X;
            float hexZ = playableHexes[this.mapIndex].Center.Z;
            // On flat ground the side depends on X alone, and standing exactly on the center
            // counts as LEFT.
            if (this.isOnStairs == false)
            {
                if (hexX >= this.origin.X)
                {
                    return Openings.LEFT;
                }
                else
                {
                    return Openings.RIGHT;
                }
            }
            else
            {
                // On stairs, Z below hex center Z plus 10 counts as the upper half: with center Z
                // 300, a Z of 305 is upper while 310 and 312 are lower. Left-stair runs map to
                // UPPERLEFT above and LOWERRIGHT below, right-stair runs to UPPERRIGHT and
                // LOWERLEFT, matching the stair flags MoveStairs checks on entry.
                if (hexZ > this.origin.Z - 10f)
                {
                    if (this.animationType != AnimationType.IDLE)
                    {
                        if (this.animationType == AnimationType.STAIRS_LEFT_DOWN ||
                            this.animationType == AnimationType.STAIRS_LEFT_UP)
                        {
                            return Openings.UPPERLEFT;
                        }
                        else
                        {
                            return Openings.UPPERRIGHT;
                        }
                    }
                    else
                    {
                        // Idle on stairs falls back to the last stair animation.
                        if (this.previousAnimationType == AnimationType.STAIRS_LEFT_DOWN ||
                            this.previousAnimationType == AnimationType.STAIRS_LEFT_UP)
                        {
                            return Openings.UPPERLEFT;
                        }
                        else
                        {
                            return Openings.UPPERRIGHT;
                        }
                    }
                }
                else
                {
                    if (this.animationType != AnimationType.IDLE)
                    {
                        if (this.animationType == AnimationType.STAIRS_LEFT_DOWN ||
                            this.animationType == AnimationType.STAIRS_LEFT_UP)
                        {
                            return Openings.LOWERRIGHT;
                        }
                        else
                        {
                            return Openings.LOWERLEFT;
                        }
                    }
                    else
                    {
                        if (this.previousAnimationType == AnimationType.STAIRS_LEFT_DOWN ||
                            this.previousAnimationType == AnimationType.STAIRS_LEFT_UP)
                        {
                            return Openings.LOWERRIGHT;
                        }
                        else
                        {
                            return Openings.LOWERLEFT;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Private method for moving stairs.
        /// </summary>
        /// <param name="tryMove"></param>
        /// <param name="leftThumb"></param>
        /// <param name="targetHeight"></param>
        /// <param name="hexStairs"></param>
        /// <returns></returns>
        private bool ProcessStairMove(AnimationType tryMove, Vector2 leftThumb, float targetHeight, Stairs hexStairs)
        {
            // Stick Y is halved, as in MoveStairs.
            float leftThumbDistance = leftThumb.Y * DECELERATION_X;

            // Reversal: pulling down during an upward run switches to the matching downward run,
            // and pushing up during a downward run to the matching upward run; from IDLE the first
            // branch wins, choosing the left-side run.
            if (leftThumbDistance < 0)
            {
                if (this.animationType == AnimationType.IDLE || tryMove == AnimationType.STAIRS_LEFT_UP)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_LEFT_DOWN;
                    this.updateFrameDelay = true;
                }
                else if (this.animationType == AnimationType.IDLE || tryMove == AnimationType.STAIRS_RIGHT_UP)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_RIGHT_DOWN;
                    this.updateFrameDelay = true;
                }
            }
            else if (leftThumbDistance > 0)
            {
                if (this.animationType == AnimationType.IDLE || tryMove == AnimationType.STAIRS_LEFT_DOWN)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_LEFT_UP;
                    this.updateFrameDelay = true;
                }
                else if (this.animationType == AnimationType.IDLE || tryMove == AnimationType.STAIRS_RIGHT_DOWN)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.STAIRS_RIGHT_UP;
                    this.updateFrameDelay = true;
                }
            }

            // Input adds straight to velocity, clamped to ±2, so 1.8 plus 0.5 becomes 2; no input
            // decays by 0.5 toward zero as on flat ground.
            if (leftThumbDistance < 0)
            {
                if (this.velocity > -MAX_STAIR_VELOCITY)
                {
                    this.velocity += leftThumbDistance;
                }
                if (this.velocity < -MAX_STAIR_VELOCITY)
                {
                    this.velocity = -MAX_STAIR_VELOCITY;
                }
            }
            else if (leftThumbDistance > 0)
            {
                if (this.velocity < MAX_STAIR_VELOCITY)
                {
                    this.velocity += leftThumbDistance;
                }
                if (this.velocity > MAX_STAIR_VELOCITY)
                {
                    this.velocity = MAX_STAIR_VELOCITY;
                }
            }
            else
            {
                if (this.velocity > 0)
                {
                    this.velocity -= DECELERATION_X;
                    if (this.velocity < 0)
                    {
                        this.velocity = 0;
                    }
                }
                if (this.velocity < 0)
                {
                    this.velocity += DECELERATION_X;
                    if (this.velocity > 0)
                    {
                        this.velocity = 0;
                    }
                }
            }
            // Only the magnitude is applied, with the animation giving the direction: upward runs
            // lower Z and downward runs raise it, each by RISE_COEFF times the X step.
            if (this.velocity != 0)
            {
                if (this.animationType == AnimationType.STAIRS_LEFT_UP)
                {
                    this.origin.X -= Math.Abs(this.velocity);
                    this.origin.Z -= Math.Abs(this.velocity) * RISE_COEFF;

                    // The dwarf leaves the stairs either when the hex has no further stair on that
                    // side and Z has passed center Z plus 12, or when Z lies between center Z
                    // minus 2 and plus 22 (298 to 322 for a center of 300) with the stick pushed
                    // sideways beyond 0.75. Both exits snap Z to center plus 12 and return to
                    // flat-ground height.
                    if ((hexStairs & Stairs.UPPERLEFT) != Stairs.UPPERLEFT &&
                        this.origin.Z < targetHeight + NUM_TEXTURES_Y)
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        // Negating makes velocity's sign match the X direction on flat ground: the
                        // upper-left climb used positive velocity while X fell, so it becomes
                        // negative.
                        this.velocity = -this.velocity;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }
                    else if (this.origin.Z - 10 < targetHeight + NUM_TEXTURES_Y &&
                        this.origin.Z - 10 > targetHeight - NUM_TEXTURES_Y &&
                        (leftThumb.X < -0.75f || leftThumb.X > 0.75f))
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        this.velocity = -this.velocity;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }
                    
                    // True whenever a step was taken, whether or not the dwarf left the stairs.
                    return true;
                }
                else if (this.animationType == AnimationType.STAIRS_LEFT_DOWN)
                {
                    this.origin.X += Math.Abs(this.velocity);
                    this.origin.Z += Math.Abs(this.velocity) * RISE_COEFF;

                    if ((hexStairs & Stairs.LOWERRIGHT) != Stairs.LOWERRIGHT &&
                        this.origin.Z > targetHeight + NUM_TEXTURES_Y)
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        // Descending to the lower right used negative velocity while X grew, so
                        // negation turns it positive; the right-side runs below already have
                        // matching signs and are not negated.
                        this.velocity = -this.velocity;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }
                    else if (this.origin.Z - 10 < targetHeight + NUM_TEXTURES_Y &&
                        this.origin.Z - 10 > targetHeight - NUM_TEXTURES_Y &&
                        (leftThumb.X > 0.75f || leftThumb.X < -0.75f))
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.velocity = -this.velocity;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }

                    return true;
                }
                else if (this.animationType == AnimationType.STAIRS_RIGHT_UP)
                {
                    this.origin.X += Math.Abs(this.velocity);
                    this.origin.Z -= Math.Abs(this.velocity) * RISE_COEFF;

                    if ((hexStairs & Stairs.UPPERRIGHT) != Stairs.UPPERRIGHT &&
                        this.origin.Z < targetHeight + NUM_TEXTURES_Y)
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_RIGHT;
                        this.updateFrameDelay = true;
                    }
                    else if (this.origin.Z - 10 < targetHeight + NUM_TEXTURES_Y &&
                        this.origin.Z - 10 > targetHeight - NUM_TEXTURES_Y &&
                        (leftThumb.X > 0.75f || leftThumb.X < -0.75f))
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_RIGHT;
                        this.updateFrameDelay = true;
                    }
                    return true;
                }
                else if (this.animationType == AnimationType.STAIRS_RIGHT_DOWN)
                {
                    this.origin.X -= Math.Abs(this.velocity);
                    this.origin.Z += Math.Abs(this.velocity) * RISE_COEFF;

                    if ((hexStairs & Stairs.LOWERLEFT) != Stairs.LOWERLEFT &&
                        this.origin.Z > targetHeight + NUM_TEXTURES_Y)
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }
                    else if (this.origin.Z - 10 < targetHeight + NUM_TEXTURES_Y &&
                        this.origin.Z - 10 > targetHeight - NUM_TEXTURES_Y &&
                        (leftThumb.X < -0.75f || leftThumb.X > 0.75f))
                    {
                        this.origin.Z = targetHeight + NUM_TEXTURES_Y;
                        this.origin.Y = 0.5f;
                        this.isOnStairs = false;
                        this.PreviousAnimationType = this.animationType;
                        this.animationType = AnimationType.RUNNING_LEFT;
                        this.updateFrameDelay = true;
                    }

                    return true;
                }
                // Any non-stair animation moves nothing.
                return false;
            }
            else
            {
                // Stopped on the stairs: switch to IDLE while keeping isOnStairs, unless in
                // combat, so MoveStairs can later resume from previousAnimationType.
                if (this.animationType != AnimationType.IDLE && !this.isInCombat)
                {
                    this.PreviousAnimationType = this.animationType;
                    this.animationType = AnimationType.IDLE;
                    this.updateFrameDelay = true;
                }
            }
            return false;
        }

        /// <summary>
        /// Private method for animating the dwarves while not in combat.
        /// </summary>
        /// <param name="device"></param>
        private void GetNextFrame(GraphicsDevice device)
        {
            // In combat, frames come only from GetNextCombatFrame.
            if (this.isInCombat)
            {
                return;
            }

            if (this.isSelected)
            {
                // A Floor or Ceiling of zero means the absolute velocity is below 1. A selected,
                // nearly stopped dwarf jumps to column 1 and returns without raising
                // updateFrameDelay, so the timer is not restarted and the next Update advances
                // again straight away.
                if (Math.Floor(this.velocity) == 0 || Math.Ceiling(this.velocity) == 0)
                {
                    if (this.textureIndexX != 1)
                    {
                        this.textureIndexX = 1;
                        LoadVerticies(device);
                        return;
                    }
                }
            }

            if (this.animationType == AnimationType.RUNNING_LEFT ||
                this.animationType == AnimationType.RUNNING_RIGHT ||
                this.animationType == AnimationType.STAIRS_LEFT_DOWN ||
                this.animationType == AnimationType.STAIRS_LEFT_UP ||
                this.animationType == AnimationType.STAIRS_RIGHT_DOWN ||
                this.animationType == AnimationType.STAIRS_RIGHT_UP)
            {
                // Running and stair animations start their cycle at 5, and the increment below
                // then shows 6 first.
                if (this.textureIndexX < 5)
                {
                    this.textureIndexX = 5;
                }
            }
            switch (this.animationType)
            {
                case AnimationType.IDLE:
                    // Idle loops 1–4, and columns from other cycles reset to 1.
                    if (this.textureIndexX >= 4)
                    {
                        this.textureIndexX = 1;
                    }
                    else
                    {
                        this.textureIndexX += 1;
                    }
                    break;
                case AnimationType.MINING:
                     // 20 wraps back to 17.
                     if (this.textureIndexX >= NUM_TEXTURES_X)
                    {
                        this.textureIndexX = 17;
                    }
                    else
                    {
                        this.textureIndexX += 1;
                    }
                    break;
                // The right-facing group includes the left-side descent, since that run moves X
                // rightward; 10 steps to 11, which wraps to 5.
                case AnimationType.RUNNING_RIGHT:
                case AnimationType.STAIRS_RIGHT_UP:
                case AnimationType.STAIRS_LEFT_DOWN:
                    this.textureIndexX += 1;
                    if (this.textureIndexX >= 11)
                    {
                        this.textureIndexX = 5;
                    }
                    this.facing = Facing.RIGHT;
                    break;
                case AnimationType.RUNNING_LEFT:
                case AnimationType.STAIRS_LEFT_UP:
                case AnimationType.STAIRS_RIGHT_DOWN:
                    this.textureIndexX += 1;
                    if (this.textureIndexX >= 11)
                    {
                        this.textureIndexX = 5;
                    }
                    this.facing = Facing.LEFT;
                    break;
            }
            // Footsteps sound on columns 5 and 8, twice per six-frame cycle, picked by depth.
            if (this.textureIndexX == 5 || this.textureIndexX == 8)
            {
                switch (this.depth)
                {
                    case Depth.DIRT:
                        Utilities.Sound.DwarfMove.WalkDirt.Play();
                        break;
                    case Depth.STONE:
                        Utilities.Sound.DwarfMove.WalkStone.Play();
                        break;
                    case Depth.DEEP:
                        Utilities.Sound.DwarfMove.WalkDeep.Play();
                        break;
                    default:
                        break;
                }
            }
            // Rebuilds the quad for the new column and raises the flag so Update recomputes the
            // delay.
            LoadVerticies(device);
            this.updateFrameDelay = true;
        }

        /// <summary>
        /// Private method to load dwarf stats according to its DwarfType and PlayerColor.
        /// </summary>
        private void InitializeDwarfStats()
        {
            // Sheet rows come in threes per owner, with miner, scout and fighter on rows 1, 2 and
            // 3 for red, 4–6 for blue, 7–9 for green and 10–12 for yellow; an unlisted owner
            // leaves the row unchanged.
            switch (this.dwarfType)
            {
                // A scout sets no miningSpeed, so it stays 0 for a new dwarf or keeps a previous
                // type's value when changed through the DwarfType property.
                case DwarfType.SCOUT:
                    this.maxDmg = 34;
                    this.minDmg = 1;
                    this.maxHp = 200;
                    this.move = 6;
                    this.capacity = 3;
                    this.critChance = 20;
                    switch (this.Owner)
                    {
                        case PlayerColor.RED:
                            this.textureIndexY = 2;
                            break;
                        case PlayerColor.BLUE:
                            this.textureIndexY = 5;
                            break;
                        case PlayerColor.GREEN:
                            this.textureIndexY = 8;
                            break;
                        case PlayerColor.YELLOW:
                            this.textureIndexY = 11;
                            break;
                        default:
                            break;
                    }
                    this.textureIndexX = 1;
                    break;
                case DwarfType.MINER:
                    this.maxDmg = 40;
                    this.minDmg = 20;
                    this.maxHp = 300;
                    this.move = 4;
                    this.miningSpeed = 3;
                    this.capacity = 6;
                    this.critChance = 10;
                    switch (this.Owner)
                    {
                        case PlayerColor.RED:
                            this.textureIndexY = 1;
                            break;
                        case PlayerColor.BLUE:
                            this.textureIndexY = 4;
                            break;
                        case PlayerColor.GREEN:
                            this.textureIndexY = 7;
                            break;
                        case PlayerColor.YELLOW:
                            this.textureIndexY = 10;
                            break;
                        default:
                            break;

                    }
                    this.textureIndexX = 1;
                    break;
                case DwarfType.FIGHTER:
                    this.maxDmg = 67;
                    this.minDmg = 44;
                    this.maxHp = 500;
                    this.move = 3;
                    this.miningSpeed = 2;
                    this.capacity = 4;
                    this.critChance = 15;
                    switch (this.Owner)
                    {
                        case PlayerColor.RED:
                            this.textureIndexY = 3;
                            break;
                        case PlayerColor.BLUE:
                            this.textureIndexY = 6;
                            break;
                        case PlayerColor.GREEN:
                            this.textureIndexY = 9;
                            break;
                        case PlayerColor.YELLOW:
                            this.textureIndexY = 12;
                            break;
                        default:
                            break;
                    }
                    this.textureIndexX = 1;
                    break;
            }

            // Full health, full moves and IDLE every time, so changing DwarfType mid-game also
            // heals and refreshes moves.
            this.hp = this.maxHp;
            this.movesRemaining = this.move;
            this.animationType = AnimationType.IDLE;
        }

        /// <summary>
        /// Private method to load verticies and vertex dec to be used in drawing.
        /// </summary>
        /// <param name="device"></param>
        private void LoadVerticies(GraphicsDevice device)
        {
            // The quad lies in the X-Z plane at Y 0, with corners 50 units out in X and 40 in Z
            // around origin, as triangles (0,1,2) and (3,4,5). Column c spans U from (c−1)/20 to
            // c/20 and row r spans V from (r−1)/12 to r/12, so column 6 of row 4 covers U
            // 0.25–0.30 and V 0.25–0.333.
            this.vertices = new VertexPositionTexture[6];
            // Facing RIGHT gives the −X edge U = c/20, which mirrors the cell; any other facing
            // maps that edge to (c−1)/20.
            if (this.facing == Facing.RIGHT)
            {
                vertices[0].Position = new Vector3(-1f * WIDTH / 2, 0f, -1f * LENGTH /2);
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                vertices[1].Position = new Vector3(WIDTH/2, 0f, LENGTH/2);
                vertices[1].TextureCoordinate.X = (textureIndexX - 1f) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position = new Vector3(-1f * WIDTH / 2, 0f, LENGTH / 2);
                vertices[2].TextureCoordinate.X = textureIndexX/NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position = new Vector3(WIDTH / 2, 0f, LENGTH/2);
                vertices[3].TextureCoordinate.X = (textureIndexX - 1f) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position = new Vector3(-1f * WIDTH / 2, 0f, -1f * LENGTH/2);
                vertices[4].TextureCoordinate.X = textureIndexX/NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1f) / NUM_TEXTURES_Y;

                vertices[5].Position = new Vector3(WIDTH/2, 0f, -1f * LENGTH / 2);
                vertices[5].TextureCoordinate.X = (textureIndexX - 1f) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1f) / NUM_TEXTURES_Y;
            }
            else
            {
                vertices[0].Position = new Vector3(-1f * WIDTH / 2, 0f, -1f * LENGTH / 2);
                vertices[0].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                vertices[1].Position = new Vector3(WIDTH / 2, 0f, LENGTH / 2);
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position = new Vector3(-1f * WIDTH / 2, 0f, LENGTH / 2);
                vertices[2].TextureCoordinate.X = (textureIndexX - 1f) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position = new Vector3(WIDTH / 2, 0f, LENGTH / 2);
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position = new Vector3(-1f * WIDTH / 2, 0f, -1f * LENGTH / 2);
                vertices[4].TextureCoordinate.X = (textureIndexX - 1f) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1f) / NUM_TEXTURES_Y;

                vertices[5].Position = new Vector3(WIDTH / 2, 0f, -1f * LENGTH / 2);
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1f) / NUM_TEXTURES_Y;
            }
        }

        /// <summary>
        /// Private method to animate the dwarves while in combat.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="gt"></param>
        /// <param name="curHexCenterXPos"></param>
        private void GetNextCombatFrame(GraphicsDevice device, GameTime gt, float curHexCenterXPos)
        {
            // An attack runs stance 11, the advance on 5–10, the wind-up on 12, the strike on 13
            // and 14, then the retreat, ending back on 11 with isAttacking cleared.
            if (this.isAttacking)
            {
                switch ((int)this.textureIndexX)
                {
                    // Stance starts the advance after a 200 ms hold.
                    case 11:
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 200d;
                        LoadVerticies(device);
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        // Advance steps of 12 with zero delay, one per Update, until within 10 of
                        // the hex center, recording each in backMovement. From X 370 with center
                        // 400 the dwarf moves to 382, then 394, which is in range and switches to
                        // column 12.
                        if (this.textureIndexX < 11)
                        {
                            this.textureIndexX += 1;
                        }
                        if (this.textureIndexX == 11)
                        {
                            this.textureIndexX = 5;
                        }
                        LoadVerticies(device);
                        if (this.origin.X < curHexCenterXPos - 10)
                        {
                            this.nextFrameDelay = 0.0d;
                            this.origin.X += NUM_TEXTURES_Y;
                            this.backMovement += 12;
                        }
                        else if (this.origin.X > curHexCenterXPos + 10)
                        {
                            this.nextFrameDelay = 0.0d;
                            this.origin.X -= NUM_TEXTURES_Y;
                            this.backMovement -= 12;
                        }
                        else
                        {
                            // Column 12, the value of NUM_TEXTURES_Y, is the wind-up held for 250
                            // ms.
                            this.textureIndexX = NUM_TEXTURES_Y;
                            this.nextFrameDelay = 250.0d;
                            LoadVerticies(device);
                        }
                        break;
                    case 12:
                        switch (this.dwarfType)
                        {
                            case DwarfType.FIGHTER:
                                Utilities.Sound.Combat.Attack.Fighter.Play();
                                break;
                            case DwarfType.MINER:
                                Utilities.Sound.Combat.Attack.Miner.Play();
                                break;
                            case DwarfType.SCOUT:
                                Utilities.Sound.Combat.Attack.Scout.Play();
                                break;
                            default:
                                break;
                        }
                        // isStriking goes up as the strike sound plays.
                        this.isStriking = true;
                        this.textureIndexX = 13;
                        this.nextFrameDelay = 150.0d;
                        LoadVerticies(device);
                        break;
                    case 13:
                        this.textureIndexX = 14;
                        this.nextFrameDelay = 300.0d;
                        LoadVerticies(device);
                        break;
                    case 14:
                        // The retreat undoes the advance one 12-unit step per call, so from 394
                        // with backMovement 24 the dwarf returns to 382 and then 370; at zero it
                        // goes back to stance and the attack ends.
                        if (this.backMovement > 0)
                        {
                            this.origin.X -= NUM_TEXTURES_Y;
                            this.backMovement -= 12;
                            this.nextFrameDelay = 0.0d;
                        }
                        else if (this.backMovement < 0)
                        {
                            this.origin.X += NUM_TEXTURES_Y;
                            this.backMovement += 12;
                            this.nextFrameDelay = 0.0d;
                        }
                        else
                        {
                            this.textureIndexX = 11;
                            this.nextFrameDelay = 0.0d;
                            LoadVerticies(device);
                            this.isAttacking = false;
                        }
                        break;
                    default:
                        // Any other column snaps to stance with zero delay so the next call starts
                        // the attack from 11.
                        this.textureIndexX = 11;
                        this.nextFrameDelay = 0.0d;
                        LoadVerticies(device);
                        break;
                }
            }else if (this.isGettingHit)
            {
                // A hit plays the hurt sound and holds column 15 for 400 ms; at 15 the dwarf
                // either dies (column 16, KOED) or returns to stance at once, and isGettingHit
                // clears either way. Other columns snap to 11 first.
                switch ((int)this.textureIndexX)
                {
                    case 11:
                        switch (this.dwarfType)
                        {
                            case DwarfType.FIGHTER:
                                Utilities.Sound.Combat.Hurt.Fighter.Play();
                                break;
                            case DwarfType.MINER:
                                Utilities.Sound.Combat.Hurt.Miner.Play();
                                break;
                            case DwarfType.SCOUT:
                                Utilities.Sound.Combat.Hurt.Scout.Play();
                                break;
                            default:
                                break;
                        }
                        this.textureIndexX = 15;
                        this.nextFrameDelay = 400.0d;
                        LoadVerticies(device);
                        break;
                    case 15:
                        // hp is read only here, after the hurt frame, so damage applied before
                        // this point decides whether the death frame shows.
                        if (this.hp <= 0)
                        {
                            switch (dwarfType)
                            {
                                case DwarfType.FIGHTER:
                                    Utilities.Sound.Combat.Death.Fighter.Play();
                                    break;
                                case DwarfType.MINER:
                                    Utilities.Sound.Combat.Death.Miner.Play();
                                    break;
                                case DwarfType.SCOUT:
                                    Utilities.Sound.Combat.Death.Scout.Play();
                                    break;
                                default:
                                    break;
                            }
                            this.textureIndexX = 16;
                            this.nextFrameDelay = 200.0d;
                            this.PreviousAnimationType = this.animationType;
                            this.animationType = AnimationType.KOED;
                        }
                        else
                        {
                            this.nextFrameDelay = 0.0d;
                            this.textureIndexX = 11;
                        }
                        LoadVerticies(device);
                        this.isGettingHit = false;
                        break;
                    default:
                        this.textureIndexX = 11;
                        this.nextFrameDelay = 0.0d;
                        LoadVerticies(device);
                        break;
                }
            }
            else
            {
                // Neither flag set: hold the stance, rebuilding the quad only on a change.
                if (this.textureIndexX != 11)
                {
                    this.textureIndexX = 11;
                    this.nextFrameDelay = 0.0d;
                    LoadVerticies(device);
                }
            }
        }

        /// <summary>
        /// Private method to set portrait information based on dwarf's DwarfType.
        /// </summary>
        private void GetPortLocByStats()
        {
            // An unknown type or owner keeps the previous value, 0 for a new dwarf.
            switch (this.dwarfType)
            {
                case DwarfType.MINER:
                    this.portLocY = 1;
                    break;
                case DwarfType.SCOUT:
                    this.portLocY = 2;
                    break;
                case DwarfType.FIGHTER:
                    this.portLocY = 3;
                    break;
            }
            switch (this.owner)
            {
                case PlayerColor.RED:
                    this.portLocX = 1;
                    break;
                case PlayerColor.BLUE:
                    this.portLocX = 2;
                    break;
                case PlayerColor.GREEN:
                    this.portLocX = 3;
                    break;
                case PlayerColor.YELLOW:
                    this.portLocX = 4;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Private method to set the dwarf abject towards its automove destination.
        /// </summary>
        /// <returns></returns>
        private bool AdvanceToAutomoveDestination()
        {
            // Moves 5 units per call. Horizontal directions and NONE snap Y and Z to the
            // destination and step X, and reaching or passing the target clamps X and clears
            // isAutomoving: from X 400 to 412 the steps are 405, 410, then 415 clamped to 412.
            // Starting exactly on the target, the else branch clamps and arrives in one call.
            float newXPos = this.origin.X;
            float destXPos = this.automoveDestination.X;
            float newZPos = this.origin.Z;
            float destZPos = this.automoveDestination.Z;
            switch (this.automoveDirection)
            {
                case Openings.NONE:
                case Openings.LEFT:
                case Openings.RIGHT:
                    if (newXPos < destXPos)
                    {
                        newXPos += 5.0f;
                        this.SetFacing((int)Facing.RIGHT);
                        if (newXPos >= destXPos)
                        {
                            newXPos = destXPos;
                            this.isAutomoving = false;
                        }
                    }
                    else
                    {
                        newXPos -= 5.0f;
                        this.SetFacing((int)Facing.LEFT);
                        if (newXPos <= destXPos)
                        {
                            newXPos = destXPos;
                            this.isAutomoving = false;
                        }
                    }
                    this.origin = new Vector3(newXPos, automoveDestination.Y, automoveDestination.Z);
                    break;
                // Stair directions first follow the flight, moving 5 in X and about 8.57 in Z per
                // call until Z reaches the target, then clamp Z, leave the stairs and use 0.5 for
                // Y. Until then the destination's own Y is used, and the call returns false even
                // on the landing step.
                case Openings.UPPERRIGHT:
                    if (newZPos < destZPos)
                    {
                        this.SetFacing((int)Facing.LEFT);
                        newXPos -= 5.0f;
                        newZPos += 5.0f * RISE_COEFF;
                        if (newZPos > destZPos)
                        {
                            newZPos = destZPos;
                            this.MoveOffOfStairs();
                            this.automoveDestination.Y = 0.5f;
                        }

                        this.origin = new Vector3(newXPos, this.automoveDestination.Y, newZPos);
                        return false;
                    }
                    else
                    {
                        // The horizontal leg works exactly as in the plain case.
                        if (newXPos < destXPos)
                        {
                            newXPos += 5.0f;
                            this.SetFacing((int)Facing.RIGHT);
                            if (newXPos >= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        else
                        {
                            newXPos -= 5.0f;
                            this.SetFacing((int)Facing.LEFT);
                            if (newXPos <= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        this.origin = new Vector3(newXPos, automoveDestination.Y, automoveDestination.Z);
                    }
                    break;
                case Openings.UPPERLEFT:
                    if (newZPos < destZPos)
                    {
                        this.SetFacing((int)Facing.RIGHT);
                        newXPos += 5.0f;
                        newZPos += 5.0f * RISE_COEFF;
                        if (newZPos > destZPos)
                        {
                            newZPos = destZPos;
                            this.MoveOffOfStairs();
                            this.automoveDestination.Y = 0.5f;
                        }

                        this.origin = new Vector3(newXPos, this.automoveDestination.Y, newZPos);
                        return false;
                    }
                    else
                    {
                        if (newXPos < destXPos)
                        {
                            newXPos += 5.0f;
                            this.SetFacing((int)Facing.RIGHT);
                            if (newXPos >= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        else
                        {
                            newXPos -= 5.0f;
                            this.SetFacing((int)Facing.LEFT);
                            if (newXPos <= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        this.origin = new Vector3(newXPos, automoveDestination.Y, automoveDestination.Z);
                    }
                    break;
                // The lower directions run the flight with Z falling instead of rising.
                case Openings.LOWERRIGHT:
                    if (newZPos > destZPos)
                    {
                        this.SetFacing((int)Facing.LEFT);
                        newXPos -= 5.0f;
                        newZPos -= 5.0f * RISE_COEFF;
                        if (newZPos < destZPos)
                        {
                            newZPos = destZPos;
                            this.MoveOffOfStairs();
                            this.automoveDestination.Y = 0.5f;
                        }

                        this.origin = new Vector3(newXPos, this.automoveDestination.Y, newZPos);
                        return false;
                    }
                    else
                    {
                        if (newXPos < destXPos)
                        {
                            newXPos += 5.0f;
                            this.SetFacing((int)Facing.RIGHT);
                            if (newXPos >= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        else
                        {
                            newXPos -= 5.0f;
                            this.SetFacing((int)Facing.LEFT);
                            if (newXPos <= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        this.origin = new Vector3(newXPos, automoveDestination.Y, automoveDestination.Z);
                    }
                    break;
                case Openings.LOWERLEFT:
                    if (newZPos > destZPos)
                    {
                        this.SetFacing((int)Facing.RIGHT);
                        newXPos += 5.0f;
                        newZPos -= 5.0f * RISE_COEFF;
                        if (newZPos < destZPos)
                        {
                            newZPos = destZPos;
                            this.MoveOffOfStairs();
                            this.automoveDestination.Y = 0.5f;
                        }

                        this.origin = new Vector3(newXPos, this.automoveDestination.Y, newZPos);
                        return false;
                    }
                    else
                    {
                        if (newXPos < destXPos)
                        {
                            newXPos += 5.0f;
                            this.SetFacing((int)Facing.RIGHT);
                            if (newXPos >= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        else
                        {
                            newXPos -= 5.0f;
                            this.SetFacing((int)Facing.LEFT);
                            if (newXPos <= destXPos)
                            {
                                newXPos = destXPos;
                                this.isAutomoving = false;
                            }
                        }
                        this.origin = new Vector3(newXPos, automoveDestination.Y, automoveDestination.Z);
                    }
                    break;
            }

            // Only the arriving call returns true, after ending the move through SetUpForEndedMove
            // and clearing destination and direction; Update ignores this result and relies on
            // isAutomoving.
            if (this.isAutomoving)
            {
                return false;
            }
            else
            {
                this.SetUpForEndedMove();
                this.automoveDirection = Openings.NONE;
                this.automoveDestination = Vector3.Zero;
                return true;
            }
        }

        #endregion

        #region Accessors and Mutators

        public string Name
        {
            get { return this.name; }
        }

        public PlayerColor Owner
        {
            get { return this.owner; }
        }

        public DwarfType DwarfType
        {
            get { return this.dwarfType; }
            // Re-derives stats and portrait, which also refills hp and moves; the quad is not
            // rebuilt, so the new sheet row shows at the next frame change.
            set
            {
                this.dwarfType = value;
                this.InitializeDwarfStats();
                this.GetPortLocByStats();
            }
        }

        public Vector3 Origin
        {
            get { return this.origin; }
            // Vertices are offsets from origin, so a new origin needs no quad rebuild.
            set
            {
                this.origin = value;
            }
        }

        public int MapIndex
        {
            get { return this.mapIndex; }
            // Setting this directly skips the move cost and previousIndex update that MoveDwarf
            // and MoveStairs perform.
            set
            {
                this.mapIndex = value;
            }
        }

        public int PreviousIndex
        {
            get { return this.previousIndex; }
            set
            {
                this.previousIndex = value;
            }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                this.isSelected = value;
            }
        }

        /// <summary>
        /// Returns the list itself, so items added through it bypass AddTreasure's capacity check.
        /// </summary>
        public List<TreasureType> Treasures
        {
            get { return this.treasures; }
        }

        public int PortLocX
        {
            get { return this.portLocX; }
            set
            {
                this.portLocX = value;
            }
        }

        public int PortLocY
        {
            get { return this.portLocY; }
            set
            {
                this.portLocY = value;
            }
        }

        public int Score
        {
            get { return this.score; }
            set
            {
                this.score = value;
            }
        }

        public int MaxDmg
        {
            get { return this.maxDmg; }
        }

        public int MinDmg
        {
            get { return this.minDmg; }
        }

        public int CritChance
        {
            get { return this.critChance; }
        }

        public int Hp
        {
            get { return this.hp; }
            // hp at zero or below sends the next Update down the knocked-out path.
            set
            {
                this.hp = value;
            }
        }

        public int MaxHp
        {
            get { return this.maxHp; }
            // Changing MaxHp leaves hp as it is.
            set
            {
                this.maxHp = value;
            }
        }

        public int Move
        {
            get { return this.move; }
            set
            {
                this.move = value;
            }
        }

        public int MovesRemaining
        {
            get { return this.movesRemaining; }
            set
            {
                this.movesRemaining = value;
            }
        }

        public int MiningSpeed
        {
            get { return this.miningSpeed; }
            set
            {
                this.miningSpeed = value;
            }
        }

        public int Capacity
        {
            get { return this.capacity; }
            set
            {
                this.capacity = value;
            }
        }

        public int HexPostition
        {
            get { return this.hexPosition; }
            set
            {
                this.hexPosition = value;
            }
        }

        public int Index
        {
            get { return this.index; }
        }

        public int RelicIndex
        {
            get { return this.relicIndex; }
            set
            {
                this.relicIndex = value;
            }
        }

        public bool IsOnStairs
        {
            get { return this.isOnStairs; }
            set
            {
                this.isOnStairs = value;
            }
        }

        public float Velocity
        {
            get { return this.velocity; }
            set
            {
                this.velocity = value;
            }
        }

        public bool IsInCombat
        {
            get { return this.isInCombat; }
            set
            {
                this.isInCombat = value;
            }
        }

        /// <summary>
        /// Setting true makes the next Update restart the frame timer and recompute the delay.
        /// </summary>
        public bool UpdateFrameDelay
        {
            get { return this.updateFrameDelay; }
            set
            {
                this.updateFrameDelay = value;
            }
        }

        public bool IsAttacking
        {
            get { return this.isAttacking; }
            set
            {
                this.isAttacking = value;
            }
        }

        public bool IsGettingHit
        {
            get { return this.isGettingHit; }
            // Every assignment also sets a 400 ms delay, so the current frame is held 400 ms from
            // previousFrameGT before GetNextCombatFrame runs again.
            set
            {
                this.isGettingHit = value;
                this.nextFrameDelay = 400.0d;
            }
        }

        public double NextFrameDelay
        {
            get
            {
                return this.nextFrameDelay;
            }
            set
            {
                this.nextFrameDelay = value;
            }
        }

        public Depth Depth
        {
            get
            {
                return this.depth;
            }
            // Only a real change reaches the dust generator, which exists only after Init.
            set
            {
                if (this.depth != value)
                {
                    this.depth = value;
                    this.dustGenerator.SetDustType(this.depth);
                }
            }
        }

        /// <summary>
        /// Ignoring IDLE keeps an idle spell from erasing the stair run that came before it.
        /// </summary>
        private AnimationType PreviousAnimationType
        {
            get { return this.previousAnimationType; }
            set
            {
                if(value == AnimationType.IDLE)
                {
                    return;
                }
                this.previousAnimationType = value;
            }
        }

        /// <summary>
        /// Wraps a public field, so both routes write the same value.
        /// </summary>
        public int HomeBaseMapIndex
        {
            get { return this.homeBaseMapIndex; }
            set
            {
                this.homeBaseMapIndex = value;
            }
        }

        /// <summary>
        /// Read by SetUpForEndedMove when a move ends.
        /// </summary>
        public bool IsOnMine
        {
            get { return this.isOnMine; }
            set
            {
                this.isOnMine = value;
            }
        }

        /// <summary>
        /// The only place isStriking is cleared.
        /// </summary>
        public bool IsStriking
        {
            get { return this.isStriking; }
            set
            {
                this.isStriking = value;
            }
        }

        public bool IsMovingToBattlePosition
        {
            get { return this.isMovingToBattlePosition; }
            set
            {
                this.isMovingToBattlePosition = value;
            }
        }

        /// <summary>
        /// Setting true along with a destination and direction makes each Update call
        /// AdvanceToAutomoveDestination until arrival.
        /// </summary>
        public bool IsAutomoving
        {
            get { return this.isAutomoving; }
            set
            {
                this.isAutomoving = value;
            }
        }

        public Vector3 AutomoveDestination
        {
            get { return this.automoveDestination; }
            set
            {
                this.automoveDestination = value;
            }
        }

        public Openings AutomoveDirection
        {
            get { return this.automoveDirection; }
            set
            {
                this.automoveDirection = value;
            }
        }

        /// <summary>
        /// Quad corners in world space: vertex 0 sits at (−50, 0, −40) and vertex 1 at (50, 0, 40)
        /// from origin, so the two bound the sprite on X and Z; both need the array built by Init.
        /// </summary>
        public Vector3 MousePositionUL
        {
            get { return this.vertices[0].Position + this.origin; }
        }

        public Vector3 MousePositionLR
        {
            get { return this.vertices[1].Position + this.origin; }
        }

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        public int Sleep
        {
            get { return this.sleep; }
            set { this.sleep = value; }
        }

        #endregion

    }
}
