/*
 * Writes the treasure placements for the current map to an XML file in the user's local
 * application data folder, but only if that file does not exist yet. SeralizeTreasures builds the
 * path from the mapName field and returns early when the file is already there. Otherwise it
 * creates the folder and opens the file, returning false if either step throws. It then fills a
 * List of Treasure from a hard-coded table chosen by an exact match on mapName, and hands that
 * list to XmlSerializer. The table is the only source of the data, and nothing in this code reads
 * the file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DelveDeeper.Graphics;

namespace DelveDeeper.Utilities
{
    public partial class MapLoader
    {
		/// <summary>
		/// Returns true when a treasure file for mapName already exists or has just been written,
		/// and false only when creating the folder or opening the file throws. Because an existing
		/// file is never rewritten, changes to the tables below reach a machine only after its old
		/// file is deleted. For a map name with no matching case, the method still writes a file
		/// holding an empty list and returns true, so later calls for that name return early.
		/// Exceptions thrown while serializing are not caught here and go to the caller.
		/// </summary>
		public bool SeralizeTreasures(DelveDeeper dd)
		{
			// The second part joins "mapdata", a backslash and the map name with the ".t"
			// extension. For mapName "Hilltop" this gives
			// <LocalApplicationData>\mapdata\Hilltop.t. The backslash is part of the string
			// literal, not something Path.Combine adds. If mapName is null, the concatenation
			// treats it as empty and the file name becomes just ".t".
			string savePath = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				"mapdata\\" + mapName + ".t");
			// An existing file counts as success and is left untouched. Its contents are not
			// checked, so an old or truncated file is kept as it is.
			if (File.Exists(savePath)) return true;

			// Declared outside the try so the stream opened inside it can still be used for
			// serializing after the block ends.
			FileStream fs;
			// Both the folder creation and the open are inside one try. A failure in either one,
			// such as missing permissions or an invalid character in mapName, returns false
			// without writing anything. If the folder was created but the open then failed, the
			// new empty folder stays.
			try
			{
				// The folder has to exist before File.Open, because FileMode.Create makes the file
				// but not its parent folder. Without this step, the first run on a new machine
				// would throw and return false every time. GetDirectoryName of the example path
				// gives <LocalApplicationData>\mapdata.
				if (!Directory.Exists(Path.GetDirectoryName(savePath)))
					Directory.CreateDirectory(Path.GetDirectoryName(savePath));
				// FileMode.Create makes a new file, or cuts an existing one to zero length. The
				// existence check above normally means the file is new at this point. The stream
				// stays open until the Close call at the end of the method.
				fs = File.Open(savePath, FileMode.Create);
			}
			catch (Exception) { return false; }

			// Entries are appended in the order they are written in the matching case below, and
			// XmlSerializer writes them in that same list order. The list is not sorted by
			// MapIndex, and nothing checks for a repeated MapIndex: a repeated value would simply
			// appear twice.
			List<Treasure> treasures = new List<Treasure>();

			// Each entry below replaces t with a new Treasure before setting MapIndex,
			// TreasureType, Ammount and Depth, so this first instance is never added to the list.
			// The parameterless constructor used here is also the one XmlSerializer needs to build
			// Treasure objects.
			Treasure t = new Treasure();
			// The case labels are exact, case-sensitive matches against mapName. There is no
			// default branch: a name that matches no label, including null, adds nothing, and the
			// list stays empty. Across all cases, Ammount is always between 1 and 5 and
			// TreasureType is one of GOLD, GEM or MITHRIL.
			switch (mapName)
			{
				// Faceoff adds 21 entries. The DEEP entries are MapIndex 8, 10, 3 and 15 as
				// MITHRIL plus 9 as GEM with Ammount 5. Indexes 137 to 140 are the only DIRT
				// entries, all GOLD with amounts 2, 4, 4, 2. All the other entries are STONE.
				case "Faceoff":
					t = new Treasure(); t.MapIndex = 8; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 9; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 10; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 57; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 72; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 75; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 91; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 101; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 102; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 137; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 138; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 139; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 140; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					// These four STONE gems (61, 68, 62, 67) and the gold at 45 and 47 come after
					// the DIRT run in list order. This shows that the list is grouped by how it
					// was written, not by index.
					t = new Treasure(); t.MapIndex = 61; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 68; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 62; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 67; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 45; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 47; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 3; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 15; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Escape From Slime Mountain adds 24 entries and has no DIRT entries. The first
				// four are MITHRIL with Ammount 4 at DEEP (indexes 38, 39, 49, 50). The remaining
				// 20 are STONE gold and gems at indexes 91 to 168, with GOLD Ammount 5 only at 102
				// and 104.
				case "Escape From Slime Mountain":
					t = new Treasure(); t.MapIndex = 38; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 39; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 49; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 50; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 91; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 92; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 93; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 97; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 98; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 102; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 104; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 108; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 109; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 113; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 114; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 115; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 150; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 151; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 156; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 157; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 161; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 162; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 167; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 168; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					 break;
				// Hilltop adds 34 entries. It starts with MITHRIL at DEEP for indexes 10 to 13
				// (amounts 2, 3, 3, 2), then GEM at STONE for 81 to 83. Next come 25 GOLD DIRT
				// entries from index 119 to 274, and it ends with two STONE gold entries at 105
				// and 106.
				case "Hilltop":
					t = new Treasure(); t.MapIndex = 10; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 11; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 12; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 13; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 81; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 82; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 83; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					// This run of 25 DIRT gold entries makes up most of Hilltop's list. The
					// amounts vary from 1 to 5, with 5 only at indexes 196, 198 and 223.
					t = new Treasure(); t.MapIndex = 119; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 139; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 151; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 152; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 178; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 179; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 181; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 182; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 183; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 184; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 186; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 187; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 193; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 194; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 196; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 198; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 200; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 201; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 223; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 231; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 232; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 248; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 249; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 271; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 274; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					// These two STONE entries are appended after index 274, so Hilltop's list
					// order does not follow index order here either.
					t = new Treasure(); t.MapIndex = 105; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 106; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					 break;
				// Crater adds 29 entries, and it is the only map here where GOLD is placed at DEEP
				// (indexes 134, 135, 148, 149 with amount 2, and 99, 101, 119, 121 with amount 4).
				// Its two DIRT entries (251, 274) and two STONE entries (233, 236) have the
				// highest indexes. Every GEM and MITHRIL entry on this map is DEEP.
				case "Crater":
					t = new Treasure(); t.MapIndex = 251; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 274; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 134; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 135; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 148; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 149; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 99; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 101; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 119; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 121; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 233; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 236; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 39; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 40; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 41; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 53; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 54; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 55; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 75; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 82; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 15; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 16; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 45; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 49; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 78; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 79; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					// MITHRIL at 110 has Ammount 5, while its neighbours 109 and 111 each have
					// Ammount 1. Those two are added after 110 even though their indexes surround
					// it.
					t = new Treasure(); t.MapIndex = 110; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 109; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 1; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 111; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 1; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Dragon's Gate adds 23 entries. Five DIRT gold entries have amounts 5 or 4, and
				// ten STONE gold entries have amounts 2 to 4. GEM appears at STONE (98, 99) and at
				// DEEP with amount 5 (13, 29, 17, 2). The map ends with two MITHRIL entries of
				// amount 5 at indexes 7 and 8.
				case "Dragon's Gate":
					t = new Treasure(); t.MapIndex = 157; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 134; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 138; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 120; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 129; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 78; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 79; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 89; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 90; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 83; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 85; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 67; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 70; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 109; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 115; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 98; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 99; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 13; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 29; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 17; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 2; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 7; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 8; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// The Desert Divide adds 21 entries and is the only map in this switch with no
				// MITHRIL. Eight DIRT gold entries cover indexes 100 to 109, with amount 3 at 101,
				// 102, 107, 108 and amount 1 at the others. Two STONE gold entries have amount 5,
				// four STONE gems have amounts 2 or 3, and seven DEEP gems have amounts 2 to 5.
				case "The Desert Divide":
					t = new Treasure(); t.MapIndex = 101; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 102; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 107; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 108; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 100; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 103; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 106; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 109; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 88; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 95; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 58; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 65; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 59; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 64; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 9; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 27; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 28; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 20; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 35; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 2; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 16; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Oldcastle Mountain adds 26 entries. Its first two are STONE gold with amount 5
				// (108, 114), listed before the ten DIRT gold entries. The gems alternate between
				// STONE and DEEP in list order, and the map ends with five DEEP MITHRIL entries, 7
				// and 8 having amount 4 and 22 and 24 amount 1.
				case "Oldcastle Mountain":
					t = new Treasure(); t.MapIndex = 108; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 114; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 119; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 128; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 131; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 139; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 146; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 145; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 123; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 124; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 142; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 149; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 93; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 102; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					// These two DEEP gems are placed between STONE gem entries. Depth is set for
					// each entry on its own and is not tied to where an entry sits in the list.
					t = new Treasure(); t.MapIndex = 74; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 63; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 96; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 81; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 99; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 85; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 54; t.TreasureType = TreasureType.GEM; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 23; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 7; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 8; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 22; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 1; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 24; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 1; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Halls of Ratmancy adds 34 entries. Eight DIRT gold entries use indexes 173 to
				// 195, with amount 1 for 191, 192, 194 and 195. Twelve STONE gold entries have
				// amounts 3 or 4, and six STONE gems are followed by two DEEP gems (33, 37). The
				// map ends with six DEEP MITHRIL entries at indexes 6 to 17.
				case "Halls of Ratmancy":
					t = new Treasure(); t.MapIndex = 191; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 192; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 194; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 195; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 176; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 179; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 173; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 182; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 136; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 151; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 121; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 122; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 128; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 129; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 100; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 102; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 107; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 109; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 75; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 89; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 78; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 79; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 85; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 86; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 76; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 88; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 33; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 37; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					// The MITHRIL block uses indexes 7, 8, 15 and 16 with amount 3, then 6 and 17
					// with amount 2. All of them are DEEP.
					t = new Treasure(); t.MapIndex = 7; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 8; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 15; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 16; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 6; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 17; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Cave of Crittery adds 45 entries. It has 17 DIRT gold entries (indexes 178 to
				// 241, amounts 1 to 5), 6 STONE gold, and 8 STONE gems. The DEEP part has two gold
				// entries of amount 4 (58, 69), six gems and six MITHRIL entries.
				case "Cave of Crittery":
					t = new Treasure(); t.MapIndex = 208; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 209; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 229; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 233; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 221; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 222; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 204; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 200; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 240; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 241; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 213; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 217; t.TreasureType = TreasureType.GOLD; t.Ammount = 1; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 183; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 189; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					// Index 186 has the map's only Ammount of 5.
					t = new Treasure(); t.MapIndex = 186; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 194; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 178; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 160; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 165; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 137; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 139; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 136; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 140; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 105; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 130; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 149; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 122; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 146; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 127; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 110; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 117; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					// Gold also appears at DEEP on this map, with Ammount 4 at indexes 58 and 69,
					// ahead of the DEEP gems and mithril.
					t = new Treasure(); t.MapIndex = 58; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 69; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 63; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 64; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 8; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 10; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 15; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 17; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 9; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 16; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 53; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 74; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 55; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 72; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
				// Mines of Mordia is the largest table, with 47 entries. Its DIRT gold uses the
				// highest indexes in the file, from 262 to 329, and six of them have amount 5.
				// After that come 7 STONE gold, 4 STONE gems, 8 DEEP gold, 11 DEEP gems and 6 DEEP
				// MITHRIL entries.
				case "Mines of Mordia":
					t = new Treasure(); t.MapIndex = 284; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 313; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 316; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 307; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 329; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 328; t.TreasureType = TreasureType.GOLD; t.Ammount = 5; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 302; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 303; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 304; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 325; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 262; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DIRT; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 228; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 227; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 231; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 232; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 210; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 249; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 221; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 202; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 203; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 240; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.STONE; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 215; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.STONE; treasures.Add(t);
					// DEEP gold starts here with indexes 154 to 156 (amounts 2, 4, 2). Their
					// indexes are higher than those of the STONE gems just before them.
					t = new Treasure(); t.MapIndex = 154; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 155; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 156; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 78; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 50; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 66; t.TreasureType = TreasureType.GOLD; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 67; t.TreasureType = TreasureType.GOLD; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 39; t.TreasureType = TreasureType.GOLD; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 143; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 144; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 41; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 13; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 164; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 165; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 166; t.TreasureType = TreasureType.GEM; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 2; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 3; t.TreasureType = TreasureType.GEM; t.Ammount = 4; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 73; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 74; t.TreasureType = TreasureType.GEM; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 59; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 86; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 1; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 20; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 47; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 2; t.Depth = Depth.DEEP; treasures.Add(t);
					// Index 103 has MITHRIL amount 5, the largest mithril amount on this map. Its
					// neighbour 104 has amount 3.
					t = new Treasure(); t.MapIndex = 103; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 5; t.Depth = Depth.DEEP; treasures.Add(t);
					t = new Treasure(); t.MapIndex = 104; t.TreasureType = TreasureType.MITHRIL; t.Ammount = 3; t.Depth = Depth.DEEP; treasures.Add(t);
					 break;
			}
				// The serializer is built for List<Treasure>, so the XML has one child element for
				// each list entry, in list order. XmlSerializer writes public members under their
				// own names, and enum values such as GOLD or DEEP under their member names by
				// default. Renaming MapIndex, Ammount, Depth, TreasureType or their enum members
				// therefore changes the XML that is written. An empty list still produces a root
				// element, just with no children.
				XmlSerializer xml =
					new XmlSerializer(typeof(List<Treasure>));
				// Writes the whole list to the stream opened above. Serialize throws if Treasure
				// cannot be serialized, and since this call is outside the try, the method does
				// not return false in that case.
				xml.Serialize(fs, treasures);
			// Closing flushes the buffered XML to disk and releases the file handle, so the file
			// can be opened again. The next call with the same mapName finds the file and returns
			// early.
			fs.Close();
			// Reached only after the write, so true here means a new file was written. It may hold
			// an empty list if mapName matched no case.
			return true;
		}
    }
}
