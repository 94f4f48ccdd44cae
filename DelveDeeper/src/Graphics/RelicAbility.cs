/*
 * Lists relic abilities: DONTUSE is 0 and NONE is 1.
 */
namespace DelveDeeper.Graphics
{
	public enum RelicAbility
	{
		DONTUSE = 0,
		NONE
	}
}
