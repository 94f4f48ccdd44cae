/*
 * Loads the monster parties for one depth of the current map from an XML file in the mapdata
 * folder under local application data. The depth picks the file extension, the name comes from the
 * shared mapName field, and XmlSerializer reads the list. A failed deserialization yields an empty
 * list, while a missing file is rethrown.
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
        public List<MonsterParty> GetMonsterParties(DelveDeeper dd, Depth depth)
        {
            // Starts empty so that contents which fail to deserialize still return an empty list
            // rather than null.
            List<MonsterParty> retList = new List<MonsterParty>();
            try
            {
                //Get the path
                string fileLoc = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mapdata");
                string fileToOpen = "";
                // For example, depth STONE with mapName "cave" opens mapdata/cave.mst.
                switch (depth)
                {
                    case Depth.DIRT:
                        fileToOpen = Path.Combine(fileLoc, mapName + ".mdi");
                        break;
                    case Depth.STONE:
                        fileToOpen = Path.Combine(fileLoc, mapName + ".mst");
                        break;
                    case Depth.DEEP:
                        fileToOpen = Path.Combine(fileLoc, mapName + ".mde");
                        break;
                    case Depth.SPECIAL:
                        fileToOpen = Path.Combine(fileLoc, mapName + ".mbo");
                        break;
                }

                //Get the file
                FileStream fs = File.Open(fileToOpen, FileMode.Open);
                XmlSerializer xs = new XmlSerializer(typeof(List<MonsterParty>));

                //Get the List from the file and return it
                //try statement to fix a crash when trying to deserialize an empty list
                try
                {
                    retList = (List<MonsterParty>)xs.Deserialize(fs);
                }
                catch (Exception)
                {
                }
                fs.Close();
            }
            catch (FileNotFoundException)
            {
                // Other exceptions from File.Open are not caught here and reach the caller
                // unchanged.
                throw new FileNotFoundException();
            }
            return retList;
        }
    }
}
