/*
 * Lists monster path targets numbered from 1, so TO_DWARF is 2 and TO_OPPOSING_TEAM_DWARF_LOADED
 * is 17.
 */
namespace DelveDeeper.Monsters
{
    public enum PathType
    {
		TO_NEAREST_DOWNWARD_OPEN_HEX = 1,
		TO_DWARF,
		TO_OPPOSING_TEAM_DWARF_SINGLE,
		TO_OPPOSING_TEAM_DWARF_ANY,
		TO_NEAREST_UNLIT_HEX,
		TO_HOME_BASE,
		TO_AVAILABLE_MINE,
		TO_REACHABLE_MONSTER,
		TO_REACHABLE_RELIC,
		TO_REACHABLE_TREASURE,
		TO_HEALING,
		TO_REACHABLE_BANK,
		TO_REACHABLE_BAZAAR,
		TO_CLOSEST_RELIC_SELL,
		TO_CLOSEST_TREASURE_SELL,
		TO_SPECIFIC_HEX_ID,
		TO_OPPOSING_TEAM_DWARF_LOADED
    }
}
