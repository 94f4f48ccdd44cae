namespace DelveDeeper.Combat
{
    /// <summary>
    /// Facing handed to Dwarf.SetFacing and Monster.UpdateFacing, named for the side of the hex a
    /// unit lines up on: Left is the facing of the attackers on the -X side, who look toward +X
    /// (the units' own facing RIGHT = 1); Right is the defenders' facing toward -X (LEFT = 2).
    /// </summary>
    public enum Directions
    {
        Left = 1,
        Right = 2
    }
}
