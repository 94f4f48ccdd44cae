/*
 * Lists game phases from 1, so a default PhaseType of 0 matches no member.
 */
namespace DelveDeeper.GamePhases
{
	public enum PhaseType
    {
		MAIN_MENU = 1,
		LOCAL_GAME,
		TILE_BROWSER,
		MAIN_MENU_BYPASS
    }
}
