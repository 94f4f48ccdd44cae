/*
 * Builds a special tile whose constructor stores the given map index and sets its type to LAVA.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Graphics
{
	public class Lava : SpecialTile
	{
		public Lava (int incMapIndex)
		{
			MapIndex = incMapIndex;
			TileType = SpecialTileType.LAVA;
		}
	}
}
