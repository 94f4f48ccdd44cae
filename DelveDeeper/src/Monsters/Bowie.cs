/*
 * Drives one kind of map monster: it sets its stats and treasure when built, moves it along a
 * Pathfinder path toward a dwarf on its turn, and draws it as a flat textured quad cut from a
 * 7-by-4 sprite sheet. Update advances animation on timers. Outside combat it cycles the idle row.
 * In combat it hands each tick to GetNextCombatFrame, a small state machine that steps forward,
 * swings, steps back, takes hits and dies by moving origin.X and picking sheet cells. Frame
 * changes either set changed or call LoadVertices, which rebuilds the six vertices that Draw sends
 * through the tile lighting effect, so Load must run before the first Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    public class Bowie : Monster
    {
        private enum BowieType
        {
            /// <summary>
            /// DONTUSE takes the value 0, so JARETH is 1, which matches the incBowieType case 1
            /// handled in SetStatsByBowieType.
            /// </summary>
            DONTUSE,
            JARETH
        }

        private enum AnimationType
        {
            /// <summary>
            /// These values cross an int boundary through UpdateAnimationType and GetAnimationType,
            /// so their order fixes the numbers callers use: IDLE is 1, MOVING 2, ATTACKING 3,
            /// GETTING_HIT 4.
            /// </summary>
            DONTUSE,
            IDLE,
            MOVING,
            ATTACKING,
            GETTING_HIT,
            MOVING_FORWARD_TO_ATTACK,
            MAKING_SWING,
            MOVING_BACKWARD_FROM_ATTACK
        }

        /// <summary>
        /// Texture indexes are 1-based, so cell (X, Y) spans U from (X-1)/7 to X/7 and V from
        /// (Y-1)/4 to Y/4. For example, X=3, Y=2 gives U 0.286 to 0.429 and V 0.25 to 0.5.
        /// </summary>
        private const float NUM_TEXTURES_X = 7.0f;
        private const float NUM_TEXTURES_Y = 4.0f;

        /// <summary>
        /// Out-of-combat frames advance at most once per this many units of the gameTime passed to
        /// Update.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200; //200 ms
        private const float ANIMATION_DELAY_MOVING = 100; //100 ms

        private BowieType bowieType;
        private AnimationType animationType;
        /// <summary>
        /// Column numbers on row 1, shared by idling, walking and stepping toward or away from a
        /// target.
        /// </summary>
        private int[] IDLE_CYCLE = { 1, 2, 3, 4, 5, 6, 7 };
        /// <summary>
        /// Eleven swing frames. Entries 0 to 6 are row 2, columns 1 to 7. Entries 7 to 10 repeat
        /// columns 1 to 4, but MAKING_SWING switches to row 3 when the iterator reaches 7.
        /// </summary>
        private int[] ATTACK_CYCLE = { 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4 };
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Shared by the out-of-combat idle cycle and every combat state that walks row 1, so a
        /// state picks up the cycle wherever the last one left it.
        /// </summary>
        private int idleCycleIterator;
        private int attackCycleIterator;

        /// <summary>
        /// SetStatsByBowieType must run before GenerateRandomTreasure, because the treasure switch
        /// reads bowieType. An alpha of 1 starts the monster fully opaque.
        /// </summary>
        public Bowie(int incMapIndex, int incBowieType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            mapIndex = incMapIndex;
            treasures = new Queue<TreasureType>();
            SetStatsByBowieType(incBowieType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            alpha = 1.0f;
        }

        public override void Load(GraphicsDevice device)
        {
            // Builds the first vertex set. Draw needs vertices to exist, so this has to be called
            // before drawing.
            LoadVertices(device);
        }

        /// <summary>
        /// Runs every tick. In combat, GetNextCombatFrame chooses both the frame and the delay
        /// before the next frame. Outside combat, the idle row cycles on a fixed timer and the quad
        /// is rebuilt only when changed is set.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            if (isInCombat)
            {
                if(isDying == true)
                {
                    // While dying, alpha drops 0.05 per 100 gameTime units, so from 1.0 it needs
                    // about 20 steps, roughly 2000 units, to fade out.
                    if (gameTime >= previousAlphaGT + 100)
                    {
                        if (alpha >= 0.0f)
                            alpha -= 0.05f;

                        previousAlphaGT = gameTime;
                    }
                }

                // A nextFrameDelay of 0 makes the next Update call advance again right away, which
                // combat states use for instant row switches.
                if (gameTime >= previousGT + (nextFrameDelay))
                {
                    GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);
                    previousGT = gameTime;
                }
            }
            else
            {
                if (isAutomoving == true)
                {
                    // Movement advances on every call, while the frame only steps on the idle
                    // timer below.
                    AdvanceToAutomoveDestination();
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        //update animation frame index
                        idleCycleIterator++;
                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                            idleCycleIterator = 0;

                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    }

                    // changed can also be set by UpdateFacing or UpdateAnimationType between
                    // ticks. LoadVertices clears it, so the quad is rebuilt once per change.
                    if (changed == true)
                    {
                        LoadVertices(device);
                    }
                }
                else
                {
                    //only update based on a time check if we're idling
                    if (animationType == AnimationType.IDLE && gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        //update animation frame index
                        idleCycleIterator++;
                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                            idleCycleIterator = 0;

                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        changed = true;
                        previousGT = gameTime;
                    }

                    if (changed == true)
                    {
                        LoadVertices(device);
                    }
                }
            }
        }

        /// <summary>
        /// Runs in two calls per turn. The first call, with hasMoved false, plans a path and either
        /// places the monster directly or keeps the path. A later call, with hasMoved true, hands
        /// the move to MoveMonster. Clearing isActive ends this monster's turn.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            //have not moved yet, lets find a path to our destination
            if (hasMoved == false)
            {
                //find the closest dwarf to moveto
                Pathfinder pf = new Pathfinder(mapIndex, PathType.TO_DWARF);

                if(pf.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex) == true)
                {
                    currentPath = pf.GetSuccessfulPath();
                    // The monster leaves its current hex before any move, so that hex re-evaluates
                    // which monster owns it.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();
                    int firstDwarfCrossing = -1;
                    // Only nodes 0 to movesRemaining inclusive are scanned, so the path must hold
                    // at least movesRemaining + 1 nodes. firstDwarfCrossing left at -1 means no
                    // dwarf hex was found in that range.
                    for (int i = 0; i <= movesRemaining; i++)
                    {
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count > 0)
                        {
                            firstDwarfCrossing = currentPath.nodes[i];
                            break;
                        }
                    }

                    // With no dwarf in range, the monster jumps straight to node movesRemaining.
                    // JARETH starts with movesRemaining 0, so it checks only nodes[0] and is
                    // placed there. If a dwarf is found, currentPath is kept and isActive is left
                    // unchanged, so the next call goes through MoveMonster.
                    if (firstDwarfCrossing == -1)
                    {
                        int moveTo = currentPath.nodes[movesRemaining];
                        AddMonsterToHex(playableHexes[moveTo], moveTo, index, monsters, dd.randomClass);
                        currentPath = null;
                        isActive = false;
                    }
                }
                else
                {
                    // When no path is found, the turn ends with the monster still removed from its
                    // old hex.
                    currentPath = null;
                    isActive = false;
                }

                // Set on both outcomes, so every later call this turn takes the MoveMonster
                // branch.
                hasMoved = true;
            }
            else
            {
                // MoveMonster returning true ends the turn and drops the path.
                if(MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData) == true)
                {
                    currentPath = null;
                    isActive = false;
                }
            }
        }

        /// <summary>
        /// Lights the quad with the settings of the tile whose Index equals mapIndex. If no tile in
        /// the list matches, it uses FULL light centred on Vector3.Zero.
        /// </summary>
        public override void Draw(GraphicsDevice device, Texture2D BowieTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            bool found = false;
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, BowieTexture, origin, tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    found = true;
                    break;
                }
            }

            if(found == false)
            {
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, BowieTexture, origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);
            }

            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Non-premultiplied blending is what lets the alpha fade and transparent sprite
                // texels show through. The state is put back to Opaque after the passes so later
                // opaque draws are not blended.
                device.BlendState = BlendState.NonPremultiplied;
                // Six vertices as a TriangleList form exactly two triangles, which is the
                // primitive count passed here.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);
            }

            device.BlendState = BlendState.Opaque;
        }

        public override void UpdateAnimationType(int newAnimationType)
        {
            // Repeating the current type does nothing, so its frame position is not reset.
            if (animationType != (AnimationType)newAnimationType)
            {
                animationType = (AnimationType)newAnimationType;
                changed = true;

                switch (animationType)
                {
                    case AnimationType.IDLE:
                        // Each type starts at column 1 of its own row: IDLE on row 1, ATTACKING on
                        // row 2, GETTING_HIT on row 4.
                        textureIndexX = 1.0f;
                        textureIndexY = 1.0f;
                        break;
                    // MOVING leaves the current cell as is. GetNextCombatFrame later moves it to
                    // row 1.
                    case AnimationType.MOVING:
                        break;
                    case AnimationType.ATTACKING:
                        textureIndexX = 1.0f;
                        textureIndexY = 2.0f;
                        break;
                    // Because the row is already 4 when entered this way, GetNextCombatFrame skips
                    // its first GETTING_HIT branch, and with it the hurt sound, and goes straight
                    // to the hp check on column 1.
                    case AnimationType.GETTING_HIT:
                        textureIndexX = 1.0f;
                        textureIndexY = 4.0f;
                        break;
                }
            }
        }

        public override int GetAnimationType()
        {
            // Returns the same numbering UpdateAnimationType accepts.
            return (int)animationType;
        }
        public override void UpdateFacing(int newFacing)
        {
            // Only a real change of facing marks the quad for a rebuild. The mirrored texture
            // coordinates are applied in LoadVertices on the next Update.
            if(facing != (Facing)newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        }

        /// <summary>
        /// The first switch sets identity, movement and the starting frame. The second sets combat
        /// numbers from the difficulty. A value that matches no case leaves those fields as they
        /// were, and bowieType stays DONTUSE for any type other than 1.
        /// </summary>
        private void SetStatsByBowieType(int incBowieType, int incIdleOffset, int monsterSaturation)
        {
            switch (incBowieType)
            {
                case 1:
                    bowieType = BowieType.JARETH;
                    this.move = 0;
                    this.movesRemaining = 0;
                    this.textureIndexX = 1.0f;
                    this.textureIndexY = 1.0f;
                    this.animationType = AnimationType.IDLE;
                    this.facing = Facing.LEFT;
                    this.isVisable = true;
                    break;
            }

            // Each step up in saturation adds 50 hp and 5 to both damage bounds. Crit chance runs
            // 30, 40, 45, 50, 60. For example, HEAVY gives 400 hp and 23 to 67 damage.
            switch (monsterSaturation)
            {
                //very easy
                case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                    hp = 300;
                    maxHp = 300;
                    minDmg = 13;
                    maxDmg = 57;
                    critChance = 30;
                    break;

                    //easy
                case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                    hp = 350;
                    maxHp = 350;
                    minDmg = 18;
                    maxDmg = 62;
                    critChance = 40;
                    break;

                    //medium
                case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                    hp = 400;
                    maxHp = 400;
                    minDmg = 23;
                    maxDmg = 67;
                    critChance = 45;
                    break;

                    //hard
                case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                    hp = 450;
                    maxHp = 450;
                    minDmg = 28;
                    maxDmg = 72;
                    critChance = 50;
                    break;

                    //very hard
                case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                    hp = 500;
                    maxHp = 500;
                    minDmg = 33;
                    maxDmg = 77;
                    critChance = 60;
                    break;
            }
        }

        private void GenerateRandomTreasure(Random randomClass)
        {
            // Next(1, 11) returns 1 to 10 inclusive. Both bonus checks read this same roll, so a
            // bonus gem only comes with a bonus gold.
            int roll = randomClass.Next(1, 11);
            switch (bowieType)
            {
                case BowieType.JARETH:
                    
                    //Gem is a given, and is guaranteed
                    treasures.Enqueue(TreasureType.GEM);

                    //Gold is a given, and is guaranteed
                    treasures.Enqueue(TreasureType.GOLD);

                    //there's a 70% chance of spawning 1 random piece of gold
                    if (roll <= 7)
                    {
                        treasures.Enqueue(TreasureType.GOLD);
                    }

                    //there's a 30% chance of spawning 1 random piece of gems
                    if (roll <= 3)
                    {
                        treasures.Enqueue(TreasureType.GEM);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds a flat quad on Y = 0, width by length, centred on the local origin, as triangles
        /// (0,1,2) and (3,4,5). Each corner takes one edge of the current sheet cell, with U from
        /// (X-1)/7 to X/7 and V from (Y-1)/4 to Y/4.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            vertices = new VertexPositionTexture[6];
            //make front face
            if (facing == Facing.RIGHT)
            {
                vertices[0].Position.X = -width / 2;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length / 2;
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = width / 2;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length / 2;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -width / 2;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length / 2;
                vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = width / 2;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length / 2;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -width / 2;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length / 2;
                vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
                
                vertices[5].Position.X = width / 2;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length / 2;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            else
            {
                vertices[0].Position.X = -width / 2;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length / 2;
                vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = width / 2;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length / 2;
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -width / 2;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length / 2;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = width / 2;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length / 2;
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -width / 2;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length / 2;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[5].Position.X = width / 2;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length / 2;
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            // Clearing changed here is what stops Update from rebuilding the quad again until the
            // next change.
            changed = false;
        }
        /// <summary>
        /// Advances one combat frame. It picks the cell for the current state, may move origin.X,
        /// set nextFrameDelay or switch state, and always rebuilds the vertices at the end.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            // A pending hit overrides whatever state is running, including a swing in progress.
            if (isGettingHit == true && animationType != AnimationType.GETTING_HIT)
                animationType = AnimationType.GETTING_HIT;

            switch (animationType)
            {
                // Walk frames cycle on row 1 every 50 units. Here the iterator wraps first and
                // increments after reading, unlike the idle cycle in Update.
                case AnimationType.MOVING:
                    if (textureIndexY != 1)
                        textureIndexY = 1;

                    if (idleCycleIterator >= IDLE_CYCLE.Length)
                        idleCycleIterator = 0;

                    textureIndexX = IDLE_CYCLE[idleCycleIterator];
                    idleCycleIterator++;
                    nextFrameDelay = 50;
                    break;

                case AnimationType.ATTACKING:
                    // The reset to row 2, column 1 happens only when the row is not 2 and the
                    // column is not 1 at the same time. Otherwise the current frame is held as it
                    // is.
                    if(textureIndexY != 2 && textureIndexX != 1)
                    {
                        textureIndexY = 2;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    break;

                // The first tick only switches to row 1 with no delay. After that, origin.X steps
                // 8 toward the hex centre every 50 units until it is within 75. Example: starting
                // 100 left of centre, it steps to -92, -84, -76 and -68, leaving backMovement at
                // 32.
                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        if (origin.X < curHexCenterXPos - 75)
                        {
                            nextFrameDelay = 50;
                            origin.X += 8;
                            backMovement += 8;
                        }
                        else if (origin.X > curHexCenterXPos + 75)
                        {
                            nextFrameDelay = 50;
                            origin.X -= 8;
                            backMovement -= 8;
                        }
                        else
                            animationType = AnimationType.MAKING_SWING;

                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                            idleCycleIterator = 0;

                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        idleCycleIterator++;
                    }
                    break;

                // At 100 units per frame: iterator 0 sets row 2, 4 plays the swing sound, 6 raises
                // isStriking, and 7 moves to row 3. At 11 the swing resets and the state changes
                // to stepping back, which takes one extra tick.
                case AnimationType.MAKING_SWING:
                    if (attackCycleIterator == 0)
                        textureIndexY = 2;

                    if (attackCycleIterator == 7)
                        textureIndexY = 3;

                    if (attackCycleIterator == 4)
                        Utilities.Sound.Combat.Attack.Jareth.Play();

                    if (attackCycleIterator == 6)
                        isStriking = true;
                    
                    // The swing has finished, so the attack flag is cleared and the step back
                    // begins.
                    if (attackCycleIterator >= ATTACK_CYCLE.Length)
                    {
                        attackCycleIterator = 0;
                        textureIndexY = 2;
                        textureIndexX = 1;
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

                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        bool doneMovingBack = false;

                        // Undoes the forward step 4 units per tick, so a backMovement of 32 takes
                        // 8 ticks. The sign tells which way to go back, and 0 means there is
                        // nothing to undo.
                        if (backMovement > 0)
                        {
                            origin.X -= 4;
                            backMovement -= 4;
                            nextFrameDelay = 50;
                            if (backMovement <= 0)
                                doneMovingBack = true;
                        }
                        else if (backMovement < 0)
                        {
                            origin.X += 4;
                            backMovement += 4;
                            nextFrameDelay = 50;
                            if (backMovement >= 0)
                                doneMovingBack = true;
                        }
                        else
                            doneMovingBack = true;

                        // Once back at the start point, the monster holds the row 2, column 1
                        // attack-ready frame.
                        if (doneMovingBack == true)
                        {
                            textureIndexY = 2;
                            textureIndexX = 1;
                            nextFrameDelay = 0;
                            animationType = AnimationType.ATTACKING;
                        }
                        else
                        {
                            if (idleCycleIterator >= IDLE_CYCLE.Length)
                                idleCycleIterator = 0;

                            textureIndexX = IDLE_CYCLE[idleCycleIterator];
                            idleCycleIterator++;
                        }
                    }
                    break;
                case AnimationType.GETTING_HIT:
                    // The first tick plays the hurt sound and shows row 4, column 2 for 500 units.
                    // The next tick resolves the hit.
                    if (textureIndexY != 4)
                    {
                        Utilities.Sound.Combat.Hurt.Jareth.Play();
                        textureIndexY = 4;
                        if (textureIndexX != 2)
                        {
                            textureIndexX = 2;
                        }
                        nextFrameDelay = 500;
                    }
                    else
                    {
                        // A column of 1 or 2 resolves the hit. Dying moves to column 3, lowers
                        // origin.Y to 0.3 and sets isDying, which starts the fade in Update.
                        // Column 3 matches no case, so later ticks hold that death frame.
                        switch ((int)textureIndexX)
                        {
                            case 1:
                            case 2:
                                if (hp <= 0)
                                {
                                    isDying = true;
                                    Utilities.Sound.Combat.Death.Jareth.Play();
                                    origin.Y = 0.3f;
                                    textureIndexX = 3;
                                    nextFrameDelay = 600;
                                }
                                else
                                {
                                    textureIndexY = 2;
                                    textureIndexX = 1;
                                    animationType = AnimationType.ATTACKING;
                                    nextFrameDelay = 0;
                                }
                                isGettingHit = false;
                                break;
                        }
                    }
                    break;

                default:
                    // IDLE and any other unlisted type fall back to row 2, column 1 with no delay.
                    textureIndexX = 1;
                    textureIndexY = 2;
                    nextFrameDelay = 0;
                    break;
            }

            LoadVertices(device);
        }
    }
}
