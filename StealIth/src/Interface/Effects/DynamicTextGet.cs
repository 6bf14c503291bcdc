using Microsoft.Xna.Framework.Input;
using StealIth.Input;

namespace StealIth.Interface.Effects
{
    /// <summary>
    /// Text typed on the keyboard: digits and the minus sign are added, Backspace takes one back.
    /// </summary>
    class DynamicTextGet
    {
        public string text = "";

        public void update(float time)
        {
            for (Keys key = Keys.D0; key <= Keys.D9; key++)
                if (KeyboardManager.IsKeyPressed(key)) text += (char)('0' + (key - Keys.D0));
            if (KeyboardManager.IsKeyPressed(Keys.OemMinus) || KeyboardManager.IsKeyPressed(Keys.Subtract)) text += "-";
            if (KeyboardManager.IsKeyPressed(Keys.Back) && text.Length > 0) text = text.Substring(0, text.Length - 1);
        }
    }
}
