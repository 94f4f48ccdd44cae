/*
 * A hex-map monster whose sprite is cut from a 7-by-4 texture sheet and drawn as one flat textured
 * quad. The constructor sets stats by saturation level and fills a treasure queue, Load builds the
 * first quad, and Draw renders whatever vertices the last rebuild left. Out of combat, Update
 * steps idle, move or automove frames on timers. In combat it hands each due frame to
 * GetNextCombatFrame, a state machine that walks up to the hex centre, swings, walks back, takes
 * hits and dies. UpdateActiveMonster spreads a turn over a pathfinding call and later MoveMonster
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using DelveDeeper.Combat;
using DelveDeeper.Graphics;
using DelveDeeper.GamePhases;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    public class DarkDiviner : Monster
    {
        /// <summary>
        /// The sheet is 7 columns by 4 rows, and textureIndexX and textureIndexY name a 1-based
        /// cell, so column 3 spans u from 2/7 to 3/7 and row 2 spans v from 1/4 to 2/4.
        /// </summary>
        private const float NUM_TEXTURES_X = 7f;
        private const float NUM_TEXTURES_Y = 4f;

        /// <summary>
        /// Delays are compared against differences of gameTime, so they are in its units. Idle
        /// frames advance every 200 and free movement every 100, and the dying fade also steps on
        /// the 100 delay.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200f;
        private const float ANIMATION_DELAY_MOVING = 100f;

        /// <summary>
        /// Values cross the Monster interface as ints through UpdateAnimationType and
        /// GetAnimationType. DONTUSE fills 0, so IDLE is 1, MOVING 2 and so on, and reordering
        /// entries changes the meaning of every int passed in.
        /// </summary>
        private enum AnimationType
        {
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
        /// incDivinerType must equal 1 (DARK_DIVINER) for SetStatsByDivinerType to set movement,
        /// sprite cell and facing.
        /// </summary>
        private enum DarkDivinerType
        {
            DONTUSE,
            DARK_DIVINER
        }

        // variable used for setting which static monster type we are using
        private DarkDivinerType darkDivinerType;

        /// <summary>
        /// Chooses the branch in both Update and GetNextCombatFrame; in combat the last four
        /// entries form the attack sequence.
        /// </summary>
        private AnimationType animationType;

        // Buffer to hold Vertex Data
        VertexPositionTexture[] vertices;
        VertexDeclaration vertexDeclaration;

        // count movements
        int idleCycleIterator;
        /// <summary>
        /// Shared by the automove and MOVING branches of Update, so switching between them
        /// continues the same count.
        /// </summary>
        int moveCycleIterator;
        /// <summary>
        /// Position within ATTACK_CYCLE. MAKING_SWING also keys its row switch, sound and strike on
        /// the positions 0, 4, 6 and 7, and resets the counter to 0 once the cycle completes.
        /// </summary>
        int attackCycleIterator;
        
        // order of animation sell textures
        int[] IDLE_CYCLE =          { 1, 2, 3, 4 };
        int[] MOVE_CYCLE =          { 1, 2, 3, 4 };
        /// <summary>
        /// Thirteen frames: columns 1-7 of row 2, then columns 1-6 of row 3, because MAKING_SWING
        /// switches to row 3 at position 7.
        /// </summary>
        int[] ATTACK_CYCLE = { 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6 };
        int[] ATTACK_RETURN =       { 1, 2, 3, 4 };

        /// <summary>
        /// SetStatsByDivinerType must run before GenerateRandomTreasure, because the treasure roll
        /// switches on the darkDivinerType field it sets.
        /// </summary>
        public DarkDiviner(int incMapIndex, int incDivinerType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            // set the hex index the diviner resides on
            this.mapIndex = incMapIndex;

            // declare the queue to store the diviners possible treasures
            this.treasures = new Queue<TreasureType>();

            // generate the diviners stats and type
            this.SetStatsByDivinerType(incDivinerType, incIdleOffset, monsterSaturation);

            // generate random treasures for the diviner to drop
            this.GenerateRandomTreasure(randomClass);

            // initial alpha value
            alpha = 1.0f;
        }

        /// <summary>
        /// Draw reads vertices, which stays null until this or a later rebuild runs, so Load has to
        /// come before the first Draw.
        /// </summary>
        public override void Load(GraphicsDevice device)
        {
            // set the vertices
            this.LoadVertices(device);
        }

        /// <summary>
        /// Out of combat, frame changes only mark changed, and the quad is rebuilt once at the end.
        /// In combat, every due frame goes through GetNextCombatFrame, which always rebuilds the
        /// quad.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            // update any non in combat frames
            if (!isInCombat)
            {
                // update any automove related animation
                if (isAutomoving)
                {
                    // Slides the monster along its automove route before the walk frame is picked.
                    // Walk frames here run on a fixed 50 delay rather than ANIMATION_DELAY_MOVING.
                    this.AdvanceToAutomoveDestination();

                    // frame delay
                    if (gameTime >= previousGT + nextFrameDelay)
                    {
                        // increase move
                        moveCycleIterator++;

                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                        {
                            moveCycleIterator = 0;
                        }

                        // select move cycle
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];

                        changed = true;

                        nextFrameDelay = 50;

                        // set the previous game time
                        previousGT = gameTime;

                    }

                    // LoadVertices resets changed to false, so the shared check after the branches
                    // does not rebuild a second time.
                    if (changed)
                    {
                        // set the new vertices
                        this.LoadVertices(device);
                    }
                }
                // update any non-combat animations
                else if (animationType == AnimationType.IDLE)
                {
                    // If enough time has elapsed, update the texture
                    if (gameTime >= previousGT + ANIMATION_DELAY_IDLE)
                    {
                        // INCREMENT THE CYCLE ITERATOR
                        idleCycleIterator++;
                        // The iterator is bumped before indexing, so starting from 0 the first
                        // idle frame shown is IDLE_CYCLE[1], column 2; after column 4 it wraps to
                        // column 1.
                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                        {
                            idleCycleIterator = 0;
                        }

                        // SELECT IDLE CYCLE
                        textureIndexX = IDLE_CYCLE[idleCycleIterator];
                        // Only marks the quad stale; the check after the branches does the
                        // rebuild.
                        changed = true;

                        // UPDATE THE PREV GAME TIME
                        previousGT = gameTime;
                    }
                }
                else if (animationType == AnimationType.MOVING)
                {
                    // FRAME DELAY FOR ANIMATION
                    if (gameTime >= previousGT + ANIMATION_DELAY_MOVING)
                    {
                        // INCREASE MOVE
                        moveCycleIterator++;

                        if (moveCycleIterator >= MOVE_CYCLE.Length)
                        {
                            moveCycleIterator = 0;
                        }

                        // SELECT MOVE CYCLE
                        textureIndexX = MOVE_CYCLE[moveCycleIterator];
                        changed = true;

                        // UPDATE THE PREV GAME TIME
                        previousGT = gameTime;
                    }
                }

                // Also picks up changed set by UpdateAnimationType or UpdateFacing between frames,
                // so a new facing appears on the next Update even when no frame is due.
                if (changed)
                {
                    // SET THE NEW VERTICES
                    this.LoadVertices(device);
                }
            }
            // update in combat monsters
            else
            {
                // fade out a dying monster
                if (isDying)
                {
                    // decrease the alpha
                    if (gameTime >= previousAlphaGT + ANIMATION_DELAY_MOVING)
                    {
                        // Alpha starts at 1 and drops 0.05 per step, so the fade takes about
                        // twenty steps of 100. Draw hands alpha to the effect on every draw.
                        if (alpha >= 0.0f)
                        {
                            alpha -= 0.05f;
                        }

                        // udpate previous alpha game time
                        previousAlphaGT = gameTime;
                    }
                }
                // go to the next combat animation if enough time has passed
                if (gameTime >= previousGT + nextFrameDelay)
                {
                    // Passes the centre X of the monster's own hex so the forward and backward
                    // walks can measure against it. A delay of 0 set by the previous step makes
                    // the next step run on the very next Update.
                    this.GetNextCombatFrame(device, gameTime, playableHexes[mapIndex].Center.X);

                    // udpate game time
                    previousGT = gameTime;
                }
            }
        }

        /// <summary>
        /// Spreads one turn over repeated calls while isActive is true. The first call (hasMoved
        /// false) pathfinds toward a dwarf and either settles the move itself or leaves currentPath
        /// for later calls. Those later calls run MoveMonster until it returns true.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            if (!hasMoved)
            {
                // run the pathfinder to get to the first dwarf
                Pathfinder pFinder = new Pathfinder(mapIndex, PathType.TO_DWARF);
                // On a false result the else branch ends the turn without removing the monster
                // from its hex.
                bool pfinderResult = pFinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex);

                // get the properties of the dwarf location
                if (pfinderResult)
                {
                    // get the path squares for the monster
                    currentPath = pFinder.GetSuccessfulPath();

                    // remove the monster at its current spot
                    playableHexes[mapIndex].RemoveMonsterIndexFromHex(index);

                    // remove the monster index from its current hexes monster index list
                    playableHexes[mapIndex].TestForNewMonsterOwnership();

                    // test if getting to the dwarf does not take movement away from monster
                    int dwarfLocation = -1;
                    // Scans path nodes 0 through movesRemaining inclusive, so with movesRemaining
                    // 1 it checks nodes[0] and nodes[1]. The path must hold at least
                    // movesRemaining + 1 nodes.
                    for (int ii = 0; ii <= movesRemaining; ii++)
                    {
                        // if there is a dwarf on this hex, update the dwarf location
                        if (playableHexes[currentPath.nodes[ii]].Dwarves.Count != 0)
                        {
                            dwarfLocation = currentPath.nodes[ii];
                            break;
                        }
                    }

                    // -1 means no dwarf lies within reach on the path. The monster is then
                    // placed straight onto the hex movesRemaining steps along the path and its
                    // turn ends. Otherwise isActive stays true, and the next call, with hasMoved
                    // set, hands off to MoveMonster.
                    if (dwarfLocation == -1)
                    {
                        // get the current hex destination
                        int moveToLocation = currentPath.nodes[movesRemaining];

                        // add the monster to the current hex
                        this.AddMonsterToHex(playableHexes[moveToLocation], moveToLocation, this.index, monsters, dd.randomClass);

                        // clear the path square
                        currentPath = null;

                        // prepare for end of function calls
                        isActive = false;
                    }
                }
                else
                {
                    // clear the path square
                    currentPath = null;

                    // prepare for end of function calls
                    isActive = false;
                }
                // Set on every outcome of the first call, so any further call goes to the
                // MoveMonster branch.
                hasMoved = true;
            }
            else
            {
                // MoveMonster returns true when the turn's movement is finished; until then
                // isActive stays true and this branch runs again.
                if (this.MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData))
                {
                    // clear the path square
                    currentPath = null;

                    // prepare for end of function calls
                    isActive = false;
                }
            }
        }

        /// <summary>
        /// Only one tile is used: the first whose Index matches mapIndex supplies the lighting type
        /// and centre for the effect.
        /// </summary>
        public override void Draw(GraphicsDevice device, Texture2D divinerTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // check for non maps
            bool matchFound = false;

            // Is this a map texture?
            for (int i = 0; i < tiles.Count; ++i)
            {
                if (tiles[i].Index == mapIndex)
                {
                    // set the effect parameters
                    if (textureIndexY == 2 || textureIndexY == 3)
                    {
                        // Rows 2 and 3 hold the attack frames, and for them the drawing origin
                        // handed to the effect is moved 60 units toward the tile centre on X. For
                        // example, origin X 300 with centre X 250 draws at 240, and the origin
                        // field itself is unchanged.
                        if (tiles[i].Center.X < origin.X)
                        {
                            tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, divinerTexture, new Vector3(origin.X - 60f, origin.Y, origin.Z), tiles[i].Center, isVisable, alpha, new Vector4(0, 0, 0, 0));
                        }
                        else
                        {
                            tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, divinerTexture, new Vector3(origin.X + 60f, origin.Y, origin.Z), tiles[i].Center, isVisable, alpha, new Vector4(0, 0, 0, 0));
                        }
                    }
                    else
                    {
                        tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, divinerTexture, origin, tiles[i].Center, isVisable, alpha, new Vector4(0, 0, 0, 0));
                    }

                    matchFound = true;

                    break;
                }
            }

            // does this is a non map texture?
            if (!matchFound)
            {
                // Is this a non map texture?
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, divinerTexture, origin, Vector3.Zero, isVisable, alpha, new Vector4(0, 0, 0, 0));
            }


            // Blending is switched to non-premultiplied inside each pass so the alpha fade shows,
            // and set back to opaque after the loop for whatever draws next. The six vertices make
            // two triangles.
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                // Begin current pass
                pass.Apply();

                // Enable Alpha Blending
                device.BlendState = BlendState.NonPremultiplied;


                // Draw the array of vertices
                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, vertices, 0, vertices.Length / 3);

            }


            // Disable Alpha Blending
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Takes an int that is cast to AnimationType with no range check, and only a real change
        /// sets changed. IDLE, MOVING, ATTACKING and GETTING_HIT all reset the column to 1 and
        /// choose rows 1, 1, 2 and 4. Other values change animationType but keep the current cell.
        /// </summary>
        public override void UpdateAnimationType(int newAnimationType)
        {
            // update the texture index x and y to match the animation type
            if ((int)animationType != newAnimationType)
            {
                animationType = ((AnimationType)newAnimationType);

                changed = true;

                // set texture index y based on sell animation type
                switch (animationType)
                {
                    case AnimationType.IDLE:
                        textureIndexX = 1;
                        textureIndexY = 1;
                        break;

                    case AnimationType.MOVING:
                        textureIndexX = 1;
                        textureIndexY = 1;
                        break;

                    case AnimationType.ATTACKING:
                        textureIndexX = 1;
                        textureIndexY = 2;
                        break;

                    case AnimationType.GETTING_HIT:
                        textureIndexX = 1;
                        textureIndexY = 4;
                        break;
                }
            }
        }

        public override int GetAnimationType()
        {
            return ((int)animationType);
        }

        /// <summary>
        /// Only marks the quad stale. LoadVertices reads facing to mirror the texture, and the
        /// out-of-combat pass of Update performs the rebuild.
        /// </summary>
        public override void UpdateFacing(int newFacing)
        {
            if ((int)facing != newFacing)
            {
                facing = ((Facing)newFacing);

                changed = true;
            }
        }

        /// <summary>
        /// Two independent switches. The diviner type sets movement, first sprite cell, IDLE state,
        /// left facing and visibility, and the saturation level sets health and damage. A value
        /// that matches no case leaves those fields as they were.
        /// </summary>
        private void SetStatsByDivinerType(int incDivinerType, int incIdleOffset, int monsterSaturation)
        {
            switch (incDivinerType)
            {
                case (int)DarkDivinerType.DARK_DIVINER:
                    this.darkDivinerType = DarkDivinerType.DARK_DIVINER;
                    this.move = 1;
                    this.movesRemaining = 1;
                    this.textureIndexX = 1;
                    this.textureIndexY = 1;
                    this.animationType = AnimationType.IDLE;
                    this.facing = Facing.LEFT;
                    this.isVisable = true;
                    break;
            }

            // Each level up raises hp, maxHp, damage range and crit chance, and hp starts equal to
            // maxHp. For example, MEDIUM gives 175 of 175 with 13-35 damage.
            switch (monsterSaturation)
            {
                case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                    this.hp = 150;
                    this.maxHp = 150;
                    this.minDmg = 10;
                    this.maxDmg = 30;
                    this.critChance = 8;
                    break;

                case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                    this.hp = 175;
                    this.maxHp = 175;
                    this.minDmg = 13;
                    this.maxDmg = 35;
                    this.critChance = 9;
                    break;

                case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                    this.hp = 200;
                    this.maxHp = 200;
                    this.minDmg = 15;
                    this.maxDmg = 40;
                    this.critChance = 10;
                    break;

                case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                    this.hp = 250;
                    this.maxHp = 250;
                    this.minDmg = 17;
                    this.maxDmg = 45;
                    this.critChance = 11;
                    break;

                case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                    this.hp = 300;
                    this.maxHp = 300;
                    this.minDmg = 20;
                    this.maxDmg = 50;
                    this.critChance = 12;
                    break;
            }
        }

        /// <summary>
        /// Draws one roll from 1 to 10 and enqueues drops in a fixed order: a gem always, gold for
        /// rolls 1-6, and a second gem for rolls 1-3. A roll of 5 gives gem, gold; a roll of 2
        /// gives gem, gold, gem. Other types leave the queue empty.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int treasureDrop = 0;

            switch (darkDivinerType)
            {
                case DarkDivinerType.DARK_DIVINER:

                    // get 1-10 for treasures

                    treasureDrop = randomClass.Next(1, 11);

                    // gems will always drop for divine gems
                    this.treasures.Enqueue(TreasureType.GEM);

                    // if 6 or less, add gold to the drop list
                    if (treasureDrop <= 6)
                    {
                        this.treasures.Enqueue(TreasureType.GOLD);
                    }

                    // if 3 or less, add gems to the drop list
                    if (treasureDrop <= 3)
                    {
                        this.treasures.Enqueue(TreasureType.GEM);
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a new six-vertex array on every call: triangles (0,1,2) and (3,4,5) forming a
        /// width-by-length quad flat in the XZ plane at Y 0. The UVs are cut from cell
        /// (textureIndexX, textureIndexY).
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            // Initialize the VertexBuffer
            vertices = new VertexPositionTexture[6];
            // Facing RIGHT swaps the u values so the left edge (negative X) takes the right side
            // of the cell; column 3 maps the left edge to 3/7 and the right edge to 2/7, mirroring
            // the sprite. In both branches negative Z gets the smaller v, (row - 1)/4.
            if (facing == Facing.RIGHT)
            {
                // Bottom Left
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length * 0.5f;
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                // Top Right
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Left
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Right
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Bottom Left
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                // Bottom Right
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
            }
            else
            {
                // Bottom Left
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0.0f;
                vertices[0].Position.Z = -length * 0.5f;
                // Facing LEFT, or any value other than RIGHT, uses the sheet as drawn, with the
                // left edge at u = (column - 1)/7.
                vertices[0].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                // Top Right
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0.0f;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Left
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0.0f;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Top Right
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0.0f;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / NUM_TEXTURES_Y;

                // Bottom Left
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0.0f;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1.0f) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;

                // Bottom Right
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0.0f;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1.0f) / NUM_TEXTURES_Y;
            }

            // reset the changed variable to false
            changed = false;

        }

        /// <summary>
        /// One step of the combat state machine, run whenever the delay set by the previous step
        /// has passed. Each case sets the next cell, the next nextFrameDelay and possibly the next
        /// animationType, and a delay of 0 runs the next step on the following Update. The quad is
        /// rebuilt at the end of every step.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            // set the animation to getting hit
            if (this.isGettingHit && animationType != AnimationType.GETTING_HIT)
            {
                // A pending hit takes over from any state, including a swing in progress.
                animationType = AnimationType.GETTING_HIT;
            }

            switch (animationType)
            {
                // get into the idle animation cycle
                case AnimationType.MOVING:
                    // In combat, MOVING plays the idle columns on row 1 every 50. Unlike Update,
                    // the frame is read before the iterator is bumped, so the guard before reading
                    // keeps the index in range.
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                    }

                    if (idleCycleIterator >= IDLE_CYCLE.Length)
                    {
                        idleCycleIterator = 0;
                    }

                    textureIndexX = IDLE_CYCLE[idleCycleIterator];

                    idleCycleIterator++;

                    nextFrameDelay = 50;

                    break;

                // get into attack mode
                case AnimationType.ATTACKING:
                    // Holds the rest pose, row 2 column 1, and writes it only when both row and
                    // column differ. ATTACKING never advances on its own here; only
                    // UpdateAnimationType or a hit moves it on.
                    if (textureIndexY != 2 && textureIndexX != 1)
                    {
                        textureIndexY = 2;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    break;

                // move the creature forward before the character
                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    // The first step switches to row 1 and returns at once with delay 0. Later
                    // steps walk 4 units per 50 toward the hex centre until within 25 of it,
                    // adding each step to backMovement.
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        // With origin X 100 and centre 200, steps run while X < 175 and reach 176
                        // after 19 steps, with backMovement 76. The next step, inside the band,
                        // switches to MAKING_SWING and keeps the earlier delay of 50.
                        if (origin.X < curHexCenterXPos - 25f)
                        {
                            nextFrameDelay = 50;

                            origin.X += 4;

                            // update back movement
                            backMovement += 4;
                        }
                        else if (origin.X > curHexCenterXPos + 25f)
                        {
                            nextFrameDelay = 50;

                            origin.X -= 4;

                            // update back movement
                            backMovement -= 4;
                        }
                        else
                        {
                            animationType = AnimationType.MAKING_SWING;
                        }

                        // The walk cycles the idle columns rather than MOVE_CYCLE, sharing
                        // idleCycleIterator with the backward walk.
                        if (idleCycleIterator >= IDLE_CYCLE.Length)
                        {
                            idleCycleIterator = 0;
                        }

                        textureIndexX = IDLE_CYCLE[idleCycleIterator];

                        idleCycleIterator++;
                    }

                    break;

                // make the main attack swing
                case AnimationType.MAKING_SWING:
                    // The checks read attackCycleIterator before it is advanced, so each test
                    // fires on the frame shown at that position: row 2 from position 0, row 3 from
                    // position 7 (column 1 again).
                    if (attackCycleIterator == 0)
                    {
                        textureIndexY = 2;
                    }

                    if (attackCycleIterator == 7)
                    {
                        textureIndexY = 3;
                    }

                    // The swing sound plays with column 5 at position 4, and isStriking is raised
                    // with column 7 at position 6, the last row-2 frame.
                    if (attackCycleIterator == 4)
                    {
                        Sound.Combat.Attack.Diviner.Play();
                    }

                    if (attackCycleIterator == 6)
                    {
                        isStriking = true;
                    }

                    // After all 13 positions have shown, the next step resets the counter, returns
                    // to the rest cell, clears isAttacking and starts the walk back; that step
                    // keeps the 100 delay.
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

                // move the creature back after the attack
                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    // Mirrors the forward walk at half speed, 2 units per 50 against the sign of
                    // backMovement until it reaches 0. Both walks move in even steps, so
                    // backMovement lands exactly on 0; the 76 from the forward example takes 38
                    // steps.
                    if (textureIndexY != 1)
                    {
                        textureIndexY = 1;
                        textureIndexX = 1;
                        nextFrameDelay = 0;
                    }
                    else
                    {
                        bool moveBackHex = false;

                        if (backMovement > 0)
                        {
                            origin.X -= 2;

                            // update back movement
                            backMovement -= 2;

                            nextFrameDelay = 50;

                            if (backMovement <= 0)
                            {
                                moveBackHex = true;
                            }
                        }
                        else if (backMovement < 0)
                        {
                            origin.X += 2;

                            // update back movement
                            backMovement += 2;

                            nextFrameDelay = 50;

                            if (backMovement >= 0)
                            {
                                moveBackHex = true;
                            }
                        }
                        else
                        {
                            // No displacement was recorded, as when the forward walk began inside
                            // the band, so the monster returns to the rest pose at once.
                            moveBackHex = true;
                        }

                        // Arriving back restores the row 2 rest cell and ATTACKING with no delay,
                        // closing the forward, swing and back sequence.
                        if (moveBackHex)
                        {
                            textureIndexY = 2;
                            textureIndexX = 1;

                            nextFrameDelay = 0;

                            animationType = AnimationType.ATTACKING;
                        }
                        else
                        {
                            if (idleCycleIterator >= IDLE_CYCLE.Length)
                            {
                                idleCycleIterator = 0;
                            }

                            textureIndexX = IDLE_CYCLE[idleCycleIterator];

                            idleCycleIterator++;
                        }
                    }

                    break;

                // get monster hit
                case (AnimationType.GETTING_HIT):
                    // Entering the hit plays the hurt sound once, shows row 4 column 2, and holds
                    // it for 500 before resolving.
                    if (textureIndexY != 4)
                    {
                        Sound.Combat.Hurt.Diviner.Play();

                        textureIndexY = 4;
                        if (textureIndexX != 2)
                        {
                            textureIndexX = 2;
                        }

                        nextFrameDelay = 500;
                    }
                    else
                    {
                        // Resolution only matches columns 1 and 2. At hp 0 or below, the monster
                        // drops to origin Y 0.3 on column 3 and isDying starts the alpha fade in
                        // Update; otherwise it returns to the rest pose. Once on column 3, later
                        // steps match no case, so the death frame stays while alpha falls.
                        switch ((int)textureIndexX)
                        {
                            case 1:
                            case 2:

                                if (hp <= 0)
                                {
                                    isDying = true;
                                    Sound.Combat.Death.Diviner.Play();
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

                                // Cleared in both outcomes so the hit check at the top does not
                                // restart the sequence.
                                isGettingHit = false;
                                break;
                        }
                    }

                    break;

                // IDLE and any state without its own case fall back to the rest cell with no
                // delay, and animationType itself is unchanged.
                default:
                    textureIndexX = 1;
                    textureIndexY = 2;
                    nextFrameDelay = 0;
                    break;
            }

            // set the new vertices
            this.LoadVertices(device);
        }
    }
}
