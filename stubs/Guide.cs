// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.Guide, which MonoGame does not have.
// Only the members the game calls. The game runs as the trial: IsTrialMode always answers true.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool SimulateTrialMode { get; set; }

        public static bool IsTrialMode
        {
            get { return true; }
        }

        /// <summary>
        /// Ends a message box; no box is ever shown here, so there is no button to report.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }
    }
}
