using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DelveDeeper.Utilities {
    /// <summary>
    /// A single key or gamepad button. is_button says which of the two fields holds the value; the
    /// other one keeps its default.
    /// </summary>
    public class InputElement {
        public bool is_button;
        public Keys key;
        public Buttons button;

        public InputElement(Keys key) {
            this.is_button = false;
            this.key = key;
        }

        public InputElement(Buttons button) {
            this.is_button = true;
            this.button = button;
        }
    }

    /// <summary>
    /// Per-command binding state: any of the trigger inputs can activate the command. lastTrigger
    /// starts out null until an input has been recorded.
    /// </summary>
    public class CommandData {
        // Tracking when keys/buttons are pressed/released
        public long lastInput;
        public InputElement lastTrigger; // The key/button that counts as the trigger for the command
        public List<InputElement> triggers;
        public bool triggered; // Only really used for the mouse, but it might be handy

        public CommandData() {
            lastInput = 0;
            lastTrigger = null;
            triggers = new List<InputElement>();
            triggered = false;
        }
    }
}
