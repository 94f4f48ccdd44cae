/*
 * Lists fairy dust states: NONE is 0, UNLIT is 1, LIT is 2.
 */
namespace DelveDeeper.Graphics
{
	public enum FairyDustType
	{
		NONE,
		UNLIT,
		LIT
	}
}
