namespace DelveDeeper.GamePhases
{
    public class LevelEditHex
    {
    }
}
