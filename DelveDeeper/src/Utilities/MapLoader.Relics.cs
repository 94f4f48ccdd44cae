/*
 * Writes a per-map list of relics to an XML file under the user's local application data folder,
 * and reads a per-map list of serializable monsters back from a sibling file. Both methods build
 * their path from the class's mapName field, so mapName must be set before either is called.
 * SeralizeRelics writes at most once per map: if the .rel file already exists it returns true and
 * leaves it alone. Otherwise it creates the folder and file, builds a hard-coded relic list chosen
 * by map name, and serializes it with XmlSerializer. GetMonsters opens the .mob file and
 * deserializes it, giving an empty list when the content cannot be read as monsters.
 */
using System.IO;
using Path = System.IO.Path;
using DelveDeeper.Monsters;
using DelveDeeper.Graphics;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

namespace DelveDeeper.Utilities
{
    public partial class MapLoader
    {
        /// <summary>
        /// Returns true when the relic file already exists or has just been written, and false only
        /// when creating the folder or opening the new file throws. An exception thrown during XML
        /// serialization is not caught here and reaches the caller.
        /// </summary>
        public bool SeralizeRelics(DelveDeeper dd)
        {
            // For mapName "Crater" this gives <LocalApplicationData>\mapdata\Crater.rel. The
            // backslash is part of the literal string, so that separator does not come from
            // Path.Combine.
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mapdata\\" + mapName + ".rel");
            // An existing file ends the method at once, so whatever list the first successful call
            // wrote is kept for that map on later calls.
            if (File.Exists(filepath)) return true;
            // Declared outside the try so the stream can be used after it. The catch always
            // returns, which means fs is assigned on every path that reaches the serializer.
            FileStream fs;
            try
            {
                // The mapdata folder does not exist on a first run; File.Open cannot create
                // missing folders, so it has to be made here before the file is opened.
                if (!Directory.Exists(Path.GetDirectoryName(filepath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(filepath));
                // CreateNew throws if the file appeared after the exists check, and the catch
                // below turns that into false instead of overwriting the file.
                fs = File.Open(filepath, FileMode.CreateNew);
            }
            catch (Exception)
            {
                return false; // the folder or the file could not be created
            }
            // Relics go into the list, and then into the XML, in the order the Add calls run.
            // Equal entries are not merged.
            List<Relic> r = new List<Relic>();
            // Every case below replaces this Relic before adding anything. If mapName matches no
            // case, it is never added, so an empty list is serialized, the file is still created,
            // and the method still returns true.
            Relic relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation);

            // Case labels are matched by exact, case-sensitive string comparison. For example,
            // "crater" in lower case matches no case and yields the empty list.
            switch (mapName)
            {
                // Nine relics. Each line builds a Relic from a depth, the shared random source and
                // the monster saturation option, then sets MapIndex and Depth before adding it.
                case "Faceoff":
                    // Depth is assigned again after construction, so the value written to the file
                    // is the one from this assignment, not the constructor argument.
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 8; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 8; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 10; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 10; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 83; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 83; relic.Depth = Depth.STONE; r.Add(relic);
                    // Repeats the MapIndex 83, DIRT pair from two lines above; both are added, so
                    // the list holds two separate relics for that pair.
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 83; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 101; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 102; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;
                // Fourteen relics, several of which share MapIndex 2, 27, 126 or 137.
                case "Escape From Slime Mountain":
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 2; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 2; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 2; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 14; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 15; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 27; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 27; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 27; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 38; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 50; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 126; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 126; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 137; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 137; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;

                // Ten relics. The last two DIRT entries repeat MapIndex 195 and 199 from the lines
                // just above, giving two relics at each of those indices.
                case "Hilltop":
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 11; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 12; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 128; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 130; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 195; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 199; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 195; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 199; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 271; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 274; relic.Depth = Depth.STONE; r.Add(relic);
                    break;
                // Fifteen relics. MapIndex 110 gets three of them, as STONE, DEEP and STONE again.
                case "Crater":
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 40; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 54; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 148; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 135; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 110; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 110; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 110; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 15; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 16; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 10; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 21; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 99; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 101; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 119; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 121; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;
                // Sixteen relics, the largest of these lists. MapIndex 112 alone gets four
                // entries.
                case "Dragon's Gate":
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 78; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 78; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 90; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 90; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 23; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 23; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 23; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 112; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 112; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 112; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 112; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 1; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 14; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 50; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 57; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 157; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;
                // Twelve relics. MapIndex 1 and 17 each get a STONE, DEEP, STONE triple, and 95
                // and 88 each appear once as STONE and once as DIRT.
                case "The Desert Divide":
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 1; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 1; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 1; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 17; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 17; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 17; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 9; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 9; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 95; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 88; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 95; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 88; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;
                // Eleven relics. MapIndex 21 and 25 each appear once as DIRT and once as STONE.
                case "Oldcastle Mountain":
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 102; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 93; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 21; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 25; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 81; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 85; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 21; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 25; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 108; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 114; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 23; relic.Depth = Depth.DEEP; r.Add(relic);
                    break;
                // Ten relics. MapIndex 101 and 108 each get two DIRT entries.
                case "Halls of Ratmancy":
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 101; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 101; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 108; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 108; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 73; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 91; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 15; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 8; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 7; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 16; relic.Depth = Depth.DEEP; r.Add(relic);
                    break;
                // Thirteen relics. MapIndex 9 and 16 each appear once as STONE and once as DEEP.
                case "Cave of Crittery":
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 222; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 240; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 185; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 187; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 114; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 133; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 143; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 98; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 80; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 9; relic.Depth = Depth.STONE  ; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 16; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 9; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 16; relic.Depth = Depth.DEEP; r.Add(relic);
                    break;
                // Thirteen relics. MapIndex 129 and 135 each get two DIRT entries, and 93 appears
                // once as DIRT and once as STONE.
                case "Mines of Mordia":
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 236; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 229; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 230; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 142; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 93; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 30; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.STONE, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 93; relic.Depth = Depth.STONE; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 133; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DEEP, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 50; relic.Depth = Depth.DEEP; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 129; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 129; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 135; relic.Depth = Depth.DIRT; r.Add(relic);
                    relic = new Relic(Depth.DIRT, dd.randomClass, dd.options.MonsterSaturation); relic.MapIndex = 135; relic.Depth = Depth.DIRT; r.Add(relic);
                    break;
            }
            // XmlSerializer writes the public read/write fields and properties of each Relic, so
            // only those parts of a relic reach the file.
            XmlSerializer xmls = new XmlSerializer(typeof(List<Relic>));
            // Writes the whole list in one call. For an empty list the output is just the root
            // element with no relic children.
            xmls.Serialize(fs, r);

            // The file may be incomplete on disk until the stream is closed. The return below is
            // reached only after a successful serialization.
            fs.Close();
            return true;
        }

        /// <summary>
        /// Reads back a monster list saved as XML for the current mapName. A missing file surfaces
        /// as FileNotFoundException, while unreadable content yields an empty list rather than an
        /// error.
        /// </summary>
        public List<SeralizableMonster> GetMonsters(DelveDeeper dd)
        {
            // Starts empty so the method still has a list to return when deserialization fails
            // below.
            List<SeralizableMonster> mons = new List<SeralizableMonster>();
            try
            {
                // Uses the same mapdata folder and naming as the relic file, but with the .mob
                // extension, for example <LocalApplicationData>\mapdata\Crater.mob.
                string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mapdata\\" + mapName + ".mob");
                // FileMode.Open requires the file to exist. If the mapdata folder itself is
                // missing, File.Open throws DirectoryNotFoundException instead, which the catch
                // below does not handle, so it reaches the caller.
                FileStream fs = File.Open(filepath, FileMode.Open);
                XmlSerializer xmls = new XmlSerializer(typeof(List<SeralizableMonster>));
                // Any exception from Deserialize is swallowed, leaving mons as the empty list.
                // Because of that, the Close call below still runs after bad content.
                try { mons = (List<SeralizableMonster>)xmls.Deserialize(fs); }
                catch (Exception) { }
                fs.Close();
            }
            catch (FileNotFoundException)
            {
                // The caller gets a new FileNotFoundException with the default message rather than
                // the one File.Open raised, so the file path is not carried along.
                throw new FileNotFoundException();
            }
            // Either the deserialized monsters or the empty list created at the start, never null
            // unless the XML itself deserializes to null.
            return mons;
        }

    }
}
