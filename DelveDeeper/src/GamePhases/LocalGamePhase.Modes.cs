/*
 * Declares three enumerations nested in the partial LocalGamePhase class, naming its input,
 * mouse-over and pause states. Each one lists NONE first, so NONE has the value 0 and is what an
 * unassigned field of these types holds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using DelveDeeper.Utilities;
using DelveDeeper.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace DelveDeeper.GamePhases
{
    public partial class LocalGamePhase : GamePhase
    {
        /// <summary>
        /// The declaration order sets each member's numeric value, so inserting a member shifts the
        /// value of every member after it.
        /// </summary>
        private enum InputMode
        {
            NONE,
            NORMAL,
            CAMPSELECT,
            TILESELECT,
            TILEDROP,
            DWARF_TEAMMOVE,
            DWARF_INDIVIDUALMOVE,
            COMBATRESOULITON,
            ENEMYMOVE,
            DWARFAI,
            RELICSELL,
            EOT_MAINTENENCE_MINE,
            EOT_MAINTENENCE_SCORE_CAMP,
            EOT_MAINTENENCE_SCORE_BANK,
            EOT_MAINTENENCE_LANTERN,
            BOT_MAINTENENCE_HEALING
        }

        private enum MouseOverMode
        {
            NONE,
            ACCEPT,
            CANCEL
        }

        /// <summary>
        /// With no access modifier, this nested enum is private, the same as the two above.
        /// </summary>
        enum PauseMode
        {
            NONE,
            MENU,
            AUDIO,
            CONTROLS,
            CONFIRM_ABANDON,
            CONFIRM_EXIT,
            KBCONTROLS
        }
    }        
}
