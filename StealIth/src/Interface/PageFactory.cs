using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace StealIth.Interface
{
    /// <summary>
    /// Builds a page viewer from the text file Content\Pages\name.txt: a line of "---" starts a
    /// new page, and each line is typed out below the one before.
    /// </summary>
    static class PageFactory
    {
        public static PageDisplay GetPageDisplay(StealIthGame parent, string name)
        {
            string text;
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(System.IO.Path.Combine(parent.Content.RootDirectory, "Pages", name + ".txt"))))
                text = reader.ReadToEnd().Replace("\r", "");

            List<Page> pages = new List<Page>();
            foreach (string pageText in text.Split("---\n"))
            {
                List<GenericDisplay> items = new List<GenericDisplay>();
                string[] lines = pageText.TrimEnd('\n').Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    items.Add(new StringDisplayTypeWriter(lines[i], 40, new Vector2(60, 60 + i * 30), Color.White));
                pages.Add(new Page(items));
            }

            PageDisplay display = new PageDisplay(parent.parent, parent.Content, parent.graphics, parent.spriteBatch);
            display.Initialize(pages);
            return display;
        }
    }
}
