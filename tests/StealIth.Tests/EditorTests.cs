/*
 * Drives the level editor through the shared App. Each test opens the editor from a fresh title
 * menu with the virtual pad, so no test depends on another's state. Each test then steps frames
 * with pad and key input and reads the editor's private fields by reflection. The tests cover
 * leaving the editor and its modes, tile editing, paths, placed objects and the layout of a saved
 * level file.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using LevelDataChunk;
using Xunit;

namespace StealIth.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Set by Open at the start of every test; level and selected read through it, so both hold
        /// only after Open.
        /// </summary>
        static LevelEditor editor;
        /// <summary>
        /// Read again by reflection on each use, so a read after an action sees the editor's
        /// current level and selection.
        /// </summary>
        static Level level => App.Field<Level>(editor, "level");
        static Tile selected => App.Field<Tile>(editor, "SelectedTileTile");

        /// <summary>
        /// Y, X, B and A held together on the title menu, as a player opens the editor.
        /// </summary>
        static void Open()
        {
            App.Restart();
            // All four buttons go down in one frame and stay down for two frames, so the menu sees
            // them held together.
            foreach (string button in new[] { "y", "x", "b", "a" }) App.Pad("press " + button);
            App.Frames(2);
            foreach (string button in new[] { "y", "x", "b", "a" }) App.Pad("release " + button);
            // 0.6 seconds is 36 frames; only after them must the editor be the top screen.
            App.Seconds(0.6f);
            editor = Assert.IsType<LevelEditor>(App.Top);
        }

        static void DPad(string direction) => App.PadPress("dpad" + direction);

        [Fact]
        public void TheFourFaceButtonsOpenTheEditorAndBackReturnsToTheMenu()
        {
            Open();
            App.PadPress("back");
            App.Seconds(0.6f);
            Assert.IsType<Menu>(App.Top);
        }

        [Fact]
        public void FunctionKeysChangeModeAndAPicksTheFieldUnderTheCursor()
        {
            Open();
            // The loop ends on F1, so the cursor and A steps below act in EditBasicInfo mode.
            foreach ((Keys key, LevelEditor.LevelEditingMode mode) in new[] {
                (Keys.F2, LevelEditor.LevelEditingMode.EditTiles), (Keys.F3, LevelEditor.LevelEditingMode.EditPaths),
                (Keys.F4, LevelEditor.LevelEditingMode.EditBobs), (Keys.F1, LevelEditor.LevelEditingMode.EditBasicInfo) })
            {
                App.Press(key);
                Assert.Equal(mode, App.Field<LevelEditor.LevelEditingMode>(editor, "_currentMode"));
            }
            // VirtualPad turns y up into SDL's y down, so -1 pushes the stick down; two frames
            // must bring the cursor's Y into 310 to 320, the row A then reads as field 3.
            App.Stick(0, -1, 2);
            Assert.InRange(App.Field<Cursor>(editor, "cursor").Y, 310, 320);
            App.PadPress("a");
            Assert.Equal(3, App.Field<int>(editor, "tempinfoSelected"));
        }

        [Fact]
        public void TilesAreSelectedCopiedFlaggedNumberedAndPictured()
        {
            Open();
            App.Press(Keys.F2);
            // At the start the cursor is over column 8, row 3, so A selects that tile.
            App.PadPress("a");
            Tile tile = selected;
            Assert.Same(level.tiles[8][3], tile);
            // Y before any X has nothing to paste.
            TileFlag flags = tile.flags;
            App.PadPress("y");
            Assert.Equal(flags, tile.flags);

            // The flag list: the cursor to "Wall", the ninth name of the first column.
            DPad("left");
            // Left on the D-pad puts the flag list on top as a SelectOption screen.
            SelectOption list = Assert.IsType<SelectOption>(App.Top);
            // Thirty frames left reach the first column, then sixteen frames down bring the cursor
            // to the ninth name.
            App.Stick(-1, 0, 30);
            App.Stick(0, 1, 16);
            App.PadPress("a");
            // A and Y, with four frames after, must leave the flags as exactly Wall, replacing
            // what they were.
            App.PadPress("y");
            App.Frames(4);
            Assert.Equal(TileFlag.Wall, tile.flags);

            // Each digit key adds to the editor's typed text, so 1 then 2 makes "12", and right on
            // the D-pad stores it as the tile's special.
            App.Press(Keys.D1);
            App.Press(Keys.D2);
            DPad("right");
            Assert.Equal(12, tile.special);
            DPad("up");
            App.PadPress("b");
            DPad("up");
            App.PadPress("b");
            DPad("up");
            // After the up and B steps, the typed 12 is in all three picture fields.
            Assert.Equal((12, 12, 12), (tile.backPic, tile.actPic, tile.forePic));
            DPad("down");
            // By now the typed text is empty, so no digits carry over to the next entry.
            Assert.Equal("", App.Field<Interface.Effects.DynamicTextGet>(editor, "dtg").text);
            // Half a second of the right trigger must step forePic up from 12 to between 17 and
            // 20; 30 frames after release must change nothing.
            App.Pad("trigger right 1");
            App.Frames(30);
            App.Pad("trigger right 0");
            App.Frames(1);
            int stepped = tile.forePic;
            Assert.InRange(stepped, 17, 20);
            App.Frames(30);
            Assert.Equal(stepped, tile.forePic);

            // X copies the selected tile; six frames right move the cursor to column 9. A selects
            // that tile and Y pastes the copy, so the new tile has the same flags, special and
            // backPic.
            App.PadPress("x");
            App.Stick(1, 0, 6);
            App.PadPress("a");
            Assert.Same(level.tiles[9][3], selected);
            App.PadPress("y");
            Assert.Equal((TileFlag.Wall, 12, 12), (selected.flags, selected.special, selected.backPic));
        }

        [Fact]
        public void PathsAreAddedSteppedAndRemovedToTheLast()
        {
            Open();
            App.Press(Keys.F3);
            int paths = level.paths.Count;
            // Right shoulder adds a path at the end of the list.
            App.PadPress("rightshoulder");
            Assert.Equal(paths + 1, level.PathCount);
            Path path = level.paths.Last();
            // A adds a step at the cursor's tile (8,3), and B takes it back off again.
            App.PadPress("a");
            Assert.Equal((1, 8, 3), (path.stepCount, path.steps[0].X, path.steps[0].Y));
            App.PadPress("b");
            Assert.Empty(path.steps);
            // Left shoulder removes the last path, the one just added.
            App.PadPress("leftshoulder");
            Assert.Equal(paths, level.PathCount);
            Assert.DoesNotContain(path, level.paths);
            // Removing the last path, and then one more time, leaves none.
            for (int i = 0; i <= paths; i++) App.PadPress("leftshoulder");
            Assert.Equal(0, level.PathCount);
        }

        [Fact]
        public void ObjectsArePickedFromTheListPlacedAndRemoved()
        {
            Open();
            App.Press(Keys.F4);
            int bobs = level.BobDefs.Count;
            // In object mode A opens the list of object types; the stick then goes to the first
            // column and 32 frames down to the entry placed as "guard".
            App.PadPress("a");
            Assert.IsType<SelectOption>(App.Top);
            App.Stick(-1, 0, 30);
            App.Stick(0, 1, 32);
            App.PadPress("a");
            // Y, with four frames after, places the object with its start at the cursor's tile
            // (8,3).
            App.PadPress("y");
            App.Frames(4);
            BobDef placed = level.BobDefs.Last();
            Assert.Equal((bobs + 1, "guard", 8, 3), (level.BobDefs.Count, placed.type, (int)placed.startX, (int)placed.startY));
            // B removes the object just placed.
            App.PadPress("b");
            Assert.DoesNotContain(placed, level.BobDefs);
        }

        [Fact]
        public void StartSavesLevel2AboveTheWorkingFolderInTheSaveLayout()
        {
            Open();
            App.Press(Keys.F2);
            App.PadPress("a");
            // Known flags, special and picture on one tile, so that those values must show up in
            // the file.
            App.Do(() => { selected.flags = TileFlag.Wall | TileFlag.ExitTile; selected.special = 770; selected.backPic = 3; });
            string file = System.IO.Path.Combine("..", "Level2.lev");
            // The old file is deleted first, so the reads below see only what Start writes.
            File.Delete(file);
            App.PadPress("start");

            // The file is read back in order against the editor's level: a header number, then
            // sections each opened by the same marker, for names, paths with their steps, object
            // definitions and the tile grid, then the requirements and description.
            Level saved = level;
            using (BinaryReader read = new BinaryReader(File.OpenRead(file)))
            {
                const ulong marker = 0xEFCDAB8967452301;
                Assert.Equal(1447382099, read.ReadInt32());
                Assert.Equal(marker, read.ReadUInt64());
                Assert.Equal(new[] { saved.name, saved.background, saved.musicName, saved.tileSet },
                    new[] { read.ReadString(), read.ReadString(), read.ReadString(), read.ReadString() });
                Assert.Equal(marker, read.ReadUInt64());
                Assert.Equal(saved.PathCount, read.ReadInt32());
                foreach (Path path in saved.paths)
                {
                    Assert.Equal((path.name, path.stepCount), (read.ReadString(), read.ReadInt32()));
                    foreach (PathStep step in path.steps)
                        Assert.Equal((step.X, step.Y, (int)step.action), (read.ReadInt32(), read.ReadInt32(), read.ReadInt32()));
                }
                Assert.Equal(marker, read.ReadUInt64());
                Assert.Equal(saved.BobDefCount, read.ReadInt32());
                foreach (BobDef bob in saved.BobDefs)
                    Assert.Equal((bob.pathNumber, bob.startX, bob.startY, bob.type, bob.special),
                        (read.ReadInt32(), read.ReadSingle(), read.ReadSingle(), read.ReadString(), read.ReadInt32()));
                Assert.Equal(marker, read.ReadUInt64());
                // The grid sizes are 26 and 6; the loops read it row by row, y outer and x inner,
                // so the checks follow tiles[x][y] in that order.
                Assert.Equal((26, 6), (read.ReadInt32(), read.ReadInt32()));
                for (int y = 0; y < 6; y++)
                {
                    // Each row opens with two fixed 64-bit values, checked as they stand.
                    Assert.Equal((0x1010101010101010UL, 0x0101010101010101UL), (read.ReadUInt64(), read.ReadUInt64()));
                    for (int x = 0; x < 26; x++)
                    {
                        Tile tile = saved.tiles[x][y];
                        // Each picture is a 16-bit value after a 16-bit zero; then come the tile's
                        // column x, its flags as 64 bits, a zero and special.
                        Assert.Equal((0, tile.backPic, 0, tile.actPic, 0, tile.forePic),
                            (read.ReadInt16(), read.ReadInt16(), read.ReadInt16(), read.ReadInt16(), read.ReadInt16(), read.ReadInt16()));
                        Assert.Equal((x, (ulong)tile.flags, 0, tile.special), (read.ReadInt32(), read.ReadUInt64(), read.ReadInt32(), read.ReadInt32()));
                    }
                }
                Assert.Equal((saved.LootReqired, saved.TileTouchesRequired, saved.levelDescription), (read.ReadInt32(), read.ReadInt32(), read.ReadString()));
                // The stream must be at its end, so nothing follows the description.
                Assert.Equal(read.BaseStream.Length, read.BaseStream.Position);
            }
        }
    }
}
