/*
 * Builds a fixed table of monster parties for one named map at one depth, and writes it once as
 * XML to a per-user file whose extension is chosen by the depth. The method first derives the file
 * path from mapName and depth. If that file already exists it returns at once; otherwise it
 * creates the folder and opens the file before building any data. A nested switch, on map name
 * outside and depth inside, fills a List<MonsterParty>: each entry is built by constructing a
 * party, setting Saturation_Level and adding monsters one call at a time. XmlSerializer then
 * writes the finished list to the open stream, and the stream is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Path = System.IO.Path;
using System.Xml.Serialization;
using DelveDeeper.Monsters;

namespace DelveDeeper.Utilities
{
    public partial class MapLoader
    {
        /// <summary>
        /// Returns true when the file for this map and depth exists by the end, either because it
        /// was already there or because it was just written. Returns false only when creating the
        /// folder or opening the file throws. An existing file is never opened, checked or
        /// rewritten, so edits to the tables below reach a machine only after its old file is
        /// removed. A mapName that matches none of the cases still produces a file, holding an
        /// empty list.
        /// </summary>
        public bool SeralizeMonsterParties(DelveDeeper dd, Depth depth)
        {
            // The target folder is "mapdata" under the per-user local application data folder that
            // the OS reports. For example, mapName "Crater" with Depth.STONE gives that folder,
            // then "mapdata", then "Crater.mst". Environment.GetFolderPath returns an empty string
            // when the special folder does not exist. In that case Combine yields the relative
            // path "mapdata", resolved against the current working directory.
            string mapDataFolder = Path.Combine(Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), "mapdata");
            // Starts empty, so a depth matching none of the four cases leaves no usable path.
            // File.Exists("") is false, so control enters the else branch, where the empty path
            // makes a call inside the try throw and the method returns false without writing
            // anything.
            string filePath = "";
            // Each depth gets its own extension, so one map can have up to four sibling files
            // sharing one stem. mapName is used verbatim as the stem, spaces and apostrophes
            // included, for example "Dragon's Gate.mde" for Depth.DEEP. If mapName were null,
            // string concatenation treats it as empty, and the file name would be just the
            // extension.
            switch (depth)
            {
                case Depth.DIRT:
                    filePath = Path.Combine(mapDataFolder, mapName + ".mdi");
                    break;
                case Depth.STONE:
                    filePath = Path.Combine(mapDataFolder, mapName + ".mst");
                    break;
                case Depth.DEEP:
                    filePath = Path.Combine(mapDataFolder, mapName + ".mde");
                    break;
                case Depth.SPECIAL:
                    filePath = Path.Combine(mapDataFolder, mapName + ".mbo");
                    break;
            }

            // This existence test is the only guard against rebuilding. A file left by an earlier
            // run counts as success and is left untouched, whatever it contains, including an
            // empty file or one written from different tables.
            if (File.Exists(filePath))
            {
                return true;
            }
            else
            {
                // Declared outside the try so that the stream opened inside it is still in scope
                // for the serializer after the try ends. Control reaches the serializer only when
                // the try completed, so by then the variable always holds an open stream.
                FileStream f = null;
                // Make the folder if it doesn't exist
                try
                {
                    // File.Open does not create missing parent folders and would throw
                    // DirectoryNotFoundException, so the folder is ensured first. On a first run
                    // this creates "mapdata", and CreateDirectory also creates any missing
                    // ancestors along the way.
                    if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    }
                    // FileMode.Create makes a new file, or truncates an existing one to zero
                    // length. Because the existence check has already failed, this normally
                    // creates a fresh empty file. The file is on disk from here on, before any XML
                    // is written. This File.Open overload opens for read and write with
                    // FileShare.None, so no other open of this path succeeds while the stream is
                    // held.
                    f = File.Open(filePath, FileMode.Create);
                }
                catch (Exception)
                {
                    // Any exception from the folder or file calls, such as a permission error, an
                    // invalid path or an IO failure, becomes a plain false with no detail kept.
                    // Nothing after this point runs on that path, so no list is built for a file
                    // that could not be opened.
                    return false;
                }
                // Collects the parties for the chosen map and depth in the order they are added.
                // XmlSerializer writes list elements in the same order, so the file keeps it. When
                // mapName or depth matches no case below, the list stays empty and the file is
                // still written, holding a root element with no party children.
                List<MonsterParty> monsterGroup = new List<MonsterParty>();
                // Each block below reassigns newGroup to a fresh MonsterParty before setting its
                // level and monsters, so settings from one party never carry over into the next.
                MonsterParty newGroup = new MonsterParty(depth);
                // C# compares string cases with ordinal, case-sensitive equality. mapName must
                // therefore equal a label exactly: "Crater" matches, but "crater" or "Crater "
                // matches nothing and leaves the list empty. A null mapName also matches no case.
                // Ten map names are handled, and each has a case for all four depths.
                switch (mapName)
                {
                    // Faceoff mixes slimes, goblins and ratmancers at the shallow depths. Dragons
                    // appear from DEEP onward, and SPECIAL adds single-monster parties such as
                    // JARETH and GELATINOUS_CUBE.
                    case "Faceoff":
                        // The inner switch uses the same depth that picked the file extension, and
                        // every MonsterParty below is also constructed with that depth. The
                        // parties in a file therefore always belong to the depth its name encodes.
                        switch (depth)
                        {
                            // Faceoff DIRT has five parties at levels 0, 0, 0, 2 and 4. As in
                            // every block in this method, parties are appended in non-decreasing
                            // Saturation_Level order, so the level-0 entries always come first in
                            // the XML.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                // Every block sets Saturation_Level explicitly after construction,
                                // so whatever default the constructor gives is never what gets
                                // written. The values used anywhere in this method lie between 0
                                // and 4 inclusive.
                                newGroup.Saturation_Level = 0;
                                // AddMonsterToParty takes one MonsterType per call, so the two
                                // GREEN_SLIME in this party are requested by two separate calls. A
                                // party's membership is given entirely by the sequence of calls
                                // made on it.
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                // Add stores a reference to the party. The next block replaces
                                // newGroup with a new object rather than changing this one, so
                                // this entry keeps its two slimes.
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                // The first Faceoff DIRT party above level 0 combines the slimes
                                // of the two level-0 parties before it: two GREEN_SLIME and one
                                // BLUE_SLIME.
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                // Level 4 is the top value in this block. Faceoff DIRT ends with
                                // GRAY_GOBLIN and GRAY_RATMANCER, the only ratmancer at this depth
                                // of this map.
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                break;
                            // Faceoff STONE has five parties at levels 0, 0, 0, 1 and 3. Its top
                            // level is 3, not 4; several blocks in this method stop below 4, so
                            // the highest level is not fixed across blocks.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                // DARK_GUARD first appears in Faceoff at STONE, as a lone monster
                                // in the level-3 party.
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);
                                break;
                            // Faceoff DEEP has five parties at levels 0, 0, 1, 2 and 4. Its
                            // three-monster level-0 party (RED_SLIME and two BLUE_SLIME) is larger
                            // than its level-4 party, a lone GREEN_DRAGON, so party size and level
                            // do not move together.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Faceoff SPECIAL has ten parties. The first six are single-monster
                            // parties at level 0, one of which is a GREEN_DRAGON. The last four
                            // step through levels 1, 2, 3 and 4 once each. For every map in this
                            // method the SPECIAL block holds more parties than any of that map's
                            // other depths.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                // A GREEN_DRAGON at level 0 in SPECIAL, while DEEP holds the same
                                // monster at level 4, shows that a monster's level is set per
                                // block and not by its type.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                // RED_DRAGON is Faceoff's only red dragon, used solely as the
                                // closing level-4 party of SPECIAL.
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                        }
                        // This break ends the outer case after the inner switch finishes. C# does
                        // not allow control to fall from one case into the next, so every map case
                        // must end this way.
                        break;
                    // Across all four depths, this map uses only GREEN_SLIME, BLUE_SLIME,
                    // RED_SLIME, ROYAL_JELLY and GELATINOUS_CUBE.
                    case "Escape From Slime Mountain":
                        switch (depth)
                        {
                            // Escape From Slime Mountain DIRT has four parties at levels 0, 0, 2
                            // and 4. The level-4 entry is a single GELATINOUS_CUBE, and the three
                            // parties before it contain only green and blue slimes.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);
                                break;
                            // Escape STONE has eight parties: four at level 0, then one each at
                            // levels 1 to 4. ROYAL_JELLY and GELATINOUS_CUBE each appear alone at
                            // level 0 and then together in the level-4 party.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                // This level-3 party has four monsters, two BLUE_SLIME around two
                                // GREEN_SLIME. Its one-call-per-monster pattern means the order of
                                // the calls is the order in which the party receives them.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);                                
                                monsterGroup.Add(newGroup);
                                break;
                            // Escape DEEP has five parties at levels 0, 0, 1, 2 and 3, so its top
                            // level is 3. The last party holds five monsters; no party in this
                            // method has more.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);
                                break;
                            // Escape SPECIAL has ten parties: six at level 0, then one each at
                            // levels 1, 2, 3 and 4. The level-3 party has five monsters, four
                            // GREEN_SLIME around one RED_SLIME.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                // The closing level-4 party here has only two monsters, both
                                // RED_SLIME, fewer than the five-monster party at level 3 just
                                // before it.
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);
                                break;
                        }
                        break;
                    // Hilltop relies mostly on goblins and ratmancers. Slimes, GELATINOUS_CUBE,
                    // GREEN_DRAGON, MIMIC and JARETH appear in the deeper and special blocks.
                    case "Hilltop":
                        switch (depth)
                        {
                            // Hilltop DIRT has seven parties: four at level 0, then one each at
                            // levels 1, 3 and 4. Goblins and slimes fill the lower levels, and
                            // ratmancers join only in the level-3 and level-4 parties.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);
                                break;
                            // Hilltop STONE has five parties at levels 0, 0, 1, 2 and 3. Its
                            // level-3 party is four monsters, two DEEP_GOBLIN around two
                            // GRAY_RATMANCER.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);
                                break;
                            // Hilltop DEEP has six parties at levels 0, 0, 0, 1, 2 and 3. Its last
                            // party has five monsters, with JARETH between pairs of goblins.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                // A lone GREEN_DRAGON at level 2 is the only dragon in Hilltop
                                // DEEP.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);
                                break;
                            // Hilltop SPECIAL has fourteen parties: five at level 0, then two at
                            // level 1, three at 2, two at 3 and two at 4. Special blocks often
                            // repeat a level, while each of the three other depths in this map
                            // uses each non-zero level at most once.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                // MIMIC appears only in SPECIAL blocks across this method, always
                                // at level 0 or 2, either alone or, once, paired with a
                                // GREEN_GOBLIN.
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                // The final Hilltop SPECIAL party puts JARETH between two
                                // GREEN_GOBLIN, the same flanking pattern as the five-monster
                                // level-3 party in Hilltop DEEP.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                break;
                        }
                        break;
                    // Crater starts with slimes at DIRT and shifts to DARK_GUARD, DARK_DIVINER and
                    // DEEP_GOBLIN at STONE and DEEP. SPECIAL mixes all of these with three dragon
                    // types.
                    case "Crater":
                        switch (depth)
                        {
                            // Crater DIRT has four parties at levels 0, 0, 2 and 4. Its first two
                            // parties, two GREEN_SLIME and then one BLUE_SLIME, match the first
                            // two of Faceoff DIRT. Each block is a separate copy, so changing one
                            // does not change the other.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);
                                break;
                            // Crater STONE has four parties at levels 0, 0, 1 and 3. DARK_GUARD
                            // and DARK_DIVINER each appear here alone, at levels 1 and 3.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);
                                break;
                            // Crater DEEP has six parties at levels 0, 0, 0, 1, 2 and 3, built
                            // only from DEEP_GOBLIN, DARK_GUARD and DARK_DIVINER.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                // The closing level-3 party of Crater DEEP places DARK_DIVINER
                                // between two DARK_GUARD. The same three-monster party closes
                                // Crater SPECIAL at level 4.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);
                                break;
                            // Crater SPECIAL has sixteen parties: six at level 0, three at 1,
                            // three at 2, two at 3 and two at 4. Within each level, the parties
                            // appear in the order listed here.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                // RED_DRAGON sits at level 1 in this block. The same type is used
                                // at levels 3 and 4 elsewhere, so levels are chosen per block and
                                // per party, not derived from monster type.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                // BLACK_DRAGON appears in Crater only here, as a lone level-4
                                // party in SPECIAL.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);
                                break;
                        }
                        break;
                    // Dragon's Gate puts a dragon in every depth: GREEN_DRAGON at DIRT, RED_DRAGON
                    // at STONE, all three dragon types at DEEP, and several in SPECIAL.
                    case "Dragon's Gate":
                        switch (depth)
                        {
                            // Dragon's Gate DIRT has four parties at levels 0, 0, 2 and 4, ending
                            // with a GREEN_DRAGON. Its first three parties are identical to all of
                            // The Desert Divide DIRT, which stops after them.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Dragon's Gate STONE has four parties at levels 0, 0, 1 and 3, ending
                            // with a RED_DRAGON. Its first three parties match The Desert Divide
                            // STONE, and its first two also open Halls of Ratmancy STONE and Cave
                            // of Crittery STONE.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Dragon's Gate DEEP has six parties at levels 0, 0, 0, 1, 2 and 3.
                            // Three of them are lone dragons: GREEN_DRAGON at 0, RED_DRAGON at 1
                            // and BLACK_DRAGON at 3.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Dragon's Gate SPECIAL has seventeen parties, the most of any block
                            // in this method: seven at level 0, two at 1, three at 2, three at 3
                            // and two at 4. MIMIC appears twice, alone at level 0 and with a
                            // GREEN_GOBLIN at level 2.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);

                                // The two level-4 parties are lone dragons, BLACK_DRAGON and then
                                // RED_DRAGON. Both come after every lower-level party in the list.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);
                                
                                break;
                        }
                        break;
                    // The Desert Divide uses goblins and ratmancers at its shallow depths, and
                    // adds GELATINOUS_CUBE and ROYAL_JELLY further down.
                    case "The Desert Divide":
                        switch (depth)
                        {
                            // The Desert Divide DIRT has three parties at levels 0, 0 and 2, so
                            // its top level is 2. Only goblins appear here.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                break;
                            // The Desert Divide STONE has four parties at levels 0, 0, 1 and 3. It
                            // repeats the first three parties of Dragon's Gate STONE, and closes
                            // with GELATINOUS_CUBE where that block uses RED_DRAGON.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);
                                break;
                            // The Desert Divide DEEP has five parties at levels 0, 0, 1, 2 and 4.
                            // Level 3 is skipped, and the top entry is a lone ROYAL_JELLY.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);
                                break;
                            // The Desert Divide SPECIAL has fourteen parties: six at level 0, two
                            // at 1, three at 2, two at 3 and one at 4. GELATINOUS_CUBE appears
                            // alone at both level 0 and level 2, and ROYAL_JELLY alone at both 3
                            // and 4.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);
                                break;
                        }
                        break;
                    // Oldcastle Mountain leans on DARK_GUARD and DARK_DIVINER from STONE downward,
                    // with dragons added at DEEP and SPECIAL.
                    case "Oldcastle Mountain":
                        switch (depth)
                        {
                            // Oldcastle Mountain DIRT has only two parties, at levels 0 and 2: two
                            // GRAY_GOBLIN, then a lone GRAY_RATMANCER.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);
                                break;
                            // Oldcastle STONE has four parties at levels 0, 0, 1 and 3. Its
                            // level-3 party is two DARK_GUARD.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);
                                
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);
                                break;
                            // Oldcastle DEEP has six parties at levels 0, 0, 0, 1, 2 and 4. Level
                            // 3 is skipped, and the block closes with two DARK_DIVINER at level 4.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);
                                break;
                            // Oldcastle SPECIAL has fourteen parties: six at level 0, one at 1,
                            // three at 2, two at 3 and two at 4. Its last two parties,
                            // BLACK_DRAGON and then two DARK_DIVINER, share level 4.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                break;
                        }
                        break;
                    // Halls of Ratmancy uses GRAY_RATMANCER and GREEN_RATMANCER at every depth,
                    // alongside goblins, JARETH and one BLACK_DRAGON.
                    case "Halls of Ratmancy":
                        switch (depth)
                        {
                            // Halls of Ratmancy DIRT has two parties, both at level 0, so no party
                            // above level 0 exists at this depth of this map.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);
                                break;
                            // Halls STONE has four parties at levels 0, 0, 1 and 2. The two
                            // higher-level parties each place one ratmancer between two goblins.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);
                                break;
                            // Halls DEEP has six parties at levels 0, 0, 0, 2, 3 and 4. Level 1 is
                            // skipped, ratmancer pairs fill levels 2 and 3, and a lone
                            // BLACK_DRAGON closes at 4.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Halls SPECIAL lists its level-0 parties first, then climbs through
                            // levels 1 to 4. Single ratmancers open the block, and a pair of
                            // GREEN_RATMANCER closes it at level 4.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);
                                monsterGroup.Add(newGroup);

                                // DEEP_GOBLIN appears alone at level 1 and again as a pair at
                                // level 3 in this block.
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                break;
                        }
                        break;
                    // Cave of Crittery moves from slimes and goblins at DIRT, through mixed slimes
                    // and guards at STONE, to dragons and JARETH at DEEP and SPECIAL.
                    case "Cave of Crittery":
                        switch (depth)
                        {
                            // Cave of Crittery DIRT has four parties at levels 0, 0, 1 and 3. Its
                            // top party is a lone GREEN_RATMANCER, and no party reaches level 4.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);
                                break;
                            // Cave STONE has six parties, one at each of levels 0 to 4 except
                            // level 0, which has two. The block ends with a lone GREEN_DRAGON at
                            // level 4.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Cave DEEP has seven parties at levels 0, 0, 0, 2, 3, 3 and 4. It
                            // matches Mines of Mordia DEEP entry for entry; the two are separate
                            // copies, so an edit to one must be repeated in the other to keep them
                            // equal.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                // GREEN_DRAGON placed between two GRAY_GOBLIN at level 0 is the
                                // only dragon in this method that shares a party with other
                                // monsters.
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Cave SPECIAL has fourteen parties: seven at level 0, two at 1, three
                            // at 2 and two at 3. It is the only SPECIAL block with no level-4
                            // party; RED_DRAGON and BLACK_DRAGON close it at level 3.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.MIMIC);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.ROYAL_JELLY);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);

                                break;
                        }
                        break;
                    // Mines of Mordia mirrors Cave of Crittery closely, with slimes and goblins
                    // early, DARK_GUARD and GELATINOUS_CUBE at STONE, and dragons deeper down.
                    case "Mines of Mordia":
                        switch (depth)
                        {
                            // Mines of Mordia DIRT has five parties at levels 0, 0, 1, 2 and 4. It
                            // closes with a lone GREEN_DRAGON at level 4.
                            case Depth.DIRT:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Mines STONE has six parties at levels 0, 0, 1, 2, 3 and 4. It
                            // matches Cave STONE at levels 2 and 3 (GELATINOUS_CUBE, then two
                            // DARK_GUARD) but differs at the other levels.
                            case Depth.STONE:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_RATMANCER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                            // Mines DEEP repeats Cave of Crittery DEEP exactly: seven parties at
                            // levels 0, 0, 0, 2, 3, 3 and 4, ending with BLACK_DRAGON.
                            case Depth.DEEP:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                newGroup.AddMonsterToParty(MonsterType.RED_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);
                                
                                break;
                            // Mines SPECIAL has fourteen parties: seven at level 0, then two each
                            // at levels 1, 2 and 3, and one at level 4, a lone BLACK_DRAGON.
                            case Depth.SPECIAL:
                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.BLUE_SLIME);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GREEN_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.GRAY_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 0;
                                newGroup.AddMonsterToParty(MonsterType.GREEN_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DARK_GUARD);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 1;
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                newGroup.AddMonsterToParty(MonsterType.DEEP_GOBLIN);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.GELATINOUS_CUBE);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 2;
                                newGroup.AddMonsterToParty(MonsterType.RED_DRAGON);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.JARETH);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 3;
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                newGroup.AddMonsterToParty(MonsterType.DARK_DIVINER);
                                monsterGroup.Add(newGroup);

                                newGroup = new MonsterParty(depth);
                                newGroup.Saturation_Level = 4;
                                newGroup.AddMonsterToParty(MonsterType.BLACK_DRAGON);
                                monsterGroup.Add(newGroup);
                                break;
                        }
                        break;
                }

                // A serializer built for List<MonsterParty> names the XML root after that type,
                // with one child element per party. XmlSerializer can only be built for a public
                // MonsterParty that has a parameterless constructor, and it writes only public
                // fields and read/write properties. Reading the file back needs a serializer for
                // the same list type.
                XmlSerializer ser = new XmlSerializer(typeof(List<MonsterParty>));
                // Writes the whole list in a single call, in list order, starting at the beginning
                // of the stream just created. An empty list still produces a root element with no
                // children.
                ser.Serialize(f, monsterGroup);
                // Closing flushes the buffered XML to disk and releases the handle. Because the
                // stream was opened with FileShare.None, no other open of this path succeeds until
                // this call runs.
                f.Close();

                // True here means the file was newly written. Callers receive the same value when
                // the file already existed, so the result does not tell the two cases apart.
                return true;
            }
        }
    }
}
