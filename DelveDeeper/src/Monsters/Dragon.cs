using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Boss monster in three colours, each with its own sprite sheet, drawn as one textured quad
    /// like the other monsters. It keeps to its lair (move 0, velocity 0) and in combat breathes
    /// fire from where it stands: the breath is a FireballEffect, and Combat makes its strike hit
    /// every opposing dwarf.
    /// </summary>
    public class Dragon : Monster
    {
        /// <summary>
        /// GREEN, RED and BLACK equal the 1-3 passed to the constructor.
        /// </summary>
        private enum DragonType { DONTUSE, GREEN, RED, BLACK };
        /// <summary>
        /// Same numbering as every monster, since Combat and MonsterManager pass these as ints.
        /// </summary>
        private enum AnimationType { DONTUSE, IDLE, MOVING, ATTACKING, GETTING_HIT,
            MOVING_FORWARD_TO_ATTACK, MAKING_SWING, MOVING_BACKWARD_FROM_ATTACK };

        /// <summary>
        /// Each sheet is 4 columns by 3 rows, 1-based: row 1 idle and walking, row 2 the breath
        /// (column 3 is the open mouth), row 3 hurt (column 1) and dead (column 2).
        /// </summary>
        private const float NUM_TEXTURES_X = 4;
        private const float NUM_TEXTURES_Y = 3;

        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 100;

        private DragonType dragonType;
        private AnimationType animationType;
        private FireType fireType;
        private FireballEffect fireballEffect;
        /// <summary>
        /// Camera height taken from the view in Update; the fire's point size scales with it.
        /// </summary>
        private int camPosY;

        private VertexPositionTexture[] vertices;

        public Dragon(int incMapIndex, int incDragonType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            mapIndex = incMapIndex;
            treasures = new Queue<TreasureType>();
            SetStatsByDragonType(incDragonType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            alpha = 1.0f;
        }

        /// <summary>
        /// Dragons alone take the content manager, for their fire.
        /// </summary>
        public override void Load(GraphicsDevice device, ContentManager content)
        {
            fireballEffect = new FireballEffect();
            fireballEffect.Load(content);
            LoadVertices();
        }

        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes, Matrix curView, Matrix curProj, Random randomClass)
        {
            camPosY = (int)Matrix.Invert(curView).Translation.Y;
            fireballEffect.Update(gameTime, curView, curProj, randomClass);

            if (isInCombat)
            {
                // While dying, alpha drops 0.05 every 100 ms, as for the other monsters.
                if (isDying && gameTime >= previousAlphaGT + 100)
                {
                    if (alpha >= 0.0f)
                        alpha -= 0.05f;
                    previousAlphaGT = gameTime;
                }

                if (gameTime >= previousGT + nextFrameDelay)
                {
                    GetNextCombatFrame(device);
                    previousGT = gameTime;
                }
            }
            else
            {
                if (isAutomoving)
                    AdvanceToAutomoveDestination();

                // Idle cycles the four columns of row 1.
                if ((isAutomoving || animationType == AnimationType.IDLE) && gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                {
                    textureIndexY = 1;
                    textureIndexX = textureIndexX % NUM_TEXTURES_X + 1;
                    changed = true;
                    previousGT = gameTime;
                }

                if (changed)
                    LoadVertices();
            }
        }

        /// <summary>
        /// Same turn as every monster: with move 0 only the dragon's own hex is in reach, so it
        /// ends its turn where it stands unless a dwarf is there.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            if (!hasMoved)
            {
                Pathfinder pf = new Pathfinder(mapIndex, PathType.TO_DWARF);

                if (pf.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex))
                {
                    currentPath = pf.GetSuccessfulPath();
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    // -1 means no dwarf within reach.
                    int dwarfHexIndex = -1;
                    for (int i = 0; i <= movesRemaining; i++)
                    {
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count > 0)
                        {
                            dwarfHexIndex = currentPath.nodes[i];
                            break;
                        }
                    }

                    if (dwarfHexIndex == -1)
                    {
                        int endHex = currentPath.nodes[movesRemaining];
                        AddMonsterToHex(playableHexes[endHex], endHex, index, monsters, dd.randomClass);
                        currentPath = null;
                        isActive = false;
                    }
                }
                else
                {
                    currentPath = null;
                    isActive = false;
                }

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
        /// The quad is lit from the tile under the dragon (full light in a fight), and the breath is
        /// drawn over it.
        /// </summary>
        public override void Draw(GraphicsDevice device, Texture2D dragonTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles, Random randomClass)
        {
            bool found = false;
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, dragonTexture, origin, tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, dragonTexture, origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);
            }

            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.BlendState = BlendState.NonPremultiplied;
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);
            }
            device.BlendState = BlendState.Opaque;

            fireballEffect.Draw(device, camPosY, randomClass);
        }

        public override void UpdateAnimationType(int newAnimationType)
        {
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
                }
            }
        }

        public override int GetAnimationType()
        {
            return (int)animationType;
        }

        public override void UpdateFacing(int newFacing)
        {
            if (facing != (Facing)newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        }

        /// <summary>
        /// Black is the strongest. Each saturation step (0-4) adds 50 hp and 5 to both damage
        /// bounds, as for Jareth.
        /// </summary>
        private void SetStatsByDragonType(int incDragonType, int incIdleOffset, int monsterSaturation)
        {
            switch (incDragonType)
            {
                case 1:
                    dragonType = DragonType.GREEN;
                    fireType = FireType.GREEN_DRAGON;
                    hp = 300;
                    minDmg = 10;
                    maxDmg = 30;
                    critChance = 8;
                    break;
                case 2:
                    dragonType = DragonType.RED;
                    fireType = FireType.RED_DRAGON;
                    hp = 400;
                    minDmg = 15;
                    maxDmg = 35;
                    critChance = 10;
                    break;
                case 3:
                    dragonType = DragonType.BLACK;
                    fireType = FireType.BLACK_DRAGON;
                    hp = 500;
                    minDmg = 20;
                    maxDmg = 40;
                    critChance = 12;
                    break;
            }

            hp += 50 * monsterSaturation;
            maxHp = hp;
            minDmg += 5 * monsterSaturation;
            maxDmg += 5 * monsterSaturation;

            move = 0;
            movesRemaining = 0;
            // The random 1-3 offset starts the idle cycle on a different column per dragon.
            textureIndexX = incIdleOffset;
            textureIndexY = 1;
            animationType = AnimationType.IDLE;
            facing = Facing.LEFT;
            isVisable = true;
        }

        /// <summary>
        /// One roll of 1-10 decides the extras, as for the cubes; a roll of 5 or less adds one
        /// more of the colour's best find.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int roll = randomClass.Next(1, 11);
            switch (dragonType)
            {
                case DragonType.GREEN:
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GEM);
                    if (roll <= 5)
                        treasures.Enqueue(TreasureType.GEM);
                    break;
                case DragonType.RED:
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GEM);
                    treasures.Enqueue(TreasureType.GEM);
                    if (roll <= 5)
                        treasures.Enqueue(TreasureType.MITHRIL);
                    break;
                case DragonType.BLACK:
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GOLD);
                    treasures.Enqueue(TreasureType.GEM);
                    treasures.Enqueue(TreasureType.GEM);
                    treasures.Enqueue(TreasureType.MITHRIL);
                    if (roll <= 5)
                        treasures.Enqueue(TreasureType.MITHRIL);
                    break;
            }
        }

        /// <summary>
        /// Flat quad, width by length, on the Y = 0 plane as two triangles. Facing RIGHT swaps the
        /// u edges to mirror the frame. Clears changed.
        /// </summary>
        private void LoadVertices()
        {
            float uLeft = (textureIndexX - 1) / NUM_TEXTURES_X, uRight = textureIndexX / NUM_TEXTURES_X;
            if (facing == Facing.RIGHT)
            {
                float u = uLeft;
                uLeft = uRight;
                uRight = u;
            }
            float vTop = (textureIndexY - 1) / NUM_TEXTURES_Y, vBottom = textureIndexY / NUM_TEXTURES_Y;
            float x = width * 0.5f, z = length * 0.5f;

            vertices = new VertexPositionTexture[6];
            vertices[0] = new VertexPositionTexture(new Vector3(-x, 0, -z), new Vector2(uLeft, vTop));
            vertices[1] = new VertexPositionTexture(new Vector3(x, 0, z), new Vector2(uRight, vBottom));
            vertices[2] = new VertexPositionTexture(new Vector3(-x, 0, z), new Vector2(uLeft, vBottom));
            vertices[3] = new VertexPositionTexture(new Vector3(x, 0, z), new Vector2(uRight, vBottom));
            vertices[4] = new VertexPositionTexture(new Vector3(-x, 0, -z), new Vector2(uLeft, vTop));
            vertices[5] = new VertexPositionTexture(new Vector3(x, 0, -z), new Vector2(uRight, vTop));

            changed = false;
        }

        /// <summary>
        /// One step of the combat animation; nextFrameDelay is the wait before the next step. The
        /// dragon breathes from its place in the line, so it never steps forward or back:
        /// MOVING_FORWARD_TO_ATTACK starts the breath at once and MOVING_BACKWARD_FROM_ATTACK
        /// returns to the attack stance at once.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device)
        {
            // A pending hit overrides whatever is running.
            if (isGettingHit && animationType != AnimationType.GETTING_HIT)
                animationType = AnimationType.GETTING_HIT;

            switch (animationType)
            {
                case AnimationType.MOVING:
                    textureIndexY = 1;
                    textureIndexX = textureIndexX % NUM_TEXTURES_X + 1;
                    nextFrameDelay = ANIMATION_DELAY_MOVING;
                    break;

                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    textureIndexY = 2;
                    textureIndexX = 1;
                    nextFrameDelay = 100;
                    animationType = AnimationType.MAKING_SWING;
                    break;

                case AnimationType.MAKING_SWING:
                    switch ((int)textureIndexX)
                    {
                        case 1:
                            textureIndexX = 2;
                            nextFrameDelay = 100;
                            break;
                        case 2:
                            // The strike and the fire come with the open mouth, which is held while
                            // the breath rolls out from the front of the quad.
                            isStriking = true;
                            Sound.Combat.Attack.Dragon.Play();
                            float mouthX = facing == Facing.LEFT ? origin.X - width * 0.5f : origin.X + width * 0.5f;
                            fireballEffect.AddFireball(device, fireType, new Vector3(mouthX, origin.Y, origin.Z), facing == Facing.LEFT);
                            textureIndexX = 3;
                            nextFrameDelay = 700;
                            break;
                        default:
                            fireballEffect.RemoveTopmostFireballGenerator();
                            textureIndexX = 4;
                            nextFrameDelay = 100;
                            isAttacking = false;
                            animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                            break;
                    }
                    break;

                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    textureIndexY = 2;
                    textureIndexX = 1;
                    nextFrameDelay = 0;
                    animationType = AnimationType.ATTACKING;
                    break;

                case AnimationType.GETTING_HIT:
                    // First step shows the hurt frame for 500 ms; the next decides the outcome.
                    // The dead frame (column 2) matches neither branch, so it stays while alpha
                    // fades.
                    if (textureIndexY != 3)
                    {
                        Sound.Combat.Hurt.Dragon.Play();
                        textureIndexY = 3;
                        textureIndexX = 1;
                        nextFrameDelay = 500;
                    }
                    else if (textureIndexX == 1)
                    {
                        if (hp <= 0)
                        {
                            Sound.Combat.Death.Dragon.Play();
                            isDying = true;
                            origin.Y = 0.3f;
                            textureIndexX = 2;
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
                    }
                    break;

                // IDLE and ATTACKING hold the attack stance.
                default:
                    textureIndexY = 2;
                    textureIndexX = 1;
                    nextFrameDelay = 0;
                    break;
            }

            LoadVertices();
        }
    }
}
