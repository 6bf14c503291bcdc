using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StealIth.Input;

namespace StealIth
{
    /// <summary>
    /// The XNA game. games is a stack of screens: only the last one is updated and drawn, and it
    /// draws whatever it lets show through beneath it itself.
    /// </summary>
    class MainApp : Game
    {
        public List<StealIthGame> games = new List<StealIthGame>();

        public MainApp()
        {
            // The level code assumes an 800x600 view.
            Program.graphics = new GraphicsDeviceManager(this);
            Program.graphics.PreferredBackBufferWidth = 800;
            Program.graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            Program.spriteBatch = new SpriteBatch(GraphicsDevice);
            Program.Content = Content;
            Program.safeArea = GraphicsDevice.Viewport.TitleSafeArea;
            Main.GlobCon.LoadGlobal(Content);

            Menu menu = new Menu(this, Content, Program.graphics, Program.spriteBatch);
            menu.Initialize();
            games.Add(menu);
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardManager.Update();
            GamePadManager.Update();
            MouseManager.Update();
            if (games.Count > 0) games.Last().Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            if (games.Count > 0) games.Last().Draw();
            base.Draw(gameTime);
        }
    }
}
