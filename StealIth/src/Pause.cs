/*
 * Shows a pause overlay over the running level. While inputAllowed holds, Start or the Pause key
 * marks it finished and won and blocks further input. Back or Escape keeps only the first entry of
 * Program.app.games, empties the list and fades to that entry. Draw centres a title and two help
 * lines, places the level's name and description just above the title, and repeats the title and
 * help lines at half alpha on a small moving offset. It reads Program.game.level, so a MainGame
 * must be registered.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using StealIth.Input;

namespace StealIth
{
    class Pause : MiniGame
    {
        SpriteFont LargeFont;
        SpriteFont regularFont;

        public Pause(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
        }

        protected override void LoadContent()
        {
            LargeFont = Content.Load<SpriteFont>("LargeFont");
            regularFont = Content.Load<SpriteFont>("TutorialFont");

            base.LoadContent();
        }
        public override void Update(float time)
        {
            if (inputAllowed)
            {
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Start) || KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Pause))
                {
                    //Pop myself off as the game
                    Finished = true;
                    WonGame = true;
                    inputAllowed = false;
                }

                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Back) || KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Escape))
                {
                    // The earliest game in the list survives as the fade target; every entry, this
                    // overlay included, is dropped from the list first.
                    StealIthGame oldGame = Program.app.games.First();
                    Program.app.games.Clear();
                    Interface.FadeBetween.FadeStd(this, oldGame);
                }
                
            }


            base.Update(time);
        }
        public override void Draw()
        {
            base.Draw();

            string heading = "Paused";
            Vector2 origin = LargeFont.MeasureString(heading);
            // Centring is computed from the safe area's far edges: with a 0,0,1280,720 area and a
            // 200x60 title, pos is (540, 330).
            Vector2 pos = new Vector2((safeArea.X+safeArea.Width-origin.X)/2,
                (safeArea.Y + safeArea.Height-origin.Y)/2);

            string heading2 = "Press Start to resume";
            Vector2 origin2 = regularFont.MeasureString(heading2);
            Vector2 pos2 = new Vector2((safeArea.X + safeArea.Width - origin2.X) / 2,
                (safeArea.Y + safeArea.Height - origin2.Y) / 2+origin.Y);

            string heading3 = "Press Back to exit level";
            Vector2 origin3 = regularFont.MeasureString(heading3);
            Vector2 pos3 = new Vector2((safeArea.X + safeArea.Width - origin3.X) / 2,
                (safeArea.Y + safeArea.Height - origin3.Y) / 2+origin.Y+origin2.Y);

            //Level Desricption
            string heading4 = Program.game.level.name+":\n"+Program.game.level.levelDescription;
            Vector2 origin4 = regularFont.MeasureString(heading4);
            // Uses the title's height, so the bottom of the description meets the top of the
            // title.
            Vector2 pos4 = new Vector2((safeArea.X + safeArea.Width - origin4.X) / 2,
                (safeArea.Y + safeArea.Height - origin.Y) / 2-origin4.Y);

            Color colour = new Color(1f, 1f, 0, 1f);
            Color colour2 = new Color(1f, 1f, 0, 0.5f);


            spriteBatch.Begin();

            //draw title
            spriteBatch.DrawString(LargeFont, heading, pos, colour);

            spriteBatch.DrawString(regularFont, heading2, pos2, colour);
            spriteBatch.DrawString(regularFont, heading3, pos3, colour);
            spriteBatch.DrawString(regularFont, heading4, pos4, colour);

            // The offset circles with a 2-pixel radius once every 2π seconds of gameTime, giving
            // the half-alpha copies a shimmer; the description isn't repeated.
            Vector2 offset = new Vector2((float)Math.Sin(gameTime) * 2, (float)Math.Cos(gameTime) * 2);
            spriteBatch.DrawString(LargeFont, heading, pos + offset, colour2);
            spriteBatch.DrawString(regularFont, heading2, pos2 + offset, colour2);
            spriteBatch.DrawString(regularFont, heading3, pos3 + offset, colour2);

            spriteBatch.End();
        }

    }
}
