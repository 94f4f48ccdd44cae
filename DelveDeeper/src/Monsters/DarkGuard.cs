/*
 * A gray guard monster that animates a billboard from one 20-frame sprite row, on which the code
 * uses frames 1-4 for idle, 9-14 for walking and 15-20 for combat poses. The constructor sets
 * stats from the guard type and monster saturation, then rolls treasure. Update advances
 * textureIndexX on timers kept in previousGT and nextFrameDelay. Outside combat it cycles idle or
 * walking frames; in combat it hands each tick to GetNextCombatFrame, which runs the approach,
 * swing, retreat, hurt and death sequences. Any frame or facing change sets the shared changed
 * flag, and LoadVertices rebuilds the textured quad and clears the flag. Load must run before the
 * first Draw so vertices exists.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using DelveDeeper.Utilities;
using DelveDeeper.GamePhases;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
#endregion

namespace DelveDeeper.Monsters
{
    public class DarkGuard : Monster
    {
        #region Enums

        /// <summary>
        /// Values match the incGuardType integer given to the constructor; only GRAY sets stats or
        /// treasure.
        /// </summary>
        private enum DarkGuardType
        {
            DONTUSE = 0,
            GRAY = 1,
        }

        /// <summary>
        /// Crosses the Monster interface as plain ints through UpdateAnimationType and
        /// GetAnimationType, so callers must use these same numbers.
        /// </summary>
        private enum AnimationType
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

        #endregion

        #region Fields

        // Texture stuff
        private const float NUM_TEXTURES_X = 20;
        /// <summary>
        /// The sheet has one row, so V always spans 0 to 1. Column k covers U from (k - 1) / 20 to
        /// k / 20.
        /// </summary>
        private const float NUM_TEXTURES_Y = 1;
        /// <summary>
        /// Frame intervals, in the same units as gameTime, for idle and for walking outside combat.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 75;

        // Gameplay attributes     
        private DarkGuardType darkGuardType;

        // Texture
        private AnimationType animationType;
        // Rendering interface
        private VertexPositionTexture[] vertices;
        /// <summary>
        /// Six vertices forming two triangles, drawn by Draw with a primitive count of 2.
        /// </summary>
        private VertexDeclaration vertexDeclaration;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor calls base constructor, then sets specific values to this monster type
        /// with the use of some of its private methods.
        /// </summary>
        public DarkGuard(int incMapIndex, int incGuardType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            // treasures is created before GenerateRandomTreasure fills it. SetStatsByGuardType
            // must run first as well, because the treasure roll switches on darkGuardType, which
            // it sets.
            mapIndex = incMapIndex;

            treasures = new Queue<TreasureType>();

            SetStatsByGuardType(incGuardType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            isVisable = true;
            alpha = 1;
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Loads the vertices if a texture load is needed.
        /// </summary>
        public override void Load(GraphicsDevice device)
        {
            // Builds the quad for the starting frame and facing. Draw reads vertices, so this must
            // run before any Draw.
            LoadVertices(device);
        }

        /// <summary>
        /// Wraps the update function of a Monster but with DarkGuard settings.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            // In combat, frames are paced by nextFrameDelay, which GetNextCombatFrame sets for
            // each step; outside combat the fixed delays below are used.
            if (isInCombat)
            {
                if (isDying)
                {
                    // A dying guard fades by .05 alpha every 100 time units, about 20 steps from 1
                    // down to 0. Combat frames stop advancing while it fades.
                    if (gameTime >= previousAlphaGT + 100)
                    {
                        if (alpha >= 0)
                            alpha -= .05f;

                        previousAlphaGT = gameTime;
                    }
                }
                if (gameTime >= previousGT + nextFrameDelay)
                {
                    // GetNextCombatFrame rebuilds the vertices itself, so the changed check after
                    // this branch only matters for facing or animation changes made between ticks.
                    if (!isDying)
                        GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);

                    previousGT = gameTime;
                }

            }
            else
            {
                // Automove walks on frames 9-14 every 50 units. Any earlier frame jumps to 9, and
                // 14 wraps to 9. The early return skips the idle and moving handling below.
                if (isAutomoving)
                {
                    AdvanceToAutomoveDestination();

                    if (gameTime >= previousGT + nextFrameDelay)
                    {
                        if (textureIndexX < 9)
                            textureIndexX = 9;
                        if (textureIndexX == 14)
                            textureIndexX = 9;
                        else
                            textureIndexX += 1;

                        changed = true;

                        nextFrameDelay = 50;
                        previousGT = gameTime;
                    } if (changed)
                    {
                        LoadVertices(device);
                    }

                    return;
                }

                // Advances the sprite sheet by one frame
                //      As per animation type changes, we want the frame rate to stay relative
                //      to the animation speed, hence the nested if statement
                if (animationType == AnimationType.IDLE)
                {
                    // Idle loops 1, 2, 3, 4, 1. A start of 1 + incIdleOffset staggers guards; an
                    // offset of 3 or more falls back to 1 on the first tick.
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        if (textureIndexX >= 4)
                            textureIndexX = 1;
                        else
                            textureIndexX += 1;

                        changed = true;

                        previousGT = gameTime;
                    }
                }
                else if (animationType == AnimationType.MOVING)
                {
                    if (gameTime >= previousGT + ANIMATION_DELAY_MOVING)
                    {
                        // Walking loops 9 through 14, then back to 9. UpdateAnimationType sets
                        // frame 9 when switching to MOVING, which keeps the counter inside this
                        // loop.
                        if (textureIndexX == 14)
                            textureIndexX = 9;
                        else
                            textureIndexX += 1;

                        changed = true;

                        previousGT = gameTime;
                    }
                }
            }
            // Rebuilds once per Update at most, after all frame and facing changes for this tick.
            if (changed)
            {
                LoadVertices(device);
            }
        }

        #endregion

        #region New Code

        /// <summary>
        /// UpdateActiveMonster updates the monster's AI and movement by calling helper functions and the pathfinder.
        /// UpdateActiveMonster is only for the certain monster who needs to be moved, and it's called by Monster's Update in active turns.
        /// </summary>
        /// <param name="playableHexes">List of all PlayHexes of the map.</param>
        /// <param name="monsterIndex">Int that represents the index of the monster that needs to be moved in the monsters list.</param>
        /// <param name="combats">List of Combats, which allows the monster to add to or see what combats exist.</param>
        /// <param name="dwarves">List of dwarves, for pathfinding purposes.</param>
        /// <param name="map">The Map object, for pathfinding purposes.</param>
        /// <param name="monsters">List of Monsters, for pathfinding purposes.</param>
        /// <param name="dd">The DelveDeeper object, for document references.</param>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            // The first call in a turn plans the move; later calls, with hasMoved set, hand off to
            // MoveMonster.
            if (!hasMoved)
            {
                // Attempt to make a path to a dwarf hex.
                Pathfinder path = new Pathfinder(mapIndex, PathType.TO_DWARF);

                // Looks for a path toward a dwarf. A false result ends the turn below without
                // moving.
                if (path.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex))
                {
                    currentPath = path.GetSuccessfulPath();
                    // The guard leaves its current hex before moving, so that hex's ownership is
                    // re-evaluated without it.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    // Check if dwarf is on a path.
                    int dwarfOnPath = -1;

                    // Scans path nodes 0 through movesRemaining inclusive, so the path must hold
                    // at least movesRemaining + 1 nodes. The first hex holding a dwarf within
                    // reach is recorded.
                    for (int i = 0; i <= movesRemaining; i++)
                    {
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count > 0)
                        {
                            dwarfOnPath = currentPath.nodes[i];
                            break;
                        }
                    }

                    // If the coast is clear, move!
                    if (dwarfOnPath == -1)
                    {
                        // With no dwarf in reach, the guard jumps straight to the node
                        // movesRemaining steps along, 3 for GRAY, and its turn ends. If a dwarf
                        // was found, currentPath and isActive are kept, so the next call goes to
                        // MoveMonster.
                        int dest = currentPath.nodes[movesRemaining];

                        this.AddMonsterToHex(playableHexes[dest], dest, index, monsters, dd.randomClass);
                        currentPath = null;
                        isActive = false;


                    }


                }

                    // If the monster has no path to an adjacent dwarf, assume no dwarves roam in this area.
                else
                {

                    currentPath = null;
                    isActive = false;
                }
                // Set on every first call, whether or not a path was found, so the turn cannot be
                // planned twice.
                hasMoved = true;
            }
            // If the monster has already marked off his turn on the list, move him and set the active turn to false so the next monster can go.
            else
            {
                // MoveMonster returning true marks the move finished; only then is the path
                // dropped and the guard deactivated.
                if (MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData))
                {

                    currentPath = null;
                    isActive = false;
                }
            }
        }

        /// <summary>
        /// Wraps the draw function of a Monster but with DarkGuard settings.
        /// </summary>
        public override void Draw(GraphicsDevice device, Texture2D darkGuardTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // A tile at the guard's map index supplies its light type and center. Without one,
            // full lighting with a zero center is used.
            bool specialLightException = false;

            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, darkGuardTexture, origin, tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    specialLightException = true;
                    break;
                }
            }

            if (!specialLightException)
            {
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, darkGuardTexture, origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);
            }

            // Render the guard
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                // Alpha blending is set inside each pass so the fade from alpha shows. Opaque is
                // restored afterwards so later draws are not blended.
                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertices, 0, 2);
            }
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Switches animation type & texture row
        /// </summary>
        public override void UpdateAnimationType(int newAnimationType)
        {
            // Acts only on a real change, so repeated calls with the same type do not restart the
            // animation.
            if ((int)animationType != newAnimationType)
            {
                animationType = (AnimationType)newAnimationType;
                changed = true;

                switch (animationType)
                {
                    case AnimationType.IDLE:
                        textureIndexX = 1;
                        break;
                    case AnimationType.MOVING:
                        textureIndexX = 9;
                        break;
                    case AnimationType.ATTACKING:
                        textureIndexX = 15;
                        break;
                    case AnimationType.GETTING_HIT:
                        // GETTING_HIT starts on frame 20, which GetNextCombatFrame moves to 15 on
                        // its next tick. Types with no case here keep the current frame, and the
                        // combat code resets any frame outside its range.
                        textureIndexX = NUM_TEXTURES_X;
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Gets the animation type
        /// </summary>
        public override int GetAnimationType()
        {
            return (int)animationType;
        }

        /// <summary>
        /// Facing the monster is facing left or right
        /// </summary>
        /// <param name="newFacing">Left or right</param>
        public override void UpdateFacing(int newFacing)
        {
            // Changing facing only marks the quad dirty. LoadVertices then swaps the U coordinates
            // to mirror the sprite.
            if ((int)facing != newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// Sets specific values to this monster type given as a parameter and the saturation value (given as a parameter as well.)
        /// </summary>
        private void SetStatsByGuardType(int incDarkGuardType, int incIdleOffset, int monsterSaturation)
        {

            //Set the stats bases.
            switch (incDarkGuardType)
            {
                case (int)DarkGuardType.GRAY:
                    darkGuardType = DarkGuardType.GRAY;
                    move = 3;
                    movesRemaining = 3;
                    textureIndexX = 1 + incIdleOffset;
                    textureIndexY = 1;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;
                    break;
                default:
                    break;
            }

            //Modify the stats by saturation
            switch (monsterSaturation)
            {
                case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                    //Index of Saturation: 0
                    hp = 120;
                    maxHp = hp;
                    minDmg = 22;
                    maxDmg = 28;
                    critChance = 10;
                    break;
                case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                    //Index of Saturation: 1
                    hp = 150;
                    maxHp = hp;
                    minDmg = 26;
                    maxDmg = 34;
                    critChance = 13;
                    break;
                case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                    //Index of Saturation: 2
                    hp = 180;
                    maxHp = hp;
                    minDmg = 30;
                    maxDmg = 40;
                    critChance = 15;
                    break;
                case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                    //Index of Saturation: 3
                    hp = 210;
                    maxHp = hp;
                    minDmg = 34;
                    maxDmg = 46;
                    critChance = 17;
                    break;
                case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                    //Index of Saturation: 4
                    hp = 240;
                    maxHp = hp;
                    minDmg = 38;
                    maxDmg = 52;
                    critChance = 20;
                    break;
            }
        }

        /// <summary>
        /// Generates and sets the random treasure for the monster.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int randomRating = 0;

            // One roll decides both extras. Every GRAY guard gets one gold. A roll of 1-8 adds a
            // second gold (80%), and 1-3 also adds a gem (30%). So a gem only comes with two gold:
            // a roll of 3 gives gold, gold, gem, and a roll of 9 gives a single gold.
            switch (darkGuardType)
            {
                case (DarkGuardType.GRAY):
                    {
                        //Guaranteed gold coin.
                        treasures.Enqueue(TreasureType.GOLD);
                        //2nd gold coin
                        randomRating = randomClass.Next(1, 11);         //Random number between 1 and 10, inclusive.

                        if (randomRating <= 8)
                        {
                            treasures.Enqueue(TreasureType.GOLD);
                        }

                        //Gem
                        if (randomRating <= 3)
                        {
                            treasures.Enqueue(TreasureType.GEM);
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Reloads the vertices of the "sprite" to make animations.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            //Reset the Vertices
            vertices = new VertexPositionTexture[6];

            // Facing right swaps the two U values on every corner, mirroring the frame
            // horizontally; positions are identical in both branches.
            if (facing == Facing.RIGHT)
            {
                // Bottom left
                vertices[0].Position.X = -width * .5f;
                vertices[0].Position.Y = 0;

                vertices[0].Position.Z = -length * .5f;
                vertices[0].Position.Z -= 0;

                vertices[0].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                // Top right
                vertices[1].Position.X = width * .5f;
                vertices[1].Position.Y = 0;

                vertices[1].Position.Z = length * .5f;
                vertices[1].Position.Z += 0;

                vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Bottom right
                vertices[2].Position.X = -width * .5f;
                vertices[2].Position.Y = 0;

                vertices[2].Position.Z = length * .5f;
                vertices[2].Position.Z += 0;

                vertices[2].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Bottom right
                vertices[3].Position.X = width * .5f;
                vertices[3].Position.Y = 0;

                vertices[3].Position.Z = length * .5f;
                vertices[3].Position.Z += 0;

                vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Top left
                vertices[4].Position.X = -width * .5f;
                vertices[4].Position.Y = 0;

                vertices[4].Position.Z = -length * .5f;
                vertices[4].Position.Z -= 0; ;

                vertices[4].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                // Top right
                vertices[5].Position.X = width * .5f;
                vertices[5].Position.Y = 0;

                vertices[5].Position.Z = -length * .5f;
                vertices[5].Position.Z -= 0;

                vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            else
            {
                // Bottom left
                vertices[0].Position.X = -width * .5f;
                vertices[0].Position.Y = 0;

                vertices[0].Position.Z = -length * .5f;
                vertices[0].Position.Z -= 0;

                vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                // Top right
                vertices[1].Position.X = width * .5f;
                vertices[1].Position.Y = 0;

                vertices[1].Position.Z = length * .5f;
                vertices[1].Position.Z += 0;

                vertices[1].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Bottom right
                vertices[2].Position.X = -width * .5f;
                vertices[2].Position.Y = 0;

                vertices[2].Position.Z = length * .5f;
                vertices[2].Position.Z += 0;

                vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Bottom right
                vertices[3].Position.X = width * .5f;
                vertices[3].Position.Y = 0;

                vertices[3].Position.Z = length * .5f;
                vertices[3].Position.Z += 0;

                vertices[3].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = (textureIndexY) / NUM_TEXTURES_Y;

                // Top left
                vertices[4].Position.X = -width * .5f;
                vertices[4].Position.Y = 0;

                vertices[4].Position.Z = -length * .5f;
                vertices[4].Position.Z -= 0;

                vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                // Top right
                vertices[5].Position.X = width * .5f;
                vertices[5].Position.Y = 0;

                vertices[5].Position.Z = -length * .5f;
                vertices[5].Position.Z -= 0;

                vertices[5].TextureCoordinate.X = (textureIndexX) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }


            // Clearing the flag here is what stops Update from rebuilding again until the next
            // frame or facing change.
            changed = false;
        }
        #endregion

        #region New Stuff2
        /// <summary>
        /// Runs one step of the combat animation each time Update's nextFrameDelay timer expires.
        /// It picks the next frame and the delay before the following step, and may chain to the
        /// next animation type. A delay of 0 makes the next Update tick run another step straight
        /// away. textureIndexX is cast to int where it is switched on.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            // A pending hit overrides whatever animation is running, including an approach or
            // swing.
            if (isGettingHit && animationType != AnimationType.GETTING_HIT)
                animationType = AnimationType.GETTING_HIT;

            switch (animationType)
            {
                case (AnimationType.MOVING):
                    // Entering from a frame outside 9-14 snaps to 9 with no delay. Otherwise the
                    // frame advances and 15 wraps back to 9, at 20 units per frame.
                    if (textureIndexX < 9 || textureIndexX > 14)
                    {
                        textureIndexX = 9;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        if (textureIndexX < 15)
                            textureIndexX++;

                        if (textureIndexX == 15)
                            textureIndexX = 9;

                        nextFrameDelay = 20;

                    }
                    break;

                case (AnimationType.ATTACKING):
                    // Holds the ready pose on frame 15 until another animation type is set.
                    if (textureIndexX != 15)
                    {
                        textureIndexX = 15;
                        nextFrameDelay = 0;
                    }
                    break;

                case (AnimationType.MOVING_FORWARD_TO_ATTACK):
                    if (textureIndexX < 9 || textureIndexX > 14)
                    {
                        textureIndexX = 9;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        //Advance frames.
                        if (textureIndexX < 14)
                            textureIndexX++;

                        if (textureIndexX == 15)
                            textureIndexX = 9;

                        // Steps 10 toward the hex center each tick until within 6 of it. The
                        // 12-wide window is larger than the step, so the guard cannot overshoot.
                        // backMovement keeps the signed total, e.g. 0 to center 25 steps to 10,
                        // then 20, with backMovement 20, then starts the swing.
                        if (origin.X < curHexCenterXPos - 6)
                        {
                            nextFrameDelay = 20;
                            origin.X += 10;
                            backMovement += 10;
                        }
                        else if (origin.X > curHexCenterXPos + 6)
                        {
                            nextFrameDelay = 20;
                            origin.X -= 10;
                            backMovement -= 10;
                        }
                        else
                        {
                            animationType = AnimationType.MAKING_SWING;
                        }
                    }
                    break;

                case (AnimationType.MAKING_SWING):
                    // Entering from outside 15-18 sets 15, and the switch below moves straight on
                    // to 16, so frame 15 is not shown on that tick.
                    if (textureIndexX < 15 || textureIndexX > 18)
                    {
                        nextFrameDelay = 100;
                        textureIndexX = 15;
                    }

                    switch ((int)textureIndexX)
                    {
                        case (15):
                            textureIndexX = 16;
                            nextFrameDelay = 150;
                            break;
                        case (16):
                            textureIndexX = 17;
                            nextFrameDelay = 150;
                            break;
                     
                        // The strike is flagged and the sound plays as the guard moves to frame
                        // 18, which is held for 300 units before it turns back.
                        case (17):
                            isStriking = true;
                            Utilities.Sound.Combat.Attack.Guard.Play();
                            textureIndexX = 18;
                            nextFrameDelay = 300;
                            LoadVertices(device);
                            break;
                        case (18):
                            isAttacking = false;
                            // Clearing isAttacking here marks the swing finished before the walk
                            // back starts.
                            animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                            break;
                    }

                    break;
                case (AnimationType.MOVING_BACKWARD_FROM_ATTACK):
                    if (textureIndexX < 9 || textureIndexX > 14)
                    {
                        textureIndexX = 9;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        bool resetAnim = false;
                        //Advance frames.
                        if (textureIndexX < 15)
                            textureIndexX++;

                        if (textureIndexX == 15)
                            textureIndexX = 9;

                        // Returns 5 per tick against the signed backMovement. Forward steps are 10
                        // each, so the total reaches 0 exactly; 20 takes four ticks. A zero total
                        // resets at once.
                        if (backMovement > 0)
                        {
                            origin.X -= 5;
                            backMovement -= 5;
                            nextFrameDelay = 20;

                            if (backMovement <= 0)
                                resetAnim = true;
                        }
                        else if (backMovement < 0)
                        {
                            origin.X += 5;
                            backMovement += 5;
                            nextFrameDelay = 20;

                            if (backMovement >= 0)
                                resetAnim = true;
                        }
                        else
                        {
                            resetAnim = true;
                        }

                        // Back at the start point, the guard returns to the ready pose with no
                        // delay.
                        if (resetAnim)
                        {
                            textureIndexX = 15;
                            nextFrameDelay = 0;
                            animationType = AnimationType.ATTACKING;
                        }
                    }
                    break;

                case (AnimationType.GETTING_HIT):
                    // Any other frame, such as the 20 set by UpdateAnimationType, restarts the hit
                    // sequence at 15.
                    if (textureIndexX != 15 && textureIndexX != 19)
                    {
                        textureIndexX = 15;
                        nextFrameDelay = 0;
                    }
                    switch ((int)textureIndexX)
                    {
                        // The hurt sound plays and frame 19 is held for 600 units before the
                        // outcome is decided.
                        case (15):
                            Utilities.Sound.Combat.Hurt.Guard.Play();
                            textureIndexX = 19;
                            nextFrameDelay = 600;
                            break;
                        case (19):
                            // At 0 hp or below, the guard switches to frame 20, lowered by
                            // origin.Y, and sets isDying. Update then stops stepping combat frames
                            // and fades alpha. Otherwise the guard returns to the ready pose.
                            if (hp <= 0)
                            {
                                Utilities.Sound.Combat.Death.Guard.Play();
                                isDying = true;
                                origin.Y = .3f;
                                textureIndexX = NUM_TEXTURES_X;
                                nextFrameDelay = 500;
                              
                            }
                            else
                            {
                                textureIndexX = 15;
                                animationType = AnimationType.ATTACKING;
                                nextFrameDelay = 0;
                            }
                            // Cleared in both outcomes so the override at the top of this method
                            // does not restart the hit.
                            isGettingHit = false;
                            break;

                    }
                    break;
                // IDLE and any other type fall back to the ready frame with no delay.
                default:
                    textureIndexX = 15;
                    nextFrameDelay = 0;
                    break;
            }

            // Rebuilds on every step, which also clears changed before Update's own check.
            LoadVertices(device);
        }


        #endregion
    }
}
