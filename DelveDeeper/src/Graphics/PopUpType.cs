/*
 * Lists pop-up kinds; NONE is 0, then TUTORIAL to SCORING are 1 to 3.
 */
namespace DelveDeeper.Graphics
{
    public enum PopUpType
    {
		NONE = 0,
		TUTORIAL,
		CRITICAL_HIT,
		SCORING
    }
}
