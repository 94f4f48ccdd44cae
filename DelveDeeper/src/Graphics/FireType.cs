/*
 * Lists fire kinds; NONE is 0 and the three dragon fires are 1 to 3.
 */
namespace DelveDeeper.Graphics
{
	public enum FireType
	{
		NONE,
		GREEN_DRAGON,
		RED_DRAGON,
		BLACK_DRAGON
	}
}
