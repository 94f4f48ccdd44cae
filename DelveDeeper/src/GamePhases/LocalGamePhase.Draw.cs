/*
 * Renders one frame of the local game, either as the end-game screen or as the game world drawn
 * back to front, followed by the HUD and menus. In both cases, pause overlays and the mouse cursor
 * are then drawn on top. Draw order is the layering: each later call paints over everything drawn
 * earlier in the frame. The camera height selects one of four culling rectangles, which are stored
 * in minX/maxX/minZ/maxZ and also passed to several drawers. Shared mode fields (inputMode,
 * dwarfAIMode, pauseMode) decide which overlays appear. Two steps write state back: relic selling
 * moves the camera, and the confirm dialogs reset yesBounds and noBounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using DelveDeeper.Graphics;
using DelveDeeper.Utilities;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// The draw function. Called once per frame. Draws everything to the screen. Handles drawing for LocalGamePhase.
        /// </summary>
        /// <param name="spriteBatch">The SpriteBatch to use.</param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Once the game has ended and an end-game object exists, that screen replaces the
            // whole world, HUD and tile menu for this frame. Execution still falls through to the
            // pause-menu switch and the cursor draw at the bottom, so those overlays keep working
            // on the end screen. If isEndGame is set but endGame is still null, the normal world
            // branch runs instead.
            if (isEndGame && endGame != null)
            {
                endGame.Draw(spriteBatch, game.dwarfTexture, background.backgroundTextureLeft,
                    background.backgroundTextureRight, game.blankTexture, game.randomClass);
            }
            else
            {
            // Camera height is truncated to an int and used both to pick a culling band here and
            // as a parameter for the particle, dust, fairy and poof drawers below. For example, a
            // Y of 569.9 becomes 569.
            int zoomLevel = (int)camera.Position.Y;
            // The four bands are checked from nearest to farthest. Heights below 570 (142.5 × 4)
            // use the tightest rectangle, below 1140 (142.5 × 8) the next, below 2275 the third,
            // and anything higher the widest. For example, a camera at X = 1000 and Y = 800 falls
            // in the second band, giving minX = -1180 and maxX = 3180.
            if (zoomLevel < 142.5f * 4)
            {
                // Each band stores half-widths around the camera's X and Z. Higher cameras get
                // larger values, so objects at the edge of a wider view are not culled. The X
                // extent is always the larger of the pair in every band.
                minX = camera.Position.X - 1610;
                maxX = camera.Position.X + 1610;
                minZ = camera.Position.Z - 1330;
                maxZ = camera.Position.Z + 1330;
            }
            else if (zoomLevel < 142.5f * 8)
            {
                minX = camera.Position.X - 2180;
                maxX = camera.Position.X + 2180;
                minZ = camera.Position.Z - 1900;
                maxZ = camera.Position.Z + 1900;
            }
            else if (zoomLevel < 2275f)
            {
                minX = camera.Position.X - 3315;
                maxX = camera.Position.X + 3315;
                minZ = camera.Position.Z - 3035;
                maxZ = camera.Position.Z + 3035;
            }
            else
            {
                // Fallback band for any height of 2275 or more, including very large values. It
                // uses the widest rectangle, ±5589 on X and ±5039 on Z.
                minX = camera.Position.X - 5589;
                maxX = camera.Position.X + 5589;
                minZ = camera.Position.Z - 5039;
                maxZ = camera.Position.Z + 5039;
            }

            // The backgrounds are drawn first and without culling, so every later layer covers
            // them. The left half is drawn before the right, with the same textured-colored effect
            // for both.
            background.DrawLeft(game.GraphicsDevice, texturedColoredEffect);
            background.DrawRight(game.GraphicsDevice, texturedColoredEffect);

            #region Tile BackGround No Effect
            #region Camps
            // Mining-camp backgrounds are drawn before DrawTileBGs, so tile backgrounds painted
            // afterwards sit over the camp backdrop. The camp foreground is drawn much later, in
            // the Tile FG region.
            for (int i = 0; i < miningCamps.Count; i++)
            {
                if (TestForViewBounds(miningCamps[i].Origin))
                {
                    miningCamps[i].DrawCampBG(game.GraphicsDevice, game.miningCampTexture, tileEffectIncidental);
                }
            }
            #endregion

            #region BackgroundTreasures
            // After tile backgrounds, each treasure looks up its own tile by scanning the whole
            // tiles list for a matching Index, so that it can be lit with that tile's
            // TileLightType. The cost is treasures × tiles per frame. A treasure whose MapIndex
            // matches no tile is never drawn.
            DrawTileBGs();
            for (int j = 0; j < treasures.Count; j++)
            {
                for (int i2 = 0; i2 < tiles.Count; i2++)
                {
                    if (tiles[i2].Index == treasures[j].MapIndex)
                    {
                        // The view test only runs once the matching tile is found. An off-screen
                        // treasure breaks out of the tile scan immediately, skipping any further
                        // tiles.
                        if (!TestForViewBounds(treasures[j].Origin))
                        {
                            break;
                        }
                        // The texture is chosen by depth, then by type. DIRT treasures always use
                        // the dirt gold texture whatever their TreasureType. STONE treasures use
                        // the stone gold texture for GOLD and the stone gem texture for any other
                        // type. Every branch ends with break, so at most the first matching tile
                        // is used.
                        if (treasures[j].Depth == global::DelveDeeper.Depth.DIRT)
                        {
                            treasures[j].Draw(game.GraphicsDevice, game.mineralGoldDirtTexture, tileEffect,
                                tiles[i2].TileLightType);
                            break;
                        }
                        else if (treasures[j].Depth == global::DelveDeeper.Depth.STONE)
                        {
                            if (treasures[j].TreasureType == global::DelveDeeper.Graphics.TreasureType.GOLD)
                            {
                                treasures[j].Draw(game.GraphicsDevice, game.mineralGoldStoneTexture, tileEffect,
                                    tiles[i2].TileLightType);
                                break;
                            }
                            else
                            {
                                treasures[j].Draw(game.GraphicsDevice, game.mineralGemStoneTexture, tileEffect,
                                    tiles[i2].TileLightType);
                                break;
                            }
                        }
                        else
                        {
                            // This branch handles every depth other than DIRT and STONE. GOLD and
                            // GEM get their deep textures, and any other TreasureType falls
                            // through to the mithril texture.
                            if (treasures[j].TreasureType == global::DelveDeeper.Graphics.TreasureType.GOLD)
                            {
                                treasures[j].Draw(game.GraphicsDevice, game.mineralGoldDeepTexture, tileEffect,
                                    tiles[i2].TileLightType);
                                break;
                            }
                            else if (treasures[j].TreasureType == global::DelveDeeper.Graphics.TreasureType.GEM)
                            {
                                treasures[j].Draw(game.GraphicsDevice, game.mineralGemDeepTexture, tileEffect,
                                    tiles[i2].TileLightType);
                                break;
                            }
                            else
                            {
                                treasures[j].Draw(game.GraphicsDevice, game.mineralMithrilDeepTexture, tileEffect,
                                    tiles[i2].TileLightType);
                                break;
                            }
                        }
                    }
                }
            }
            // The sparkles receive the culling rectangle directly rather than going through
            // TestForViewBounds. They also receive zoomLevel and the shared random generator, and
            // are drawn after the treasures so they sit on top of them.
            treasureSparkles.Draw(game.GraphicsDevice, zoomLevel, game.randomClass, minX, maxX, minZ, maxZ);
            #endregion

            #region BGIncidentals
            // Background incidentals are drawn only on DEEP tiles that carry no bank, bazaar or
            // fountain and are not null hexes. Those special tiles are excluded because bazaars,
            // banks and fountains draw their own incidentals in the next three loops.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (TestForViewBounds(tiles[i].Center))
                {
                    if (tiles[i].Depth == Depth.DEEP && !tiles[i].HasBank && !tiles[i].HasBazaar && !tiles[i].HasFountain && !tiles[i].IsNullHex)
                    {
                        tiles[i].DrawBGIncidentals(game.GraphicsDevice, game.bgincidentalTexture, tileEffect);
                    }
                }
            }

            for (int i = 0; i < bazaars.Count; i++)
            {
                if (TestForViewBounds(bazaars[i].Center))
                {
                    bazaars[i].DrawBGIncidentals(game.GraphicsDevice, tileEffect);
                }
            }
            for (int i = 0; i < banks.Count; i++)
            {
                if (TestForViewBounds(banks[i].Center))
                {
                    banks[i].DrawBGIncidentals(game.GraphicsDevice, tileEffect);
                }
            }
            for (int i = 0; i < fountains.Count; i++)
            {
                if (TestForViewBounds(fountains[i].Center))
                {
                    fountains[i].DrawBGIncidentals(game.GraphicsDevice, tileEffect);
                }
            }
            // Only braziers that do not belong to a mining camp are drawn in this background
            // layer. Non-brazier lanterns are drawn later, after the supports. Lanterns flagged
            // IsMiningCamp are drawn by neither loop.
            for (int i = 0; i < lanterns.Count; i++)
            {
                if (TestForViewBounds(lanterns[i].Origin))
                {
                    if (lanterns[i].IsBrazier == true && !lanterns[i].IsMiningCamp)
                    {
                        lanterns[i].Draw(game.GraphicsDevice, game.lanternTexture, simpleTexturedBasicEffect);
                    }
                }
            }
            // Dwarves standing on stairs are drawn in this early pass, before the stair sprites,
            // so the stairs drawn next cover them. Dwarves off the stairs are drawn later in the
            // Mobs region, so each dwarf is drawn in exactly one of the two passes.
            for (int i = 0; i < playerData.dwarves.Count; i++)
            {
                if (playerData.dwarves[i].IsOnStairs)
                {
                    if (TestForViewBounds(playerData.dwarves[i].Origin))
                    {
                        // Dust is drawn before the dwarf body so the body covers it. It borrows
                        // the effect owned by treasureSparkles rather than having one of its own.
                        playerData.dwarves[i].DrawDust(game.GraphicsDevice, treasureSparkles.pEffect,
                            zoomLevel, game.randomClass);
                        playerData.dwarves[i].Draw(game.GraphicsDevice, tiles, tileEffectIncidental);
                    }
                }
            }
            // The first of two monsterManager.Draw calls. The only difference from the second call
            // after the dwarves is the boolean argument, so this call's output lands behind the
            // stairs, supports and everything else drawn later.
            monsterManager.Draw(game.GraphicsDevice, tileEffectIncidental, true, tiles, minX, maxX, minZ, maxZ, game.randomClass);
            #endregion

            #region Stairs (Behind Support)
            // Left-side stairs are drawn in their own full pass before any right-side stairs, so
            // on screen every right-stair sprite overlaps all left-stair sprites. The texture
            // follows the tile's depth.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].HasLeftStairs && TestForViewBounds(tiles[i].Center))
                {
                    // The switch has no default, so a tile with stairs at any depth other than
                    // DIRT, STONE or DEEP draws no stair sprite.
                    switch (tiles[i].Depth)
                    {
                        case Depth.DIRT:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureDirt, true, tileEffect);
                            break;
                        case Depth.STONE:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureStone, true, tileEffect);
                            break;
                        case Depth.DEEP:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureDeep, true, tileEffect);
                            break;
                    }
                }
            }
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].HasRightStairs && TestForViewBounds(tiles[i].Center))
                {
                    switch (tiles[i].Depth)
                    {
                        case Depth.DIRT:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureDirt, false, tileEffect);
                            break;
                        case Depth.STONE:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureStone, false, tileEffect);
                            break;
                        case Depth.DEEP:
                            tiles[i].DrawStairs(game.GraphicsDevice, game.stairTextureDeep, false, tileEffect);
                            break;
                    }
                }
            }
            #endregion

            #region Bazaars & Banks
            // Bazaar beholders and bank gnomes are drawn after the stairs, with the incidental
            // tile effect, so they appear in front of stairs but behind the supports drawn later.
            for (int i = 0; i < bazaars.Count; i++)
            {
                if (TestForViewBounds(bazaars[i].Center))
                {
                    bazaars[i].DrawBeholder(game.GraphicsDevice, tileEffectIncidental);
                }
            }

            for (int i = 0; i < banks.Count; i++)
            {
                if (TestForViewBounds(banks[i].Center))
                {
                    banks[i].DrawGnomes(game.GraphicsDevice, tileEffectIncidental);
                }
            }
            #endregion

            #region Fountains
            // Fountain fairies are split by IsActive. Inactive fountains draw their fairy here,
            // behind the treasure piles, relics and mobs. Active ones are drawn again after the
            // mobs, so at most one of the two loops draws each fountain.
            for (int i = 0; i < fountains.Count; i++)
            {
                if (!fountains[i].IsActive && TestForViewBounds(fountains[i].Center))
                {
                    fountains[i].DrawFairy(game.GraphicsDevice, tileEffectIncidental, zoomLevel, game.randomClass);
                }
            }
            #endregion

            #region Sprites (Behind Support)
            #region Goldpiles
            // Treasure piles and relics receive the full tiles list as well as a texture and a
            // separate alpha texture. Both are culled by their Origin.
            for (int i = 0; i < treasurePiles.Count; i++)
            {
                if (TestForViewBounds(treasurePiles[i].Origin))
                {
                    treasurePiles[i].Draw(game.GraphicsDevice, game.treasurePileTexture, game.treasureAlphaTexture, tileEffectIncidental, tiles);
                }
            }
            #endregion

            #region Relic
            for (int i = 0; i < relics.Count; i++)
            {
                // A relic being carried is skipped here, so a carried relic does not also appear
                // at its own Origin.
                if (!relics[i].IsCarried)
                {
                    if (TestForViewBounds(relics[i].Origin))
                    {
                        relics[i].Draw(game.GraphicsDevice, game.relicTexture, game.relicAlphaTexture, tileEffectIncidental, tiles);
                    }
                }
            }
            #endregion
            #endregion

            #region Mobs
            // The monster death sequence is layered as rear poofs, then dying monsters, then front
            // poofs, so the dying sprites sit between the two poof layers.
            monsterManager.DrawRearPoofs(game.GraphicsDevice, zoomLevel, game.randomClass);
            monsterManager.DrawDyingMobs(game.GraphicsDevice, tileEffectIncidental, tiles, game.randomClass);
            monsterManager.DrawFrontPoofs(game.GraphicsDevice, zoomLevel, game.randomClass);

            // During camp selection, whether driven by the player's inputMode or the AI's
            // dwarfAIMode, dwarves that are off the stairs are not drawn. Dwarves on stairs were
            // already drawn in the background pass whatever the mode.
            if (inputMode != InputMode.CAMPSELECT && dwarfAIMode != InputMode.CAMPSELECT)
            {
                for (int i = 0; i < playerData.dwarves.Count; i++)
                {
                    if (!playerData.dwarves[i].IsOnStairs)
                    {
                        if (TestForViewBounds(playerData.dwarves[i].Origin))
                        {
                            playerData.dwarves[i].DrawDust(game.GraphicsDevice, treasureSparkles.pEffect,
                                zoomLevel, game.randomClass);
                            playerData.dwarves[i].Draw(game.GraphicsDevice, tiles, tileEffectIncidental);
                        }
                    }
                }
            }
            // The second monster pass uses false and comes after the dwarves, so these monsters
            // paint over the dwarves.
            monsterManager.Draw(game.GraphicsDevice, tileEffectIncidental, false, tiles, minX, maxX, minZ, maxZ, game.randomClass);
            #endregion

            #region Fountains
            // Active fountains draw their fairy here, after the mobs, so it appears in front of
            // dwarves and monsters.
            for (int i = 0; i < fountains.Count; i++)
            {
                if (fountains[i].IsActive && TestForViewBounds(fountains[i].Center))
                {
                    fountains[i].DrawFairy(game.GraphicsDevice, tileEffectIncidental, zoomLevel, game.randomClass);
                }
            }
            #endregion

            #region Bridges (Based on Support NOT Tiles)
            // Supports are drawn only for tiles marked IsVisable that are neither bazaars, banks
            // nor null hexes, using the texture set for the tile's depth. Bazaars and banks draw
            // their own supports in the two loops that follow.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].IsVisable)
                {
                    if (!tiles[i].HasBazaar && !tiles[i].HasBank && !tiles[i].IsNullHex)
                    {
                        if (TestForViewBounds(tiles[i].Center))
                        {
                            switch (tiles[i].Depth)
                            {
                                case Depth.DIRT:
                                    tiles[i].DrawSupports(game.GraphicsDevice, game.supports_bridges_dirt, tileEffect);
                                    break;
                                case Depth.STONE:
                                    tiles[i].DrawSupports(game.GraphicsDevice, game.supports_bridges_stone, tileEffect);
                                    break;
                                case Depth.DEEP:
                                    tiles[i].DrawSupports(game.GraphicsDevice, game.supports_bridges_deep, tileEffect);
                                    break;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < bazaars.Count; i++)
            {
                if (TestForViewBounds(bazaars[i].Center))
                {
                    bazaars[i].DrawSupports(game.GraphicsDevice, tileEffect);
                }
            }

            for (int i = 0; i < banks.Count; i++)
            {
                if (TestForViewBounds(banks[i].Center))
                {
                    banks[i].DrawSupports(game.GraphicsDevice, tileEffect);
                }
            }
            #endregion

            #region Lanterns (Behind Bridge and Hex Edges)
            // Plain lanterns (neither brazier nor mining camp) are drawn after the supports but
            // before the bridges and hex foregrounds, which then cover them.
            for (int i = 0; i < lanterns.Count; i++)
            {
                if (TestForViewBounds(lanterns[i].Origin))
                {
                    if (!lanterns[i].IsMiningCamp && !lanterns[i].IsBrazier)
                    {
                        lanterns[i].Draw(game.GraphicsDevice, game.lanternTexture, simpleTexturedBasicEffect);
                    }
                }
            }
            #endregion

            #region Tile BackGround Effect
            // Bridges use the same per-depth texture sets as the supports but are drawn in a later
            // pass that covers the lanterns. Only tiles with HasBridge take part.
            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].HasBridge && TestForViewBounds(tiles[i].Center))
                {
                    switch (tiles[i].Depth)
                    {
                        case Depth.DIRT:
                            tiles[i].DrawBridge(game.GraphicsDevice, game.supports_bridges_dirt, tileEffect);
                            break;
                        case Depth.STONE:
                            tiles[i].DrawBridge(game.GraphicsDevice, game.supports_bridges_stone, tileEffect);
                            break;
                        case Depth.DEEP:
                            tiles[i].DrawBridge(game.GraphicsDevice, game.supports_bridges_deep, tileEffect);
                            break;
                    }
                }
            }
            #endregion
            #endregion

            #region No Culling - NoEffect
            // The background incidentals are culled by the rectangle passed in, not by
            // TestForViewBounds. They receive both a colored-vertex effect and a textured effect.
            backgroundIncidentals.Draw(game.GraphicsDevice, game.outerHexTexture, simpleColoredVertexBasicEffect,
                texturedColoredEffect, minX, maxX, minZ, maxZ);
            // Outer hexes share the outerHexTexture with the incidentals above and are culled by
            // their Center.
            for (int i = 0; i < outerHexes.Count; i++)
            {
                if (TestForViewBounds(outerHexes[i].Center))
                {
                    outerHexes[i].Draw(game.GraphicsDevice, game.outerHexTexture, texturedColoredEffect);
                }
            }
            #endregion

            #region Tile FG
            // The depth of the tile currently held for placement decides how blank hexes are
            // tinted. SPECIAL stands for having no current tile, and then every blank hex is drawn
            // plainly.
            Depth topDepth = Depth.SPECIAL;
            if (curTile != null)
            {
                topDepth = curTile.Depth;
            }

            // With a current tile, a blank hex whose depth differs from the tile's is drawn as
            // invalid, and one with the same depth as valid. For example, holding a STONE tile,
            // DIRT and DEEP hexes use DrawAsInvalid and STONE hexes use DrawAsValid, each with its
            // own depth's null tileset.
            for (int i = 0; i < blankHexes.Count; i++)
            {
                if (TestForViewBounds(blankHexes[i].center))
                {
                    Depth hexDepth = blankHexes[i].Depth;
                    // Only the DIRT, STONE and DEEP cases exist, so a blank hex of any other depth
                    // is not drawn at all.
                    switch (hexDepth)
                    {
                        case Depth.DIRT:
                            if (topDepth == Depth.SPECIAL)
                            {
                                blankHexes[i].Draw(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_dirt.TilesetTexture);
                            }
                            else if (topDepth != global::DelveDeeper.Depth.DIRT)
                            {
                                blankHexes[i].DrawAsInvalid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_dirt.TilesetTexture);
                            }
                            else
                            {
                                blankHexes[i].DrawAsValid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_dirt.TilesetTexture);
                            }
                            break;
                        case Depth.STONE:
                            if (topDepth == Depth.SPECIAL)
                            {
                                blankHexes[i].Draw(game.GraphicsDevice, simpleTexturedBasicEffect,
                                    sheet_null_stone.TilesetTexture);
                            }
                            else if (topDepth != global::DelveDeeper.Depth.STONE)
                            {
                                blankHexes[i].DrawAsInvalid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_stone.TilesetTexture);
                            }
                            else
                            {
                                blankHexes[i].DrawAsValid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_stone.TilesetTexture);
                            }
                            break;
                        case Depth.DEEP:
                            if (topDepth == Depth.SPECIAL)
                            {
                                blankHexes[i].Draw(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_deep.TilesetTexture);
                            }
                            else if (topDepth != global::DelveDeeper.Depth.DEEP)
                            {
                                blankHexes[i].DrawAsInvalid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_deep.TilesetTexture);
                            }
                            else
                            {
                                blankHexes[i].DrawAsValid(game.GraphicsDevice,
                                    simpleTexturedBasicEffect, sheet_null_deep.TilesetTexture);
                            }
                            break;
                    }
                }
            }
            // Mining-camp foregrounds, including their banners, are drawn over the blank hexes.
            // They come just before DrawTileFGs, which is the last world layer.
            for (int i = 0; i < miningCamps.Count; i++)
            {
                if (TestForViewBounds(miningCamps[i].Origin))
                {
                    miningCamps[i].DrawCampFG(game.GraphicsDevice, game.miningCampTexture,
                        game.bannerTexture, tileEffectIncidental, texturedColoredEffect);
                }
            }

            DrawTileFGs();
            #endregion

            #region Warning Axe
            // Warning axes are drawn with no view-bounds test, so every axis in the list is
            // submitted each frame.
            for (int i = 0; i < warningAxes.Count; i++)
            {
                warningAxes[i].Draw(game.GraphicsDevice, game.warningAxeTexture, game.warningAxeAlphaTexture, simpleTexturedBasicEffect);
            }
            #endregion

            #region Cursor
            // The hex cursor appears while the player is dropping a tile or choosing a camp,
            // including when the AI mode is camp selection.
            if (inputMode == InputMode.TILEDROP
                || inputMode == InputMode.CAMPSELECT
                || dwarfAIMode == InputMode.CAMPSELECT)
            {
                hexCursor.Draw(game.GraphicsDevice, game.cursorTexture, simpleTexturedBasicEffect);
            }

            if (inputMode == InputMode.CAMPSELECT)
            {
                // The prompt is centered in the viewport from its measured size. For example, in a
                // 1280 × 720 viewport at (0, 0), a text 400 × 40 in size is placed at (440, 340).
                Vector2 textSize = game.menuFont.MeasureString("Select your starting location");
                Vector2 textOrigin = new Vector2((game.Viewport.Width - textSize.X) / 2 + game.Viewport.X,
                    (game.Viewport.Height - textSize.Y) / 2 + game.Viewport.Y);

                // Each sprite pass here is a self-contained Begin/End pair with non-premultiplied
                // blending, so it does not depend on whether another batch is open elsewhere in
                // the frame.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.DrawString(game.menuFont, "Select your starting location", textOrigin, Color.White);
                spriteBatch.End();
            }
            #endregion

            #region Map
            // The hex map overlay is drawn after the world and cursor but before the HUD, so HUD
            // elements cover it.
            if (showHexMap)
                map.Draw(game.GraphicsDevice, simpleColoredVertexBasicEffect);
            #endregion

            #region HUD and Battle
            // Nametags
            for (int i = 0; i < nametags.Count; i++)
            {
                // Nametags and combat panels go through the SpriteBatch, while the floating number
                // lists below are drawn through the graphics device with a basic effect.
                nametags[i].Draw(spriteBatch, game.blankTexture);
            }

            // Treasure Numbers
            for (int i = 0; i < treasureNumbers.Count; i++)
            {
                // Treasure numbers and normal numbers use separate textures but the same effect,
                // and neither list is view-culled.
                treasureNumbers[i].Draw(game.GraphicsDevice, game.treasureNumbersTexture, simpleTexturedBasicEffect);
            }
            // Normal Numbers
            for (int i = 0; i < normalNumbers.Count; i++)
            {
                normalNumbers[i].Draw(game.GraphicsDevice, game.normalNumbersTexture, simpleTexturedBasicEffect);
            }

            // Combat UI
            for (int i = 0; i < combats.Count; i++)
            {
                // Every entry in combats draws its UI, not just the first one. The battle overlay
                // further down uses only combats[0].
                combats[i].Draw(spriteBatch, game.blankTexture);
            }

            // Dwarf AI Turn X of 8 UI
            if (inputMode != InputMode.COMBATRESOULITON)
            {
                // The turn counter is hidden only while the input mode is COMBATRESOULITON and is
                // shown in every other mode.
                turnCounter.Draw(spriteBatch, game.smallMenuFont, game.normalNumbersTexture);
            }

            // Text Messages for turn options
            DrawCurrentActionMessage(spriteBatch);

            #region Dwarf Display
            // The stat box is given the current player, every dwarf, every relic and the
            // moved-dwarves set. It is drawn before the scoreboard, so the scoreboard covers any
            // overlap.
            statbox.Draw(spriteBatch, game.treasureSmallTexture, game.relicTexture, game.dwarfPortraits, currentPlayer, playerData.dwarves, relics, movedDwarves);
            #endregion

            #region ScoreBoard Display
            scoreboard.Draw(spriteBatch, playerData, playerData.CurrentPlayer);
            #endregion

            // A CurrentPlayer of -1 means there is no player to index, so the whole control-hint
            // block is skipped. This guard also protects the players[] lookups inside.
            if (playerData.CurrentPlayer != -1)
            {
                // Hints are shown only to human players, and only while the battle overlay is not
                // fully opaque. Gamepad players get the controller layout, and keyboard/mouse
                // players get the clickable buttons. An AI player gets neither.
                if (battleOverlay.Alpha != 1.0f
                    && playerData.players[playerData.CurrentPlayer].IsGamePad
                    && playerData.players[playerData.CurrentPlayer].isHuman)
                {
                    controllerLayout.Draw(spriteBatch);
                }
                else if (battleOverlay.Alpha != 1.0f
                    && !playerData.players[playerData.CurrentPlayer].IsGamePad
                    && playerData.players[playerData.CurrentPlayer].isHuman)
                {
                    // Buttons are taken from buttonsTexture in 120 × 70 cells. The top row (y 0)
                    // is used while the cursor is over a button and the game is unpaused, and the
                    // bottom row (y 70) is used otherwise.
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    // The end-turn button uses the cell at x 240 in TILEDROP and the cell at x 120
                    // in DWARF_TEAMMOVE. In any other input mode, no end-turn button is drawn, but
                    // the menu button below still is.
                    if (inputMode == InputMode.TILEDROP)
                    {
                        if (endTurnButtonBounds.Contains(game.cursor.GetLocation())
                            && pauseMode == PauseMode.NONE)
                        {
                            spriteBatch.Draw(game.buttonsTexture, endTurnButtonBounds,
                                new Rectangle(240, 0, 120, 70), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(game.buttonsTexture, endTurnButtonBounds,
                                new Rectangle(240, 70, 120, 70), Color.White);
                        }
                    }
                    else if (inputMode == InputMode.DWARF_TEAMMOVE)
                    {
                        if (endTurnButtonBounds.Contains(game.cursor.GetLocation())
                            && pauseMode == PauseMode.NONE)
                        {
                            spriteBatch.Draw(game.buttonsTexture, endTurnButtonBounds,
                                new Rectangle(120, 0, 120, 70), Color.White);
                        }
                        else
                        {
                            spriteBatch.Draw(game.buttonsTexture, endTurnButtonBounds,
                                new Rectangle(120, 70, 120, 70), Color.White);
                        }
                    }
                    // The menu button occupies column 0 and is drawn in every mode that reaches
                    // this batch.
                    if (menuButtonBounds.Contains(game.cursor.GetLocation())
                        && pauseMode == PauseMode.NONE)
                    {
                        spriteBatch.Draw(game.buttonsTexture, menuButtonBounds,
                            new Rectangle(0, 0, 120, 70), Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(game.buttonsTexture, menuButtonBounds,
                            new Rectangle(0, 70, 120, 70), Color.White);
                    }
                    spriteBatch.End();
                }
            }
            #endregion

            #region TileMenu Drawing
            // The tile menu keeps drawing while it animates on or off, so it can slide out even
            // after the input mode has left TILESELECT.
            if (inputMode == InputMode.TILESELECT
                || tileSelectionMenu.IsAnimatingOn || tileSelectionMenu.IsAnimatingOff)
            {
                // The outer branch picks the depth band passed as the second argument, testing
                // DEPTH_DEEP before DEPTH_STONE with <=, so a value that satisfies both tests
                // takes the deep branch. The three outer branches differ only in that Depth
                // argument.
                if (currentDepth <= DEPTH_DEEP) // deep
                {
                    // Inside each band, the tile sheets are chosen by
                    // tileSelectionMenu.SelectedDepth. DIRT selects the dirt sheets, STONE the
                    // stone sheets, and any other value the third set, each paired with the same
                    // background and free-camera textures.
                    if (tileSelectionMenu.SelectedDepth == Depth.DIRT)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DEEP,
                           sheet_background.TilesetTexture,
                           sheet_straight_dirt.TilesetTexture,
                           sheet_crook_stone.TilesetTexture,
                           sheet_jog_stone.TilesetTexture,
                           sheet_joint_right_dirt.TilesetTexture,
                           sheet_joint_left_dirt.TilesetTexture,
                           sheet_split_dirt.TilesetTexture,
                           sheet_manifold_dirt.TilesetTexture,
                           sheet_fork_dirt.TilesetTexture,
                           sheet_cross_dirt.TilesetTexture,
                           game.freeCameraTexture);
                    }
                    else if (tileSelectionMenu.SelectedDepth == Depth.STONE)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DEEP,
                            sheet_background.TilesetTexture,
                            sheet_straight_stone.TilesetTexture,
                            sheet_crook_stone.TilesetTexture,
                            sheet_jog_stone.TilesetTexture,
                            sheet_joint_right_stone.TilesetTexture,
                            sheet_joint_left_stone.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                    else
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DEEP,
                            sheet_background.TilesetTexture,
                            sheet_straight_deep.TilesetTexture,
                            sheet_crook_deep.TilesetTexture,
                            sheet_jog_deep.TilesetTexture,
                            sheet_joint_right_deep.TilesetTexture,
                            sheet_joint_left_deep.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                }
                else if (currentDepth <= DEPTH_STONE) // stone
                {
                    if (tileSelectionMenu.SelectedDepth == Depth.DIRT)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.STONE,
                            sheet_background.TilesetTexture,
                            sheet_straight_dirt.TilesetTexture,
                            sheet_crook_stone.TilesetTexture,
                            sheet_jog_stone.TilesetTexture,
                            sheet_joint_right_dirt.TilesetTexture,
                            sheet_joint_left_dirt.TilesetTexture,
                            sheet_split_dirt.TilesetTexture,
                            sheet_manifold_dirt.TilesetTexture,
                            sheet_fork_dirt.TilesetTexture,
                            sheet_cross_dirt.TilesetTexture,
                            game.freeCameraTexture);
                    }
                    else if (tileSelectionMenu.SelectedDepth == Depth.STONE)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.STONE,
                            sheet_background.TilesetTexture,
                            sheet_straight_stone.TilesetTexture,
                            sheet_crook_stone.TilesetTexture,
                            sheet_jog_stone.TilesetTexture,
                            sheet_joint_right_stone.TilesetTexture,
                            sheet_joint_left_stone.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                    else
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.STONE,
                            sheet_background.TilesetTexture,
                            sheet_straight_deep.TilesetTexture,
                            sheet_crook_deep.TilesetTexture,
                            sheet_jog_deep.TilesetTexture,
                            sheet_joint_right_deep.TilesetTexture,
                            sheet_joint_left_deep.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                }
                else // dirt
                {
                    if (tileSelectionMenu.SelectedDepth == Depth.DIRT)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DIRT,
                            sheet_background.TilesetTexture,
                            sheet_straight_dirt.TilesetTexture,
                            sheet_crook_stone.TilesetTexture,
                            sheet_jog_stone.TilesetTexture,
                            sheet_joint_right_dirt.TilesetTexture,
                            sheet_joint_left_dirt.TilesetTexture,
                            sheet_split_dirt.TilesetTexture,
                            sheet_manifold_dirt.TilesetTexture,
                            sheet_fork_dirt.TilesetTexture,
                            sheet_cross_dirt.TilesetTexture,
                            game.freeCameraTexture);
                    }
                    else if (tileSelectionMenu.SelectedDepth == Depth.STONE)
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DIRT,
                            sheet_background.TilesetTexture,
                            sheet_straight_stone.TilesetTexture,
                            sheet_crook_stone.TilesetTexture,
                            sheet_jog_stone.TilesetTexture,
                            sheet_joint_right_stone.TilesetTexture,
                            sheet_joint_left_stone.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                    else
                    {
                        tileSelectionMenu.Draw(spriteBatch, Depth.DIRT,
                            sheet_background.TilesetTexture,
                            sheet_straight_deep.TilesetTexture,
                            sheet_crook_deep.TilesetTexture,
                            sheet_jog_deep.TilesetTexture,
                            sheet_joint_right_deep.TilesetTexture,
                            sheet_joint_left_deep.TilesetTexture,
                            sheet_split_stone.TilesetTexture,
                            sheet_manifold_stone.TilesetTexture,
                            sheet_fork_stone.TilesetTexture,
                            sheet_cross_stone.TilesetTexture,
                            game.freeCameraTexture);
                    }
                }
            }

            // The tile-drop buttons show only for a mouse player placing a tile once the camera is
            // centered, not auto-moving and not paused. Unlike the block above, this condition
            // indexes players[CurrentPlayer] without the -1 guard.
            if (inputMode == InputMode.TILEDROP && isCentered && !cameraAutoMove && pauseMode == PauseMode.NONE
                && !playerData.players[playerData.CurrentPlayer].IsGamePad)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                // The four tile-drop buttons use columns x 360 (accept), 480 (undo), 720
                // (counter-clockwise) and 840 (clockwise), with the same hover row rule as the
                // other buttons. There is no pause check here because the outer condition already
                // requires an unpaused game.
                if (tileDropAcceptBounds.Contains(game.cursor.GetLocation()))
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropAcceptBounds,
                            new Rectangle(360, 0, 120, 70), Color.White);
                }
                else
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropAcceptBounds,
                            new Rectangle(360, 70, 120, 70), Color.White);
                }

                if (tileDropUndoBounds.Contains(game.cursor.GetLocation()))
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropUndoBounds,
                            new Rectangle(480, 0, 120, 70), Color.White);
                }
                else
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropUndoBounds,
                            new Rectangle(480, 70, 120, 70), Color.White);
                }

                if (tileDropCCWBounds.Contains(game.cursor.GetLocation()))
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropCCWBounds,
                            new Rectangle(720, 0, 120, 70), Color.White);
                }
                else
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropCCWBounds,
                            new Rectangle(720, 70, 120, 70), Color.White);
                }

                if (tileDropCWBounds.Contains(game.cursor.GetLocation()))
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropCWBounds,
                            new Rectangle(840, 0, 120, 70), Color.White);
                }
                else
                {
                    spriteBatch.Draw(game.buttonsTexture, tileDropCWBounds,
                            new Rectangle(840, 70, 120, 70), Color.White);
                }
                spriteBatch.End();
            }
            #endregion

            #region RelicSell
            // While selling relics, or while the panel animates on, the camera is snapped each
            // frame over the dwarf the panel has selected. This writes camera.Position, so the
            // move persists after the frame, and it happens after this frame's culling bounds were
            // already computed.
            if (inputMode == InputMode.RELICSELL || relicSell.isAnimatingOn)
            {
                for (int i = 0; i < playerData.dwarves.Count; i++)
                {
                    // The loop calls GetCurDwarfIndex once per dwarf. If that index is outside the
                    // dwarves list, the camera is left where it is.
                    if (i == relicSell.GetCurDwarfIndex())
                    {
                        Vector3 cameraPos = camera.Position;
                        cameraPos.X = playerData.dwarves[i].Origin.X;
                        cameraPos.Z = playerData.dwarves[i].Origin.Z;
                        camera.Position = cameraPos;
                    }
                }
                relicSell.DrawWithData(spriteBatch, playerData.dwarves, game.dwarfPortraits);
            }
            else if(relicSell.isAnimatingOff)
            {
                // While the panel animates off, it is drawn without dwarf data.
                relicSell.DrawEmpty(spriteBatch);
            }
            #endregion

            #region Battle Overlay
            // The overlay is skipped only when its alpha is exactly zero. With combats pending, it
            // draws only while the first combat is resolving. With none, it still draws, using
            // null combat and portrait arguments.
            if (battleOverlay.Alpha != 0.0f)
            {
                if (combats.Count > 0)
                {
                    if (combats[0].IsResolving)
                    {
                        battleOverlay.Draw(spriteBatch, combats[0], game.dwarfPortraits,
                            game.monsterPortraits);
                    }
                }
                else
                {
                    battleOverlay.Draw(spriteBatch, null, null, null);
                }
            }
            #endregion

            #region Animation Sprite Sets
            // All four sparkle generator lists draw with the gold sparkle texture, including the
            // gem, mithril and scoreboard generators.
            for (int i = 0; i < goldScoreSparkleGenerators.Count; i++)
            {
                goldScoreSparkleGenerators[i].Draw(spriteBatch, game.goldScoreSparkleTexture);
            }
            for (int i = 0; i < gemScoreSparkleGenerators.Count; i++)
            {
                gemScoreSparkleGenerators[i].Draw(spriteBatch, game.goldScoreSparkleTexture);
            }
            for (int i = 0; i < mithrilScoreSparkleGenerators.Count; i++)
            {
                mithrilScoreSparkleGenerators[i].Draw(spriteBatch, game.goldScoreSparkleTexture);
            }

            for (int i = 0; i < scoreboardScoreSparkleGenerators.Count; i++)
            {
                scoreboardScoreSparkleGenerators[i].Draw(spriteBatch, game.goldScoreSparkleTexture);
            }
            #endregion

            #region PopUps
            // Pop-up windows are the last part of the world branch, so they sit over the HUD, the
            // tile menu and the battle overlay.
            for (int i = 0; i < popUpWindows.Count; i++)
            {
                popUpWindows[i].Draw(spriteBatch);
            }
            #endregion
            }

            // Any pause state forces the gold default cursor, and this applies on the end-game
            // screen too because it runs after both branches.
            if (pauseMode != PauseMode.NONE)
            {
                game.cursor.SwitchCursorType(Utilities.Cursor.CursorType.DEFAULT_GOLD);
            }

            #region Pause Menu
            // Every pause panel is drawn at 75% of its texture size.
            float menuSize = 0.75f;
            Vector2 center;
            switch (pauseMode)
            {
                case PauseMode.MENU:
                    // center.X centers the scaled panel horizontally in the title-safe area. For
                    // example, with a safe width of 1200 and a 1000-pixel-wide menuBG, the scaled
                    // width is 750 and center.X is 225, to which TitleSafeArea.X is added. The
                    // destination rectangle's top is fixed at 0.
                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.menuBG.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.menuBG.Height)) / 2);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    // The MenuMask color is stretched over the whole viewport with the blank
                    // texture to dim the game behind the panel.
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.menuBG,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.menuBG.Width),
                        (int)(menuSize * game.menuBG.Height)),
                        new Rectangle(0, 0, game.menuBG.Width, game.menuBG.Height), Color.White);
                    spriteBatch.End();

                    // The batch is ended before PauseMenu.Draw, which receives the same
                    // SpriteBatch. XNA throws if Begin is called on a batch that is already begun.
                    // The menu is centered in the title-safe area from its own Bounds.
                    Vector2 origin2 = new Vector2(
                        game.TitleSafeArea.Left + (game.TitleSafeArea.Width - PauseMenu.Bounds.Width) / 2,
                        game.TitleSafeArea.Top + (game.TitleSafeArea.Height - PauseMenu.Bounds.Height) / 2);
                    PauseMenu.Draw(spriteBatch, origin2);
                    break;
                case PauseMode.AUDIO:
                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.menuBG.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.menuBG.Height)) / 2);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.menuBG,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.menuBG.Width),
                        (int)(menuSize * game.menuBG.Height)),
                        new Rectangle(0, 0, game.menuBG.Width, game.menuBG.Height), Color.White);
                    spriteBatch.End();

                    // The audio options menu draws through the graphics device with its title
                    // string, after the mask and background batch has ended.
                    game.audioMenu.Draw(game.GraphicsDevice, "Audio Options");
                    break;
                case PauseMode.KBCONTROLS:
                    // The keyboard and controller help screens are just a mask plus one scaled
                    // image, centered horizontally from that image's width.
                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.keyboardTexture.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.keyboardTexture.Height)) / 2);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.keyboardTexture,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.keyboardTexture.Width),
                        (int)(menuSize * game.keyboardTexture.Height)),
                        new Rectangle(0, 0, game.keyboardTexture.Width, game.keyboardTexture.Height), Color.White);
                    spriteBatch.End();
                    break;
                case PauseMode.CONTROLS:
                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.controlTexture.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.controlTexture.Height)) / 2);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.controlTexture,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.controlTexture.Width),
                        (int)(menuSize * game.controlTexture.Height)),
                        new Rectangle(0, 0, game.controlTexture.Width, game.controlTexture.Height), Color.White);
                    spriteBatch.End();
                    break;
                case PauseMode.CONFIRM_ABANDON:
                    // The abandon and exit dialogs share one layout. Two lines of small text are
                    // centered over a row in which Yes and No are positioned from the measured
                    // width of "Yes    No", all over the smaller background.
                    SpriteFont font1 = game.smallMenuFont;
                    SpriteFont font2 = game.menuFont;

                    // The text starts 116.25 pixels down (155 × 0.75), and the Yes/No row sits a
                    // further 15 pixels below the two text lines.
                    float verticalOffset = 155.0f * menuSize;
                    float verticalSpacer = 15.0f;

                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.smallBG.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.smallBG.Height)) / 2);
                    string confirm1 = "Really?";
                    string confirm2 = "Abandon this game?";
                    string option1 = "Yes";
                    string option2 = "No";

                    Vector2 textCenter1 = font1.MeasureString("Really?");
                    Vector2 textCentor2 = font1.MeasureString("Abandon this game?");
                    Vector2 textCenter3 = font2.MeasureString("Yes");
                    Vector2 textCenter4 = font2.MeasureString("No");
                    Vector2 textCenter5 = font2.MeasureString("Yes    No");

                    // Each text line is centered in the title-safe area from its measured width.
                    // The second line starts where the first line's measured height ends.
                    Vector2 trueOrigin1 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter1.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset));
                    Vector2 trueOrigin2 = new Vector2(
                        (game.TitleSafeArea.Width - textCentor2.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y);
                    Vector2 trueOrigin3 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter5.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y + textCentor2.Y + verticalSpacer);
                    // Yes sits at the left edge of the combined row and No is right-aligned to its
                    // right edge. For example, with a safe width of 1200, Left 40, a row width of
                    // 200 and a No width of 50, Yes starts at x 540 and No at x 690.
                    Vector2 trueOrigin4 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter5.X) / 2 + (textCenter5.X - textCenter4.X) + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y + textCentor2.Y + verticalSpacer);

                    // The clickable bounds are rebuilt every frame from the same origins and
                    // measured sizes used to draw Yes and No, so the stored hit areas always match
                    // the drawn text.
                    yesBounds = new Rectangle((int)trueOrigin3.X, (int)trueOrigin3.Y,
                        (int)textCenter3.X, (int)textCenter3.Y);
                    noBounds = new Rectangle((int)trueOrigin4.X, (int)trueOrigin4.Y,
                        (int)textCenter4.X, (int)textCenter4.Y);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.smallBG,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.smallBG.Width),
                        (int)(menuSize * game.smallBG.Height)),
                        new Rectangle(0, 0, game.smallBG.Width, game.smallBG.Height), Color.White);

                    spriteBatch.DrawString(font1, confirm1, trueOrigin1, Color.Black);
                    spriteBatch.DrawString(font1, confirm2, trueOrigin2, Color.Black);
                    // The option under the mouse, as recorded in currMouseOver, is drawn yellow
                    // and the other saddle brown.
                    spriteBatch.DrawString(font2, option1, trueOrigin3, (currMouseOver == MouseOverMode.ACCEPT) ? Color.Yellow : Color.SaddleBrown);
                    spriteBatch.DrawString(font2, option2, trueOrigin4, (currMouseOver == MouseOverMode.CANCEL) ? Color.Yellow : Color.SaddleBrown);

                    spriteBatch.End();
                    break;
                case PauseMode.CONFIRM_EXIT:
                     // These locals were declared in the CONFIRM_ABANDON section. A switch block
                     // is one scope, so this section only reassigns them, and removing or
                     // reordering the declaring section would stop this one compiling.
                     font1 = game.smallMenuFont;
                     font2 = game.menuFont;

                    verticalOffset = 155.0f * menuSize;
                    verticalSpacer = 15.0f;

                    center = new Vector2((game.TitleSafeArea.Width - (menuSize * game.smallBG.Width)) / 2,
                        (game.TitleSafeArea.Height - (menuSize * game.smallBG.Height)) / 2);
                    confirm1 = "Really?";
                    // Only the second line's wording differs from the abandon dialog. The rest of
                    // the layout and hit-area logic repeats the section above.
                    confirm2 = "Quit Delve Deeper?";
                    option1 = "Yes";
                    option2 = "No";

                    textCenter1 = font1.MeasureString("Really?");
                    textCentor2 = font1.MeasureString("Quit Delve Deeper?");
                    textCenter3 = font2.MeasureString("Yes");
                    textCenter4 = font2.MeasureString("No");
                    textCenter5 = font2.MeasureString("Yes    No");

                    trueOrigin1 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter1.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset));
                    trueOrigin2 = new Vector2(
                        (game.TitleSafeArea.Width - textCentor2.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y);
                    trueOrigin3 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter5.X) / 2 + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y + textCentor2.Y + verticalSpacer);
                    trueOrigin4 = new Vector2(
                        (game.TitleSafeArea.Width - textCenter5.X) / 2 + (textCenter5.X - textCenter4.X) + game.TitleSafeArea.Left,
                        (verticalOffset) + textCenter1.Y + textCentor2.Y + verticalSpacer);

                    yesBounds = new Rectangle((int)trueOrigin3.X, (int)trueOrigin3.Y,
                        (int)textCenter3.X, (int)textCenter3.Y);
                    noBounds = new Rectangle((int)trueOrigin4.X, (int)trueOrigin4.Y,
                        (int)textCenter4.X, (int)textCenter4.Y);

                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                    spriteBatch.Draw(game.blankTexture, new Rectangle(0, 0, game.Viewport.Width, game.Viewport.Height),
                        MenuMask);
                    spriteBatch.Draw(game.smallBG,
                        new Rectangle((int)center.X + game.TitleSafeArea.X, 0, (int)(menuSize * game.smallBG.Width),
                        (int)(menuSize * game.smallBG.Height)),
                        new Rectangle(0, 0, game.smallBG.Width, game.smallBG.Height), Color.White);

                    spriteBatch.DrawString(font1, confirm1, trueOrigin1, Color.Black);
                    spriteBatch.DrawString(font1, confirm2, trueOrigin2, Color.Black);
                    spriteBatch.DrawString(font2, option1, trueOrigin3, (currMouseOver == MouseOverMode.ACCEPT) ? Color.Yellow : Color.SaddleBrown);
                    spriteBatch.DrawString(font2, option2, trueOrigin4, (currMouseOver == MouseOverMode.CANCEL) ? Color.Yellow : Color.SaddleBrown);

                    spriteBatch.End();
                    break;
                case PauseMode.NONE:
                    break;
            }
            #endregion

            // The cursor is drawn last in every state, so it stays above the end-game screen, the
            // HUD and any pause panel.
            game.cursor.Draw(spriteBatch);
        }
    }
}
