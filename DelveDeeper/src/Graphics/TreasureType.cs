/*
 * Lists treasure kinds: NONE is 0, GOLD 1, GEM 2, MITHRIL 3.
 */
namespace DelveDeeper.Graphics
{
    public enum TreasureType
    {
		NONE,
		GOLD,
		GEM,
		MITHRIL
    }
}
