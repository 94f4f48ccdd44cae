namespace DelveDeeper.Graphics
{
    public class Map
    {
    }
}
