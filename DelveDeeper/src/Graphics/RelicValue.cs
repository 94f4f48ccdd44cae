/*
 * Lists four relic values, numbered 0 to 3 in declaration order.
 */
namespace DelveDeeper.Graphics
{
	public enum RelicValue
	{
		DUSTY_RELIC,
		NORMAL_RELIC,
		EPIC_RELIC,
		BOGUS_RELIC
	}
}
