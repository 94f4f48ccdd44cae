namespace DelveDeeper.Graphics
{
    /// <summary>
    /// Border pieces of the outer ring, each the OuterHex column (TileLocX, 1-based quarter of
    /// the sheet) that draws it. RIGHT first and UP last, so Next(OUTER_RIGHT, OUTER_UP + 1) picks
    /// any of the four; between them the clockwise order.
    /// </summary>
    public enum OuterHexType
    {
        OUTER_RIGHT = 1,
        OUTER_DOWN = 2,
        OUTER_LEFT = 3,
        OUTER_UP = 4
    }
}
