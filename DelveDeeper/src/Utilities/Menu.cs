/*
 * Keeps an ordered, vertically stacked text menu whose entries each carry a callback, tracks a
 * wrapping selection, and draws itself centered in a padded box sized from the font. AddItem and
 * RemoveItem recompute that box from every entry's measured text. Each entry's hit rectangle is
 * filled in lazily by Draw and blanked whenever entries shift, so GetItemBounds returns Empty
 * until a Draw has run. SelectCurrentItem invokes the chosen entry's callback with its stored
 * argument, and Update cycles a four-step frame counter every 200 ms of game time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DelveDeeper.Utilities
{
    public class Menu : IEnumerable
    {
        /// <summary>
        /// Names keeps display order, and MenuItems maps each name to its callback, so names must
        /// be unique.
        /// </summary>
        Dictionary<string, MenuItem> MenuItems;
        List<string> Names;
        static int bufferSize = 10;
        static Color textColor = Color.Yellow;
        Rectangle bounds;
        SpriteFont font;
        Texture2D blankTexture;
        Texture2D dwarfTexture;
        int dwarfIndex;
        double mils;
        /// <summary>
        /// Parallel to Names; Empty means that entry's screen rectangle has not been computed yet.
        /// </summary>
        List<Rectangle> itemBounds;
        int resetCount;

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// Returns Empty for an index past the end or for an entry Draw has not yet laid out.
        /// </summary>
        public Rectangle GetItemBounds(int index)
        {
            if (index < itemBounds.Count)
                return itemBounds[index];
            return Rectangle.Empty;
        }

        public int Count
        {
            get { return Names.Count; }
        }

        /// <summary>
        /// Stays -1 until the first item is added; while items exist it is kept within 0..Count-1.
        /// </summary>
        public int currentElement = -1;

        public Menu(SpriteFont font, Texture2D blankTexture)
        {
            MenuItems = new Dictionary<string, MenuItem>();
            Names = new List<string>();
            itemBounds = new List<Rectangle>();
            this.font = font;
            this.blankTexture = blankTexture;
        }

        public Menu(SpriteFont font, Texture2D blankTexture, Texture2D dwarfTexture)
            : this(font, blankTexture)
        {
            this.dwarfTexture = dwarfTexture;
        }

        public void AddItem(string name, MenuHandler callback, object cbArg)
        {
            // Dictionary.Add throws on a duplicate name, before Names changes.
            MenuItems.Add(name, new MenuItem(callback, cbArg));
            Names.Add(name);
            if (currentElement == -1)
            {
                currentElement = 0;
            }

            int maxWidth = 0, totalHeight = 0;
            foreach (string item in this)
            {
                Vector2 textSize = font.MeasureString(item);
                maxWidth = (int)Math.Max(textSize.X, maxWidth);
                totalHeight += (int)textSize.Y;
            }


            // update the bounding rectangle
            bounds = new Rectangle(0, 0, maxWidth, totalHeight);
            // Inflate grows each side by bufferSize. Example: text 100 wide and 40 tall gives
            // Rectangle(-10, -10, 120, 60).
            bounds.Inflate(bufferSize, bufferSize);

            // The new entry starts as Empty and gets its rectangle on the next Draw.
            itemBounds.Add(Rectangle.Empty);
        }

        public void RemoveItem(string name)
        {
            // The index is taken before removal so the matching rectangle can be dropped; an
            // unknown name gives -1 and leaves the lists as they were.
            int removedIndex = Names.IndexOf(name);
            MenuItems.Remove(name);
            Names.Remove(name);
            if (removedIndex >= 0)
            {
                itemBounds.RemoveAt(removedIndex);
                // Every cached rectangle is blanked because later lines move up and the box may
                // narrow; Draw recomputes them.
                for (int i = 0; i < itemBounds.Count; i++)
                    itemBounds[i] = Rectangle.Empty;
            }
            // Clamps the selection. When the menu becomes empty this gives -1, which the next
            // check turns into 0.
            if (currentElement >= Names.Count)
            {
                currentElement = Names.Count - 1;
            }
            if (currentElement == -1)
            {
                currentElement = 0;
            }

            int maxWidth = 0, totalHeight = 0;
            foreach (string item in this)
            {
                Vector2 textSize = font.MeasureString(item);
                maxWidth = (int)Math.Max(textSize.X, maxWidth);
                totalHeight += (int)textSize.Y;
            }


            // update the bounding rectangle
            bounds = new Rectangle(0, 0, maxWidth, totalHeight);
            bounds.Inflate(bufferSize, bufferSize);
        }

        public void Next()
        {
            if (Names.Count == 0)
                return;

            // Wraps from the last entry to the first; Previous wraps the other way.
            currentElement++;
            if (currentElement >= Names.Count)
            {
                currentElement = 0;
            }
        }

        public void Previous()
        {
            if (Names.Count == 0)
                return;

            currentElement--;
            if (currentElement < 0)
            {
                currentElement = Names.Count - 1;
            }
        }

        public void Reset()
        {
            // Counted even when the menu is already empty, in which case nothing else changes.
            resetCount++;
            if (Names.Count == 0)
                return;

            currentElement = 0;
            MenuItems.Clear();
            Names.Clear();
            itemBounds.Clear();
            bounds = Rectangle.Empty;
        }

        public void SelectCurrentItem()
        {
            if (Names.Count == 0)
                return;

            // Calls the selected entry's callback with the argument stored by AddItem.
            MenuItem item = MenuItems[Names[currentElement]];
            item.callback(item.cbArg);
        }

        public string ActiveItem
        {
            get
            {
                if (Names.Count == 0)
                    return "";

                return Names[currentElement];
            }
        }

        public void Update(GameTime gt)
        {
            // Accumulates elapsed time. Each time it passes 200 ms, dwarfIndex steps through 0-3
            // and the leftover time is dropped.
            mils += gt.ElapsedGameTime.TotalMilliseconds;
            if (mils > 200)
            {
                dwarfIndex += 1;
                dwarfIndex %= 4;
                mils = 0;
            }
        }

        public int CurrentElement
        {
            get { return currentElement; }
        }

        public void Draw(SpriteBatch sb, Vector2 position)
        {
            // Opens and closes its own batch, so it must not be called while another Begin is
            // pending on the same SpriteBatch.
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Vector2 textPosition;
            int yOffset = bufferSize;
            int idIndex = 0;
            foreach (string item in this)
            {
                Vector2 textSize = font.MeasureString(item);
                // Each line is centered in the box width and stacked downward from bufferSize; the
                // selected one is yellow and the others black.
                sb.DrawString(font, item, position + new Vector2((bounds.Width - textSize.X) / 2, yOffset), item == ActiveItem ? textColor : Color.Black);

                // Only Empty slots are filled, so a later Draw at another position keeps the first
                // rectangles until RemoveItem blanks them.
                if (itemBounds[idIndex] == Rectangle.Empty)
                {
                    itemBounds[idIndex] = new Rectangle((int)(position.X + ((bounds.Width - textSize.X) / 2)), (int)(position.Y + yOffset), (int)textSize.X, (int)textSize.Y);
                }
                yOffset += (int)textSize.Y;
                idIndex++;
            }

            sb.End();
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates names in insertion order, which is the order the foreach loops above walk.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Names.GetEnumerator();
        }

        #endregion
    }
}
