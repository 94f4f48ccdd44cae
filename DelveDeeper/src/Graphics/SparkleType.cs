/*
 * Lists sparkle kinds; NONE is 0 and MITHRIL_SMALL ends the list at 7.
 */
namespace DelveDeeper.Graphics
{
	public enum SparkleType
	{
		NONE,
		GOLD,
		GOLD_SMALL,
		GEM_RED,
		GEM_GREEN,
		GEM_BLUE,
		MITHRIL,
		MITHRIL_SMALL
	}
}
