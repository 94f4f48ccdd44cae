using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using DelveDeeper.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Utilities
{
    /// <summary>
    /// Used to load map's treasures xml file into mainprogram
    /// </summary>
    public partial class MapLoader
    {
        String mapName;

        /// <summary>
        /// The dd argument is not stored; only the map name is kept for building the file path.
        /// </summary>
        public MapLoader(String mapName, DelveDeeper dd)
        {
            this.mapName = mapName;
        }

        /// <summary>
        /// Loads an list of treasures from a xml file
        /// </summary>
        /// <returns>returns a list of treasures that is then entered in to the map treasure manager(at the start of every new game)</returns>
        public List<Treasure> GetTreasures(DelveDeeper dd)
        {
            // Starts empty so a file that cannot be deserialized still returns a usable, empty
            // list rather than null.
            List<Treasure> treasure = new List<Treasure>();
            try
            {
                //Get the path of our treasure file in the application data folder
                String filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "mapdata\\" + mapName + ".t");
                

                //Open our level file
                FileStream fileStream = File.Open(filePath, FileMode.Open);

                //Create our serializer
                XmlSerializer serializer = new XmlSerializer(typeof(List<Treasure>));

                //Deserialize our file
                try
                {
                   // Any failure while deserializing, such as malformed XML, is swallowed here, so
                   // the caller gets the empty list created above instead of an error.
                   treasure = (List<Treasure>)serializer.Deserialize(fileStream);
                }
                catch (Exception)
                {
                    //Could not serialize level file
                }
                finally
                {
                    //Close our file
                    fileStream.Close();
                }
            }
            catch (FileNotFoundException)
            {
                // A missing map file is rethrown as a new FileNotFoundException without the
                // original message or file path, so callers cannot tell which map was missing.
                throw new FileNotFoundException();
            }

            return treasure;
        }
    }
}
