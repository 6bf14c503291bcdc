using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace StealIth.Input
{
    /// <summary>
    /// Tracks this frame's and the last frame's mouse states so callers can find edges. Update must
    /// be called once per frame, before any query.
    /// </summary>
    public static class MouseManager
    {

        // A helper variable The current mouse state as of the current frame
        private static MouseState currentState;

        // A helper variables storing the mouse state as of the previous frame
        private static MouseState previousState;

        /// <summary>
        /// previousState starts at its default, all buttons released. A button held at start-up
        /// therefore reads as pressed on the first Update.
        /// </summary>
        static MouseManager()
        {
            // Initialize to the current mouse state

            currentState = Microsoft.Xna.Framework.Input.Mouse.GetState();

        }


        
        public static void Update()
        {

            // The last state is copied before polling the new one. Calling Update twice in a frame
            // makes the previous state the same as the current one, and edge checks then fail.
            previousState = currentState;
            currentState = Microsoft.Xna.Framework.Input.Mouse.GetState();

        }

        ///<summary>
        /// Returns true if the specified is currently pressed down.
        ///</summary>

        public static bool IsButtonDown(MouseButtons mouseButton)
        {

            switch(mouseButton)
            {
               
                case MouseButtons.Left:
                    return currentState.LeftButton == ButtonState.Pressed;
                case MouseButtons.Middle:
                    return currentState.MiddleButton == ButtonState.Pressed;
                case MouseButtons.Right:
                    return currentState.RightButton == ButtonState.Pressed;
                case MouseButtons.Button4:
                    return currentState.XButton1 == ButtonState.Pressed;
                case MouseButtons.Button5:
                    return currentState.XButton2 == ButtonState.Pressed;
            }
            // Unlisted button values read as not pressed.
            return false;
        }

        ///<summary>
        /// Returns true if the specified key is not currently pressed.
        ///</summary>
        public static bool IsButtonUp(MouseButtons mouseButton)
        {
            return !IsButtonDown(mouseButton);
        }

        ///<summary>
        /// Returns true if the specified key is pressed now, but it wasnt pressed 
         /// during the previous frame
        ///</summary>
        public static bool IsButtonPressed(MouseButtons mouseButton)
        {

            switch (mouseButton)
            {

                case MouseButtons.Left:
                    return previousState.LeftButton == ButtonState.Released && currentState.LeftButton == ButtonState.Pressed;
                case MouseButtons.Middle:
                    return previousState.MiddleButton == ButtonState.Released && currentState.MiddleButton == ButtonState.Pressed;
                case MouseButtons.Right:
                    return previousState.RightButton == ButtonState.Released && currentState.RightButton == ButtonState.Pressed;
                case MouseButtons.Button4:
                    return previousState.XButton1 == ButtonState.Released && currentState.XButton1 == ButtonState.Pressed;
                case MouseButtons.Button5:
                    return previousState.XButton2 == ButtonState.Released && currentState.XButton2 == ButtonState.Pressed;
            }
            return false;


            
        }

        ///<summary>
        /// Returns true if the specified key is not pressed now, but it was pressed 
         /// during the previous frame
        ///</summary>
        public static bool IsButtonReleased(MouseButtons mouseButton)
        {

            switch (mouseButton)
            {

                case MouseButtons.Left:
                    return previousState.LeftButton == ButtonState.Pressed && currentState.LeftButton == ButtonState.Released;
                case MouseButtons.Middle:
                    return previousState.MiddleButton == ButtonState.Pressed && currentState.MiddleButton == ButtonState.Released;
                case MouseButtons.Right:
                    return previousState.RightButton == ButtonState.Pressed && currentState.RightButton == ButtonState.Released;
                case MouseButtons.Button4:
                    return previousState.XButton1 == ButtonState.Pressed && currentState.XButton1 == ButtonState.Released;
                case MouseButtons.Button5:
                    return previousState.XButton2 == ButtonState.Pressed && currentState.XButton2 == ButtonState.Released;
            }
            return false;
        }

        ///<summary>
        /// Gets the current 2d position of the mouse
        ///</summary>
        public static Vector2 GetPosition()
        {
            return new Vector2(currentState.X, currentState.Y);
        }

        ///<summary>
        /// Gets the change of 2d position of the mouse
        ///</summary>
        public static Vector2 GetPositionChange()
        {
            // Returns the change since the last Update. It is zero until Update has run twice,
            // apart from the jump from the default previous state.
            return new Vector2(currentState.X, currentState.Y) - new Vector2(previousState.X, previousState.Y);
        }

        ///<summary>
        /// Gets the current scroll wheel value
        ///</summary>
        public static int GetScrollWheelValue()
        {
            return currentState.ScrollWheelValue;
        }


        ///<summary>
        /// Gets the change of the scroll wheel value
        ///</summary>       
        public static int GetScrollWheelValueChange()
        {
            // Scroll wheel value is cumulative, so this gives only this frame's scrolling.
            return currentState.ScrollWheelValue - previousState.ScrollWheelValue;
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
