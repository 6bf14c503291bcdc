/*
 * A base screen for the app's game list. The constructor copies the shared app, content, graphics
 * and sprite batch and reads the safe area and the viewport bounds. Initialize runs LoadContent,
 * and Update adds each frame's seconds to gameTime, so an override must call the base to keep that
 * count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace StealIth
{
    /// <summary>
    /// One screen on the app's game list. gameTime counts the seconds it has been updated.
    /// </summary>
    class StealIthGame
    {
        public MainApp parent;
        public ContentManager Content;
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        public Rectangle safeArea;
        public Rectangle allArea;
        public float gameTime;

        public StealIthGame(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
        {
            parent = _parent;
            Content = _Content;
            graphics = _graphics;
            spriteBatch = _spriteBatch;
            safeArea = Program.safeArea;
            // allArea is the whole viewport, which MiniGame fills with its dimming fade.
            allArea = _graphics.GraphicsDevice.Viewport.Bounds;
        }

        public virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        public virtual void Update(float time)
        {
            // time is seconds per frame, so at a sixtieth of a second, 60 updates add 1 to
            // gameTime.
            gameTime += time;
        }

        public virtual void Draw()
        {
        }
    }
}
