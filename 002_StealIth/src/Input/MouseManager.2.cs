using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StealIth.Input
{
    /// <summary>
    /// Holds one mouse snapshot per frame for level and edge queries on its buttons.
    /// </summary>
    public static class MouseManager
    {
        /// <summary>
        /// This starts as a default state with every button released. Until the first Update, a
        /// button already held at startup therefore reads as Pressed.
        /// </summary>
        static MouseState previousState;
        static MouseState currentState;

        /// <summary>
        /// Seeding lets the level queries answer before the first Update.
        /// </summary>
        static MouseManager()
        {
            MouseManager.currentState = Mouse.GetState();
        }

        /// <summary>
        /// Call this exactly once per frame, before queries. A second call in one frame hides every
        /// press and release.
        /// </summary>
        public static void Update()
        {
            MouseManager.previousState = MouseManager.currentState;
            MouseManager.currentState = Mouse.GetState();
        }

        public static Boolean IsButtonDown(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left:
                    return MouseManager.currentState.LeftButton == ButtonState.Pressed;
                case MouseButtons.Middle:
                    return MouseManager.currentState.MiddleButton == ButtonState.Pressed;
                case MouseButtons.Right:
                    return MouseManager.currentState.RightButton == ButtonState.Pressed;
                // Button4 and Button5 map to XNA's XButton1 and XButton2.
                case MouseButtons.Button4:
                    return MouseManager.currentState.XButton1 == ButtonState.Pressed;
                case MouseButtons.Button5:
                    return MouseManager.currentState.XButton2 == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only on the frame a button goes from released to pressed.
        /// </summary>
        public static Boolean IsButtonPressed(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left:
                    return MouseManager.previousState.LeftButton == ButtonState.Released &&
                        MouseManager.currentState.LeftButton == ButtonState.Pressed;
                case MouseButtons.Middle:
                    return MouseManager.previousState.MiddleButton == ButtonState.Released &&
                        MouseManager.currentState.MiddleButton == ButtonState.Pressed;
                case MouseButtons.Right:
                    return MouseManager.previousState.RightButton == ButtonState.Released &&
                        MouseManager.currentState.RightButton == ButtonState.Pressed;
                case MouseButtons.Button4:
                    return MouseManager.previousState.XButton1 == ButtonState.Released &&
                        MouseManager.currentState.XButton1 == ButtonState.Pressed;
                case MouseButtons.Button5:
                    return MouseManager.previousState.XButton2 == ButtonState.Released &&
                        MouseManager.currentState.XButton2 == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only on the frame a button goes from pressed to released.
        /// </summary>
        public static Boolean IsButtonReleased(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left:
                    return MouseManager.previousState.LeftButton == ButtonState.Pressed &&
                        MouseManager.currentState.LeftButton == ButtonState.Released;
                case MouseButtons.Middle:
                    return MouseManager.previousState.MiddleButton == ButtonState.Pressed &&
                        MouseManager.currentState.MiddleButton == ButtonState.Released;
                case MouseButtons.Right:
                    return MouseManager.previousState.RightButton == ButtonState.Pressed &&
                        MouseManager.currentState.RightButton == ButtonState.Released;
                case MouseButtons.Button4:
                    return MouseManager.previousState.XButton1 == ButtonState.Pressed &&
                        MouseManager.currentState.XButton1 == ButtonState.Released;
                case MouseButtons.Button5:
                    return MouseManager.previousState.XButton2 == ButtonState.Pressed &&
                        MouseManager.currentState.XButton2 == ButtonState.Released;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Out-of-range values give false here, the same as a held button.
        /// </summary>
        public static Boolean IsButtonUp(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left:
                    return MouseManager.currentState.LeftButton == ButtonState.Released;
                case MouseButtons.Middle:
                    return MouseManager.currentState.MiddleButton == ButtonState.Released;
                case MouseButtons.Right:
                    return MouseManager.currentState.RightButton == ButtonState.Released;
                case MouseButtons.Button4:
                    return MouseManager.currentState.XButton1 == ButtonState.Released;
                case MouseButtons.Button5:
                    return MouseManager.currentState.XButton2 == ButtonState.Released;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// The order here is the project's own and is independent of XNA's button fields.
    /// </summary>
    public enum MouseButtons
    {
        Left,
        Middle,
        Right,
        Button4,
        Button5
    }
}
