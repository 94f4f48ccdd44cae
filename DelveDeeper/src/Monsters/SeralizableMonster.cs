/*
 * Holds a map index and monster type as plain public fields.
 */
namespace DelveDeeper.Monsters {
    public class SeralizableMonster {
        public int MapIndex;
        public MonsterType monsterType;

        public SeralizableMonster() {}
    }
}
