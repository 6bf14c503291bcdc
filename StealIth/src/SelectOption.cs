/*
 * Shows a list of strings as a 4 by 12 grid over a faded screen and lets player one pick entries
 * with a cursor. Pressing A selects the cell under the cursor, and Y finishes the minigame and
 * writes the choice to result as a string. Initialize must be called before Update or Draw,
 * because it creates the selection array and the cursor. Depending on the OptionStyle, either one
 * item is returned as its text or index, or several are toggled and returned as a bit sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
namespace StealIth
{
    class SelectOption : MiniGame
    {
        string[] List;
        bool[] Selected;
        Texture2D box;
        Cursor cursor;
        Rectangle TextSize;
        SpriteFont font;
        OptionStyle style;
        /// <summary>
        /// Read after Finished is set. In a single-choice style with nothing selected, it keeps its
        /// previous value.
        /// </summary>
        public string result;

        public SelectOption(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            fadeRate = 20;
        }

        /// <summary>
        /// value seeds the selection. returnString and returnIndex mark the item whose text equals
        /// value. returnFlag parses value as an unsigned number and marks item i when bit i is set,
        /// so "5" marks items 0 and 2.
        /// </summary>
        public void Initialize(OptionStyle _style, string value, string[] _List)
        {
            List = _List;
            cursor = new Cursor();
            style = _style;

            TextSize = new Rectangle(20, 0, 100, 20);

            //Setup selected areas;
            Selected = new bool[_List.Count()];
            for (int i=0; i<_List.Count(); i++)
            {
                Selected[i] = false;

                if (style == OptionStyle.returnString && value == _List[i]) Selected[i] = true;
                if (style == OptionStyle.returnIndex && value == _List[i]) Selected[i] = true;
                if (style == OptionStyle.returnFlag && ((ulong)Math.Pow(2, i) & ulong.Parse(value)) != 0) Selected[i] = true;
            }

            gameRules = new GameRules();
            gameRules.special = true;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            box = Content.Load<Texture2D>("Box");
            font = Content.Load<SpriteFont>("SpriteFont1");

            base.LoadContent();
        }

        public override void Update(float time)
        {
            if (inputAllowed)
            {
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Y))
                {
                    Finished = true;
                    WonGame = true;
                    // Clearing inputAllowed stops this overlay from handling buttons on later
                    // updates.
                    inputAllowed = false;

                    //generate the flag sum
                    ulong flags = 0;
                    // In flag style, each selected item adds 2 to the power i, so items 1 and 3
                    // give 2 + 8 = 10 and a result of "10". Single-choice styles keep the last
                    // selected item.
                    for (int i=0; i<List.Count(); i++)
                    {
                        if (style == OptionStyle.returnString && Selected[i]) result = List[i];
                        if (style == OptionStyle.returnIndex && Selected[i]) result = i.ToString();
                        if (style == OptionStyle.returnFlag && Selected[i]) flags += (ulong)Math.Pow(2, i);
                    }
                    if (style == OptionStyle.returnFlag) result = flags.ToString();
                }




                cursor.update(time);

                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.A))
                {
                    // Cells are 200 pixels wide and 20 high and are filled column by column, 12 to
                    // a column, as in Draw. A cursor at (450, 65) gives column 2, row 3, which is
                    // item 27.
                    int sx = (int)(cursor.X / 200);
                    int sy = (int)(cursor.Y / 20);

                    // Cells past the end of the list are ignored.
                    if (sx * 12 + sy < Selected.Count())
                    {
                        // returnFlag toggles the item, while the single-choice styles clear every
                        // item and then select one.
                        if (style != OptionStyle.returnString && style != OptionStyle.returnIndex)
                        {
                            Selected[sx * 12 + sy] = !Selected[sx * 12 + sy];
                        }
                        else
                        {
                            for (int i = 0; i < List.Count(); i++) Selected[i] = false;
                            Selected[sx * 12 + sy] = true;
                        }
                    }
                }

            }

            base.Update(time);
        }

        public override void Draw()
        {
            base.Draw();
            spriteBatch.Begin();
            spriteBatch.Draw(Fade, safeArea, new Color(1, 1, 1, 0.8f));
            // Only the first 48 items fit on screen. px counts the items drawn so far, which
            // matches the index that Update computes from the cursor.
            for (int sx = 0, px = 0; sx < 4; sx++)
            {
                for (int sy = 0; sy < 12; sy++)
                {
                    if (px < List.Count())
                    {
                        Color col = Color.DarkGray;
                        if (Selected[px]) col = Color.White;
                        spriteBatch.Draw(box, new Vector2(200 * sx, 20 * sy), col);
                        spriteBatch.DrawString(font, List[px++], new Vector2(200 * sx + 20, 20 * sy), col);
                    }
                }
            }
            // Drawn after the boxes so it appears on top of them.
            cursor.draw();
            spriteBatch.End();
        }
    }



}
