/*
 * Lists dust kinds; NONE is 0 and the three dwarf dusts are 1 to 3.
 */
namespace DelveDeeper.Graphics 
{
	public enum DustType
	{
		NONE,
		DWARF_DIRT,
		DWARF_STONE,
		DWARF_DEEP
	}
}
