/*
 * Draws the whole level-editor screen for one frame from the editor's shared state. That state is
 * the hex list, the scroll origin upperLeft, the selected hex id, the two form-state fields and
 * the text and number fields for the forms. Everything is drawn inside one SpriteBatch Begin/End
 * pair, and the order of the calls is the order of the layers. The map's flat backings come first,
 * then each hex's stacked artwork and markers, then the selected-hex box, the menu bar, the
 * navigator, the primary form and finally the secondary form. Helper methods in the same class
 * fill in the selected-hex box, the load listings and the monster-party slots inside that open
 * batch, so they must not begin or end it themselves. The cursor is drawn after the batch ends, so
 * it is the last thing on screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace DelveDeeper.GamePhases {
	public partial class LevelEditPhase : GamePhase {

		/// <summary>
		/// Builds the frame purely by painter's order. Moving a block up or down changes what
		/// covers what: tile art must follow the backings, markers must follow tiles, and forms
		/// must follow the menu. The helper draw calls receive the same mouse point that is read
		/// here, so every hover test agrees within a frame.
		/// </summary>
		public override void Draw(SpriteBatch spriteBatch) {
			// The mouse position is copied once into locals, so every hover check below (menu
			// labels, form buttons, arrows and monster slots) tests the same point even if the
			// mouse state object changes during the frame.
			int mX = dd.mouseState.X;
			int mY = dd.mouseState.Y;

			// Deferred sorting draws sprites in exactly the order of the calls, so each later Draw
			// covers the earlier ones. NonPremultiplied blending treats a tint's alpha as straight
			// alpha, which is what makes the 0.5-alpha highlights used below translucent instead
			// of additive.
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

			// This first pass paints only flat rectangles, and it finishes for every hex before
			// any tile art starts. Tile art is taller than bounds by HEX_Z_OFFSET and can hang
			// into a neighbour's area, so no later backing rectangle can cover that overhang.
			foreach (LevelEditHex h in levelEditHexes) {
				// Only empty placeholder hexes that are not selected show their own stored color.
				// A selected hex of any kind gets a yellow block instead. A filled, unselected hex
				// gets no backing at all, and whatever lies behind the batch shows through its
				// transparent edges.
				if (h.isNothing && !h.isSelected) {
					// This is the world-to-screen mapping used for every hex in both passes:
					// subtract the scroll origin upperLeft from bounds and keep the size. Example:
					// bounds.X 700 with upperLeft.X 200 puts the left edge at screen x 500.
					spriteBatch.Draw(dd.blankTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height), h.color);
				} else if (h.isSelected) {
					// The yellow block sits under the hex's artwork. That art is later drawn at
					// half alpha (white for backdrops and buildings, red for tunnel art), so the
					// yellow shows through and marks the selection.
					spriteBatch.Draw(dd.blankTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height), Color.Yellow);
				}
			}

			// The second pass stacks each hex's layers: ground backdrop or mineral, building
			// layers, tunnel art, then markers. Empty placeholders are skipped, so an isNothing
			// hex shows only its flat fill even if it carries a tile id, treasure, relics or
			// monsters.
			foreach (LevelEditHex h in levelEditHexes) {
				if (h.isNothing) {
					continue;
				}

				// Because && binds tighter than ||, this reads as (101 to 199) or (above 300).
				// Every 1xx tile and every id above 300 get a backdrop, while ids 1, 2, 4 and 200
				// to 300 do not. Example: 305 passes through the second clause, and 250 fails
				// both.
				if (h.tileTypeId > 100 && h.tileTypeId < 200 || h.tileTypeId > 300) {
					// With no minerals the plain ground comes from sheet_background. Sheet frames
					// are 350x402, and the destination height is enlarged by HEX_Z_OFFSET so the
					// art extends below the hex box. A selected hex's backdrop is drawn at half
					// alpha so the yellow block shows through.
					if (h.mineralGoldCount == 0 && h.mineralGemCount == 0 && h.mineralMithrilCount == 0) {
						// Depth picks the column of sheet_background: DIRT uses x 0, STONE uses x
						// 350 and DEEP uses x 700. Any other depth value matches no case, so no
						// backdrop is drawn.
						switch (h.depth) {
							case Depth.DIRT:
								spriteBatch.Draw(dd.sheet_background, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
							case Depth.STONE:
								spriteBatch.Draw(dd.sheet_background, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
							case Depth.DEEP:
								spriteBatch.Draw(dd.sheet_background, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
						}
					} else {
						// Gold wins over gem, and gem wins over mithril, so only the first nonzero
						// count is drawn. The count selects the frame column with x = 350 * (count
						// - 1). Example: a count of 1 uses x 0 and a count of 3 uses x 700. A
						// count of zero never reaches this branch.
						if (h.mineralGoldCount > 0) {
							switch (h.depth) {
								case Depth.DIRT:
									spriteBatch.Draw(dd.mineralGoldDirtTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralGoldCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
									break;
								case Depth.STONE:
									spriteBatch.Draw(dd.mineralGoldStoneTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralGoldCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
									break;
								case Depth.DEEP:
									spriteBatch.Draw(dd.mineralGoldDeepTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralGoldCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
									break;
							}
						} else if (h.mineralGemCount > 0) {
							// Gem art is drawn only for STONE and DEEP. A gem hex at DIRT or any
							// other depth gets no backdrop at all, because neither the plain
							// branch nor the gold branch runs for it.
							switch (h.depth) {
								case Depth.STONE:
									spriteBatch.Draw(dd.mineralGemStoneTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralGemCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
									break;
								case Depth.DEEP:
									spriteBatch.Draw(dd.mineralGemDeepTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralGemCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
									break;
							}
						} else if (h.mineralMithrilCount > 0) {
							// Mithril always uses the deep texture whatever the hex's depth, and
							// it uses the same count-to-column rule as gold. Example: a count of 2
							// uses frame x 350.
							spriteBatch.Draw(dd.mineralMithrilDeepTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350 * (h.mineralMithrilCount - 1), 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
						}
					}
				}

				//draw hex internal textures.
				if (h.tileTypeId > 300 && h.tileTypeId < 400) {
					// Ids 301 to 399 stack two bazaarTexture frames, x 0 and then x 350, with the
					// second over the first. These layers sit above the backdrop and below the
					// tunnel art drawn by the switch further down.
					spriteBatch.Draw(dd.bazaarTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
					spriteBatch.Draw(dd.bazaarTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
                    // The 68x85 beholderTexture frame is stretched over the whole enlarged hex
                    // rectangle rather than drawn at its own size. It is drawn after both bazaar
                    // layers so it sits on top of them.
                    spriteBatch.Draw(dd.beholderTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(136, 0, 68, 85), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
                }

				// The range ends are exclusive, so exactly 400 and 500 get neither the bank layers
				// nor the fountain layers. The same holds for 300 with the bazaar test above and
				// for 600 with the fountain test below.
				if (h.tileTypeId > 400 && h.tileTypeId < 500) {
					// Ids 401 to 499 get two bankTexture frames, x 0 and then x 350, in the same
					// stacked manner as the bazaar.
					spriteBatch.Draw(dd.bankTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
					spriteBatch.Draw(dd.bankTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);

					// The small 27x48 gnomeTexture frame is scaled up to the full hex rectangle,
					// including the HEX_Z_OFFSET height, and it fades with the selection like the
					// layers under it.
					spriteBatch.Draw(dd.gnomeTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 27, 48), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
				}

				if (h.tileTypeId > 500 && h.tileTypeId < 600) {
					// Ids 501 to 599 draw one fountain frame and then a 50x50 fairyTexture frame
					// stretched to the same enlarged rectangle, so the fairy lies over the
					// fountain.
					spriteBatch.Draw(dd.fountainTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
					spriteBatch.Draw(dd.fairyTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 50, 50), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
				}

				// This switch adds the tunnel layer. Most cases group the 1xx, 3xx, 4xx and 5xx
				// ids that share their last two digits. A building tile such as 305 therefore
				// draws its backdrop, its bazaar layers and then the same tunnel art as 105 on
				// top. Ids without a case (for example 107, 114, 200 or 600) add nothing here. A
				// selected hex's tunnel art is tinted half-alpha red, not half-alpha white.
				switch (h.tileTypeId) {
					// Id 1 draws the first frame of a depth-specific null sheet. Id 1 is outside
					// the backdrop range, so this frame and any markers are all it shows. A depth
					// other than the three listed draws nothing.
					case 1:
						switch (h.depth) {
							case Depth.DIRT:
								spriteBatch.Draw(dd.sheet_null_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
							case Depth.STONE:
								spriteBatch.Draw(dd.sheet_null_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
							case Depth.DEEP:
								spriteBatch.Draw(dd.sheet_null_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 1f, 1f, 0.5f) : Color.White);
								break;
						}
						break;

					//Mining Camps
					case 2:
						// Mining-camp art covers more than one hex. First, a 700x402 frame is
						// drawn at twice the hex width. Then the frame at y 402 is drawn at one
						// hex size, shifted half HEX_WIDTH right and HEX_HEIGHT down, which
						// overlaps a neighbouring hex's screen area. Hexes later in levelEditHexes
						// are drawn after this one and can paint over that overhang.
						spriteBatch.Draw(dd.miningCampTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width * 2, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 700, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						spriteBatch.Draw(dd.miningCampTexture, new Rectangle(h.bounds.X - upperLeft.X + (int)(0.5f * HEX_WIDTH), h.bounds.Y - upperLeft.Y + HEX_HEIGHT, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;

					//Searchable Passageway
					case 4:
						// Id 4 draws the first sheet_background frame tinted black, which leaves a
						// dark silhouette of the ground shape. When selected it turns half-alpha
						// red. No backdrop sits under it, because 4 fails the range test above.
						spriteBatch.Draw(dd.sheet_background, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.Black);
						break;

					//Crooks
					case 101:
					case 301:
					case 401:
					case 501:
						// Crook frames lie in a grid two columns wide and three rows tall. For
						// last digit n from 1 to 6, x = 350 * ((n - 1) / 3) and y = 402 * ((n - 1)
						// % 3). Only STONE uses crook_stone, while DIRT, DEEP and any other depth
						// fall to crook_deep.
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 102:
					case 302:
					case 402:
					case 502:
						// Last digit 2 gives column 0 and row 1, so the frame is (0, 402). This is
						// the same numbering the other six-frame families use.
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 103:
					case 303:
					case 403:
					case 503:
						// Last digit 3 gives column 0 and row 2, so the frame is (0, 804), the
						// bottom of the first column.
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 104:
					case 304:
					case 404:
					case 504:
						// Last digit 4 starts the second column: (4 - 1) / 3 = 1 and (4 - 1) % 3 =
						// 0, so the frame is (350, 0).
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 105:
					case 305:
					case 405:
					case 505:
						// Last digit 5 gives (350, 402). This is the worked case of the grid rule:
						// (5 - 1) / 3 = 1 and (5 - 1) % 3 = 1.
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 106:
					case 306:
					case 406:
					case 506:
						// Last digit 6 gives (350, 804), the last cell of the two-by-three grid.
						// No crook id ends in 7 or above, so those ids draw no tunnel layer.
						if (h.depth == Depth.STONE)
							spriteBatch.Draw(dd.sheet_crook_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						else
							spriteBatch.Draw(dd.sheet_crook_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;

					//Crosses
					case 111:
					case 311:
					case 411:
					case 511:
						// Crosses have only three frames, all in column 0 at y 0, 402 and 804 for
						// last digits 1 to 3. Any depth that is not STONE, DEEP included, uses the
						// dirt sheet.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_cross_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_cross_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 112:
					case 312:
					case 412:
					case 512:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_cross_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_cross_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 113:
					case 313:
					case 413:
					case 513:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_cross_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_cross_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;

					//Forks
					case 121:
					case 321:
					case 421:
					case 521:
						// Forks use the full six-frame grid. The stone sheet is used only at
						// STONE, and every other depth, DEEP included, uses fork_dirt.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 122:
					case 322:
					case 422:
					case 522:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 123:
					case 323:
					case 423:
					case 523:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 124:
					case 324:
					case 424:
					case 524:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 125:
					case 325:
					case 425:
					case 525:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 126:
					case 326:
					case 426:
					case 526:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_fork_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_fork_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;

					//Jogs
					case 131:
					case 331:
					case 431:
					case 531:
						// Jogs use the six-frame grid. Here the fallback runs the other way:
						// anything that is not STONE, DIRT included, uses jog_deep.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 132:
					case 332:
					case 432:
					case 532:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 133:
					case 333:
					case 433:
					case 533:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 134:
					case 334:
					case 434:
					case 534:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 135:
					case 335:
					case 435:
					case 535:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 136:
					case 336:
					case 436:
					case 536:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_jog_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_jog_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;


					//Joints
					case 141:
					case 341:
					case 441:
					case 541:
						// Left joints choose among three sheets: STONE, DIRT, and otherwise deep,
						// so DEEP and any other depth share the deep sheet. Frames follow the
						// six-frame grid.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 142:
					case 342:
					case 442:
					case 542:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 143:
					case 343:
					case 443:
					case 543:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 144:
					case 344:
					case 444:
					case 544:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 145:
					case 345:
					case 445:
					case 545:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 146:
					case 346:
					case 446:
					case 546:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_left_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_left_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_left_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;

					//Right Joints
					case 151:
					case 351:
					case 451:
					case 551:
						// Right joints make the same three-way depth choice with the right-hand
						// sheets. Frame positions match the left joints digit for digit; for
						// example, 155 and 145 both use (350, 402).
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 152:
					case 352:
					case 452:
					case 552:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 153:
					case 353:
					case 453:
					case 553:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 154:
					case 354:
					case 454:
					case 554:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 155:
					case 355:
					case 455:
					case 555:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 156:
					case 356:
					case 456:
					case 556:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_joint_right_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DIRT) {
							spriteBatch.Draw(dd.sheet_joint_right_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_joint_right_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;


					//Manifolds
					case 161:
					case 361:
					case 461:
					case 561:
						// Manifolds use the six-frame grid. Only STONE uses the stone sheet, and
						// every other depth, DEEP included, uses sheet_manifold_dirt.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 162:
					case 362:
					case 462:
					case 562:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 163:
					case 363:
					case 463:
					case 563:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 164:
					case 364:
					case 464:
					case 564:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 165:
					case 365:
					case 465:
					case 565:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 166:
					case 366:
					case 466:
					case 566:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_manifold_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_manifold_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;


					//Splits
					case 171:
					case 371:
					case 471:
					case 571:
						// Splits have just two frames: last digit 1 uses (0, 0) and last digit 2
						// uses (0, 402). Non-STONE depths use the dirt sheet.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_split_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_split_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 172:
					case 372:
					case 472:
					case 572:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_split_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_split_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;


					//Straightaways
					case 181:
					case 381:
					case 481:
					case 581:
						// Straightaways check STONE, then DEEP, and fall back to the dirt sheet,
						// so DIRT and any other depth share it. There are three frames in column 0
						// for last digits 1 to 3.
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_straight_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DEEP) {
							spriteBatch.Draw(dd.sheet_straight_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_straight_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 182:
					case 382:
					case 482:
					case 582:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_straight_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DEEP) {
							spriteBatch.Draw(dd.sheet_straight_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_straight_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;
					case 183:
					case 383:
					case 483:
					case 583:
						if (h.depth == Depth.STONE) {
							spriteBatch.Draw(dd.sheet_straight_stone, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else if (h.depth == Depth.DEEP) {
							spriteBatch.Draw(dd.sheet_straight_deep, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						} else {
							spriteBatch.Draw(dd.sheet_straight_dirt, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						}
						break;


					//Outer hexes
					case 201:
						// Outer hexes 201 to 227 use a single outerHexTexture, ignore depth and
						// have no backdrop under them. The tens digit picks the row: 20x uses y 0,
						// 21x uses y 402 and 22x uses y 804. The columns sit at x 0, 350, 700 and
						// 1050.
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 202:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 203:
						// In the 20x and 21x rows, ids ending 3, 5 and 7 reuse the column of the
						// even id before them, drawn with FlipHorizontally to mirror it. Rotation
						// 0, origin Vector2.Zero and layer depth 0 keep placement identical to the
						// plain calls, and layer depth has no effect under Deferred sorting.
						// Example: 203 is frame (350, 0) mirrored.
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 204:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 205:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 206:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 207:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 0, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					// The 21x row repeats the 20x pattern one frame row down: 211 uses column 0,
					// 212 and 213 share column 350, 214 and 215 share column 700, and 216 and 217
					// share column 1050.
					case 211:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 212:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 213:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 214:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 215:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 216:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 217:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 402, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					// The 22x row pairs differently. 221 and 222 share column 0, 223 and 224 share
					// column 350, 225 uses column 700 alone with no mirrored partner, and 226 and
					// 227 share column 1050.
					case 221:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 222:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(0, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 223:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 224:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(350, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
					case 225:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(700, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 226:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
						break;
					case 227:
						spriteBatch.Draw(dd.outerHexTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height + HEX_Z_OFFSET), new Rectangle(1050, 804, 350, 402), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
						break;
				}

				//Draw monsters and items here
				if (h.treasurePile.Count > 0) {
					// Markers come after all tile layers, so they sit on top. Treasure is drawn to
					// the plain hex bounds, without the HEX_Z_OFFSET extension, using a 100x100
					// frame at y 300 scaled to fit.
					spriteBatch.Draw(dd.treasurePileTexture, new Rectangle(h.bounds.X - upperLeft.X, h.bounds.Y - upperLeft.Y, h.bounds.Width, h.bounds.Height), new Rectangle(0, 300, 100, 100), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
				}

				if (h.relics.Count > 0) {
					// The relic is inset 5 px on each side, so its size shrinks by 10. Example: a
					// 100x86 hex gives a 90x76 relic starting 5 px right of and 5 px below the
					// hex's corner.
					spriteBatch.Draw(dd.relicTexture, new Rectangle(h.bounds.X - upperLeft.X + 5, h.bounds.Y - upperLeft.Y + 5, h.bounds.Width - 10, h.bounds.Height - 10), new Rectangle(100, 0, 100, 100), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
				}

				//If monsters...
				if (h.monsters.Count > 0) {
					// Any nonempty monster list shows the same bowieTexture frame, whatever
					// monsters the list holds, so the map marks only that monsters are present. It
					// is drawn last among the markers and covers a relic in the same inset.
					spriteBatch.Draw(dd.bowieTexture, new Rectangle(h.bounds.X - upperLeft.X + 5, h.bounds.Y - upperLeft.Y + 5, h.bounds.Width - 10, h.bounds.Height - 10), new Rectangle(0, 0, 100, 80), h.isSelected ? new Color(1f, 0f, 0f, 0.5f) : Color.White);
				}
			}

			// A selectedHexId of -1 means nothing is selected. The internals box is drawn after
			// every hex, so no map art can cover it, but before the menu and the forms, which lie
			// over it.
			if (selectedHexId != -1) {
				//draw adjacent hex internal thumbs
				DrawHexInternalsBox(spriteBatch);
			}

			//MAIN MENU
			spriteBatch.Draw(dd.blankTexture, mainMenuBounds, new Rectangle(0, 0, 350, 120), Color.Gold);
			// The five yellow button blocks lie on the gold bar drawn just above. Their labels are
			// drawn afterward so the text sits on the blocks.
			spriteBatch.Draw(dd.blankTexture, newButtonBounds, Color.Yellow);
			spriteBatch.Draw(dd.blankTexture, loadButtonBounds,  Color.Yellow);
			spriteBatch.Draw(dd.blankTexture, saveButtonBounds, Color.Yellow);
			spriteBatch.Draw(dd.blankTexture, quitButtonBounds, Color.Yellow);
			spriteBatch.Draw(dd.blankTexture, monsterPartyBounds, Color.Yellow);

			// Labels turn Cornsilk on hover only while formState is NONE, so buttons behind an
			// open form do not look clickable. Every label takes its y from newButtonBounds.Top +
			// 5, so all of them share one line. The spaces inside the strings pad the text within
			// its yellow block.
			spriteBatch.DrawString(dd.tinyMenuFont, " New ", new Vector2(newButtonBounds.Left, newButtonBounds.Top + 5), newButtonBounds.Contains(mX, mY) && formState == FormState.NONE ? Color.Cornsilk : Color.SaddleBrown);
			spriteBatch.DrawString(dd.tinyMenuFont, " Load ", new Vector2(loadButtonBounds.Left, newButtonBounds.Top + 5), loadButtonBounds.Contains(mX, mY) && formState == FormState.NONE ? Color.Cornsilk : Color.SaddleBrown);
			spriteBatch.DrawString(dd.tinyMenuFont, " Save ", new Vector2(saveButtonBounds.Left, newButtonBounds.Top + 5), saveButtonBounds.Contains(mX, mY) && formState == FormState.NONE ? Color.Cornsilk : Color.SaddleBrown);
			spriteBatch.DrawString(dd.tinyMenuFont, " Quit ", new Vector2(quitButtonBounds.Left, newButtonBounds.Top + 5), quitButtonBounds.Contains(mX, mY) && formState == FormState.NONE ? Color.Cornsilk : Color.SaddleBrown);
			spriteBatch.DrawString(dd.tinyMenuFont, " Monster Parties ", new Vector2(monsterPartyBounds.Left, newButtonBounds.Top + 5), monsterPartyBounds.Contains(mX, mY) && formState == FormState.NONE ? Color.Cornsilk : Color.SaddleBrown);
			// The map name uses mapNameBounds only for its x position and is never
			// hover-highlighted, because it is display text rather than a button.
			spriteBatch.DrawString(dd.tinyMenuFont, mapName, new Vector2(mapNameBounds.Left, newButtonBounds.Top + 5), Color.SaddleBrown);

			// navigator is drawn after the menu bar and before any form, so it sits above the bar and
			// below the form overlay.
			navigator.Draw(spriteBatch);

			//MENU FORMS
			if (formState != FormState.NONE) {
				// A half-alpha white rectangle over the whole viewport washes out the map, menu
				// and navigator behind the form. It is drawn before the form's own parts, so those
				// stay at full strength.
				spriteBatch.Draw(dd.blankTexture, dd.Viewport, new Color(1f, 1f, 1f, 0.5f));
				switch (formState) {
					// The new-map form draws its background, then four yellow fields, then their
					// text, description lines, setting labels, arrow buttons and centered values,
					// in that order.
					case FormState.NEW_MAP:
						spriteBatch.Draw(dd.menuBG, newMapBounds, Color.White);
						spriteBatch.Draw(dd.blankTexture, newMapAcceptBounds, Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, newMapCancelBounds, Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, newMapMapNameBounds, Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, newMapMapDescriptionBounds, Color.Yellow);

						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(newMapAcceptBounds.Left, newMapAcceptBounds.Top + 5), newMapAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, " Cancel ", new Vector2(newMapCancelBounds.Left, newMapCancelBounds.Top + 5), newMapCancelBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						// The name field shows the current mapName and brightens to Cornsilk on
						// hover, like the buttons.
						spriteBatch.DrawString(dd.cookies14, mapName, new Vector2(newMapMapNameBounds.Left + 5, newMapMapNameBounds.Top + 10), newMapMapNameBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						//code to measure newMapDescriptionBounds and then loop through. Can't use generic DrawString code, as I need to perform this over multiple lines.
						string[] descrStrings = FigureStrings(mapDescription, dd.cookies14, newMapMapDescriptionBounds.Width - 10);
						for (int i = 0; i < descrStrings.Length; i++) {
							// Null entries are skipped, but they still take a line slot, because y
							// comes from index i. A null in the middle therefore leaves a blank
							// gap rather than closing up the lines.
							if (descrStrings[i] != null) {
								spriteBatch.DrawString(dd.cookies14, descrStrings[i], new Vector2(newMapMapDescriptionBounds.Left + 5, (int)(newMapMapDescriptionBounds.Top + 10 + (5 + dd.cookies14.MeasureString("T").Y) * i)), newMapMapDescriptionBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
							}
						}

						Vector2 measString, measString2, measString3, measString4, measString5;
						// The current values are measured so each can be centered in slot [2] of
						// its row below.
						measString = dd.tinyMenuFont.MeasureString(height.ToString());
						measString2 = dd.tinyMenuFont.MeasureString(width.ToString());
						measString3 = dd.tinyMenuFont.MeasureString(depthStone.ToString());
						measString4 = dd.tinyMenuFont.MeasureString(depthDeep.ToString());
						// backgroundIndex must be a valid index into backgroundNames, because the
						// same lookup is used again when the name is drawn.
						measString5 = dd.tinyMenuFont.MeasureString(backgroundNames[backgroundIndex].ToString());

						// Each setting row is an array of at least four rectangles: [0] for the
						// label, [1] and [3] for the arrow buttons and [2] for the value slot. All
						// labels take their x from the height row's [0], so they line up in one
						// column, while y comes from each row's own [0].
						spriteBatch.DrawString(dd.tinyMenuFont, "Height", new Vector2(newMapMapHeightBounds[0].Left, newMapMapHeightBounds[0].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, "Width", new Vector2(newMapMapHeightBounds[0].Left, newMapMapWidthBounds[0].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, "Depth Stone", new Vector2(newMapMapHeightBounds[0].Left, newMapDepthStoneBounds[0].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, "Depth Deep", new Vector2(newMapMapHeightBounds[0].Left, newMapDepthDeepBounds[0].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, "Background", new Vector2(newMapBackgroundBounds[0].Left, newMapBackgroundBounds[0].Top + 5), Color.SaddleBrown);

						// Slot [1] of every row shows the freeCameraTexture frame at x 360 and
						// slot [3] the frame at x 120. Each arrow turns red while the mouse is
						// over it.
						spriteBatch.Draw(dd.freeCameraTexture, newMapMapHeightBounds[1], new Rectangle(360, 0, 120, 120), newMapMapHeightBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapMapHeightBounds[3], new Rectangle(120, 0, 120, 120), newMapMapHeightBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapMapWidthBounds[1], new Rectangle(360, 0, 120, 120), newMapMapWidthBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapMapWidthBounds[3], new Rectangle(120, 0, 120, 120), newMapMapWidthBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapDepthStoneBounds[1], new Rectangle(360, 0, 120, 120), newMapDepthStoneBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapDepthStoneBounds[3], new Rectangle(120, 0, 120, 120), newMapDepthStoneBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapDepthDeepBounds[1], new Rectangle(360, 0, 120, 120), newMapDepthDeepBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapDepthDeepBounds[3], new Rectangle(120, 0, 120, 120), newMapDepthDeepBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapBackgroundBounds[1], new Rectangle(360, 0, 120, 120), newMapBackgroundBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, newMapBackgroundBounds[3], new Rectangle(120, 0, 120, 120), newMapBackgroundBounds[3].Contains(mX, mY) ? Color.Red : Color.White);

						// The x position is (slot width - text width) / 2 plus the height row's
						// slot Left, using integer division. Example: an 80-wide slot and 25-wide
						// text place the text 27 px in.
						spriteBatch.DrawString(dd.tinyMenuFont, height.ToString(), new Vector2((newMapMapHeightBounds[2].Width - (int)measString.X) / 2 + newMapMapHeightBounds[2].Left, newMapMapHeightBounds[2].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, width.ToString(), new Vector2((newMapMapWidthBounds[2].Width - (int)measString2.X) / 2 + newMapMapHeightBounds[2].Left, newMapMapWidthBounds[2].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, depthStone.ToString(), new Vector2((newMapDepthStoneBounds[2].Width - (int)measString3.X) / 2 + newMapMapHeightBounds[2].Left, newMapDepthStoneBounds[2].Top + 5), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, depthDeep.ToString(), new Vector2((newMapDepthDeepBounds[2].Width - (int)measString4.X) / 2 + newMapMapHeightBounds[2].Left, newMapDepthDeepBounds[2].Top + 5), Color.SaddleBrown);
						// The background name goes through the same centering, with its width
						// taken from measString5.
						spriteBatch.DrawString(dd.tinyMenuFont, backgroundNames[backgroundIndex].ToString(), new Vector2((newMapBackgroundBounds[2].Width - (int)measString5.X) / 2 + newMapMapHeightBounds[2].Left, newMapBackgroundBounds[2].Top + 5), Color.SaddleBrown);
						break;

					case FormState.LOAD:
						// The load form draws a light-gray panel, a title 20 px above the listing
						// area, a Cornsilk listing area and four listing slots that highlight red
						// on hover.
						spriteBatch.Draw(dd.blankTexture, loadFormBounds, Color.LightGray);
						spriteBatch.DrawString(dd.cookies12, "Select Map To Load", new Vector2(loadFormMapListingBounds.Left + 5, loadFormMapListingBounds.Top - 20), Color.SaddleBrown);
						spriteBatch.Draw(dd.blankTexture, loadFormMapListingBounds, Color.Cornsilk);
						spriteBatch.Draw(dd.blankTexture, loadFormMapsBounds[0], loadFormMapsBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, loadFormMapsBounds[1], loadFormMapsBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, loadFormMapsBounds[2], loadFormMapsBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, loadFormMapsBounds[3], loadFormMapsBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, loadFormAcceptBounds, Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, loadFormCancelBounds, Color.Yellow);
						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(loadFormAcceptBounds.Left, loadFormAcceptBounds.Top + 5), loadFormAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, " Cancel ", new Vector2(loadFormCancelBounds.Left, loadFormCancelBounds.Top + 5), loadFormCancelBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						// The two load arrows use freeCameraTexture frames at x 0 and x 240, the
						// same two frames the monster-party up and down arrows use.
						spriteBatch.Draw(dd.freeCameraTexture, loadFormArrowBounds[0], new Rectangle(0, 0, 120, 120), loadFormArrowBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, loadFormArrowBounds[1], new Rectangle(240, 0, 120, 120), loadFormArrowBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						// Listing text for slots 0 to 3 is drawn after the slot rectangles so it
						// sits on top. The index passed in matches the loadFormMapsBounds index of
						// the slot.
						DrawLoadMapFormListings(spriteBatch, 0, mX, mY);
						DrawLoadMapFormListings(spriteBatch, 1, mX, mY);
						DrawLoadMapFormListings(spriteBatch, 2, mX, mY);
						DrawLoadMapFormListings(spriteBatch, 3, mX, mY);
						break;

					case FormState.SAVE:
						// The save state draws nothing of its own, so only the wash-out overlay
						// from the start of this block appears.
						break;

					case FormState.MONSTER_PARTY:
						// The monster-party form draws a background, then four Cornsilk boxes
						// (dirt, stone, deep and bonus), each with a title 20 px above its top
						// edge.
						spriteBatch.Draw(dd.menuBG, monsterPartyFormBounds, Color.White);
						spriteBatch.Draw(dd.blankTexture, monsterPartyFormDirtBounds, Color.Cornsilk);
						spriteBatch.Draw(dd.blankTexture, monsterPartyFormStoneBounds, Color.Cornsilk);
						spriteBatch.Draw(dd.blankTexture, monsterPartyFormDeepBounds, Color.Cornsilk);
						spriteBatch.Draw(dd.blankTexture, monsterPartyFormBonusBounds, Color.Cornsilk);

						spriteBatch.DrawString(dd.cookies12, "Dirt Monster Parties", new Vector2(monsterPartyFormDirtBounds.Left + 5, monsterPartyFormDirtBounds.Top - 20), Color.SaddleBrown);
						spriteBatch.DrawString(dd.cookies12, "Stone Monster Parties", new Vector2(monsterPartyFormStoneBounds.Left + 5, monsterPartyFormStoneBounds.Top - 20), Color.SaddleBrown);
						spriteBatch.DrawString(dd.cookies12, "Deep Monster Parties", new Vector2(monsterPartyFormDeepBounds.Left + 5, monsterPartyFormDeepBounds.Top - 20), Color.SaddleBrown);
						spriteBatch.DrawString(dd.cookies12, "Bonus Monster Parties", new Vector2(monsterPartyFormBonusBounds.Left + 5, monsterPartyFormBonusBounds.Top - 20), Color.SaddleBrown);

						// Each box has four slot rectangles that turn red on hover, sixteen in
						// all. Every party-bounds array must hold at least four entries.
						spriteBatch.Draw(dd.blankTexture, dirtPartyBounds[0], dirtPartyBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, dirtPartyBounds[1], dirtPartyBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, dirtPartyBounds[2], dirtPartyBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, dirtPartyBounds[3], dirtPartyBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, stonePartyBounds[0], stonePartyBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, stonePartyBounds[1], stonePartyBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, stonePartyBounds[2], stonePartyBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, stonePartyBounds[3], stonePartyBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, deepPartyBounds[0], deepPartyBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, deepPartyBounds[1], deepPartyBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, deepPartyBounds[2], deepPartyBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, deepPartyBounds[3], deepPartyBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, bonusPartyBounds[0], bonusPartyBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, bonusPartyBounds[1], bonusPartyBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, bonusPartyBounds[2], bonusPartyBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blankTexture, bonusPartyBounds[3], bonusPartyBounds[3].Contains(mX, mY) ? Color.Red : Color.White);

						// Contents are drawn per depth and slot after all the slot rectangles, so
						// they sit on top. Depth.SPECIAL fills the box titled as bonus parties.
						DrawMonsterPartyContents(spriteBatch, Depth.DIRT, 0, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DIRT, 1, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DIRT, 2, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DIRT, 3, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.STONE, 0, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.STONE, 1, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.STONE, 2, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.STONE, 3, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DEEP, 0, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DEEP, 1, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DEEP, 2, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.DEEP, 3, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.SPECIAL, 0, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.SPECIAL, 1, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.SPECIAL, 2, mX, mY);
						DrawMonsterPartyContents(spriteBatch, Depth.SPECIAL, 3, mX, mY);

						//draw form buttons
						spriteBatch.Draw(dd.blankTexture, monsterPartyFormAcceptBounds, Color.Yellow);
						// The accept label brightens on hover. Unlike the main menu labels, it
						// does not check formState, because this form is the one that is open.
						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(monsterPartyFormAcceptBounds.Left, monsterPartyFormAcceptBounds.Top + 5), monsterPartyFormAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);

						//draw form arrows
						spriteBatch.Draw(dd.freeCameraTexture, upArrows[0], new Rectangle(0, 0, 120, 120), upArrows[0].Contains(mX, mY) ? Color.Red : Color.White);
						// The up arrows use freeCameraTexture frame x 0 and turn red on hover.
						// There are four, indexes 0 to 3.
						spriteBatch.Draw(dd.freeCameraTexture, upArrows[1], new Rectangle(0, 0, 120, 120), upArrows[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, upArrows[2], new Rectangle(0, 0, 120, 120), upArrows[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, upArrows[3], new Rectangle(0, 0, 120, 120), upArrows[3].Contains(mX, mY) ? Color.Red : Color.White);

						// The down arrows use frame x 240, four of them, each with the same red
						// hover tint.
						spriteBatch.Draw(dd.freeCameraTexture, downArrows[0], new Rectangle(240, 0, 120, 120), downArrows[0].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, downArrows[1], new Rectangle(240, 0, 120, 120), downArrows[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, downArrows[2], new Rectangle(240, 0, 120, 120), downArrows[2].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.freeCameraTexture, downArrows[3], new Rectangle(240, 0, 120, 120), downArrows[3].Contains(mX, mY) ? Color.Red : Color.White);
						break;
				}
			}

			//SECONDO FORMS
			if (secondaryFormState != SecondaryFormState.NONE) {
				// Secondary forms are drawn after the primary form, and a second wash-out
				// rectangle dims whatever primary form is open under them. If both states are set,
				// both forms appear, with this one on top.
				spriteBatch.Draw(dd.blankTexture, dd.Viewport, new Color(1f, 1f, 1f, 0.5f));
				switch (secondaryFormState) {
					case SecondaryFormState.MAP_NAME_ENTRY:
						// The map-name form draws a silver panel, a white text field and a yellow
						// accept block, and then their text over them.
						spriteBatch.Draw(dd.blankTexture, mapNameEntryBounds, Color.Silver);
						spriteBatch.Draw(dd.blankTexture, mapNameEntryTextFieldBounds, Color.White);
						spriteBatch.Draw(dd.blankTexture, mapNameEntryAcceptBounds, Color.Yellow);
						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(mapNameEntryAcceptBounds.Left, mapNameEntryAcceptBounds.Top + 5), mapNameEntryAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						if (isEditingMapName) {
							// While the name is being edited it is drawn red, which takes priority
							// over the hover colors used in the other branch.
							spriteBatch.DrawString(dd.cookies14, mapName.ToString(), new Vector2(mapNameEntryTextFieldBounds.Left + 10, mapNameEntryTextFieldBounds.Top + 10), Color.Red);
						} else {
							spriteBatch.DrawString(dd.cookies14, mapName.ToString(), new Vector2(mapNameEntryTextFieldBounds.Left + 10, mapNameEntryTextFieldBounds.Top + 10), mapNameEntryTextFieldBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						}
						break;

					case SecondaryFormState.MAP_DESCRIPTION_ENTRY:
						// The description form uses a silver panel, a white text area and a yellow
						// accept block, with the same layering as the name form.
						spriteBatch.Draw(dd.blankTexture, editDescriptionBounds, Color.Silver);
						spriteBatch.Draw(dd.blankTexture, editDescriptionTextBounds, Color.White);
						spriteBatch.Draw(dd.blankTexture, editDescriptionAcceptBounds, Color.Yellow);
						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(editDescriptionAcceptBounds.Left, editDescriptionAcceptBounds.Top + 5), editDescriptionAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						// This uses the same wrapping and line layout as in the new-map form, but
						// measured against editDescriptionTextBounds, so line breaks can differ
						// between the two forms.
						string[] descrStrings = FigureStrings(mapDescription, dd.cookies14, editDescriptionTextBounds.Width - 10);
						// While editing, every line is drawn red. Otherwise the lines use the
						// Cornsilk/SaddleBrown hover colors of the text area. Null lines are
						// skipped but keep their slot in both branches.
						if (isEditingMapDescription) {for (int i = 0; i < descrStrings.Length; i++) {if (descrStrings[i] != null) {spriteBatch.DrawString(dd.cookies14, descrStrings[i], new Vector2(editDescriptionTextBounds.Left + 5, (int)(editDescriptionTextBounds.Top + 10 + (5 + dd.cookies14.MeasureString("T").Y) * i)), Color.Red);}}} else {
							for (int i = 0; i < descrStrings.Length; i++) {
								if (descrStrings[i] != null) {
									spriteBatch.DrawString(dd.cookies14, descrStrings[i], new Vector2(editDescriptionTextBounds.Left + 5, (int)(editDescriptionTextBounds.Top + 10 + (5 + dd.cookies14.MeasureString("T").Y) * i)), editDescriptionTextBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
								}
							}
						}
						break;

					case SecondaryFormState.ADD_MONSTER_PARTY:
						// The add-party form draws a silver panel, a white text area and two
						// yellow button blocks, then a caption and the button labels.
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyFormBounds, Color.Silver);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyFormTextBounds, Color.White);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyFormAcceptBounds, Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyFormCancelBounds, Color.Yellow);
						
						spriteBatch.DrawString(dd.tinyMenuFont, " Monster Party To Add: ", new Vector2(addMonsterPartyFormBounds.Left, addMonsterPartyFormBounds.Top + 15), Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, " Accept ", new Vector2(addMonsterPartyFormAcceptBounds.X, addMonsterPartyFormAcceptBounds.Top + 5), addMonsterPartyFormAcceptBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);
						spriteBatch.DrawString(dd.tinyMenuFont, " Cancel ", new Vector2(addMonsterPartyFormCancelBounds.X, addMonsterPartyFormCancelBounds.Top + 5), addMonsterPartyFormCancelBounds.Contains(mX, mY) ? Color.Cornsilk : Color.SaddleBrown);

						// The helper is drawn before the twenty monster slots, so wherever their
						// rectangles overlap its output, the slots paint over it.
						DrawAddMonsterPartyContents(spriteBatch);

						//Draw monsters
						//draw highlight
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[0], Color.Yellow);
						// Each of the twenty picker slots, indexes 0 to 19, gets a yellow backing
						// before its sprite, so addMonsterPartyMonsterBounds must hold at least
						// twenty rectangles.
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[1], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[2], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[3], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[4], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[5], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[6], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[7], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[8], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[9], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[10], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[11], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[12], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[13], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[14], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[15], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[16], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[17], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[18], Color.Yellow);
						spriteBatch.Draw(dd.blankTexture, addMonsterPartyMonsterBounds[19], Color.Yellow);
						//Slimes
						spriteBatch.Draw(dd.slimeTexture, addMonsterPartyMonsterBounds[0], new Rectangle(0, 0, 50, 50), addMonsterPartyMonsterBounds[0].Contains(mX, mY) ? Color.Red : Color.White);
						// Slots 1 and 2 both take the 50x50 slime frame at (0, 50).
						spriteBatch.Draw(dd.slimeTexture, addMonsterPartyMonsterBounds[1], new Rectangle(0, 50, 50, 50), addMonsterPartyMonsterBounds[1].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.slimeTexture, addMonsterPartyMonsterBounds[2], new Rectangle(0, 50, 50, 50), addMonsterPartyMonsterBounds[2].Contains(mX, mY) ? Color.Red : Color.White);
						//Cubes
						spriteBatch.Draw(dd.cubeTexture, addMonsterPartyMonsterBounds[3], new Rectangle(0, 0, 150, 100), addMonsterPartyMonsterBounds[3].Contains(mX, mY) ? Color.Red : Color.White);
						//Jellies
						spriteBatch.Draw(dd.jellyTexture, addMonsterPartyMonsterBounds[4], new Rectangle(0, 0, 150, 100), addMonsterPartyMonsterBounds[4].Contains(mX, mY) ? Color.Red : Color.White);
						//Goblins
						spriteBatch.Draw(dd.goblinTexture, addMonsterPartyMonsterBounds[5], new Rectangle(0, 0, 60, 60), addMonsterPartyMonsterBounds[5].Contains(mX, mY) ? Color.Red : Color.White);
						// The goblin slots 5, 6 and 7 step down the sheet in 60 px rows: y 0, 60
						// and 120.
						spriteBatch.Draw(dd.goblinTexture, addMonsterPartyMonsterBounds[6], new Rectangle(0, 60, 60, 60), addMonsterPartyMonsterBounds[6].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.goblinTexture, addMonsterPartyMonsterBounds[7], new Rectangle(0, 120, 60, 60), addMonsterPartyMonsterBounds[7].Contains(mX, mY) ? Color.Red : Color.White);
						//Ratmancer
						spriteBatch.Draw(dd.grayRatmancerTexture, addMonsterPartyMonsterBounds[8], new Rectangle(0, 225, 200, 75), addMonsterPartyMonsterBounds[8].Contains(mX, mY) ? Color.Red : Color.White);
						// Slots 8 and 9 use the same 200x75 frame at y 225 from two different
						// ratmancer textures.
						spriteBatch.Draw(dd.greenRatmancerTexture, addMonsterPartyMonsterBounds[9], new Rectangle(0, 225, 200, 75), addMonsterPartyMonsterBounds[9].Contains(mX, mY) ? Color.Red : Color.White);
						//Bowie
						spriteBatch.Draw(dd.bowieTexture, addMonsterPartyMonsterBounds[10], new Rectangle(0, 0, 100, 80), addMonsterPartyMonsterBounds[10].Contains(mX, mY) ? Color.Red : Color.White);
						//Dark Guard
						spriteBatch.Draw(dd.darkGuardTexture, addMonsterPartyMonsterBounds[11], new Rectangle(0, 0, 100, 80), addMonsterPartyMonsterBounds[11].Contains(mX, mY) ? Color.Red : Color.White);
						//Dark Diviner
						spriteBatch.Draw(dd.darkDivinerTexture, addMonsterPartyMonsterBounds[12], new Rectangle(0, 160, 200, 80), addMonsterPartyMonsterBounds[12].Contains(mX, mY) ? Color.Red : Color.White);
						//Dragons
						spriteBatch.Draw(dd.greenDragonTexture, addMonsterPartyMonsterBounds[13], new Rectangle(0, 0, 200, 150), addMonsterPartyMonsterBounds[13].Contains(mX, mY) ? Color.Red : Color.White);
						// Slots 13 to 16 use the same 200x150 frame at (0, 0) from four separate
						// dragon textures.
						spriteBatch.Draw(dd.redDragonTexture, addMonsterPartyMonsterBounds[14], new Rectangle(0, 0, 200, 150), addMonsterPartyMonsterBounds[14].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.blackDragonTexture, addMonsterPartyMonsterBounds[15], new Rectangle(0, 0, 200, 150), addMonsterPartyMonsterBounds[15].Contains(mX, mY) ? Color.Red : Color.White);
						spriteBatch.Draw(dd.pinkDragonTexture, addMonsterPartyMonsterBounds[16], new Rectangle(0, 0, 200, 150), addMonsterPartyMonsterBounds[16].Contains(mX, mY) ? Color.Red : Color.White);
						//Mimic
						spriteBatch.Draw(dd.mimicTexture, addMonsterPartyMonsterBounds[17], new Rectangle(300, 0, 100, 100), addMonsterPartyMonsterBounds[17].Contains(mX, mY) ? Color.Red : Color.White);
						//Gnight
						spriteBatch.Draw(dd.gnightTexture, addMonsterPartyMonsterBounds[18], new Rectangle(0, 0, 100, 85), addMonsterPartyMonsterBounds[18].Contains(mX, mY) ? Color.Red : Color.White);
						// The gnight slots 18 and 19 take 100x85 frames at y 0 and y 85 of the
						// same texture.
						spriteBatch.Draw(dd.gnightTexture, addMonsterPartyMonsterBounds[19], new Rectangle(0, 85, 100, 85), addMonsterPartyMonsterBounds[19].Contains(mX, mY) ? Color.Red : Color.White);
						break;
				}
			}

			// End submits every queued sprite in call order. The cursor is drawn after this,
			// outside the batch, so it appears above all the overlays and forms.
			spriteBatch.End();

			//draw cursor
			dd.cursor.Draw(spriteBatch);
		}
	}
}
