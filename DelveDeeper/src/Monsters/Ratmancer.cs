/*
 * Drives one Ratmancer monster: its stats and loot by variant and threat tier, its sprite
 * animation on and off the battle screen, its turn movement toward dwarves and its drawing as a
 * lit, textured flat quad. Update is the per-tick entry point. Outside combat it steps automove,
 * idle or walking frames on timers; inside combat it hands each timed tick to GetNextCombatFrame,
 * a state machine that walks forward, swings, steps back and reacts to hits. Every path ends in
 * LoadVertices, which turns textureIndexX and textureIndexY into texture coordinates, so the quad
 * must be rebuilt after any frame or facing change. The shared changed flag marks that need
 * outside combat, and UpdateActiveMonster separately handles map movement while the monster is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DelveDeeper.Graphics;
using DelveDeeper.GamePhases;
using DelveDeeper.Combat;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Sprite sheet rows used here: 1 is the idle and standby pose, 2 walking, 3 and 4 the two
    /// halves of the swing, 5 being hit.
    /// </summary>
    public class Ratmancer : Monster
    {
        /// <summary>
        /// Column and row counts of the sprite sheet; LoadVertices divides 1-based frame indices by
        /// these to get texture coordinates.
        /// </summary>
        private const float NUM_TEXTURES_X = 7F;
        private const float NUM_TEXTURES_Y = 5F;
        /// <summary>
        /// Milliseconds between idle frames and between walking frames outside combat.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 100;

        // Animation Type
        private enum AnimationType { DONTUSE, IDLE, MOVING, ATTACKING, GETTING_HIT, MOVING_FORWARD_TO_ATTACK, MAKING_SWING, MOVING_BACKWARD_FROM_ATTACK };
                // Ratmancer
        private enum RatmancerType { DONTUSE, GRAY, GREEN };

        /// <summary>
        /// Set only by SetStatsByRatmancerType; it stays DONTUSE (0) when the incoming type is
        /// neither 1 nor 2, and then GenerateRandomTreasure adds nothing.
        /// </summary>
        private RatmancerType ratmancerType;
        /// <summary>
        /// Values follow enum order, so the ints passed to UpdateAnimationType map 1 IDLE, 2
        /// MOVING, 3 ATTACKING, 4 GETTING_HIT, 5 MOVING_FORWARD_TO_ATTACK, 6 MAKING_SWING, 7
        /// MOVING_BACKWARD_FROM_ATTACK.
        /// </summary>
        private AnimationType animationType;

        /// <summary>
        /// Six vertices forming two triangles of one flat quad; LoadVertices replaces the whole
        /// array on every call.
        /// </summary>
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Positions into the cycle arrays below; each wraps to 0 once it reaches its array's
        /// length.
        /// </summary>
        private int idleCycleIterator;
        private int moveCycleIterator;
        private int attackCycleIterator;
        /// <summary>
        /// Frame columns per animation. ATTACK_CYCLE has 13 entries: columns 1-7 shown on row 3,
        /// then columns 1-6 on row 4, with MAKING_SWING switching rows at position 7.
        /// </summary>
        private int[] IDLE_CYCLE = { 1, 2, 3, 4 };
        private int[] MOVE_CYCLE = { 1, 2, 3, 4, 5, 6 };
        private int[] ATTACK_CYCLE = { 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6 };

        /// <summary>
        /// Order matters: the queue must exist before treasure is enqueued, and
        /// SetStatsByRatmancerType must set ratmancerType before GenerateRandomTreasure reads it.
        /// incRatmancerType 1 is gray, 2 is green.
        /// </summary>
        public Ratmancer(int incMapIndex, int incRatmancerType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            mapIndex = incMapIndex;
            treasures = new Queue<TreasureType>();
            SetStatsByRatmancerType(incRatmancerType, incIdleOffset, monsterSaturation);

            GenerateRandomTreasure(randomClass);
            // Starts fully opaque; Update lowers this once the monster is dying.
            alpha = 1;
        }
        //-------------------------------------------------------------------------
        // Load
        //-------------------------------------------------------------------------
        public override void Load(GraphicsDevice device)
        {
            // Builds the first quad from the frame and facing set in the constructor.
            LoadVertices(device);
        } // Load Public Void
        //-------------------------------------------------------------------------
        // Update
        //-------------------------------------------------------------------------
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            // In combat two timers run side by side: the fade timer on previousAlphaGT and the
            // frame timer on previousGT plus nextFrameDelay.
            if (isInCombat)
            {
                // Fades by 0.05 every 100 ms; from 1 that is about twenty steps, roughly two
                // seconds.
                if (isDying && gameTime >= previousAlphaGT + 100)
                {
                    if (alpha >= 0)
                    {
                        alpha = alpha - 0.05f;
                    }
                    previousAlphaGT = gameTime;
                }
                // Once dying, the frame timer still resets but no new combat frame is produced, so
                // the last frame stays on screen while it fades.
                if (gameTime >= previousGT + nextFrameDelay)
                {
                    if (!isDying)
                    {
                        // The hex center X is where the forward walk before a swing stops.
                        GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);
                    }
                    previousGT = gameTime;
                }
            } // if in combat
            else
            {
                // Automove takes priority and returns early, so the idle and moving branches do
                // not run on that tick.
                if (isAutomoving)
                {
                    AdvanceToAutomoveDestination();
                    // Walking frames step every 50 ms here; the first check after automove starts
                    // uses whatever nextFrameDelay was last set.
                    if (gameTime >= previousGT + nextFrameDelay)
                    {

                        // The iterator advances before use, so from its starting 0 the first frame
                        // shown is column 2, and after a wrap it is column 1.
                        moveCycleIterator++;
                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                        {
                            moveCycleIterator = 0;
                        }
                        if (textureIndexY != 2)
                        {
                            textureIndexY = 2;
                        }
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        changed = true;
                        nextFrameDelay = 50;
                        previousGT = gameTime;
                    }
                    // Rebuilds only when a frame or facing change happened; LoadVertices clears
                    // changed.
                    if (changed)
                    {
                        LoadVertices(device);
                    }
                    return;
                }
                // Idle: row 1, columns 1-4, one frame every 200 ms.
                if (animationType == AnimationType.IDLE)
                {
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        idleCycleIterator++;
                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                        {
                            idleCycleIterator = 0;
                        }
                        if (textureIndexY != 1)
                        {
                            textureIndexY = 1;
                        }
                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    } // if game time
                } // if Idle
                else if (animationType == AnimationType.MOVING)
                {
                    // Moving: row 2, columns 1-6, one frame every 100 ms.
                    if (gameTime >= previousGT + ANIMATION_DELAY_MOVING)
                    {

                        moveCycleIterator++;
                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                        {
                            moveCycleIterator = 0;
                        }
                        if (textureIndexY != 2)
                        {
                            textureIndexY = 2;
                        }
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    } // if game time
                } // if Moving
                // Also picks up facing or animation changes made through UpdateFacing or
                // UpdateAnimationType between frame steps.
                if (changed)
                {
                    LoadVertices(device);
                }
            } // if not in combat
        } // Update Public Void
        //-------------------------------------------------------------------------
        // UpdateActiveMonsters
        //-------------------------------------------------------------------------
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            // The first call of a turn plans the whole move at once; later calls hand the walk to
            // MoveMonster.
            if (!hasMoved) // if not moved, figure out current path & draw from there
            {
                Pathfinder pf = new Pathfinder(mapIndex, PathType.TO_DWARF);
                // Pathfinding toward a dwarf. A false result leaves the monster on its current hex
                // for this turn.
                if (pf.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex))
                {
                    currentPath = pf.GetSuccessfulPath();


                    int dwarfHexIndex = -1;
                    // The monster leaves its start hex before the scan, and the hex's ownership is
                    // recomputed without it.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index); // remove monster from starting position
                    playableHexes[mapIndex].TestForNewMonsterOwnership();
                    // Scans path nodes 0 through movesRemaining and stops at the first hex holding
                    // dwarves; this indexing assumes the path has at least movesRemaining + 1
                    // nodes. Example: movesRemaining 2 checks nodes 0, 1 and 2.
                    for (int i = 0; i <= movesRemaining; i++)
                    {
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count != 0)
                        {
                            dwarfHexIndex = currentPath.nodes[i];
                            break;
                        }
                    }
                    // With no dwarf in reach, the monster jumps straight to the last reachable
                    // node and its turn ends. When a dwarf was found it stays active with
                    // currentPath kept, and the next calls walk it through MoveMonster.
                    if (dwarfHexIndex == -1)
                    {
                        int moveIndex = currentPath.nodes[movesRemaining];
                        AddMonsterToHex(playableHexes[moveIndex], moveIndex, index, monsters, dd.randomClass); // add monster to turn destination
                        currentPath = null;
                        isActive = false;
                    }
                }
                else // no path to dwarf!!! Stay in place
                {
                    currentPath = null; // NO PATH TO DWARF AVAILABLE!!! Deny movement & skip
                    isActive = false;
                }
                // Set in both branches so the planning step runs only once per turn.
                hasMoved = true;
            } // if not moved
            else // continue with pathfind
            {
                // A true result from MoveMonster ends this monster's turn.
                if (MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData))
                {
                    currentPath = null;
                    isActive = false;
                }
            }
        } // Update Active Monsters
        //-------------------------------------------------------------------------
        // Draw
        //-------------------------------------------------------------------------
        public override void Draw(GraphicsDevice device, Texture2D ratmancerTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // Lighting comes from the first tile whose Index equals mapIndex.
            bool found = false;
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    // The sprite is drawn 80 units left of origin when facing left and 80 units
                    // right otherwise.
                    if (facing == Facing.LEFT)
                    {
                        tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, ratmancerTexture,
                                                new Vector3(origin.X - 80, origin.Y, origin.Z), tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    }
                    else
                    {
                        tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, ratmancerTexture,
                                                new Vector3(origin.X + 80, origin.Y, origin.Z), tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    }
                    found = true;
                    break;
                }
            }
            // When no tile matches, full light and a zero tile center are used.
            if (!found) // if didnt find it
            {
                if (facing == Facing.LEFT)
                {
                    tileEffectIncidentals.SetEffectParams(TileLightType.FULL, ratmancerTexture,
                                        new Vector3(origin.X - 80, origin.Y, origin.Z), Vector3.Zero, isVisable, alpha, Vector4.Zero);
                }
                else
                {
                    tileEffectIncidentals.SetEffectParams(TileLightType.FULL, ratmancerTexture,
                                        new Vector3(origin.X + 80, origin.Y, origin.Z), Vector3.Zero, isVisable, alpha, Vector4.Zero);
                } 
            }
            

            // Non-premultiplied blending lets alpha fade the sprite. The device goes back to
            // Opaque afterwards so later draws are not blended.
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                // Draws two triangles from the six vertices, so LoadVertices must have run before
                // the first Draw.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);
            }
            device.BlendState = BlendState.Opaque;
        } // Draw Public Void
        //-------------------------------------------------------------------------
        // UpdateAnimationType
        //-------------------------------------------------------------------------
        public override void UpdateAnimationType(int newAnimationType)
        {
            // Only a real change resets the frame, so repeated calls with the same type do not
            // restart the animation. Example: 2 selects MOVING and starts at column 1, row 2.
            if (animationType != (AnimationType)newAnimationType)
            {
                animationType = (AnimationType)newAnimationType;
                changed = true;
                switch (animationType)
                {
                    case AnimationType.IDLE:
                        textureIndexX = 1;
                        textureIndexY = 1;
                        break;
                    case AnimationType.MOVING:
                        textureIndexX = 1;
                        textureIndexY = 2;
                        break;
                    case AnimationType.ATTACKING:
                        textureIndexX = 1;
                        textureIndexY = 3;
                        break;
                    case AnimationType.GETTING_HIT:
                        textureIndexX = 1;
                        textureIndexY = 5;
                        break;
                    // The three swing-sequence types keep the current frame; GetNextCombatFrame
                    // sets theirs.
                    default:
                        break;
                } // Switch Animation Type
            } // If Needed
        } // UpdateAnimationType
        //-------------------------------------------------------------------------
        // GetAnimationType
        //-------------------------------------------------------------------------
        public override int GetAnimationType()
        {
            return (int)animationType;
        } // GetAnimationType
        //-------------------------------------------------------------------------
        // UpdateFacing New
        //-------------------------------------------------------------------------
        public override void UpdateFacing(int newFacing)
        {
            // Changing facing only marks changed; the quad is mirrored when the vertices are next
            // rebuilt.
            if (facing != (Facing)newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        } // UpdateFacing
        #region Inits
        //-------------------------------------------------------------------------
        // SetStatsByRatmancerType
        //-------------------------------------------------------------------------
        private void SetStatsByRatmancerType(int incRatmancerType, int incIdleOffset, int monsterSaturation)
        {
            // Only types 1 and 2 are handled. Any other value leaves every stat set here untouched
            // and the type DONTUSE.
            switch (incRatmancerType)
            {
                case 1: // Gray Ratmancer
                    ratmancerType = RatmancerType.GRAY;
                    // Gray moves 2 hexes per turn; green moves 3.
                    move = 2;
                    movesRemaining = 2;
                    textureIndexX = 1;
                    textureIndexY = 1;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;
                    // Saturation picks the stat tier: higher tiers raise hp, max damage and crit
                    // chance, while min damage stays 1. An unlisted value leaves hp and damage
                    // unchanged.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT: //0 - 19 Saturation
                            hp = 80;
                            maxHp = 80;
                            minDmg = 1;
                            maxDmg = 23;
                            critChance = 8;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM://20 - 39 Saturation
                            hp = 90;
                            maxHp = 90;
                            minDmg = 1;
                            maxDmg = 28;
                            critChance = 10;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY://40 - 59 Saturation
                            hp = 100;
                            maxHp = 100;
                            minDmg = 1;
                            maxDmg = 33;
                            critChance = 12;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE://60 - 79 Saturation
                            hp = 120;
                            maxHp = 120;
                            minDmg = 1;
                            maxDmg = 35;
                            critChance = 14;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE://80 - 100 Saturation
                            hp = 150;
                            maxHp = 150;
                            minDmg = 1;
                            maxDmg = 39;
                            critChance = 16;
                            break;
                        default:
                            break;
                    }
                    break;
                case 2: // Green Ratmancer
                    ratmancerType = RatmancerType.GREEN;
                    move = 3;
                    movesRemaining = 3;
                    textureIndexX = 1;
                    textureIndexY = 1;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;
                    // Same tiers as gray, each one stronger. Example: LIGHT gives green 100 hp and
                    // up to 30 damage, against gray's 80 and 23.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT: //0 - 19 Saturation
                            hp = 100;
                            maxHp = 100;
                            minDmg = 1;
                            maxDmg = 30;
                            critChance = 12;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM://20 - 39 Saturation
                            hp = 110;
                            maxHp = 110;
                            minDmg = 1;
                            maxDmg = 35;
                            critChance = 14;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY://40 - 59 Saturation
                            hp = 120;
                            maxHp = 120;
                            minDmg = 1;
                            maxDmg = 40;
                            critChance = 16;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE://60 - 79 Saturation
                            hp = 140;
                            maxHp = 140;
                            minDmg = 1;
                            maxDmg = 45;
                            critChance = 18;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE://80 - 100 Saturation
                            hp = 175;
                            maxHp = 175;
                            minDmg = 1;
                            maxDmg = 50;
                            critChance = 20;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        } // SSetStatsByRatmancerType
        //-------------------------------------------------------------------------
        // GenerateRandomTreasure
        //-------------------------------------------------------------------------
        private void GenerateRandomTreasure(Random randomClass)
        {
            int randomNum = 0;
            switch (ratmancerType)
            {
                case RatmancerType.GRAY:
                    // Random.Next(1, 4) returns 1, 2 or 3. Every roll is under 8, so gray always
                    // gets one GOLD, plus a GEM only on a 1, one chance in three.
                    randomNum = randomClass.Next(1, 4);
                    if (randomNum < 8)
                    {
                        treasures.Enqueue(TreasureType.GOLD);
                    }
                    if (randomNum < 2)
                    {
                        treasures.Enqueue(TreasureType.GEM);
                    }
                    break;
                case RatmancerType.GREEN:
                    // Green always gets two GOLD, since the unconditional enqueue and the under-4
                    // test (true for every roll) each add one, plus a GEM on a roll of 1.
                    randomNum = randomClass.Next(1, 4);
                    treasures.Enqueue(TreasureType.GOLD);
                    if (randomNum < 4)
                    {
                        treasures.Enqueue(TreasureType.GOLD);
                    }
                    if (randomNum < 2)
                    {
                        treasures.Enqueue(TreasureType.GEM);
                    }
                    break;
                default:
                    break;
            } // Switch Ratmancer Type
        } // GenerateRandomTreasure
        #endregion
        #region Vertices
        //-------------------------------------------------------------------------
        // LoadVertices
        //-------------------------------------------------------------------------
        private void LoadVertices(GraphicsDevice device)
        {
            // The quad lies flat in the XZ plane, centered on the local origin, with width along X
            // and length along Z. Vertices 0,1,2 and 3,4,5 form its two triangles.
            vertices = new VertexPositionTexture[6];
            // Facing RIGHT swaps the left and right u values, which mirrors the frame
            // horizontally; v values are the same in both branches.
            if (facing == Facing.RIGHT)
            {
                vertices[0].Position.X = -width * 0.5F;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5F;
                // Column x spans u from (x-1)/7 to x/7, and row y spans v from (y-1)/5 to y/5.
                // Example: column 3, row 2 covers u 2/7 to 3/7 (about 0.286 to 0.429) and v 0.2 to
                // 0.4.
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
                vertices[1].Position.X = width * 0.5F;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5F;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;
                vertices[2].Position.X = -width * 0.5F;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5F;
                vertices[2].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                vertices[3].Position.X = width * 0.5F;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5F;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;
                vertices[4].Position.X = -width * 0.5F;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5F;
                vertices[4].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
                vertices[5].Position.X = width * 0.5F;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5F;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            else
            {
                // Facing left maps the frame unmirrored: the -X edge gets the lower u.
                vertices[0].Position.X = -width * 0.5F;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5F;
                vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
                vertices[1].Position.X = width * 0.5F;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5F;
                vertices[1].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                vertices[2].Position.X = -width * 0.5F;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5F;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                vertices[3].Position.X = width * 0.5F;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5F;
                vertices[3].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;
                vertices[4].Position.X = -width * 0.5F;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5F;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
                vertices[5].Position.X = width * 0.5F;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5F;
                vertices[5].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            // Clearing changed tells Update that no rebuild is pending.
            changed = false;
        } // LoadVertices
        #endregion
        #region Combat methods
        //-------------------------------------------------------------------------
        // GetNextCombatFrame
        //-------------------------------------------------------------------------
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            // A pending hit takes over whatever state is running.
            if (isGettingHit && (animationType != AnimationType.GETTING_HIT))
            {
                animationType = AnimationType.GETTING_HIT;
            }
            // Each case sets the next frame and nextFrameDelay, the wait before the next call; a
            // delay of 0 means the next Update tick.
            switch (animationType)
            {
                // Walking in combat: row 2 at 50 ms. Here the iterator advances after use, unlike
                // in Update.
                case AnimationType.MOVING:
                    if (moveCycleIterator >= MOVE_CYCLE.Length)
                    {
                        moveCycleIterator = 0;
                    }
                    if (textureIndexY != 2)
                    {
                        textureIndexY = 2;
                    }
                    textureIndexX = MOVE_CYCLE[moveCycleIterator];
                    moveCycleIterator++;
                    nextFrameDelay = 50;
                    break;
                // Standby pose at row 1, column 1. Once it is shown nothing changes until
                // isGettingHit or UpdateAnimationType picks another state.
                case AnimationType.ATTACKING:
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    break;
                // The first call only switches to the walking row; later calls step toward the hex
                // center.
                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    if (textureIndexY != 2)
                    {
                        textureIndexY = 2;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        // Moves 8 units every 20 ms until within 50 units of the hex center,
                        // adding each step to backMovement so the return trip can undo it.
                        // Example: starting 200 left of center takes 19 steps (152 units), ending
                        // 48 short with backMovement +152.
                        if (origin.X < curHexCenterXPos - 50)
                        {
                            nextFrameDelay = 20;
                            origin.X += 8;
                                backMovement += 8;                            
                        }
                        else if (origin.X > curHexCenterXPos + 50)
                        {
                            nextFrameDelay = 20;
                            origin.X -= 8;
                                backMovement -= 8;                            
                        }
                        else
                        {
                            // Close enough: the swing starts on the next call, and this call still
                            // shows the next walking frame.
                            animationType = AnimationType.MAKING_SWING;
                        }
                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                        {
                            moveCycleIterator = 0;
                        }
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        moveCycleIterator++;
                    }
                    break;
                case AnimationType.MAKING_SWING:
                    // attackCycleIterator counts swing frames already shown: at 0 the swing starts
                    // on row 3, and at 7 it moves to row 4 for the second half.
                    if (attackCycleIterator == 0)
                    {
                        textureIndexY = 3;
                    }
                    if (attackCycleIterator == 7)
                    {
                        textureIndexY = 4;
                    }
                    // The attack sound plays on the fifth frame and isStriking is raised on the
                    // ninth.
                    if (attackCycleIterator == 4)
                    {
                        Utilities.Sound.Combat.Attack.Ratmancer.Play();
                    }
                    if (attackCycleIterator == 8)
                    {
                        isStriking = true;
                    }
                    // After all 13 frames, at 100 ms each so about 1.3 s, the swing ends on row 4,
                    // column 6, isAttacking drops and the walk back begins.
                    if (attackCycleIterator >= ATTACK_CYCLE.Length)
                    {
                        attackCycleIterator = 0;
                        textureIndexY = 4;
                        textureIndexX = 6;
                        isAttacking = false;
                        animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                    }
                    else
                    {
                        textureIndexX = ATTACK_CYCLE[attackCycleIterator];
                        attackCycleIterator++;
                        nextFrameDelay = 100;
                    }
                    break;
                // The first call switches to the walking row; later calls unwind backMovement
                // toward zero by 8 units every 20 ms.
                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    if (textureIndexY != 2)
                    {
                        textureIndexY = 2;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        bool finishedBackMovement = false;
                        // The sign of backMovement shows which way the forward walk went. Example:
                        // +152 takes 19 steps back to 0.
                        if (backMovement > 0)
                        {
                            origin.X -= 8;
                            backMovement -= 8;
                            nextFrameDelay = 20;
                            if (backMovement <= 0)
                            {
                                finishedBackMovement = true;
                            }                            
                        }
                        else if (backMovement < 0)
                        {
                            origin.X += 8;
                            backMovement += 8;
                            nextFrameDelay = 20;
                            if (backMovement >= 0)
                            {
                                finishedBackMovement = true;
                            }                            
                        }
                        else
                        {
                            finishedBackMovement = true;
                        }
                        // Back in place: show row 3, column 1 and return to ATTACKING, whose next
                        // call switches to the row 1 standby pose.
                        if (finishedBackMovement)
                        {
                            textureIndexY = 3;
                            textureIndexX = 1;
                            nextFrameDelay = 0;
                            animationType = AnimationType.ATTACKING;
                        }
                        else
                        {
                            if (moveCycleIterator >= MOVE_CYCLE.Length)
                            {
                                moveCycleIterator = 0;
                            }
                            textureIndexX = MOVE_CYCLE[moveCycleIterator];
                            moveCycleIterator++;
                        }
                    }
                    break;
                // Hit reaction: the first call plays the hurt sound and holds row 5, column 2 for
                // 500 ms; the second call decides between dying and resuming.
                case AnimationType.GETTING_HIT:
                    if (textureIndexY != 5)
                    {
                        Utilities.Sound.Combat.Hurt.Ratmancer.Play();
                        textureIndexY = 5;
                        if (textureIndexX != 2)
                        {
                            textureIndexX = 2;
                        }
                        nextFrameDelay = 500;
                    }
                    else
                    {
                        // Columns 1 and 2 both resolve the hit. Column 1 is what
                        // UpdateAnimationType sets when it selects GETTING_HIT, already on row 5,
                        // which skips the first-call branch.
                        switch ((int)textureIndexX)
                        {
                            case 1:
                            case 2:
                                // At hp 0 or below: mark dying so Update stops producing frames
                                // and starts the fade, lower the sprite to y 0.3, and show column
                                // 3 for 600 ms.
                                if (hp <= 0)
                                {
                                    isDying = true;
                                    Utilities.Sound.Combat.Death.Ratmancer.Play();
                                    origin.Y = 0.3f;
                                    textureIndexX = 3;
                                    nextFrameDelay = 300 * 2;
                                }
                                else
                                {
                                    // Survived: go back to the standby sequence through ATTACKING.
                                    textureIndexY = 3;
                                    textureIndexX = 1;
                                    animationType = AnimationType.ATTACKING;
                                    nextFrameDelay = 0;
                                }
                                // Cleared in both outcomes so the hit does not take over the next
                                // call again.
                                isGettingHit = false;
                                break;
                        }
                    }
                    break;
                // Reached for IDLE and DONTUSE: snaps to row 3, column 1 with no delay.
                default:
                    textureIndexX = 1;
                    textureIndexY = 3;
                    nextFrameDelay = 0;
                    break;
            }
            // Rebuilt on every combat frame, whatever the changed flag says.
            LoadVertices(device);
        } // GetNextCombatFrame
        #endregion
    }
}
