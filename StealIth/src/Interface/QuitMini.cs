/*
 * Shows a quit confirmation image over whatever the base MiniGame draws. While inputAllowed holds,
 * gamepad B or keyboard B or Y exits the whole application. Gamepad A or keyboard A or N instead
 * marks the minigame finished and won and shuts off further input. Gamepad buttons act on release,
 * but keys act while held down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using StealIth.Input;

namespace StealIth.Interface
{
    class QuitMini:MiniGame
    {
        Texture2D QuitMessage;
        /// <summary>
        /// Read from GlobCon when the object is built, so GlobCon.LoadGlobal must have run first.
        /// </summary>
        Texture2D fade = StealIth.Main.GlobCon.fade;
        public QuitMini(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            viewport = new Viewport();

        }
        protected override void LoadContent()
        {
            QuitMessage = Content.Load<Texture2D>(@"Interface\Quit\AreYouSure");
            base.LoadContent();
        }
        public override void Update(float time)
        {
            if (inputAllowed)
            {
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.B) || KeyboardManager.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.B) || KeyboardManager.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Y))
                    Program.app.Exit();

                if ( GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.A)|| KeyboardManager.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A) || KeyboardManager.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.N))
                {
                    Finished = true;
                    WonGame = true;
                    inputAllowed = false;
                }
            }
            base.Update(time);
        }

        public override void Draw()
        {
            base.Draw();

            spriteBatch.Begin();
            // Scale that stretches the image to the safe area's width.
            float imageResize = (float)safeArea.Width / QuitMessage.Width;

            // The image spans the full safe-area width and is centred vertically. For example, a
            // 640x200 image in a 1280x720 area scales by 2 to 400 pixels tall and starts at y =
            // (720 - 400) / 2 = 160. The left edge is 0, not safeArea.X.
            Rectangle box = new Rectangle(0, (int)(safeArea.Height - QuitMessage.Height * imageResize) / 2, safeArea.Width, (int)(QuitMessage.Height * imageResize));

            spriteBatch.Draw(QuitMessage, box, Color.White);

            spriteBatch.End();

        }

    }
}
