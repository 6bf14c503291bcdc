/*
 * Runs a level. The constructor builds the frame list and registers itself as Program.game, which
 * BobFactory and Pause depend on. LoadContent loads the level named by levelFileName and points
 * bobList at the level's bobs; it also fills a demo episode list of story and level events, which
 * loadEvent can turn into a loaded level. Each update advances every bob, may push a pause or
 * game-over MiniGame onto Program.app.games, then updates the level. Drawing makes three passes:
 * backdrop in screen space, world and bobs under a camera matrix, then a text status line.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using GlobalDebug;
using StealIth.Input;

namespace StealIth
{
    class MainGame:StealIthGame
    {
        public Player player;
        public List<bobject2d> bobList;
        public SpriteFont font;
        public string levelFileName;
        private Episode episode;
        
        public Level level { get; set; }

        public MainGame(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            FrameList.CreateFrameList(_Content);
            Program.game = this;
        }

        /// <summary>
        /// Only level events do anything: the named LevelDataDef is loaded, its content loaded, and
        /// bobList repointed. Story and end events are ignored.
        /// </summary>
        protected void loadEvent(EpisodeEvent evt)
        {
            if (evt.type == EpisodeEventType.level)
            {
                LevelDataChunk.LevelDataDef ldd = Content.Load<LevelDataChunk.LevelDataDef>(evt.name);
                level = new Level(ldd);
                level.loadContent(Content);
                bobList = level.bobs; //save a lot of refrencing
            }
            if (evt.type == EpisodeEventType.story)
            {
                
            }
            if (evt.type == EpisodeEventType.end)
            {
                
            }
        }

        protected override void LoadContent()
        {
            episode = new Episode();
            episode.name = "Demo Episode";
            episode.events.Add(new EpisodeEvent("DemoStory1", EpisodeEventType.story));
            episode.events.Add(new EpisodeEvent("Level1", EpisodeEventType.level));
            episode.events.Add(new EpisodeEvent("DemoStory2", EpisodeEventType.story));
            episode.events.Add(new EpisodeEvent("Level2", EpisodeEventType.level));
            episode.events.Add(new EpisodeEvent("DemoStory3", EpisodeEventType.story));
            episode.events.Add(new EpisodeEvent("Level3", EpisodeEventType.level));
            episode.events.Add(new EpisodeEvent("DemoStory4", EpisodeEventType.story));
            episode.events.Add(new EpisodeEvent("End", EpisodeEventType.end));

            // levelFileName must be set before LoadContent runs; the level comes from it, not from
            // the episode list above.
            LevelDataChunk.LevelDataDef data = Content.Load<LevelDataChunk.LevelDataDef>(levelFileName);
            
            level = new Level(data);
            level.loadContent(Content);
            bobList = level.bobs; //save a lot of refrencing
            font = Content.Load<SpriteFont>("SpriteFont1");

            base.LoadContent();
        }

        public void LoadGame(string state)
        { }

        protected void Pause()
        {   
            GameRules gr = new GameRules();
            gr.special = true;
            
            // The pause overlay is pushed onto Program.app.games with this game as its parentGame,
            // and its rules are activated only after it is in the list.
            MiniGame g = new Pause(parent, Content, graphics, spriteBatch);
            g.Initialize(gr);
            g.parentGame = this;
            Program.app.games.Add(g);
            gr.Activate();
        }

        protected void GameOver()
        {
            GameRules gr = new GameRules();
            gr.special = true;

            // Pushed the same way as the pause overlay.
            MiniGame g = new GameOver(parent, Content, graphics, spriteBatch);
            g.Initialize(gr);
            g.parentGame = this;
            Program.app.games.Add(g);
            gr.Activate();
        }

        public override void Update(float time)
        {
            // Bobs update before the level. No bob may add or remove bobList entries during this
            // loop, because a List throws if it changes while being enumerated.
            foreach (bobject2d b in bobList)
            {
                b.Update(time);
            }
            if (StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.Start) || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.Back)
                || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Pause) || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Escape))
                Pause();

            if (player.hp <= 0)
                GameOver();

            if (level != null)
                level.update(time); //Checks collisins and updates the lightmap
            base.Update(time);
        }

        public override void Draw()
        {
                graphics.GraphicsDevice.Clear(Color.Black);
                
                spriteBatch.Begin();
                level.draw(spriteBatch,Layer.Backdrop);
                spriteBatch.End();

                // Camera matrix: a world point p is drawn at p * level.scale + (400 - position.X,
                // 300 - position.Y). The translation isn't scaled, so with scale 1 a
                // level.position of (1000, 500) lands at screen (400, 300).
                Matrix ViewMatrix = Matrix.Identity;
                ViewMatrix.M11 = level.scale;
                ViewMatrix.M22 = level.scale;
                ViewMatrix.M41 = -level.position.X+400;
                ViewMatrix.M42 = -level.position.Y+300;

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, ViewMatrix);
                level.draw(spriteBatch, Layer.Background);

                // Bobs are drawn between the background and foreground layers, so foreground tiles
                // cover them.
                foreach (bobject2d b in bobList)
                {
                    b.Draw();
                }
                level.draw(spriteBatch, Layer.Foreground);

                spriteBatch.End();

                // Status line in plain screen space; (int)gameTime / 60 uses integer division, so
                // 125 s shows as Time 2:5.
                spriteBatch.Begin();

                //Console
                spriteBatch.DrawString(font, "Time " + (int)gameTime / 60 + ":" + (int)gameTime % 60 + "         Loot " + player.loot + "/" + level.LootReqired + "         Visibility: " + player.visibility / 512 + " HP:" + player.hp, new Vector2(0, 0), Color.Yellow);

                spriteBatch.End();

                base.Draw();

        }

        //Start a new LevelOver
        public void finishLevel()
        {
            parent.games.Remove(this);
            // The summary gets the player's loot against level.LootReqired and the elapsed
            // gameTime.
            StealIthGame g = new LevelOver(1, new Counter(player.loot,level.LootReqired), gameTime, 2);
            parent.games.Add(g);
            Program.app.games.Remove(this);

            // Fades from this game to the new LevelOver screen.
            Interface.FadeBetween.FadeSub(this, g);

        }

    }
}
