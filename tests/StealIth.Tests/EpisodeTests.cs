/*
 * Plays the story through the shared App with keyboard input. StartLevel1 goes from a fresh title
 * menu through the first page into the first level. A second helper puts the player on the exit
 * with the level's required loot and switches, and a third finishes a level that way and reads the
 * next page. The tests check the full run of pages and levels, walking, running, hiding, doors,
 * zoom and scroll, pausing, and when the exit ends a level. After each change of screen there is a
 * 0.6 second wait before the top screen is checked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using StealIth.Interface;
using Xunit;

namespace StealIth.Tests
{
    public class EpisodeTests
    {
        /// <summary>
        /// New Game from the title menu, on through the first story page into Level1.
        /// </summary>
        internal static MainGame StartLevel1()
        {
            App.Restart();
            // Six frames of Up, then Enter, choose the menu entry that leads to the first story
            // page.
            App.Hold(Keys.Up, 6);
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
            Assert.IsType<PageDisplay>(App.Top);
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
            return Assert.IsType<MainGame>(App.Top);
        }

        internal static void StandOnExitWithLootAndSwitches(MainGame game)
        {
            App.Do(() =>
            {
                // The requirements are met directly, and the player goes to the exit tile at
                // x*50+25, y*90+50 in a 50 by 90 tile; with several exit tiles, the last one
                // scanned wins.
                game.player.loot = game.level.LootReqired;
                game.player.activations = game.level.TileTouchesRequired;
                for (int x = 0; x < game.level.width; x++)
                    for (int y = 0; y < game.level.height; y++)
                        if ((game.level.tiles[x][y].flags & TileFlag.ExitTile) != 0) game.player.origin = new Vector2(x * 50 + 25, y * 90 + 50);
            });
        }

        static void FinishThenReadTheNextPage(MainGame level)
        {
            StandOnExitWithLootAndSwitches(level);
            // 1.8 seconds covers the stand on the exit before the results show and their wait
            // before Space goes on.
            App.Seconds(1.8f);
            App.Press(Keys.Space);
            App.Seconds(0.6f);
            Assert.IsType<PageDisplay>(App.Top);
            App.Press(Keys.Enter);
            App.Seconds(0.6f);
        }

        [Fact]
        public void NewGamePlaysStoryPagesAndLevelsBackToTheMenu()
        {
            MainGame level1 = StartLevel1();
            Assert.StartsWith("Level 1", level1.level.name);
            FinishThenReadTheNextPage(level1);
            MainGame level2 = Assert.IsType<MainGame>(App.Top);
            Assert.StartsWith("Level 2", level2.level.name);
            FinishThenReadTheNextPage(level2);
            Assert.IsType<Menu>(App.Top);
            Assert.Single(App.Get(() => Program.app.games));

            // With no fade above it, the episode puts each screen straight on top of the list:
            // its first page, and at its end the last page over the menu.
            EpisodeManager manager = null;
            // A new EpisodeManager goes on top of the menu; two frames later its first page is on
            // top, with progress already at 1.
            App.Do(() => (manager = new EpisodeManager(Program.app, Program.app.Content, Program.graphics, Program.spriteBatch)).Initialize());
            App.Frames(2);
            Assert.IsType<PageDisplay>(App.Top);
            Assert.Equal(1, manager.episode.progress);
            // The page at index 2, above menu and manager, is removed, and progress is set to 4.
            // After two frames only the menu and one page may remain, so the manager has taken
            // itself off the list.
            App.Do(() => { Program.app.games.RemoveAt(2); manager.episode.progress = 4; });
            App.Frames(2);
            Assert.IsType<PageDisplay>(App.Top);
            Assert.IsType<Menu>(App.Get(() => Program.app.games[0]));
            Assert.Equal(2, App.Get(() => Program.app.games.Count));
        }

        [Fact]
        public void PlayerWalksRunsHidesUsesADoorAndTheViewZoomsAndScrolls()
        {
            MainGame game = StartLevel1();
            Player player = game.player;
            // The level's music must be playing once the level starts.
            Assert.Equal(MediaState.Playing, App.Get(() => MediaPlayer.State));
            Assert.True(player.hp > 0);

            float x = player.origin.X;
            // Thirty frames are half a second: walking covers 20 to 50 pixels, and with shift held
            // the same time must cover more than twice that.
            App.Hold(Keys.Right, 30);
            float walked = player.origin.X - x;
            Assert.InRange(walked, 20, 50);
            App.KeyDown(Keys.LeftShift);
            x = player.origin.X;
            App.Hold(Keys.Right, 30);
            App.KeyUp(Keys.LeftShift);
            Assert.True(player.origin.X - x > 2 * walked);

            // Off a wall the hide plays back out; on the wall (4,5) its check frame hands the
            // control over at once, and it holds until pressed again.
            App.Do(() => player.origin = new Vector2(25, 50 + 5 * 90));
            App.Press(Keys.LeftControl);
            App.Seconds(1);
            Assert.Equal(Player.playerState.idle, player.state);
            // x of 4*50+25 is the middle of column 4 on row 5, the wall.
            App.Do(() => player.origin = new Vector2(4 * 50 + 25, 50 + 5 * 90));
            App.Press(Keys.LeftControl);
            App.Seconds(0.15f);
            Assert.Equal(Player.playerState.wallIdle, player.state);
            App.Seconds(1);
            Assert.Equal(Player.playerState.wallIdle, player.state);
            App.Press(Keys.LeftControl);
            App.Seconds(1);
            Assert.Equal(Player.playerState.idle, player.state);

            // The open door at (2,5) leads to (2,2).
            App.Do(() => player.origin = new Vector2(2 * 50 + 25, 50 + 5 * 90));
            App.Press(Keys.Space);
            // After 2.5 seconds the player must stand exactly at (2,2), the door's far end.
            App.Seconds(2.5f);
            Assert.Equal(new Vector2(2 * 50 + 25, 2 * 90 + 50), player.origin);

            // Add held for 30 frames must zoom past 1.1; NumPad6 held for 20 frames must scroll
            // the view right.
            App.Hold(Keys.Add, 30);
            Assert.True(game.level.scale > 1.1f);
            float scroll = game.level.position.X;
            App.Hold(Keys.NumPad6, 20);
            Assert.True(game.level.position.X > scroll);
        }

        [Fact]
        public void PauseShowsOverTheLevelResumesAndEscapeLeavesForTheMenu()
        {
            MainGame game = StartLevel1();
            // Escape puts Pause over the same level; Pause resumes it, and Escape from a second
            // pause leaves only the menu.
            App.Press(Keys.Escape);
            Pause pause = Assert.IsType<Pause>(App.Top);
            Assert.Same(game, pause.parentGame);
            App.Press(Keys.Pause);
            App.Seconds(0.6f);
            Assert.Same(game, App.Top);

            App.Press(Keys.Pause);
            Assert.IsType<Pause>(App.Top);
            App.Press(Keys.Escape);
            App.Seconds(0.6f);
            Assert.IsType<Menu>(App.Top);
            Assert.Single(App.Get(() => Program.app.games));
        }

        [Fact]
        public void ResultsShowAfterHalfASecondOnTheExitAndWaitBeforeAKeyGoesOn()
        {
            MainGame game = StartLevel1();
            StandOnExitWithLootAndSwitches(game);
            // At 0.3 seconds on the exit the level is still on top; by 1.2 seconds in all the
            // results show.
            App.Seconds(0.3f);
            Assert.Same(game, App.Top);
            App.Seconds(0.9f);
            LevelOver results = Assert.IsType<LevelOver>(App.Top);
            // A Space pressed at once is ignored; after another half second, Space goes on to the
            // next page.
            App.Press(Keys.Space);
            Assert.Same(results, App.Top);
            App.Seconds(0.5f);
            App.Press(Keys.Space);
            App.Seconds(0.6f);
            Assert.IsType<PageDisplay>(App.Top);
        }

        [Fact]
        public void TheExitFinishesTheLevelOnlyWithTheLootAndTheSwitchesItAsks()
        {
            MainGame game = StartLevel1();
            StandOnExitWithLootAndSwitches(game);
            // One loot short, then one switch short, each keeps the level on top for 1.2 seconds;
            // only with both met do the results appear.
            App.Do(() => game.player.loot = game.level.LootReqired - 1);
            App.Seconds(1.2f);
            Assert.Same(game, App.Top);
            App.Do(() => { game.player.loot = game.level.LootReqired; game.player.activations = game.level.TileTouchesRequired - 1; });
            App.Seconds(1.2f);
            Assert.Same(game, App.Top);
            App.Do(() => game.player.activations = game.level.TileTouchesRequired);
            App.Seconds(1.2f);
            Assert.IsType<LevelOver>(App.Top);
        }
    }
}
