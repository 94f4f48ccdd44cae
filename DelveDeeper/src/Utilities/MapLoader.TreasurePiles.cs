/*
 * Stores and loads per-map treasure layouts and relics as XML files in a mapdata subfolder of the
 * user's local application data folder. Each file is named after the class's mapName, with a .tp
 * or .rel extension. SeralizeTreasurePiles picks a fixed table of hex indices and contents by map
 * name, takes each pile's position from the matching entry in playableHexes, and writes the file
 * once; if the file already exists it leaves it alone. GetTreasurePiles and GetRelics read those
 * files back with XmlSerializer. For treasure, the write has to come before the read, because a
 * missing file makes the read throw FileNotFoundException.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DelveDeeper.Utilities;
using DelveDeeper.Graphics;


namespace DelveDeeper.Utilities
{
    public partial class MapLoader
    {
        /// <summary>
        /// Reads the treasure file for the current mapName and returns its piles. A missing file
        /// surfaces as FileNotFoundException. A file that exists but cannot be deserialized gives
        /// an empty list, because that error is caught and treasureList keeps its initial value.
        /// Other I/O errors, such as a missing mapdata folder (DirectoryNotFoundException), are not
        /// caught here and reach the caller unchanged.
        /// </summary>
        public List<TreasurePile> GetTreasurePiles(DelveDeeper dd)
        {
            
            // This empty list is what the caller gets back when deserialization below fails.
            List<TreasurePile> treasureList = new List<TreasurePile>();
            //first, try to read in the file that holds the treasure piles
            //look in this computers local application data/mapdata
            try
            {
               
                // SeralizeTreasurePiles builds the path the same way, so both methods must agree
                // on folder, name and the .tp extension; for a mapName of "Crater" the path ends
                // in mapdata\Crater.tp. The backslash in the relative part is the Windows
                // separator.
                string filePath =
                    Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), @"mapdata\" + mapName + ".tp");


                
                // FileMode.Open requires the file to exist and throws FileNotFoundException
                // otherwise; the outer catch turns that into the exception the caller sees.
                FileStream fileStreamFile = File.Open(filePath, FileMode.Open);
				// This type must match the one SeralizeTreasurePiles writes with,
				// List<TreasurePile>; otherwise the XML root does not match and Deserialize fails.
				XmlSerializer serializer = new XmlSerializer(
                    typeof(List<TreasurePile>));
				try
				{
					// Any deserialization error, including malformed XML or a root element for a
					// different type, is swallowed by the catch below, so the method still returns
					// normally with the empty list.
					treasureList =
					  (List<TreasurePile>)serializer.Deserialize(fileStreamFile);
				}
				catch (Exception e)
				{
                    //ignored.
				};


				// Close releases the file handle and runs whether or not Deserialize succeeded,
				// since that failure is caught inside.
				fileStreamFile.Close();
            }
            catch (FileNotFoundException e)
            {
                // A new FileNotFoundException is thrown without the original message or file name,
                // so callers can rely on the exception type but not on its details.
                throw new FileNotFoundException();
                
            }
            // Holds either the deserialized piles or the empty list created at the start of the
            // method.
            return treasureList;
        }

        /// <summary>
        /// Writes the treasure layout for the current mapName, but only if the .tp file does not
        /// exist yet. Returns true when the file already exists or was written, and false when the
        /// folder or file cannot be created. The switch picks a hard-coded layout by map name, and
        /// an unknown name writes an empty list. Errors from indexing playableHexes or from
        /// serializing are not caught and propagate to the caller.
        /// </summary>
        public bool SeralizeTreasurePiles(DelveDeeper dd,List<PlayHex>playableHexes)
        {
            
             // Same path as GetTreasurePiles builds, so a file written here is exactly the one
             // that method reads.
             string filePath =
             Path.Combine(
             Environment.GetFolderPath(
             Environment.SpecialFolder.LocalApplicationData), @"mapdata\" + mapName + ".tp");
            
            // An existing file is never overwritten. Editing a layout in the switch below
            // therefore has no effect for a map whose .tp file is already on disk until that file
            // is removed.
            if (File.Exists(filePath))
            {
                return true;
            }
            
            FileStream fileStreamFile;
            try
            {
                // The mapdata folder is created first because File.Open with FileMode.Create
                // creates the file but not missing folders.
                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }
                
                // FileMode.Create truncates an existing file or makes a new one; here the check
                // above has just found that the file does not exist.
                fileStreamFile = File.Open(filePath,FileMode.Create);
                
            }catch(Exception e)
            {
                // Any failure to create the folder or open the file, such as missing permissions,
                // is reported as false rather than thrown.
                return false;
            }
            
            // Collects one TreasurePile per treasure location; this whole list is what gets
            // serialized.
            List<TreasurePile> treasurePiles = new List<TreasurePile>();
            // Holds the contents of the pile being built. It is replaced by a new list before each
            // following pile, so every pile gets its own list.
            List<TreasureType>tempList = new List<TreasureType>();
            // tp gets an initial value only so it is definitely assigned. Each case overwrites it
            // before adding it, and if no case matches it is never added and an empty list is
            // written.
            TreasurePile tp = new TreasurePile(TreasureType.GOLD, Vector3.Zero,0);
            // A switch on a string compares names exactly and case-sensitively, so mapName must
            // match one of these labels character for character to get any treasure.
            switch (mapName)
            {
                // Each case follows the same pattern: create a pile at the Center of playableHexes
                // at a fixed index, fill tempList with its contents, attach it through Treasures,
                // set MapIndex and add the pile. For example, the first pile here sits on hex 82
                // and holds four GOLD entries.
                case "Faceoff":
                    {
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[82].Center,82);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        // Treasures receives the list built just above. tempList is then replaced
                        // with a new list rather than cleared, which keeps the piles independent
                        // whether or not Treasures copies the list.
                        tp.Treasures = tempList;
                        // MapIndex is set explicitly to the same hex index used for the position,
                        // so the stored index and the pile's location refer to one hex.
                        tp.MapIndex = 82;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        // Hex 46 gets three MITHRIL. Every index used must be within
                        // playableHexes, or the indexer throws ArgumentOutOfRangeException, which
                        // is not caught.
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[46].Center,46);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 46;
                        treasurePiles.Add(tp);

                        tempList = new List<TreasureType>();
                        // Hex 9's contents mix three MITHRIL and three GEM, while the first
                        // constructor argument names only MITHRIL.
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[9].Center,9);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 9;
                        treasurePiles.Add(tp);

                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[8].Center,8);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 8;
                        treasurePiles.Add(tp);

                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[10].Center,10);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 10;
                        treasurePiles.Add(tp);
                        // Faceoff writes five piles holding 4 + 3 + 6 + 3 + 3 = 19 treasure
                        // entries.
                        break;
                    }
                // Escape From Slime Mountain writes six piles: two of four GEM, two of two MITHRIL
                // and two mixed GOLD and GEM. Its highest index, 137, means playableHexes needs at
                // least 138 entries.
                case "Escape From Slime Mountain":
                    {
                        // tempList is still the empty list created above the switch, so Clear
                        // leaves it unchanged.
                        tempList.Clear();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[2].Center,2);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 2;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[14].Center,14);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 14;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[15].Center,15);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 15;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[27].Center,27);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 27;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        // Hexes 126 and 137 each hold GOLD, GEM, GOLD in that order. The XML keeps
                        // list order, so the order written here is the order read back.
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[126].Center,126);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 126;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[137].Center,137);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 137;
                        treasurePiles.Add(tp);

                        break;
                    }
                // Hilltop places eight two-item piles. Its highest index, 198, means playableHexes
                // needs at least 199 entries for this case.
                case "Hilltop":
                    {
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[11].Center, 11);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 11;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[12].Center, 12);
                        tempList.Add(TreasureType.MITHRIL);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 12;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[82].Center, 82);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 82;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[179].Center, 179);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 179;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[182].Center, 182);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 182;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[183].Center, 183);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 183;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[186].Center, 186);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 186;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[196].Center, 196);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 196;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[198].Center, 198);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 198;
                        treasurePiles.Add(tp);
                        break;
                    }
                // Crater's four MITHRIL piles hold a single item each, while the two GEM piles at
                // hexes 54 and 40 hold two each.
                case "Crater":
                    {
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[75].Center, 75);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 75;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[82].Center, 82);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 82;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[78].Center, 78);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 78;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.MITHRIL, playableHexes[79].Center, 79);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 79;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[54].Center, 54);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 54;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[40].Center, 40);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 40;
                        treasurePiles.Add(tp);
                        break;
                    }
                // Dragon's Gate puts 6 + 4 + 4 + 3 + 3 = 20 entries into five piles.
                case "Dragon's Gate":
                    {
                        // Hex 112 holds six entries (three GOLD, two GEM and one MITHRIL), while
                        // the first constructor argument names only GOLD.
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[112].Center, 112);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.MITHRIL);
                        tp.Treasures = tempList;
                        tp.MapIndex = 112;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[3].Center, 3);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 3;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[12].Center, 12);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 12;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[85].Center, 85);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 85;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[83].Center, 83);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 83;
                        treasurePiles.Add(tp);
                        break;
                    }
                // The Desert Divide places five single-GEM piles on hexes 27, 28, 9, 65 and 58.
                // The order of piles within a case only affects the order of the serialized list,
                // not which map matches.
                case "The Desert Divide":
                    {
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[27].Center, 27);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 27;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[28].Center, 28);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 28;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[9].Center, 9);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 9;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[65].Center, 65);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 65;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[58].Center, 58);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 58;
                        treasurePiles.Add(tp);
                        break;
                    }
                // Oldcastle Mountain has two three-GOLD piles on indices 7 and 8 and a two-GEM
                // pile on 54.
                case "Oldcastle Mountain":
                    {
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[7].Center, 7);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 7;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[8].Center, 8);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 8;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GEM, playableHexes[54].Center, 54);
                        tempList.Add(TreasureType.GEM);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 54;
                        treasurePiles.Add(tp);

                        break;
                    }
                // Halls of Ratmancy has two three-GOLD piles on hexes 8 and 15.
                case "Halls of Ratmancy":
                    {
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[8].Center, 8);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 8;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[15].Center, 15);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 15;
                        treasurePiles.Add(tp);

                        break;
                    }
                // Cave of Crittery has two three-GOLD piles on hexes 62 and 65.
                case "Cave of Crittery":
                    {
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[62].Center, 62);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 62;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[65].Center, 65);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 65;
                        treasurePiles.Add(tp);
                        break;
                    }
                // Mines of Mordia uses the highest indices in the table. Hex 329 means
                // playableHexes must hold at least 330 entries when this map is written.
                case "Mines of Mordia":
                    {
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[30].Center, 3);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GEM);
                        tp.Treasures = tempList;
                        tp.MapIndex = 30;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[92].Center, 92);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 92;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[133].Center, 133);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 133;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[303].Center, 303);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 303;
                        treasurePiles.Add(tp);
                        tempList = new List<TreasureType>();
                        tp = new TreasurePile(TreasureType.GOLD, playableHexes[329].Center, 329);
                        tempList.Add(TreasureType.GOLD);
                        tempList.Add(TreasureType.GOLD);
                        tp.Treasures = tempList;
                        tp.MapIndex = 329;
                        treasurePiles.Add(tp);
                        break;
                    }
            }

            
		    // XmlSerializer can only be built for TreasurePile if that type has a parameterless
		    // constructor, and only its public read/write fields and properties end up in the XML.
		    XmlSerializer serializer = new XmlSerializer(
			    typeof(List<TreasurePile>));

            // Writes the entire list as one XML document whose root is the list type, which is the
            // shape GetTreasurePiles expects.
            serializer.Serialize(fileStreamFile, treasurePiles);
			// Close flushes any buffered XML and releases the handle. File.Open without a share
			// mode opens the file without sharing, so GetTreasurePiles could not open it while
			// this handle is held.
			fileStreamFile.Close();


            // true here means a layout was written; for an unmatched mapName that layout is an
            // empty list.
            return true;

            
        }

        /// <summary>
        /// Reads the relic file for the current mapName in the same way GetTreasurePiles reads
        /// treasure. A missing file becomes FileNotFoundException, a file that fails to deserialize
        /// yields an empty list, and other I/O errors pass through unchanged.
        /// </summary>
        public List<Relic> GetRelics(DelveDeeper dd)
        {

            // Returned as is if deserialization fails.
            List<Relic> relicList = new List<Relic>();
            //first, try to read in the file that holds the relics
            //look in this computers local application data/mapdata
            try
            {

                // Differs from the treasure path only in the .rel extension, so the two files for
                // one map sit side by side in mapdata.
                string filePath =
                    Path.Combine(
                    Environment.GetFolderPath(
                    Environment.SpecialFolder.LocalApplicationData), @"mapdata\" + mapName + ".rel");



                // FileMode.Open never creates the file: SeralizeRelics writes it first.
                FileStream fileStreamFile = File.Open(filePath, FileMode.Open);
                // Must match the List<Relic> type the file was written with; otherwise Deserialize
                // fails and the error is swallowed below.
                XmlSerializer serializer = new XmlSerializer(
                    typeof(List<Relic>));
                // The inner try stops a bad file from escaping as an exception, leaving the outer
                // catch to handle only the missing-file case.
                try
                {
                    relicList =
                      (List<Relic>)serializer.Deserialize(fileStreamFile);
                }
                catch (Exception e)
                {
                    //ignored.
                };


                // Reached whether or not Deserialize succeeded, since its failure is caught
                // inside.
                fileStreamFile.Close();
            }
            catch (FileNotFoundException e)
            {
                // As in GetTreasurePiles, the new exception carries neither the path nor the
                // original message.
                throw new FileNotFoundException();

            }



            // Either the relics read from the file or the empty list created at the start.
            return relicList;

        }
    }
}
