/*
 * Implements a goblin enemy: its stats, loot roll, sprite-sheet animation, turn movement and
 * combat animation sequence. The constructor picks stats from the goblin kind and the
 * monster-saturation level, then rolls treasure, a roll that depends on the kind already being
 * set. Update advances animation frames on timers. Whenever the frame or facing changes,
 * LoadVertices rebuilds a textured two-triangle quad cut from a 16-by-3 sprite sheet. In combat,
 * GetNextCombatFrame runs a state machine through approach, swing, retreat, hurt and death frames,
 * timed by nextFrameDelay. UpdateActiveMonster plans a path toward a dwarf on its first call and
 * drives MoveMonster on later calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    public class Goblin : Monster
    {
        /// <summary>
        /// The sprite sheet is a grid of 16 frame columns by 3 rows. textureIndexX and
        /// textureIndexY are 1-based cells in this grid.
        /// </summary>
        private const float NUM_TEXTURES_X = 16;
        private const float NUM_TEXTURES_Y = 3;
        /// <summary>
        /// Time units between frames outside combat: idle frames step every 200, walking frames
        /// every 75.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 75;

        private enum GoblinType
        {
            DONTUSE,
            GRAY,
            GREEN,
            DEEP
        }

        /// <summary>
        /// These values are passed around as ints through UpdateAnimationType and GetAnimationType,
        /// so their order is part of the contract with callers.
        /// </summary>
        private enum AnimationType
        {
            DONTUSE, IDLE, MOVING, ATTACKING,
            GETTING_HIT,
            MOVING_FORWARD_TO_ATTACK,
            MAKING_SWING,
            MOVING_BACKWARD_FROM_ATTACK
        }

        /// <summary>
        /// goblinType decides the sprite-sheet row through textureIndexY (1 gray, 2 green, 3 deep)
        /// and the treasure odds.
        /// </summary>
        Goblin.GoblinType goblinType;
        Goblin.AnimationType animationType;
        /// <summary>
        /// Six vertices for the current frame, rebuilt by LoadVertices and drawn as two triangles.
        /// </summary>
        VertexPositionTexture[] vertices;
        VertexDeclaration vertexDeclaration;

        /// <summary>
        /// incGoblinType selects 1 for gray, 2 for green and 3 for deep. incIdleOffset is added to
        /// the first idle frame.
        /// </summary>
        public Goblin(int incMapIndex, int incGoblinType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            mapIndex = incMapIndex;

            treasures = new Queue<TreasureType>();

            // Order matters here. The treasure roll below switches on goblinType, which this call
            // sets, and treasures must already exist for that roll to enqueue into.
            SetStatsByGoblinType(incGoblinType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);

            isVisable = true;
            alpha = 1.0f;
        }

        public override void Load(GraphicsDevice device)
        {
            LoadVertices(device);
        }

        /// <summary>
        /// In combat, frames come from GetNextCombatFrame on a per-frame delay. Outside combat, the
        /// automove walk and the idle and moving cycles advance here. Vertices are rebuilt only
        /// when changed is set.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            if (isInCombat)
            {
                // While dying, alpha drops by 0.05 every 100 units, so a fade from 1.0 to 0 takes
                // 20 steps, about 2000 units.
                if (isDying && gameTime >= previousAlphaGT + 100)
                {
                    if (alpha >= 0)
                    {
                        alpha -= 0.05f;
                    }

                    previousAlphaGT = gameTime;
                }

                // Each combat frame sets nextFrameDelay, so a delay of 0 makes the next Update
                // advance at once. Once the goblin is dying, frames stop advancing and only the
                // fade above runs.
                if (gameTime >= previousGT + nextFrameDelay)
                {
                    if (!isDying)
                    {
                        GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);
                    }

                    previousGT = gameTime;
                }
            }
            else
            {
                // Automove cycles frames 5 to 10 every 50 units while heading for the destination.
                // It then returns, so the idle and moving cycles below do not also run on this
                // call.
                if (isAutomoving)
                {
                    AdvanceToAutomoveDestination();

                    if (gameTime >= previousGT + nextFrameDelay)
                    {
                        if (textureIndexX == 10)
                        {
                            textureIndexX = 5;
                        }
                        else
                        {
                            textureIndexX++;
                        }

                        changed = true;
                        // This is the same field that combat timing reads, so the value 50 stays
                        // in effect until a combat frame sets its own delay.
                        nextFrameDelay = 50;

                        previousGT = gameTime;
                    }

                    if (changed)
                        LoadVertices(device);

                    return;
                }

                if (animationType == Goblin.AnimationType.IDLE)
                {
                    // Idle cycles frames 1 to 4. Any frame of 4 or above, including a start pushed
                    // past 4 by the idle offset, wraps back to 1.
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        if (textureIndexX >= 4)
                        {
                            textureIndexX = 1;
                        }
                        else
                        {
                            textureIndexX++;
                        }

                        changed = true;
                        previousGT = gameTime;
                    }
                }
                else if (animationType == Goblin.AnimationType.MOVING)
                {
                    // Walking cycles frames 5 through 10, wrapping from 10 back to 5.
                    if (gameTime >= previousGT + ANIMATION_DELAY_MOVING)
                    {
                        if (textureIndexX == 10)
                        {
                            textureIndexX = 5;
                        }
                        else
                        {
                            textureIndexX++;
                        }

                        changed = true;
                        previousGT = gameTime;
                    }
                }
            }

            if (changed)
                LoadVertices(device);
        }

        /// <summary>
        /// Runs over several calls. The first call plans a path and either ends the turn or leaves
        /// currentPath for MoveMonster. Every later call hands off to MoveMonster until it reports
        /// completion, and then the goblin is deactivated.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            if (!hasMoved)
            {
                Pathfinder pathfinder = new Pathfinder(mapIndex, PathType.TO_DWARF);
                if (pathfinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex))
                {
                    currentPath = pathfinder.GetSuccessfulPath();

                    // This happens before the destination is chosen, so the goblin has left its
                    // hex and the hex has re-tested ownership in both the jump case and the
                    // stepped case.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(this.index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    int indexHexWithDwarf = -1;

                    // Scans path nodes 0 through movesRemaining inclusive, so with 3 moves it
                    // checks four nodes. This relies on the path holding at least movesRemaining +
                    // 1 entries. The first node holding any dwarf stops the scan.
                    for (int i = 0; i <= this.movesRemaining; i++)
                    {
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count != 0)
                        {
                            indexHexWithDwarf = currentPath.nodes[i];
                            break;
                        }
                    }

                    // A result of -1 means no dwarf lies within reach, so the goblin jumps straight
                    // to the last reachable node and ends its turn. When a dwarf is found,
                    // currentPath is kept for MoveMonster.
                    if (indexHexWithDwarf == -1)
                    {
                        int moveToIndex = currentPath.nodes[this.movesRemaining];

                        this.AddMonsterToHex(playableHexes[moveToIndex], moveToIndex, this.index, monsters, dd.randomClass);

                        currentPath = null;
                        isActive = false;
                    }
                }
                else
                {
                    // With no path found the goblin stays where it is and its turn ends.
                    currentPath = null;
                    isActive = false;
                }

                // This is set in every outcome, so the next call goes to MoveMonster even when the
                // turn has already ended.
                hasMoved = true;
            }
            else
            {
                if (MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData))
                {
                    currentPath = null;
                    isActive = false;
                }
            }
        }

        /// <summary>
        /// Lighting comes from the tile whose Index matches the goblin's map hex. With no such
        /// tile, drawing falls back to full light and a zero tile center.
        /// </summary>
        public override void Draw(GraphicsDevice device, Texture2D goblinTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            bool drawn = false;

            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, goblinTexture, origin, tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    drawn = true;
                    break;
                }
            }

            if (!drawn)
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, goblinTexture, origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);


            // The blend state is set after pass.Apply so the sprite's transparent texels blend. It
            // is reset to Opaque afterwards for later geometry.
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);
            }


            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// The frame is reset only when the type actually changes, so repeated calls with the same
        /// type do not restart the cycle. Types without a case here, such as the attack-approach
        /// states, keep the current frame.
        /// </summary>
        public override void UpdateAnimationType(int newAnimationType)
        {
            if ((int)this.animationType != newAnimationType)
            {
                this.animationType = (Goblin.AnimationType)newAnimationType;
                this.changed = true;

                switch (this.animationType)
                {
                    case Goblin.AnimationType.IDLE:
                        {
                            this.textureIndexX = 1;
                        } break;
                    case Goblin.AnimationType.MOVING:
                        {
                            this.textureIndexX = 5;
                        } break;
                    case Goblin.AnimationType.ATTACKING:
                        {
                            this.textureIndexX = 11;
                        } break;
                    case Goblin.AnimationType.GETTING_HIT:
                        {
                            this.textureIndexX = 15;
                        } break;
                    default:
                        break;
                }
            }
        }

        public override int GetAnimationType()
        {
            return (int)this.animationType;
        }

        /// <summary>
        /// Setting changed makes the next rebuild of the quad use the texture coordinates mirrored
        /// for the new facing.
        /// </summary>
        public override void UpdateFacing(int newFacing)
        {
            if ((int)this.facing != newFacing)
            {
                this.facing = (Monster.Facing)newFacing;
                this.changed = true;
            }
        }

        /// <summary>
        /// An unknown kind or saturation level leaves the matching fields at their earlier values.
        /// At equal health, green goblins deal more damage than gray ones. Deep goblins get 4 moves
        /// and three to four times the health.
        /// </summary>
        private void SetStatsByGoblinType(int incGoblinType, int incIdleOffset, int monsterSaturation)
        {

            switch (incGoblinType)
            {
                case 1:
                    {
                        goblinType = Goblin.GoblinType.GRAY;
                        this.move = 3;
                        this.movesRemaining = 3;
                        this.textureIndexX = 1 + incIdleOffset;
                        this.textureIndexY = 1;
                        this.animationType = Goblin.AnimationType.IDLE;
                        this.facing = Monster.Facing.LEFT;
                        this.isVisable = true;

                        // Each step up in saturation raises health, both damage bounds and crit
                        // chance. For example, a gray goblin at HEAVY gets 15 hp, 5 to 15 damage
                        // and 20 crit.
                        switch (monsterSaturation)
                        {
                            case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                                this.hp = 10;
                                this.maxHp = 10;
                                this.minDmg = 3;
                                this.maxDmg = 10;
                                this.critChance = 15;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                                this.hp = 12;
                                this.maxHp = 12;
                                this.minDmg = 4;
                                this.maxDmg = 12;
                                this.critChance = 18;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                                this.hp = 15;
                                this.maxHp = 15;
                                this.minDmg = 5;
                                this.maxDmg = 15;
                                this.critChance = 20;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                                this.hp = 18;
                                this.maxHp = 18;
                                this.minDmg = 6;
                                this.maxDmg = 18;
                                this.critChance = 23;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                                this.hp = 20;
                                this.maxHp = 20;
                                this.minDmg = 7;
                                this.maxDmg = 20;
                                this.critChance = 25;
                                break;

                            default:
                                break;
                        }
                    }
                    break;
                case 2:
                    {
                        goblinType = Goblin.GoblinType.GREEN;
                        this.move = 3;
                        this.movesRemaining = 3;
                        this.textureIndexX = 1 + incIdleOffset;
                        this.textureIndexY = 2;
                        this.animationType = Goblin.AnimationType.IDLE;
                        this.facing = Monster.Facing.LEFT;
                        this.isVisable = true;

                        switch (monsterSaturation)
                        {
                            case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                                this.hp = 10;
                                this.maxHp = 10;
                                this.minDmg = 8;
                                this.maxDmg = 15;
                                this.critChance = 20;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                                this.hp = 12;
                                this.maxHp = 12;
                                this.minDmg = 9;
                                this.maxDmg = 18;
                                this.critChance = 23;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                                this.hp = 15;
                                this.maxHp = 15;
                                this.minDmg = 10;
                                this.maxDmg = 20;
                                this.critChance = 25;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                                this.hp = 18;
                                this.maxHp = 18;
                                this.minDmg = 11;
                                this.maxDmg = 23;
                                this.critChance = 28;
                                break;

                            case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                                this.hp = 20;
                                this.maxHp = 20;
                                this.minDmg = 12;
                                this.maxDmg = 25;
                                this.critChance = 30;
                                break;

                            default:
                                break;
                        }
                    }
                    break;
                case 3:
                    {
                        goblinType = Goblin.GoblinType.DEEP;
                        this.move = 4;
                        this.movesRemaining = 4;
                        this.textureIndexX = 1 + incIdleOffset;
                        this.textureIndexY = 3;
                        this.animationType = Goblin.AnimationType.IDLE;
                        this.facing = Monster.Facing.LEFT;
                        this.isVisable = false;

                        switch (monsterSaturation)
                        {
                            case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                                this.hp = 40;
                                this.maxHp = 40;
                                this.minDmg = 15;
                                this.maxDmg = 30;
                                this.critChance = 25;
                                break;
                            case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                                this.hp = 45;
                                this.maxHp = 45;
                                this.minDmg = 18;
                                this.maxDmg = 35;
                                this.critChance = 28;
                                break;
                            case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                                this.hp = 50;
                                this.maxHp = 50;
                                this.minDmg = 20;
                                this.maxDmg = 40;
                                this.critChance = 30;
                                break;
                            case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                                this.hp = 55;
                                this.maxHp = 55;
                                this.minDmg = 23;
                                this.maxDmg = 45;
                                this.critChance = 33;
                                break;
                            case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                                this.hp = 60;
                                this.maxHp = 60;
                                this.minDmg = 25;
                                this.maxDmg = 50;
                                this.critChance = 35;
                                break;

                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Random.Next(1, 11) yields 1 to 10, so gold drops on 30%, 50% or 80% of rolls depending
        /// on the kind. Deep goblins reuse the same roll for gems, so a gem (rolls 1 to 3) always
        /// comes with gold.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int return1To10 = 0;

            switch (goblinType)
            {
                case Goblin.GoblinType.GRAY:
                    return1To10 = randomClass.Next(1, 11);
                    if (return1To10 <= 3)
                        treasures.Enqueue(TreasureType.GOLD);
                    break;
                case Goblin.GoblinType.GREEN:
                    return1To10 = randomClass.Next(1, 11);
                    if (return1To10 <= 5)
                        treasures.Enqueue(TreasureType.GOLD);
                    break;
                case Goblin.GoblinType.DEEP:
                    return1To10 = randomClass.Next(1, 11);
                    if (return1To10 <= 8)
                        treasures.Enqueue(TreasureType.GOLD);
                    if (return1To10 <= 3)
                        treasures.Enqueue(TreasureType.GEM);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a quad in the XZ plane centered on the model origin, with width and length as its
        /// size, from triangles 0-1-2 and 3-4-5. U spans column textureIndexX, from (x-1)/16 to
        /// x/16; for x = 5 that is 0.25 to 0.3125. V spans row textureIndexY, from (y-1)/3 to y/3.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            vertices = new VertexPositionTexture[6];

            // Facing right swaps the two U edges, which mirrors the frame horizontally. The
            // positions are the same in both branches.
            if (this.facing == Monster.Facing.RIGHT)
            {
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5f;
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            else
            {
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5f;
                vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
            }

            // Clearing changed here stops Update from rebuilding again until the next frame
            // change.

            this.changed = false;
        }

        /// <summary>
        /// Advances one step of the combat animation state machine and sets nextFrameDelay, the
        /// time to hold the result. Update calls this only after that delay has passed. A pending
        /// hit overrides whatever state is running, and every path ends by rebuilding the vertices.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            if (this.isGettingHit && this.animationType != Goblin.AnimationType.GETTING_HIT)
            {
                this.animationType = Goblin.AnimationType.GETTING_HIT;
            }

            switch (this.animationType)
            {
                case Goblin.AnimationType.MOVING:
                    {
                        // if not on a moving frame, load first one
                        if (this.textureIndexX < 5 || this.textureIndexX > 11)
                        {
                            this.textureIndexX = 5;
                            nextFrameDelay = 0;
                        }
                        else
                        {
                            // In combat the walk cycle covers frames 5 to 11. From 11 the
                            // increment reaches 12, which wraps to 5.
                            if (this.textureIndexX < 12)
                            {
                                this.textureIndexX++;
                            }
                            if (this.textureIndexX == 12)
                            {
                                this.textureIndexX = 5;
                            }

                            nextFrameDelay = 50;
                        }
                    } break;
                case Goblin.AnimationType.ATTACKING:
                    {
                        // Attacking holds frame 11. Once the frame is 11, this state changes
                        // nothing and leaves nextFrameDelay as it was.
                        if (this.textureIndexX != 11)
                        {
                            this.textureIndexX = 11;
                            nextFrameDelay = 0;
                        }
                    } break;
                case Goblin.AnimationType.MOVING_FORWARD_TO_ATTACK:
                    {
                        if (this.textureIndexX < 5 || this.textureIndexX > 11)
                        {
                            this.textureIndexX = 5;
                            nextFrameDelay = 0;
                        }
                        else
                        {
                            if (this.textureIndexX < 12)
                            {
                                this.textureIndexX++;
                            }
                            if (this.textureIndexX == 12)
                            {
                                this.textureIndexX = 5;
                            }

                            // Steps 10 units per 20-unit frame toward the hex center until within
                            // 6 of it, and records the net shift in backMovement. For example,
                            // with center 100 and origin 70, three steps reach 100 with
                            // backMovement 30, and then the swing starts.
                            if (this.origin.X < curHexCenterXPos - 6f)
                            {
                                nextFrameDelay = 20;
                                this.origin.X += 10;
                                this.backMovement += 10;
                            }
                            else if (this.origin.X > curHexCenterXPos + 6f)
                            {
                                nextFrameDelay = 20;
                                this.origin.X -= 10;
                                this.backMovement -= 10;
                            }
                            else
                            {
                                this.animationType = Goblin.AnimationType.MAKING_SWING;
                            }
                        }
                    } break;
                case Goblin.AnimationType.MAKING_SWING:
                    {
                        // Coming from the approach leaves the frame somewhere in 5 to 11. Any
                        // frame outside 11 to 14 is reset to 11, and the switch below then runs in
                        // the same call.
                        if (this.textureIndexX < 11 || this.textureIndexX > 14)
                        {
                            nextFrameDelay = 100;
                            this.textureIndexX = 11;
                        }

                        // Swing sequence: 11 to 12 (held 150), 12 to 13 with the strike flag and
                        // sound (held 300), 13 to 14 (held 150). From 14 the attack ends and the
                        // retreat begins.
                        switch ((int)this.textureIndexX)
                        {
                            case 11:
                                this.textureIndexX = 12;
                                this.nextFrameDelay = 150;
                                break;
                            case 12:
                                this.isStriking = true;

                                Sound.Combat.Attack.Goblin.Play();

                                this.textureIndexX = 13;
                                this.nextFrameDelay = 300;
                                break;
                            case 13:
                                this.textureIndexX = 14;
                                this.nextFrameDelay = 150;

                                this.LoadVertices(device);
                                break;
                            case 14:
                                // The attack counts as over here, while the retreat animation is
                                // still to play.
                                this.isAttacking = false;
                                this.animationType = Goblin.AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                                break;
                            default:
                                break;
                        }
                    } break;
                case Goblin.AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    {
                        if (this.textureIndexX < 5 || this.textureIndexX > 11)
                        {
                            this.textureIndexX = 5;
                            nextFrameDelay = 0;
                        }
                        else
                        {
                            bool breakout = false;

                            if (this.textureIndexX < 12)
                            {
                                this.textureIndexX++;
                            }
                            if (this.textureIndexX == 12)
                            {
                                this.textureIndexX = 5;
                            }

                            // Undoes the approach in 10-unit steps, following the sign of
                            // backMovement. Continuing the example, 30 falls to 20, 10 and 0,
                            // which returns origin to 70, and the goblin then settles on the
                            // attacking frame. A backMovement of zero ends the retreat at once.
                            if (this.backMovement > 0)
                            {
                                this.origin.X -= 10;
                                this.backMovement -= 10;

                                nextFrameDelay = 20;

                                if (this.backMovement <= 0)
                                    breakout = true;
                            }
                            else if (this.backMovement < 0)
                            {
                                this.origin.X += 10;
                                this.backMovement += 10;

                                nextFrameDelay = 20;

                                if (this.backMovement >= 0)
                                    breakout = true;
                            }
                            else
                            {
                                breakout = true;
                            }

                            if (breakout)
                            {
                                this.textureIndexX = 11;
                                nextFrameDelay = 0;
                                this.animationType = Goblin.AnimationType.ATTACKING;
                            }
                        }
                    } break;
                case Goblin.AnimationType.GETTING_HIT:
                    {
                        // Any frame other than 11 or 15 is first snapped to 11 with no delay, so
                        // the hurt sequence always starts from 11.
                        if (this.textureIndexX != 11 && this.textureIndexX != 15)
                        {
                            this.textureIndexX = 11;
                            nextFrameDelay = 0;
                        }
                        else
                        {
                            switch ((int)this.textureIndexX)
                            {
                                // Frame 15 is held for 600 units before the outcome is decided.
                                case 11:
                                    Sound.Combat.Hurt.Goblin.Play();
                                    this.textureIndexX = 15;
                                    this.nextFrameDelay = 600;
                                    break;
                                case 15:
                                    // At zero or less hp the goblin moves to frame 16 and is
                                    // marked dying, which stops Update from advancing frames and
                                    // starts the alpha fade. Otherwise it goes back to the
                                    // attacking frame.
                                    if (this.hp <= 0)
                                    {
                                        Sound.Combat.Death.Goblin.Play();
                                        isDying = true;
                                        this.origin.Y = 0.3f;
                                        this.textureIndexX = 16;
                                        this.nextFrameDelay = 500;
                                    }
                                    else
                                    {
                                        this.textureIndexX = 11;
                                        this.animationType = Goblin.AnimationType.ATTACKING;
                                        this.nextFrameDelay = 0;
                                    }
                                    // Cleared in both outcomes so the hit override at the top of
                                    // this method does not restart the hurt sequence.
                                    isGettingHit = false;
                                    break;
                                default:
                                    break;
                            }
                        }
                    } break;
                // Idle and any other state not handled above show attack frame 11 in combat.
                default:
                    {
                        this.textureIndexX = 11;
                        nextFrameDelay = 0;
                    } break;
            }

            // Rebuilt on every call so Draw shows whatever frame this step chose.
            this.LoadVertices(device);
        }
    }
}
