/*
 * Lists tileset shapes; DONTUSE is 0, BACKGROUND is 1, and BLOCKED is last at 11.
 */
namespace DelveDeeper.Graphics 
{
	public enum TilesetType
	{
		DONTUSE = 0,

		BACKGROUND,
		CROSS,
		FORK,
		JOINT_LEFT,
		JOINT_RIGHT,
		MANIFOLD,
		SPLIT,
		STRAIGHT,
		CROOK,
		JOG,
		BLOCKED
	}
}
