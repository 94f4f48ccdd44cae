/*
 * Base monster type that holds position, combat stats and state flags, with virtual load, update,
 * draw and animation hooks that do nothing at this level. AddMonsterToHex adds a monster to a hex
 * and lays out every monster in that hex side by side. Each monster is either snapped into place
 * or given an automove target that AdvanceToAutomoveDestination slides it toward. MoveMonster
 * walks currentPath one hex at a time, using IncrementalMovement for each step of motion. On the
 * final hex it either joins or starts a combat through TestForCombat or settles into the hex.
 * Vector3.Zero marks "unset" for origin, currentDestination and automoveDestination, so these
 * fields are tested against zero throughout.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Monsters;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Monsters
{
    public class Monster
    {
        #region constants
        /// <summary>
        /// Z change per unit of X velocity on diagonal moves in IncrementalMovement; with velocity
        /// 2 each diagonal step shifts Z by about 3.43.
        /// </summary>
        public const float RISE_COEFF = 1.714285F;//y=height z=length x=width
        public const float ALPHA_DELAY = 50F;
        #endregion
        public MonsterType monsterType;
        public Facing facing;
        /// <summary>
        /// DONTUSE occupies value 0, so RIGHT and LEFT reach UpdateFacing as 1 and 2.
        /// </summary>
        public enum Facing { DONTUSE, RIGHT, LEFT };
        /// <summary>
        /// IDLE is 1 as an int; MoveMonster passes values from MonsterAnimationType instead, so
        /// both enums feed the same UpdateAnimationType parameter.
        /// </summary>
        public enum AnimationType { DONTUSE, IDLE };
        public string name;
        public float alpha;
        public float textureIndexX;
        public float textureIndexY;
        public float velocity;
        public float width;
        public float length;
        public double previousGT;
        public double previousAlphaGT;
        public double nextFrameDelay;
        /// <summary>
        /// index is this monster's slot in the shared monster list and is the value stored in and
        /// removed from PlayHex.Monsters.
        /// </summary>
        public int backMovement;
        public int index;
        /// <summary>
        /// Index into playableHexes of the hex the monster stands in; -1 until AddMonsterToHex
        /// first sets it.
        /// </summary>
        public int mapIndex = -1;
        public int hp;
        public int maxHp;
        public int minDmg;
        public int maxDmg;
        public int critChance;
        public int move;
        /// <summary>
        /// Counts hex steps still allowed; MoveMonster decrements it each time it starts walking to
        /// a new hex.
        /// </summary>
        public int movesRemaining;
        public bool isVisable;
        public bool isActive;
        public bool isMoving;
        public bool isInCombat;
        public bool isMovingToBattlePosition;
        public bool isAttacking;
        public bool isGettingHit;
        public bool isStriking;
        public bool isDying;
        public bool hasStartedPoofGenerator;
        public bool hasMoved;
        public bool changed;
        public bool isAutomoving;
        /// <summary>
        /// nodes and directions are consumed from the front in parallel, so they must stay the same
        /// length.
        /// </summary>
        public Path currentPath;
        /// <summary>
        /// World position; Vector3.Zero means the monster has never been placed, which makes
        /// AddMonsterToHex snap it rather than automove it.
        /// </summary>
        public Vector3 origin;
        /// <summary>
        /// Target hex center while walking a path; reset to zero on arrival so the next MoveMonster
        /// call takes the next hex step.
        /// </summary>
        public Vector3 currentDestination;
        public Vector3 automoveDestination;
        public Openings currentDirection;
        /// <summary>
        /// Dequeued first-in first-out by RemoveTreasure.
        /// </summary>
        public Queue<TreasureType> treasures;



        #region arrays for generated names

        /// <summary>
        /// Static lists are shared by every monster, so names drawn for one monster come from the
        /// same pool for all; several monster types share one list.
        /// </summary>
        public static NameList goblinNames_ = new NameList(MonsterType.GREEN_GOBLIN);
        public static NameList slimeNames_ = new NameList(MonsterType.GREEN_SLIME);
        public static NameList ratmancerNames_ = new NameList(MonsterType.GRAY_RATMANCER);
        public static NameList darkDivinerNames_ = new NameList(MonsterType.DARK_DIVINER);
        public static NameList darkGuardNames_ = new NameList(MonsterType.DARK_GUARD);
        public static NameList mimicNames_ = new NameList(MonsterType.MIMIC);
        public static NameList bowieNames_ = new NameList(MonsterType.JARETH);
        public static NameList cubeNames_ = new NameList(MonsterType.GELATINOUS_CUBE);
        public static NameList jellyNames_ = new NameList(MonsterType.ROYAL_JELLY);
        public static NameList dragonNames_ = new NameList(MonsterType.RED_DRAGON);

        #endregion

        #region class methods

        /// <summary>
        /// The empty virtual hooks below are meant to be overridden; on a plain Monster they have
        /// no effect.
        /// </summary>
        public virtual void Load(GraphicsDevice device)
        {
        }

        public virtual void Load(GraphicsDevice device, Microsoft.Xna.Framework.Content.ContentManager content)
        {
        }

        public virtual void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
        }

        public virtual void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes, Matrix curView, Matrix curProj, System.Random randomClass)
        {
        }

        public virtual void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {

        }

        public virtual void Draw(GraphicsDevice device, Texture2D monsterTexture, TileEffectManager tileEffect, List<Tile> tiles)
        {
        }

        public virtual void Draw(GraphicsDevice device, Texture2D monsterTexture, TileEffectManager tileEffect, List<Tile> tiles, System.Random randomClass)
        {
        }

        public virtual void UpdateAnimationType(int animationType)
        {
        }

        /// <summary>
        /// Default of 0 matches the DONTUSE value rather than any real animation.
        /// </summary>
        public virtual int GetAnimationType()
        {
            return 0;
        }

        public virtual void UpdateFacing(int facing)
        {
        }

        /// <summary>
        /// Adds this monster to the hex, then recomputes X positions for every monster in it, so
        /// monsters already there may be sent sliding to new slots.
        /// </summary>
        public void AddMonsterToHex(PlayHex playHex, int playHexId, int monsterIndex, List<Monster> monsters, System.Random randomClass)
        {
            // A monster with no hp is never added to a hex list.
            if (hp <= 0)
            {
                return;// monster dead already
            }
            UpdateAnimationType((int)AnimationType.IDLE);
            Vector3 nextDestination = playHex.Center;
            // Added before counting, so monstersInThisHex includes this monster.
            playHex.Monsters.Add(monsterIndex);
            int monstersInThisHex = playHex.Monsters.Count;
            bool isLeftMax = false;
            bool isRightMax = false;
            index = monsterIndex;
            mapIndex = playHexId;
            if (monstersInThisHex > 1)
            {
                float totalWidth = 0;
                float[] spots = new float[monstersInThisHex];
                for (int i = 0; i < monstersInThisHex; i++)
                {
                    totalWidth += monsters[playHex.Monsters[i]].GetSpacingWidthByMonsterType();
                }

                // Neighbours overlap by 25 units; two goblins of width 60 give 60+60-25 = 95
                // total, so leftMost is center-47.5, the first spot is center-17.5 and the second
                // is center+17.5.
                totalWidth -= 25 * (monstersInThisHex - 1);
                float leftMost = playHex.Center.X - (0.5F * totalWidth);

                for (int i = 0; i < monstersInThisHex; i++)
                {
                    if (i == 0)
                    {
                        spots[i] = leftMost + (0.5F * monsters[playHex.Monsters[i]].GetSpacingWidthByMonsterType());
                    }
                    else
                    {
                        spots[i] = spots[i - 1] + (0.5F * (monsters[playHex.Monsters[i]].GetSpacingWidthByMonsterType() + monsters[playHex.Monsters[i - 1]].GetSpacingWidthByMonsterType())) - 25;
                    }
                    float hexCenterX = playHex.Center.X;
                    // Spots are kept within 125 of the center: only the first monster past an edge
                    // snaps to it, and later ones are scattered randomly inside that half.
                    if (spots[i] < hexCenterX - 125)
                    {
                        if (!isLeftMax)
                        {
                            spots[i] = hexCenterX - 125;
                            isLeftMax = true;
                        }
                        else
                        {
                            // Random.Next(0,125) yields 0 to 124, placing the monster between
                            // center-125 and center-1.
                            spots[i] = hexCenterX - 125 + randomClass.Next(0, 125);
                        }
                    }
                    else if (spots[i] > hexCenterX + 125)
                    {
                        if (!isRightMax)
                        {
                            spots[i] = hexCenterX + 125;
                            isRightMax = true;
                        }
                        else
                        {
                            // Random.Next(-125,0) yields -125 to -1, placing the monster between
                            // center and center+124.
                            spots[i] = hexCenterX + 125 + randomClass.Next(-125, 0);
                        }
                    }

                    int thisMonsterIndex = playHex.Monsters[i];
                    nextDestination.X = spots[i];
                    nextDestination.Y = 0.5F;
                    // Z is set to center+52 minus half the monster's length, so a monster of
                    // length 40 rests at center.Z+32; IncrementalMovement compares against this
                    // same resting Z.
                    nextDestination.Z = playHex.Center.Z + 52F - (monsters[playHex.Monsters[i]].length * 0.5f);
                    // An unplaced monster appears at its slot at once; an already placed one is
                    // walked there by AdvanceToAutomoveDestination.
                    if (monsters[thisMonsterIndex].origin.Equals(Vector3.Zero))
                    {
                        monsters[thisMonsterIndex].origin = nextDestination;
                    }
                    else
                    {
                        monsters[thisMonsterIndex].automoveDestination = nextDestination;
                        monsters[thisMonsterIndex].isAutomoving = true;
                    }
                }
            }
            else
            {
                // X stays at the hex center because nextDestination started as a copy of it.
                nextDestination.Y = 0.5F;
                // This single-monster case offsets Z by the same 52 used in the multi-monster
                // layout and in IncrementalMovement.
                nextDestination.Z = nextDestination.Z + (52F - (length * 0.5f));
                if (origin.Equals(Vector3.Zero))
                {
                    origin = nextDestination;
                }
                else
                {
                    automoveDestination = nextDestination;
                    isAutomoving = true;
                }
            }
            // Runs after the Monsters list changes so ownership reflects the new occupant.
            playHex.TestForNewMonsterOwnership();
        }

        /// <summary>
        /// Layout widths used by AddMonsterToHex; any type not listed falls back to 50.
        /// </summary>
        private float GetSpacingWidthByMonsterType()
        {
            switch (monsterType)
            {
                case (MonsterType.GREEN_DRAGON):
                    return 110;
                case (MonsterType.RED_DRAGON):
                    return 110;
                case (MonsterType.BLACK_DRAGON):
                    return 110;
                case (MonsterType.ROYAL_JELLY):
                    return 110;
                case (MonsterType.GELATINOUS_CUBE):
                    return 110;
                case (MonsterType.DARK_DIVINER):
                    return 60;
                case (MonsterType.DARK_GUARD):
                    return 60;
                case (MonsterType.GRAY_GOBLIN):
                    return 60;
                case (MonsterType.GREEN_GOBLIN):
                    return 60;
                case (MonsterType.DEEP_GOBLIN):
                    return 60;
                case (MonsterType.JARETH):
                    return 60;
                case (MonsterType.GRAY_RATMANCER):
                    return 60;
                case (MonsterType.GREEN_RATMANCER):
                    return 60;
                case (MonsterType.MIMIC):
                    return 50;
                case (MonsterType.GREEN_SLIME):
                    return 50;
                case (MonsterType.BLUE_SLIME):
                    return 50;
                case (MonsterType.RED_SLIME):
                    return 50;
            }
            return 50;
        }

        /// <summary>
        /// Returns NONE instead of dequeuing from an empty queue, which would throw.
        /// </summary>
        public TreasureType RemoveTreasure()
        {
            if (treasures.Count > 0)
            {
                return treasures.Dequeue();
            }
            return TreasureType.NONE;
        }

        /// <summary>
        /// Advances one step along currentPath and returns true once the monster has finished
        /// moving (placed in a hex or entered combat), false while it is still in transit.
        /// </summary>
        public bool MoveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            // Any pending automove is cancelled so path movement alone drives origin.
            if ((automoveDestination != Vector3.Zero) || (isAutomoving))
            {
                automoveDestination = Vector3.Zero;
                isAutomoving = false;
            }
            // is time to move to next hex?
            if ((movesRemaining > 0) && currentDestination.Equals(Vector3.Zero))
            {
                // Leaving the current hex: drop this monster from the hex list, clear ownership if
                // it is now empty, then take the front path node as mapIndex.
                playableHexes[mapIndex].Monsters.Remove(index);
                TestForEmptyHex(playableHexes[mapIndex]);
                mapIndex = currentPath.nodes[0];
                currentPath.nodes.RemoveAt(0);
                currentPath.directions.RemoveAt(0);
                // Removing the front node makes the next node the walking target, and the matching
                // directions entry decides how IncrementalMovement moves.
                UpdateAnimationType((int)MonsterAnimationType.Walking);

                // No node left means the path is finished, so the monster ends on mapIndex.
                if (currentPath.nodes.Count == 0)
                {
                    // If the hex is owned by a player, combat takes the monster and it is not
                    // placed in the hex.
                    if (!TestForCombat(playableHexes, mapIndex, monsterIndex, combats, dwarves, dd, playerData))
                    {
                        AddMonsterToHex(playableHexes[mapIndex], mapIndex, monsterIndex, monsters, dd.randomClass);
                    }
                    return true;
                }

                currentDestination = playableHexes[currentPath.nodes[0]].Center;
                currentDirection = currentPath.directions[0];

                movesRemaining--;
            }
            else
            {
                // With no moves left and not walking, the monster stops on the front path node
                // even if more nodes remain.
                if (currentDestination.Equals(Vector3.Zero))
                {
                    playableHexes[mapIndex].Monsters.Remove(index);
                    TestForEmptyHex(playableHexes[mapIndex]);
                    mapIndex = currentPath.nodes[0];
                    if (!TestForCombat(playableHexes, mapIndex, monsterIndex, combats, dwarves, dd, playerData))
                    {
                        // The front node is read but not removed here, so currentPath still holds
                        // it afterwards.
                        AddMonsterToHex(playableHexes[currentPath.nodes[0]], currentPath.nodes[0], monsterIndex, monsters, dd.randomClass);
                    }
                    return true;
                }
                else
                {
                    // When IncrementalMovement reports arrival, zeroing currentDestination makes
                    // the next call take the hex-step branch.
                    if (IncrementalMovement(playableHexes))
                    {
                        currentDestination = Vector3.Zero;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Moves origin one velocity step toward currentDestination and returns true on arrival.
        /// LEFT and RIGHT only change X. Each diagonal runs in three phases: an X slide at the
        /// resting Z, then a diagonal leg that shifts Z by RISE_COEFF per step until it is 300 from
        /// rest, then an X slide to the target. The phase is picked by exact float equality of
        /// origin.Z with the resting Z or resting Z ±300, and any other Z means mid-diagonal.
        /// </summary>
        private bool IncrementalMovement(List<PlayHex> playableHexes)
        {
            if (currentDirection == Openings.RIGHT)
            {
                UpdateFacing((int)Facing.RIGHT);
                origin.X += velocity;
                if (origin.X >= currentDestination.X)
                {
                    origin.X = currentDestination.X;
                    return true;
                }
            }
            else if (currentDirection == Openings.LEFT)
            {
                UpdateFacing((int)Facing.LEFT);
                origin.X -= velocity;
                if (origin.X <= currentDestination.X)
                {
                    origin.X = currentDestination.X;
                    return true;
                }
            }
            else if (currentDirection == Openings.UPPERRIGHT)
            {
                // The center of the hex being left (mapIndex) anchors all the phase tests for this
                // direction.
                Vector3 destinationCenter = playableHexes[mapIndex].Center;

                if (destinationCenter.Z + (52F - (length * 0.5f)) == origin.Z)
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    if (origin.X >= destinationCenter.X + 37.5f)
                    {
                        // X is set one step past the 37.5 offset and Z moves one step, so origin.Z
                        // no longer equals the resting Z and the next call takes the diagonal
                        // branch; Y 0.1 is held while on the diagonal.
                        origin.X = destinationCenter.X + 37.5F + velocity;
                        origin.Z -= velocity * RISE_COEFF;
                        origin.Y = 0.1f;
                    }
                }
                else if (destinationCenter.Z + (52F - (length * 0.5f)) - 300 == origin.Z)
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    if (origin.X <= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        return true;
                    }
                }
                else
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    origin.Z -= velocity * RISE_COEFF;
                    // With velocity 2, the 300 Z units take about 88 steps, during which X moves
                    // about 175.
                    if (origin.Z <= destinationCenter.Z - 300 + (52F - (length * 0.5f)))
                    {
                        // Z is clamped to exactly resting Z - 300 so the equality test picks the
                        // final X slide on the next call, and Y returns to 0.5.
                        origin.Z = destinationCenter.Z + (52F - (length * 0.5f)) - 300;
                        origin.Y = 0.5f;
                    }
                }
            }
            else if (currentDirection == Openings.UPPERLEFT)
            {
                // Mirror of UPPERRIGHT: the first slide goes left to center-37.5 and the last
                // slide goes right to the target.
                Vector3 destinationCenter = playableHexes[mapIndex].Center;

                if (destinationCenter.Z + (52F - (length * 0.5f)) == origin.Z)
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    if (origin.X <= destinationCenter.X - 37.5f)
                    {
                        origin.X = destinationCenter.X - 37.5F - velocity;
                        origin.Z -= velocity * RISE_COEFF;
                        origin.Y = 0.1f;
                    }
                }
                else if (destinationCenter.Z + (52F - (length * 0.5f)) - 300 == origin.Z)
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    if (origin.X >= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        return true;
                    }
                }
                else
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    origin.Z -= velocity * RISE_COEFF;
                    if (origin.Z <= destinationCenter.Z - 300 + (52F - (length * 0.5f)))
                    {
                        origin.Z = destinationCenter.Z + (52F - (length * 0.5f)) - 300;
                        origin.Y = 0.5f;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERRIGHT)
            {
                // Lower directions increase Z toward resting Z + 300; LOWERRIGHT first slides left
                // to center-37.5, then moves right along the diagonal.
                Vector3 destinationCenter = playableHexes[mapIndex].Center;

                if (destinationCenter.Z + (52F - (length * 0.5f)) == origin.Z)
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    if (origin.X <= destinationCenter.X - 37.5f)
                    {
                        // X ends a step back inside the 37.5 offset, unlike the upper directions,
                        // and Z moves one step so the diagonal branch follows.
                        origin.X = destinationCenter.X - 37.5F + velocity;
                        origin.Z += velocity * RISE_COEFF;
                        origin.Y = 0.1f;
                    }
                }
                else if (destinationCenter.Z + (52F - (length * 0.5f)) + 300 == origin.Z)
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    if (origin.X >= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        return true;
                    }
                }
                else
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    origin.Z += velocity * RISE_COEFF;
                    if (origin.Z >= destinationCenter.Z + 300 + (52F - (length * 0.5f)))
                    {
                        origin.Z = destinationCenter.Z + (52F - (length * 0.5f)) + 300;
                        origin.Y = 0.5f;
                    }
                }
            }
            else if (currentDirection == Openings.LOWERLEFT)
            {
                // LOWERLEFT first slides right to center+37.5, then moves left along the diagonal.
                Vector3 destinationCenter = playableHexes[mapIndex].Center;

                if (destinationCenter.Z + (52F - (length * 0.5f)) == origin.Z)
                {
                    UpdateFacing((int)Facing.RIGHT);
                    origin.X += velocity;
                    if (origin.X >= destinationCenter.X + 37.5f)
                    {
                        origin.X = destinationCenter.X + 37.5F - velocity;
                        origin.Z += velocity * RISE_COEFF;
                        origin.Y = 0.1f;
                    }
                }
                else if (destinationCenter.Z + (52F - (length * 0.5f)) + 300 == origin.Z)
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    if (origin.X <= currentDestination.X)
                    {
                        origin.X = currentDestination.X;
                        return true;
                    }
                }
                else
                {
                    UpdateFacing((int)Facing.LEFT);
                    origin.X -= velocity;
                    origin.Z += velocity * RISE_COEFF;
                    if (origin.Z >= destinationCenter.Z + 300 + (52F - (length * 0.5f)))
                    {
                        origin.Z = destinationCenter.Z + (52F - (length * 0.5f)) + 300;
                        origin.Y = 0.5f;
                    }
                }
            }
            // Also reached for any direction other than the six handled, so origin does not move.
            return false;
        }

        /// <summary>
        /// Slides only X toward automoveDestination and returns true when done. Y and Z take the
        /// target values on the first call.
        /// </summary>
        public bool AdvanceToAutomoveDestination()
        {
            // A target with X or Z of zero is treated as no target: automove is cleared and
            // reported complete.
            if ((automoveDestination.X == 0) || (automoveDestination.Z == 0))
            {
                isAutomoving = false;
                automoveDestination = Vector3.Zero;
                return true;
            }
            float X = origin.X, goal = automoveDestination.X;
            if (X < goal)
            {
                // A zero velocity falls back to a step of 2 so the slide still ends.
                if (velocity != 0)
                {
                    X += velocity;
                }
                else
                {
                    X += 2;
                }
                UpdateFacing((int)Facing.RIGHT);
                if (X >= goal)
                {
                    X = goal;
                    isAutomoving = false;
                }
            }
            else
            {
                if (velocity != 0)
                {
                    X -= velocity;
                }
                else
                {
                    X -= 2;
                }
                UpdateFacing((int)Facing.LEFT);
                if (X <= goal)
                {
                    X = goal;
                    isAutomoving = false;
                }
            }
            // Rebuilt each call, so Y and Z always equal the target while X converges.
            origin = new Vector3(X, automoveDestination.Y, automoveDestination.Z);
            if (isAutomoving)
            {
                return false;
            }
            // Clearing the target lets MoveMonster and this method see no pending automove.
            automoveDestination = Vector3.Zero;
            return true;
        }

        /// <summary>
        /// Returns false only when the hex is unowned or owned by monsters, telling the caller to
        /// place the monster in the hex; otherwise the monster joins or starts a combat and true is
        /// returned.
        /// </summary>
        public bool TestForCombat(List<PlayHex> playableHexes, int mapIndex, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, DelveDeeper dd, PlayersData playerData)
        {
            PlayerColor hexOwner = playableHexes[mapIndex].Owner;

            if (hexOwner == default(PlayerColor) || hexOwner == PlayerColor.MONSTER)
            {
                return false;
            }
            for (int i = 0; i < combats.Count; i++)
            {
                // A monster fight on the hex is matched by row and column, so entering a hex that
                // monsters are already attacking adds this monster as another attacker; a dwarf
                // fight there has no monster side, so the monster starts its own fight below.
                if (combats[i].Location.X == playableHexes[mapIndex].Row && combats[i].Location.Y == playableHexes[mapIndex].Column
                    && combats[i].CombatType == CombatType.MOB_V_DWARF)
                {
                    combats[i].AddAttacker(this, monsterIndex);
                    return true;
                }
            }
            // The new fight's defence setting comes from how far behind the owning player is.
            int defencesBehind = playerData.GetHowFarBehind(hexOwner);
            Combat.Combat newCombat = new Combat.Combat(playableHexes[mapIndex], hexOwner, defencesBehind);
            newCombat.Init(dd.Content);
            // The attacker is registered under this monster's index field rather than the
            // monsterIndex argument.
            newCombat.AddAttacker(this, index);
            // The whole dwarf list is handed over; Combat decides which dwarves defend.
            newCombat.AddDefenceDwarves(dwarves);
            combats.Add(newCombat);
            return true;
        }

        /// <summary>
        /// Clears hex ownership once its last monster has left.
        /// </summary>
        private void TestForEmptyHex(PlayHex playHex)
        {
            if (playHex.Monsters.Count > 0)
            {
                return;
            }
            playHex.Owner = PlayerColor.NONE;
        }

        /// <summary>
        /// Colour variants of a type draw from the same shared list; a type not listed is named
        /// "Bob".
        /// </summary>
        public void SetNameByMonsterType()
        {
            switch (monsterType)
            {
                case (MonsterType.GREEN_SLIME):
                    name = slimeNames_.GetName();
                    return;
                case (MonsterType.BLUE_SLIME):
                    name = slimeNames_.GetName();
                    return;
                case (MonsterType.RED_SLIME):
                    name = slimeNames_.GetName();
                    return;
                case (MonsterType.GRAY_GOBLIN):
                    name = goblinNames_.GetName();
                    return;
                case (MonsterType.GREEN_GOBLIN):
                    name = goblinNames_.GetName();
                    return;
                case (MonsterType.DEEP_GOBLIN):
                    name = goblinNames_.GetName();
                    return;
                case (MonsterType.ROYAL_JELLY):
                    name = jellyNames_.GetName();
                    return;
                case (MonsterType.GELATINOUS_CUBE):
                    name = cubeNames_.GetName();
                    return;
                case (MonsterType.JARETH):
                    name = bowieNames_.GetName();
                    return;
                case (MonsterType.DARK_GUARD):
                    name = darkGuardNames_.GetName();
                    return;
                case (MonsterType.DARK_DIVINER):
                    name = darkDivinerNames_.GetName();
                    return;
                case (MonsterType.GRAY_RATMANCER):
                    name = ratmancerNames_.GetName();
                    return;
                case (MonsterType.GREEN_RATMANCER):
                    name = ratmancerNames_.GetName();
                    return;
                case (MonsterType.MIMIC):
                    name = mimicNames_.GetName();
                    return;
                case (MonsterType.GREEN_DRAGON):
                    name = dragonNames_.GetName();
                    return;
                case (MonsterType.RED_DRAGON):
                    name = dragonNames_.GetName();
                    return;
                case (MonsterType.BLACK_DRAGON):
                    name = dragonNames_.GetName();
                    return;
            }
            name = "Bob";
        }

        #endregion
    }
}
