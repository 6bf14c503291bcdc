/*
 * Moves an on-screen edit cursor with the first gamepad's left thumbstick at up to 500 pixels per
 * second, keeping it inside Program.safeArea. The constructor reads Program.safeArea,
 * Program.spriteBatch and GlobCon.editCursor, so those must be set first. draw needs a
 * SpriteBatch.Begin already in effect.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using StealIth.Input;
using Microsoft.Xna.Framework.Graphics;

namespace StealIth
{
    class Cursor
    {
        const float cursorSpeed = 500; //Pixels per second
        Vector2 location;
        Texture2D cursorTex;
        Rectangle safeArea;
        SpriteBatch spritebatch;

        public float X { get { return location.X; } }
        public float Y { get { return location.Y; } }

        public Cursor()
        {
            safeArea = Program.safeArea;
            // Starts at the centre of the safe area.
            location = new Vector2(safeArea.X + safeArea.Width / 2, safeArea.Y + safeArea.Height / 2);
            cursorTex = StealIth.Main.GlobCon.editCursor;

            spritebatch = Program.spriteBatch;

        }

        public void update(float time)
        {
            //Get movement from the gamepad
            Vector2 movement = GamePadManager.GetThumbstick(PlayerIndex.One, GamePadThumbSticks.Left);

            location.X += (movement.X) * time * cursorSpeed;
            // Thumbstick Y is positive when pushed up while screen Y grows downward, hence the
            // subtraction; full deflection for 0.1 s moves the cursor 50 pixels.
            location.Y -= (movement.Y) * time * cursorSpeed;

            // Clamping is inclusive, so the cursor can rest exactly on the right or bottom edge.
            if (location.X < safeArea.X)
                location.X = safeArea.X;
            if (location.Y < safeArea.Y)
                location.Y = safeArea.Y;
            if (location.X > safeArea.X + safeArea.Width)
                location.X = safeArea.X + safeArea.Width;
            if (location.Y > safeArea.Y + safeArea.Height)
                location.Y= safeArea.Y + safeArea.Height;

        }

        public void draw()
        {
            spritebatch.Draw(cursorTex, location, Color.White);
        }
    }
}
