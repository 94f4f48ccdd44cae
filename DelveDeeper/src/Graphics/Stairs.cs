/*
 * Bit flags for stairs; each corner has its own bit and DONTUSE is 0.
 */
using System;

namespace DelveDeeper.Graphics 
{
	[Flags]
	public enum Stairs
	{
		DONTUSE = 0,
		NONE = 0x1,
		UPPERLEFT = 0x2,
		LOWERLEFT = 0x4,
		LOWERRIGHT = 0x8, 
		UPPERRIGHT = 0x10
	}
}
