/*
 * Tile light values, one bit each from NONE at 0x1 to UPPERLEFT at 0x80; DONTUSE is 0.
 */
namespace DelveDeeper.Graphics 
{
	public enum TileLightType
	{
		DONTUSE = 0,
		NONE = 0x1,
		FULL = 0x2,
		UPPERRIGHT = 0x4,
		RIGHT = 0x8,
		LOWERRIGHT = 0x10,
		LOWERLEFT = 0x20,
		LEFT = 0x40,
		UPPERLEFT = 0x80
	}
}
