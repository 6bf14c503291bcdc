/*
 * Builds a fixed five-event demo episode in LoadContent and adds the manager itself to
 * Program.app.games. Each Draw then turns the current event into a page or a MainGame and advances
 * progress. The new screen either goes straight on top of the list or is handed to the FadeBetween
 * already on top.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using StealIth.Interface;

namespace StealIth
{
    /// <summary>
    /// Plays episode.events in order, one event per Draw call, by building the page or level for
    /// the event and handing it to the fade on top of the game list.
    /// </summary>
    class EpisodeManager : StealIthGame
    {
        public Episode episode;

        public EpisodeManager(
            MainApp _parent,
            ContentManager _Content,
            GraphicsDeviceManager _graphics,
            SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            // The frame list is built here, before any level this manager creates is initialized.
            FrameList.CreateFrameList(_Content);
        }

        protected void loadEvent(EpisodeEvent evt)
        {

        }

        protected override void LoadContent()
        {
            this.episode = new Episode();

            this.episode.name = "Demo Episode";
            this.episode.events.Add(new EpisodeEvent("DemoStory1", EpisodeEventType.story));
            this.episode.events.Add(new EpisodeEvent("Level1", EpisodeEventType.level));
            this.episode.events.Add(new EpisodeEvent("DemoStory2", EpisodeEventType.story));
            this.episode.events.Add(new EpisodeEvent("Level2", EpisodeEventType.level));
            this.episode.events.Add(new EpisodeEvent("DemoStory5", EpisodeEventType.end));

            // The manager places itself in the game list so its Draw keeps running and consuming
            // events.
            Program.app.games.Add(this);

            base.LoadContent();
        }

        public override void Update(float time)
        {
            base.Update(time);

        }

        public override void Draw()
        {
            this.graphics.GraphicsDevice.Clear(Color.Pink);
            // The index is not bounds-checked. The end event removes this manager from the list on
            // the fifth Draw.
            EpisodeEvent evt = this.episode.events[this.episode.progress];

            StealIthGame evtToLoad = null;

            if (evt.type == EpisodeEventType.story)
            {
                evtToLoad = Interface.PageFactory.GetPageDisplay(this, evt.name);
            }
            else if (evt.type == EpisodeEventType.level)
            {
                MainGame lvl = new MainGame(parent, Content, graphics, spriteBatch);
                // The level file name is set before Initialize, which happens further down.
                lvl.levelFileName = evt.name;
                evtToLoad = lvl;
            }
            else if (evt.type == EpisodeEventType.end)
            {
                (Program.app.games).Remove(this);
                evtToLoad = Interface.PageFactory.GetPageDisplay(this, evt.name);
            }
            else
            {
                (Program.app.games).Remove(this);
                evtToLoad = Interface.PageFactory.GetPageDisplay(this, evt.name);
            }
            this.episode.progress++;

            StealIthGame top = Program.app.games.Last();
            // With no fade on top, the new screen goes straight on top of the list.
            if (!(top is FadeBetween))
            {
                evtToLoad.Initialize();
                Program.app.games.Add(evtToLoad);
            }
            else
            {
                FadeBetween fb = (FadeBetween)top;
                // For a subtractive fade the new screen is inserted just below the fade, so the
                // fade stays last in the list. For example, [Menu, EpisodeManager, Fade] becomes
                // [Menu, EpisodeManager, Page, Fade].
                if (fb.subtractive)
                {
                    fb.InGame = evtToLoad;
                    evtToLoad.Initialize();
                    StealIthGame temp = Program.app.games.Last();
                    Program.app.games.Remove(temp);
                    Program.app.games.Add(evtToLoad);
                    Program.app.games.Add(temp);
                }
                else
                {
                    // For other fades the screen is only handed to the fade's InGame and not added
                    // to the list here.
                    fb.InGame = evtToLoad;
                    evtToLoad.Initialize();
                }
            }

            base.Draw();
        }
    }

    enum EpisodeEventType
    {
        none = 0,
        level = 1,
        story = 2,
        end = 3
    }
}
