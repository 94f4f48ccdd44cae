/*
 * Lists AI kinds numbered 0 to 2, with NONE as the default 0.
 */
namespace DelveDeeper.GamePhases
{
	public enum AIType
	{
		NONE,
		NORMAL,
		BASTARD
	}
}
