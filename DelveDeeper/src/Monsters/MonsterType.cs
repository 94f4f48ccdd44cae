namespace DelveDeeper.Monsters
{
	/// <summary>
	/// DONTUSE holds 0, so a default MonsterType is not a real monster.
	/// </summary>
	public enum MonsterType
	{
		DONTUSE = 0,
		GREEN_SLIME,
		BLUE_SLIME,
		RED_SLIME,
		GRAY_GOBLIN,
		GREEN_GOBLIN,
		DEEP_GOBLIN,
		ROYAL_JELLY,
		DARK_DIVINER,
		DARK_GUARD,
		JARETH,
		GRAY_RATMANCER,
		GREEN_RATMANCER,
		MIMIC,
		GREEN_DRAGON,
		RED_DRAGON,
		BLACK_DRAGON,
		GELATINOUS_CUBE,
		// Named only by the level editor. Appended after the last member so the numbers above,
		// which .map files store, stay as they are.
		PINK_DRAGON,
		GNOME_GNIGHT,
		GNIGHT_ERRANT,
	}
}
