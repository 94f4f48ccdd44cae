namespace DelveDeeper.Monsters
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// We divide monsters into 2 distinct classifications.  There are ones that are PreMonsters which are the
    /// attacking monsters in a monsterdepthdistribution.cs table and there are fighting monsters which are actual
    /// monsters that can be fought.
    ///
    /// A mosterparty is created from the premonsters in the monster table geometric distribution as we know what depth
    /// the monsters are on as well as how many there are.
    /// </summary>
    public class MonsterParty
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private Depth depth;                                // What depth the monster party exists on
        private List<MonsterType> monsterTypes;             // The types of monsters roaming through the monster party
        private int count;                                  // The number of monsters in the party
        /// <summary>
        /// Never read or written inside this class; only the property touches it.
        /// </summary>
        private int saturation_level;                       // The distribution char that determines what depth we are at

        /// <summary>
        /// Leaves monsterTypes null, so AddMonsterToParty and GetMonsterByIndex throw until
        /// MonsterTypes is set.
        /// </summary>
        public MonsterParty()
        {

        }

        public MonsterParty(Depth depth)
        {
            this.depth = depth;
            monsterTypes = new List<MonsterType>();
        }

        public void AddMonsterToParty(MonsterType monsterType)
        {
            monsterTypes.Add(monsterType);
            // count is tracked apart from the list and stays equal only while all adds go through
            // this method.
            count++;
        }

        public MonsterType GetMonsterByIndex(int index)
        {
            // Throws ArgumentOutOfRangeException when index is below 0 or at or above the list
            // size.
            return monsterTypes[index];
        }

        #region Properties****************************************************************************

        public Depth Depth//*******************************************************************************
        {
            get { return depth; }
        }

        public int Count//********************************************************************************
        {
            get { return count; }
            // Setting Count does not change the list, so the two can drift apart.
            set { count = value; }
        }

        public List<MonsterType> MonsterTypes//***********************************************************
        {
            get { return monsterTypes; }
            // Replacing the list re-syncs count to the new list's size. A null value throws here.
            set { monsterTypes = value; count = monsterTypes.Count; }
        }

        public int Saturation_Level//*********************************************************************
        {
            get { return saturation_level; }
            set { saturation_level = value; }
        }

        #endregion
    }
}
