/*
 * Holds, for one AI kind, three fixed 14-slot tables of AIAction values, one each for scouts,
 * miners and fighters, plus a stored dumbness factor. The four-argument constructor records the
 * type, allocates the tables and then fills them through SetPriortiesByType, which reads aiType,
 * so the type must be set first. Under NORMAL every slot of all three tables is TO_HOME_BASE. Any
 * other type is rewritten to NORMAL before filling, so after construction aiType always reads
 * NORMAL.
 */
namespace DelveDeeper.GamePhases
{
    public class AIPriorities
    {
        // BEGIN: public variables ---------------------------------------------
        public AIType aiType;
        /// <summary>
        /// Each table has exactly 14 slots, valid indices 0 to 13, and is filled only by the
        /// four-argument constructor.
        /// </summary>
        public AIAction[] scoutActions;
        public AIAction[] minerActions;
        public AIAction[] fighterActions;
        // END: public variables -----------------------------------------------

        // BEGIN: priate variables ---------------------------------------------
        private double dumbnessFactor;
        // END: priate variables -----------------------------------------------

        // BEGIN: public methods -----------------------------------------------
        public AIPriorities(double incDumbnessFactor, AIType incAIType)
        {
            // Stored as given, with no range check.
            this.dumbnessFactor = incDumbnessFactor;
            this.aiType = incAIType;
            // The arrays must exist before SetPriortiesByType runs, because it writes into them by
            // index; slot 13 is the highest index it writes.
            this.scoutActions = new AIAction[14];
            this.minerActions = new AIAction[14];
            this.fighterActions = new AIAction[14];
            // Runs last because the switch inside reads aiType, which is assigned just above.
            this.SetPriortiesByType();
        }

        /// <summary>
        /// All fields keep their defaults here: the three tables are null, aiType holds the enum's
        /// default value and dumbnessFactor is 0, so nothing can be read from the tables until they
        /// are assigned.
        /// </summary>
        public AIPriorities()
        {
        }
        // END: public methods -------------------------------------------------
 
        // BEGIN: private methods ----------------------------------------------
        private void SetPriortiesByType()
        {
            // Chooses the table contents from the stored type; only NORMAL has an explicit case.
            switch (this.aiType)
            {
                // NORMAL writes TO_HOME_BASE into all 14 slots of each of the three tables, 42
                // writes in all.
                case AIType.NORMAL:
                    // SCOUT PRIORITIES
                    scoutActions[0] = AIAction.TO_HOME_BASE;
                    scoutActions[1] = AIAction.TO_HOME_BASE;
                    scoutActions[2] = AIAction.TO_HOME_BASE;
                    scoutActions[3] = AIAction.TO_HOME_BASE;
                    scoutActions[4] = AIAction.TO_HOME_BASE;
                    scoutActions[5] = AIAction.TO_HOME_BASE;
                    scoutActions[6] = AIAction.TO_HOME_BASE;
                    scoutActions[7] = AIAction.TO_HOME_BASE;
                    scoutActions[8] = AIAction.TO_HOME_BASE;
                    scoutActions[9] = AIAction.TO_HOME_BASE;
                    scoutActions[10] = AIAction.TO_HOME_BASE;
                    scoutActions[11] = AIAction.TO_HOME_BASE;
                    scoutActions[12] = AIAction.TO_HOME_BASE;
                    scoutActions[13] = AIAction.TO_HOME_BASE;

                    // MINER PRIORITIES
                    minerActions[0] = AIAction.TO_HOME_BASE;
                    minerActions[1] = AIAction.TO_HOME_BASE;
                    minerActions[2] = AIAction.TO_HOME_BASE;
                    minerActions[3] = AIAction.TO_HOME_BASE;
                    minerActions[4] = AIAction.TO_HOME_BASE;
                    minerActions[5] = AIAction.TO_HOME_BASE;
                    minerActions[6] = AIAction.TO_HOME_BASE;
                    minerActions[7] = AIAction.TO_HOME_BASE;
                    minerActions[8] = AIAction.TO_HOME_BASE;
                    minerActions[9] = AIAction.TO_HOME_BASE;
                    minerActions[10] = AIAction.TO_HOME_BASE;
                    minerActions[11] = AIAction.TO_HOME_BASE;
                    minerActions[12] = AIAction.TO_HOME_BASE;
                    minerActions[13] = AIAction.TO_HOME_BASE;

                    // FIGHTER PRIORITIES
                    fighterActions[0] = AIAction.TO_HOME_BASE;
                    fighterActions[1] = AIAction.TO_HOME_BASE;
                    fighterActions[2] = AIAction.TO_HOME_BASE;
                    fighterActions[3] = AIAction.TO_HOME_BASE;
                    fighterActions[4] = AIAction.TO_HOME_BASE;
                    fighterActions[5] = AIAction.TO_HOME_BASE;
                    fighterActions[6] = AIAction.TO_HOME_BASE;
                    fighterActions[7] = AIAction.TO_HOME_BASE;
                    fighterActions[8] = AIAction.TO_HOME_BASE;
                    fighterActions[9] = AIAction.TO_HOME_BASE;
                    fighterActions[10] = AIAction.TO_HOME_BASE;
                    fighterActions[11] = AIAction.TO_HOME_BASE;
                    fighterActions[12] = AIAction.TO_HOME_BASE;
                    fighterActions[13] = AIAction.TO_HOME_BASE;
                    break;
                // Any type other than NORMAL lands here, and the caller's choice is replaced.
                default:
                    // The type is reset before recursing, so the second call matches the NORMAL
                    // case and the recursion stops after exactly one level.
                    this.aiType = AIType.NORMAL;
                    this.SetPriortiesByType();
                    break;
            }
        }
        // END: private methods ------------------------------------------------
    }
}
