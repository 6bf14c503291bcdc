/*
 * Shows one texture, loaded once at construction through Program.Content, stretched into a fixed
 * rectangle and tinted by the base display's colour, which starts white.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace StealIth
{
    class PictureDisplay : GenericDisplay
    {
        Rectangle rect;
        Texture2D picture;
        public PictureDisplay(string pictureLocation, Rectangle rectangle)
            : base(Color.White)
        {
            picture = Program.Content.Load<Texture2D>(pictureLocation);
            this.rect = rectangle;
        }

        public override void Draw()
        {
            spritebatch.Draw(picture, rect, color);
        }
    }
}
