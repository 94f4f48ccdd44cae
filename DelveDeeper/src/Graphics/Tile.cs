using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DelveDeeper.Graphics
{
    //basic element of a board
    public class Tile
    {
        #region Consts

        //the width (x) of a tile; arbitrary...
        private const float WIDTH = 350f;
        //the length (z) of a traditional hexagon tile
        private const float LENGTH = 402f;

        #endregion Consts

        #region Member Variables

        //the depth of the tile...
        Depth depth;
        //the type of tileset this tiles texture contains
        TilesetType tilesetType;
        //what stairs this tile contains
        Stairs stairs;
        //location of the foreground and background textures within the tilset
        int tileLocX, tileLocY;

        //used for bgIncidentals
        int supportsLocY, supportsLocX;

        //used for bridgeIncidentals
        int bgincidentalLocY;

        //the last static rotation of this tile around the midpoint (saved for static context movements)
        int rotation;
        //index
        int index;

        //vertices of the tile
        VertexPositionNormalTexture[] fgvertices;
        VertexPositionNormalTexture[] bgvertices;
        VertexPositionNormalTexture[] leftStairVertices;
        VertexPositionNormalTexture[] rightStairVertices;
        VertexPositionNormalTexture[] bridgeVertices;
        VertexPositionNormalTexture[] supportsVertices;
        VertexPositionNormalTexture[] bgincidentalVertices;
        //vertex declarations of the tile
        VertexDeclaration vertexDeclaration;
        VertexDeclaration bgVertexDeclaration;
        VertexDeclaration leftStairVertexDeclaration;
        VertexDeclaration rightStairVertexDeclaration;
        VertexDeclaration bridgeVertexDeclaration;
        VertexDeclaration supportsVertexDeclaration;
        VertexDeclaration bgincidetnalVertexDeclaration;

        //center of the tiles
        Vector3 center;
        //scale of the tile
        float scale;
        //num tilesets (x/y) - used for rotation
        float numTilesetX, numTilesetY;

        /*the rotation of the tile has been updated... need to sync the vertex decs*/
        bool changed;

        //are staris on this tile?
        bool hasLeftStairs, hasRightStairs;
        //bridge?
        bool hasBridge;
        //visable = we can see it... is on the screen
        bool isVisable;
        //bazaar, fountain, bank?
        bool hasBazaar, hasBank, hasFountain;
        //is this hex a null hex? if so it should be a charcoal hex
        bool isNullHex;
        //for the drawing manager is this hex to be hilighted
        bool isHilighted;

        //is this tile lid by a star...
        TileLightType tileLightType;

        #endregion

        #region Constructor

        public Tile(Vector3 incCenter, float incScale, int incIndex, Depth incDepth, TilesetType incTilesetType,
            int incSupportsLocY)
        {
            this.center = incCenter;
            this.scale = incScale;
            this.index = incIndex;
            this.depth = incDepth;
            this.tilesetType = incTilesetType;

            //set my tilelighttype to none...
            this.tileLightType = TileLightType.NONE;

            //tileset to choose supports (supports are split in half)
            if (incSupportsLocY > 3)
            {
                // Supports sit in a 2-column by 3-row sheet. Inputs 1..3 map to column 1 rows 1..3
                // and inputs above 3 to column 2 rows 1..3; e.g. 5 gives column 2 row 2, u 0.5..1
                // and v 1/3..2/3. Values above 6 or below 1 fall outside the sheet.
                supportsLocX = 2;
                supportsLocY = incSupportsLocY - 3;
            }
            else
            {
                supportsLocX = 1;
                supportsLocY = incSupportsLocY;
            }

            //set the bgincidentals
            bgincidentalLocY = incSupportsLocY - 1;

            // Tiles start visible; callers turn this off for off-screen tiles.
            isVisable = true;

            //set all of the num Tile sets (and initalize the texutre coords)
            SetNumTilesetX();
            // Filled here so the tile counts exist before Load; LoadVerticies sets them again on
            // every rebuild.
            SetNumTilesetY();

        }//end constructor

        #endregion Constructor

        #region Methods

        #region Load/Update

        public void Load(GraphicsDevice device)
        {
            //load the verticies
            LoadVerticies(device);


            //set changed to true
            changed = true;
        }

        public void Update(GraphicsDevice device)
        {
            //do i need to update?
            if (changed)
            {
                //update the new vertex declaration and verticies
                LoadVerticies(device);

                // Cleared only after the rebuild, so a change made while drawing is picked up on
                // the following Update.
                changed = false;
            }
        }

        #endregion Load/Update

        #region Draw Methods

        //draws this tile - background portion
        public void DrawBG(GraphicsDevice device, Tileset background, TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, background.TilesetTexture, false, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw the background...


                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, bgvertices, 0, 2);

            }//end loop through passes

        }

        //draws this tile - foreground portion
        public void DrawFG(GraphicsDevice device, Tileset tileset, TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, tileset.TilesetTexture, true, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw the foreground...


                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, fgvertices, 0, 2);

            }//end loop through passes

        }//end draw

        //draws this tile - as the unexplored hex
        public void DrawNull(GraphicsDevice device, Tileset tileset, TileEffectManager tileEffectIncidentals)
        {
            // Drawn fully lit with a near-black colour, giving the dark look of an unexplored hex
            // regardless of the tile's own lighting.
            tileEffectIncidentals.SetEffectParams(TileLightType.FULL, tileset.TilesetTexture, center, center,
                true, 1f, new Vector4(0.01f, 0.01f, 0.01f, 0.01f));


            //loop through my passes
            foreach (EffectPass pass in tileEffectIncidentals.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw the foreground...


                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, fgvertices, 0, 2);

            }//end loop through passes

        }//end draw null

        //draws this tile - with up stairs...
        public void DrawStairs(GraphicsDevice device, Texture2D stairTexture, bool isLeft,
            TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, stairTexture, false, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw with alpha testing   
                device.BlendState = BlendState.NonPremultiplied;

                //draw the stairs...
                if (isLeft)
                {

                    //draw
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, leftStairVertices, 0, 2);
                }
                else //draw the other set
                {

                    //draw
                    device.DrawUserPrimitives(PrimitiveType.TriangleList, rightStairVertices, 0, 2);
                }//end else for right stairs

            }//end loop through passes


            //turn off blending if we turned it on
            device.BlendState = BlendState.Opaque;
        }//end draws stairs

        //draws this tile - with a bridge...
        public void DrawBridge(GraphicsDevice device, Texture2D supportsBridgesTexture, TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, supportsBridgesTexture, false, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw with alpha testing   
                device.BlendState = BlendState.NonPremultiplied;

                //draw the bridge...
                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, bridgeVertices, 0, 2);

            }//end loop through passes


            //turn off blending if we turned it on
            device.BlendState = BlendState.Opaque;
        }//end draws bridge

        //draws this tile - with supports...
        public void DrawSupports(GraphicsDevice device, Texture2D supportsBridgesTexture, TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, supportsBridgesTexture, false, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw with alpha testing   
                device.BlendState = BlendState.NonPremultiplied;

                //draw the supports...

                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, supportsVertices, 0, 2);

            }//end loop through passes


            //turn off blending if we turned it on
            device.BlendState = BlendState.Opaque;

        }//end draws supports...

        //draws this tile - with BGIncidentals...
        public void DrawBGIncidentals(GraphicsDevice device, Texture2D bgincidentalsTexture, TileEffectManager tileEffect)
        {
            //set up my tile effect
            tileEffect.SetEffectParams(depth, tileLightType, center, scale, bgincidentalsTexture, false, isHilighted);


            //loop through my passes
            foreach (EffectPass pass in tileEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass...
                pass.Apply();

                //draw the incidentals...

                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, bgincidentalVertices, 0, 2);

            }//end loop through passes

        }//end

        //draws the tile using basic effect
        public void DrawFGWithBasicEffect(GraphicsDevice device, Tileset tileset, BasicEffectManager basicEffect)
        {
            //set up my basiceffect
            basicEffect.SetWorld(scale, center);
            // The basic-effect draws ignore depth, lighting and highlighting and only place and
            // texture the quad.
            basicEffect.SetTexture(tileset.TilesetTexture);


            //Loop through my passes
            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass
                pass.Apply();

                //draw the foreground

                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, fgvertices, 0, 2);

            }

        }//end draw

        //draws the tiles background using basic effect
        public void DrawBGWithBasicEffect(GraphicsDevice device, Tileset background, BasicEffectManager basicEffect)
        {
            //set up my basiceffect
            basicEffect.SetWorld(scale, center);
            basicEffect.SetTexture(background.TilesetTexture);


            //Loop through my passes
            foreach (EffectPass pass in basicEffect.Effect.CurrentTechnique.Passes)
            {
                //start a pass
                pass.Apply();

                //draw the background

                //draw
                device.DrawUserPrimitives(PrimitiveType.TriangleList, bgvertices, 0, 2);

            }

        }//end draw



        /*This tilesets texture has ccw and CW rotations of the source texture defined
        for each tiletype - so as we rotate the shown texture we will want ot toggle
        this representation state - which will also change the the rotation.*/
        public void RotateTexture(bool CW)
        {
            if(CW)
            {
                // Rotation wraps within 0..5, one step per hex side, so CW from 5 gives 0 and CCW
                // from 0 gives 5. Only the stored step changes here; the vertices are rebuilt on
                // the next Update.
                if (++rotation == 6)
                    rotation = 0;
            }
            else
            {
                // Counter-clockwise wrap: stepping back from 0 lands on 5, keeping the value in
                // 0..5 for the texture lookups.
                if (--rotation == -1)
                    rotation = 5;
            }
            //set this to tru so we update the vertex declarations
            changed = true;
        }//end ChangeTextureState

        #endregion Draw Methods

        #region LightType Manipulation

        //resets tile lighting state (when player moves)
        public void ClearTileLightType()
        {
            // Called when the player moves so directions from the previous position do not
            // accumulate.
            this.tileLightType = TileLightType.NONE;
        }//end clearTileLighting

        //adds a tilelighttype to this tile
        public void AddLightDirection(TileLightType addType)
        {
            //add to our tile light type... but first is tile lid?
            if ((tileLightType & TileLightType.FULL) != TileLightType.FULL)
                tileLightType |= addType;
        }//end addLightType

        #endregion LightType Manipulation

        #region Private Methods

        //calculates the vertex declarations
        private void LoadVerticies(GraphicsDevice device)
        {
            //get the tileset texture location of the tiles foreground
            tileLocX = GetXOffset(tileLocX);
            // tileLocY is a zero-based row while tileLocX is a one-based column, which is why the
            // foreground v runs from tileLocY to tileLocY + 1 but u runs from tileLocX - 1 to
            // tileLocX. For a two-column type at rotation 4: x = 2 and y = 1, so u spans 0.5..1
            // and v spans 1/3..2/3.
            tileLocY = GetYOffset(tileLocY);

            //get the tileset texture location of the tiles background
            float bgXOffset = 1;
            // The background sheet has one column per depth (1, 2 or 3 of three), so STONE reads u
            // 1/3..2/3 and DEEP reads u 2/3..1; any other depth uses the first column.
            if (depth == Depth.STONE)
                bgXOffset = 2;
            else if (depth == Depth.DEEP)
                bgXOffset = 3;

            //set all of the num Tile sets (and initalize the texutre coords)
            SetNumTilesetX();
            // Recomputed on every rebuild so a changed TilesetType is reflected in the texture
            // coordinates.
            SetNumTilesetY();

            //get the staris offsets... according to this tilesets support
            Vector2 left = GetStairOffset(true);
            // Besides the offsets, these calls set hasLeftStairs and hasRightStairs, so
            // HasLeftStairs and HasRightStairs only reflect Stairs after a rebuild.
            Vector2 right = GetStairOffset(false);

            //create my vertex arrays
            fgvertices = new VertexPositionNormalTexture[6];
            bgvertices = new VertexPositionNormalTexture[6];
            leftStairVertices = new VertexPositionNormalTexture[6];
            rightStairVertices = new VertexPositionNormalTexture[6];
            bridgeVertices = new VertexPositionNormalTexture[6];
            supportsVertices = new VertexPositionNormalTexture[6];
            bgincidentalVertices = new VertexPositionNormalTexture[6];

            //the foreground texture coords of the tile consider num tilesets...
            //VERTEX 0
            fgvertices[0].Position.X = -WIDTH / 2 - .5f;
            // Layers are stacked by height: background 0, background incidentals 0.05, left stairs
            // 0.2, right stairs 0.3, supports 0.8, bridge 0.9, foreground 1. Keeping these
            // distinct stops the coplanar quads from fighting in the depth buffer.
            fgvertices[0].Position.Y = 1;
            fgvertices[0].Position.Z = -LENGTH / 2 - .5f;
            fgvertices[0].Normal = Vector3.UnitY;
            fgvertices[0].TextureCoordinate.X = (tileLocX - 1) / numTilesetX;
            fgvertices[0].TextureCoordinate.Y = (tileLocY ) / numTilesetY;

            //VERTEX 1
            fgvertices[1].Position.X = WIDTH / 2 + .5f;
            fgvertices[1].Position.Y = 1;
            fgvertices[1].Position.Z = LENGTH / 2 + .5f;
            fgvertices[1].Normal = Vector3.UnitY;
            fgvertices[1].TextureCoordinate.X = tileLocX / numTilesetX;
            fgvertices[1].TextureCoordinate.Y = (tileLocY + 1) / numTilesetY;

            //VERTEX 2
            fgvertices[2].Position.X = -WIDTH / 2 - .5f;
            fgvertices[2].Position.Y = 1;
            fgvertices[2].Position.Z = LENGTH / 2 + .5f;
            fgvertices[2].Normal = Vector3.UnitY;
            fgvertices[2].TextureCoordinate.X = (tileLocX - 1) / numTilesetX;
            fgvertices[2].TextureCoordinate.Y = (tileLocY + 1) / numTilesetY;

            //VERTEX 3
            fgvertices[3].Position.X = WIDTH / 2 + .5f;
            fgvertices[3].Position.Y = 1;
            fgvertices[3].Position.Z = LENGTH / 2 + .5f;
            fgvertices[3].Normal = Vector3.UnitY;
            fgvertices[3].TextureCoordinate.X = tileLocX / numTilesetX;
            fgvertices[3].TextureCoordinate.Y = (tileLocY + 1) / numTilesetY;
            
            //VERTEX 4
            fgvertices[4].Position.X = -WIDTH / 2 - .5f;
            fgvertices[4].Position.Y = 1;
            fgvertices[4].Position.Z = -LENGTH / 2 - .5f;
            fgvertices[4].Normal = Vector3.UnitY;
            fgvertices[4].TextureCoordinate.X = (tileLocX - 1) / numTilesetX;
            fgvertices[4].TextureCoordinate.Y = (tileLocY ) / numTilesetY;

            //VERTEX 5
            fgvertices[5].Position.X = WIDTH / 2 + .5f;
            fgvertices[5].Position.Y = 1;
            fgvertices[5].Position.Z = -LENGTH / 2 - .5f;
            fgvertices[5].Normal = Vector3.UnitY;
            fgvertices[5].TextureCoordinate.X = tileLocX / numTilesetX;
            fgvertices[5].TextureCoordinate.Y = (tileLocY) / numTilesetY;

            
            //the background texture coords of the tile consider num tilesets...
            //VERTEX 0
            bgvertices[0].Position.X = -WIDTH / 2 - .5f;
            bgvertices[0].Position.Y = 0;
            bgvertices[0].Position.Z = -LENGTH / 2 - .5f;
            bgvertices[0].Normal = Vector3.UnitY;
            // Background v always spans the full height 0..1; only the column changes with depth.
            bgvertices[0].TextureCoordinate.X = (bgXOffset - 1) / 3;
            bgvertices[0].TextureCoordinate.Y = 0;

            //VERTEX 1
            bgvertices[1].Position.X = WIDTH / 2 + .5f;
            bgvertices[1].Position.Y = 0;
            bgvertices[1].Position.Z = LENGTH / 2 + .5f;
            bgvertices[1].Normal = Vector3.UnitY;
            bgvertices[1].TextureCoordinate.X = bgXOffset / 3;
            bgvertices[1].TextureCoordinate.Y = 1;

            //VERTEX 2
            bgvertices[2].Position.X = -WIDTH / 2 - .5f;
            bgvertices[2].Position.Y = 0;
            bgvertices[2].Position.Z = LENGTH / 2 + .5f;
            bgvertices[2].Normal = Vector3.UnitY;
            bgvertices[2].TextureCoordinate.X = (bgXOffset - 1) / 3;
            bgvertices[2].TextureCoordinate.Y = 1;

            //VERTEX 3
            bgvertices[3].Position.X = WIDTH / 2 + .5f;
            bgvertices[3].Position.Y = 0;
            bgvertices[3].Position.Z = LENGTH / 2 + .5f;
            bgvertices[3].Normal = Vector3.UnitY;
            bgvertices[3].TextureCoordinate.X = bgXOffset / 3;
            bgvertices[3].TextureCoordinate.Y = 1;
            
            //VERTEX 4
            bgvertices[4].Position.X = -WIDTH / 2 - .5f;
            bgvertices[4].Position.Y = 0;
            bgvertices[4].Position.Z = -LENGTH / 2 - .5f;
            bgvertices[4].Normal = Vector3.UnitY;
            bgvertices[4].TextureCoordinate.X = (bgXOffset - 1) / 3;
            bgvertices[4].TextureCoordinate.Y = 0;

            //VERTEX 5
            bgvertices[5].Position.X = WIDTH / 2 + .5f;
            bgvertices[5].Position.Y = 0;
            bgvertices[5].Position.Z = -LENGTH / 2 - .5f;
            bgvertices[5].Normal = Vector3.UnitY;
            bgvertices[5].TextureCoordinate.X = bgXOffset / 3;
            bgvertices[5].TextureCoordinate.Y = 0;

           
            //add the stairs
            //VERTEX 0
            leftStairVertices[0].Position.X = -WIDTH / 2;
            leftStairVertices[0].Position.Y = .2f;
            leftStairVertices[0].Position.Z = -LENGTH / 2;
            leftStairVertices[0].Normal = Vector3.UnitY;
            // Stairs come from a 2-column by 3-row sheet; offsets are one-based, so (2,3) gives u
            // 0.5..1 and v 2/3..1. A zero offset (no stairs) yields negative coordinates, but that
            // layer is only drawn when stairs exist.
            leftStairVertices[0].TextureCoordinate.X = (left.X - 1) / 2;
            leftStairVertices[0].TextureCoordinate.Y = (left.Y - 1) / 3;

            //VERTEX 1
            leftStairVertices[1].Position.X = WIDTH / 2;
            leftStairVertices[1].Position.Y = .2f;
            leftStairVertices[1].Position.Z = LENGTH / 2;
            leftStairVertices[1].Normal = Vector3.UnitY;
            leftStairVertices[1].TextureCoordinate.X = left.X / 2;
            leftStairVertices[1].TextureCoordinate.Y = left.Y / 3;

            //VERTEX 2
            leftStairVertices[2].Position.X = -WIDTH / 2;
            leftStairVertices[2].Position.Y = .2f;
            leftStairVertices[2].Position.Z = LENGTH / 2;
            leftStairVertices[2].Normal = Vector3.UnitY;
            leftStairVertices[2].TextureCoordinate.X = (left.X - 1) / 2;
            leftStairVertices[2].TextureCoordinate.Y = left.Y / 3;

            //VERTEX 3
            leftStairVertices[3].Position.X = WIDTH / 2;
            leftStairVertices[3].Position.Y = .2f;
            leftStairVertices[3].Position.Z = LENGTH / 2;
            leftStairVertices[3].Normal = Vector3.UnitY;
            leftStairVertices[3].TextureCoordinate.X = left.X / 2;
            leftStairVertices[3].TextureCoordinate.Y = left.Y / 3;

            //VERTEX 4
            leftStairVertices[4].Position.X = -WIDTH / 2;
            leftStairVertices[4].Position.Y = .2f;
            leftStairVertices[4].Position.Z = -LENGTH / 2;
            leftStairVertices[4].Normal = Vector3.UnitY;
            leftStairVertices[4].TextureCoordinate.X = (left.X - 1) / 2;
            leftStairVertices[4].TextureCoordinate.Y = (left.Y - 1) / 3;

            //VERTEX 5
            leftStairVertices[5].Position.X = WIDTH / 2;
            leftStairVertices[5].Position.Y = .2f;
            leftStairVertices[5].Position.Z = -LENGTH / 2;
            leftStairVertices[5].Normal = Vector3.UnitY;
            leftStairVertices[5].TextureCoordinate.X = left.X / 2;
            leftStairVertices[5].TextureCoordinate.Y = (left.Y - 1) / 3;


            //add the right stairs
            //VERTEX 0
            rightStairVertices[0].Position.X = -WIDTH / 2;
            rightStairVertices[0].Position.Y = .3f;
            rightStairVertices[0].Position.Z = -LENGTH / 2;
            rightStairVertices[0].Normal = Vector3.UnitY;
            rightStairVertices[0].TextureCoordinate.X = (right.X - 1) / 2;
            rightStairVertices[0].TextureCoordinate.Y = (right.Y - 1) / 3;

            //VERTEX 1
            rightStairVertices[1].Position.X = WIDTH / 2;
            rightStairVertices[1].Position.Y = .3f;
            rightStairVertices[1].Position.Z = LENGTH / 2;
            rightStairVertices[1].Normal = Vector3.UnitY;
            rightStairVertices[1].TextureCoordinate.X = right.X / 2;
            rightStairVertices[1].TextureCoordinate.Y = right.Y / 3;

            //VERTEX 2
            rightStairVertices[2].Position.X = -WIDTH / 2;
            rightStairVertices[2].Position.Y = .3f;
            rightStairVertices[2].Position.Z = LENGTH / 2;
            rightStairVertices[2].Normal = Vector3.UnitY;
            rightStairVertices[2].TextureCoordinate.X = (right.X - 1) / 2;
            rightStairVertices[2].TextureCoordinate.Y = right.Y / 3;

            //VERTEX 3
            rightStairVertices[3].Position.X = WIDTH / 2;
            rightStairVertices[3].Position.Y = .3f;
            rightStairVertices[3].Position.Z = LENGTH / 2;
            rightStairVertices[3].Normal = Vector3.UnitY;
            rightStairVertices[3].TextureCoordinate.X = right.X / 2;
            rightStairVertices[3].TextureCoordinate.Y = right.Y / 3;

            //VERTEX 4
            rightStairVertices[4].Position.X = -WIDTH / 2;
            rightStairVertices[4].Position.Y = .3f;
            rightStairVertices[4].Position.Z = -LENGTH / 2;
            rightStairVertices[4].Normal = Vector3.UnitY;
            rightStairVertices[4].TextureCoordinate.X = (right.X - 1) / 2;
            rightStairVertices[4].TextureCoordinate.Y = (right.Y - 1) / 3;

            //VERTEX 5
            rightStairVertices[5].Position.X = WIDTH / 2;
            rightStairVertices[5].Position.Y = .3f;
            rightStairVertices[5].Position.Z = -LENGTH / 2;
            rightStairVertices[5].Normal = Vector3.UnitY;
            rightStairVertices[5].TextureCoordinate.X = right.X / 2;
            rightStairVertices[5].TextureCoordinate.Y = (right.Y - 1) / 3;

            
            //add the bridges...
            //VERTEX 0
            bridgeVertices[0].Position.X = -WIDTH / 2;
            bridgeVertices[0].Position.Y = .9f;
            bridgeVertices[0].Position.Z = -LENGTH / 2;
            bridgeVertices[0].Normal = Vector3.UnitY;
            // The bridge always uses the top-left cell of the supports/bridges sheet: u 0..0.5, v
            // 0..1/3.
            bridgeVertices[0].TextureCoordinate.X = 0;
            bridgeVertices[0].TextureCoordinate.Y = 0;

            //VERTEX 1
            bridgeVertices[1].Position.X = WIDTH / 2;
            bridgeVertices[1].Position.Y = .9f;
            bridgeVertices[1].Position.Z = LENGTH / 2;
            bridgeVertices[1].Normal = Vector3.UnitY;
            bridgeVertices[1].TextureCoordinate.X = 1.0f / 2.0f;
            bridgeVertices[1].TextureCoordinate.Y = 1.0f / 3.0f;

            //VERTEX 2
            bridgeVertices[2].Position.X = -WIDTH / 2;
            bridgeVertices[2].Position.Y = .9f;
            bridgeVertices[2].Position.Z = LENGTH / 2;
            bridgeVertices[2].Normal = Vector3.UnitY;
            bridgeVertices[2].TextureCoordinate.X = 0;
            bridgeVertices[2].TextureCoordinate.Y = 1.0f / 3.0f;

            //VERTEX 3
            bridgeVertices[3].Position.X = WIDTH / 2;
            bridgeVertices[3].Position.Y = .9f;
            bridgeVertices[3].Position.Z = LENGTH / 2;
            bridgeVertices[3].Normal = Vector3.UnitY;
            bridgeVertices[3].TextureCoordinate.X = 1.0f / 2.0f;
            bridgeVertices[3].TextureCoordinate.Y = 1.0f / 3.0f;

            //VERTEX 4
            bridgeVertices[4].Position.X = -WIDTH / 2;
            bridgeVertices[4].Position.Y = .9f;
            bridgeVertices[4].Position.Z = -LENGTH / 2;
            bridgeVertices[4].Normal = Vector3.UnitY;
            bridgeVertices[4].TextureCoordinate.X = 0;
            bridgeVertices[4].TextureCoordinate.Y = 0;

            //VERTEX 5
            bridgeVertices[5].Position.X = WIDTH / 2;
            bridgeVertices[5].Position.Y = .9f;
            bridgeVertices[5].Position.Z = -LENGTH / 2;
            bridgeVertices[5].Normal = Vector3.UnitY;
            bridgeVertices[5].TextureCoordinate.X = 1.0f / 2.0f;
            bridgeVertices[5].TextureCoordinate.Y = 0f;
            

            //add supports...
            //VERTEX 0
            supportsVertices[0].Position.X = -WIDTH / 2;
            supportsVertices[0].Position.Y = .8f;
            supportsVertices[0].Position.Z = -LENGTH / 2;
            supportsVertices[0].Normal = Vector3.UnitY;
            // Same 2x3 grid as the stairs; supportsLocX and supportsLocY were split from the
            // constructor input.
            supportsVertices[0].TextureCoordinate.X = (supportsLocX - 1) / 2f;
            supportsVertices[0].TextureCoordinate.Y = (supportsLocY - 1) / 3f;

            //VERTEX 1
            supportsVertices[1].Position.X = WIDTH / 2;
            supportsVertices[1].Position.Y = .8f;
            supportsVertices[1].Position.Z = LENGTH / 2;
            supportsVertices[1].Normal = Vector3.UnitY;
            supportsVertices[1].TextureCoordinate.X = (supportsLocX) / 2f;
            supportsVertices[1].TextureCoordinate.Y = (supportsLocY) / 3f;

            //VERTEX 2
            supportsVertices[2].Position.X = -WIDTH / 2;
            supportsVertices[2].Position.Y = .8f;
            supportsVertices[2].Position.Z = LENGTH / 2;
            supportsVertices[2].Normal = Vector3.UnitY;
            supportsVertices[2].TextureCoordinate.X = (supportsLocX - 1) / 2f;
            supportsVertices[2].TextureCoordinate.Y = (supportsLocY) / 3f;

            //VERTEX 3
            supportsVertices[3].Position.X = WIDTH / 2;
            supportsVertices[3].Position.Y = .8f;
            supportsVertices[3].Position.Z = LENGTH / 2;
            supportsVertices[3].Normal = Vector3.UnitY;
            supportsVertices[3].TextureCoordinate.X = (supportsLocX) / 2f;
            supportsVertices[3].TextureCoordinate.Y = (supportsLocY) / 3f;

            //VERTEX 4
            supportsVertices[4].Position.X = -WIDTH / 2;
            supportsVertices[4].Position.Y = .8f;
            supportsVertices[4].Position.Z = -LENGTH / 2;
            supportsVertices[4].Normal = Vector3.UnitY;
            supportsVertices[4].TextureCoordinate.X = (supportsLocX - 1) / 2f;
            supportsVertices[4].TextureCoordinate.Y = (supportsLocY - 1) / 3f;

            //VERTEX 5
            supportsVertices[5].Position.X = WIDTH / 2;
            supportsVertices[5].Position.Y = .8f;
            supportsVertices[5].Position.Z = -LENGTH / 2;
            supportsVertices[5].Normal = Vector3.UnitY;
            supportsVertices[5].TextureCoordinate.X = (supportsLocX) / 2f;
            supportsVertices[5].TextureCoordinate.Y = (supportsLocY - 1) / 3f;

            //add bgIncidentals...
            //VERTEX 0
            bgincidentalVertices[0].Position.X = -WIDTH / 2;
            bgincidentalVertices[0].Position.Y = .05f;
            bgincidentalVertices[0].Position.Z = -LENGTH / 2;
            bgincidentalVertices[0].Normal = Vector3.UnitY;
            // Background incidentals use a 3-column by 5-row sheet: the column follows the
            // foreground column and the row is the constructor input minus one. With input 3 the
            // row is 2, giving v 0.2..0.4.
            bgincidentalVertices[0].TextureCoordinate.X = (tileLocX - 1) / 3f;
            bgincidentalVertices[0].TextureCoordinate.Y = (bgincidentalLocY - 1) / 5f;
            //VERTEX 1
            bgincidentalVertices[1].Position.X = WIDTH / 2;
            bgincidentalVertices[1].Position.Y = .05f;
            bgincidentalVertices[1].Position.Z = LENGTH / 2;
            bgincidentalVertices[1].Normal = Vector3.UnitY;
            bgincidentalVertices[1].TextureCoordinate.X = (tileLocX) / 3f;
            bgincidentalVertices[1].TextureCoordinate.Y = (bgincidentalLocY) / 5f;

            //VERTEX 2
            bgincidentalVertices[2].Position.X = -WIDTH / 2;
            bgincidentalVertices[2].Position.Y = .05f;
            bgincidentalVertices[2].Position.Z = LENGTH / 2;
            bgincidentalVertices[2].Normal = Vector3.UnitY;
            bgincidentalVertices[2].TextureCoordinate.X = (tileLocX - 1) / 3f;
            bgincidentalVertices[2].TextureCoordinate.Y = (bgincidentalLocY) / 5f;

            //VERTEX 3
            bgincidentalVertices[3].Position.X = WIDTH / 2;
            bgincidentalVertices[3].Position.Y = .05f;
            bgincidentalVertices[3].Position.Z = LENGTH / 2;
            bgincidentalVertices[3].Normal = Vector3.UnitY;
            bgincidentalVertices[3].TextureCoordinate.X = (tileLocX) / 3f;
            bgincidentalVertices[3].TextureCoordinate.Y = (bgincidentalLocY) / 5f;

            //VERTEX 4
            bgincidentalVertices[4].Position.X = -WIDTH / 2;
            bgincidentalVertices[4].Position.Y = .05f;
            bgincidentalVertices[4].Position.Z = -LENGTH / 2;
            bgincidentalVertices[4].Normal = Vector3.UnitY;
            bgincidentalVertices[4].TextureCoordinate.X = (tileLocX - 1) / 3f;
            bgincidentalVertices[4].TextureCoordinate.Y = (bgincidentalLocY - 1) / 5f;

            //VERTEX 5
            bgincidentalVertices[5].Position.X = WIDTH / 2;
            bgincidentalVertices[5].Position.Y = .05f;
            bgincidentalVertices[5].Position.Z = -LENGTH / 2;
            bgincidentalVertices[5].Normal = Vector3.UnitY;
            bgincidentalVertices[5].TextureCoordinate.X = (tileLocX) / 3f;
            bgincidentalVertices[5].TextureCoordinate.Y = (bgincidentalLocY - 1) / 5f;

        }//end verticies

        //returns the texture coordinate offset for this tiles x by depending on type and rotation
        private int GetXOffset(int xoff)
        {
            switch (tilesetType)
            {
                case TilesetType.CROSS:
                case TilesetType.SPLIT:
                case TilesetType.STRAIGHT:
                    xoff = 1;
                    break;
                default:
                    // The incoming value is ignored; the column depends only on type and rotation.
                    // Rotations 0..2 read the first column and 3..5 the second, which only makes
                    // sense for types with numTilesetX = 2.
                    if (rotation < 3)
                        xoff = 1;
                    else
                        xoff = 2;
                    break;
            }
            return xoff;
        }//end getXOffset

        //returns the texture coordinate offset for this tiles y by depending on type and rotation
        private int GetYOffset(int yoff)
        {
            // SPLIT sheets have two rows (numTilesetY = 2), so the row cycles 0,1; every other
            // type has three rows and cycles 0,1,2. The same rotation therefore picks a different
            // row per type, e.g. rotation 5 gives row 1 for SPLIT and row 2 otherwise.
            if (tilesetType == TilesetType.SPLIT)
                yoff = rotation % 2;
            else
                yoff = rotation % 3;
            return yoff;
        }//end getYOffset

        //abstracts the setting of numTileSetX
        private void SetNumTilesetX()
        {
            // Must agree with GetXOffset: types forced to column 1 there fall to 1 here, so their
            // u spans the whole texture width 0..1.
            switch (tilesetType)
            {
                case TilesetType.FORK:
                case TilesetType.JOG:
                case TilesetType.JOINT_LEFT:
                case TilesetType.JOINT_RIGHT:
                case TilesetType.MANIFOLD:
                case TilesetType.CROOK:
                case TilesetType.BLOCKED:
                    numTilesetX = 2;
                    break;
                case TilesetType.SPLIT:
                case TilesetType.STRAIGHT:
                default:
                    numTilesetX = 1;
                    break;
            }
        }//end set numTilsetX

        //abstracts the setting of numTilesetY
        private void SetNumTilesetY()
        {
            if (tilesetType == TilesetType.SPLIT)
                numTilesetY = 2;
            else
                numTilesetY = 3;
        }//end set numTilesetY

        //returns the offsets into the verticies which represent the up stairs texture locations within a tileset
        private Vector2 GetStairOffset(bool isLeft)
        {
            // Returned as zero when the tile has no stairs on that side.
            Vector2 offsets = Vector2.Zero;

            //either left or right...
            if (isLeft)
            {
                //test our various stair configurations...
                if ((stairs & (Stairs.UPPERLEFT | Stairs.LOWERRIGHT)) == (Stairs.UPPERLEFT | Stairs.LOWERRIGHT))
                {
                    offsets.X = 2;
                    offsets.Y = 3;
                    hasLeftStairs = true;
                }
                else if ((stairs & Stairs.UPPERLEFT) == Stairs.UPPERLEFT)
                {
                    offsets.X = 2;
                    offsets.Y = 1;
                    hasLeftStairs = true;
                }
                else if ((stairs & Stairs.LOWERRIGHT) == Stairs.LOWERRIGHT)
                {
                    offsets.X = 1;
                    offsets.Y = 2;
                    hasLeftStairs = true;
                }
                else
                    hasLeftStairs = false;
            }
            else //get the other type..
            {
                //test our various stair configurations...
                if ((stairs & (Stairs.LOWERLEFT | Stairs.UPPERRIGHT)) == (Stairs.LOWERLEFT | Stairs.UPPERRIGHT))
                {
                    offsets.X = 2;
                    offsets.Y = 2;
                    hasRightStairs = true;
                }
                else if ((stairs & Stairs.UPPERRIGHT) == Stairs.UPPERRIGHT)
                {
                    offsets.X = 1;
                    offsets.Y = 1;
                    hasRightStairs = true;
                }
                else if ((stairs & Stairs.LOWERLEFT) == Stairs.LOWERLEFT)
                {
                    offsets.X = 1;
                    offsets.Y = 3;
                    hasRightStairs = true;
                }
                else
                    hasRightStairs = false;
            }

            return offsets;
        }//end getStairOffset

        #endregion Private Methods element

        #endregion

        #region Accessors

        //depth of the tile
        public Depth Depth
        {
            get
            {
                return depth;
            }
            set
            {
                depth = value;
            }
        }//end depth

        //the type of texture the tile represents
        public TilesetType TilesetType
        {
            get
            {
                return tilesetType;
            }
            set
            {
                tilesetType = value;
            }
        }//end texture type

        //location of texture - x on grid
        public int TileLocX
        {
            get
            {
                return tileLocX;
            }
            set
            {
                tileLocX = value;
            }
        }//end tileloc

        //location of texture - y on grid
        public int TileLocY
        {
            get
            {
                return tileLocY;
            }
            set
            {
                tileLocY = value;
            }
        }//end tileloc

        //returns the center
        public Vector3 Center
        {
            get
            {
                return center;
            }
            set
            {
                center = value;
            }
        }//end center

        //returns the scale of the tile
        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }

        //returns rotation
        public int Rotation
        {
            get
            {
                return rotation;
            }
            // Setting Rotation directly does not mark the tile changed; the new value only shows
            // after something else triggers a rebuild. RotateTexture does mark it.
            set
            {
                rotation = value;
            }
        }//end rotation

        //returns index
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }//end index

        //returns whAT LidEd STATE THIS TiLE IS IN...
        public TileLightType TileLightType
        {
            get
            {
                return tileLightType;
            }
            set
            {
                tileLightType = value;
            }
        }//end tile lid state

        //stairs and it's corresponding properties...
        public Stairs Stairs
        {
            get
            {
                return stairs;
            }
            set
            {
                stairs = value;
                // Marks the tile for a rebuild so the stair texture cells and HasLeftStairs and
                // HasRightStairs follow the new value on the next Update.
                this.changed = true;
            }
        }//end stairs

        //True if a left stairs is on this tile (
        //on the first level this should be true
        public bool HasLeftStairs
        {
            get
            {
                return hasLeftStairs;
            }
        }//end has left stairs

        //true if a right set of stairs is on this tile
        //on the first level this should be false
        public bool HasRightStairs
        {
            get
            {
                return hasRightStairs;
            }
        }//end has right stairs

        //does this tile have a bridge?
        public bool HasBridge
        {
            get
            {
                return hasBridge;
            }
            set
            {
                hasBridge = value;
            }
        }//end has bridge

        //does this tile have a bazaar on it?
        public bool HasBazaar
        {
            get
            {
                return hasBazaar;
            }
            set
            {
                hasBazaar = value;
            }
        }//end has bazaar

        //does this tile have a bank on it?
        public bool HasBank
        {
            get
            {
                return hasBank;
            }
            set
            {
                hasBank = value;
            }
        }//end has bank

        //does this tile have a fountain on it?
        public bool HasFountain
        {
            get
            {
                return hasFountain;
            }
            set
            {
                hasFountain = value;
            }
        }//end has fountain

        public bool IsNullHex
        {
            set
            {
                isNullHex = value;
            }
            get
            {
                return isNullHex;
            }
        }//end isNullHex

        //Am I visable...
        public bool IsVisable
        {
            get
            {
                return isVisable;
            }
            set
            {
                isVisable = value;
            }
        }//end isVisable

        //Am I isHilighted...
        public bool IsHilighted
        {
            get
            {
                return isHilighted;
            }
            set
            {
                isHilighted = value;
            }
        }//end isHilighted

        //returns the upper left
        public Vector3 MousePositionUL
        {
            get
            {
                // Vertex 0 is the -x,-z corner of the background quad; adding center gives world
                // position without scale. Valid only after Load has built the vertices.
                return bgvertices[0].Position + center;
            }
        }//end mouseUL

        //returns the lower right
        public Vector3 MousePositionLR
        {
            get
            {
                // Vertex 1 is the +x,+z corner, the opposite corner from MousePositionUL.
                return bgvertices[1].Position + center;
            }
        }//end mouseLR

        #endregion Accessors

    }//end FloorTiles...
}//end namespace
