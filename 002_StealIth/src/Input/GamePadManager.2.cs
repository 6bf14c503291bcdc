using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StealIth.Input
{
    /// <summary>
    /// Holds snapshots for player one and player two, taken once per frame, for level and edge
    /// queries.
    /// </summary>
    public static class GamePadManager
    {
        /// <summary>
        /// This is null until the first Update, so Pressed and Released must not be called before
        /// Update has run once.
        /// </summary>
        static GamePadState[] previousState;
        static GamePadState[] currentState;

        static GamePadManager()
        {
            // Only two pads are captured. (Int32)playerIndex indexes this array, so only
            // PlayerIndex.One and Two are valid.
            GamePadManager.currentState = new GamePadState[] {
                GamePad.GetState(PlayerIndex.One),
                GamePad.GetState(PlayerIndex.Two),
            };
        }

        /// <summary>
        /// Call this once per frame. A new array is built each time rather than refilled, so
        /// previousState keeps last frame's values and never aliases currentState.
        /// </summary>
        public static void Update()
        {
            GamePadManager.previousState = GamePadManager.currentState;
            GamePadManager.currentState = new GamePadState[] {
                GamePad.GetState(PlayerIndex.One),
                GamePad.GetState(PlayerIndex.Two),
            };
        }

        /// <summary>
        /// Level query: true on every frame the button is held. Values outside the enum give false.
        /// </summary>
        public static Boolean IsButtonDown(PlayerIndex playerIndex, GamePadButtons button)
        {
            switch (button)
            {
                case GamePadButtons.A:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.A == ButtonState.Pressed;
                case GamePadButtons.B:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.B == ButtonState.Pressed;
                case GamePadButtons.Back:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Back == ButtonState.Pressed;
                case GamePadButtons.BigButton:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Pressed;
                case GamePadButtons.LeftShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed;
                case GamePadButtons.LeftStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Pressed;
                case GamePadButtons.RightShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Pressed;
                case GamePadButtons.RightStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Pressed;
                case GamePadButtons.Start:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Start == ButtonState.Pressed;
                case GamePadButtons.X:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.X == ButtonState.Pressed;
                case GamePadButtons.Y:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Y == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only on the single frame a button goes from up to down.
        /// </summary>
        public static Boolean IsButtonPressed(PlayerIndex playerIndex, GamePadButtons button)
        {
            switch (button)
            {
                case GamePadButtons.A:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.A == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.A == ButtonState.Pressed;
                case GamePadButtons.B:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.B == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.B == ButtonState.Pressed;
                case GamePadButtons.Back:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.Back == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.Back == ButtonState.Pressed;
                case GamePadButtons.BigButton:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Pressed;
                case GamePadButtons.LeftShoulder:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed;
                case GamePadButtons.LeftStick:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Pressed;
                case GamePadButtons.RightShoulder:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Pressed;
                case GamePadButtons.RightStick:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Pressed;
                case GamePadButtons.Start:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.Start == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.Start == ButtonState.Pressed;
                case GamePadButtons.X:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.X == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.X == ButtonState.Pressed;
                case GamePadButtons.Y:
                    return GamePadManager.previousState[(Int32)playerIndex].Buttons.Y == ButtonState.Released &&
                        GamePadManager.currentState[(Int32)playerIndex].Buttons.Y == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only on the single frame a button goes from down to up. The menu uses this so that
        /// actions fire on letting go.
        /// </summary>
        public static Boolean IsButtonReleased(PlayerIndex playerIndex, GamePadButtons button)
        {
            switch (button)
            {
                case GamePadButtons.A:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.A == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.A == ButtonState.Pressed;
                case GamePadButtons.B:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.B == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.B == ButtonState.Pressed;
                case GamePadButtons.Back:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Back == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.Back == ButtonState.Pressed;
                case GamePadButtons.BigButton:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Pressed;
                case GamePadButtons.LeftShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed;
                case GamePadButtons.LeftStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Pressed;
                case GamePadButtons.RightShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Pressed;
                case GamePadButtons.RightStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Pressed;
                case GamePadButtons.Start:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Start == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.Start == ButtonState.Pressed;
                case GamePadButtons.X:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.X == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.X == ButtonState.Pressed;
                case GamePadButtons.Y:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Y == ButtonState.Released &&
                        GamePadManager.previousState[(Int32)playerIndex].Buttons.Y == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Level query: true on every frame the button is not held. Out-of-range values also give
        /// false here, not true.
        /// </summary>
        public static Boolean IsButtonUp(PlayerIndex playerIndex, GamePadButtons button)
        {
            switch (button)
            {
                case GamePadButtons.A:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.A == ButtonState.Released;
                case GamePadButtons.B:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.B == ButtonState.Released;
                case GamePadButtons.Back:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Back == ButtonState.Released;
                case GamePadButtons.BigButton:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.BigButton == ButtonState.Released;
                case GamePadButtons.LeftShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftShoulder == ButtonState.Released;
                case GamePadButtons.LeftStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.LeftStick == ButtonState.Released;
                case GamePadButtons.RightShoulder:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightShoulder == ButtonState.Released;
                case GamePadButtons.RightStick:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.RightStick == ButtonState.Released;
                case GamePadButtons.Start:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Start == ButtonState.Released;
                case GamePadButtons.X:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.X == ButtonState.Released;
                case GamePadButtons.Y:
                    return GamePadManager.currentState[(Int32)playerIndex].Buttons.Y == ButtonState.Released;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Each axis runs from -1 to 1, with Y positive when the stick is pushed up. Unlisted
        /// values return zero.
        /// </summary>
        public static Vector2 GetThumbstick(PlayerIndex playerIndex, GamePadThumbSticks thumbstick)
        {
            switch (thumbstick)
            {
                case GamePadThumbSticks.Left:
                    return GamePadManager.currentState[(Int32)playerIndex].ThumbSticks.Left;
                case GamePadThumbSticks.Right:
                    return GamePadManager.currentState[(Int32)playerIndex].ThumbSticks.Right;
                default:
                    return Vector2.Zero;
            }
        }

        /// <summary>
        /// Trigger pressure runs from 0 to 1. Unlisted values return 0.
        /// </summary>
        public static Single GetTrigger(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return GamePadManager.currentState[(Int32)playerIndex].Triggers.Left;
                case GamePadTriggers.Right:
                    return GamePadManager.currentState[(Int32)playerIndex].Triggers.Right;
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Returns whether that direction of the pad is held this frame.
        /// </summary>
        public static Boolean GetDPad(PlayerIndex playerIndex, GamePadDPads dpad)
        {
            switch (dpad)
            {
                case GamePadDPads.Down:
                    return GamePadManager.currentState[(Int32)playerIndex].DPad.Down == ButtonState.Pressed;
                case GamePadDPads.Left:
                    return GamePadManager.currentState[(Int32)playerIndex].DPad.Left == ButtonState.Pressed;
                case GamePadDPads.Right:
                    return GamePadManager.currentState[(Int32)playerIndex].DPad.Right == ButtonState.Pressed;
                case GamePadDPads.Up:
                    return GamePadManager.currentState[(Int32)playerIndex].DPad.Up == ButtonState.Pressed;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// XNA has a type with the same name in Microsoft.Xna.Framework.Input, so files that import
    /// both namespaces must write Input.GamePadButtons, as the menu does.
    /// </summary>
    public enum GamePadButtons
    {
        A,
        B,
        Back,
        BigButton,
        LeftShoulder,
        LeftStick,
        RightShoulder,
        RightStick,
        Start,
        X,
        Y
    }

    /// <summary>
    /// This name also exists in XNA's input namespace, so qualify it where both namespaces are
    /// imported.
    /// </summary>
    public enum GamePadThumbSticks
    {
        Left,
        Right
    }

    /// <summary>
    /// This name also exists in XNA's input namespace, so qualify it where both namespaces are
    /// imported.
    /// </summary>
    public enum GamePadTriggers
    {
        Left,
        Right
    }

    public enum GamePadDPads
    {
        Down,
        Left,
        Right,
        Up
    }
}
