/*
 * Shows a volume options screen with three ten-step level bars (master, music, effects) and an
 * Accept/Cancel pair, and edits the volumes held in the game's options as the user clicks or
 * presses commands. Draw lays out the rows and records each row's hit rectangle in fields. Update
 * then hit-tests the mouse against those rectangles and reads the command handlers, so Draw must
 * have run at least once before the mouse can hit anything. One selection value is shared by both
 * input paths and by Draw: hovering moves it, commands move it, and Draw highlights it. Leaving
 * the screen is reported through the Ok and Cancel callbacks.
 */
namespace DelveDeeper.Utilities
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using static global::DelveDeeper.Utilities.Sound;

    public class AudioMenu
    {
        /// <summary>
        /// Signature of the completion callbacks; the argument is the object registered with the
        /// callback, passed back unchanged when it fires.
        /// </summary>
        public delegate void OptionsCompleteMethod(object arg);
        /// <summary>
        /// Gates only the mouse hit-testing in Update; command-handler input is still read when
        /// this is false.
        /// </summary>
        public bool allowCursorInput = true;

        private enum OptionVal
        {
            MASTER,
            MUSIC,
            EFFECTS,
            ACCEPT,
            CANCEL
        }

        /// <summary>
        /// Selected row; starts at MASTER, the enum's zero value. Up and Down step it modulo 5, so
        /// the enum members must stay numbered 0 to 4 in screen order.
        /// </summary>
        private OptionVal current;
        private DelveDeeper _game;
        /// <summary>
        /// Both callbacks are invoked directly in Update, so they need to be set before the first
        /// Update that can choose Accept or Cancel.
        /// </summary>
        private OptionsCompleteMethod CancelEvent;
        private Object CancelArg;
        private OptionsCompleteMethod OkEvent;
        private Object OkArg;

        // mouse input support
        private Rectangle masterVolumeBounds;
        private Rectangle musicBounds;
        private Rectangle effectBounds;
        private Rectangle acceptBounds;
        private Rectangle cancelBounds;
        /// <summary>
        /// Cursor position this Update and the previous one; a hover changes the selection only
        /// when these differ, so a pointer resting over a row doesn't undo command navigation.
        /// </summary>
        private Point currMouse;
        private Point prevMouse;

        public AudioMenu(DelveDeeper game)
        {
            _game = game;
        }

        // event callbacks

        public void SetCancelCallback(OptionsCompleteMethod evt, Object cbArg)
        {
            this.CancelEvent = evt;
            this.CancelArg = cbArg;
        }

        public void SetOkCallback(OptionsCompleteMethod evt, Object cbArg)
        {
            this.OkEvent = evt;
            this.OkArg = cbArg;
        }

        // rendering and IO

        public void Draw(GraphicsDevice device, string HeaderText)
        {
            // The bar column starts a third of the way into the title-safe width and is 28
            // segments wide: ten bars one segment wide, placed three segments apart, end at 9*3+1
            // = 28. With a 1200-pixel safe width, selectorW is 400, a segment is 14 after integer
            // division, and the last bar spans 778 to 792 past the left edge.
            int selectorW = _game.TitleSafeArea.Width / 3;
            int selectorSegmentW = selectorW / 28;
            Vector2 size = _game.menuFont.MeasureString(HeaderText);

            // The header is centred on the full viewport width and placed 40 pixels below the top
            // of the title-safe area.
            Vector2 origin = new Vector2(
                (_game.Viewport.Width - size.X) / 2,
                _game.TitleSafeArea.Top + 40);

            _game.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            _game.spriteBatch.DrawString(
                _game.menuFont,
                HeaderText,
                origin,
                Color.Black);
            // Each line moves the pen down by its text height plus a 10-pixel gap.
            origin.Y += size.Y + 10;


            size = _game.smallMenuFont.MeasureString("Master Volume");
            origin.X = (device.Viewport.Width - size.X) / 2;

            _game.spriteBatch.DrawString(
                _game.smallMenuFont,
                "Master Volume",
                origin,
                current == OptionVal.MASTER ? Color.Yellow : Color.SaddleBrown);

            origin.Y += size.Y + 10;

            // Bar i is lit when i <= MasterVolume, so volume 0 still lights the first bar and 9
            // lights all ten.
            for (int i = 0; i < 10; i++)
            {
                _game.spriteBatch.Draw(
                    _game.blankTexture,
                    new Rectangle(
                    _game.TitleSafeArea.Left + selectorW + 3 * selectorSegmentW * i,
                    (int)origin.Y,
                    selectorSegmentW,
                    (int)size.Y),
                    i <= _game.options.MasterVolume ? Color.Yellow : Color.Gray);
            }

            // The hit rectangle spans the full 28-segment column. It starts one text height above
            // the bar row, taking in most of the label line, and its height of 2*size.Y+10 carries
            // it down through the bar and the gap below.
            masterVolumeBounds = new Rectangle(
                _game.TitleSafeArea.Left + selectorW,
                (int)(origin.Y - size.Y),
                selectorSegmentW * 28,
                (int)(2 * size.Y + 10));

            origin.Y += size.Y + 10;


            size = _game.smallMenuFont.MeasureString("Music");
            origin.X = (device.Viewport.Width - size.X) / 2;

            _game.spriteBatch.DrawString(
                _game.smallMenuFont,
                "Music",
                origin,
                current == OptionVal.MUSIC ? Color.Yellow : Color.SaddleBrown);

            origin.Y += size.Y + 10;

            for (int i = 0; i < 10; i++)
            {
                _game.spriteBatch.Draw(
                    _game.blankTexture,
                    new Rectangle(
                    _game.TitleSafeArea.Left + selectorW + 3 * selectorSegmentW * i,
                    (int)origin.Y,
                    selectorSegmentW,
                    (int)size.Y),
                    i <= _game.options.MusicVolume ? Color.Yellow : Color.Gray);
            }

            // Same geometry as the master row's rectangle, so a click anywhere in this band
            // adjusts the music level.
            musicBounds = new Rectangle(
                _game.TitleSafeArea.Left + selectorW,
                (int)(origin.Y - size.Y),
                selectorSegmentW * 28,
                (int)(2 * size.Y + 10));

            origin.Y += size.Y + 10;


            size = _game.smallMenuFont.MeasureString("Effects");
            origin.X = (device.Viewport.Width - size.X) / 2;

            _game.spriteBatch.DrawString(
                _game.smallMenuFont,
                "Effects",
                origin,
                current == OptionVal.EFFECTS ? Color.Yellow : Color.SaddleBrown);

            origin.Y += size.Y + 10;

            for (int i = 0; i < 10; i++)
            {
                _game.spriteBatch.Draw(
                    _game.blankTexture,
                    new Rectangle(
                    _game.TitleSafeArea.Left + selectorW + 3 * selectorSegmentW * i,
                    (int)origin.Y,
                    selectorSegmentW,
                    (int)size.Y),
                    i <= _game.options.EffectVolume ? Color.Yellow : Color.Gray);
            }

            effectBounds = new Rectangle(
                _game.TitleSafeArea.Left + selectorW,
                (int)(origin.Y - size.Y),
                selectorSegmentW * 28,
                (int)(2 * size.Y + 10));


            origin.Y += size.Y + 10;

            // Accept and Cancel are centred as one block: both word widths plus one text height
            // (size.Y) as the gap between them.
            size = _game.smallMenuFont.MeasureString("Accept");
            float optionWidth = size.Y;

            optionWidth += size.X;
            optionWidth += _game.smallMenuFont.MeasureString("Cancel").X;
            float xStart = (_game.Viewport.Width - optionWidth) / 2;

            origin.X = xStart;
            _game.spriteBatch.DrawString(
                _game.smallMenuFont,
                "Accept",
                origin,
                current == OptionVal.ACCEPT ? Color.Yellow : Color.Black);

            // The hit area starts one text height left of the word, so the gap before it also
            // counts as part of the button.
            acceptBounds = new Rectangle(
                (int)(origin.X - size.Y), (int)origin.Y,
                (int)(size.X + size.Y), (int)size.Y);

            // Cancel begins after Accept's width plus the one-text-height gap.
            xStart += size.X + size.Y;
            origin.X = xStart;

            _game.spriteBatch.DrawString(
                _game.smallMenuFont,
                "Cancel",
                origin,
                current == OptionVal.CANCEL ? Color.Yellow : Color.Black);

            cancelBounds = new Rectangle(
                (int)(origin.X - size.Y), (int)origin.Y,
                (int)(size.X + size.Y), (int)size.Y);

            _game.spriteBatch.End();
        }

        /// <summary>
        /// Handles one frame of input. It returns true only when a mouse click was acted on, and
        /// then skips command input for that frame; every command-handler path returns false,
        /// including those that fire OkEvent or CancelEvent.
        /// </summary>
        public bool Update(GameTime gametime)
        {
            // The history is shifted before the new position is read; the movement tests below
            // compare these two points.
            prevMouse.X = currMouse.X;
            prevMouse.Y = currMouse.Y;
            currMouse.X = _game.cursor.GetLocation().X;
            currMouse.Y = _game.cursor.GetLocation().Y;

            if (allowCursorInput == true)
            {
                // Hit tests use the raw mouse state, while the movement check uses the game
                // cursor's location.
                int X = _game.mouseState.X;
                int Y = _game.mouseState.Y;

                // The rectangles come from the last Draw. Before any Draw they are zero-sized and
                // contain no point, so none of these branches match.
                if (acceptBounds.Contains(X, Y))
                {
                    if (prevMouse.X != currMouse.X || prevMouse.Y != currMouse.Y)
                        current = OptionVal.ACCEPT;

                    // The button is read as a level, not a press edge, so each Update while it is
                    // held acts again.
                    if (_game.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        OkEvent(OkArg);
                        return true;
                    }
                }
                else if (cancelBounds.Contains(X, Y))
                {
                    if (prevMouse.X != currMouse.X || prevMouse.Y != currMouse.Y)
                        current = OptionVal.CANCEL;

                    if (_game.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        CancelEvent(CancelArg);
                        return true;
                    }
                }
                else if (masterVolumeBounds.Contains(X, Y))
                {
                    // For the volume rows the click is checked before the hover. A click on a row
                    // that isn't selected changes the level without moving the selection.
                    if (_game.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // A click cycles through 0 to 9 and wraps, so 9 becomes 0; the Left and
                        // Right commands clamp instead.
                        if (_game.options.MasterVolume < 9)
                            _game.options.MasterVolume += 1;
                        else
                            _game.options.MasterVolume = 0;

                        _game.effects.PlayCue("Clank");
                        return true;
                    }
                    else if (prevMouse.X != currMouse.X || prevMouse.Y != currMouse.Y)
                        current = OptionVal.MASTER;
                }
                else if (musicBounds.Contains(X, Y))
                {
                    if (_game.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        if (_game.options.MusicVolume < 9)
                            _game.options.MusicVolume += 1;
                        else
                            _game.options.MusicVolume = 0;

                        _game.music.PlayCue("Clank");
                        return true;
                    }
                    else if (prevMouse.X != currMouse.X || prevMouse.Y != currMouse.Y)
                        current = OptionVal.MUSIC;
                }
                else if (effectBounds.Contains(X, Y))
                {
                    if (_game.mouseState.LeftButton == ButtonState.Pressed)
                    {
                        if (_game.options.EffectVolume < 9)
                            _game.options.EffectVolume += 1;
                        else
                            _game.options.EffectVolume = 0;

                        MenuSounds.SoundFXUp.Play();
                        return true;
                    }
                    else if (prevMouse.X != currMouse.X || prevMouse.Y != currMouse.Y)
                        current = OptionVal.EFFECTS;
                }
            }
            // user key input
            if (_game.handlers[0].IsCommandActive(Command.SELECT)
                || _game.handlers[1].IsCommandActive(Command.SELECT)
                || _game.handlers[2].IsCommandActive(Command.SELECT)
                || _game.handlers[3].IsCommandActive(Command.SELECT)
                || _game.handlers[4].IsCommandActive(Command.SELECT))
            {
                // Any of the five handlers can trigger a command, and only the first match in the
                // order Select, Cancel, Right, Left, Up, Down is handled per Update. Select on a
                // volume row cycles with wrap like a click; on Accept or Cancel it fires the
                // matching callback.
                switch (current)
                {
                    case OptionVal.MASTER:
                        _game.effects.PlayCue("Clank");
                        if (_game.options.MasterVolume < 9)
                            _game.options.MasterVolume += 1;
                        else
                            _game.options.MasterVolume = 0;
                        break;
                    case OptionVal.MUSIC:
                        _game.music.PlayCue("Clank");
                        if (_game.options.MusicVolume < 9)
                            _game.options.MusicVolume += 1;
                        else
                            _game.options.MusicVolume = 0;
                        break;
                    case OptionVal.EFFECTS:
                        MenuSounds.SoundFXUp.Play();
                        if (_game.options.EffectVolume < 9)
                            _game.options.EffectVolume += 1;
                        else
                            _game.options.EffectVolume = 0;
                        break;
                    case OptionVal.ACCEPT:
                        MenuSounds.Select.Play();
                        OkEvent(OkArg);
                        break;
                    case OptionVal.CANCEL:
                        MenuSounds.Cancel.Play();
                        CancelEvent(CancelArg);
                        break;
                }
            }
            else if (_game.handlers[0].IsCommandActive(Command.CANCEL)
                || _game.handlers[1].IsCommandActive(Command.CANCEL)
                || _game.handlers[2].IsCommandActive(Command.CANCEL)
                || _game.handlers[3].IsCommandActive(Command.CANCEL)
                || _game.handlers[4].IsCommandActive(Command.CANCEL))
            {
                MenuSounds.Cancel.Play();
                CancelEvent(CancelArg);
            }
            else if (_game.handlers[0].IsCommandActive(Command.RIGHT)
                || _game.handlers[1].IsCommandActive(Command.RIGHT)
                || _game.handlers[2].IsCommandActive(Command.RIGHT)
                || _game.handlers[3].IsCommandActive(Command.RIGHT)
                || _game.handlers[4].IsCommandActive(Command.RIGHT))
            {
                // Right and Left clamp to 0..9 instead of wrapping, and do nothing while Accept or
                // Cancel is selected.
                switch (current)
                {
                    case OptionVal.MASTER:
                        _game.effects.PlayCue("Clank");
                        _game.options.MasterVolume = Math.Min(_game.options.MasterVolume + 1, 9);
                        break;
                    case OptionVal.MUSIC:
                        _game.music.PlayCue("Clank");
                        _game.options.MusicVolume = Math.Min(_game.options.MusicVolume + 1, 9);
                        break;
                    case OptionVal.EFFECTS:
                        MenuSounds.SoundFXUp.Play();
                        _game.options.EffectVolume = Math.Min(_game.options.EffectVolume + 1, 9);
                        break;
                }
            }
            else if (_game.handlers[0].IsCommandActive(Command.LEFT)
                || _game.handlers[1].IsCommandActive(Command.LEFT)
                || _game.handlers[2].IsCommandActive(Command.LEFT)
                || _game.handlers[3].IsCommandActive(Command.LEFT)
                || _game.handlers[4].IsCommandActive(Command.LEFT))
            {
                switch (current)
                {
                    case OptionVal.MASTER:
                        _game.effects.PlayCue("Clank");
                        _game.options.MasterVolume = Math.Max(_game.options.MasterVolume - 1, 0);
                        break;
                    case OptionVal.MUSIC:
                        _game.music.PlayCue("Clank");
                        _game.options.MusicVolume = Math.Max(_game.options.MusicVolume - 1, 0);
                        break;
                    case OptionVal.EFFECTS:
                        MenuSounds.SoundFXDown.Play();
                        _game.options.EffectVolume = Math.Max(_game.options.EffectVolume - 1, 0);
                        break;
                }
            }
            else if (_game.handlers[0].IsCommandActive(Command.UP)
                || _game.handlers[1].IsCommandActive(Command.UP)
                || _game.handlers[2].IsCommandActive(Command.UP)
                || _game.handlers[3].IsCommandActive(Command.UP)
                || _game.handlers[4].IsCommandActive(Command.UP))
            {
                MenuSounds.Prev.Play();
                // Adding 4 modulo 5 steps back one with wrap-around: MASTER (0) becomes (0+4)%5 =
                // 4, CANCEL.
                current = (OptionVal)(((int)current + 4) % 5);
            }
            else if (_game.handlers[0].IsCommandActive(Command.DOWN)
                || _game.handlers[1].IsCommandActive(Command.DOWN)
                || _game.handlers[2].IsCommandActive(Command.DOWN)
                || _game.handlers[3].IsCommandActive(Command.DOWN)
                || _game.handlers[4].IsCommandActive(Command.DOWN))
            {
                MenuSounds.Next.Play();
                // CANCEL (4) wraps forward to (4+1)%5 = 0, MASTER.
                current = (OptionVal)(((int)current + 1) % 5);
            }

            return false;
        }
    }
}
