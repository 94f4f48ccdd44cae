/*
 * Lists face kinds; DONE is 0, NONE is 1, and the king faces are 2 to 9.
 */
namespace DelveDeeper.Graphics 
{
	public enum FaceType
	{
		DONE = 0,
		NONE,
		KING_NEUTRAL,
		KING_HAPPY,
		KING_SAD,
		KING_AWAITS,
		KING_BORED,
		KING_EXCITED,
		KING_PLEASED,
		KING_UNHAPPY
	}
}
