/*
 * Lists dwarf kinds from 1, so SCOUT is 1 and FIGHTER is 3.
 */
namespace DelveDeeper.Graphics 
{
	public enum DwarfType
	{	
		SCOUT = 1,
		MINER,
		FIGHTER
	}
}
