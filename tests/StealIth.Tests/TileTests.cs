/*
 * Checks what Space does on Level1's tiles: plain items, locked items, safes, doors, switches and
 * computers. Use places the player on a tile, activates it and waits out the animation. Each test
 * then reads the tile, the player's loot or activations, or the mini-game on top. The lock and
 * safe tests rewrite the mini-games' private cell arrays by reflection, so the presses that follow
 * have a known outcome.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace StealIth.Tests
{
    public class TileTests
    {
        static MainGame game;

        /// <summary>
        /// In Level1, steps onto tile (x, y), presses Space and waits out the activate animation.
        /// </summary>
        static Tile Use(int x, int y)
        {
            // Same tile-to-world conversion as the guard tests, e.g. tile (8, 2) becomes (425,
            // 230).
            App.Do(() => game.player.origin = new Vector2(x * 50 + 25, y * 90 + 50));
            App.Press(Keys.Space);
            App.Seconds(0.8f);
            // Tiles are indexed column first, tiles[x][y].
            return game.level.tiles[x][y];
        }

        static void StartLevel1() => game = EpisodeTests.StartLevel1();

        [Fact]
        public void AnUnlockedItemVanishesAndItsWorthIsAddedOnce()
        {
            StartLevel1();
            Tile item = Use(4, 2);
            // The item at (4, 2) is worth 100; once used its actPic is 0, and a second use adds
            // nothing.
            Assert.Equal(100, game.player.loot);
            Assert.Equal(0, item.actPic);
            Use(4, 2);
            Assert.Equal(100, game.player.loot);
        }

        [Fact]
        public void PickingEveryLockWinsAndOpensTheLockedItem()
        {
            StartLevel1();
            Use(8, 2);
            Unlock unlock = Assert.IsType<Unlock>(App.Top);
            // This item's lock game is a 5 by 5 board; the theory below shows higher lock levels
            // giving 7 and 9.
            Assert.Equal(5, App.Field<int>(unlock, "size"));

            // A board with no walls: a key one step right of the piece and the only lock beyond it.
            App.Do(() =>
            {
                // grid is an array of columns indexed [x][y], and the cell enum type is taken from
                // the array's own type for Enum.ToObject.
                Vector2 piece = App.Field<Vector2>(unlock, "playPos");
                System.Array grid = App.Field<System.Array>(unlock, "grid");
                for (int x = 0; x < 5; x++)
                    System.Array.Clear((System.Array)grid.GetValue(x));
                ((System.Array)grid.GetValue(((int)piece.X + 1) % 5)).SetValue(System.Enum.ToObject(grid.GetType().GetElementType().GetElementType(), 0x20), (int)piece.Y);
                ((System.Array)grid.GetValue(((int)piece.X + 2) % 5)).SetValue(System.Enum.ToObject(grid.GetType().GetElementType().GetElementType(), 0x10), (int)piece.Y);
                // The lock count must match the single lock left on the board.
                App.SetField(unlock, "locks", 1);
            });
            App.Press(Keys.Right);
            // The pause lets the first move finish before the second Right reaches the lock.
            App.Seconds(0.3f);
            App.Press(Keys.Right);
            Assert.True(unlock.WonGame);
            App.Seconds(0.6f);
            Assert.Same(game, App.Top);
            Tile item = game.level.tiles[8][2];
            Assert.Equal(100, game.player.loot);
            // Winning clears both LockLevel3 and Op7 from the tile and adds its 100 worth.
            Assert.Equal((TileFlag)0, item.flags & (TileFlag.LockLevel3 | TileFlag.Op7));
        }

        [Fact]
        public void SafeRowsLockOnAGreenLinkAndAMissCostsALife()
        {
            StartLevel1();
            Use(14, 2);
            SafeCracker safe = Assert.IsType<SafeCracker>(App.Top);
            System.Array rows = App.Field<System.Array>(safe, "rowsList");
            // rowsList holds rows of pipe cells, and their enum type is read from the array's
            // element type.
            System.Type tileType = rows.GetType().GetElementType().GetElementType();

            // A row of plain pipes links nothing: the press costs a life.
            App.Do(() => System.Array.Clear((System.Array)rows.GetValue(1)));
            App.Press(Keys.LeftControl);
            // A row cleared to the enum's zero value costs one life on a single Control press,
            // taking lives to 4.
            Assert.Equal(4, App.Field<int>(safe, "lives"));

            // Rows of green pipes up and down link to the row above wherever they stand.
            App.Do(() =>
            {
                // Only rows 1 through Length - 2 are filled and the first and last rows keep their
                // cells; e.g. with 6 rows, rows 1 to 4 are filled and four presses follow.
                for (int r = 1; r < rows.Length - 1; r++)
                {
                    System.Array row = (System.Array)rows.GetValue(r);
                    for (int i = 0; i < row.Length; i++) row.SetValue(System.Enum.ToObject(tileType, 3), i);
                }
            });
            for (int r = 1; r < rows.Length - 1; r++)
            {
                // Each press waits 0.3 seconds so the previous row's lock can finish.
                App.Seconds(0.3f);
                App.Press(Keys.LeftControl);
            }
            Assert.True(safe.Finished && safe.WonGame);
            App.Seconds(0.6f);
            // Loot goes from 0 to 200, so the safe is worth 200.
            Assert.Equal(200, game.player.loot);
        }

        [Fact]
        public void AClosedDoorOpensAndThenLeadsThrough()
        {
            StartLevel1();
            Tile door = Use(12, 5);
            // The first use opens the door; the second leads through, and two seconds later the
            // player stands on tile (12, 2), at (625, 230).
            Assert.Equal(TileFlag.DoorOpen, door.flags & (TileFlag.DoorOpen | TileFlag.DoorClosed));
            Use(12, 5);
            App.Seconds(2);
            Assert.Equal(new Vector2(12 * 50 + 25, 2 * 90 + 50), game.player.origin);
        }

        [Fact]
        public void ASwitchCountsOnceAndLosesItsMark()
        {
            StartLevel1();
            Tile flip = Use(8, 5);
            // The switch at (8, 5) raises activations to 1 and drops RequiredInteraction, so a
            // second use does not count.
            Assert.Equal(1, game.player.activations);
            Assert.Equal((TileFlag)0, flip.flags & TileFlag.RequiredInteraction);
            Use(8, 5);
            Assert.Equal(1, game.player.activations);
        }

        [Fact]
        public void LosingTheLockGameAtAnAlarmedTileSendsTheGuards()
        {
            StartLevel1();
            Use(8, 2);
            Assert.IsType<Unlock>(App.Top);
            App.Press(Keys.R);
            App.Press(Keys.R);
            Assert.IsType<Unlock>(App.Top);
            // The lock game stays open after two R presses and ends on the third.
            App.Press(Keys.R);
            Enemy guard = game.bobList.OfType<Enemy>().First();
            bool surprised = false;
            // At 60 frames a second, 120 frames give the first guard about two seconds to reach
            // surprise; losing gives no loot.
            for (int i = 0; i < 120 && !surprised; i++)
            {
                App.Frames(1);
                surprised = guard.frame._FrameNo == FrameList.BasicGuard_Surprise;
            }
            Assert.True(surprised);
            Assert.Equal(0, game.player.loot);
        }

        [Fact]
        public void TheGamepadsYWinsTheComputersTestGame()
        {
            StartLevel1();
            Tile computer = Use(15, 2);
            Assert.IsType<TestGame>(App.Top);
            // The gamepad's Y button wins the test game, returning to the level with 100 loot and
            // the lock flags cleared.
            App.PadPress("y");
            App.Seconds(0.6f);
            Assert.Same(game, App.Top);
            Assert.Equal(100, game.player.loot);
            Assert.Equal((TileFlag)0, computer.flags & (TileFlag.LockLevel3 | TileFlag.Op7));
        }

        [Theory]
        [InlineData(TileFlag.Item | TileFlag.LockLevel2, 7)]
        [InlineData(TileFlag.Item | TileFlag.LockLevel3, 9)]
        public void TheTileFlagsChooseTheLockGameAndItsLevel(TileFlag flags, int size)
        {
            StartLevel1();
            // Rewriting the (4, 2) item's flags before use makes it a locked item, and the lock
            // level sets the board size.
            App.Do(() => game.level.tiles[4][2].flags = flags);
            Use(4, 2);
            Assert.Equal(size, App.Field<int>(Assert.IsType<Unlock>(App.Top), "size"));
        }

        [Fact]
        public void SpecialRulesStartNothing()
        {
            StartLevel1();
            int screens = App.Get(() => Program.app.games.Count);
            // Activating the (4, 2) item through special GameRules must leave the games count
            // unchanged and add no loot.
            App.Do(() => new GameRules { special = true, tileTarget = game.level.tiles[4][2], bobActivator = game.player }.Activate());
            Assert.Equal(screens, App.Get(() => Program.app.games.Count));
            Assert.Equal(0, game.player.loot);
        }
    }
}
