/*
 * Acts as a minimal minigame: it sets a viewport over the middle of the safe area, ends the game
 * as won when the first gamepad's Y button is released while input is allowed, and leaves loading
 * and drawing to MiniGame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using StealIth.Main;

namespace StealIth
{
    class TestGame : MiniGame
    {


        public TestGame(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            viewport = new Viewport();
            // The viewport covers the central half of safeArea each way; a 1280 × 720 area at the
            // origin gives position 320, 180 and size 640 × 360.
            Rectangle MiniGameRect = new Rectangle(safeArea.X + safeArea.Width/4,
                                                    safeArea.Y + safeArea.Height/4,
                                                    safeArea.Width/2,
                                                    safeArea.Height/2);
            viewport.X = MiniGameRect.X;
            viewport.Y = MiniGameRect.Y;
            viewport.Width = MiniGameRect.Width;
            viewport.Height = MiniGameRect.Height;
        }



        protected override void LoadContent()
        {



            base.LoadContent();

        }

 

        public override void Update(float time)
        {

            if (inputAllowed)
            {
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Y))
                {
                    Finished = true;
                    WonGame = true;
                    // Clearing inputAllowed makes later releases do nothing.
                    inputAllowed = false;
                }
            }



            base.Update(time);
        }

        public override void Draw()
        {
            base.Draw();

            

            
        }
    }
}
