/*
 * Serves as the process entry point and holds shared handles (app, graphics, spriteBatch, Content,
 * safeArea, game) that other classes read as globals. Main clears game, then runs MainApp inside a
 * using block so that it is disposed when Run returns.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace StealIth
{
	static class Program
	{
		public static MainApp app;
        public static GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        public static ContentManager Content;
        public static Rectangle safeArea;
        public static MainGame game { get; set; }
		[STAThread]
		static void Main(string[] args)
		{
            game = null;
			using (app = new MainApp())
			{
				app.Run();
			}
		}
	}
}
