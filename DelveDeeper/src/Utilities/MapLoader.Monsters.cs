 /*
  * Writes the monster placements for the current map to an XML file, once per map. It joins the
  * local application data folder, a mapdata subfolder and mapName with a .mob extension, and
  * returns at once if that file is already there. Otherwise it creates the folder and opens the
  * file before building any list. A switch on mapName then fills a list of SeralizableMonster
  * entries from a fixed table for that map, each pairing a MapIndex value with a MonsterType, and
  * XmlSerializer writes the whole list to the open stream. Only the first successful call for a
  * map writes anything; later calls find the file and stop.
  */
 using System;
using System.Collections.Generic;
using DelveDeeper.Monsters;
using System.Xml.Serialization;
using System.IO;
using Path = System.IO.Path;

namespace DelveDeeper.Utilities
{
    public partial class MapLoader
    {
        /// <summary>
        /// Returns true both when the file already existed and when it was just written, so a
        /// caller cannot tell the two apart from the result. False comes back only when checking or
        /// creating the folder or opening the file throws. An exception raised later, while
        /// serializing, is not caught here and reaches the caller.
        /// </summary>
        public bool SeralizeMonsters(DelveDeeper dd)
        {
            // The folder name carries a backslash, so the file sits one level below the local
            // application data folder; for mapName "Hilltop" the path ends in mapdata\Hilltop.mob.
            // A null mapName concatenates as an empty string, which gives a file named just .mob.
            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"mapdata\" + mapName + ".mob");

            // An existing file is never rewritten, so editing an entry in the switch below has no
            // effect on a map whose .mob file is already on disk; deleting that file makes the
            // next call build and write it again.
            if (File.Exists(filename)) return true;

            // Declared outside the try so the stream stays in scope after it; because the catch
            // returns, the compiler treats stream as definitely assigned when it is used further
            // down.
            FileStream stream;

            // Only the folder and file setup sit inside the try; list building and serialization
            // come after it and are not guarded.
            try
            {
                // GetDirectoryName strips the file name, leaving the mapdata folder path.
                if (!Directory.Exists(Path.GetDirectoryName(filename)))
                {
                    // CreateDirectory also creates any missing parent folders, so a first run with
                    // no mapdata folder still gets a place to write.
                    Directory.CreateDirectory(Path.GetDirectoryName(filename));
                }

                // FileMode.Create makes a new file, or empties one that exists; because of the
                // early return above, in the normal flow this creates the file. Opening happens
                // before the switch, so a map whose file cannot be opened returns false without
                // building its list.
                stream = File.Open(filename, FileMode.Create);
            }
            catch (Exception e)
            {
                // The exception detail is dropped; the false result is the only signal of a setup
                // failure.
                return false;
            }

            // Entries are serialized in the order they are added, so the order written in each
            // case below is the order in the file. When mapName matches none of the cases, the
            // list stays empty and an empty list is still written; that file then exists and stops
            // any later call for the same name from writing.
            List<SeralizableMonster> monsterInfo = new List<SeralizableMonster>();
            SeralizableMonster sm = new SeralizableMonster();

            // String cases compare with exact, case-sensitive equality, so "hilltop" or a name
            // with an extra space matches nothing; a null mapName also matches nothing without
            // throwing. Exactly one case runs per call, and each ends in break, so no table spills
            // into the next.
            switch (mapName)
            {
                // Faceoff adds 25 entries. The first two are ROYAL_JELLY at 101 and GREEN_DRAGON
                // at 9; the list keeps this Add order rather than sorting by MapIndex, so 9 is
                // written after 101.
                case("Faceoff"):

                    // Each entry gets its own new SeralizableMonster before its two fields are set
                    // and it is added.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 101;
                    sm.monsterType = MonsterType.ROYAL_JELLY;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 9;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 46;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    // MapIndex values may repeat: 46 receives three entries in a row, RED_SLIME
                    // from above and then two DARK_GUARD, and each becomes a separate item in the
                    // written list.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 46;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 46;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 75;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 75;
                    sm.monsterType = MonsterType.GREEN_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 75;
                    sm.monsterType = MonsterType.GREEN_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 91;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 91;
                    sm.monsterType = MonsterType.GREEN_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 91;
                    sm.monsterType = MonsterType.GREEN_GOBLIN;
                    monsterInfo.Add(sm);

                    // 138 and 139 each get a trio of GREEN_SLIME, BLUE_SLIME, GREEN_SLIME, giving
                    // six slime entries across two adjacent index values.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 138;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 138;
                    sm.monsterType = MonsterType.BLUE_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 138;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 139;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 139;
                    sm.monsterType = MonsterType.BLUE_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 139;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 21;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 21;
                    sm.monsterType = MonsterType.DARK_DIVINER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 21;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);


                    sm = new SeralizableMonster();
                    sm.MapIndex = 34;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 34;
                    sm.monsterType = MonsterType.DARK_DIVINER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 34;
                    sm.monsterType = MonsterType.GREEN_RATMANCER;
                    monsterInfo.Add(sm);

                    // The map ends with single GELATINOUS_CUBE entries at 61 and 68; apart from
                    // 101 and 9, these are the only indices in this case with exactly one entry.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 61;
                    sm.monsterType = MonsterType.GELATINOUS_CUBE;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 68;
                    sm.monsterType = MonsterType.GELATINOUS_CUBE;
                    monsterInfo.Add(sm);
                    // Break sends control past the remaining cases straight to serialization.
                    break;
                // Escape From Slime Mountain adds 11 entries: RED, GREEN, RED slime trios at 2 and
                // 27, a single ROYAL_JELLY at 14, and BLUE_SLIME then RED_SLIME pairs at 38 and
                // 50.
                case("Escape From Slime Mountain"):
                    sm = new SeralizableMonster();
                    sm.MapIndex = 2;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 2;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 2;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    // The ROYAL_JELLY at 14 sits between the two trios in list order, following
                    // the order of the code rather than any grouping by type.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 14;
                    sm.monsterType = MonsterType.ROYAL_JELLY;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 27;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 27;
                    sm.monsterType = MonsterType.GREEN_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 27;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 38;
                    sm.monsterType = MonsterType.BLUE_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 38;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 50;
                    sm.monsterType = MonsterType.BLUE_SLIME;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 50;
                    sm.monsterType = MonsterType.RED_SLIME;
                    monsterInfo.Add(sm);

                    break;
                // Hilltop adds 12 entries. GREEN_DRAGON appears alone at 10, 13, 129 and 223; 195
                // and 199 each get GRAY_GOBLIN, GRAY_RATMANCER, GRAY_GOBLIN; JARETH appears alone
                // at 180 and 185.
                case ("Hilltop"):

                    sm = new SeralizableMonster();
                    sm.MapIndex = 10;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 13;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 129;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 195;
                    sm.monsterType = MonsterType.GRAY_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 195;
                    sm.monsterType = MonsterType.GRAY_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 195;
                    sm.monsterType = MonsterType.GRAY_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 199;
                    sm.monsterType = MonsterType.GRAY_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 199;
                    sm.monsterType = MonsterType.GRAY_RATMANCER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 199;
                    sm.monsterType = MonsterType.GRAY_GOBLIN;
                    monsterInfo.Add(sm);

                    // 223 is added after the 199 trio and before 180, so the written list is not
                    // in ascending MapIndex order here either.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 223;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 180;
                    sm.monsterType = MonsterType.JARETH;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 185;
                    sm.monsterType = MonsterType.JARETH;
                    monsterInfo.Add(sm);

                    break;
                // Crater adds 19 entries, mostly DARK_GUARD and DEEP_GOBLIN. There are single
                // guards at 141 and 142, a guard, DARK_DIVINER, guard trio at 110, and guard pairs
                // at 46 and 48. DEEP_GOBLIN pairs fill 39, 41, 53 and 55, and BLACK_DRAGON stands
                // alone at 135 and 148.
                case("Crater"):
                    sm = new SeralizableMonster();
                    sm.MapIndex = 141;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 142;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 110;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 110;
                    sm.monsterType = MonsterType.DARK_DIVINER;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 110;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    // 46 also appears in Faceoff; each case fills the list for its own file, so
                    // equal MapIndex values in different maps never share a list.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 46;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 46;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 48;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 48;
                    sm.monsterType = MonsterType.DARK_GUARD;
                    monsterInfo.Add(sm);

                    // From here eight DEEP_GOBLIN entries follow, two for each of 39, 41, 53 and
                    // 55, with no other type mixed in.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 39;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 39;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 41;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 41;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 53;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 53;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 55;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 55;
                    sm.monsterType = MonsterType.DEEP_GOBLIN;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 135;
                    sm.monsterType = MonsterType.BLACK_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 148;
                    sm.monsterType = MonsterType.BLACK_DRAGON;
                    monsterInfo.Add(sm);

                    break;

                // Dragon's Gate adds 15 entries, all dragons. 83 and 85 get GREEN, RED, GREEN; 112
                // gets RED, BLACK, RED; BLACK_DRAGON stands alone at 7 and 8; RED_DRAGON pairs
                // fill 3 and 12. The apostrophe in the name is carried into the file name, giving
                // Dragon's Gate.mob.
                case ("Dragon's Gate"):

                    sm = new SeralizableMonster();
                    sm.MapIndex = 83;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 83;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 83;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 85;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 85;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 85;
                    sm.monsterType = MonsterType.GREEN_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 112;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 112;
                    sm.monsterType = MonsterType.BLACK_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 112;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 7;
                    sm.monsterType = MonsterType.BLACK_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 8;
                    sm.monsterType = MonsterType.BLACK_DRAGON;
                    monsterInfo.Add(sm);

                    // 3 and 12 each receive two RED_DRAGON entries, the four final items of this
                    // map.
                    sm = new SeralizableMonster();
                    sm.MapIndex = 3;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 3;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 12;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    sm = new SeralizableMonster();
                    sm.MapIndex = 12;
                    sm.monsterType = MonsterType.RED_DRAGON;
                    monsterInfo.Add(sm);

                    break;
                // The Desert Divide adds 18 entries: MIMIC pairs at 1 and 17, and ROYAL_JELLY
                // alone at 8 and 10. 59 and 64 each get GREEN_GOBLIN, GRAY_RATMANCER,
                // GREEN_GOBLIN, and 20 and 35 each get DEEP_GOBLIN, GREEN_RATMANCER, DEEP_GOBLIN.
                case ("The Desert Divide"):

                        sm = new SeralizableMonster();
                        sm.MapIndex = 1;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 1;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 8;
                        sm.monsterType = MonsterType.ROYAL_JELLY;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 10;
                        sm.monsterType = MonsterType.ROYAL_JELLY;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 59;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 59;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 59;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 64;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 64;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 64;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        // The trios here keep one goblin type on the outside and a ratmancer in
                        // the middle; 20 follows 64 in list order even though it is smaller.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 20;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 20;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 20;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 35;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 35;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 35;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);


                        break;
                // Oldcastle Mountain adds 12 entries: GREEN_DRAGON alone at 36 and 41,
                // DARK_DIVINER, DARK_GUARD, DARK_DIVINER at 54 and again at 23, and DARK_GUARD
                // pairs at 7 and 8.
                case("Oldcastle Mountain"):
                        sm = new SeralizableMonster();
                        sm.MapIndex = 36;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 41;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 54;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 54;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 54;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 23;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 23;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 23;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        // The four DARK_GUARD entries at 7 and 8 end the map.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 7;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 7;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 8;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 8;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        break;
                // Halls of Ratmancy adds 24 entries. GREEN_RATMANCER trios sit at 6 and 17,
                // GRAY_RATMANCER, DEEP_GOBLIN, GRAY_RATMANCER at 33 and 37, and GRAY, GREEN, GRAY
                // ratmancer trios at 101 and 108. GREEN_RATMANCER pairs fill 52 and 65, and
                // BLACK_DRAGON stands alone at 8 and 15.
                case ("Halls of Ratmancy"):

                        // 6 gets three entries of the same type; identical entries are all kept,
                        // since a List allows duplicates and nothing here merges them.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 6;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 6;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 6;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 33;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 33;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 33;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 37;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 37;
                        sm.monsterType = MonsterType.DEEP_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 37;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        // 101 is also used in Faceoff; the two never meet because only one case
                        // runs per call and each map writes its own file.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 101;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 101;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 101;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 108;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 108;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 108;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 52;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 52;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 65;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 65;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        // The two BLACK_DRAGON entries are the only ones in this map whose type is
                        // neither a ratmancer nor DEEP_GOBLIN.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 8;
                        sm.monsterType = MonsterType.BLACK_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 15;
                        sm.monsterType = MonsterType.BLACK_DRAGON;
                        monsterInfo.Add(sm);

                        break;
                // Cave of Crittery is the largest table, with 30 entries spread over twelve
                // monster types. GREEN_DRAGON stands alone at 133 and 143, GELATINOUS_CUBE at 105
                // and 122, RED_DRAGON at 8 and 17, and ROYAL_JELLY at 10 and 15.
                case ("Cave of Crittery"):

                        sm = new SeralizableMonster();
                        sm.MapIndex = 133;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 143;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        // 138 gets MIMIC, JARETH, MIMIC; 138 is also in Faceoff, which again does
                        // not matter because the switch keeps the tables apart.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 138;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 138;
                        sm.monsterType = MonsterType.JARETH;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 138;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 105;
                        sm.monsterType = MonsterType.GELATINOUS_CUBE;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 122;
                        sm.monsterType = MonsterType.GELATINOUS_CUBE;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 8;
                        sm.monsterType = MonsterType.RED_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 17;
                        sm.monsterType = MonsterType.RED_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 10;
                        sm.monsterType = MonsterType.ROYAL_JELLY;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 15;
                        sm.monsterType = MonsterType.ROYAL_JELLY;
                        monsterInfo.Add(sm);

                        // 74 and 53 each receive a GRAY_RATMANCER followed by a JARETH, as pairs
                        // rather than trios.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 74;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 74;
                        sm.monsterType = MonsterType.JARETH;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 53;
                        sm.monsterType = MonsterType.GRAY_RATMANCER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 53;
                        sm.monsterType = MonsterType.JARETH;
                        monsterInfo.Add(sm);

                        // 186 gets GREEN_SLIME, GELATINOUS_CUBE, GREEN_SLIME; then 152 and 173
                        // each get GREEN_GOBLIN, DARK_DIVINER, GREEN_GOBLIN.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 186;
                        sm.monsterType = MonsterType.GREEN_SLIME;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 186;
                        sm.monsterType = MonsterType.GELATINOUS_CUBE;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 186;
                        sm.monsterType = MonsterType.GREEN_SLIME;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 152;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 152;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 152;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 173;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 173;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 173;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        // The last six entries are singles: BLACK_DRAGON at 38, MIMIC at 64,
                        // DARK_DIVINER at 62, DARK_GUARD at 65, and MIMIC at 194 and then 178.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 38;
                        sm.monsterType = MonsterType.BLACK_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 64;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 62;
                        sm.monsterType = MonsterType.DARK_DIVINER;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 65;
                        sm.monsterType = MonsterType.DARK_GUARD;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 194;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 178;
                        sm.monsterType = MonsterType.MIMIC;
                        monsterInfo.Add(sm);

                        break;
                // Mines of Mordia adds 10 entries and holds the largest MapIndex values in the
                // table. GREEN_DRAGON pairs sit at 312 and 336 and RED_DRAGON stands alone at 132.
                // 92 gets GREEN_GOBLIN, JARETH, GREEN_GOBLIN, and 66 gets GREEN_GOBLIN then
                // GREEN_RATMANCER.
                case ("Mines of Mordia"):

                        // Values are written exactly as given; the switch applies no range to
                        // MapIndex, so 312 and 336 go into the file unchanged.
                        sm = new SeralizableMonster();
                        sm.MapIndex = 312;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 312;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 336;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 336;
                        sm.monsterType = MonsterType.GREEN_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 132;
                        sm.monsterType = MonsterType.RED_DRAGON;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 92;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 92;
                        sm.monsterType = MonsterType.JARETH;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 92;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 66;
                        sm.monsterType = MonsterType.GREEN_GOBLIN;
                        monsterInfo.Add(sm);

                        sm = new SeralizableMonster();
                        sm.MapIndex = 66;
                        sm.monsterType = MonsterType.GREEN_RATMANCER;
                        monsterInfo.Add(sm);

                        // With no default case, a name that matches no case goes straight from the
                        // switch to serialization with the empty list.
                        break;
            }

            // The serializer is built for the list type, so the file holds one XML document whose
            // root element wraps every entry; reading it back needs an XmlSerializer for the same
            // List<SeralizableMonster> type.
            XmlSerializer xs = new XmlSerializer(typeof(List<SeralizableMonster>));
            // Items are written in list order, which is the Add order of the chosen case.
            xs.Serialize(stream, monsterInfo);

            // Closing flushes buffered output to the file and releases the handle, so a later open
            // of the same .mob file sees the complete document.
            stream.Close();

            // Reached only after a successful write; it is the same true that the early return
            // gives for an existing file.
            return true;
        }
    }
}
