using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DelveDeeper.Graphics;
using DelveDeeper.Combat;
using DelveDeeper.Utilities;

namespace DelveDeeper.Monsters
{
    /// <summary>
    /// Knight-type monster with two ranks; rank and monster saturation together set its stats,
    /// movement and treasure.
    /// </summary>
    public class Gnight:Monster
    {
        #region Enumerated Types
        /// <summary>
        /// Differentiates between the ranks of Gnights.
        /// </summary>
        private enum GnightType
        {
            /// <summary>
            /// Placeholder at 0 so the ranks match the 1 and 2 passed to the constructor as ints.
            /// </summary>
            DONTUSE,
            GNOME_GNIGHT,   //step 1 in the Gnight hierarchy.  Is weak.
            GNIGHT_ERRANT   //step 2 in the Gnight hierarchy.  Is much stronger.
        }

        /// <summary>
        /// What texture row are we in (what animation loop?).
        /// </summary>
        private enum AnimationType
        {
            /// <summary>
            /// Placeholder at 0 so values cast from int start at 1; UpdateAnimationType and
            /// GetAnimationType pass these as raw ints.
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
        #endregion

        #region Constants
        /// <summary>
        /// Sprite sheet is 12 frames wide and 2 rows high, one row per rank; frame indices run 1 to
        /// 12.
        /// </summary>
        private const float NUM_TEXTURES_X = 12;
        private const float NUM_TEXTURES_Y = 2;
        /// <summary>
        /// Delays in milliseconds before scaling by gameSpeedFactor.
        /// </summary>
        private const float ANIMATION_DELAY_IDLE = 200;
        private const float ANIMATION_DELAY_MOVING = 100;
        #endregion

        #region Variables
        private GnightType gnightType;
        private AnimationType animationType;

        private VertexPositionTexture[] vertices;
        private VertexDeclaration vertexDeclaration;

        /// <summary>
        /// Multiplier for frame delays; smaller values make animations play faster.
        /// </summary>
        private float gameSpeedFactor;
        #endregion

        #region Public Methods
        /// <summary>
        /// Construct the Gnight.
        /// </summary>
        public Gnight(int incMapIndex, int incGnightType, int incIdleOffset, Random randomClass, int monsterSaturation, int gameSpeed)
        {
            //set the properties.
            this.mapIndex = incMapIndex;
            // Must exist before GenerateRandomTreasure enqueues into it.
            this.treasures = new Queue<TreasureType>();

            //based on the individual monster type...give it different stats.
            SetStatsByGnightType(incGnightType, incIdleOffset, monsterSaturation);

            //generate the treasures that this Gnight will drop on death
            GenerateRandomTreasure(randomClass);

            // Fully opaque at start; the dying fade lowers this in Update.
            this.alpha = 1.0f;

            //set the animation speed factor from the game speed
            switch (gameSpeed)
            {
                // Higher game speed gives a smaller factor, so frame delays shrink; for example
                // speed 4 turns a 100 ms move frame into 25 ms. Unknown speeds fall back to the
                // speed 2 value.
                case 4:
                    gameSpeedFactor = 0.25f;
                    break;
                case 3:
                    gameSpeedFactor = 0.5f;
                    break;
                case 2:
                    gameSpeedFactor = 0.75f;
                    break;
                case 1:
                    gameSpeedFactor = 1f;
                    break;
                case 0:
                    gameSpeedFactor = 1.5f;
                    break;
                default:
                    gameSpeedFactor = 0.75f;
                    break;
            }            
        }

        /// <summary>
        /// Load the vertices.
        /// </summary>
        /// <param name="device">The graphics device.</param>
        public override void Load(GraphicsDevice device)
        {
            //init the vertices.
            LoadVertices(device);
        }

        /// <summary>
        /// Update this Monsterbased on the gametime since our last update.
        /// </summary>
        /// <param name="device">The graphics device.</param>
        /// <param name="gameTime">The current gametime.</param>
        /// <param name="playableHexes">the list of playable hexes</param>
        public override void Update(GraphicsDevice device, double gameTime, List<PlayHex> playableHexes)
        {
            //if we are in combat...change the way we update.
            if (isInCombat)
            {                
                //advance our alpha if we are dying.
                if (this.isDying && gameTime >= previousAlphaGT + 100)
                {
                    // Fades 0.05 every 100 ms, so about 2 seconds from 1 to 0; the check allows
                    // one step below zero.
                    if (alpha >= 0)
                        alpha -= 0.05f;

                    previousAlphaGT = gameTime;
                }

                //also take turns attacking or moving forward/backward to attack.
                if (gameTime >= this.previousGT + this.nextFrameDelay)
                {
                    // A dying Gnight stops advancing its combat frames and only fades.
                    if(!isDying)
                        GetNextCombatFrame(device, gameTime, playableHexes[this.mapIndex].Center.X);

                    //set the previous.
                    previousGT = gameTime;
                }
            }
            else
            {
                //1st - see if the Gnight is automoving.  Handle differently b/c we want it to just move immediatly to its destination.
                if (isAutomoving)
                {
                    //move the gnight to its destination node.
                    AdvanceToAutomoveDestination();

                    // Automove advances the sprite every step but changes walk frames only every
                    // 50 ms scaled by game speed.
                    if (gameTime >= this.previousGT + this.nextFrameDelay)
                    {
                        //if we are not in a valid movement index - bring back to the first index of movement
                        if (textureIndexX < 5)
                            textureIndexX = 5;
                        //bring back to the first index of movement
                        if (textureIndexX == 8)
                            textureIndexX = 5;
                        //otherwise keep on moving
                        else
                            textureIndexX++;

                        // nextFrameDelay is reused after combat, so it is overwritten here to the
                        // automove rate.
                        this.changed = true;
                        nextFrameDelay = 50 * gameSpeedFactor;

                        previousGT = gameTime;
                    }

                    //update if needed.
                    if (changed)
                        LoadVertices(device);

                }
                else
                {
                    //assign the next frame we should be on
                    if (this.animationType == AnimationType.IDLE)
                    {
                        // Idle cycles frames 1 to 4 every 200 ms; an idle offset pushing the index
                        // to 4 or more wraps to 1.
                        if (gameTime >= this.previousGT + ANIMATION_DELAY_IDLE)
                        {
                            //bring back to the first index of idle
                            if (textureIndexX >= 4)
                                textureIndexX = 1;
                            //otherwise keep on idlin'
                            else
                                textureIndexX++;

                            this.changed = true;
                            previousGT = gameTime;
                        }
                    }
                    else if (this.animationType == AnimationType.MOVING)
                    {
                        // Walk cycles frames 5 to 8 every 100 ms; these waits are not scaled by
                        // game speed.
                        if (gameTime >= this.previousGT + ANIMATION_DELAY_MOVING)
                        {
                            //bring back to the first index of movement
                            if (textureIndexX == 8)
                                textureIndexX = 5;
                            //otherwise keep on moving
                            else
                                textureIndexX++;

                            this.changed = true;
                            previousGT = gameTime;
                        }
                    }

                    //update if needed.
                    if (changed)
                        LoadVertices(device);
                }
            }

        }

        /// <summary>
        /// Update the active Monster.  This will be different for each type of monster.
        /// </summary>
        public override void UpdateActiveMonster(List<PlayHex> playableHexes, int monsterIndex, List<Combat.Combat> combats, 
                                                 List<Dwarf> dwarves, Map map, List<Monster> monsters, DelveDeeper dd, GamePhases.PlayersData playerData)
        {
            //1st check - if hasMoved is false - we need to try to set the pathfinding for the monster and start moving 
            //if it can't find a way to the nearest dwarf (i/e/ blocked) - then it stays put.
            if(!hasMoved)
            {            
                //try to find a path.
                Pathfinder pathFinder = new Pathfinder(this.mapIndex, PathType.TO_DWARF);
                // Pathfinding runs once per turn; hasMoved keeps later calls on the movement
                // branch.
                if (pathFinder.RunPathFinder(playableHexes, map, 0, dd.randomClass, dwarves, monsters, null, monsterIndex))
                {
                    //ok - since we found an uninterrupted path (i/e/ no other dwarves or monsters in the way)
                    //assign the current path.                
                    this.currentPath = pathFinder.GetSuccessfulPath();

                    //remove the monster from the current hex it is sitting on (doing this now (instead of after movement)
                    //so as not to get into any for loop issues - and this is a legitimate removal b/c the monster "has" to move
                    playableHexes[this.mapIndex].RemoveMonsterIndexFromHex(this.index);
                    // The monster leaves its hex before moving so the hex's owner is worked out
                    // again while the move is in progress.
                    playableHexes[this.mapIndex].TestForNewMonsterOwnership();

                    // loop through the moves it should be taking
                    int dwarfHexIndex = -1;
                    // Checks node 0 up to node movesRemaining, so the path must hold at least
                    // movesRemaining + 1 nodes.
                    for (int i = 0; i <= movesRemaining; i++)
                    {
                        //if we found a hex on the path that has a dwarf on it - we need to stop the pathfinding there...
                        //instead of having it be tested when the monster is considered to be done moving.
                        if (playableHexes[this.currentPath.nodes[i]].Dwarves.Count > 0)
                        {
                            // Records the first path hex that holds a dwarf; the loop stops there.
                            dwarfHexIndex = this.currentPath.nodes[i];
                            break;
                        }
                    }

                    //if the monster can't reach a dwarf - just put it in the nearest hex...never had a problem with this
                    //happening, but this ensures the monster doesn't get lost.
                    if(dwarfHexIndex == -1)
                    {
                        int endHex = this.currentPath.nodes[movesRemaining];

                        //we can assign the monster - but we don't want to go into combat...that is unnecessary for the monster
                        this.AddMonsterToHex(playableHexes[endHex], endHex, this.index, monsters, dd.randomClass);

                        // Placed without combat; clearing the path and isActive ends this
                        // monster's turn at once.
                        this.currentPath = null;
                        isActive = false;
                    }

                }
                else
                {
                    //if we get here - we don't have a successful path for this monster...but still need to set it's
                    //active back to false - so we can move on to the next monster (and it will just remain in it's
                    //original hex, etc.)
                    this.currentPath = null;
                    // With no path the monster stays in its original hex and the turn moves on to
                    // the next monster.
                    isActive = false;
                }

                //toggle hasMoved
                hasMoved = true;
            }
            else
            {
                //move the monster if we are allowed...it returns true, we remove it from the list
                if (this.MoveMonster(playableHexes, monsterIndex, combats, dwarves, monsters, dd, playerData))
                {
                    // MoveMonster returns true when the move is done, which ends this monster's
                    // activity.
                    this.currentPath = null;
                    isActive = false;
                }
            }
        }


        /// <summary>
        /// Draw the monster.
        /// </summary>
        /// <param name="device">The graphics device.</param>
        /// <param name="gnightTexture">The gnight Texture.</param>
        /// <param name="tileEffectIncidentals">the tile effect handler for monsters.</param>
        /// <param name="tiles">The tiles to draw.</param>
        public override void Draw(GraphicsDevice device, Texture2D gnightTexture, TileEffectManager tileEffectIncidentals, List<Tile> tiles)
        {
            //set effect params
            bool found = false;
            // Uses the light of the tile under the Gnight; with no matching tile it is drawn fully
            // lit at the zero centre.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Index == this.mapIndex)
                {
                    tileEffectIncidentals.SetEffectParams(tiles[i].TileLightType, gnightTexture, this.origin, tiles[i].Center, this.isVisable, this.alpha, Vector4.Zero);
                    found = true;
                    break;
                }
            }
            if (!found)
                tileEffectIncidentals.SetEffectParams(TileLightType.FULL, gnightTexture, this.origin, Vector3.Zero, this.isVisable, this.alpha, Vector4.Zero);

            //draw the gnight.
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Set inside each pass so the sprite's transparent pixels and fading alpha blend;
                // turned off again after drawing.
                device.BlendState = BlendState.NonPremultiplied;

                // Two triangles from the six vertices built in LoadVertices.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, 2);

            }

            device.BlendState = BlendState.Opaque;
        }


        /// <summary>
        /// Update the animation Type of the Monster
        /// </summary>
        /// <param name="newAnimationType">the style of animation to update (as int)</param>
        public override void UpdateAnimationType(int newAnimationType)
        {
            // Only resets the frame when the type changes, so repeated calls do not restart the
            // loop.
            if (((int)this.animationType != newAnimationType))
            {
                this.animationType = (AnimationType)newAnimationType;
                this.changed = true;

                switch (this.animationType)
                {
                    case (AnimationType.IDLE):
                        // First frame of each loop: idle 1, moving 5, attacking 9, getting hit 12.
                        // Other types keep their current frame.
                        this.textureIndexX = 1;
                        break;

                    case (AnimationType.MOVING):
                        this.textureIndexX = 5;
                        break;

                    case (AnimationType.ATTACKING):
                        this.textureIndexX = 9;
                        break;

                    case (AnimationType.GETTING_HIT):
                        this.textureIndexX = 12;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the animation type.
        /// </summary>
        /// <returns></returns>
        public override int GetAnimationType()
        {
            return (int)(this.animationType);
        }

        /// <summary>
        /// Updates the facing.
        /// </summary>
        /// <param name="newFacing">The new facing.</param>
        public override void UpdateFacing(int newFacing)
        {
            // Marks the sprite changed so the next update rebuilds the vertices with flipped
            // texture coordinates.
            if ((int)this.facing != newFacing)
            {
                this.facing = (Facing)newFacing;
                this.changed = true;
            }
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Set the stats of the gnight based on its type.
        /// </summary>
        /// <param name="incGnightType"></param>
        private void SetStatsByGnightType(int incGnightType, int incIdleOffset, int monsterSaturation)
        {
            // Ranks other than 1 and 2 leave every stat at its default.
            switch (incGnightType)
            {
                case 1:
                    this.gnightType = GnightType.GNOME_GNIGHT;

                    this.move = 3;
                    this.movesRemaining = 3;

                    // The idle offset shifts the starting idle frame so Gnights do not animate in
                    // lockstep.
                    this.textureIndexX = 1 + incIdleOffset;
                    // Row 1 of the sheet holds the Gnome Gnight, row 2 the Gnight Errant.
                    this.textureIndexY = 1;
                    this.animationType = AnimationType.IDLE;

                    this.facing = Facing.LEFT;
                    
                    this.isVisable = true;

                    // Saturation 0 to 4 scales strength; any other value leaves hp and damage
                    // unset.
                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT: this.hp = 30; this.maxHp = 30; this.minDmg = 6; this.maxDmg = 16; this.critChance = 3; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM: this.hp = 40; this.maxHp = 40; this.minDmg = 8; this.maxDmg = 18; this.critChance = 4; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY: this.hp = 50; this.maxHp = 50; this.minDmg = 10; this.maxDmg = 20; this.critChance = 5; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE: this.hp = 60; this.maxHp = 60; this.minDmg = 12; this.maxDmg = 22; this.critChance = 6; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE: this.hp = 70; this.maxHp = 70; this.minDmg = 15; this.maxDmg = 25; this.critChance = 8; break;
                    }                    

                    break;
                case 2:
                    this.gnightType = GnightType.GNIGHT_ERRANT;

                    this.move = 6;
                    this.movesRemaining = 6;

                    this.textureIndexX = 1 + incIdleOffset;
                    this.textureIndexY = 2;
                    this.animationType = AnimationType.IDLE;

                    this.facing = Facing.LEFT;
                    
                    this.isVisable = true;

                    switch (monsterSaturation)
                    {
                        case (int)global::DelveDeeper.MonsterSaturationType.LIGHT: this.hp = 50; this.maxHp = 50; this.minDmg = 10; this.maxDmg = 30; this.critChance = 10; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.MEDIUM: this.hp = 55; this.maxHp = 55; this.minDmg = 15; this.maxDmg = 35; this.critChance = 12; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.HEAVY: this.hp = 65; this.maxHp = 65; this.minDmg = 20; this.maxDmg = 45; this.critChance = 14; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.INSANE: this.hp = 75; this.maxHp = 75; this.minDmg = 25; this.maxDmg = 50; this.critChance = 17; break;
                        case (int)global::DelveDeeper.MonsterSaturationType.OVERLYINSANE: this.hp = 85; this.maxHp = 85; this.minDmg = 30; this.maxDmg = 60; this.critChance = 20; break;
                    }                    

                    break;
            }

        }

        /// <summary>
        /// Generate a random treasure this Monster should leave behind upon  death.
        /// </summary>
        /// <param name="randomClass">the randomizing class to use.</param>
        private void GenerateRandomTreasure(Random randomClass)
        {
            int myRange = 0;
            switch (this.gnightType)
            {
                case GnightType.GNOME_GNIGHT:
                    // Next's upper bound is exclusive, so this rolls 1 to 10; a 40% chance of one
                    // gold.
                    myRange = randomClass.Next(1, 11); //1 to 10
                    if (myRange <= 4)
                        treasures.Enqueue(TreasureType.GOLD);
                    break;
                case GnightType.GNIGHT_ERRANT:
                    myRange = randomClass.Next(1, 11); //1 to 10
                    // One roll for both checks: 1 to 3 gives two gold, 4 to 8 one, 9 to 10 none.
                    if (myRange <= 8)
                        treasures.Enqueue(TreasureType.GOLD);
                    if (myRange <= 3)
                        treasures.Enqueue(TreasureType.GOLD);

                    break;
            }
        }
        
        /// <summary>
        /// Load the vertices for the gnight.
        /// </summary>
        /// <param name="device">The graphics device.</param>
        private void LoadVertices(GraphicsDevice device)
        {
            // Rebuilt whole each time from the current frame, row and facing.
            vertices = new VertexPositionTexture[6];
            
            //given the standard ordering of this sprite sheet...the right facing texture coordinates come first in the sheet.
            if (this.facing == Facing.RIGHT)
            {
                //triangle 1                    
                //lower left
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5f;
                // Frame n covers u from (n-1)/12 to n/12; for example frame 5 spans 0.333 to
                // 0.417. Rows cover v in halves, with row 2 spanning 0.5 to 1.
                vertices[0].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
                //upper right
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / 2f;
                //upper left
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / 2f;
                
                //triangle 2                                
                //upper right
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / 2f;
                //lower left
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
                //lower right
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
            }
            //things get left facing if the texture coordinate bits are swapped...clever huh?
            else
            {
                //triangle 1                    
                //lower left
                vertices[0].Position.X = -width * 0.5f;
                vertices[0].Position.Y = 0;
                vertices[0].Position.Z = -length * 0.5f;
                // Same quad with the u edges swapped, which mirrors the frame horizontally for the
                // left facing.
                vertices[0].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[0].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
                //upper right
                vertices[1].Position.X = width * 0.5f;
                vertices[1].Position.Y = 0;
                vertices[1].Position.Z = length * 0.5f;
                vertices[1].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[1].TextureCoordinate.Y = textureIndexY / 2f;
                //upper left
                vertices[2].Position.X = -width * 0.5f;
                vertices[2].Position.Y = 0;
                vertices[2].Position.Z = length * 0.5f;
                vertices[2].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[2].TextureCoordinate.Y = textureIndexY / 2f;
                
                //triangle 2                                
                //upper right
                vertices[3].Position.X = width * 0.5f;
                vertices[3].Position.Y = 0;
                vertices[3].Position.Z = length * 0.5f;
                vertices[3].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[3].TextureCoordinate.Y = textureIndexY / 2f;
                //lower left
                vertices[4].Position.X = -width * 0.5f;
                vertices[4].Position.Y = 0;
                vertices[4].Position.Z = -length * 0.5f;
                vertices[4].TextureCoordinate.X = (textureIndexX - 1) / NUM_TEXTURES_X;
                vertices[4].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
                //lower right
                vertices[5].Position.X = width * 0.5f;
                vertices[5].Position.Y = 0;
                vertices[5].Position.Z = -length * 0.5f;
                vertices[5].TextureCoordinate.X = textureIndexX / NUM_TEXTURES_X;
                vertices[5].TextureCoordinate.Y = (textureIndexY - 1f) / 2f;
            }

            // Cleared here so Update rebuilds only after a frame or facing change.
            changed = false;

        }

        /// <summary>
        /// Get the next frame we should be on in combat
        /// </summary>
        /// <param name="gt">The current gametime.</param>
        private void GetNextCombatFrame(GraphicsDevice device, double gt, float curHexCenterXPos)
        {
            //make the Gnight go into gfetting hit animation if the dwarf is making swing
            if (this.isGettingHit && this.animationType != Monsters.Gnight.AnimationType.GETTING_HIT)
            {
                // A hit interrupts any other combat animation, swing included.
                this.animationType = Monsters.Gnight.AnimationType.GETTING_HIT;
            }

            switch (this.animationType)
            {
                //move forward/backward based on whose turn it is                                
                #region MOVING
                case Monsters.Gnight.AnimationType.MOVING:
                    //if we aren't in a valid movement index - reset to the first movement index
                    if (this.textureIndexX < 5 || this.textureIndexX > 8)
                    {
                        // Snapping to a valid frame uses zero delay so the next update plays on at
                        // once.
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 0;
                    }
                    else
                    {
                        //keep on moving
                        if (this.textureIndexX < 9)
                            this.textureIndexX++;
                        //bring back to the first index of movement
                        if (this.textureIndexX == 9)
                            this.textureIndexX = 5;

                        // Frame 8 steps to 9 and wraps to 5, keeping the walk inside 5 to 8.
                        this.nextFrameDelay = 80 * gameSpeedFactor;
                    }
                    break;
                #endregion

                //hold the attack stance
                #region ATTACKING
                case Monsters.Gnight.AnimationType.ATTACKING:
                    //reset to the attack frame
                    if (this.textureIndexX != 9)
                    {
                        // Holds frame 9; the delay is left at 0 so the stance is rechecked every
                        // update.
                        this.textureIndexX = 9;
                        this.nextFrameDelay = 0;
                    }
                    break;
                #endregion
                //move forward to attack (print to the right of texture).
                #region MOVING_FORWARD_TO_ATTACK
                case Monsters.Gnight.AnimationType.MOVING_FORWARD_TO_ATTACK:
                    //make sure we are in a valid movement index - set to first if false
                    if (this.textureIndexX < 5 || this.textureIndexX > 8)
                    {
                        //bring back to the first index of movement
                        this.textureIndexX = 5;
                        this.nextFrameDelay = 0;
                    }
                    else
                    {
                        //keep on moving
                        if (this.textureIndexX < 9)
                            this.textureIndexX++;
                        //bring back to the first index of movement
                        if (this.textureIndexX == 9)
                            this.textureIndexX = 5;

                        //if we are forward of the center of the hex - move back a bit
                        if (origin.X < curHexCenterXPos - 6)
                        {
                            // Steps 8 units a frame toward the hex centre and stops once within 6;
                            // backMovement totals the shift so it can be undone exactly.
                            this.nextFrameDelay = 20 * gameSpeedFactor;

                            this.origin.X += 8;
                            this.backMovement += 8;
                        }
                        //mvoe forward
                        else if (origin.X > curHexCenterXPos + 6)
                        {
                            this.nextFrameDelay = 20 * gameSpeedFactor;

                            this.origin.X -= 8;
                            this.backMovement -= 8;
                        }
                        //otherwise - start making our swing.
                        else
                        {
                            // The swing starts on the next frame, still on the current walk frame.
                            this.animationType = Monsters.Gnight.AnimationType.MAKING_SWING;
                        }
                    }
                    break;
                #endregion

                #region MAKING_SWING
                case AnimationType.MAKING_SWING:
                    //error correction
                    if (textureIndexX < 9 || textureIndexX > 11)
                    {
                        // Out-of-range frames are forced to 9, where the swing starts.
                        this.nextFrameDelay = ANIMATION_DELAY_MOVING * gameSpeedFactor;
                        textureIndexX = 9;
                    }

                    switch ((int)textureIndexX)
                    {                           
                        //raise axe over head
                        case 9:
                            this.textureIndexX = 10;
                            this.nextFrameDelay = ANIMATION_DELAY_MOVING * gameSpeedFactor;
                            break;
                      
                        //swing axe down and make a strike
                        case 10:
                            // isStriking is raised on the downswing frame so the hit is dealt in
                            // step with the animation.
                            this.isStriking = true;                            
                            Sound.Combat.Attack.Gnight.Play();

                            textureIndexX = 11;
                            this.nextFrameDelay = ANIMATION_DELAY_IDLE * gameSpeedFactor;
                            break;

                        //move back to attacking position...start moving backward to original position.
                        case 11:   
                            //just used to make the dwarf "get turns" correctly
                            this.textureIndexX = 9;
                            this.nextFrameDelay = ANIMATION_DELAY_MOVING * gameSpeedFactor;
                            // Vertices are rebuilt now because the animation type changes next and
                            // the frame would otherwise wait a cycle.
                            this.LoadVertices(device);
                            
                            //reset
                            this.isAttacking = false;
                            // The move back undoes the exact offset kept in backMovement.
                            this.animationType = AnimationType.MOVING_BACKWARD_FROM_ATTACK;                            
                            break;
                    }
                    break;

                #endregion

                #region MOVING_BACKWARD_FROM_ATTACK
                //move back directly via the movement variable (have to do this percisely...b/c
                //if the dwarf doesn't move the exact same amount as it was moved forward...the 
                //the character will get moved to a different position in the hex.  
                //And if we don't do this at all, we get poor AI movement relative to combat.
                case Monsters.Gnight.AnimationType.MOVING_BACKWARD_FROM_ATTACK:
      
                    //make sure we are in a valid movement index - set to first if false
                    if (this.textureIndexX < 5 || this.textureIndexX > 8)
                    {
                        //bring back to the first index of movement
                        this.textureIndexX = 5;
                        // With backMovement a multiple of 8 it reaches exactly 0; any other value
                        // leaves the Gnight a little off its starting point.
                        this.nextFrameDelay = 0;
                    }
                    else
                    {
                        bool completed = false;

                        //keep on moving
                        if (this.textureIndexX < 9)
                            this.textureIndexX++;
                        //bring back to the first index of movement
                        if (this.textureIndexX == 9)
                            this.textureIndexX = 5;

                        //if we are forward of the center of the hex - move back a bit
                        if (backMovement > 0)
                        {
                            // Each step is 8 units; forward 24 gives three steps back.
                            this.origin.X -= 8;
                            this.backMovement -= 8;
                            this.nextFrameDelay = 20 * gameSpeedFactor;

                            //if we are back in place - the move is done
                            if (backMovement <= 0)
                                completed = true;
                        }
                        //mvoe forward
                        else if (backMovement < 0)
                        {
                            this.origin.X += 8;
                            this.backMovement += 8;
                            this.nextFrameDelay = 20 * gameSpeedFactor;

                            //if we are back in place - the move is done
                            if (backMovement >= 0)
                                completed = true;
                        }
                        //otherwise - we are already back in place.
                        else
                        {
                            completed = true;
                        }

                        //if the move is complete...set the last frame to the attack location 
                        //so that we are always defaulting to the same place.
                        if (completed)
                        {
                            // After returning, the Gnight holds the attack stance on frame 9.
                            this.textureIndexX = 9;
                            this.nextFrameDelay = 0;
                            this.animationType = Monsters.Gnight.AnimationType.ATTACKING;
                        }
                    }
                    break;
                #endregion

                //get hit flash
                #region GETTING_HIT
                case Monsters.Gnight.AnimationType.GETTING_HIT:
                    // Getting hit uses only frames 9 and 12; any other frame resets to 9 first.
                    if (textureIndexX != 9 && textureIndexX != 12)
                    {
                        this.textureIndexX = 9;
                        this.nextFrameDelay = 0;
                    }
                    else
                    {
                        switch ((int)textureIndexX)
                        {
                            //flash red and get hurt
                            case 9:
                                Sound.Combat.Hurt.Gnight.Play();

                                this.textureIndexX = 12;
                                // Red flash frame held for 500 ms scaled by game speed.
                                this.nextFrameDelay = 500 * gameSpeedFactor;

                                //update VBO
                                this.LoadVertices(device);
                                break;

                            //finish getting hit and reset back to original position - start moving to original position.
                            case 12:
                                //we are dying
                                if (hp <= 0)
                                {
                                    Sound.Combat.Death.Gnight.Play();
                                    this.isDying = true;
                                    // Dropped slightly while dying; Update then fades alpha.
                                    this.origin.Y = 0.3f;

                                    this.textureIndexX = 12;
                                    // Stays on the hit frame; isDying stops further combat frames.
                                    this.nextFrameDelay = 600 * gameSpeedFactor;
                                }
                                //we aren't dying
                                else
                                {
                                    this.textureIndexX = 9;

                                    this.animationType = Monsters.Gnight.AnimationType.ATTACKING;
                                    this.nextFrameDelay = 0;
                                }

                                //reset the gettting hit flag
                                this.isGettingHit = false;
                                break;
                        }
                    }
                    break;
                #endregion

                #region DEFAULT
                default:
                    // Types not handled in combat, such as IDLE or GETTING_HIT, fall back to the
                    // attack frame; the type itself is kept.
                    this.textureIndexX = 9;
                    this.nextFrameDelay = 0;
                    break;
                #endregion
            }


            // Rebuilt every combat frame, whether or not the frame changed.
            this.LoadVertices(device);
        }
        #endregion
    }
}
