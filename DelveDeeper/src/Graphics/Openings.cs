/*
 * Bit flags for tile openings, so values combine with bitwise or; DONTUSE is 0 and BLOCKED is
 * 0x80.
 */
using System;

namespace DelveDeeper.Graphics 
{
	[Flags]
	public enum Openings
	{	
		DONTUSE = 0,
		NONE = 0x1,
		UPPERLEFT = 0x2,
		LEFT = 0x4,
		LOWERLEFT = 0x8,
		LOWERRIGHT = 0x10,
		RIGHT = 0x20,
		UPPERRIGHT = 0x40,
		BLOCKED = 0x80
	}
}
