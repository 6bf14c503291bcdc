using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace StealIth
{
    /// <summary>
    /// An overlay drawn over parentGame, which it dims. Once Finished it fades out at fadeRate,
    /// takes itself off the game list and hands WonGame to its gameRules.
    /// </summary>
    class MiniGame : StealIthGame
    {
        public StealIthGame parentGame;
        public GameRules gameRules;
        public bool Finished, WonGame, inputAllowed = true;
        public float fadeRate = 2;
        protected Texture2D Fade;
        protected Random rand = new Random();
        protected Viewport viewport;
        /// <summary>
        /// 1 while shown, falling to 0 as the finished overlay fades out.
        /// </summary>
        float shown = 1;

        public MiniGame(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            Fade = Main.GlobCon.fade;
        }

        public void Initialize(GameRules _gameRules)
        {
            gameRules = _gameRules;
            Initialize();
        }

        public override void Update(float time)
        {
            if (Finished)
            {
                shown -= time * fadeRate;
                if (shown <= 0)
                {
                    Program.app.games.Remove(this);
                    if (gameRules != null) gameRules.Result(WonGame);
                }
            }
            base.Update(time);
        }

        public override void Draw()
        {
            parentGame.Draw();
            spriteBatch.Begin();
            spriteBatch.Draw(Fade, allArea, new Color(0, 0, 0, 0.6f * Math.Max(shown, 0)));
            spriteBatch.End();
        }
    }
}
