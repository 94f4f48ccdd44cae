/*
 * Lists player colors; NONE is 0, the default, and MONSTER is 5.
 */
namespace DelveDeeper.GamePhases
{
	public enum PlayerColor
	{
		NONE,
		RED,
		BLUE,
		GREEN,
		YELLOW,
		MONSTER
	}
}
