/*
 * Runs a stationary mimic monster: the constructor sets its combat stats from a saturation level
 * and fills its treasure queue, and the rest picks sprite frames from a one-row, 12-column strip
 * and rebuilds a textured quad for them. Update advances the animation each tick, using simple
 * loops outside combat and handing over to GetNextCombatFrame in combat, which works as a state
 * machine over textureIndexX, isAttacking, isGettingHit and backMovement. The shared changed flag
 * is set by the setters and cleared by LoadVertices. Vertices exist only after a LoadVertices
 * call, which Load makes. UpdateActiveMonster finds a path on its first call, then hands later
 * calls to MoveMonster.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Monsters
{
    public class Mimic : Monster
    {
        #region Data Members

        #region Constants

        /// <summary>
        /// Columns in the sprite strip, and textureIndexX counts them from 1, so frame n covers U
        /// from (n-1)/12 to n/12. Frame 3, for example, spans 0.1667 to 0.25. The same 12 is reused
        /// as the per-step X offset for the lunge and as the index of the death frame.
        /// </summary>
        const float NUM_TEXTURES_X = 12f;
        const float NUM_TEXTURES_Y = 1f;

        const float ANIMATION_DELAY_IDLE = 200f;
        /// <summary>
        /// Frame delay applied when an attack starts at frame 4.
        /// </summary>
        const float ANIMATION_DELAY_MOVING = 100f;

        #endregion

        /// <summary>
        /// Only MIMIC is matched by the stat and treasure switches, so a raw value of 0 gets no
        /// stats and no treasure.
        /// </summary>
        private enum MimicType
        {
            DONTUSE = 0, MIMIC
        }

        /// <summary>
        /// Values cross the base-class interface as ints through UpdateAnimationType and
        /// GetAnimationType, so the explicit numbers matter: ATTACKING is 3, GETTING_HIT is 4, and
        /// 2 has no member.
        /// </summary>
        private enum AnimationType
	    {
		    DONTUSE = 0, IDLE, ATTACKING = 3, GETTING_HIT
	    }

        private MimicType mimicType;
        private AnimationType animationType;
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Index into ATTACK_CYCLE. It is post-incremented, so after frame 4 is shown it reads 1,
        /// and after frame 7 it reads 4.
        /// </summary>
        private int attackCycleIterator;
        /// <summary>
        /// Index into ATTACK_RETURN. It is pre-incremented from 0, so the walk back shows frame 3
        /// first, then 2, 3, and so on.
        /// </summary>
        private int attackReturnIterator;
        /// <summary>
        /// Lunge frames played in order. After the sixth, the frame drops to 3, which sends the
        /// next call into the return branch.
        /// </summary>
        private int[] ATTACK_CYCLE = new int[] { 4, 5, 6, 7, 8, 9 };
        private int[] ATTACK_RETURN = new int[] { 2, 3 };

        #endregion

        #region Methods

        #region Consructors

        /// <summary>
        /// SetStatsByMimicType must run before GenerateRandomTreasure, because the treasure switch
        /// reads the mimicType it sets. The queue must exist before anything is enqueued.
        /// </summary>
        public Mimic(int incMapIndex, int incMimicType, int incIdleOffset,
            Random randomClass, int monsterSaturation)
            : base()
        {
            mapIndex = incMapIndex;
            treasures = new Queue<TreasureType>();
            SetStatsByMimicType(incMimicType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            alpha = 1f;
        }

        #endregion

        public override void Load(GraphicsDevice device)
        {
		    LoadVertices(device);
        }

        /// <summary>
        /// Combat animation is paced by previousGT + nextFrameDelay, so a delay of 0 advances a
        /// frame on every Update call.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            if (isInCombat)
		    {
			    if (isDying == true)
			    {
				    // The dying fade lowers alpha by 0.05 every 100 ms while alpha is still at
				    // least 0.
				    if (gameTime >= previousAlphaGT + 100)
				    {
					    if (alpha >= 0)
						    alpha -= .05f;
					    previousAlphaGT = gameTime;
				    }
			    }

			    if (gameTime >= previousGT + nextFrameDelay)
			    {
				    // The hex centre X is the target that the lunge moves origin.X toward.
				    GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);
				    previousGT = gameTime;
			    }
		    }
            else
            {
                // While auto-moving, frames cycle 1, 2, 3, 1 every 50 ms. The early return skips
                // the idle reset below.
                if (isAutomoving)
                {
                    AdvanceToAutomoveDestination();
                    if (gameTime >= previousGT + nextFrameDelay)
                    {
                        if (textureIndexX < 3)
                            ++textureIndexX;
                        else
                            textureIndexX = 1;

                        changed = true;
                        nextFrameDelay = 50;
                        previousGT = gameTime;
                    }
                    if (changed) LoadVertices(device);
                    return;
                }

                // Outside combat, the idle animation is pinned to frame 1.
                if (animationType == AnimationType.IDLE)
                    if (textureIndexX != 1)
                    {
                        textureIndexX = 1;
                        changed = true;
                    }

                if (changed) LoadVertices(device);
            }
        }

        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex,
            List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters,
            DelveDeeper dd, PlayersData playerData)
        {
            // Works in two phases. The first call picks a path and sets hasMoved. Later calls step
            // along it through MoveMonster until that returns true.
            if (hasMoved == false)
            { 
                Pathfinder pf = new Pathfinder(mapIndex, PathType.TO_DWARF);

                if (pf.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex) == true)
                {
                    currentPath = pf.GetSuccessfulPath();
                    // The monster leaves its current hex before being placed or moved elsewhere.
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    int foundIndex = -1;

                    // Checks path nodes 0 through movesRemaining inclusive. With movesRemaining
                    // set to 0 by SetStatsByMimicType, only nodes[0] is checked.
                    for (int i = 0; i <= movesRemaining; ++i)
                        if (playableHexes[currentPath.nodes[i]].Dwarves.Count > 0)
                        {
                            foundIndex = currentPath.nodes[i];
                            break;
                        }

                    // A foundIndex of -1 means no dwarf was reached.
                    if (foundIndex == -1) {

                        // No dwarf was within reach, so the monster is placed on the last
                        // reachable node and its turn ends. When a dwarf is found, currentPath is
                        // kept and isActive stays set for MoveMonster.
                        int destIndex = currentPath.nodes[movesRemaining];
                        AddMonsterToHex(playableHexes[destIndex], destIndex, index,
                            monsters, dd.randomClass);
                        currentPath = null;
                        isActive = false;
                    }
                }
                else
                {
                    // Pathfinding failed: the turn ends without moving.
                    currentPath = null;
                    isActive = false;
                }

                hasMoved = true;
            }
            else
            {
                if (MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData) == true)
                {
                    currentPath = null;
                    isActive = false;
                }
            }
        }

        public override void Draw(GraphicsDevice device, Texture2D mimicTexture,
            TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // The tile under the monster supplies both lighting and the draw position. Without a
            // match, the sprite is drawn fully lit at the world origin.
            bool found = false;

            for (int i = 0; i < tiles.Count; ++i)
                if (tiles[i].Index == mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, mimicTexture, origin,
                                                      tiles[i].Center, isVisable, alpha, Vector4.Zero);
                    found = true;
                    break;
                }

            if (found == false)
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, mimicTexture,
                        origin, Vector3.Zero, isVisable, alpha, Vector4.Zero);

            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();

                // Non-premultiplied blending lets the alpha fade show. Opaque is restored after
                // the passes so later draws are unaffected.
                device.BlendState = BlendState.NonPremultiplied;

                // Two triangles from the six vertices built in LoadVertices.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);


            }
            device.BlendState = BlendState.Opaque;
        }

        public override void UpdateAnimationType(int newAnimationType)
        {
            // Setting changed makes the out-of-combat Update rebuild the quad. An int with no
            // starting frame, such as 2, changes the type but keeps the current frame.
            if ((int)animationType != newAnimationType)
	        {
		        animationType = (AnimationType)newAnimationType;
		        changed = true;

                switch (animationType)
                {
		            case AnimationType.IDLE:
			            textureIndexX = 1;
			            break;
		            case AnimationType.ATTACKING:
			            textureIndexX = 3;
			            break;
		            case AnimationType.GETTING_HIT:
			            textureIndexX = 11;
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
            // A facing change swaps U coordinates in LoadVertices, mirroring the sprite.
            if ((int)facing != newFacing)
            {
                facing = (Facing)newFacing;
                changed = true;
            }
        }

        private void SetStatsByMimicType(int incMimicType, int incIdleOffset, int monsterSaturation)
        {
            // An unknown type sets nothing, so the base-class defaults remain.
            switch (incMimicType)
            {
                case (int)MimicType.MIMIC:
                    mimicType = MimicType.MIMIC;
                    // A move of 0 means the mimic never walks toward dwarves.
                    move = 0;
                    movesRemaining = 0;
                    textureIndexX = 1;
                    textureIndexY = 1;
                    animationType = AnimationType.IDLE;
                    facing = Facing.LEFT;
                    isVisable = true;

                    // Higher saturation raises every stat. An unmatched level leaves hp, damage
                    // and crit at their defaults, while the frame and facing above are still set.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            hp = 90;
                            maxHp = 90;
                            minDmg = 35;
                            maxDmg = 85;
                            critChance = 10;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            hp = 110;
                            maxHp = 110;
                            minDmg = 45;
                            maxDmg = 95;
                            critChance = 15;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            hp = 130;
                            maxHp = 130;
                            minDmg = 55;
                            maxDmg = 105;
                            critChance = 20;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            hp = 150;
                            maxHp = 150;
                            minDmg = 65;
                            maxDmg = 115;
                            critChance = 25;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            hp = 210;
                            maxHp = 210;
                            minDmg = 80;
                            maxDmg = 130;
                            critChance = 30;
                            break;
                        default:
                            break;
                    }

                    break;
            }
        }

        private void GenerateRandomTreasure(Random randomClass)
        {
            int randInt = 0;

            switch (mimicType)
            {
                case MimicType.MIMIC:
                    // Next(1, 11) returns 1 to 10. One gold is always added. A roll of 1 to 7
                    // (70%) adds a second gold, and 1 to 2 (20%) also adds a gem. For example, a
                    // roll of 2 gives GOLD, GOLD, GEM, and a roll of 9 gives a single GOLD.
                    randInt = randomClass.Next(1, 11);
                    treasures.Enqueue(TreasureType.GOLD);
                    
                    if (randInt <= 7)
                        treasures.Enqueue(TreasureType.GOLD);

                    if (randInt <= 2)
                        treasures.Enqueue(TreasureType.GEM);

                    break;
            }
        }

        private void LoadVertices(GraphicsDevice device)
        {
		    // Builds a flat quad at y = 0, centred on the origin, width by length, as triangles
		    // 0-1-2 and 3-4-5. With one row and textureIndexY of 1, V always spans 0 to 1.
		    vertices = new VertexPositionTexture[6];

		    // Facing RIGHT uses n/12 on the left edge and (n-1)/12 on the right, mirroring the
		    // frame.
		    if (facing == Facing.RIGHT)
		    {
			    vertices[0].Position = new Vector3(-width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

			    vertices[1].Position = new Vector3(width * 0.5f, 0.0f, length * 0.5f);
			    vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[2].Position = new Vector3(-width * 0.5f, 0.0f, length * 0.5f);
			    vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[3].Position = new Vector3(width * 0.5f, 0.0f, length * 0.5f);
			    vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[4].Position = new Vector3(-width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

			    vertices[5].Position = new Vector3(width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
		    }
		    else
		    {
			    // Left-facing uses the plain mapping. For frame 3, U runs from 2/12 on the left
			    // edge to 3/12 on the right.
			    vertices[0].Position = new Vector3(-width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[0].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

			    vertices[1].Position = new Vector3(width * 0.5f, 0.0f, length * 0.5f);
			    vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[2].Position = new Vector3(-width * 0.5f, 0.0f, length * 0.5f);
			    vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[3].Position = new Vector3(width * 0.5f, 0.0f, length * 0.5f);
			    vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

			    vertices[4].Position = new Vector3(-width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
			    vertices[4].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;

			    vertices[5].Position = new Vector3(width * 0.5f, 0.0f, -length * 0.5f);
			    vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
			    vertices[5].TextureCoordinate.Y = (textureIndexY - 1) / NUM_TEXTURES_Y;
		    }	

		    // Clearing changed here lets the Update checks skip rebuilding until a setter marks
		    // the quad as changed again.
		    changed = false;
        }

        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
		    // In combat, frame 2 is the resting pose, so frame 1 is bumped to 2.
		    if (textureIndexX == 1 && isInCombat)
			    textureIndexX = 2;

		    if (isAttacking == true)
		    {
			    switch ((int)textureIndexX)
			    {
				    case 1:
				    case 2:
				    case 3:
					    // backMovement of 0 means the mimic is at its home spot, so the lunge
					    // starts at frame 4.
					    if (backMovement == 0)
					    {
                            attackReturnIterator = 0;
						    textureIndexX = 4;
						    nextFrameDelay = ANIMATION_DELAY_MOVING;
						    LoadVertices(device);
					    }
					    else
					    {
						    // Positive backMovement means the lunge moved the mimic toward +X.
						    // Each call steps back 12 with no delay. For example, 36 takes three
						    // calls.
						    if (backMovement > 0)
						    {
							    ++attackReturnIterator;

                                if (attackReturnIterator >= ATTACK_RETURN.Length)
                                    attackReturnIterator = 0;

                                textureIndexX = ATTACK_RETURN[attackReturnIterator];
                                origin.X -= NUM_TEXTURES_X;
                                backMovement -= 12;
                                nextFrameDelay = 0;
						    }
						    else if (backMovement < 0)
						    {
                                ++attackReturnIterator;
                                
                                if (attackReturnIterator >= ATTACK_RETURN.Length)
                                    attackReturnIterator = 0;

                                textureIndexX = ATTACK_RETURN[attackReturnIterator];
							    origin.X += NUM_TEXTURES_X;
							    backMovement += 12;
							    nextFrameDelay = 0;
						    }

						    // Back home: the attack ends on the resting frame 2.
						    if (backMovement == 0)
						    {
                                attackReturnIterator = 0;
							    textureIndexX = 2;
							    nextFrameDelay = 0;
							    LoadVertices(device);
							    isAttacking = false;
						    }
					    }
					    break;
				    case 4:
				    case 5:
				    case 6:
				    case 7:
				    case 8:
				    case 9:
					    // First closes the gap to within 10 of the hex centre, 12 units per call,
					    // and records the displacement in backMovement. For example, starting 40
					    // left of centre, it steps to -28, -16 and -4, leaving backMovement at 36.
					    // The frame does not change during this.
					    LoadVertices(device);

					    if (origin.X < curHexCenterXPos - 10)
					    {
						    nextFrameDelay = 0;
                            origin.X += NUM_TEXTURES_X;
                            backMovement += 12;
						    return;
					    }
                        
					    if (origin.X > curHexCenterXPos + 10  )
					    {
						    nextFrameDelay = 0;
						    origin.X -= NUM_TEXTURES_X;
						    backMovement -= 12;
						    return;
					    }

					    // After frame 9 the cycle restarts, and frame 3 routes the next call into
					    // the walk-back case.
					    if (attackCycleIterator >= ATTACK_CYCLE.Length)
					    {
						    attackCycleIterator = 0;
						    textureIndexX = 3;
					    }
					    else
						    textureIndexX = ATTACK_CYCLE[attackCycleIterator++];

					    nextFrameDelay = 150;

					    nextFrameDelay = 150;
					    LoadVertices(device);

					    // The sound plays when frame 4 is shown, and isStriking is set when frame
					    // 7 is shown.
					    if (attackCycleIterator == 1)
						    Sound.Combat.Attack.Mimic.Play();

					    if (attackCycleIterator == 4)
                            isStriking = true;

					    // When no approach was recorded, isAttacking clears right after the frame
					    // just shown.
					    if (backMovement == 0)
						    isAttacking = false;
					    break;
				    default:
					    // Any frame outside 1 to 9 while attacking falls back to the resting frame
					    // 2.
					    textureIndexX = 2;
					    nextFrameDelay = 0;
					    LoadVertices(device);
					    break;
			    }
		    }
		    else if (isGettingHit == true)
		    {
			    // A hit takes two calls. The first shows frame 11 for 600 ms. The second resolves
			    // it as death, using frame 12 lowered on Y, or as hurt, back to frame 2, then
			    // holds that frame for 500 ms.
			    switch ((int)textureIndexX)
			    {
				    case 11:
					    if (hp <= 0)
					    {
						    isDying = true;
						    Sound.Combat.Death.Mimic.Play();
						    origin.Y = 0.3f;
						    textureIndexX = NUM_TEXTURES_X;
					    }
					    else
					    {
						    Sound.Combat.Hurt.Mimic.Play();
						    textureIndexX = 2;
					    }

					    nextFrameDelay = 500;
					    LoadVertices(device);
					    isGettingHit = false;
					    break;
				    default:
					    textureIndexX = 11;
					    nextFrameDelay = 600;
					    LoadVertices(device);
					    break;
			    }
		    }
		    else if (textureIndexX != 2 && hp > 0)
		    {
			    textureIndexX = 2;
			    nextFrameDelay = 0;
			    LoadVertices(device);
		    }
		    else if (hp <= 0 && textureIndexX != NUM_TEXTURES_X)
		    {
                isDying = true;
                origin.Y = 0.3f;
			    textureIndexX = NUM_TEXTURES_X;
			    nextFrameDelay = 0;
			    LoadVertices(device);
		    }
        }

        #endregion
    }
}
