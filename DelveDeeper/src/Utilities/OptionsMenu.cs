/*
 * Options screen with monster, mineral and relic levels plus Accept and Cancel, driven by the
 * mouse and by commands from the game's input handlers. Draw renders every item and records hit
 * rectangles for the value lines and both buttons. Update tests the mouse against those
 * rectangles, so mouse hits follow the last Draw's layout and find nothing before the first one.
 * Keyboard or pad commands move the highlight and step the game's shared options. Accept and
 * Cancel call delegates that must be set before Update reaches them.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DelveDeeper.Utilities {
    public class OptionsMenu {
        /// <summary>
        /// Order matters: UP and DOWN in Update step through these five values with modulo 5
        /// arithmetic, so adding a member means changing those constants.
        /// </summary>
        private enum OptionVal { MONSTERS, GOLD, TREASURE, ACCEPT, CANCEL }
        public delegate void OptionsCompleteMethod (Object arg);

        /// <summary>
        /// Highlighted item; it starts at MONSTERS, the enum default.
        /// </summary>
        OptionVal current;
        /// <summary>
        /// Mouse position in this and the previous Update, used to tell a moving cursor from a
        /// resting one.
        /// </summary>
        Point currMouse;
        Point prevMouse;

        DelveDeeper _game;
        OptionsCompleteMethod CancelEvent;
        Object CancelArg;
        OptionsCompleteMethod OkEvent;
        Object OkArg;

        /// <summary>
        /// Hit areas rebuilt on every Draw; until then they are empty and contain no point.
        /// </summary>
        Rectangle acceptBounds = new Rectangle();
        Rectangle cancelBounds = new Rectangle();
        Rectangle monsterBounds = new Rectangle();
        Rectangle mineralBounds = new Rectangle();
        Rectangle relicBounds = new Rectangle();

        public OptionsMenu(DelveDeeper game) {
            _game = game;
        }

        /// <summary>
        /// The argument is stored and passed back unchanged when the callback fires.
        /// </summary>
        public void SetCancelCallback(OptionsCompleteMethod evt, Object cbArg) {
            CancelEvent = evt;
            CancelArg = cbArg;
        }

        public void SetOkCallback(OptionsCompleteMethod evt, Object cbArg) {
            OkEvent = evt;
            OkArg = cbArg;
        }

        /// <summary>
        /// Rows are centred horizontally and stacked downward, each step adding the line height
        /// plus 10 pixels.
        /// </summary>
        public void Draw(GraphicsDevice device, String HeaderText) {
            SpriteFont tinyMenuFont = _game.tinyMenuFont;
            SpriteFont smallMenuFont = _game.smallMenuFont;
            SpriteFont menuFont = _game.menuFont;
            Vector2 textPosition;
            Vector2 textMeasure = menuFont.MeasureString(HeaderText);

            // The header is centred on the game viewport, 40 pixels below the top of the
            // title-safe area.
            textPosition = new Vector2((_game.Viewport.Width - textMeasure.X) / 2f, _game.TitleSafeArea.Top + 40);

            _game.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            _game.spriteBatch.DrawString(menuFont, HeaderText, textPosition, Color.Black);
            textPosition.Y += textMeasure.Y + 10;

            //*********************
            //*    Draw Monsters
            //*********************
            textMeasure = smallMenuFont.MeasureString("Monsters");
            textPosition.X = (device.Viewport.Width - textMeasure.X) / 2f;
            _game.spriteBatch.DrawString(smallMenuFont, "Monsters", textPosition,
                current == OptionVal.MONSTERS ? Color.Yellow : Color.SaddleBrown);
            textPosition.Y += textMeasure.Y + 10;
            textMeasure = tinyMenuFont.MeasureString(_game.options.MonsterSaturationString);
            textPosition.X = (device.Viewport.Width - textMeasure.X)/2f;
            _game.spriteBatch.DrawString(tinyMenuFont, _game.options.MonsterSaturationString, textPosition, Color.Black);
            monsterBounds = new Rectangle((int)textPosition.X, (int)(textPosition.Y - textMeasure.Y - 10), (int)textMeasure.X, (int)(2 * textMeasure.Y + 10));
            textPosition.Y += textMeasure.Y + 10;

            //*********************
            //* Draw Gold Choices
            //*********************
            textMeasure = smallMenuFont.MeasureString("Minerals");
            textPosition.X = (device.Viewport.Width - textMeasure.X)/2f;
            _game.spriteBatch.DrawString(smallMenuFont, "Minerals", textPosition,
                current == OptionVal.GOLD ? Color.Yellow : Color.SaddleBrown);
            textPosition.Y += textMeasure.Y + 10;
            textMeasure = tinyMenuFont.MeasureString(_game.options.GoldSaturationString);
            textPosition.X = (device.Viewport.Width - textMeasure.X)/2f;
            _game.spriteBatch.DrawString(tinyMenuFont, _game.options.GoldSaturationString, textPosition, Color.Black);
            mineralBounds = new Rectangle((int)textPosition.X, (int)(textPosition.Y - textMeasure.Y - 10), (int)textMeasure.X, (int)(2 * textMeasure.Y + 10));
            textPosition.Y += textMeasure.Y + 10;

            //*********************
            //* Draw Treasure Choices
            //*********************
            textMeasure = smallMenuFont.MeasureString("Relics");
            textPosition.X = (device.Viewport.Width - textMeasure.X)/2f;
            _game.spriteBatch.DrawString(smallMenuFont, "Relics", textPosition,
                current == OptionVal.TREASURE ? Color.Yellow : Color.SaddleBrown);
            textPosition.Y += textMeasure.Y + 10;
            textMeasure = tinyMenuFont.MeasureString(_game.options.RelicSaturationString);
            textPosition.X = (device.Viewport.Width - textMeasure.X)/2f;
            _game.spriteBatch.DrawString(tinyMenuFont, _game.options.RelicSaturationString, textPosition, Color.Black);
            relicBounds = new Rectangle((int)textPosition.X, (int)(textPosition.Y - textMeasure.Y - 10), (int)textMeasure.X, (int)(2 * textMeasure.Y + 10));
            // A wider gap of 30 separates the button row from the options.
            textPosition.Y += textMeasure.Y + 30;

            //*********************
            //* Draw Accept/Cancel
            //*********************
            String Accept = "Accept";
            String Cancel = "Cancel";
            // The two buttons are placed as if drawn as one string with four spaces between them,
            // centred in the title-safe area.
            String AcceptAndCancel = String.Format("{0}    {1}", Accept, Cancel);
            Vector2 acceptMeasure = smallMenuFont.MeasureString(Accept);
            Vector2 cancelMeasure = smallMenuFont.MeasureString(Cancel);
            Vector2 acceptAndCancelMeasure = smallMenuFont.MeasureString(AcceptAndCancel);
            Vector2 acceptPoint = new Vector2((_game.TitleSafeArea.Width - acceptAndCancelMeasure.X)/2f + _game.TitleSafeArea.Left, textPosition.Y);
            // Cancel is right-aligned to the end of that combined string: with safe-area left 0,
            // width 800 and combined width 300, Accept starts at 250 and Cancel at 550 minus its
            // own width.
            Vector2 cancelPoint = new Vector2((_game.TitleSafeArea.Width - acceptAndCancelMeasure.X)/2f + _game.TitleSafeArea.Left + acceptAndCancelMeasure.X - cancelMeasure.X, textPosition.Y);
            acceptBounds = new Rectangle((int)acceptPoint.X, (int)acceptPoint.Y, (int)acceptMeasure.X, (int)acceptMeasure.Y);
            cancelBounds = new Rectangle((int)cancelPoint.X, (int)cancelPoint.Y, (int)cancelMeasure.X, (int)cancelMeasure.Y);
            _game.spriteBatch.DrawString(smallMenuFont, Accept, acceptPoint, current == OptionVal.ACCEPT ? Color.Yellow : Color.Black);
            _game.spriteBatch.DrawString(smallMenuFont, Cancel, cancelPoint, current == OptionVal.CANCEL ? Color.Yellow : Color.Black);
            _game.spriteBatch.End();
        }

        /// <summary>
        /// Handles menu selections
        /// </summary>
        /// <returns>true if the menu needs to be re-drawn</returns>
        public bool Update(GameTime gametime) {
            // Mouse clicks are handled first and return at once. Otherwise at most one keyboard or
            // pad command is handled per call, in the order Select, Cancel, Right, Left, Up, Down.
            // That path returns false even when it changes an option or fires a callback.
            int x = _game.mouseState.X;
            int y = _game.mouseState.Y;

            // Handle mouse interactions
            prevMouse.X = currMouse.X;
            prevMouse.Y = currMouse.Y;
            currMouse.X = x;
            currMouse.Y = y;

            // Hovering changes the highlight only when the cursor moved since the last Update, so
            // a resting cursor does not override a choice made with the keys.
            if (acceptBounds.Contains(x, y)) {
                // The button is read as held, not as a new press, so this acts on every Update
                // while the button stays down.
                if (_game.mouseState.LeftButton == ButtonState.Pressed) {
                    OkEvent(OkArg);
                    return true;
                }
                if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y) {
                    current = OptionVal.ACCEPT;
                }
            } else if (cancelBounds.Contains(x, y)) {
                if (_game.mouseState.LeftButton == ButtonState.Pressed) {
                    CancelEvent(CancelArg);
                    return true;
                }
                if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y) {
                    current = OptionVal.CANCEL;
                }
            } else if (monsterBounds.Contains(x, y)) {
                if (_game.mouseState.LeftButton == ButtonState.Pressed) {
                    bool ret = false;
                    // A click on a value line steps it up. If Next returns false, the value was
                    // already at its limit, and the five Prev calls walk it back down.
                    ret = _game.options.NextMonsters();
                    if (!ret) {// If we tried to go past a limit, then loop back to zero
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                    }
                    return true;
                }
                if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y) {
                    current = OptionVal.MONSTERS;
                }
            } else if (mineralBounds.Contains(x, y)) {
                if (_game.mouseState.LeftButton == ButtonState.Pressed) {
                    bool ret = false;
                    ret = _game.options.NextGolds();
                    if (!ret) {// If we tried to go past a limit, then loop back to zero
                        _game.options.PrevGolds();
                        _game.options.PrevGolds();
                        _game.options.PrevGolds();
                        _game.options.PrevGolds();
                        _game.options.PrevGolds();
                    }
                    return true;
                }
                if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y) {
                    current = OptionVal.GOLD;
                }
            } else if (relicBounds.Contains(x, y)) {
                if (_game.mouseState.LeftButton == ButtonState.Pressed) {
                    bool ret = false;
                    ret = _game.options.NextRelics();
                    if (!ret) {// If we tried to go past a limit, then loop back to zero
                        _game.options.PrevRelics();
                        _game.options.PrevRelics();
                        _game.options.PrevRelics();
                        _game.options.PrevRelics();
                        _game.options.PrevRelics();
                    }
                    return true;
                }
                if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y) {
                    current = OptionVal.TREASURE;
                }
            }

            // Hanlde keyboard commands
            if (_game.handlers[0].IsCommandActive(Command.SELECT) ||
                _game.handlers[1].IsCommandActive(Command.SELECT) ||
                _game.handlers[2].IsCommandActive(Command.SELECT) ||
                _game.handlers[3].IsCommandActive(Command.SELECT) ||
                _game.handlers[4].IsCommandActive(Command.SELECT)) {
                
                // Handlers 0 to 4 are all polled, and a command active in any of them counts.
                // Select on an option row steps it up with the same wrap as a click; on Accept or
                // Cancel it fires that callback.
                switch (current) {
                    case OptionVal.MONSTERS:
                        bool ret = false;
                        ret = _game.options.NextMonsters();
                        if (!ret) {// If we tried to go past a limit, then loop back to zero
                            _game.options.PrevMonsters();
                            _game.options.PrevMonsters();
                            _game.options.PrevMonsters();
                            _game.options.PrevMonsters();
                            _game.options.PrevMonsters();
                        }
                        break;
                    case OptionVal.GOLD:
                        ret = false;
                        ret = _game.options.NextGolds();
                        if (!ret) {// If we tried to go past a limit, then loop back to zero
                            _game.options.PrevGolds();
                            _game.options.PrevGolds();
                            _game.options.PrevGolds();
                            _game.options.PrevGolds();
                            _game.options.PrevGolds();
                        }
                        break;
                    case OptionVal.TREASURE:
                        ret = false;
                        ret = _game.options.NextRelics();
                        if (!ret) {// If we tried to go past a limit, then loop back to zero
                            _game.options.PrevRelics();
                            _game.options.PrevRelics();
                            _game.options.PrevRelics();
                            _game.options.PrevRelics();
                            _game.options.PrevRelics();
                        }
                        break;
                    case OptionVal.ACCEPT:
                        OkEvent(OkArg);
                        break;
                    case OptionVal.CANCEL:
                        CancelEvent(CancelArg);
                        break;
                }
            } else if (_game.handlers[0].IsCommandActive(Command.CANCEL) ||
                       _game.handlers[1].IsCommandActive(Command.CANCEL) ||
                       _game.handlers[2].IsCommandActive(Command.CANCEL) ||
                       _game.handlers[3].IsCommandActive(Command.CANCEL) ||
                       _game.handlers[4].IsCommandActive(Command.CANCEL)) {
                // Cancel fires the cancel callback whatever item is highlighted.
                CancelEvent(CancelArg);
            } else if (_game.handlers[0].IsCommandActive(Command.RIGHT) ||
                       _game.handlers[1].IsCommandActive(Command.RIGHT) ||
                       _game.handlers[2].IsCommandActive(Command.RIGHT) ||
                       _game.handlers[3].IsCommandActive(Command.RIGHT) ||
                       _game.handlers[4].IsCommandActive(Command.RIGHT)) {
                // Right steps the highlighted option up and plays the sound only if it advanced;
                // on Accept or Cancel, ret stays false and nothing happens.
                bool ret = false;
                switch(current) {
                    case OptionVal.MONSTERS:
                        ret = _game.options.NextMonsters();
                        break;
                    case OptionVal.GOLD:
                        ret = _game.options.NextGolds();
                        break;
                    case OptionVal.TREASURE:
                        ret = _game.options.NextRelics();
                        break;
                }

                if (ret) {
                    _game.effects.PlayCue("Clank");
                }
            } else if (_game.handlers[0].IsCommandActive(Command.LEFT) ||
                       _game.handlers[1].IsCommandActive(Command.LEFT) ||
                       _game.handlers[2].IsCommandActive(Command.LEFT) ||
                       _game.handlers[3].IsCommandActive(Command.LEFT) ||
                       _game.handlers[4].IsCommandActive(Command.LEFT)) {
                // Left plays the sound before trying, so it sounds even at the lower limit or with
                // a button highlighted; the result of Prev is ignored.
                _game.effects.PlayCue("Clank");
                switch (current) {
                    case OptionVal.MONSTERS:
                        _game.options.PrevMonsters();
                        break;
                    case OptionVal.GOLD:
                        _game.options.PrevGolds();
                        break;
                    case OptionVal.TREASURE:
                        _game.options.PrevRelics();
                        break;
                }
            } else if (_game.handlers[0].IsCommandActive(Command.UP) ||
                       _game.handlers[1].IsCommandActive(Command.UP) ||
                       _game.handlers[2].IsCommandActive(Command.UP) ||
                       _game.handlers[3].IsCommandActive(Command.UP) ||
                       _game.handlers[4].IsCommandActive(Command.UP)) {
                _game.effects.PlayCue("Clank");
                // Adding 4 modulo 5 steps back one with wrap: MONSTERS (0) becomes (0+4)%5 = 4,
                // CANCEL.
                current = (OptionVal) (((byte)current + ((byte)4)) % 5);
            } else if (_game.handlers[0].IsCommandActive(Command.DOWN) ||
                       _game.handlers[1].IsCommandActive(Command.DOWN) ||
                       _game.handlers[2].IsCommandActive(Command.DOWN) ||
                       _game.handlers[3].IsCommandActive(Command.DOWN) ||
                       _game.handlers[4].IsCommandActive(Command.DOWN)) {
                _game.effects.PlayCue("Clank");
                // Steps forward one with wrap: CANCEL (4) becomes (4+1)%5 = 0, MONSTERS.
                current = (OptionVal) (((byte)current + ((byte)1)) % 5);
            }

            // Keyboard paths report no redraw; only the mouse-click branches return true.
            return false;
        }
    }
}
