/*
 * Keeps two keyboard snapshots, the one read by the latest Update and the one before it, so
 * callers can tell held keys from keys that changed state between frames. Update must run once per
 * frame before any query; the edge checks compare exactly those two snapshots.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace StealIth.Input
{
    public static class KeyboardManager
    {
        static KeyboardState previousState;
        static KeyboardState currentState;

        static KeyboardManager()
        {
            KeyboardManager.currentState = Keyboard.GetState();
        }

        public static void Update()
        {
            KeyboardManager.previousState = KeyboardManager.currentState;
            KeyboardManager.currentState = Keyboard.GetState();
        }

        public static Boolean IsKeyDown(Keys key)
        {
            return KeyboardManager.currentState.IsKeyDown(key);
        }

        public static Boolean IsKeyUp(Keys key)
        {
            return KeyboardManager.currentState.IsKeyUp(key);
        }

        public static Boolean IsKeyPressed(Keys key)
        {
            // True only in the single frame where the key went from up to down; holding the key
            // keeps returning false afterwards.
            return KeyboardManager.previousState.IsKeyUp(key) && KeyboardManager.currentState.IsKeyDown(key);
        }

        public static Boolean IsKeyReleased(Keys key)
        {
            return KeyboardManager.previousState.IsKeyDown(key) && KeyboardManager.currentState.IsKeyUp(key);
        }
    }
}
