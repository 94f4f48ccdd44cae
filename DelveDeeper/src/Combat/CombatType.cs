/*
 * Names three combat pairings, numbered 0 to 2 in declaration order.
 */
namespace DelveDeeper.Combat
{
    public enum CombatType
    {
        DWARF_V_DWARF,
        DWARF_V_MOB,
        MOB_V_DWARF
    }
}
