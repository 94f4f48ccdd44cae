/*
 * Turns the current keyboard state into at most one typed character, limiting how often a held key
 * repeats. The constructor builds unshifted and shifted character tables for every Keys value.
 * GetChar picks a table by the shift keys and uses the suppressed timestamps to limit repeats.
 * Those timestamps persist between calls, so it must be called with successive keyboard states.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Utilities
{
    public class KeyMapper
    {

        /// <summary>
        /// Character for each key without shift; '\0' where the key has no character.
        /// </summary>
        public Dictionary<Keys, char> lcmap;

        /// <summary>
        /// Character for each key while either shift key is down; '\0' where the key has no
        /// character.
        /// </summary>
        public Dictionary<Keys, char> ucmap;

        /// <summary>
        /// Time each pressed key last produced output. An entry lasts only while the key stays
        /// down.
        /// </summary>
        public Dictionary<Keys, DateTime> suppressed;

        /// <summary>
        /// Minimum milliseconds between repeats of a held key. At 0 the ms &lt; supressMS test
        /// never holds, so a held key repeats on every call.
        /// </summary>
        public int supressMS = 200;

        public KeyMapper()
        {
            lcmap = new Dictionary<Keys, char>();
            ucmap = new Dictionary<Microsoft.Xna.Framework.Input.Keys, char>();
            suppressed = new Dictionary<Keys, DateTime>();

            // Every Keys value gets an entry in both tables, '\0' when it is not listed, so
            // lookups by key never miss.
            foreach (Keys key in System.Enum.GetValues(typeof(Keys)))
            {
                char lc = '\0';
                char uc = '\0';
                switch (key)
                {
                    // The digit row yields its digit unshifted and its shifted symbol with shift.
                    case Keys.D1: { lc = '1'; uc = '!'; break; }
                    case Keys.D2: { lc = '2'; uc = '@'; break; }
                    case Keys.D3: { lc = '3'; uc = '#'; break; }
                    case Keys.D4: { lc = '4'; uc = '$'; break; }
                    case Keys.D5: { lc = '5'; uc = '%'; break; }
                    case Keys.D6: { lc = '6'; uc = '^'; break; }
                    case Keys.D7: { lc = '7'; uc = '&'; break; }
                    case Keys.D8: { lc = '8'; uc = '*'; break; }
                    case Keys.D9: { lc = '9'; uc = '('; break; }
                    case Keys.D0: { lc = '0'; uc = ')'; break; }
                    case Keys.A: { lc = 'a'; uc = 'A'; break; }
                    case Keys.Add: { lc = '+'; uc = '+'; break; }
                    case Keys.B: { lc = 'b'; uc = 'B'; break; }
                    case Keys.C: { lc = 'c'; uc = 'C'; break; }
                    case Keys.D: { lc = 'd'; uc = 'D'; break; }
                    case Keys.Decimal: { lc = '.'; uc = '>'; break; }
                    case Keys.Divide: { lc = '/'; uc = '?'; break; }
                    case Keys.E: { lc = 'e'; uc = 'E'; break; }
                    case Keys.F: { lc = 'f'; uc = 'F'; break; }
                    case Keys.G: { lc = 'g'; uc = 'G'; break; }
                    case Keys.H: { lc = 'h'; uc = 'H'; break; }
                    case Keys.I: { lc = 'i'; uc = 'I'; break; }
                    case Keys.J: { lc = 'j'; uc = 'J'; break; }
                    case Keys.K: { lc = 'k'; uc = 'K'; break; }
                    case Keys.L: { lc = 'l'; uc = 'L'; break; }
                    case Keys.M: { lc = 'm'; uc = 'M'; break; }
                    case Keys.Multiply: { lc = '*'; uc = '*'; break; }
                    case Keys.N: { lc = 'n'; uc = 'N'; break; }
                    case Keys.NumPad0: { lc = '0'; uc = '0'; break; }
                    case Keys.NumPad1: { lc = '1'; uc = '1'; break; }
                    case Keys.NumPad2: { lc = '2'; uc = '2'; break; }
                    case Keys.NumPad3: { lc = '3'; uc = '3'; break; }
                    case Keys.NumPad4: { lc = '4'; uc = '4'; break; }
                    case Keys.NumPad5: { lc = '5'; uc = '5'; break; }
                    case Keys.NumPad6: { lc = '6'; uc = '6'; break; }
                    case Keys.NumPad7: { lc = '7'; uc = '7'; break; }
                    case Keys.NumPad8: { lc = '8'; uc = '8'; break; }
                    case Keys.NumPad9: { lc = '9'; uc = '9'; break; }
                    case Keys.O: { lc = 'o'; uc = 'O'; break; }
                    case Keys.OemBackslash: { lc = '\\'; uc = '\\'; break; }
                    case Keys.OemCloseBrackets: { lc = ']'; uc = '}'; break; }
                    case Keys.OemComma: { lc = ','; uc = '<'; break; }
                    case Keys.OemMinus: { lc = '-'; uc = '_'; break; }
                    case Keys.OemOpenBrackets: { lc = '['; uc = '{'; break; }
                    case Keys.OemPeriod: { lc = '.'; uc = '>'; break; }
                    case Keys.OemPipe: { lc = '|'; uc = '|'; break; }
                    case Keys.OemPlus: { lc = '+'; uc = '+'; break; }
                    case Keys.OemQuestion: { lc = '/'; uc = '?'; break; }
                    case Keys.OemQuotes: { lc = '\''; uc = '"'; break; }
                    case Keys.OemSemicolon: { lc = ';'; uc = ':'; break; }
                    case Keys.OemTilde: { lc = '~'; uc = '~'; break; }
                    case Keys.P: { lc = 'p'; uc = 'P'; break; }
                    case Keys.Q: { lc = 'q'; uc = 'Q'; break; }
                    case Keys.R: { lc = 'r'; uc = 'R'; break; }
                    case Keys.S: { lc = 's'; uc = 'S'; break; }
                    case Keys.Space: { lc = ' '; uc = ' '; break; }
                    case Keys.Subtract: { lc = '-'; uc = '-'; break; }
                    case Keys.T: { lc = 't'; uc = 'T'; break; }
                    case Keys.Tab: { lc = '\t'; uc = '\t'; break; }
                    case Keys.U: { lc = 'u'; uc = 'U'; break; }
                    case Keys.V: { lc = 'v'; uc = 'V'; break; }
                    case Keys.W: { lc = 'w'; uc = 'W'; break; }
                    case Keys.X: { lc = 'x'; uc = 'X'; break; }
                    case Keys.Y: { lc = 'y'; uc = 'Y'; break; }
                    case Keys.Z: { lc = 'z'; uc = 'Z'; break; }
                    default: break;
                }

                // Add would throw on a repeated key; each enum value is visited once here.
                lcmap.Add(key, lc);
                ucmap.Add(key, uc);
            }
        }

        /// <summary>
        /// Returns the character for the pressed keys, or '\0' when none is pressed, all are mapped
        /// to '\0' or all are still suppressed.
        /// </summary>
        public char GetChar(KeyboardState ks)
        {
            char c = '\0';
            Dictionary<Keys, char> cmap = lcmap;

            // Either shift key switches the whole lookup to the shifted table for every pressed
            // key.
            if (ks.IsKeyDown(Keys.LeftShift) || ks.IsKeyDown(Keys.RightShift)) cmap = ucmap;

            // Released keys are collected first and removed afterwards, because a Dictionary
            // cannot be changed while its keys are enumerated. Clearing them lets the next press
            // emit at once.
            List<Keys> remove = new List<Keys>();
            foreach (Keys key in suppressed.Keys)
            {
                if (ks.IsKeyUp(key)) remove.Add(key);
            }
            foreach (Keys key in remove)
            {
                suppressed.Remove(key);
            }

            // Every pressed key with a character overwrites c, so with several keys down the last
            // one in GetPressedKeys order wins. All of them still get their timestamps refreshed.
            foreach (Keys key in ks.GetPressedKeys())
            {
                // Always true, because the constructor added every Keys value. Mapped-to-'\0' keys
                // still pass here but do not overwrite an earlier real character.
                if (cmap.ContainsKey(key))
                {
                    if (suppressed.ContainsKey(key))
                    {
                        DateTime now = System.DateTime.Now;
                        TimeSpan dt = now.Subtract(suppressed[key]);
                        // Duration takes the absolute value, so a backward jump of the system
                        // clock reads as elapsed time, not a negative gap.
                        dt = dt.Duration();
                        double ms = dt.TotalMilliseconds;
                        // Example with the default 200: pressed at 0 ms it emits; a call at 100 ms
                        // skips it; a call at 210 ms emits again.
                        if (ms < supressMS) continue;
                    }
                    if (cmap[key] != '\0') c = cmap[key];
                    // The stamp is refreshed only when the key was not skipped, so a held key
                    // repeats about once per supressMS.
                    suppressed[key] = System.DateTime.Now;
                }
            }
            return c;
        }
    }

}
