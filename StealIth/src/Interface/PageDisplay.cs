/*
 * Shows a series of pages one at a time and lets player one flip between them with the left stick,
 * D-pad, arrow keys or shoulder buttons, then removes itself and fades to the game beneath it on a
 * quit input. Initialize must be given the pages before Update or Draw run, since both index the
 * list by currentPage. Each Update advances only the current page, turns input into at most one
 * page turn, and keeps currentPage within 0..pageCount-1. Draw renders that page plus two arrows
 * that dim briefly after a turn and stay dimmed at either end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using GamePadThumbSticks = StealIth.Input.GamePadThumbSticks;
using StealIth.Main;
namespace StealIth.Interface
{
    class PageDisplay : StealIthGame
    {
        List<Page> pages;
        int pageCount;
        int currentPage = 0;
        /// <summary>
        /// Accumulated left-stick push; crossing 0.3 either way turns a page. Both terms are scaled
        /// by the stick's sign, so it holds still while the stick is centred. Example: full right
        /// deflection (X = 1) over a 0.1 step adds 0.5 - 0.025 = 0.475, which turns the page and is
        /// then pulled back by 0.5 to -0.025.
        /// </summary>
        float stickPower = 0;
        /// <summary>
        /// Dim amount of each arrow: 0 draws it white, 0.5 at half brightness.
        /// </summary>
        float leftGlow = 0.5f, rightGlow = 0.5f;
        /// <summary>
        /// drawArrows set to false hides both arrows; anyQuit adds Start, A, B, X and Y to the quit
        /// inputs.
        /// </summary>
        public bool drawArrows = true, anyQuit = false;

        Texture2D LeftArrow, RightArrow;

        public PageDisplay(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
        }

        protected override void LoadContent()
        {
            LeftArrow = Content.Load<Texture2D>("Images\\Menu\\HelpLeft");
            RightArrow = Content.Load<Texture2D>("Images\\Menu\\HelpRight");
        }
        /// <summary>
        /// Copies the array into a new list, while the List overload keeps the caller's list; both
        /// record the count once and then run the parameterless Initialize.
        /// </summary>
        public void Initialize(Page[] _pages)
        {
            pageCount = _pages.Count();
            pages = new List<Page>();
            foreach (Page page in _pages)
                pages.Add(page);
            Initialize();
        }
        public void Initialize(List<Page> _pages)
        {
            pageCount = _pages.Count();
            pages = _pages;
            Initialize();
        }

        public override void Update(float time)
        {
            pages[currentPage].Update(time);

            #region Input
            float joystickX = GamePadManager.GetThumbstick(PlayerIndex.One, GamePadThumbSticks.Left).X;

            bool moveLeft = GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Left) || KeyboardManager.IsKeyPressed(Keys.Left);
            bool moveRight = GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Right) || KeyboardManager.IsKeyPressed(Keys.Right);

            bool previousPage = GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.LeftShoulder);
            bool nextPage = GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.RightShoulder);

            // joystick
            stickPower += Math.Sign(joystickX) * ((joystickX * joystickX) * time * 5) + Math.Sign(joystickX) * -0.25f * time;

            
            // Glows fall by the time step and stop at zero, so an arrow is back to white half a
            // time unit after a turn.
            leftGlow -= time;
            if (leftGlow < 0)
                leftGlow = 0;
            rightGlow -= time;
            if (rightGlow < 0)
                rightGlow = 0;

            // A rightward input wins when both directions arrive in the same update.
            if (stickPower > 0.3f || moveRight || nextPage)
            {
                currentPage++;
                rightGlow = 0.5f;
            }
            else if (stickPower < -0.3f || moveLeft || previousPage)
            {
                currentPage--;
                leftGlow = 0.5f;
            }
            // Applied after the turn so the arrow at an end of the list stays dimmed whatever the
            // decay.
            if(currentPage == 0) leftGlow = 0.5f;
            if(currentPage == pageCount - 1) rightGlow = 0.5f;

            // Taking back half a unit makes a held stick build up again before the next page
            // turns.
            if (Math.Abs(stickPower) > 0.3f)
            {
                stickPower -= 0.5f * Math.Sign(stickPower);
            }
            // Clamping comes after the glow checks, so a turn past either end still dims that
            // arrow and is then undone.
            if (currentPage > pageCount - 1)
                currentPage = pageCount - 1;
            if (currentPage < 0)
                currentPage = 0;
            #endregion
            bool quit = false;
            if(anyQuit)
            {
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Back)
                    || KeyboardManager.IsKeyPressed(Keys.Escape)
                    || KeyboardManager.IsKeyPressed(Keys.Enter);
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Start);
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.A);
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.B);
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.X);
                quit |= GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Y);
            }
            else
                quit = GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Back)
                    || KeyboardManager.IsKeyPressed(Keys.Escape)
                    || KeyboardManager.IsKeyPressed(Keys.Enter);
            if (quit)
            {
                // Removing this screen first makes Last() return the game beneath it, which
                // FadeSub fades to.
                Program.app.games.Remove(this);
                FadeBetween.FadeSub(this, Program.app.games.Last());
            }
            base.Update(time);
        }
        public override void Draw()
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            // The page draws inside this batch, between Begin and End.
            pages[currentPage].Draw();

            // The tint is the inverted glow: glow 0.5 gives grey 0.5, glow 0 gives white.
            float lg = 1 - leftGlow, rg = 1 - rightGlow;
            Color leftColour = new Color(lg, lg, lg), rightColour = new Color(rg, rg, rg);

            
            if (drawArrows)
            {
                // Arrows sit at the bottom-left and bottom-right of the safe area's size, drawn at
                // texture size.
                spriteBatch.Draw(LeftArrow, new Rectangle(0, safeArea.Height - LeftArrow.Height, LeftArrow.Width, LeftArrow.Height), leftColour);
                spriteBatch.Draw(RightArrow, new Rectangle(safeArea.Width - RightArrow.Width, safeArea.Height - RightArrow.Height, RightArrow.Width, RightArrow.Height), rightColour);
            }

            spriteBatch.End();

            base.Draw();
        }
    }
}
