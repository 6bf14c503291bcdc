/*
 * Polls the four XNA game pads and answers input questions from two snapshots per player. The
 * static constructor fills both snapshot arrays. Update shifts the current snapshot into the
 * previous slot, then polls again, so every query between two Update calls reads the same frame.
 * Held-state queries (down, up, stick and trigger values) read only the current snapshot, while
 * pressed, released, connection-change and change queries compare the previous snapshot with the
 * current one. Every query indexes the arrays by the PlayerIndex cast to int, and trigger up/down
 * checks share one threshold.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StealIth.Input
{
    /// <summary>
    /// All state is static, so every caller in the program shares the same snapshots and the same
    /// trigger threshold.
    /// </summary>
    public static class GamePadManager
    {
        /// <summary>
        /// Snapshot taken by the Update call before the latest one, with one slot per player at
        /// indexes 0 to 3 for PlayerIndex One to Four; the transition queries compare against it.
        /// </summary>
        private static GamePadState[] previousStates;
        /// <summary>
        /// Snapshot taken by the latest Update call, or by the static constructor if Update has not
        /// run yet; held-state queries read only this array.
        /// </summary>
        private static GamePadState[] currentStates;

        /// <summary>
        /// Shared by the four trigger up/down/pressed/released checks. It is never assigned here,
        /// so it stays 0 until set, and then any trigger reading of 0 or more counts as down.
        /// </summary>
        private static float triggerThreshold;
        /// <summary>
        /// Changing it between frames can make IsTriggerPressed or IsTriggerReleased fire without
        /// the trigger moving, because both snapshots are re-tested against the new value.
        /// </summary>
        public static float TriggerThreshold { get { return triggerThreshold; } set { triggerThreshold = value; } }

        /// <summary>
        /// Runs once before the first use of the class, so queries made before any Update still
        /// read real pad states rather than default structs.
        /// </summary>
        static GamePadManager()
        {
            // Four slots match the four PlayerIndex values, and the (int) casts in the queries
            // depend on that count.
            previousStates = new GamePadState[4];
            currentStates = new GamePadState[4];
            currentStates[0] = GamePad.GetState(PlayerIndex.One);
            currentStates[1] = GamePad.GetState(PlayerIndex.Two);
            currentStates[2] = GamePad.GetState(PlayerIndex.Three);
            currentStates[3] = GamePad.GetState(PlayerIndex.Four);
            // Previous is filled from fresh polls as well, so before the first Update a transition
            // query compares two readings taken moments apart and normally reports no change.
            previousStates[0] = GamePad.GetState(PlayerIndex.One);
            previousStates[1] = GamePad.GetState(PlayerIndex.Two);
            previousStates[2] = GamePad.GetState(PlayerIndex.Three);
            previousStates[3] = GamePad.GetState(PlayerIndex.Four);            
        }

        /// <summary>
        /// Call once per frame before reading input. A second call in the same frame overwrites the
        /// previous snapshot, so a press caught by the first call no longer counts as a transition.
        /// </summary>
        public static void Update()
        {
            // The copy must happen before polling; reversed, previous would equal current and
            // every pressed, released and change query would report nothing. GamePadState is a
            // struct, so each assignment stores its own copy.
            previousStates[0] = currentStates[0];
            previousStates[1] = currentStates[1];
            previousStates[2] = currentStates[2];
            previousStates[3] = currentStates[3];
            // Each player is polled separately, so the four snapshots come from four calls made
            // one after another.
            currentStates[0] = GamePad.GetState(PlayerIndex.One);
            currentStates[1] = GamePad.GetState(PlayerIndex.Two);
            currentStates[2] = GamePad.GetState(PlayerIndex.Three);
            currentStates[3] = GamePad.GetState(PlayerIndex.Four);
        }

        #region Buttons

        /// <summary>
        /// Inside this namespace, GamePadButtons names the local enum rather than the XNA struct of
        /// the same name. A PlayerIndex cast from a value outside 0 to 3 makes the array access
        /// throw IndexOutOfRangeException.
        /// </summary>
        public static bool IsButtonDown(PlayerIndex playerIndex, GamePadButtons gamePadButton)
        {
            switch (gamePadButton)
            {
                case GamePadButtons.A:
                    return (currentStates[(int)playerIndex].Buttons.A == ButtonState.Pressed);
                case GamePadButtons.B:
                    return (currentStates[(int)playerIndex].Buttons.B == ButtonState.Pressed);
                case GamePadButtons.Back:
                    return (currentStates[(int)playerIndex].Buttons.Back == ButtonState.Pressed);
                case GamePadButtons.BigButton:
                    return (currentStates[(int)playerIndex].Buttons.BigButton == ButtonState.Pressed);
                case GamePadButtons.LeftShoulder:
                    return (currentStates[(int)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed);
                case GamePadButtons.LeftStick:
                    return (currentStates[(int)playerIndex].Buttons.LeftStick == ButtonState.Pressed);
                case GamePadButtons.RightShoulder:
                    return (currentStates[(int)playerIndex].Buttons.RightShoulder == ButtonState.Pressed);
                case GamePadButtons.RightStick:
                    return (currentStates[(int)playerIndex].Buttons.RightStick == ButtonState.Pressed);
                case GamePadButtons.Start:
                    return (currentStates[(int)playerIndex].Buttons.Start == ButtonState.Pressed);
                case GamePadButtons.X:
                    return (currentStates[(int)playerIndex].Buttons.X == ButtonState.Pressed);
                case GamePadButtons.Y:
                    return (currentStates[(int)playerIndex].Buttons.Y == ButtonState.Pressed);
                // A value outside the eleven named buttons falls through to false.
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Plain negation, so a value that IsButtonDown does not recognise reports up.
        /// </summary>
        public static bool IsButtonUp(PlayerIndex playerIndex, GamePadButtons gamePadButtons)
        {
            return !IsButtonDown(playerIndex, gamePadButtons);
        }

        /// <summary>
        /// True only on the frame the button goes down: previous Released and current Pressed. For
        /// example, if A is released in one Update and held in the next, this returns true after
        /// the second call. While A stays held, it returns false on later frames.
        /// </summary>
        public static bool IsButtonPressed(PlayerIndex playerIndex, GamePadButtons gamePadButtons)
        {
            switch (gamePadButtons)
            {
                case GamePadButtons.A:
                    return (previousStates[(int)playerIndex].Buttons.A == ButtonState.Released && currentStates[(int)playerIndex].Buttons.A == ButtonState.Pressed);
                case GamePadButtons.B:
                    return (previousStates[(int)playerIndex].Buttons.B == ButtonState.Released && currentStates[(int)playerIndex].Buttons.B == ButtonState.Pressed);
                case GamePadButtons.Back:
                    return (previousStates[(int)playerIndex].Buttons.Back == ButtonState.Released && currentStates[(int)playerIndex].Buttons.Back == ButtonState.Pressed);
                case GamePadButtons.BigButton:
                    return (previousStates[(int)playerIndex].Buttons.BigButton == ButtonState.Released && currentStates[(int)playerIndex].Buttons.BigButton == ButtonState.Pressed);
                case GamePadButtons.LeftShoulder:
                    return (previousStates[(int)playerIndex].Buttons.LeftShoulder == ButtonState.Released && currentStates[(int)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed);
                case GamePadButtons.LeftStick:
                    return (previousStates[(int)playerIndex].Buttons.LeftStick == ButtonState.Released && currentStates[(int)playerIndex].Buttons.LeftStick == ButtonState.Pressed);
                case GamePadButtons.RightShoulder:
                    return (previousStates[(int)playerIndex].Buttons.RightShoulder == ButtonState.Released && currentStates[(int)playerIndex].Buttons.RightShoulder == ButtonState.Pressed);
                case GamePadButtons.RightStick:
                    return (previousStates[(int)playerIndex].Buttons.RightStick == ButtonState.Released && currentStates[(int)playerIndex].Buttons.RightStick == ButtonState.Pressed);
                case GamePadButtons.Start:
                    return (previousStates[(int)playerIndex].Buttons.Start == ButtonState.Released && currentStates[(int)playerIndex].Buttons.Start == ButtonState.Pressed);
                case GamePadButtons.X:
                    return (previousStates[(int)playerIndex].Buttons.X == ButtonState.Released && currentStates[(int)playerIndex].Buttons.X == ButtonState.Pressed);
                case GamePadButtons.Y:
                    return (previousStates[(int)playerIndex].Buttons.Y == ButtonState.Released && currentStates[(int)playerIndex].Buttons.Y == ButtonState.Pressed);
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// Mirror of IsButtonPressed: previous Pressed and current Released, so it is true only on
        /// the one frame the button comes up.
        /// </summary>
        public static bool IsButtonReleased(PlayerIndex playerIndex, GamePadButtons gamePadButtons)
        {
            switch (gamePadButtons)
            {
                case GamePadButtons.A:
                    return (previousStates[(int)playerIndex].Buttons.A == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.A == ButtonState.Released);
                case GamePadButtons.B:
                    return (previousStates[(int)playerIndex].Buttons.B == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.B == ButtonState.Released);
                case GamePadButtons.Back:
                    return (previousStates[(int)playerIndex].Buttons.Back == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.Back == ButtonState.Released);
                case GamePadButtons.BigButton:
                    return (previousStates[(int)playerIndex].Buttons.BigButton == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.BigButton == ButtonState.Released);
                case GamePadButtons.LeftShoulder:
                    return (previousStates[(int)playerIndex].Buttons.LeftShoulder == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.LeftShoulder == ButtonState.Released);
                case GamePadButtons.LeftStick:
                    return (previousStates[(int)playerIndex].Buttons.LeftStick == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.LeftStick == ButtonState.Released);
                case GamePadButtons.RightShoulder:
                    return (previousStates[(int)playerIndex].Buttons.RightShoulder == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.RightShoulder == ButtonState.Released);
                case GamePadButtons.RightStick:
                    return (previousStates[(int)playerIndex].Buttons.RightStick == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.RightStick == ButtonState.Released);
                case GamePadButtons.Start:
                    return (previousStates[(int)playerIndex].Buttons.Start == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.Start == ButtonState.Released);
                case GamePadButtons.X:
                    return (previousStates[(int)playerIndex].Buttons.X == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.X == ButtonState.Released);
                case GamePadButtons.Y:
                    return (previousStates[(int)playerIndex].Buttons.Y == ButtonState.Pressed && currentStates[(int)playerIndex].Buttons.Y == ButtonState.Released);
                default:
                    break;
            }
            return false;
        }

        #endregion

        #region Connections

        /// <summary>
        /// Reads only the latest snapshot, so it reports the connection seen at the last Update,
        /// not the live state.
        /// </summary>
        public static bool IsConnected(PlayerIndex playerIndex)
        {
            return (currentStates[(int)playerIndex].IsConnected);
        }
        /// <summary>
        /// True only across the Update in which the pad went from disconnected to connected.
        /// </summary>
        public static bool WasConnected(PlayerIndex playerIndex)
        {
            return (previousStates[(int)playerIndex].IsConnected == false && currentStates[(int)playerIndex].IsConnected == true);
        }
        /// <summary>
        /// True only across the Update in which the pad went from connected to disconnected.
        /// </summary>
        public static bool WasDisconnected(PlayerIndex playerIndex)
        {
            return (previousStates[(int)playerIndex].IsConnected == true && currentStates[(int)playerIndex].IsConnected == false);
        }

        #endregion

        #region DPads

        /// <summary>
        /// True when the direction reads Released in the current snapshot. A value outside the four
        /// directions returns false.
        /// </summary>
        public static bool IsDPadUp(PlayerIndex playerIndex, GamePadDPads dPad)
        {
            switch (dPad)
            {
                case GamePadDPads.Down:
                    return currentStates[(int)playerIndex].DPad.Down == ButtonState.Released;
                case GamePadDPads.Left:
                    return currentStates[(int)playerIndex].DPad.Left == ButtonState.Released;
                case GamePadDPads.Right:
                    return currentStates[(int)playerIndex].DPad.Right == ButtonState.Released;
                case GamePadDPads.Up:
                    return currentStates[(int)playerIndex].DPad.Up == ButtonState.Released;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Negation of IsDPadUp, so for the four directions it equals Pressed, and for any other
        /// value it returns true.
        /// </summary>
        public static bool IsDPadDown(PlayerIndex playerIndex, GamePadDPads dPad)
        {
            return !IsDPadUp(playerIndex, dPad);
        }

        /// <summary>
        /// True only on the frame the direction goes from Released to Pressed.
        /// </summary>
        public static bool IsDPadPressed(PlayerIndex playerIndex, GamePadDPads dPad)
        {
            switch (dPad)
            {
                case GamePadDPads.Down:
                    return previousStates[(int)playerIndex].DPad.Down == ButtonState.Released && currentStates[(int)playerIndex].DPad.Down == ButtonState.Pressed;
                case GamePadDPads.Left:
                    return previousStates[(int)playerIndex].DPad.Left == ButtonState.Released && currentStates[(int)playerIndex].DPad.Left == ButtonState.Pressed;
                case GamePadDPads.Right:
                    return previousStates[(int)playerIndex].DPad.Right == ButtonState.Released && currentStates[(int)playerIndex].DPad.Right == ButtonState.Pressed;
                case GamePadDPads.Up:
                    return previousStates[(int)playerIndex].DPad.Up == ButtonState.Released && currentStates[(int)playerIndex].DPad.Up == ButtonState.Pressed;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// True only on the frame the direction goes from Pressed to Released.
        /// </summary>
        public static bool IsDPadReleased(PlayerIndex playerIndex, GamePadDPads dPad)
        {
            switch (dPad)
            {
                case GamePadDPads.Down:
                    return previousStates[(int)playerIndex].DPad.Down == ButtonState.Pressed && currentStates[(int)playerIndex].DPad.Down == ButtonState.Released;
                case GamePadDPads.Left:
                    return previousStates[(int)playerIndex].DPad.Left == ButtonState.Pressed && currentStates[(int)playerIndex].DPad.Left == ButtonState.Released;
                case GamePadDPads.Right:
                    return previousStates[(int)playerIndex].DPad.Right == ButtonState.Pressed && currentStates[(int)playerIndex].DPad.Right == ButtonState.Released;
                case GamePadDPads.Up:
                    return previousStates[(int)playerIndex].DPad.Up == ButtonState.Pressed && currentStates[(int)playerIndex].DPad.Up == ButtonState.Released;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Same result as IsDPadDown for the four directions, but an unrecognised value gives false
        /// here instead of true.
        /// </summary>
        public static bool GetDPad(PlayerIndex playerIndex, GamePadDPads dpad)
        {
            switch (dpad)
            {
                case GamePadDPads.Down:
                    return currentStates[(int)playerIndex].DPad.Down == ButtonState.Pressed;
                case GamePadDPads.Left:
                    return currentStates[(int)playerIndex].DPad.Left == ButtonState.Pressed;
                case GamePadDPads.Right:
                    return currentStates[(int)playerIndex].DPad.Right == ButtonState.Pressed;
                case GamePadDPads.Up:
                    return currentStates[(int)playerIndex].DPad.Up == ButtonState.Pressed;
                default:
                    return false;
            }
        }

        #endregion

        #region Sticks

        /// <summary>
        /// Returns the stick position from the current snapshot as XNA reports it, with no dead
        /// zone or scaling added here. An unrecognised stick gives Vector2.Zero.
        /// </summary>
        public static Vector2 GetThumbstick(PlayerIndex playerIndex, GamePadThumbSticks thumbStick)
        {
            switch (thumbStick)
            {
                case GamePadThumbSticks.Left:
                    return currentStates[(int)playerIndex].ThumbSticks.Left;
                case GamePadThumbSticks.Right:
                    return currentStates[(int)playerIndex].ThumbSticks.Right;
                default:
                    break;
            }
            return Vector2.Zero;
        }
        /// <summary>
        /// Movement since the previous Update, as current minus previous. For example, a left stick
        /// going from (0.2, 0) to (0.5, -0.1) gives (0.3, -0.1). Without movement, or for an
        /// unrecognised stick, the result is Vector2.Zero.
        /// </summary>
        public static Vector2 GetThumbstickChange(PlayerIndex playerIndex, GamePadThumbSticks thumbStick)
        {
            switch (thumbStick)
            {
                case GamePadThumbSticks.Left:
                    return currentStates[(int)playerIndex].ThumbSticks.Left - previousStates[(int)playerIndex].ThumbSticks.Left;
                case GamePadThumbSticks.Right:
                    return currentStates[(int)playerIndex].ThumbSticks.Right - previousStates[(int)playerIndex].ThumbSticks.Right;
                default:
                    break;
            }
            return Vector2.Zero;
        }

        #endregion

        #region Triggers

        /// <summary>
        /// Returns the raw analog reading from the current snapshot; TriggerThreshold plays no part
        /// here.
        /// </summary>
        public static float GetTrigger(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return currentStates[(int)playerIndex].Triggers.Left;
                case GamePadTriggers.Right:
                    return currentStates[(int)playerIndex].Triggers.Right;
                default:
                    break;
            }
            return 0.0f;
        }
        /// <summary>
        /// Current minus previous, so it is positive while the trigger is pulled further. For
        /// example, 0.3 then 0.7 gives 0.4.
        /// </summary>
        public static float GetTriggerChange(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return currentStates[(int)playerIndex].Triggers.Left - previousStates[(int)playerIndex].Triggers.Left;
                case GamePadTriggers.Right:
                    return currentStates[(int)playerIndex].Triggers.Right - previousStates[(int)playerIndex].Triggers.Right;
                default:
                    break;
            }
            return 0.0f;
        }

        /// <summary>
        /// Strictly below the threshold, so a reading exactly equal to it counts as down, not up.
        /// </summary>
        public static bool IsTriggerUp(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return currentStates[(int)playerIndex].Triggers.Left < TriggerThreshold;
                case GamePadTriggers.Right:
                    return currentStates[(int)playerIndex].Triggers.Right < TriggerThreshold;
                default:
                    break;
            }
            return false;
        }
        
        /// <summary>
        /// Uses greater-or-equal, so together with IsTriggerUp it splits every reading into exactly
        /// one state. An unrecognised trigger makes both methods return false.
        /// </summary>
        public static bool IsTriggerDown(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return currentStates[(int)playerIndex].Triggers.Left >= TriggerThreshold;
                case GamePadTriggers.Right:
                    return currentStates[(int)playerIndex].Triggers.Right >= TriggerThreshold;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// True only on the frame the reading crosses up to the threshold. With TriggerThreshold
        /// 0.5, a reading of 0.3 then 0.7 returns true. A next reading of 0.8 returns false, while
        /// IsTriggerDown stays true.
        /// </summary>
        public static bool IsTriggerPressed(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return previousStates[(int)playerIndex].Triggers.Left < TriggerThreshold && currentStates[(int)playerIndex].Triggers.Left >= TriggerThreshold;
                case GamePadTriggers.Right:
                    return previousStates[(int)playerIndex].Triggers.Right < TriggerThreshold && currentStates[(int)playerIndex].Triggers.Right >= TriggerThreshold;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// True only on the frame the reading drops below the threshold. With TriggerThreshold 0.5,
        /// a reading of 0.7 then 0.2 returns true.
        /// </summary>
        public static bool IsTriggerReleased(PlayerIndex playerIndex, GamePadTriggers trigger)
        {
            switch (trigger)
            {
                case GamePadTriggers.Left:
                    return previousStates[(int)playerIndex].Triggers.Left >= TriggerThreshold && currentStates[(int)playerIndex].Triggers.Left < TriggerThreshold;
                case GamePadTriggers.Right:
                    return previousStates[(int)playerIndex].Triggers.Right >= TriggerThreshold && currentStates[(int)playerIndex].Triggers.Right < TriggerThreshold;
                default:
                    break;
            }
            return false;
        }

        #endregion

    }

    /// <summary>
    /// Selector for the button queries. It shares its name with the XNA GamePadButtons struct, and
    /// the queries here resolve to this enum because it is declared in the enclosing namespace. The
    /// queries switch on names, so reordering members changes nothing here.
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
    /// Selector for GetThumbstick and GetThumbstickChange. Like GamePadButtons, it shadows an XNA
    /// type of the same name inside this namespace.
    /// </summary>
    public enum GamePadThumbSticks
    {
        Left,
        Right
    }

    /// <summary>
    /// Selector for the trigger queries. It also shadows the XNA type of the same name inside this
    /// namespace.
    /// </summary>
    public enum GamePadTriggers
    {
        Left,
        Right
    }

    /// <summary>
    /// Selector for the D-pad queries, one member per direction.
    /// </summary>
    public enum GamePadDPads
    {
        Down,
        Left,
        Right,
        Up
    }
}
