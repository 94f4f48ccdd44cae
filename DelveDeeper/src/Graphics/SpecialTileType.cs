/*
 * Lists special tile kinds: NONE is 0, then GOBLIN_HOLE, LAVA and RELIC_ROOM are 1 to 3.
 */
namespace DelveDeeper.Graphics
{
	public enum SpecialTileType
	{
		NONE,
		GOBLIN_HOLE,
		LAVA,
		RELIC_ROOM
	}
}
