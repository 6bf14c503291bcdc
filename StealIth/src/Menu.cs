/*
 * Runs the title menu: a stretched background, five option bands and a free-moving animated cursor
 * steered by the left thumbstick or arrow keys. Each Update finds which band lies under the
 * cursor, pulses that band's alpha, and on a released A or Enter fades to a new EpisodeManager,
 * the Help page or the quit minigame. Bands 0 and 4 load Images\null and trigger nothing. Back or
 * Escape also opens the quit minigame, and holding all four face buttons fades to the level
 * editor. LoadContent must run before Update or Draw, since the rectangles and textures it fills
 * are indexed there.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using StealIth.Input;
using StealIth.Interface;

namespace StealIth
{
    class Menu : StealIthGame
    {
        // Cursor
        Vector2 cursor;
        Texture2D[] cursorFrames;

        // Backgorund
        Texture2D background;

        // Static Menu Options
        Texture2D[] menuItems;
        Rectangle[] menuRect;

        // Selected Menu Options
        int selectedMenuItem;
        Color unSelectedMenu;
        Color SelectedMenu;

        // List of splishy screen things
        Texture2D Fade;

        // Constructor
        public Menu(
            MainApp _parent,
            ContentManager _Content,
            GraphicsDeviceManager _graphics,
            SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            // Alpha 128 draws the bands that are not under the cursor half transparent.
            this.unSelectedMenu = new Color(255, 255, 255, 128);
            this.SelectedMenu = new Color(255, 255, 255, 255);
            // -1 means the cursor is over no band.
            this.selectedMenuItem = -1;
        }

        // Load Content
        protected override void LoadContent()
        {
            // Load background and Cursor
            this.background = Content.Load<Texture2D>(@"Images\Menu\TitleScreen");  

            // Load Static Menu Options
            this.menuItems = new Texture2D[5];
            this.menuItems[0] = Content.Load<Texture2D>(@"Images\null");
            this.menuItems[1] = Content.Load<Texture2D>(@"Images\Menu\NewGame");
            this.menuItems[2] = Content.Load<Texture2D>(@"Images\Menu\Help");
            this.menuItems[3] = Content.Load<Texture2D>(@"Images\Menu\Quit");
            this.menuItems[4] = Content.Load<Texture2D>(@"Images\null");

            // Calculate positions for options
            Int32 posX = safeArea.Width / 8;
            Int32 posY;

            Int32 width = (safeArea.Width * 6) / 8;
            posY = safeArea.Height / 8;
            Int32 height = safeArea.Height / 8;

            this.menuRect = new Rectangle[5];

            for(Int32 i = 0; i < 5; i++)
            {
                this.menuRect[i] = new Rectangle(posX, posY * (i + 2), width, height);
            }

            // Set cusor position
            this.cursor.X = this.allArea.Width / 2;
            this.cursor.Y = this.allArea.Height / 2;

            // Load cursor Image
            this.cursorFrames = new Texture2D[3];
            this.cursorFrames[0] = Content.Load<Texture2D>(@"Images\Menu\Cursor1");
            this.cursorFrames[1] = Content.Load<Texture2D>(@"Images\Menu\Cursor2");
            this.cursorFrames[2] = Content.Load<Texture2D>(@"Images\Menu\Cursor3");

            // Load necry Fade
            this.Fade = Main.GlobCon.fade;

            base.LoadContent();
        }

        // Quit Game
        private void StartQuitMini()
        {
            // The minigame is initialized and linked back to this menu before being appended to
            // Program.app.games, so it joins the list of active screens above the menu.
            MiniGame _miniGame = new Interface.QuitMini(parent, Content, graphics, spriteBatch);
            _miniGame.Initialize();
            _miniGame.parentGame = this;
            Program.app.games.Add(_miniGame);
        }

        // Update the Option selector
        public override void Update(float time)
        {
            // Calculate all positions for things needing to change at runtime
            var delta = Math.Abs((float)(gameTime % 1) - 0.5f) * 96;

            var a1 = 255 - delta;

            // Update each part of the menu
            this.SelectedMenu = new Color(255, 255, 255, (int)a1);

            if (GamePadManager.IsButtonReleased(PlayerIndex.One, Input.GamePadButtons.Back) ||
                KeyboardManager.IsKeyReleased(Keys.Escape))
            {
                this.StartQuitMini();
            }

            // Reset the index for the currently selected menu
            this.selectedMenuItem = -1;

            // Update Cursor
            this.cursor.X += GamePadManager.GetThumbstick(PlayerIndex.One, Input.GamePadThumbSticks.Left).X * time * 500;
            this.cursor.Y -= GamePadManager.GetThumbstick(PlayerIndex.One, Input.GamePadThumbSticks.Left).Y * time * 500;

            if (KeyboardManager.IsKeyDown(Keys.Left))
                this.cursor.X -= time * 500;

            if (KeyboardManager.IsKeyDown(Keys.Right))
                this.cursor.X += time * 500;

            if (KeyboardManager.IsKeyDown(Keys.Up))
                this.cursor.Y -= time * 500;

            if (KeyboardManager.IsKeyDown(Keys.Down))
                this.cursor.Y += time * 500;

            // Determine what menu is selected
            for (Int32 i = 0; i < 5; i++)
            {
                // The comparisons are strict and the bands only touch at their edges, so at most
                // one band matches. A cursor exactly on a shared edge, such as y = 180, selects
                // none.
                if ((cursor.X > menuRect[i].X) && (cursor.X < menuRect[i].X + menuRect[i].Width))
                {
                    if ((cursor.Y > menuRect[i].Y) && (cursor.Y < menuRect[i].Y + menuRect[i].Height))
                    {
                        this.selectedMenuItem = i;
                    }
                }
            }

            // Options:
            if (GamePadManager.IsButtonReleased(PlayerIndex.One, Input.GamePadButtons.A) ||
                KeyboardManager.IsKeyReleased(Keys.Enter))
            {
                // Start Game
                if (selectedMenuItem == 1)
                {
                    Interface.FadeBetween.FadeStd(this, new EpisodeManager(this.parent, this.Content, this.graphics, this.spriteBatch));
                }
                // Help
                if (selectedMenuItem == 2)
                {
                    Interface.FadeBetween.FadeStd(this,
                        Interface.PageFactory.GetPageDisplay(this, "Help"));
                }
                // give up
                if (selectedMenuItem == 3)
                {
                    this.StartQuitMini();
                }
            }
            // All four face buttons must be down in the same frame for this to fire.
            if ((GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.Y)
                            && GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.X)
                            && GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.B)) && GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.A))
            {
                Interface.FadeBetween.FadeStd(this, new LevelEditor(parent, this.Content, this.graphics, this.spriteBatch));
            }
            // Clicking both sticks runs both motors at half strength; in any other frame vibration
            // is set back to zero.
            if (GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.RightStick) && GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.LeftStick))
            {
                GamePad.SetVibration(PlayerIndex.One, 0.5f, 0.5f);
            }
            else
                GamePad.SetVibration(PlayerIndex.One, 0.0f, 0.0f);

            // Update the old update
            base.Update(time);
        }

        // Draw the menu:
        public override void Draw()
        {
            // Clear out what we drew last frame
            this.graphics.GraphicsDevice.Clear(Color.Black);

            // Draw background
            this.spriteBatch.Begin();

            // The background is stretched to fill safeArea.
            this.spriteBatch.Draw(this.background, this.safeArea, Color.White);

            // Draw menu
            for (Int32 i = 0; i < 5; i++)
            {
                // Only the band under the cursor gets the pulsing colour computed in Update.
                if (this.selectedMenuItem == i)
                    this.spriteBatch.Draw(this.menuItems[i], this.menuRect[i], this.SelectedMenu);
                else
                    this.spriteBatch.Draw(this.menuItems[i], this.menuRect[i], this.unSelectedMenu);
            }
            
            // Draw cursor
            if ((gameTime % 1) < 0.25)
                this.spriteBatch.Draw(this.cursorFrames[0], this.cursor, Color.White);
            else
                if ((gameTime % 1) < 0.5)
                    this.spriteBatch.Draw(this.cursorFrames[1], this.cursor, Color.White);
                else
                    if ((gameTime % 1) < 0.75)
                        this.spriteBatch.Draw(this.cursorFrames[2], this.cursor, Color.White);
                    else
                        this.spriteBatch.Draw(this.cursorFrames[1], this.cursor, Color.White);

            this.spriteBatch.End();

            // Do the rest of the drawing
            base.Draw();
        }
    }
}
