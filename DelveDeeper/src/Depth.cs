/*
 * Lists depths starting at 1, so DIRT is 1 and SPECIAL is 4.
 */
namespace DelveDeeper
{
	public enum Depth
	{
		DIRT = 1,
		STONE,
		DEEP,
		SPECIAL
	}
}
