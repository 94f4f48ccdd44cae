/*
 * Lists combat states numbered 0 to 4; MOVING_TO_BATTLE_POSITION follows at 5.
 */
namespace DelveDeeper.Combat
{
    public enum CombatState
    {
        UNUSED = 0,
        UNMOVED = 1,
        MOVING = 2,
        MOVED = 3,
        KOED = 4,
		MOVING_TO_BATTLE_POSITION
    }
}
