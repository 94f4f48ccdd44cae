/*
 * Lists poof sizes; NONE is 0, then SMALL_MOB to BOSS_MOB are 1 to 4.
 */
namespace DelveDeeper.Monsters
{
	public enum PoofType
	{
		NONE,
		SMALL_MOB,
		MEDIUM_MOB,
		LARGE_MOB,
		BOSS_MOB
	}
}
