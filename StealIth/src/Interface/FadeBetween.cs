/*
 * Runs a timed transition between two screens. In the first half of the duration it draws the
 * outgoing game under a coloured overlay whose alpha climbs to full. In the second half it draws
 * the incoming game while the alpha falls back. Once time passes the full duration, it removes
 * itself from Program.app.games. Initialize must run before the first Update or Draw, because it
 * sets the timings and the overlay texture. FadeStd initializes the new game and adds it to the
 * game list when the fade ends, while FadeSub only draws its target and never adds it.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace StealIth.Interface
{
    class FadeBetween : StealIthGame
    {
        private StealIthGame OutGame;
        private float fadeOutTime;

        public StealIthGame InGame;
        private float fadeInTime;

        private Color color, current;
        private Texture2D fade;
        public bool subtractive = false;

        public FadeBetween(
            MainApp _parent,
            ContentManager _Content,
            GraphicsDeviceManager _graphics,
            SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {

        }

        public void Initialize(float duration, Color _color, StealIthGame _OutGame, StealIthGame _InGame)
        {
            // fadeOutTime marks the midpoint and fadeInTime the end, both compared against
            // gameTime; a duration of 0.5 switches screens at 0.25 and ends at 0.5.
            fadeOutTime = duration / 2;
            fadeInTime = duration;
            color = _color;
            OutGame = _OutGame;
            InGame = _InGame;
            
            fade = Main.GlobCon.fade;
        }
        public void Initialize(float duration, Color _color, StealIthGame _OutGame, StealIthGame _InGame, bool _subtractive)
        {
            Initialize(duration, _color, _OutGame, _InGame);
            subtractive = _subtractive;
        }

        public override void Update(float time)
        {
            current = color;

            // Alpha rises linearly to 255 by the midpoint and falls back to 0 by the end; with a
            // duration of 0.5, gameTime 0.125 gives 127 on the way in and 0.375 gives 127 on the
            // way out.
            if (fadeOutTime > gameTime) current.A = (byte)(gameTime / fadeOutTime * 255);
            else if (fadeInTime > gameTime) current.A = (byte)((1 - ((gameTime - fadeOutTime) / fadeOutTime)) * 255);
            else current.A = 0;

            base.Update(time);
        }

        public override void Draw()
        {
            if (fadeOutTime > gameTime) OutGame.Draw();
            else if (fadeInTime > gameTime)
            {
                // A null target reached in the second half closes the whole application instead of
                // drawing.
                if (InGame == null)
                {
                    Program.app.Exit();
                    return;
                }
                InGame.Draw();
            }

            spriteBatch.Begin();
            spriteBatch.Draw(fade, safeArea, current);
            spriteBatch.End();

            if (gameTime > fadeInTime)
            {
                Program.app.games.Remove(this);
                if (subtractive == false) Program.app.games.Add(InGame);
            }
            else base.Draw();
        }

        public static void FadeStd(StealIthGame parent, StealIthGame newgame)
        {
            FadeBetween game = new FadeBetween(parent.parent, parent.Content, parent.graphics, parent.spriteBatch);
            newgame.Initialize();
            game.Initialize(0.5f, Color.Black, parent, newgame);
            Program.app.games.Add(game);
        }
        public static void FadeSub(StealIthGame parent, StealIthGame returnGame)
        {
            FadeBetween game = new FadeBetween(parent.parent, parent.Content, parent.graphics, parent.spriteBatch);
            game.Initialize(0.5f, Color.Black, parent, returnGame, true);
            Program.app.games.Add(game);
        }
    }
}
