#region Using Statements
using System;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DelveDeeper.Graphics;
using DelveDeeper.Utilities;
using DelveDeeper.Monsters;

using System.Xml.Serialization;


#endregion

namespace DelveDeeper.GamePhases
{
    /// <summary>
    /// The level editing phase.
    /// </summary>
    public partial class LevelEditPhase : GamePhase
    {
        #region Constants
        /// <summary>
        /// Hex footprint used by the editor grid; height is shorter than width so rows can overlap
        /// into a hex layout.
        /// </summary>
        static private int HEX_WIDTH = 60;
        static private int HEX_HEIGHT = 50;
        static private int HEX_Z_OFFSET = 18;
        /// <summary>
        /// Four slightly different tints per terrain so neighbouring hexes read as separate tiles;
        /// alpha 128 keeps them half transparent.
        /// </summary>
        static private Color DIRT_HEX_COLOR_1 = new Color(169, 139, 69, 128);
        static private Color DIRT_HEX_COLOR_2 = new Color(189, 159, 89, 128);
        static private Color DIRT_HEX_COLOR_3 = new Color(159, 129, 59, 128);
        static private Color DIRT_HEX_COLOR_4 = new Color(179, 149, 79, 128);
        static private Color STONE_HEX_COLOR_1 = new Color(152, 152, 152, 128);
        static private Color STONE_HEX_COLOR_2 = new Color(172, 172, 172, 128);
        static private Color STONE_HEX_COLOR_3 = new Color(142, 142, 142, 128);
        static private Color STONE_HEX_COLOR_4 = new Color(162, 162, 162, 128);
        static private Color DEEP_HEX_COLOR_1 = new Color(0, 139, 139, 128);
        static private Color DEEP_HEX_COLOR_2 = new Color(0, 159, 159, 128);
        static private Color DEEP_HEX_COLOR_3 = new Color(0, 129, 129, 128);
        static private Color DEEP_HEX_COLOR_4 = new Color(0, 149, 149, 128);

        /// <summary>
        /// Both delays are in milliseconds of game time.
        /// </summary>
        static private double CURSOR_DELAY = 300; //delay before holding down the left/right stick/dpad causes the selection cursor to move to the next map
        static private double KEYBOARD_DELAY = 100;
        #endregion

        /// <summary>
        /// The state of windows forms
        /// </summary>
        private enum FormState
        {
            /// <summary>
            /// Tracks which editor form is open so input to the game can be held back while a form
            /// has focus.
            /// </summary>
            NONE,
            NEW_MAP,
            LOAD,
            SAVE,
            MONSTER_PARTY
        }

        /// <summary>
        /// Single state representing if we are entering a new map name or saving as.
        /// </summary>
        private enum SecondaryFormState
        {
            /// <summary>
            /// Second level of form state for the text or party entry opened from inside one of the
            /// main forms.
            /// </summary>
            NONE,
            MAP_NAME_ENTRY,
            ADD_MONSTER_PARTY,
            MAP_DESCRIPTION_ENTRY
        }
    }
}
