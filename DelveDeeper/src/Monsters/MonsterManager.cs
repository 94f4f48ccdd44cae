/*
 * Keeps the list of monsters in play: it builds each kind with its variant, speed and size, runs
 * the monster turn one monster at a time, animates them, draws them in height-based passes, and
 * sets off particle poofs when they die. A monster turn starts with StartMonsterTurn, which
 * restores move points and activates the monster at index 0. Each later Update call then advances
 * that monster and passes control down the list once the monster clears its isActive flag.
 * Textures and the poof effect are static fields set up by Load, so Load has to run before Update
 * or any draw call. Monsters and hexes refer to each other by list position, so removing dead
 * monsters renumbers the survivors and rebuilds every hex's monster list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Owns the monster list and the turn cursor into it. Drawing relies on static textures that
    /// are shared by all instances.
    /// </summary>
    public class MonsterManager
    {
        /// <summary>
        /// A monster's position in this list is the number stored in its index field and in
        /// PlayHex.Monsters. After monsters are removed, UpdateIndices brings those numbers back in
        /// line with the list.
        /// </summary>
        public List<Monster> monsters;

        /// <summary>
        /// Static, so all MonsterManager instances share one set of poofs. It stays null until Load
        /// creates it, and Update and both poof draw methods call through it.
        /// </summary>
        private static PoofEffect poofEffect;

        //Monster textures

        private static Texture2D slimeTexture;
        /// <summary>
        /// Textures are chosen per kind, not per variant: all three slimes use slimeTexture and all
        /// three goblins use goblinTexture. Draw and DrawDyingMobs map each monsterType to one of
        /// these fields.
        /// </summary>
        private static Texture2D goblinTexture;
        private static Texture2D jellyTexture;
        private static Texture2D cubeTexture;
        /// <summary>
        /// This is the texture passed for monsters of type JARETH.
        /// </summary>
        private static Texture2D bowieTexture;
        private static Texture2D darkGuardTexture;
        private static Texture2D darkDivinerTexture;
        private static Texture2D grayRatmancerTexture;
        private static Texture2D greenRatmancerTexture;
        private static Texture2D mimicTexture;
        private static Texture2D greenDragonTexture;
        private static Texture2D redDragonTexture;
        private static Texture2D blackDragonTexture;
        
        /// <summary>
        /// Index into monsters of the monster whose turn is running. StartMonsterTurn sets it to 0,
        /// and Update resets it to 0 when the last monster finishes.
        /// </summary>
        public int activeMonster;
        /// <summary>
        /// Set by StartMonsterTurn. Update clears it after stepping past the last monster, and
        /// StartMonsterTurn clears it at once when the list is empty.
        /// </summary>
        public bool isMonsterTurn;

        /// <summary>
        /// Starts with an empty list; monsters are added one at a time through
        /// AddSpecificMonsterToHex.
        /// </summary>
        public MonsterManager()
        {
            monsters = new List<Monster>();
        }

        /// <summary>
        /// Copies the texture references from the game object into the static fields and builds the
        /// shared poof effect. Update, the draw methods and the poof draws all read these statics.
        /// </summary>
        public void Load(DelveDeeper dd, ContentManager content)
        {
            slimeTexture = dd.slimeTexture;
            goblinTexture = dd.goblinTexture;
            jellyTexture = dd.jellyTexture;
            cubeTexture = dd.cubeTexture;
            bowieTexture = dd.bowieTexture;
            darkGuardTexture = dd.darkGuardTexture;
            darkDivinerTexture = dd.darkDivinerTexture;
            grayRatmancerTexture = dd.grayRatmancerTexture;
            greenRatmancerTexture = dd.greenRatmancerTexture;
            mimicTexture = dd.mimicTexture;
            greenDragonTexture = dd.greenDragonTexture;
            redDragonTexture = dd.redDragonTexture;
            blackDragonTexture = dd.blackDragonTexture;

            // Creating a new PoofEffect here replaces the previous one, so calling Load again
            // drops any poofs already in flight.
            poofEffect = new PoofEffect();
            poofEffect.Load(content);
        }

        /// <summary>
        /// Each call advances at most one step of the monster turn. It then animates every monster
        /// but those in a fight that pauseCombat holds (a tutorial pop-up), starts death poofs for
        /// monsters that have begun dying, and steps the poof particles.
        /// </summary>
        public void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, DelveDeeper dd, Matrix curView, Matrix curProj, PlayersData playerData, bool pauseCombat)
        {
            // Only the monster at activeMonster takes a turn step. While it leaves isActive true,
            // the same monster is stepped again on the next call.
            if (isMonsterTurn)
            {
                monsters[activeMonster].UpdateActiveMonster(playableHexes, activeMonster, combats, dwarves, map, monsters, dd, playerData);

                if (!monsters[activeMonster].isActive)
                {
                    // Hand-off example with 3 monsters: when index 2 finishes, activeMonster
                    // becomes 3, which is at least Count, so it wraps to 0 and the monster turn
                    // ends. Any smaller value activates the next monster instead.
                    activeMonster++;

                    if (activeMonster >= monsters.Count)
                    {
                        activeMonster = 0;
                        isMonsterTurn = false;
                    }
                    else
                    {
                        // StartMonsterTurn resets only hasMoved and movesRemaining. Clearing
                        // currentPath and hasMoved here, just before isActive is set, gives each
                        // monster a fresh start at the moment its turn begins.
                        monsters[activeMonster].currentPath = null;
                        monsters[activeMonster].hasMoved = false;
                        monsters[activeMonster].isActive = true;
                    }
                }
            }

            // Animation runs for every non-null monster on every call, not just the active one.
            // The exception is monsters marked isInCombat while pauseCombat is true; they freeze
            // until the pause lifts.
            for (int i = 0; i < monsters.Count; i++)
            {
                if (monsters[i] != null && !(pauseCombat && monsters[i].isInCombat))
                {
                    MonsterType monsterType = monsters[i].monsterType;

                    // Dragons use the longer Update overload, which also takes the view and
                    // projection matrices and the shared Random. Every other kind gets only the
                    // device, time and hexes.
                    if (monsterType == MonsterType.BLACK_DRAGON || monsterType == MonsterType.GREEN_DRAGON || monsterType == MonsterType.RED_DRAGON)
                    {
                        monsters[i].Update(device, gameTime, playableHexes, curView, curProj, dd.randomClass);
                    }
                    else
                    {
                        monsters[i].Update(device, gameTime, playableHexes);
                    }
                }
            }

            // check if monster is dying and if it has started the poof generator
            for (int i = 0; i < monsters.Count; i++)
            {
                // hasStartedPoofGenerator latches. Each dying monster therefore emits its poofs
                // once, even if isDying is still set on later calls.
                if (monsters[i].isDying && !monsters[i].hasStartedPoofGenerator)
                {
                    monsters[i].hasStartedPoofGenerator = true;
                    Vector3 monsterPosition = monsters[i].origin;

                    // Poof size follows the monster kind. Each handled kind gets two poofs at the
                    // monster's X and Z, at fixed heights 0.2 and 0.4; origin.Y is not used. A
                    // type not listed here still has its latch set but emits nothing.
                    switch (monsters[i].monsterType)
                    {
                        case MonsterType.GREEN_SLIME:
                        case MonsterType.BLUE_SLIME:
                        case MonsterType.RED_SLIME:
                        case MonsterType.GRAY_GOBLIN:
                        case MonsterType.GREEN_GOBLIN:
                        case MonsterType.DEEP_GOBLIN:
                            poofEffect.AddDeathPoof(device, PoofType.SMALL_MOB, new Vector3(monsterPosition.X, 0.2f, monsterPosition.Z));
                            poofEffect.AddDeathPoof(device, PoofType.SMALL_MOB, new Vector3(monsterPosition.X, 0.4f, monsterPosition.Z));
                            break;

                        case MonsterType.DARK_DIVINER:
                        case MonsterType.DARK_GUARD:
                        case MonsterType.JARETH:
                        case MonsterType.GRAY_RATMANCER:
                        case MonsterType.GREEN_RATMANCER:
                        case MonsterType.MIMIC:
                            poofEffect.AddDeathPoof(device, PoofType.MEDIUM_MOB, new Vector3(monsterPosition.X, 0.2f, monsterPosition.Z));
                            poofEffect.AddDeathPoof(device, PoofType.MEDIUM_MOB, new Vector3(monsterPosition.X, 0.4f, monsterPosition.Z));
                            break;

                        case MonsterType.ROYAL_JELLY:
                        case MonsterType.GELATINOUS_CUBE:
                            poofEffect.AddDeathPoof(device, PoofType.LARGE_MOB, new Vector3(monsterPosition.X, 0.2f, monsterPosition.Z));
                            poofEffect.AddDeathPoof(device, PoofType.LARGE_MOB, new Vector3(monsterPosition.X, 0.4f, monsterPosition.Z));
                            break;
                        case MonsterType.GREEN_DRAGON:
                        case MonsterType.RED_DRAGON:
                        case MonsterType.BLACK_DRAGON:
                            // Dragon poofs are moved 50 units along X according to facing: LEFT
                            // subtracts and any other facing adds. A dragon at X 300 facing LEFT
                            // gets both poofs at X 250.
                            float xValue = 0;
                            if (monsters[i].facing == Monster.Facing.LEFT)
                            {
                                xValue = -50f;
                            }
                            else
                            {
                                xValue = 50f;
                            }
                            poofEffect.AddDeathPoof(device, PoofType.LARGE_MOB, new Vector3(monsterPosition.X + xValue, 0.2f, monsterPosition.Z));
                            poofEffect.AddDeathPoof(device, PoofType.LARGE_MOB, new Vector3(monsterPosition.X + xValue, 0.4f, monsterPosition.Z));
                            break;
                    }
                }
            }

            // Poof particles advance on every call, whether or not it is the monster turn or
            // combat is paused.
            poofEffect.Update(gameTime, curView, curProj, dd.randomClass);
        }

        /// <summary>
        /// Draws the monsters whose origin lies inside the X/Z rectangle. drawStairs picks one
        /// height group: true draws monsters at Y 0.1, false draws those at Y 0.5. Monsters at Y
        /// 0.3 are left to DrawDyingMobs.
        /// </summary>
        public void Draw(GraphicsDevice device, TileEffectManager tileEffectIncidentals, bool drawStairs, List<Tile> tiles, float minX, float maxX, float minZ, float maxZ, Random randomClass)
        {
            if (drawStairs)
            {
                for (int i = 0; i < monsters.Count; i++)
                {
                    // The bounds are inclusive. With minX 0 and maxX 1000, a monster at X 1000 is
                    // drawn and one at X 1200 is skipped.
                    if (monsters[i].origin.X < minX || monsters[i].origin.X > maxX ||
                        monsters[i].origin.Z < minZ || monsters[i].origin.Z > maxZ)
                    {
                        continue;
                    }

                    // The height test is exact float equality with the literal. Only monsters
                    // whose origin.Y was assigned exactly 0.1f are drawn in this pass.
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f)
                    {
                        // Slimes and goblins are tested in their own if blocks, and the other
                        // kinds in the else-if chain below. The type tests exclude each other, so
                        // a monster is drawn at most once per pass. A type matching no branch is
                        // not drawn.
                        if (monsters[i].monsterType == MonsterType.BLUE_SLIME || monsters[i].monsterType == MonsterType.GREEN_SLIME || monsters[i].monsterType == MonsterType.RED_SLIME)
                        {
                            monsters[i].Draw(device, slimeTexture, tileEffectIncidentals, tiles);
                        }
                    }
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f)
                    {
                        if (monsters[i].monsterType == MonsterType.GRAY_GOBLIN || monsters[i].monsterType == MonsterType.GREEN_GOBLIN || monsters[i].monsterType == MonsterType.DEEP_GOBLIN)
                        {
                            monsters[i].Draw(device, goblinTexture, tileEffectIncidentals, tiles);
                        }
                    }
                    // Each branch repeats the visibility and height test together with one monster
                    // type, then passes that kind's texture.
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.ROYAL_JELLY)
                    {
                        monsters[i].Draw(device, jellyTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.GELATINOUS_CUBE)
                    {
                        monsters[i].Draw(device, cubeTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.JARETH)
                    {
                        monsters[i].Draw(device, bowieTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.DARK_GUARD)
                    {
                        monsters[i].Draw(device, darkGuardTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.DARK_DIVINER)
                    {
                        monsters[i].Draw(device, darkDivinerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.GRAY_RATMANCER)
                    {
                        monsters[i].Draw(device, grayRatmancerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.GREEN_RATMANCER)
                    {
                        monsters[i].Draw(device, greenRatmancerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.MIMIC)
                    {
                        monsters[i].Draw(device, mimicTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.GREEN_DRAGON)
                    {
                        // The three dragon types use the Draw overload that also takes
                        // randomClass.
                        monsters[i].Draw(device, greenDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.RED_DRAGON)
                    {
                        monsters[i].Draw(device, redDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.1f && monsters[i].monsterType == MonsterType.BLACK_DRAGON)
                    {
                        monsters[i].Draw(device, blackDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                }
            }
            else
            {
                // This branch mirrors the one above but selects monsters at height 0.5. The same
                // inclusive rectangle cull applies first.
                for (int i = 0; i < monsters.Count; i++)
                {
                    //Check to see if in visable range.
                    if (monsters[i].origin.X < minX || monsters[i].origin.X > maxX ||
                        monsters[i].origin.Z < minZ || monsters[i].origin.Z > maxZ)
                    {
                        continue;
                    }

                    // Exact match on 0.5f; a monster at any other height is skipped in this pass.
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f)
                    {
                        if (monsters[i].monsterType == MonsterType.BLUE_SLIME || monsters[i].monsterType == MonsterType.GREEN_SLIME || monsters[i].monsterType == MonsterType.RED_SLIME)
                        {
                            monsters[i].Draw(device, slimeTexture, tileEffectIncidentals, tiles);
                        }
                    }
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f)
                    {
                        if (monsters[i].monsterType == MonsterType.GRAY_GOBLIN || monsters[i].monsterType == MonsterType.GREEN_GOBLIN || monsters[i].monsterType == MonsterType.DEEP_GOBLIN)
                        {
                            monsters[i].Draw(device, goblinTexture, tileEffectIncidentals, tiles);
                        }
                    }
                    if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f && monsters[i].monsterType == MonsterType.ROYAL_JELLY)
                    {
                        monsters[i].Draw(device, jellyTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.GELATINOUS_CUBE)
                    {
                        monsters[i].Draw(device, cubeTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.JARETH)
                    {
                        monsters[i].Draw(device, bowieTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.DARK_GUARD)
                    {
                        monsters[i].Draw(device, darkGuardTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.DARK_DIVINER)
                    {
                        monsters[i].Draw(device, darkDivinerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.GRAY_RATMANCER)
                    {
                        monsters[i].Draw(device, grayRatmancerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.GREEN_RATMANCER)
                    {
                        monsters[i].Draw(device, greenRatmancerTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.MIMIC)
                    {
                        monsters[i].Draw(device, mimicTexture, tileEffectIncidentals, tiles);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f  && monsters[i].monsterType == MonsterType.GREEN_DRAGON)
                    {
                        monsters[i].Draw(device, greenDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f && monsters[i].monsterType == MonsterType.RED_DRAGON)
                    {
                        monsters[i].Draw(device, redDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                    else if (monsters[i].isVisable && monsters[i].origin.Y == 0.5f && monsters[i].monsterType == MonsterType.BLACK_DRAGON)
                    {
                        monsters[i].Draw(device, blackDragonTexture, tileEffectIncidentals, tiles, randomClass);
                    }
                }
            }
        }

        /// <summary>
        /// Draws visible monsters whose origin.Y is exactly 0.3, using the same type-to-texture
        /// mapping as Draw. Unlike Draw, it applies no X/Z bounds, so every such monster on the map
        /// is drawn.
        /// </summary>
        public void DrawDyingMobs(GraphicsDevice device, TileEffectManager tileEffectIncidentals, List<Tile> tiles, Random randomClass)
        {
            for (int i = 0; i < monsters.Count; i++)
            {
                // The monster is chosen only by visibility and this height; nothing here reads
                // isDying.
                if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f)
                {
                    if (monsters[i].monsterType == MonsterType.BLUE_SLIME || monsters[i].monsterType == MonsterType.GREEN_SLIME || monsters[i].monsterType == MonsterType.RED_SLIME)
                    {
                        monsters[i].Draw(device, slimeTexture, tileEffectIncidentals, tiles);
                    }
                }
                if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f)
                {
                    if (monsters[i].monsterType == MonsterType.GRAY_GOBLIN || monsters[i].monsterType == MonsterType.GREEN_GOBLIN || monsters[i].monsterType == MonsterType.DEEP_GOBLIN)
                    {
                        monsters[i].Draw(device, goblinTexture, tileEffectIncidentals, tiles);
                    }
                }
                if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f && monsters[i].monsterType == MonsterType.ROYAL_JELLY)
                {
                    monsters[i].Draw(device, jellyTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.GELATINOUS_CUBE)
                {
                    monsters[i].Draw(device, cubeTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.JARETH)
                {
                    monsters[i].Draw(device, bowieTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.DARK_GUARD)
                {
                    monsters[i].Draw(device, darkGuardTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.DARK_DIVINER)
                {
                    monsters[i].Draw(device, darkDivinerTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.GRAY_RATMANCER)
                {
                    monsters[i].Draw(device, grayRatmancerTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.GREEN_RATMANCER)
                {
                    monsters[i].Draw(device, greenRatmancerTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.MIMIC)
                {
                    monsters[i].Draw(device, mimicTexture, tileEffectIncidentals, tiles);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.GREEN_DRAGON)
                {
                    monsters[i].Draw(device, greenDragonTexture, tileEffectIncidentals, tiles, randomClass);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.RED_DRAGON)
                {
                    monsters[i].Draw(device, redDragonTexture, tileEffectIncidentals, tiles, randomClass);
                }
                else if (monsters[i].isVisable && monsters[i].origin.Y == 0.3f  && monsters[i].monsterType == MonsterType.BLACK_DRAGON)
                {
                    monsters[i].Draw(device, blackDragonTexture, tileEffectIncidentals, tiles, randomClass);
                }
            }
        }

        /// <summary>
        /// Both poof draw methods call the same shared effect and differ only in the boolean: false
        /// here, true in DrawFrontPoofs. PoofEffect.Draw uses that flag with camDepthY to choose
        /// what to render in each pass.
        /// </summary>
        public void DrawRearPoofs(GraphicsDevice device, int camDepthY, Random randomClass)
        {
            poofEffect.Draw(device, camDepthY, false, randomClass);
        }

        public void DrawFrontPoofs(GraphicsDevice device, int camDepthY, Random randomClass)
        {
            poofEffect.Draw(device, camDepthY, true, randomClass);
        }

        /// <summary>
        /// Opens a monster turn: it restores every monster's moves and activates the first one.
        /// Update then carries the turn through the rest of the list.
        /// </summary>
        public void StartMonsterTurn()
        {
            isMonsterTurn = true;
            activeMonster = 0;

            if (monsters.Count > 0)
            {
                for (int i = 0; i < monsters.Count; i++)
                {
                    monsters[i].hasMoved = false;
                    // The remaining move budget is refilled from each monster's move stat at the
                    // start of every turn.
                    monsters[i].movesRemaining = monsters[i].move;
                }

                // Only the first monster is activated here. Later ones are activated by Update as
                // each predecessor clears isActive.
                monsters[activeMonster].isActive = true;
            }
            else
            {
                // With no monsters the turn closes at once, so Update never indexes into an empty
                // list.
                isMonsterTurn = false;
            }
        }
        //removes any monster from monster list whose hp gets to 0
        public void RemoveDeadMonsters(List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, DelveDeeper dd)
        {
            // Delegates to the private routine that removes the dead monsters and, if any were
            // removed, renumbers the survivors and rebuilds the hex monster lists.
            RemoveDeadMonstersAndUpdateIndices(playableHexes, combats, dwarves, dd);
        }

        /// <summary>
        /// Switches every monster to the idle animation. Each monster's previousGT is pulled back
        /// by its own random amount, so the monsters no longer share one starting value.
        /// </summary>
        public void SetToIdle(Random randomClass)
        {
            for (int i = 0; i < monsters.Count; i++)
            {
                monsters[i].UpdateAnimationType((int)Monster.AnimationType.IDLE);
                // Random.Next(1, 200) excludes the upper bound, so the amount subtracted is 1 to
                // 199.
                monsters[i].previousGT = monsters[i].previousGT - randomClass.Next(1, 200);
            }
        }

        /// <summary>
        /// Builds one monster of the requested type and sets its variant number, velocity, length
        /// and width. It loads the monster's graphics, appends it to the list, then names it and
        /// places it in the hex.
        /// </summary>
        public void AddSpecificMonsterToHex(MonsterType monsterType, GraphicsDevice device, ContentManager content, PlayHex playHex, int playHexId, Random randomClass, int monsterSaturation)
        {
            // idleOffset falls between 1 and 3 because Next's upper bound is exclusive. It goes to
            // the monster's constructor.
            int idleOffset = randomClass.Next(1, 4);

            if (monsterType == MonsterType.GREEN_SLIME)
            {
                // The second constructor argument is the variant within the class: green, blue and
                // red slimes are 1, 2 and 3. Their velocity rises from 2.5 to 3 to 3.5 while the
                // 50 by 50 size stays the same.
                Slime slime = new Slime(playHexId, 1, idleOffset, randomClass, monsterSaturation);
                slime.monsterType = MonsterType.GREEN_SLIME;
                slime.velocity = 2.5f;
                slime.length = 50;
                slime.width = 50;
                slime.Load(device);
                monsters.Add(slime);
            }
            else if (monsterType == MonsterType.BLUE_SLIME)
            {
                Slime slime = new Slime(playHexId, 2, idleOffset, randomClass, monsterSaturation);
                slime.monsterType = MonsterType.BLUE_SLIME;
                slime.velocity = 3;
                slime.length = 50;
                slime.width = 50;
                slime.Load(device);
                monsters.Add(slime);
            }
            else if (monsterType == MonsterType.RED_SLIME)
            {
                Slime slime = new Slime(playHexId, 3, idleOffset, randomClass, monsterSaturation);
                slime.monsterType = MonsterType.RED_SLIME;
                slime.velocity = 3.5f;
                slime.length = 50;
                slime.width = 50;
                slime.Load(device);
                monsters.Add(slime);
            }
            else if (monsterType == MonsterType.GRAY_GOBLIN)
            {
                // Goblins follow the same pattern: gray, green and deep are variants 1 to 3, with
                // velocities 5, 5.5 and 6 and a 60 by 60 size.
                Goblin goblin = new Goblin( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                goblin.monsterType = MonsterType.GRAY_GOBLIN;
                goblin.velocity = 5;
                goblin.length = 60;
                goblin.width = 60;
                goblin.Load(device);
                monsters.Add(goblin);
            }
            else if (monsterType == MonsterType.GREEN_GOBLIN)
            {
                Goblin goblin = new Goblin( playHexId, 2, idleOffset, randomClass, monsterSaturation);
                goblin.monsterType = MonsterType.GREEN_GOBLIN;
                goblin.velocity = 5.5f;
                goblin.length = 60;
                goblin.width = 60;
                goblin.Load(device);
                monsters.Add(goblin);
            }
            else if (monsterType == MonsterType.DEEP_GOBLIN)
            {
                Goblin goblin = new Goblin( playHexId, 3, idleOffset, randomClass, monsterSaturation);
                goblin.monsterType = MonsterType.DEEP_GOBLIN;
                goblin.velocity = 6;
                goblin.length = 60;
                goblin.width = 60;
                goblin.Load(device);
                monsters.Add(goblin);
            }
            else if (monsterType == MonsterType.ROYAL_JELLY)
            {
                // Both jelly-type monsters are built from the Cube class: ROYAL_JELLY is variant 1
                // and GELATINOUS_CUBE is variant 2. Both share a length of 100 and a width of 150,
                // and the cube's velocity is slightly lower.
                Cube cube = new Cube( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                cube.monsterType = MonsterType.ROYAL_JELLY;
                cube.velocity = 2.5f;
                cube.length = 100;
                cube.width = 150;
                cube.Load(device);
                monsters.Add(cube);
            }
            else if (monsterType == MonsterType.GELATINOUS_CUBE)
            {
                Cube cube = new Cube( playHexId, 2, idleOffset, randomClass, monsterSaturation);
                cube.monsterType = MonsterType.GELATINOUS_CUBE;
                cube.velocity = 2f;
                cube.length = 100;
                cube.width = 150;
                cube.Load(device);
                monsters.Add(cube);
            }
            else if (monsterType == MonsterType.JARETH)
            {
                // JARETH is built as a Bowie with velocity 0. Draw gives it bowieTexture.
                Bowie bowie = new Bowie( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                bowie.monsterType = MonsterType.JARETH;
                bowie.velocity = 0;
                bowie.length = 80;
                bowie.width = 100;
                bowie.Load(device);
                monsters.Add(bowie);
            }
            else if (monsterType == MonsterType.DARK_GUARD)
            {
                // DarkGuard and DarkDiviner each have a single variant. They share length 80 but
                // have different widths and velocities.
                DarkGuard darkGuard = new DarkGuard( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                darkGuard.monsterType = MonsterType.DARK_GUARD;
                darkGuard.velocity = 4;
                darkGuard.length = 80;
                darkGuard.width = 100;
                darkGuard.Load(device);
                monsters.Add(darkGuard);
            }
            else if (monsterType == MonsterType.DARK_DIVINER)
            {
                DarkDiviner darkDiviner = new DarkDiviner( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                darkDiviner.monsterType = MonsterType.DARK_DIVINER;
                darkDiviner.velocity = 3.5f;
                darkDiviner.length = 80;
                darkDiviner.width = 200;
                darkDiviner.Load(device);
                monsters.Add(darkDiviner);
            }
            else if (monsterType == MonsterType.GRAY_RATMANCER)
            {
                // Gray and green ratmancers are variants 1 and 2 of Ratmancer, with velocities 4
                // and 4.5 and a 75 by 200 size.
                Ratmancer ratmancer = new Ratmancer( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                ratmancer.monsterType = MonsterType.GRAY_RATMANCER;
                ratmancer.velocity = 4;
                ratmancer.length = 75;
                ratmancer.width = 200;
                ratmancer.Load(device);
                monsters.Add(ratmancer);
            }
            else if (monsterType == MonsterType.GREEN_RATMANCER)
            {
                Ratmancer ratmancer = new Ratmancer( playHexId, 2, idleOffset, randomClass, monsterSaturation);
                ratmancer.monsterType = MonsterType.GREEN_RATMANCER;
                ratmancer.velocity = 4.5f;
                ratmancer.length = 75;
                ratmancer.width = 200;
                ratmancer.Load(device);
                monsters.Add(ratmancer);
            }
            else if (monsterType == MonsterType.MIMIC)
            {
                Mimic mimic = new Mimic( playHexId, 1, idleOffset, randomClass, monsterSaturation);
                mimic.monsterType = MonsterType.MIMIC;
                // Mimics, JARETH and all dragons are given velocity 0.
                mimic.velocity = 0;
                mimic.length = 100;
                mimic.width = 100;
                mimic.Load(device);
                monsters.Add(mimic);
            }
            else if (monsterType == MonsterType.GREEN_DRAGON)
            {
                // Dragons are the only kind whose Load also takes the ContentManager. Green, red
                // and black are variants 1, 2 and 3.
                Dragon dragon = new Dragon(playHexId, 1, idleOffset, randomClass, monsterSaturation);
                dragon.monsterType = MonsterType.GREEN_DRAGON;
                dragon.velocity = 0;
                dragon.length = 150;
                dragon.width = 200;
                dragon.Load(device, content);
                monsters.Add(dragon);
            }
            else if (monsterType == MonsterType.RED_DRAGON)
            {
                Dragon dragon = new Dragon(playHexId, 2, idleOffset, randomClass, monsterSaturation);
                dragon.monsterType = MonsterType.RED_DRAGON;
                dragon.velocity = 0;
                dragon.length = 150;
                dragon.width = 200;
                dragon.Load(device, content);
                monsters.Add(dragon);
            }
            else if (monsterType == MonsterType.BLACK_DRAGON)
            {
                Dragon dragon = new Dragon(playHexId, 3, idleOffset, randomClass, monsterSaturation);
                dragon.monsterType = MonsterType.BLACK_DRAGON;
                dragon.velocity = 0;
                dragon.length = 150;
                dragon.width = 200;
                dragon.Load(device, content);
                monsters.Add(dragon);
            }

            // Count - 1 is the slot of the monster just appended. That number is also passed to
            // AddMonsterToHex as the monster's list index, along with the list itself.
            monsters[monsters.Count - 1].SetNameByMonsterType();
            monsters[monsters.Count - 1].AddMonsterToHex(playHex, playHexId, monsters.Count - 1, monsters, randomClass);
        }

        //removes any monster from monster list whose hp gets to 0
        private void RemoveDeadMonstersAndUpdateIndices(List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, DelveDeeper dd)
        {
            // RemoveAt shifts later entries down one slot, so i is stepped back to recheck the
            // same slot and numMonsters shrinks to keep the bound. Example with hp [5, 0, 0, 3]:
            // slot 1 is removed twice, leaving [5, 3], and the loop ends after checking 3.
            int numMonsters = monsters.Count;
            bool deletedMonsters = false;

            for (int i = 0; i < numMonsters; i++)
            {
                // hp at or below zero counts as dead, so a monster taken to a negative hp is
                // removed too.
                if (monsters[i].hp <= 0)
                {
                    deletedMonsters = true;
                    monsters.RemoveAt(i);
                    i--;
                    numMonsters--;
                }
            }

            // Renumbering runs only when at least one monster was removed, since otherwise every
            // stored index is already correct.
            if (deletedMonsters)
            {
                UpdateIndices(playableHexes, combats, dwarves, dd);
            }
        }

        /// <summary>
        /// Rebuilds the links from scratch. It empties every hex's Monsters list, then gives each
        /// monster its new list position as index and adds that number to the hex at its mapIndex.
        /// Example: with four monsters, removing index 1 turns the old index 2 into 1, and its hex
        /// now lists 1.
        /// </summary>
        private void UpdateIndices(List<PlayHex> playableHexes, List<Combat.Combat> combats, List<Dwarf> dwarves, DelveDeeper dd)
        {
            //clear all hexes monsters
            for (int i = 0; i < playableHexes.Count; i++)
            {
                playableHexes[i].Monsters.Clear();
            }
            //get index in monsters and update monster index
            for (int i = 0; i < monsters.Count; i++)
            {
                monsters[i].index = i;
                // mapIndex has to be a valid position in playableHexes, because it is used
                // directly to find the hex for each monster.
                playableHexes[monsters[i].mapIndex].Monsters.Add(i);
            }
        }

        /// <summary>
        /// Returns the origin of the monster at activeMonster. After a turn ends, activeMonster is
        /// 0, so this gives the first monster's origin; the list must not be empty.
        /// </summary>
        public Vector3 GetActivePosition()
        {
            return monsters[activeMonster].origin;
        }
    }
}
