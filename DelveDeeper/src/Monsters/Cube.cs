/*
 * A cube-shaped monster with two variants, chosen by an integer type, whose constructor sets stats
 * from that type and a saturation level and then rolls a treasure queue. It is drawn as one flat
 * textured quad cut from an eight-column sprite strip. textureIndexX picks the column and facing
 * picks whether the strip is mirrored. Update is called with the game time and picks one of three
 * paths: the combat state machine in GetNextCombatFrame, automove stepping, or idle/moving frame
 * cycling. Every path rebuilds the quad through LoadVertices when a frame or facing changes.
 * UpdateActiveMonster runs a turn in two phases: the first call pathfinds toward a dwarf, and
 * later calls drive MoveMonster until the move ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Monsters
{
    public class Cube : Monster
    {
        #region Enumerations
        /// <summary>
        /// Values travel as plain ints through UpdateAnimationType and GetAnimationType. Values 5
        /// to 7 are sub-steps of one combat swing, and GetNextCombatFrame advances through them
        /// itself.
        /// </summary>
        enum AnimationType
        {
            DONTUSE = 0,
            IDLE = 1,
            MOVING = 2,
            ATTACKING = 3,
            GETTING_HIT = 4,
            MOVING_FORWARD_TO_ATTACK = 5,
            MAKING_SWING = 6,
            MOVING_BACKWARD_FROM_ATTACK = 7
        }

        /// <summary>
        /// Zero is the field's default, so a constructor type other than 1 or 2 leaves the cube as
        /// DONTUSE, with no stats set and no treasure rolled.
        /// </summary>
        enum CubeType
        {
            DONTUSE = 0,
            ROYAL_JELLY = 1,
            GELATINOUS_CUBE = 2
        }
        #endregion

        #region Constants
        /// <summary>
        /// The sprite sheet is 8 columns by 1 row, and textureIndexX is a 1-based column. Column n
        /// spans u from (n-1)/8 to n/8; frame 6, for example, covers 0.625 to 0.75.
        /// </summary>
        private const float NUM_TEXTURES_X = 8.0f;
        private const float NUM_TEXTURES_Y = 1.0f;

        /// <summary>
        /// These delays are in the same units as the gameTime passed to Update, and they are used
        /// only outside combat and automove.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200.0f;
        private const float ANIMATION_DELAY_MOVING = 100.0f;
        #endregion

        #region Fields

        private CubeType cubeType;
        private AnimationType animationType;
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Each entry is a 1-based sprite column, so IDLE_CYCLE repeats frames 1, 2, 1, 3.
        /// ATTACK_CYCLE[0] is the swing frame used during the lunge.
        /// </summary>
        private int[] IDLE_CYCLE = new int[] { 1, 2, 1, 3 };
        private int[] MOVE_CYCLE = new int[] { 1, 2, 4, 2, 1, 3, 5, 3 };
        private int[] ATTACK_CYCLE = new int[] { 6 };
        private int[] ATTACK_RETURN = new int[] { 3, 2, 1 };

        private int idleCycleIterator;
        /// <summary>
        /// moveCycleIterator is shared by automove, free movement, combat movement and the retreat
        /// after a swing, so each of these continues from wherever the last one stopped.
        /// </summary>
        private int moveCycleIterator;

        #endregion

        #region Constructors
        public Cube(int incMapIndex, int incCubeType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            mapIndex = incMapIndex;

            treasures = new Queue<TreasureType>();
            // This must run before GenerateRandomTreasure, because the treasure roll switches on
            // the cubeType set here.
            SetStatsByCubeType(incCubeType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            alpha = 1.0f;
        }
        #endregion

        /// <summary>
        /// Draw reads vertices, which only LoadVertices builds, so Load has to run before the first
        /// Draw.
        /// </summary>
        public override void Load(GraphicsDevice device)
        {
            LoadVertices(device);
        }

        public override void Update(GraphicsDevice device, 
            double gameTime, List<PlayHex> playableHexes)
        {
            if (isInCombat)
            {
                // While dying, alpha drops 0.05 every 100 units of game time, so starting from 1.0
                // the cube fades out after about twenty steps, roughly 2000 units.
                if (isDying && gameTime >= previousAlphaGT + 100)
                {
                    if (alpha >= 0.0f)
                        alpha = alpha - 0.05f;

                    previousAlphaGT = gameTime;
                }

                // nextFrameDelay is set by the last combat frame. A value of 0 lets the very next
                // Update advance again, which is how setup frames chain straight into their
                // follow-up.
                if (gameTime >= previousGT + nextFrameDelay)
                {
                    // don't update animation if dying
                    if (!isDying)
                        GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);

                    // previousGT still advances while dying, even though no frame is played.
                    previousGT = gameTime;
                }
            }
            else if (isAutomoving)
            {
                // Position advances on every call; only the sprite frame is held back by the
                // 50-unit delay set below.
                AdvanceToAutomoveDestination();

                if (gameTime >= previousGT + nextFrameDelay)
                {                   
                    // The iterator is incremented before indexing. From 7 in the 8-entry
                    // MOVE_CYCLE it becomes 8, wraps to 0, and frame 1 is shown.
                    ++moveCycleIterator;

                    if (moveCycleIterator >= MOVE_CYCLE.Length)
                        moveCycleIterator = 0;

                    textureIndexX = MOVE_CYCLE[moveCycleIterator];
                    changed = true;
                    nextFrameDelay = 50;
                    previousGT = gameTime;
                }

                // changed can also be set by UpdateFacing or UpdateAnimationType, so the quad is
                // rebuilt here even when no frame advanced this call.
                if (changed)
                    LoadVertices(device);
            }
            else
            {
                // Idle and moving use the fixed delay constants rather than nextFrameDelay. Other
                // animation types in this branch do not advance any frame.
                if (animationType == AnimationType.IDLE)
                {
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        ++idleCycleIterator;

                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                            idleCycleIterator = 0;

                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    }
                }
                else if (animationType == AnimationType.MOVING)
                {
                    if (gameTime >= previousGT + ANIMATION_DELAY_MOVING)
                    {
                        ++moveCycleIterator;

                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                            moveCycleIterator = 0;

                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    }
                }

                if(changed)
                    LoadVertices(device);
            }
        }

        public override void UpdateActiveMonster(List<PlayHex> playableHexes,
            int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, 
            Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            // hasMoved splits the turn: the first call plans the move and later calls animate it.
            if (!hasMoved)
            {
                // The Cube starts each turn off by checking if they are in
                // combat. If they are in combat they must attack their opponent
                // as if they had moved in the direction of their opponent
                Pathfinder pf = new Pathfinder(mapIndex, PathType.TO_DWARF);
                // The pathfinder targets a dwarf from the cube's current hex, and the result
                // decides whether the cube moves at all this turn.
                bool foundCombatPath = pf.RunPathFinder(playableHexes, map,
                    0, dd.randomClass, dwarves, monsters, null, monsterIndex);
                   
                // The Cube could not find the path to combat.
                if (!foundCombatPath)
                {
                    // With no reachable dwarf the turn ends where the cube stands.
                    currentPath = null;
                    isActive = false;
                }
                else
                {
                    // move the monster to the first dwarf hex then override with
                    // the Attack state
                    currentPath = pf.GetSuccessfulPath();
                    // The cube leaves its start hex here, before its destination is known, and the
                    // hex then re-checks which side holds it.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    int closestDwarfHex = -1;
                    // This scans the first movesRemaining + 1 path nodes, the start plus each step
                    // this turn can reach. It looks for the nearest hex holding a dwarf. A value
                    // of -1 stands for none found.
                    for (int i = 0; i <= movesRemaining; ++i)
                    {
                        // Example: movesRemaining 2 and nodes 10, 11, 12 with a dwarf on 11 gives
                        // closestDwarfHex 11. The loop reads nodes 0 to movesRemaining, so the
                        // path must hold at least that many nodes.
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count != 0)
                        {
                            closestDwarfHex = currentPath.nodes[i];
                            break;
                        }
                    }

                    // When a dwarf is in reach, currentPath stays set and isActive stays as it
                    // was, so the following calls walk the path through MoveMonster. Otherwise the
                    // cube is placed straight on its farthest reachable node and its turn ends.
                    if (closestDwarfHex == -1)
                    {
                        // the monster needs to attack the hex the last tile
                        // that the monster can move to on its path
                        int endHex = currentPath.nodes[movesRemaining];
                        AddMonsterToHex(playableHexes[endHex], endHex,
                            index, monsters, dd.randomClass);
                        currentPath = null;
                        isActive = false;
                    }
                }

                // This is set on every branch, so the next call always goes to the movement phase.
                hasMoved = true;
            }
            else
            {
                // MoveMonster reports true once the walk along currentPath is complete, and only
                // then is the path dropped and the monster deactivated.
                bool moveFinished = MoveMonster(playableHexes, monsterIndex, combats,
                   dwarves, monsters, dd, playerData);

                if (moveFinished)
                {
                    currentPath = null;
                    isActive = false;
                }
            }
        }

        public override void Draw(GraphicsDevice device, Texture2D cubeTexture,
            TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // Find the tile this monster occupies (it must be visable) and set
            // tileEffectIncidentals params
            bool foundHex = false;
            // A linear scan finds the tile at the cube's map index, so the sprite takes that
            // tile's light type and centre.
            for (int i = 0; i < tiles.Count; ++i)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType,
                        cubeTexture, origin, tiles[i].Center, isVisable, alpha, Vector4.Zero);

                    foundHex = true;
                    break;
                }
            }

            // dont' do lighting for monsters
            if (!foundHex)
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL,
                    cubeTexture, origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);


            // Non-premultiplied blending lets the dying fade in alpha show. Six vertices divided
            // by three gives two triangles per pass.
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                device.BlendState = BlendState.NonPremultiplied;

                device.DrawUserPrimitives<VertexPositionTexture>(
                    PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);

            }

            // The blend state is set back to opaque so later draws are not blended.
            device.BlendState = BlendState.Opaque;
        }

        public override void UpdateAnimationType(int newAnimationType)
        {
            // Nothing happens when the type is unchanged, so a repeated call does not restart the
            // animation frame.
            if ((int)animationType != newAnimationType)
            {
                animationType = (AnimationType)newAnimationType;
                changed = true;

                switch (animationType)
                {
                    // Each type opens on a fixed column: 1 for idle and moving, 6 for attacking
                    // and 8 for getting hit. Types 5 to 7 and unknown values keep the current
                    // frame.
                    case AnimationType.IDLE:
                        textureIndexX = 1.0f;
                        break;
                    case AnimationType.MOVING:
                        textureIndexX = 1.0f;
                        break;
                    case AnimationType.ATTACKING:
                        textureIndexX = 6.0f;
                        break;
                    case AnimationType.GETTING_HIT:
                        textureIndexX = 8.0f;
                        break;
                    default:
                        break;
                }
            }
        }

        public override int GetAnimationType()
        {
            return (int)animationType;
        }

        public override void UpdateFacing(int newFacing)
        {
            // Setting changed makes the next rebuild swap the u coordinates and mirror the sprite.
            if ((int)facing != newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        }

        #region Private and Helper Methods
        private void SetStatsByCubeType(int incCubeType, int incIdleOffset, int monsterSaturation)
        {
            // Type 1 moves two hexes a turn and type 2 moves one. Both start idle on frame 1,
            // facing left and visible.
            switch (incCubeType)
            {
                case 1:
                    // Aggressive Monster with Lots of Gold and Good Gems
                    // for those who slay it.
                    cubeType = CubeType.ROYAL_JELLY;
                    move = 2;
                    movesRemaining = 2;
                    textureIndexX = 1.0f;
                    textureIndexY = 1.0f;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;

                    // A saturation value that matches none of these cases leaves hp, damage and
                    // crit chance unset here. Each step up adds 100 hp, 5 to both damage bounds
                    // and 1 crit; for example, MEDIUM gives 700 hp, 15 to 38 damage and 7 crit.
                    // OVERLYINSANE stops at 999 hp.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            hp = 600;
                            maxHp = 600;
                            minDmg = 10;
                            maxDmg = 33;
                            critChance = 6;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            hp = 700;
                            maxHp = 700;
                            minDmg = 15;
                            maxDmg = 38;
                            critChance = 7;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            hp = 800;
                            maxHp = 800;
                            minDmg = 20;
                            maxDmg = 43;
                            critChance = 8;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            hp = 900;
                            maxHp = 900;
                            minDmg = 25;
                            maxDmg = 48;
                            critChance = 9;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            hp = 999;
                            maxHp = 999;
                            minDmg = 30;
                            maxDmg = 53;
                            critChance = 10;
                            break;
                    }

                    break;
                case 2:
                    // Mindless Monster with Little to No Treasure
                    cubeType = CubeType.GELATINOUS_CUBE;
                    move = 1;
                    movesRemaining = 1;
                    textureIndexX = 1.0f;
                    textureIndexY = 1.0f;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;

                    // For this type only hp (in 50-point steps) and crit chance (3 up to 7) grow
                    // with saturation, while damage stays at 5 to 26.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            hp = 300;
                            maxHp = 300;
                            minDmg = 5;
                            maxDmg = 26;
                            critChance = 3;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            hp = 350;
                            maxHp = 350;
                            minDmg = 5;
                            maxDmg = 26;
                            critChance = 4;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            hp = 400;
                            maxHp = 400;
                            minDmg = 5;
                            maxDmg = 26;
                            critChance = 5;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            hp = 450;
                            maxHp = 450;
                            minDmg = 5;
                            maxDmg = 26;
                            critChance = 6;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            hp = 500;
                            maxHp = 500;
                            minDmg = 5;
                            maxDmg = 26;
                            critChance = 7;
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Generates a random Queue of Treasure for this Cube when it is created.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            // One roll from 1 to 10 decides every item, so the drops nest: mithril implies a gem,
            // and a gem implies the extra gold. For ROYAL_JELLY a roll of 7 gives three gold and a
            // gem, while 10 gives only the two guaranteed gold.
            int percentHelper = 0;
            switch (cubeType)
            {
                case CubeType.ROYAL_JELLY:
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GOLD);

                    percentHelper = randomClass.Next(1, 11);
                    if (percentHelper <= 9)
                        treasures.Enqueue(TreasureType.GOLD);

                    if (percentHelper <= 8)
                        treasures.Enqueue(TreasureType.GEM);

                    if (percentHelper <= 5)
                        treasures.Enqueue(TreasureType.MITHRIL);
                    break;
                case CubeType.GELATINOUS_CUBE:
                    // This gives an 80% chance of gold, 60% of a gem and 40% of mithril. A roll of
                    // 9 or 10 leaves the queue empty.
                    percentHelper = randomClass.Next(1, 11);
                    if (percentHelper <= 8)
                        treasures.Enqueue(TreasureType.GOLD);

                    if (percentHelper <= 6)
                        treasures.Enqueue(TreasureType.GEM);

                    if (percentHelper <= 4)
                        treasures.Enqueue(TreasureType.MITHRIL);
                    break;
            }
        }

        /// <summary>
        /// Calculates the appropriate Vertices to load into the Vertex Buffer
        /// ready for drawing.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            // The two triangles are (-x,-z),(+x,+z),(-x,+z) and (+x,+z),(-x,-z),(+x,-z). Together
            // they form a flat quad at y = 0, width by length, centred on the origin. A new array
            // is made on every call.
            vertices = new VertexPositionTexture[6];

            // use a simple Vertex Buffer to draw the primitive cube onscreen
            if (facing == Facing.RIGHT)
            {
                // Bottom Left - Start
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length * 0.5f;
                // Facing right puts the column's higher u on the -x edge, which mirrors the
                // sprite. With textureIndexX 2 the -x edge gets 0.25 and the +x edge gets 0.125.
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                // With one row and textureIndexY 1, v runs from 0 at -z to 1 at +z.
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                // Top Right - Start
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                // Bottom Left - End
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Right - Start
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                // Bottom Left - End
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
                // Top Right - End
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
            }
            else
            {
                // Bottom Left - Start
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length * 0.5f;
                // Every facing other than RIGHT takes this branch, where the -x edge gets the
                // lower u and the sprite is unmirrored.
                vertices[0].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
                // Top Right - Start
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                // Bottom Left - End
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Right - Start
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;
                // Bottom Left - End
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
                // Top Right - End
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
            }

            // Clearing the flag stops Update from rebuilding again until a frame, facing or
            // animation type changes.
            changed = false;
        }

        /// <summary>
        /// Each call runs one step of the combat state machine, and its nextFrameDelay sets when
        /// Update calls again. The call always ends by rebuilding the quad.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt,
            float curHexCenterXPos)
        {
            // A pending hit takes over whatever state is running, even partway through a lunge.
            if (isGettingHit && animationType != AnimationType.GETTING_HIT)
                animationType = AnimationType.GETTING_HIT;

            switch (animationType)
            {
                case AnimationType.MOVING:
                    if (moveCycleIterator >= MOVE_CYCLE.Length )
                        moveCycleIterator = 0;

                    // Here the frame is read before the increment, the reverse of the order used
                    // in Update.
                    textureIndexX = MOVE_CYCLE[moveCycleIterator];
                    moveCycleIterator++;
                    nextFrameDelay = 80;
                    break;

                case AnimationType.ATTACKING:
                    // ATTACKING is the resting combat state: it shows frame 1 once and then holds.
                    // This method never leaves ATTACKING by itself.
                    if (textureIndexX != 1.0f)
                    {
                        textureIndexX = 1.0f;
                        nextFrameDelay = 0;
                    }
                    break;

                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    // SETUP FRAME: Look at the origin position of this monster and the position
                    // of the current hex, if too far left, move right, too far right, move left
                    if (textureIndexX != ATTACK_CYCLE[0])
                    {
                        // The first visit only switches to the swing frame. The next visit, with
                        // zero delay, starts moving.
                        textureIndexX = ATTACK_CYCLE[0];
                        moveCycleIterator = 0;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        // The cube steps 12 units per 20-unit delay until it is within 8 of the
                        // hex centre, and backMovement keeps the net offset. Example: origin 0 and
                        // centre 30 give 12 then 24, stopping at 24 (past 22) with backMovement
                        // 24.
                        if (origin.X < curHexCenterXPos - 8.0f)
                        {
                            nextFrameDelay = 20;
                            origin.X = origin.X + 12.0f;
                            backMovement = backMovement + 12;
                        }
                        else if (origin.X > curHexCenterXPos + 8.0f)
                        {
                            nextFrameDelay = 20;
                            origin.X = origin.X - 12.0f;
                            backMovement = backMovement - 12;
                        }
                        else
                        {
                            animationType = AnimationType.MAKING_SWING;
                        }
                    }

                    break;

                case AnimationType.MAKING_SWING:
                    // Now that we are in position, deal Combat damage to the
                    // opposite side of this particular battle, passing along
                    // the effectType to the Combat class using the attack that
                    // was set in the Combat class constructor
                    global::DelveDeeper.Utilities.Sound.Combat.Attack.Cube.Play();
                    // isStriking is set here and not cleared by this method. The 200-unit delay
                    // holds the swing pose before the retreat.
                    isStriking = true;

                    // Now that we've made our attack, move us back to the appropriate
                    // location
                    animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                    nextFrameDelay = 200;
                    break;

                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    // The attack counts as over once the retreat begins.
                    if (isAttacking)
                        isAttacking = false;

                    bool doneMoving = false;
                    // Retreat steps of 6 undo the lunge's steps of 12. When backMovement was 0
                    // before the lunge, it lands exactly on 0; 24 goes to 18, 12, 6 and 0 in four
                    // steps.
                    if (backMovement > 0)
                    {
                        origin.X = origin.X - 6.0f;
                        backMovement = backMovement - 6;
                        nextFrameDelay = 20;

                        if (backMovement <= 0)
                            doneMoving = true;
                    }
                    else if (backMovement < 0)
                    {
                        origin.X = origin.X + 6.0f;
                        backMovement = backMovement + 6;
                        nextFrameDelay = 20;

                        if (backMovement >= 0)
                            doneMoving = true;
                    }
                    else
                    {
                        doneMoving = true;
                    }

                    if (doneMoving)
                    {
                        // We're done our attack and done moving back, so switch
                        // the animation back to ATTACKING
                        nextFrameDelay = 0;
                        animationType = AnimationType.ATTACKING;
                    }
                    else
                    {
                        // Update the animation of our guy as we move backwards
                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                            moveCycleIterator = 0;

                        // The walk cycle plays while the cube backs up, and the swing frame is
                        // replaced.
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        moveCycleIterator++;
                    }
                    break;

                case AnimationType.GETTING_HIT:

                    // Trying to detect if we just began this phase with our second IF statement.
                    // If we have, run this first IF statement and start the getting hit animation.
                    if (textureIndexX != 8.0f)
                    {
                        // The first visit plays the hurt sound and holds frame 8 for 500 units
                        // before the outcome is decided.
                        global::DelveDeeper.Utilities.Sound.Combat.Hurt.Cube.Play();
                        textureIndexX = 8.0f;
                        nextFrameDelay = 500;
                    }
                    else
                    {
                        if (hp <= 0)
                        {
                            // Once isDying is set, Update stops calling this method and starts the
                            // alpha fade, so this is the cube's last combat frame.
                            isDying = true;
                            global::DelveDeeper.Utilities.Sound.Combat.Death.Cube.Play();
                            origin.Y = 0.3f;
                            nextFrameDelay = 600;
                        }
                        else
                        {
                            animationType = AnimationType.ATTACKING;
                            nextFrameDelay = 0;
                        }

                        // The flag is cleared on both outcomes so the override at the top does not
                        // restart the hit.
                        isGettingHit = false;
                    }

                    break;

                default:
                    // Any other state in combat, such as idle, falls back to the swing frame with
                    // no delay.
                    textureIndexX = ATTACK_CYCLE[0];
                    nextFrameDelay = 0;
                    break;
            }

            LoadVertices(device);
        }
        #endregion
    }
}
