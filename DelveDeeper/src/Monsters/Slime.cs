using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.Utilities;
using DelveDeeper.GamePhases;

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Slime monster. Its stats and gold drops are chosen by colour and monster saturation at
    /// construction, and it is drawn as a textured quad on the floor plane using cells of a 12 x 3
    /// sprite sheet. In combat it plays a frame-by-frame sequence of stepping in, swinging,
    /// stepping back and reacting to hits.
    /// </summary>
    public class Slime : Monster
    {
        #region Members

        /// <summary>
        /// Both enums start with DONTUSE, so GREEN, BLUE and RED map to 1, 2 and 3, and IDLE maps
        /// to 1. The constructor and UpdateAnimationType receive these values as plain ints and
        /// cast or compare them directly.
        /// </summary>
        private enum SlimeType { DONTUSE, GREEN, BLUE, RED };
        private enum AnimationType { DONTUSE, IDLE, MOVING, ATTACKING, GETTING_HIT, 
            MOVING_FORWARD_TO_ATTACK, MAKING_SWING, MOVING_BACKWARD_FROM_ATTACK };

        #region CONSTS

        /// <summary>
        /// The sprite sheet is a grid of 12 columns by 3 rows. textureIndexX is a 1-based column
        /// and textureIndexY a 1-based row, so a cell spans (index - 1) / count to index / count.
        /// Columns 1–4 hold idle frames, 5–8 moving, 9–11 attacking and 12 the hit frame, and each
        /// row is one slime colour.
        /// </summary>
        private const float NUM_TEXTURES_X = 12;
        private const float NUM_TEXTURES_Y = 3;

        /// <summary>
        /// Milliseconds between frame changes outside combat. In combat the delay comes from
        /// nextFrameDelay, which GetNextCombatFrame sets for each frame.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 100;

        #endregion

        /// <summary>
        /// Set once by SetStatsBySlimeType and read by GenerateRandomTreasure to pick the drop
        /// odds.
        /// </summary>
        private SlimeType slimeType;
        /// <summary>
        /// Chooses which column range Update or GetNextCombatFrame cycles through. The combat cases
        /// also change it themselves to chain the attack sequence.
        /// </summary>
        private AnimationType animationType;

        /// <summary>
        /// Six vertices forming the two triangles of one quad. LoadVertices replaces the whole
        /// array whenever the frame or facing changes, and Draw renders whatever is stored here.
        /// </summary>
        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;
        #endregion

        #region Constructors

        /// <summary>
        /// incSlimeType is a SlimeType value passed as an int (1 green, 2 blue, 3 red).
        /// incIdleOffset shifts the starting idle column so that neighbouring slimes don't animate
        /// in step.
        /// </summary>
        public Slime(int incMapIndex, int incSlimeType, int incIdleOffset, Random randomClass, int monsterSaturation)
        {
            this.mapIndex = incMapIndex;
            // The queue must exist before GenerateRandomTreasure enqueues into it.
            // SetStatsBySlimeType must run first because the treasure odds switch on slimeType.
            this.treasures = new Queue<TreasureType>();
            SetStatsBySlimeType(incSlimeType, incIdleOffset, monsterSaturation);
            GenerateRandomTreasure(randomClass);
            // Fully opaque; the death fade in Update lowers this toward zero.
            this.alpha = 1;
        }

        #endregion

        #region MonsterInterface Functions

        /// <summary>
        /// Draw relies on the vertices built here.
        /// </summary>
        public override void Load(GraphicsDevice device)
        {
            LoadVertices(device);            
        }

        /// <summary>
        /// Advances the sprite frame on a timer and rebuilds the vertices when the frame changes.
        /// In combat each frame is handed to GetNextCombatFrame. Outside combat, an automove walk
        /// cycle takes priority over the idle or moving loop.
        /// </summary>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            if (this.isInCombat) //then we bypass normal animation and go to combat animation
            {
                // Fades out a dying slime by 0.05 every 100 ms, independently of the frame timer.
                // Starting from 1 it reaches zero after about 20 steps, roughly two seconds.
                if (this.isDying)
                {
                    if (gameTime >= this.previousAlphaGT + 100)
                    {
                        if (this.alpha >= 0) this.alpha -= .05f;
                        this.previousAlphaGT = gameTime;
                    }
                }

                // A nextFrameDelay of 0 lets the next Update pass this check at once. This is how
                // GetNextCombatFrame snaps to a new column and then continues without waiting.
                // Once the slime is dying, frames stop advancing but previousGT still moves, so
                // the last frame stays on screen.
                if (gameTime >= this.previousGT + this.nextFrameDelay)
                {
                    if (!this.isDying) GetNextCombatFrame(device, gameTime, playableHexes[this.mapIndex].Center.X);
                    this.previousGT = gameTime;
                    return;
                }
            }
            else //normal animation
            {
                if (this.isAutomoving)
                {
                    // The position advances on every Update; only the frame change waits on the 50
                    // ms timer.
                    this.AdvanceToAutomoveDestination();
                    if (gameTime >= this.previousGT + this.nextFrameDelay)
                    {
                        #region Update Texture Coordinates

                        this.changed = true;

                        // Pulls an idle column up into the moving range, then steps through 5, 6,
                        // 7, 8 and wraps back to 5.
                        if (this.textureIndexX < 5)
                        {
                            this.textureIndexX = 5;
                        }

                        if (textureIndexX == 8) textureIndexX = 5;
                        else this.textureIndexX++;

                        // Overwrites nextFrameDelay, so the walk cycle runs at 50 ms whatever
                        // delay was left over from combat.
                        this.nextFrameDelay = 50;
                        previousGT = gameTime;

                        #endregion
                    }
                    // changed is also set by UpdateFacing and UpdateAnimationType, so a facing or
                    // animation switch is rebuilt here even on a call with no frame tick.
                    if (this.changed)
                    {
                        LoadVertices(device);
                    }
                    return;
                }

                if (this.animationType == AnimationType.IDLE)
                {
                    if (gameTime >= this.previousGT + ANIMATION_DELAY_IDLE)
                    {
                        #region Update Texture Coordinates

                        this.changed = true;

                        // Cycles 1, 2, 3, 4 and back to 1. Any column of 4 or more, including one
                        // reached through the idle offset, restarts at 1.
                        if (this.textureIndexX >= 4) this.textureIndexX = 1;
                        else this.textureIndexX++;

                        previousGT = gameTime;

                        #endregion
                    }
                }
                else if (this.animationType == AnimationType.MOVING)
                {
                    if (gameTime >= this.previousGT + ANIMATION_DELAY_MOVING)
                    {
                        #region Update Texture Coordinates

                        this.changed = true;

                        // Steps through columns 5 to 8 and wraps to 5, one step every 100 ms.
                        if (textureIndexX == 8) textureIndexX = 5;
                        else this.textureIndexX++;

                        previousGT = gameTime;

                        #endregion
                    }
                }

                // Vertices are rebuilt only on a change, so calls between ticks reuse the stored
                // quad.
                if (this.changed)
                {
                    LoadVertices(device);
                }
            }        
        }

        /// <summary>
        /// Runs one turn step for the active slime. The first call plans a path toward a dwarf; if
        /// no dwarf lies within reach, the slime moves straight to the end of its move. If a dwarf
        /// is within reach, the path is kept and later calls hand it to MoveMonster until that
        /// reports completion.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats,
                    List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, PlayersData playerData)
        {
            //DO ACTIVE MONSTER UPDATE

            if (!this.hasMoved)
            {
                Pathfinder pathFinder = new Pathfinder(this.mapIndex, PathType.TO_DWARF);
                // The search starts from the slime's current hex and targets dwarves. If it fails,
                // the slime ends its turn without moving.
                bool result = pathFinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex);

                if (result)
                {
                    this.currentPath = pathFinder.GetSuccessfulPath();

                    // The slime leaves its current hex before choosing a destination, so that hex
                    // can reassess which monster owns it.
                    playableHexes[this.mapIndex].RemoveMonsterIndexFromHex(this.index);
                    playableHexes[this.mapIndex].TestForNewMonsterOwnership();

                    //now loop path and see if I'm going to run into a dwarf or not
                    int dwarfHexIndex = -1;

                    // Checks path nodes 0 through movesRemaining inclusive, so the path is read as
                    // the start hex plus one node per move. For example, a green slime with
                    // movesRemaining 1 checks nodes[0] and nodes[1]. The first node holding any
                    // dwarf stops the scan.
                    for (int x = 0; x <= this.movesRemaining; x++)
                    {
                        if (playableHexes[this.currentPath.nodes[x]].Dwarves.Count > 0)
                        {
                            dwarfHexIndex = this.currentPath.nodes[x];
                            break;
                        }
                    }

                    // -1 is the "no dwarf found" value; hex index 0 is a hex like any other.
                    if (dwarfHexIndex == -1) //means that we didn't find any dwarves
                    {
                        // With no dwarf in reach, the slime is placed directly on the last hex it
                        // can reach this turn, e.g. nodes[2] for a red slime with two moves.
                        int endHex = this.currentPath.nodes[this.movesRemaining];
                        this.AddMonsterToHex(playableHexes[endHex], endHex, this.index, monsters, dd.randomClass);
                        this.currentPath = null;
                        this.isActive = false;
                    }
                }
                else
                {
                    // No path was found, so the slime stays where it is and is deactivated. It was
                    // not removed from its hex, because that happens only on the success branch.
                    this.currentPath = null;
                    this.isActive = false;
                }

                // Set on every outcome, so a later call for this slime goes to the MoveMonster
                // branch instead of searching again.
                this.hasMoved = true;
            }
            else
            {
                // MoveMonster walks the stored path; a true result drops the path and ends the
                // slime's activity.
                bool result = this.MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData);
                if (result)
                {
                    this.currentPath = null;
                    this.isActive = false;
                }
            }
        }

        public override void Draw(GraphicsDevice device, Texture2D slimeTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            // check for a combat and adjust
            bool found = false;
            // Linear search: the first tile whose Index equals mapIndex supplies the light type
            // and the world position.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == this.mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, slimeTexture, origin,
                        tiles[i].Center, this.isVisable, this.alpha, Vector4.Zero);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                //this means it was in a combat (not on a tiles list)
                // set it to max light since it's in combat anyways
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL , slimeTexture, origin,
                        Vector3.Zero, this.isVisable, this.alpha, Vector4.Zero);
            }

            foreach (EffectPass effectPass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                effectPass.Apply();
                // Non-premultiplied blending lets the sprite's transparent pixels and the fading
                // alpha show the scene behind. The blend state is reset to Opaque after all passes
                // so later opaque drawing is unaffected.
                device.BlendState = BlendState.NonPremultiplied;

                // Draws two triangles from the six-vertex array, starting at vertex 0.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }
            device.BlendState = BlendState.Opaque;
        }

        /// <summary>
        /// Only a real change resets the frame, jumping to the first column of the new range so the
        /// cycle starts cleanly. Types with no case here, such as the attack-sequence steps, keep
        /// the current column.
        /// </summary>
        public override void UpdateAnimationType(int newAnimationType)
        {
            if ((int)animationType != newAnimationType)
            {
                this.animationType = (AnimationType)newAnimationType;
                // Setting changed makes the next non-combat Update rebuild the vertices for the
                // new column.
                this.changed = true;

                switch (this.animationType)
                {
                    case AnimationType.IDLE:
                        this.textureIndexX = 1;
                        break;
                    case AnimationType.MOVING:
                        this.textureIndexX = 5;
                        break;
                    case AnimationType.ATTACKING:
                        this.textureIndexX = 9;
                        break;
                    case AnimationType.GETTING_HIT:
                        this.textureIndexX = 12;
                        break;
                    default:
                        break;
                }
            }
        }

        public override int GetAnimationType()
        {
            // Returns the enum as an int, the same form UpdateAnimationType accepts.
            return (int)this.animationType;
        }

        public override void UpdateFacing(int newFacing)
        {
            // Only a changed facing marks the quad for rebuilding; LoadVertices mirrors the
            // texture when facing RIGHT.
            if ((int)this.facing != newFacing)
            {
                this.facing = (Monster.Facing)newFacing;
                this.changed = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the fixed per-colour traits and the saturation-scaled combat stats. An
        /// incSlimeType that matches no colour sets none of these fields. An unknown saturation
        /// sets the colour traits but leaves hp, damage and crit chance untouched.
        /// </summary>
        private void SetStatsBySlimeType(int incSlimeType, int incIdleOffset, int monsterSaturation)
        {
            switch (incSlimeType)
            {
                case (int)SlimeType.GREEN:
                    this.slimeType = SlimeType.GREEN;
                    // Green slimes move one hex per turn, and movesRemaining starts full.
                    this.move = 1;
                    this.movesRemaining = 1;
                    // Starting idle column; an offset of 2 begins at column 3.
                    this.textureIndexX = 1 + incIdleOffset;
                    // Row 1 of the sprite sheet holds the green frames.
                    this.textureIndexY = 1;
                    this.animationType = AnimationType.IDLE;
                    this.facing = Monster.Facing.LEFT;
                    this.isVisable = true;

                    // Higher saturation raises hp, damage and crit chance, and maxHp equals hp so
                    // the slime starts at full health. Green ranges from 10 hp and 1–8 damage at
                    // LIGHT to 20 hp and 1–12 damage at OVERLYINSANE, with crit chance rising by
                    // one per level.
                    switch (monsterSaturation)
                    {
                        default: //Note that default should hopefully never be run since we should catch it before this in CombatHelper
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            this.hp = 10;
                            this.maxHp = 10;
                            this.minDmg = 1;
                            this.maxDmg = 8;
                            this.critChance = 1;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            this.hp = 12;
                            this.maxHp = 12;
                            this.minDmg = 1;
                            this.maxDmg = 9;
                            this.critChance = 2;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            this.hp = 15;
                            this.maxHp = 15;
                            this.minDmg = 1;
                            this.maxDmg = 10;
                            this.critChance = 3;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            this.hp = 18;
                            this.maxHp = 18;
                            this.minDmg = 1;
                            this.maxDmg = 11;
                            this.critChance = 4;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            this.hp = 20;
                            this.maxHp = 20;
                            this.minDmg = 1;
                            this.maxDmg = 12;
                            this.critChance = 5;
                            break;
                    }

                    break;

                case (int)SlimeType.BLUE:
                    this.slimeType = SlimeType.BLUE;
                    this.move = 1;
                    this.movesRemaining = 1;
                    this.textureIndexX = 1 + incIdleOffset;
                    // Row 2 holds the blue frames.
                    this.textureIndexY = 2;
                    this.animationType = AnimationType.IDLE;
                    this.facing = Monster.Facing.LEFT;
                    this.isVisable = true;

                    // Blue ranges from 15 hp and 2–10 damage at LIGHT to 25 hp and 2–15 damage at
                    // OVERLYINSANE.
                    switch (monsterSaturation)
                    {
                        default: //Note that default should hopefully never be run since we should catch it before this in CombatHelper
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            this.hp = 15;
                            this.maxHp = 15;
                            this.minDmg = 2;
                            this.maxDmg = 10;
                            this.critChance = 2;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            this.hp = 18;
                            this.maxHp = 18;
                            this.minDmg = 2;
                            this.maxDmg = 11;
                            this.critChance = 3;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            this.hp = 20;
                            this.maxHp = 20;
                            this.minDmg = 2;
                            this.maxDmg = 12;
                            this.critChance = 4;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            this.hp = 22;
                            this.maxHp = 22;
                            this.minDmg = 2;
                            this.maxDmg = 14;
                            this.critChance = 5;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            this.hp = 25;
                            this.maxHp = 25;
                            this.minDmg = 2;
                            this.maxDmg = 15;
                            this.critChance = 6;
                            break;
                    }
                    break;

                case (int)SlimeType.RED:
                    this.slimeType = SlimeType.RED;
                    // Red slimes cover two hexes per turn, so UpdateActiveMonster checks three
                    // path nodes for a dwarf.
                    this.move = 2;
                    this.movesRemaining = 2;
                    this.textureIndexX = 1 + incIdleOffset;
                    // Row 3 holds the red frames.
                    this.textureIndexY = 3;
                    this.animationType = AnimationType.IDLE;
                    this.facing = Monster.Facing.LEFT;
                    this.isVisable = true;

                    // Red is much stronger: 30 hp and 10–30 damage at LIGHT, up to 60 hp and 20–40
                    // damage at OVERLYINSANE.
                    switch (monsterSaturation)
                    {
                        default: //Note that default should hopefully never be run since we should catch it before this in CombatHelper
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT:
                            this.hp = 30;
                            this.maxHp = 30;
                            this.minDmg = 10;
                            this.maxDmg = 30;
                            this.critChance = 2;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM:
                            this.hp = 35;
                            this.maxHp = 35;
                            this.minDmg = 12;
                            this.maxDmg = 33;
                            this.critChance = 3;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY:
                            this.hp = 40;
                            this.maxHp = 40;
                            this.minDmg = 15;
                            this.maxDmg = 35;
                            this.critChance = 4;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE:
                            this.hp = 50;
                            this.maxHp = 50;
                            this.minDmg = 18;
                            this.maxDmg = 38;
                            this.critChance = 5;
                            break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE:
                            this.hp = 60;
                            this.maxHp = 60;
                            this.minDmg = 20;
                            this.maxDmg = 40;
                            this.critChance = 6;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Rolls the slime's gold drops once at creation, using a single roll of 1 to 10. Each
        /// success enqueues one GOLD.
        /// </summary>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int tempRandInt = 0;

            switch (this.slimeType)
            {
                case SlimeType.GREEN:

                    #region Gold: 20%

                    // Next(1, 11) excludes 11, so the roll is 1..10 and "<= 2" hits 2 of 10
                    // values, a 20% chance.
                    tempRandInt = randomClass.Next(1, 11);

                    if (tempRandInt <= 2)
                    {
                        this.treasures.Enqueue(TreasureType.GOLD);
                    }

                    #endregion
                    break;

                case SlimeType.BLUE:

                    #region Gold: 30%

                    tempRandInt = randomClass.Next(1, 11);

                    if (tempRandInt <= 3)
                    {
                        this.treasures.Enqueue(TreasureType.GOLD);
                    }

                    #endregion
                    break;

                case SlimeType.RED:

                    #region Gold: 70%

                    // Red reuses the same roll for both checks. A roll of 1 or 2 gives two gold
                    // (20%), 3 to 7 gives one gold (50%), and 8 to 10 gives none. The extra gold
                    // therefore only ever comes together with the first.
                    tempRandInt = randomClass.Next(1, 11);

                    if (tempRandInt <= 7)
                    {
                        this.treasures.Enqueue(TreasureType.GOLD);
                    }

                    #endregion

                    #region Extra gold: 20%

                    if (tempRandInt <= 2)
                    {
                        this.treasures.Enqueue(TreasureType.GOLD);
                    }

                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Builds a quad centred on the origin in the XZ plane at Y = 0, with width along X and
        /// length along Z, and maps it to the current sprite cell. Facing RIGHT swaps the left and
        /// right U values of every vertex to mirror the sprite; other facings use the sheet as
        /// drawn. Example: column 5, row 2 gives U from 4/12 ≈ 0.333 to 5/12 ≈ 0.417 and V from 1/3
        /// to 2/3.
        /// </summary>
        private void LoadVertices(GraphicsDevice device)
        {
            // A fresh array is made on each call, and Draw picks up the new one on its next frame.
            this.vertices = new VertexPositionTexture[6];

            if (this.facing == Monster.Facing.RIGHT)
            {
                // Triangle one is vertices 0, 1 and 2, and triangle two is vertices 3, 4 and 5.
                // The corners (-x, -z) and (+x, +z) appear in both, forming the shared diagonal.
                vertices[0].Position.X = -this.width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -this.length * 0.5f;

                // Mirrored case: the -X edge samples the column's right edge, index / 12.
                vertices[0].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = this.width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = this.length * 0.5f;

                vertices[1].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -this.width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = this.length * 0.5f;

                vertices[2].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = this.width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = this.length * 0.5f;

                vertices[3].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -this.width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -this.length * 0.5f;

                vertices[4].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[5].Position.X = this.width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -this.length * 0.5f;

                vertices[5].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;
            }
            else
            {
                // Unmirrored case: the -X edge samples the column's left edge, (index - 1) / 12.
                vertices[0].Position.X = -this.width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -this.length * 0.5f;

                vertices[0].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[1].Position.X = this.width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = this.length * 0.5f;

                vertices[1].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[2].Position.X = -this.width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = this.length * 0.5f;

                vertices[2].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[3].Position.X = this.width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = this.length * 0.5f;

                vertices[3].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = this.textureIndexY / NUM_TEXTURES_Y;

                vertices[4].Position.X = -this.width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -this.length * 0.5f;

                vertices[4].TextureCoordinate.X = (this.textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;

                vertices[5].Position.X = this.width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -this.length * 0.5f;

                vertices[5].TextureCoordinate.X = this.textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (this.textureIndexY - 1) / NUM_TEXTURES_Y;
            }

            // Clears the flag Update checks, so the quad is not rebuilt again until something
            // changes it.
            this.changed = false;

        }

        /// <summary>
        /// Picks the next combat frame and its hold time from animationType and the current column,
        /// then rebuilds the vertices. The attack runs as a chain: MOVING_FORWARD_TO_ATTACK leads
        /// to MAKING_SWING, then MOVING_BACKWARD_FROM_ATTACK, then ATTACKING. A hit sends the slime
        /// through GETTING_HIT, either back to ATTACKING or into dying. A column outside a case's
        /// range is snapped to that range's first column with delay 0, so the real step happens on
        /// the next Update.
        /// </summary>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            // A pending hit takes priority over whatever sequence is running.
            if (this.isGettingHit && animationType != AnimationType.GETTING_HIT)
            {
                this.animationType = AnimationType.GETTING_HIT;
            }

            switch (this.animationType)
            {
                case AnimationType.MOVING:
                    // Walk cycle 5, 6, 7, 8: column 8 increments to 9 and wraps back to 5, one
                    // step every 80 ms.
                    if (this.textureIndexX >= 5 && this.textureIndexX <= 8)
                    {
                        if (this.textureIndexX < 9) this.textureIndexX++; //needed for first time through
                        if (textureIndexX == 9) textureIndexX = 5;
                        this.nextFrameDelay = 80;
                    }
                    else
                    {
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 0;
                    }
                    break;

                case AnimationType.ATTACKING:
                    // Holds the first attack column as a resting combat pose. Once the column is
                    // there, nothing changes, including nextFrameDelay.
                    if (this.textureIndexX != 9)
                    {
                        this.textureIndexX = 9;
                        this.nextFrameDelay = 0;
                    }
                    break;

                case AnimationType.MOVING_FORWARD_TO_ATTACK:
                    // Each step advances the walk frame and moves origin.X 8 units toward the hex
                    // centre every 20 ms. backMovement accumulates the net shift so the return
                    // trip can undo it.
                    if (this.textureIndexX >= 5 && this.textureIndexX <= 8) //move again
                    {
                        if (this.textureIndexX < 9) this.textureIndexX++;
                        if (textureIndexX == 9) textureIndexX = 5;

                        // The stop band is the centre ± 6, which is 12 units wide. That is wider
                        // than the 8-unit step, so the slime cannot step over the band and
                        // oscillate. Example: with origin.X 100 and centre 130, it steps to 108,
                        // 116 and 124. At 124 it is inside 124..136, so the swing starts with
                        // backMovement 24.
                        if (origin.X < curHexCenterXPos - 6)
                        {
                            this.nextFrameDelay = 20;
                            origin.X += 8;
                            this.backMovement += 8;
                        }
                        else if (origin.X > curHexCenterXPos + 6)
                        {
                            this.nextFrameDelay = 20;
                            origin.X -= 8;
                            this.backMovement -= 8;
                        }
                        else
                        {
                            this.animationType = AnimationType.MAKING_SWING;
                        }
                    }
                    else
                    {
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 0;
                    }
                    break;

                case AnimationType.MAKING_SWING:

                    // Entering from another column snaps to 9, and the switch below then moves it
                    // straight on to 10 in the same call.
                    if (this.textureIndexX < 9 || this.textureIndexX > 11)
                    {
                        this.nextFrameDelay = 100;
                        this.textureIndexX = 9;
                    }

                    switch ((int)textureIndexX)
                    {
                        case 9:
                            textureIndexX = 10;
                            this.nextFrameDelay = 100;
                            break;
                        case 10:
                            // Column 10 is where the strike fires: isStriking is raised and the
                            // attack sound plays while column 11 is shown for 200 ms.
                            this.isStriking = true;
                            Sound.Combat.Attack.Slime.Play();
                            this.textureIndexX = 11;
                            this.nextFrameDelay = 200;
                            break;
                        case 11:
                            // After the strike, column 9 is shown for 100 ms before the walk back
                            // begins.
                            this.textureIndexX = 9;
                            this.nextFrameDelay = 100;
                            this.LoadVertices(device);
                            this.isAttacking = false; //makes it neutral right here in case dwarf was killed
                            this.animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;
                            break;
                    }
                    break;

                case AnimationType.MOVING_BACKWARD_FROM_ATTACK:
                    // The column 9 left over from the swing fails this range test once, so the
                    // first call here only snaps to 5.
                    if (this.textureIndexX >= 5 && this.textureIndexX <= 8) //move again
                    {
                        if (this.textureIndexX < 9) this.textureIndexX++;
                        if (textureIndexX == 9) textureIndexX = 5;

                        bool toStop = false;

                        // Steps origin.X back 8 units every 20 ms until backMovement reaches or
                        // crosses zero. From 24 it goes 16, 8, 0, and stops on the third step
                        // within that same call.
                        if (this.backMovement > 0)
                        {
                            origin.X -= 8;
                            this.backMovement -= 8;
                            this.nextFrameDelay = 20;
                            if (this.backMovement <= 0)
                            {
                                toStop = true; //stop by next loop
                            }
                        }
                        else if (this.backMovement < 0)
                        {
                            origin.X += 8;
                            this.backMovement += 8;
                            this.nextFrameDelay = 20;
                            if (this.backMovement >= 0)
                            {
                                toStop = true;
                            }
                        }
                        else
                        {
                            toStop = true;
                        }

                        // Back in place: column 9, delay 0 and ATTACKING, the resting combat pose.
                        if (toStop)
                        {
                            this.textureIndexX = 9;
                            this.nextFrameDelay = 0;
                            this.animationType = AnimationType.ATTACKING;
                        }
                    }
                    else
                    {
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 0;
                    }
                    break;

                case AnimationType.GETTING_HIT:

                    // Hit reaction: a column other than 9 or 12 first snaps to 9. From column 9
                    // the hurt sound plays and column 12 is held for 500 ms.
                    if (textureIndexX == 9 || textureIndexX == 12)
                    {
                        switch ((int)textureIndexX)
                        {
                            case 9:
                                Sound.Combat.Hurt.Slime.Play();
                                textureIndexX = 12;
                                this.nextFrameDelay = 500;
                                this.LoadVertices(device);
                                break;
                            case 12:
                                // After the hit frame, hp at or below zero starts dying: the death
                                // sound plays and origin.Y is set to 0.3. The 600 ms delay is the
                                // last frame change, because Update stops calling this method once
                                // isDying is set and only fades alpha. Otherwise the slime returns
                                // to the attack pose.
                                if (this.hp <= 0)
                                {
                                    Sound.Combat.Death.Slime.Play();
                                    this.isDying = true;
                                    this.origin.Y = 0.3f;
                                    textureIndexX = 12;
                                    this.nextFrameDelay = 600;
                                }
                                else
                                {
                                    this.textureIndexX = 9;
                                    this.animationType = AnimationType.ATTACKING;
                                    this.nextFrameDelay = 0;
                                }
                                // Cleared in both outcomes so the override at the top of this
                                // method doesn't restart the hit sequence.
                                this.isGettingHit = false;
                                break;
                        }
                    }
                    else
                    {
                        this.textureIndexX = 9;
                        this.nextFrameDelay = 0;
                    }
                    break;

                default:
                    // Any other type in combat, such as IDLE, falls back to the column 9 attack
                    // pose at once.
                    this.textureIndexX = 9;
                    this.nextFrameDelay = 0;
                    break;
            }

            // Runs after every case, so each combat frame change is rebuilt at once without
            // relying on the changed flag.
            LoadVertices(device);
        }

        #endregion
    }
}
