/*
 * Checks guard behaviour by driving the running game through the App helper: patrolling and
 * standing, how light, walls and darkness set the player's visibility, surprise, chase and hits,
 * searching and alarms, game over, and the sight checks. Each test starts a level and places the
 * player or guard by tile. It then steps frames or seconds while polling guard frame numbers,
 * positions and player fields. The static game field holds the level the test started, and the
 * Guard and player helpers read from it, so one of the start calls must run before they are used.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LevelDataChunk;
using Xunit;

namespace StealIth.Tests
{
    public class GuardTests
    {
        /// <summary>
        /// Set at the start of every test, before any helper reads it.
        /// </summary>
        static MainGame game;
        static Player player => game.player;
        /// <summary>
        /// Counts only the Enemy entries, in bobList order, so index 1 is the second Enemy rather
        /// than the second bob; ElementAt throws if the level has fewer guards.
        /// </summary>
        static Enemy Guard(int index = 0) => game.bobList.OfType<Enemy>().ElementAt(index);

        /// <summary>
        /// Converts tile column x and row y to a world point on tiles 50 wide and 90 tall, offset
        /// 25 in and 50 down, so tile (4, 5) becomes (225, 500).
        /// </summary>
        static void Place(bobject2d bob, int x, int y) => App.Do(() => bob.origin = new Vector2(x * 50 + 25, y * 90 + 50));

        /// <summary>
        /// Steps frame by frame for up to the given seconds until the check holds.
        /// </summary>
        static bool Within(float seconds, Func<bool> check)
        {
            // Allows seconds * 60 frames and runs the check after each one, so a check that
            // already holds still costs one frame.
            for (int i = 0; i < seconds * 60; i++)
            {
                App.Frames(1);
                if (App.Get(check)) return true;
            }
            return false;
        }

        static void Start(string levelFileName)
        {
            // Restarts the app, then builds a MainGame for the named file and adds it to the app's
            // games list; the assert requires that level to be on top and keeps it as game.
            App.Restart();
            App.Do(() =>
            {
                MainGame level = new MainGame(Program.app, Program.app.Content, Program.graphics, Program.spriteBatch);
                level.levelFileName = levelFileName;
                level.Initialize();
                Program.app.games.Add(level);
            });
            game = Assert.IsType<MainGame>(App.Top);
        }

        [Fact]
        public void AGuardPatrolsItsPathAndStandsLookingBeforeItsWaitStepAndOneWithNoPathStands()
        {
            game = EpisodeTests.StartLevel1();
            Enemy guard = Guard();
            // The guard first walks its path and must reach the wait frame within 3 seconds; its
            // frameTime then holds how long it stands.
            Assert.True(Within(3, () => guard.frame._FrameNo == FrameList.BasicGuard_Wait));
            float standing = guard.origin.X;
            float wait = guard.frameTime;
            Assert.InRange(wait, 1.9f, 7f);
            // Waiting min(wait, 2) less 0.2 seconds stays inside the wait, e.g. a 4 second wait is
            // sampled after 1.8 seconds, so X must be unchanged; within wait + 1 seconds it must
            // then move more than 20 to the right.
            App.Seconds(Math.Min(wait, 2) - 0.2f);
            Assert.Equal(standing, guard.origin.X);
            Assert.True(Within(wait + 1, () => guard.origin.X > standing + 20));

            // -1, the level data's value for no path, as Level1's guard entry.
            BobDef entry = App.Get(() => Program.app.Content.Load<LevelDataDef>("Level1")).BobDefs.Single(b => b.type == "guard");
            // ContentManager returns its cached asset, so this change is what Start reads; the
            // finally restores path 1 even if Start throws.
            entry.pathNumber = -1;
            try { Start("Level1"); } finally { entry.pathNumber = 1; }
            guard = Guard();
            standing = guard.origin.X;
            // With no path the guard must not move at all in a full second.
            App.Seconds(1);
            Assert.Equal(standing, guard.origin.X);
        }

        [Fact]
        public void LightRaisesVisibilityAWallDividesItAndTheDarkHidesYou()
        {
            game = EpisodeTests.StartLevel1();
            // Tile (4, 5) is lit, so visibility must be positive after two frames.
            Place(player, 4, 5);
            App.Frames(2);
            int lit = player.visibility;
            Assert.True(lit > 0);
            App.Press(Keys.LeftControl);
            App.Seconds(0.6f);
            // The first Control press must cut visibility to lit / 3 in integer division, e.g. 100
            // becomes 33; the second press undoes it before the move to the dark tile (9, 5).
            Assert.Equal(lit / 3, player.visibility);

            App.Press(Keys.LeftControl);
            App.Seconds(0.6f);
            Place(player, 9, 5);
            App.Frames(2);
            Assert.Equal(0, player.visibility);
            // In the dark the guard must not reach its surprise frame in two seconds.
            Assert.False(Within(2, () => Guard().frame._FrameNo == FrameList.BasicGuard_Surprise));
        }

        [Fact]
        public void ASeeingGuardIsSurprisedChasesAtRunningSpeedAndHits()
        {
            game = EpisodeTests.StartLevel1();
            Place(player, 6, 5);
            App.Hold(Keys.Right, 2);
            Enemy guard = Guard();
            Assert.True(Within(2, () => guard.frame._FrameNo == FrameList.BasicGuard_Surprise));
            // -180 is the chase speed, with negative X meaning the guard runs left.
            Assert.True(Within(2, () => guard.velocity.X == -180));
            // The player starts with 3 hp, so hp 2 means exactly one hit landed.
            Assert.True(Within(3, () => player.hp == 2));
        }

        [Fact]
        public void AGuardStrikesButDoesNotHurtYouHiddenOnAWall()
        {
            game = EpisodeTests.StartLevel1();
            Place(player, 4, 5);
            App.Press(Keys.LeftControl);
            // The guard must reach the frame after BasicGuard_Melee within six seconds; half a
            // second later hp must still be the full 3.
            Assert.True(Within(6, () => Guard().frame._FrameNo == FrameList.BasicGuard_Melee + 1));
            App.Seconds(0.5f);
            Assert.Equal(3, player.hp);
        }

        [Fact]
        public void AGuardThatLosesSightSearchesAndAlarmsEveryGuard()
        {
            // Level2 is started directly and has at least two guards, read as Guard(0) and
            // Guard(1).
            Start("Level2");
            Place(player, 10, 5);
            App.Hold(Keys.Right, 2);
            Assert.True(Within(3, () => Guard(0).frame._FrameNo == FrameList.BasicGuard_Chase));
            // Moving the player to (1, 2), a different row, breaks the chasing guard's sight.
            Place(player, 1, 2);
            // The search's first frame raises the alarm at once.
            Assert.True(Within(2, () => Guard(0).frame._FrameNo == FrameList.BasicGuard_RaiseAlarm));
            // The alarm reaches the second guard, which must go to its surprise frame.
            Assert.True(Within(2, () => Guard(1).frame._FrameNo == FrameList.BasicGuard_Surprise));
        }

        [Fact]
        public void TheGuardsHitsEndInGameOverAndTheEpisodeStepsBackToTheStoryBeforeTheLevel()
        {
            game = EpisodeTests.StartLevel1();
            // The EpisodeManager stays in the games list, so its progress can be read after the
            // level ends.
            EpisodeManager manager = App.Get(() => Program.app.games.OfType<EpisodeManager>().Single());
            Place(player, 6, 5);
            App.Hold(Keys.Right, 2);
            // Game over is detected as the last entry in games.
            Assert.True(Within(8, () => Program.app.games.Last() is GameOver));
            Assert.Equal(0, player.hp);
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
            Assert.IsType<Interface.PageDisplay>(App.Top);
            // After Enter and the fade, the story page is on top and progress is 1, the step
            // before the level.
            Assert.Equal(1, manager.episode.progress);
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
            // A second Enter on the story page starts Level 1 again.
            Assert.StartsWith("Level 1", Assert.IsType<MainGame>(App.Top).level.name);
        }

        [Fact]
        public void SightNeedsTheSameFloorTheFacedSideAndVisibilityAboveTheGuardsLevel()
        {
            game = EpisodeTests.StartLevel1();
            Enemy guard = Guard();
            App.Do(() =>
            {
                // A guard at (500, 500) flipped to face left sees X 300 on the same floor (Y 480),
                // but not X 700 until the flip is cleared, and never Y 230, a floor up.
                guard.origin = new Vector2(500, 500);
                guard.flips = SpriteEffects.FlipHorizontally;
                player.origin = new Vector2(300, 480);
                Assert.True(guard.CouldSee(guard, player));
                // CouldSee passes on place and facing alone; CanSee also needs visibility above
                // the guard's level, so 128000 fails and 128001 passes.
                player.visibility = 128000;
                Assert.False(guard.CanSee(guard, player));
                player.visibility = 128001;
                Assert.True(guard.CanSee(guard, player));

                guard.flips = SpriteEffects.None;
                Assert.False(guard.CouldSee(guard, player));
                player.origin = new Vector2(700, 480);
                Assert.True(guard.CouldSee(guard, player));
                player.origin = new Vector2(700, 230);
                Assert.False(guard.CouldSee(guard, player));
            });
        }
    }
}
