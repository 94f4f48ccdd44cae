/*
 * Draws a gameplay options screen and turns mouse and command input into option changes or a
 * completion callback. Draw lays out the header, the Monsters, AI Difficulty and Game Speed rows
 * and the Accept and Cancel buttons, and records a hit rectangle for each on every call. Update
 * tests the mouse against those rectangles and then reads SELECT, CANCEL and direction commands
 * from five input handlers. Both methods share the highlighted item in current. Draw must run
 * before Update can react to the mouse. Accept and Cancel report back only through the callbacks
 * set by SetOkCallback and SetCancelCallback.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace DelveDeeper.Utilities
{
    public class GameplayOptionsMenu
    {

        /// <summary>
        /// Signature for both completion callbacks; each receives the argument stored alongside it
        /// by its setter.
        /// </summary>
        public delegate void OptionsCompleteMethod(Object arg);
        /// <summary>
        /// Both callbacks start null and are invoked without a null check, so both setters must be
        /// called before Update can reach Accept or Cancel.
        /// </summary>
        private OptionsCompleteMethod CancelEvent = null;
        private Object CancelArg = null;
        private OptionsCompleteMethod OkEvent = null;
        private Object OkArg = null;

        /// <summary>
        /// Rebuilt on every Draw from the measured text. Until the first Draw they are empty
        /// zero-size rectangles, which contain no point, so Update ignores the mouse.
        /// </summary>
        private Rectangle acceptBounds = new Rectangle();
        private Rectangle cancelBounds = new Rectangle();
        private Rectangle monsterBounds = new Rectangle();
        private Rectangle aiBounds = new Rectangle();
        private Rectangle speedBounds = new Rectangle();
        
        /// <summary>
        /// The up and down navigation in Update does modulo-5 arithmetic on these values, so it
        /// relies on exactly five members numbered 0 to 4 in this order.
        /// </summary>
        enum GameplayOptionVal { MONSTERS, AI, SPEED, ACCEPT, CANCEL };
        private GameplayOptionVal current = GameplayOptionVal.MONSTERS;

        /// <summary>
        /// Update copies currMouse into prevMouse before reading the new position, so a hover only
        /// moves the highlight when the cursor actually moved between two calls.
        /// </summary>
        private Point currMouse;
        private Point prevMouse;


        private DelveDeeper _game;

        public GameplayOptionsMenu(DelveDeeper game)
        {
            _game = game;
        }

        public void SetCancelCallback(OptionsCompleteMethod evt, Object cbArg)
        {
            CancelEvent = evt;
            CancelArg = cbArg;
        }

        public void SetOkCallback(OptionsCompleteMethod evt, Object cbArg)
        {
            OkEvent = evt;
            OkArg = cbArg;
        }

        /// <summary>
        /// Opens and ends its own sprite batch, so all drawing for the screen happens between these
        /// two calls.
        /// </summary>
        public void Draw(GraphicsDevice device, String HeaderText)
        {
            SpriteFont tinyFont = _game.tinyMenuFont;
            SpriteFont smallFont = _game.smallMenuFont;
            SpriteFont menuFont = _game.menuFont;

            Vector2 textSize = menuFont.MeasureString(HeaderText);
            // The header is centred on the game viewport width and placed 40 pixels below the top
            // of the title-safe area.
            Vector2 pos = new Vector2((_game.Viewport.Width - textSize.X) / 2, _game.TitleSafeArea.Top + 40);
            _game.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            _game.spriteBatch.DrawString(menuFont, HeaderText, pos, Color.Black);

            // Rows stack downward: each line moves pos.Y by the measured text height plus a
            // 10-pixel gap.
            pos.Y += textSize.Y + 10;


            textSize = smallFont.MeasureString("Monsters");
            // Option labels and their values are each centred on the device viewport width.
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(smallFont, "Monsters", pos, current == GameplayOptionVal.MONSTERS ?  Color.Yellow : Color.SaddleBrown);
            pos.Y += textSize.Y + 10;            
            textSize = tinyFont.MeasureString(_game.options.MonsterSaturationString);
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(tinyFont, _game.options.MonsterSaturationString, pos, Color.Black);
            // Hit box for the Monsters row. It is as wide as the value text and starts one
            // tiny-font line plus the 10-pixel gap above the value, so it reaches up toward the
            // label above it.
            monsterBounds.X = (int)pos.X;
            monsterBounds.Y = (int)(pos.Y - textSize.Y - 10);
            monsterBounds.Width = (int)(textSize.X);
            monsterBounds.Height = (int)(2 * textSize.Y + 10);
            pos.Y += textSize.Y + 10;

            textSize = smallFont.MeasureString("AI Difficulty");
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(smallFont, "AI Difficulty", pos, current == GameplayOptionVal.AI ? Color.Yellow : Color.SaddleBrown);
            pos.Y += textSize.Y + 10;            
            textSize = tinyFont.MeasureString(_game.options.AIDifficultyString);
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(tinyFont, _game.options.AIDifficultyString, pos, Color.Black);
            aiBounds.X = (int)pos.X;
            aiBounds.Y = (int)(pos.Y - textSize.Y - 10);
            aiBounds.Width = (int)(textSize.X);
            aiBounds.Height = (int)(2 * textSize.Y + 10);
            pos.Y += textSize.Y + 10;


            textSize = smallFont.MeasureString("Game Speed");
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(smallFont, "Game Speed", pos, current == GameplayOptionVal.SPEED ? Color.Yellow : Color.SaddleBrown);
            pos.Y += textSize.Y + 10;            
            textSize = tinyFont.MeasureString(_game.options.GameSpeedString);
            pos.X = (device.Viewport.Width - textSize.X) / 2;
            _game.spriteBatch.DrawString(tinyFont, _game.options.GameSpeedString, pos, Color.Black);
            speedBounds.X = (int)pos.X;
            speedBounds.Y = (int)(pos.Y - textSize.Y - 10);
            speedBounds.Width = (int)(textSize.X);
            speedBounds.Height = (int)(2  * textSize.Y + 10);
            // A larger 30-pixel gap separates the last option from the button row.
            pos.Y += textSize.Y + 30;            




            String acceptText = "Accept";
            String cancelText = "Cancel";
            // Both button labels are measured as one string with four spaces between them, so the
            // pair can be centred as a unit.
            String allText = String.Format("{0}    {1}", acceptText, cancelText);
            Vector2 acceptSize = smallFont.MeasureString(acceptText);
            Vector2 cancelSize = smallFont.MeasureString(cancelText);
            Vector2 allSize = smallFont.MeasureString(allText);

            // Accept sits at the left edge of the centred pair. Example: a title-safe area with
            // left 100 and width 1000 and a combined width of 300 gives X = (1000 - 300) / 2 + 100
            // = 450.
            Vector2 acceptPos = new Vector2((_game.TitleSafeArea.Width - allSize.X) / 2 + _game.TitleSafeArea.Left, pos.Y);
            // Cancel is right-aligned to the end of the combined string: with the example above, X
            // = 450 + 300 - cancelSize.X.
            Vector2 cancelPos = new Vector2((_game.TitleSafeArea.Width - allSize.X) / 2 + _game.TitleSafeArea.Left + allSize.X - cancelSize.X, pos.Y);
            // Button hit boxes are exactly the measured text size, unlike the option rows.
            acceptBounds = new Rectangle((int)acceptPos.X, (int)acceptPos.Y, (int)acceptSize.X, (int)acceptSize.Y);
            cancelBounds = new Rectangle((int)cancelPos.X, (int)cancelPos.Y, (int)cancelSize.X, (int)cancelSize.Y);

            _game.spriteBatch.DrawString(smallFont, acceptText, acceptPos, current == GameplayOptionVal.ACCEPT ? Color.Yellow : Color.Black);
            _game.spriteBatch.DrawString(smallFont, cancelText, cancelPos, current == GameplayOptionVal.CANCEL ? Color.Yellow : Color.Black);



            _game.spriteBatch.End();
        }


        /// <summary>
        /// Returns true only when a mouse click acted on an item, and then skips the command checks
        /// for that call. Command input always leads to false.
        /// </summary>
        public bool Update(GameTime gametime)
        {

            int x = _game.mouseState.X;
            int y = _game.mouseState.Y;
            prevMouse.X = currMouse.X;
            prevMouse.Y = currMouse.Y;
            currMouse.X = x;
            currMouse.Y = y;


            // The rectangles are tested in this order and only the first match counts.
            if (acceptBounds.Contains(x, y))
            {
                // A pressed left button fires the callback at once, whichever item is highlighted.
                if (_game.mouseState.LeftButton == ButtonState.Pressed)
                {                
                    OkEvent(OkArg);
                    return true;                    
                }
                else if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y)
                {
                    // Hover moves the highlight only when the cursor moved, so a resting cursor
                    // does not undo keyboard navigation.
                    current = GameplayOptionVal.ACCEPT;
                }
            }
            else if (cancelBounds.Contains(x, y))
            {
                if (_game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    CancelEvent(CancelArg);
                    return true;
                }
                else if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y)
                {
                    current = GameplayOptionVal.CANCEL;
                }
            }
            else if (monsterBounds.Contains(x, y))
            {
                // A click advances the Monsters setting in place instead of only highlighting it.
                if (_game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    bool result = false;
                    result = _game.options.NextMonsters();
                    // When NextMonsters returns false, the setting is stepped back with five
                    // PrevMonsters calls rather than advanced.
                    if (!result)
                    {
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                        _game.options.PrevMonsters();
                    }
                    return true;
                }
                else if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y)
                {
                    current = GameplayOptionVal.MONSTERS;
                }
            }
            else if (aiBounds.Contains(x, y))
            {
                if (_game.mouseState.LeftButton == ButtonState.Pressed)
                {
                    bool result = false;
                    result = _game.options.NextDifficulty();
                    if (!result)
                    {
                        _game.options.PrevDifficulty();
                        _game.options.PrevDifficulty();
                        _game.options.PrevDifficulty();
                        _game.options.PrevDifficulty();
                        _game.options.PrevDifficulty();
                    }
                    return true;
                }
                else if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y)
                {
                    current = GameplayOptionVal.AI;
                }
            }
            else if (speedBounds.Contains(x, y))
            {
                if (_game.mouseState.LeftButton == ButtonState.Pressed)
                {

                    bool result = false;
                    result = _game.options.NextSpeed();
                    if (!result)
                    {
                        _game.options.PrevSpeed();
                        _game.options.PrevSpeed();
                        _game.options.PrevSpeed();
                        _game.options.PrevSpeed();
                        _game.options.PrevSpeed();
                    }
                    return true;
                }
                else if (currMouse.X != prevMouse.X || currMouse.Y != prevMouse.Y)
                {
                    current = GameplayOptionVal.SPEED;
                }
            }



            // KEYBOARD CONTROLS //

            if (_game.handlers[0].IsCommandActive(Command.SELECT) ||
                _game.handlers[1].IsCommandActive(Command.SELECT) ||
                _game.handlers[2].IsCommandActive(Command.SELECT) ||
                _game.handlers[3].IsCommandActive(Command.SELECT) ||
                _game.handlers[4].IsCommandActive(Command.SELECT))
            {

                // The command checks form one else-if chain, so per call only the first match
                // acts, in the order SELECT, CANCEL, RIGHT, LEFT, UP, DOWN. Each command counts if
                // any of the five handlers reports it. SELECT acts on the highlighted item.
                switch (current)
                {
                    case GameplayOptionVal.MONSTERS:
                        {
                            bool result = false;
                            result = _game.options.NextMonsters();
                            if (!result)
                            {
                                _game.options.PrevMonsters();
                                _game.options.PrevMonsters();
                                _game.options.PrevMonsters();
                                _game.options.PrevMonsters();
                                _game.options.PrevMonsters();
                            }
                            break;                        
                        }
                    case GameplayOptionVal.AI:
                        {

                            bool result = false;
                            result = _game.options.NextDifficulty();
                            if (!result)
                            {
                                _game.options.PrevDifficulty();
                                _game.options.PrevDifficulty();
                                _game.options.PrevDifficulty();
                                _game.options.PrevDifficulty();
                                _game.options.PrevDifficulty();
                            }
                            break;
                        }
                    case GameplayOptionVal.SPEED:
                        {
                            bool result = false;
                            result = _game.options.NextSpeed();
                            if (!result)
                            {
                                _game.options.PrevSpeed();
                                _game.options.PrevSpeed();
                                _game.options.PrevSpeed();
                                _game.options.PrevSpeed();
                                _game.options.PrevSpeed();
                            }
                            break;
                        }
                    case GameplayOptionVal.ACCEPT:
                        {
                            // Unlike a mouse click on Accept, this path fires the callback but
                            // Update still returns false.
                            OkEvent(OkArg);
                            break;
                        }
                    case GameplayOptionVal.CANCEL:
                        {
                            CancelEvent(CancelArg);
                            break;
                        }                    
                }
           }
            else if (_game.handlers[0].IsCommandActive(Command.CANCEL) ||
                     _game.handlers[1].IsCommandActive(Command.CANCEL) ||
                     _game.handlers[2].IsCommandActive(Command.CANCEL) ||
                     _game.handlers[3].IsCommandActive(Command.CANCEL) ||
                     _game.handlers[4].IsCommandActive(Command.CANCEL))
            {
                // CANCEL fires the cancel callback whatever item is highlighted.
                CancelEvent(CancelArg);
            }
            else if (_game.handlers[0].IsCommandActive(Command.RIGHT) ||
                     _game.handlers[1].IsCommandActive(Command.RIGHT) ||
                     _game.handlers[2].IsCommandActive(Command.RIGHT) ||
                     _game.handlers[3].IsCommandActive(Command.RIGHT) ||
                     _game.handlers[4].IsCommandActive(Command.RIGHT))
            {
                // result stays false when Accept or Cancel is highlighted, and when a Next call
                // returns false, so in those cases no sound plays.
                bool result = false;
                switch (current)
                {
                    case GameplayOptionVal.MONSTERS: { result = _game.options.NextMonsters(); break; }
                    case GameplayOptionVal.AI: { result = _game.options.NextDifficulty(); break; }
                    case GameplayOptionVal.SPEED: { result = _game.options.NextSpeed(); break; }
                }
                if (result) _game.effects.PlayCue("Clank");
            }
            else if (_game.handlers[0].IsCommandActive(Command.LEFT) ||
                     _game.handlers[1].IsCommandActive(Command.LEFT) ||
                     _game.handlers[2].IsCommandActive(Command.LEFT) ||
                     _game.handlers[3].IsCommandActive(Command.LEFT) ||
                     _game.handlers[4].IsCommandActive(Command.LEFT))
            {
                // Unlike RIGHT, the cue plays even when Accept or Cancel is highlighted and
                // nothing changes.
                _game.effects.PlayCue("Clank");
                switch (current)
                {
                    case GameplayOptionVal.MONSTERS: { _game.options.PrevMonsters(); break; }
                    case GameplayOptionVal.AI: { _game.options.PrevDifficulty(); break; }
                    case GameplayOptionVal.SPEED: { _game.options.PrevSpeed(); break; }
                }
            }
            else if (_game.handlers[0].IsCommandActive(Command.UP) ||
                     _game.handlers[1].IsCommandActive(Command.UP) ||
                     _game.handlers[2].IsCommandActive(Command.UP) ||
                     _game.handlers[3].IsCommandActive(Command.UP) ||
                     _game.handlers[4].IsCommandActive(Command.UP))
            {
                _game.effects.PlayCue("Clank");
                // Adding 4 modulo 5 steps back one item and wraps: MONSTERS (0) becomes (0 + 4) %
                // 5 = 4, CANCEL.
                int move = ((int)current + 4) % 5;
                current = (GameplayOptionVal)move;
            }
            else if (_game.handlers[0].IsCommandActive(Command.DOWN) ||
                     _game.handlers[1].IsCommandActive(Command.DOWN) ||
                     _game.handlers[2].IsCommandActive(Command.DOWN) ||
                     _game.handlers[3].IsCommandActive(Command.DOWN) ||
                     _game.handlers[4].IsCommandActive(Command.DOWN))
            {
                _game.effects.PlayCue("Clank");
                // Steps forward one item and wraps: CANCEL (4) becomes (4 + 1) % 5 = 0, MONSTERS.
                int move = ((int)current + 1) % 5;
                current = (GameplayOptionVal)move;
            }

            return false;
        }
    }
}
