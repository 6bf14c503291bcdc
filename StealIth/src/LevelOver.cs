/*
 * Builds the end-of-level summary. Counter formats collected loot against a required amount, and
 * LevelOver lays out one page with a picture and four typewriter lines for loot, time, rank and a
 * closing message. After half a second of the page's gameTime, any of several gamepad buttons or
 * keys removes the screen from Program.app.games and fades to whichever game is then last in that
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using StealIth.Input;

namespace StealIth
{
    public class Counter
    {
        public float amount;
        public float max;
        public Counter(float _amount, float _max)
        {
            amount = _amount;
            max = _max;
        }
        public override string ToString()
        {
            // Amounts above max are split out: amount 12 with max 10 prints "10 / 10 + 2".
            if(amount>max)
                return max.ToString() + " / "+ max.ToString()+" + "+(amount-max).ToString();
            else
                return amount.ToString() + " / " + max.ToString();
        }
    }

    class LevelOver : Interface.PageDisplay
    {
        public LevelOver(int levelCount, Counter loot, float time, int sightings)
            : base(Program.app, Program.Content, Program.graphics, Program.spriteBatch)
        {
            List<Interface.Page> pages = new List<Interface.Page>();
            List<GenericDisplay> list1 = new List<GenericDisplay>();

            list1.Add(new PictureDisplay(@"Images\Menu\LevelDone", Program.safeArea));
            list1.Add(new StringDisplayTypeWriter("Loot "+loot,
                20,
                new Vector2(200, 200),
                Color.Yellow));
            // Shows minutes, then whole seconds with no zero padding: 125.4 seconds gives "Time
            // 2:5".
            list1.Add(new StringDisplayTypeWriter("Time " + (int)(time/60)+":"+(int)(time-((int)(time/60)*60)),
                20,
                new Vector2(200, 250),
                Color.Yellow));
            // Rank is loot divided by time plus ten per sighting, truncated: 30 loot, 100 s and 2
            // sightings give 30 / 120, shown as 0.
            list1.Add(new StringDisplayTypeWriter("Rank "+(int)(loot.amount/(time+sightings*10)),
                20,
                new Vector2(200, 300),
                Color.Yellow));
            list1.Add(new StringDisplayTypeWriter("Congradulations",
                20,
                new Vector2(200, 350),
                Color.Yellow));

            Interface.Page page1 = new Interface.Page(list1);

            pages.Add(page1);

            drawArrows = false;
            this.Initialize(pages);
        }

        public override void Update(float time)
        {
            // Input is ignored until the page's gameTime passes 0.5 seconds.
            if(gameTime>0.5)
            if (StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.Back)
                || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.Start)
                || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.A)
                || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.B)
                || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.X)
                || StealIth.Input.GamePadManager.IsButtonReleased(PlayerIndex.One, StealIth.Input.GamePadButtons.Y)
                || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.LeftControl)
                || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.LeftShift)
                || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Space)
                || StealIth.Input.KeyboardManager.IsKeyReleased(Microsoft.Xna.Framework.Input.Keys.Escape))
            {
                // Removing this screen first makes Last() return the game underneath, which
                // becomes the fade target.
                Program.app.games.Remove(this);
                Interface.FadeBetween.FadeSub(this, Program.app.games.Last());
            }

            base.Update(time);
        }
    }
}
