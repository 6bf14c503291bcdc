/*
 * Holds the display items of one page and reveals them in sequence: Update and Draw always handle
 * the first item, and handle each later item only once the item just before it reports finished.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StealIth.Input;
using StealIth.Main;
namespace StealIth.Interface
{
    class Page
    {
        /// <summary>
        /// Order matters: the first constructor puts pictures ahead of strings, so strings draw
        /// over pictures and wait for them to finish.
        /// </summary>
        protected List<GenericDisplay> items;
        /// <summary>
        /// Taken once at construction, so items added to the list later are never updated or drawn.
        /// </summary>
        protected int itemCount;
        protected float totalTime;

        public Page(StringDisplay[] _strings, PictureDisplay[] _pictures)
        {
            items = new List<GenericDisplay>();
            foreach (PictureDisplay picture in _pictures)
                items.Add(picture);
            foreach (StringDisplay str in _strings)
                items.Add(str);
            itemCount = items.Count;
        }
        public Page(GenericDisplay[] _items)
        {
            items = new List<GenericDisplay>();
            foreach (GenericDisplay item in _items)
                items.Add(item);
            itemCount = items.Count;
        }
        public Page(List<GenericDisplay> _items)
        {
            // Keeps the caller's list itself, not a copy.
            items = _items;
            itemCount = items.Count;
        }

        public virtual void Update(float time)
        {
            totalTime += time;
            for (int i = 0; i < itemCount; i++)
            {
                // Only the immediate predecessor is checked, so item i runs once item i-1 is
                // finished.
                if (i == 0)
                    items[i].Update(time);
                else if (items[i - 1].finished)
                    items[i].Update(time);
            }
        }
        public virtual void Draw()
        {
            for (int i = 0; i < itemCount; i++)
            {
                if (i == 0)
                    items[i].Draw();
                else if (items[i - 1].finished)
                    items[i].Draw();
            }
        }
    }
}
