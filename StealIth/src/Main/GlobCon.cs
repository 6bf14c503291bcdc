/*
 * Holds shared textures and a font, loaded once by LoadGlobal and read by other classes. Cursor
 * and QuitMini read these fields when they are constructed, so LoadGlobal must run before those
 * objects exist. Required holds three textures at indexes 0 to 2.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace StealIth.Main
{
    static class GlobCon
    {
        public static Texture2D fade;
        public static Texture2D editCursor;
        public static Texture2D[] Required;
        public static SpriteFont tutorialFont;

        public static void LoadGlobal(ContentManager Content)
        {
            fade = Content.Load<Texture2D>(@"Images\Menu\Fade");
            editCursor = Content.Load<Texture2D>(@"Level\cursor");
            Required = new Texture2D[3];
            Required[0]= Content.Load<Texture2D>(@"Level\Aids\Required 1");
            Required[1] = Content.Load<Texture2D>(@"Level\Aids\Required 2");
            Required[2] = Content.Load<Texture2D>(@"Level\Aids\Required 3");
            tutorialFont = Content.Load<SpriteFont>("TutorialFont");
        }
    }
}
