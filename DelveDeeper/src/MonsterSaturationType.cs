namespace DelveDeeper
{
    /// <summary>
    /// Monster saturation as the game options keep it, 0 to 4.
    /// </summary>
    public enum MonsterSaturationType
    {
        LIGHT,
        MEDIUM,
        HEAVY,
        INSANE,
        OVERLYINSANE
    }
}
