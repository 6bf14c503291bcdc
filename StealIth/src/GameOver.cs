/*
 * Shows a pulsing red game-over message in the safe area and waits for the player to leave. While
 * input is allowed, Update listens for Start or Back released on pad one, or Escape or Enter
 * pressed on the keyboard. It then drops the current level and this screen from the app's game
 * list, steps the episode back, and fades to the entry that remains. Draw measures the three
 * strings and stacks them below one another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using StealIth.Main;

namespace StealIth
{


    class GameOver : MiniGame
    {
        SpriteFont LargeFont;
        SpriteFont regularFont;

        public GameOver(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {

        }

        protected override void LoadContent()
        {

            // Both fonts must be loaded before Draw runs, because Draw measures the strings with
            // them.
            LargeFont = Content.Load<SpriteFont>("LargeFont");
            regularFont = Content.Load<SpriteFont>("TutorialFont");

            base.LoadContent();

        }


        public override void Update(float time)
        {
            if (inputAllowed)
            {
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Start) ||
                    GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Back) ||
                    KeyboardManager.IsKeyPressed(Keys.Escape) ||
                    KeyboardManager.IsKeyPressed(Keys.Enter))
                {
                    // Removes both the current level and this screen. The last remaining entry is
                    // then cast to EpisodeManager, so that type must be the one left on the stack.
                    Program.app.games.Remove(Program.game);
                    Program.app.games.Remove(this);
                    var episodeManager = (EpisodeManager)Program.app.games.Last();
                    // Moves the episode progress back by two before fading to it.
                    episodeManager.episode.progress -= 2;
                    // This runs after both removals, so Last() now returns the episode manager
                    // that is faded to.
                    Interface.FadeBetween.FadeSub(this, Program.app.games.Last());
                }
            }
            
            base.Update(time);
        }

        public override void Draw()
        {
            base.Draw();

            string text1 = "GameOver";
            string text2 = "You have died";
            string text3 = "Press Start or Back to exit level";

            Vector2 FontPos1 = LargeFont.MeasureString(text1);

            // Adding X to Width before halving centres the text correctly only when safeArea.X is
            // 0.
            Vector2 FontPos = new Vector2((safeArea.X + safeArea.Width - FontPos1.X) / 2, (safeArea.Y + safeArea.Height - FontPos1.Y) / 2);


            Vector2 FontPos2 = regularFont.MeasureString(text2);

            // The second line is centred on its own size, then moved down by the title's height so
            // the two lines do not overlap.
            Vector2 FontPos3 = new Vector2((safeArea.X + safeArea.Width - FontPos2.X) / 2, (safeArea.Y + safeArea.Height - FontPos2.Y) / 2 + FontPos1.Y);

            Vector2 FontPos4 = regularFont.MeasureString(text3);

            // The third line is moved down by the heights of both lines above it, which puts it
            // under the second line.
            Vector2 FontPos5 = new Vector2((safeArea.X + safeArea.Width - FontPos4.X) / 2, (safeArea.Y + safeArea.Height - FontPos4.Y) / 2 + FontPos1.Y + FontPos2.Y);

            // Cos(t / 2) / 2 ranges from -0.5 to 0.5, so the red channel pulses between 0 and 1.
            float blink = (float)Math.Cos(gameTime / 2) / 2;

            // Only the red channel changes, so the colour pulses between black and full red at
            // full opacity.
            Color color1 = new Color(0.5f + blink, 0.0f, 0.0f, 1.0f);

            // This batch starts after base.Draw, so the text is drawn over whatever the base class
            // draws.
            spriteBatch.Begin();

            spriteBatch.DrawString(LargeFont, text1, FontPos, color1);

            spriteBatch.DrawString(regularFont, text2, FontPos3, color1);
            
            spriteBatch.DrawString(regularFont, text3, FontPos5, color1);

            

            spriteBatch.End();
        }
    }
}
