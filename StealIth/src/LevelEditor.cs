/*
 * Runs an in-game level editor as one of the app's games. Each frame, Update moves the cursor,
 * lets F1 to F4 pick one of four editing modes, and hands control to the matching Update method,
 * while Draw calls the matching Draw method. Switching modes goes through the currentMode setter,
 * which calls ChangeState to copy the basic-info text in tempinfo into the Level and back. The
 * tile, path and bob modes map the cursor to a grid cell of 50 by 90 pixels relative to
 * level.position and edit the shared level object. The tile and bob modes also open a SelectOption
 * screen and read its result on a later frame, Start writes the whole level to a binary file, and
 * Back removes the editor from the game list.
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
using StealIth.Interface.Effects;
using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using GamePadTriggers = StealIth.Input.GamePadTriggers;
using StealIth.Interface;
using LevelDataChunk;
using System.IO;


using StealIth;


namespace StealIth
{
    class LevelEditor : StealIthGame
    {
        public enum LevelEditingMode
        {
            EditBasicInfo,
            EditTiles,
            EditPaths,
            EditBobs,
            

            test5, test6, test7, test8
        };
        Level level;
        Texture2D textBox;
        Texture2D[] EditBoxs;
        SpriteFont font;

        Cursor cursor;

        Texture2D PathNode;
        Texture2D BobPic;

        /// <summary>
        /// Converts a pixel offset to fractional grid units using the editor's cell size of 50 wide
        /// by 90 tall; e.g. (125, 180) gives (2.5, 2), with no truncation.
        /// </summary>
        protected Vector2 Vect2Tile(Vector2 v)
        {
            return new Vector2(v.X/50, v.Y/90);
        }
        /// <summary>
        /// Backing field; assign through currentMode so that ChangeState runs.
        /// </summary>
        LevelEditingMode _currentMode = LevelEditingMode.EditBasicInfo;
        /// <summary>
        /// The setter calls ChangeState with the old mode before storing the new one, even when
        /// both are the same mode.
        /// </summary>
        LevelEditingMode currentMode
        {
            get { return _currentMode; }
            set
            {
                ChangeState(_currentMode, value);
                _currentMode = value;
            }
        }
        /// <summary>
        /// Leaving basic info parses the text fields into the level; entering it turns the level
        /// back into text. Any other switch only refreshes the selected tile.
        /// </summary>
        public void ChangeState(LevelEditingMode previous, LevelEditingMode next)
        {
            if (previous == LevelEditingMode.EditBasicInfo)
            {
                bool NeedsNewArray = true;

                level.name = tempinfo[0];
                level.background = tempinfo[1];
                level.tileSet = tempinfo[2];
                level.musicName = tempinfo[3];

                // The size check has to read the old width and height before the lines below
                // replace them. Fields 4 to 7 must parse as integers for this branch to finish.
                if (level.width  == int.Parse(tempinfo[4]) && 
                    level.height == int.Parse(tempinfo[5])) NeedsNewArray = false;

                level.width  = int.Parse(tempinfo[4]);
                level.height = int.Parse(tempinfo[5]);

                level.LootReqired = int.Parse(tempinfo[6]);
                level.TileTouchesRequired = int.Parse(tempinfo[7]);

                level.levelDescription = tempinfo[8];

                // Reloads level content after the backdrop, tileset and music names have been
                // replaced from the text.
                level.loadContent(Content);

                // A new size discards every tile: going from 26 by 6 to 26 by 7 builds 26 new
                // columns of 7 blank tiles, while an unchanged size keeps the existing tiles. The
                // grid is indexed [column][row].
                if (NeedsNewArray)
                {
                    level.tiles = new Tile[level.width][];
                    for (int i = 0; i < level.width; i++)
                    {
                        level.tiles[i] = new Tile[level.height];
                        for (int j = 0; j < level.height; j++)
                            level.tiles[i][j] = new Tile();
                    }
                }
            }
            else if (next == LevelEditingMode.EditBasicInfo)
            {
                // Copies the current level back into the text fields so editing starts from its
                // present values; numbers become decimal text.
                tempinfo[0] = level.name;
                tempinfo[1] = level.background;
                tempinfo[2] = level.tileSet;
                tempinfo[3] = level.musicName;
                tempinfo[4] = level.width.ToString();
                tempinfo[5] = level.height.ToString();
                tempinfo[6] = level.LootReqired.ToString();
                tempinfo[7] = level.TileTouchesRequired.ToString();

                tempinfo[8] = level.levelDescription;
            }

            // Runs after the grid may have been rebuilt, so the selection never points at a tile
            // from a discarded array; it needs width and height of at least 1. Every mode but
            // basic info draws the tile view, which reads the selection.
            if (next != LevelEditingMode.EditBasicInfo)
            {
                SelectedTileTile = level.tiles[0][0];
            }
        }

        /// <summary>
        /// Grid cell chosen in tile mode, in cell units; it is drawn as the selection box and shown
        /// as TileCode.
        /// </summary>
        Vector2 SelectedTile = new Vector2(0,0);
        /// <summary>
        /// Holds the text that D-pad Right and Up parse as numbers; D-pad Down clears it.
        /// </summary>
        DynamicTextGet dtg = new DynamicTextGet();
        /// <summary>
        /// Tile layer that B cycles and that the triggers and D-pad Up edit.
        /// </summary>
        Layer layer = Layer.BackTile;
        /// <summary>
        /// Labels, values and screen rectangles share one index: entry i of tempinfoNames labels
        /// tempinfo[i], drawn inside textZones[i].
        /// </summary>
        string[] tempinfoNames = new String[9] {   "Name:", 
                                                   "Backdrop:", 
                                                   "Tileset:", 
                                                   "Music:",
                                                   "Width:",
                                                   "Height:",
                                                   "Loot:",
                                                   "Switches:",
                                                   "Description:"};
        /// <summary>
        /// Staging text for the nine basic fields; ChangeState parses indices 4 to 7 as integers.
        /// </summary>
        string[] tempinfo = new String[9] { "Level 2:\nBotanica Tower Garden",
                                            "Back1",
                                            "TileSheet2",
                                            "14",
                                            "26",
                                            "6",
                                            "5000",
                                            "16",
                                            "The Botanica company has built a large facility to grow GM crops in, you need to steal all 4 peices of their recipy"
                                          };
        Rectangle[] textZones = new Rectangle[]{new Rectangle(200,0,600,50),
                                                new Rectangle(200,100,600,50),
                                                new Rectangle(200,200,600,50),
                                                new Rectangle(200,300,600,50),
                                                new Rectangle(200,400,200,50),
                                                new Rectangle(600,400,200,50),
                                                new Rectangle(200,450,200,50),
                                                new Rectangle(600,450,200,50),
                                                new Rectangle(200,500,600,100)};

        int tempinfoSelected = 0;

        /// <summary>
        /// Only creates the cursor; the level and textures come from LoadContent.
        /// </summary>
        public LevelEditor(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {
            cursor = new Cursor();
        }

        protected override void LoadContent()
        {
            level = new Level(Content.Load<LevelDataDef>("Level2"), false);
            
            level.loadContent(Content);

            // This value does not last: the assignment below runs ChangeState from EditBasicInfo
            // to itself, which copies every tempinfo field into the level.
            level.LootReqired = 1000;

            // After this line the level carries the staged name, the size 26 by 6, the loot value
            // 5000 and the other tempinfo values, and its tiles are rebuilt if the loaded size
            // differed.
            currentMode = LevelEditingMode.EditBasicInfo;


            textBox = Content.Load<Texture2D>("Box");
            EditBoxs = new Texture2D[8];
            EditBoxs[0] = Content.Load<Texture2D>("InfoEdit");
            EditBoxs[1] = Content.Load<Texture2D>("TileEdit");
            EditBoxs[2] = Content.Load<Texture2D>("PathEdit");
            EditBoxs[3] = Content.Load<Texture2D>("BobEdit");
            EditBoxs[4] = Content.Load<Texture2D>("Box");
            EditBoxs[5] = Content.Load<Texture2D>("Box");
            EditBoxs[6] = Content.Load<Texture2D>("Box");
            EditBoxs[7] = Content.Load<Texture2D>("Box");

            font = Content.Load<SpriteFont>("SpriteFont1");



            PathNode = Content.Load<Texture2D>("path");
            BobPic = Content.Load<Texture2D>("stuff");
            base.LoadContent();
        }
        /// <summary>
        /// Only moves the highlight: when A is pressed, the field whose rectangle strictly contains
        /// the cursor becomes selected. Border pixels and presses outside all zones leave the
        /// selection unchanged.
        /// </summary>
        public void UpdateBasicInfo(float time)
        {
            for (int i = 0; i < 9; i++)
                if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.A))
                    if (cursor.X > textZones[i].X &&
                        cursor.X < textZones[i].X + textZones[i].Width &&
                        cursor.Y > textZones[i].Y &&
                        cursor.Y < textZones[i].Y + textZones[i].Height) tempinfoSelected = i;
        }
        /// <summary>
        /// Tile mode: A picks a cell, X and Y copy and paste tile data, and B cycles the layer. The
        /// D-pad applies typed numbers or opens the flag picker, and the triggers scroll the
        /// picture index of the active layer.
        /// </summary>
        public void UpdateTile(float time)
        {
            level.update(time);

            if (GamePadManager.IsButtonDown(PlayerIndex.One, GamePadButtons.A))
            {
                // Cell index is the cursor offset from level.position divided by the cell size and
                // truncated; e.g. cursor X 275 with position X 25 gives column 5. Truncation
                // toward zero also maps offsets from -49 to -1 to column 0. A is read with
                // IsButtonDown here, not IsButtonPressed.
                SelectedTile = new Vector2((int)((cursor.X - level.position.X) / 50), (int)((cursor.Y - level.position.Y) / 90));
                // Cells outside the grid fall back to (0,0), so the array index below stays in
                // range.
                if (!(SelectedTile.X >= 0 && SelectedTile.X < level.width &&
                   SelectedTile.Y >= 0 && SelectedTile.Y < level.height)) SelectedTile = new Vector2(0, 0);
                SelectedTileTile = level.tiles[(int)SelectedTile.X][(int)SelectedTile.Y];
            }
            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.X)) CopyTile = SelectedTileTile;
            // Y pastes only once X has copied a tile in this session.
            if (CopyTile != null && GamePadManager.IsButtonDown(PlayerIndex.One, GamePadButtons.Y))
            {
                // Copies the five tile fields one by one into the selected tile.
                SelectedTileTile.flags = CopyTile.flags;
                SelectedTileTile.backPic = CopyTile.backPic;
                SelectedTileTile.actPic = CopyTile.actPic;
                SelectedTileTile.forePic = CopyTile.forePic;
                SelectedTileTile.special = CopyTile.special;
            }

            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.B))
            {
                // Cycle order is BackTile, InteractiveTile, ForeTile, then BackTile again.
                if (layer == Layer.BackTile) layer = Layer.InteractiveTile;
                else if (layer == Layer.InteractiveTile) layer = Layer.ForeTile;
                else if (layer == Layer.ForeTile) layer = Layer.BackTile;
            }

            dtg.update(time);
            // The Parse calls below throw on empty or non-numeric dtg.text, and the empty catch
            // drops the exception. Any later step in this block is then skipped for that frame,
            // including applying a finished flag choice.
            try
            {
                if (GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Left))
                {
                    GameRules g = new GameRules();
                    g.special = true;
                    selectOption = new SelectOption(parent, Content, graphics, spriteBatch);

                    // Builds one name per bit for bits 0 to 47 by casting 2^i to TileFlag;
                    // Math.Pow is exact for these powers of two. The current flags are passed as
                    // decimal text.
                    string[] s = new string[48];
                    for (int i = 0; i < 48; i++)
                        s[i] = ((TileFlag)(ulong)Math.Pow(2, i)).ToString();
                        


                    selectOption.Initialize(OptionStyle.returnFlag, ((ulong)SelectedTileTile.flags).ToString(), s);
                    selectOption.parentGame = this;
                    // The picker runs as a separate entry in the app's game list; its answer is
                    // read on a later frame through Finished.
                    Program.app.games.Add(selectOption);
                }
                if (GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Right))
                {
                    SelectedTileTile.special = int.Parse(dtg.text);
                }
                // Up stores the typed value as the picture index of the active layer.
                if (GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Up))
                {
                    short val = short.Parse(dtg.text);
                    if (layer == Layer.BackTile) SelectedTileTile.backPic = val;
                    if (layer == Layer.InteractiveTile) SelectedTileTile.actPic = val;
                    // The B cycle's third layer is Layer.ForeTile.
                    if (layer == Layer.ForeTile) SelectedTileTile.forePic = val;
                }
                if (GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Down))
                {
                    dtg.text = "";
                }
                // selectOption is shared with bob mode, so a finished result is taken by whichever
                // mode's update sees Finished first. Clearing Finished makes each result apply
                // once.
                if (selectOption != null)
                    if (selectOption.Finished)
                    {
                        SelectedTileTile.flags = (TileFlag)ulong.Parse(selectOption.result);
                        selectOption.Finished = false;
                    }
            }
            catch (Exception)
            {
            }
            // Triggers accumulate a fractional scroll amount of 16 per unit of time at full pull.
            // Once its magnitude exceeds 1, the whole part is applied and the fraction kept: 1.3
            // adds 1 and leaves 0.3, and -1.6 subtracts 1 and leaves -0.6, since the cast
            // truncates toward zero.
            picOffset += GamePadManager.GetTrigger(PlayerIndex.One, GamePadTriggers.Right) * 16 * time;
            picOffset -= GamePadManager.GetTrigger(PlayerIndex.One, GamePadTriggers.Left) * 16 * time;
            if (Math.Abs(picOffset) > 1)
            {
                // Each picture index is clamped to 0..255 after the step.
                if (layer == Layer.BackTile)
                {
                    SelectedTileTile.backPic += (int)picOffset;
                    if (SelectedTileTile.backPic < 0) SelectedTileTile.backPic = 0;
                    if (SelectedTileTile.backPic > 255) SelectedTileTile.backPic = 255;
                }
                if (layer == Layer.InteractiveTile)
                {
                    SelectedTileTile.actPic += (int)picOffset;
                    if (SelectedTileTile.actPic < 0) SelectedTileTile.actPic = 0;
                    if (SelectedTileTile.actPic > 255) SelectedTileTile.actPic = 255;
                }
                if (layer == Layer.ForeTile)
                {
                    SelectedTileTile.forePic += (int)picOffset;
                    if (SelectedTileTile.forePic < 0) SelectedTileTile.forePic = 0;
                    if (SelectedTileTile.forePic > 255) SelectedTileTile.forePic = 255;
                }
                picOffset -= (int) picOffset;
            }
        }
        /// <summary>
        /// Scroll remainder carried between frames; only its fraction survives each applied step.
        /// </summary>
        float picOffset = 0;
        /// <summary>
        /// Source for Y pastes; null until X is first pressed.
        /// </summary>
        private Tile CopyTile;
        /// <summary>
        /// Path that A and B edit and that is drawn opaque; null when no path exists.
        /// </summary>
        private Path CurrentPath;
        /// <summary>
        /// Last step added with A; it is drawn in red.
        /// </summary>
        private PathStep CurrentStep;
        /// <summary>
        /// Path mode. PathCount and each stepCount are kept equal to the list sizes because the
        /// save loop uses these counts to index the lists.
        /// </summary>
        public void UpdatePath(float time)
        {
            level.update(time);
            // Cursor position in fractional cell units; steps store it truncated.
            Vector2 pos =new Vector2((cursor.X - level.position.X)/50, (cursor.Y - level.position.Y)/90);

            // Creates the list on first use so the remove and add below, and DrawPath, have a list
            // to work on.
            if (level.paths == null) level.paths = new List<Path>();
            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.LeftShoulder))
            {
                // With no path left there is no current path.
                level.paths.Remove(CurrentPath);
                CurrentPath = level.paths.LastOrDefault();
            }
            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.RightShoulder))
            {
                CurrentPath = new Path();
                level.paths.Add(CurrentPath);
                // The name uses the count after adding, so the first path is Path1; after a
                // removal, a new name can repeat an existing one.
                CurrentPath.name = "Path" + (level.paths.Count);
            }
            level.PathCount = level.paths.Count;
            if (CurrentPath != null)
            {
                if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.A))
                {
                    CurrentPath.stepCount++;
                    CurrentStep = new PathStep();
                    CurrentStep.X = (int)pos.X;
                    CurrentStep.Y = (int)pos.Y;

                    CurrentPath.steps.Add(CurrentStep);
                }
                if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.B))
                {
                    // Finds a step on the cursor's cell; if several match, the last one in the
                    // list is removed.
                    PathStep tempstep = null;
                    foreach (PathStep ps in CurrentPath.steps)
                    {
                        if (ps.X == (int)pos.X && ps.Y == (int)pos.Y) tempstep = ps;
                    }
                    if (tempstep != null)
                    {
                        CurrentPath.stepCount--;
                        CurrentPath.steps.Remove(tempstep);
                    }
                }
            }
        }
        /// <summary>
        /// Bob mode: A opens a picker of bob types, B deletes the bob on the cursor's cell, and a
        /// finished pick creates a new bob.
        /// </summary>
        public void UpdateBobs(float time)
        {
            level.update(time);

            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.A))
            {
                GameRules g = new GameRules();
                g.special = true;
                selectOption = new SelectOption(parent, Content, graphics, spriteBatch);

                string[] s = {  "start",    "guard",    "light1",    "light2",    "light3",    "light4",    "light5",    "light6",    "light7" };
               


                selectOption.Initialize(OptionStyle.returnString, "", s);
                selectOption.parentGame = this;
                Program.app.games.Add(selectOption);
            }

            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.B))
            {
                // startX and startY keep a fraction, so both sides are truncated to cells before
                // comparing. The last match wins, and temp stays null when no bob sits on that
                // cell.
                BobDef temp = null;
                foreach (BobDef b in level.BobDefs)
                {
                    if ((int)(cursor.X - level.position.X)/50 == (int)b.startX
                     && (int)(cursor.Y - level.position.Y)/90 == (int)b.startY) temp = b;
                }
                level.BobDefs.Remove(temp);
                if (currentBob == temp) currentBob = null;
            }
            // Kept in step with the list because the save loop indexes BobDefs by this count.
            level.BobDefCount = level.BobDefs.Count();
            if (selectOption != null)
                if (selectOption.Finished)
                {
                    // The bob is placed where the cursor is when the picker finishes, not where A
                    // was pressed. Its start keeps the fractional cell position: cursor X 130 with
                    // position X 0 gives startX 2.6, which is drawn at pixel 130.
                    currentBob = new BobDef();
                    currentBob.special = 0;
                    currentBob.startX = (cursor.X - level.position.X) / 50;
                    currentBob.startY = (cursor.Y - level.position.Y) / 90;

                    currentBob.type = selectOption.result;

                    level.BobDefs.Add(currentBob);
                    

                    selectOption.Finished = false;
                }
        }

        BobDef currentBob = null;

        SelectOption selectOption;
        /// <summary>
        /// Mode keys are read on release, and the else-if chain allows only one switch per frame.
        /// Each switch goes through ChangeState before the mode's update runs.
        /// </summary>
        public override void Update(float time)
        {
            cursor.update(time);
            if (KeyboardManager.IsKeyReleased(Keys.F1))currentMode = LevelEditingMode.EditBasicInfo;
            else if (KeyboardManager.IsKeyReleased(Keys.F2))currentMode = LevelEditingMode.EditTiles;
            else if (KeyboardManager.IsKeyReleased(Keys.F3))currentMode = LevelEditingMode.EditPaths;
            else if (KeyboardManager.IsKeyReleased(Keys.F4))currentMode = LevelEditingMode.EditBobs;

            if (currentMode == LevelEditingMode.EditBasicInfo)
            { UpdateBasicInfo(time); }
            else if (currentMode == LevelEditingMode.EditTiles)
            { UpdateTile(time); }
            else if (currentMode == LevelEditingMode.EditPaths)
            { UpdatePath(time); }
            else if (currentMode == LevelEditingMode.EditBobs)
            { UpdateBobs(time); }

            if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.Start))
            {
                // Writes Level2.lev in the parent folder, replacing any file there. It writes a
                // 4-byte header value and an 8-byte marker, then the four name strings with music
                // before tileset. Then come a marker, the path count, and for each path its name,
                // step count and each step's X, Y and action as int. Then a marker, the bob count
                // and each bob's five fields, and a marker, width, height and the tile rows. Loot,
                // touches and description end the file.
                BinaryWriter bw = new BinaryWriter(File.Open(System.IO.Path.Combine("..", "Level2.lev"), FileMode.Create));
                bw.Write(1447382099);
                bw.Write(0xEFCDAB8967452301);
                bw.Write(level.name);
                bw.Write(level.background);
                bw.Write(level.musicName);
                bw.Write(level.tileSet);
                bw.Write(0xEFCDAB8967452301);
                bw.Write(level.PathCount);
                for (int i = 0; i < level.PathCount; i++)
                {
                    bw.Write(level.paths[i].name);
                    bw.Write(level.paths[i].stepCount);
                    for (int j = 0; j < level.paths[i].stepCount; j++)
                    {
                        bw.Write(level.paths[i].steps[j].X);
                        bw.Write(level.paths[i].steps[j].Y);
                        bw.Write((int)level.paths[i].steps[j].action);
                    }
                }
                bw.Write(0xEFCDAB8967452301);
                bw.Write(level.BobDefCount);
                for (int j = 0; j < level.BobDefCount; j++)
                {
                    bw.Write(level.BobDefs[j].pathNumber);
                    bw.Write(level.BobDefs[j].startX);
                    bw.Write(level.BobDefs[j].startY);
                    bw.Write(level.BobDefs[j].type);
                    bw.Write(level.BobDefs[j].special);
                }
                bw.Write(0xEFCDAB8967452301);
                bw.Write(level.width);
                bw.Write(level.height);

                // Tiles are written row by row, with the outer loop over height, though the array
                // is indexed [column][row]. Each row starts with two fixed 8-byte values. Each
                // tile is three pairs of a zero short and a picture short, then the column index,
                // the flags as ulong, a zero int and special.
                for (int l = 0; l < level.height; l++)
                {
                    bw.Write((ulong)0x1010101010101010);
                    bw.Write((ulong)0x0101010101010101);
                    for (int k = 0; k < level.width; k++)
                    {
                        bw.Write((short)0);
                        bw.Write((short)level.tiles[k][l].backPic);
                        bw.Write((short)0);
                        bw.Write((short)level.tiles[k][l].actPic);
                        bw.Write((short)0);
                        bw.Write((short)level.tiles[k][l].forePic);

                        bw.Write(k);
                        bw.Write((ulong)level.tiles[k][l].flags);
                        bw.Write(0);

                        bw.Write(level.tiles[k][l].special);
                    }
                }

                bw.Write(level.LootReqired);
                bw.Write(level.TileTouchesRequired);
                bw.Write(level.levelDescription);

                bw.Close();
            }

            // Removes the editor and fades to whichever game is now last in the list; Last() needs
            // another game to remain.
            if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.Back))
            {
                Program.app.games.Remove(this);
                FadeBetween.FadeSub(this, Program.app.games.Last());
            }
            base.Update(time);
        }
        /// <summary>
        /// Draws the nine fields with the selected one tinted light green; labels sit 100 pixels
        /// left of each box and values 25 pixels inside it. The InfoEdit overlay is drawn last, on
        /// top of the fields.
        /// </summary>
        public void DrawBasicInfo()
        {
            for (int i = 0; i < 9; i++)
            {
                if (i == tempinfoSelected) spriteBatch.Draw(textBox, textZones[i], Color.LightGreen);
                else spriteBatch.Draw(textBox, textZones[i], Color.White);
                spriteBatch.DrawString(font, tempinfoNames[i], new Vector2(textZones[i].X-100, textZones[i].Y+25), Color.White);
                spriteBatch.DrawString(font, tempinfo[i], new Vector2(textZones[i].X + 25, textZones[i].Y + 25), Color.Green);
            }
            spriteBatch.Draw(EditBoxs[0], new Vector2(0,0), Color.White);
        }
        /// <summary>
        /// Expects an open untransformed batch from the caller and draws the backdrop in it. It
        /// then redraws the tiles in a batch scaled by level.scale and shifted by level.position,
        /// and leaves a new untransformed batch open for the caller to end.
        /// </summary>
        public void DrawTile()
        {
            level.draw(spriteBatch, Layer.Backdrop);
            spriteBatch.End();
            Matrix LevelsTransform = Matrix.Identity;
            LevelsTransform.M11 = level.scale;
            LevelsTransform.M22 = level.scale;
            LevelsTransform.M41 = level.position.X;
            LevelsTransform.M42 = level.position.Y;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, LevelsTransform);
            level.draw(spriteBatch, Layer.BackTile);
            level.draw(spriteBatch, Layer.InteractiveTile);
            level.draw(spriteBatch, Layer.ForeTile);
            // Dims all three layers with a half-transparent cover over the grid (width*50 by
            // height*90), then draws the active layer again on top so it stands out.
            spriteBatch.Draw(Main.GlobCon.fade, new Rectangle(0,0, level.width * 50, level.height * 90), new Color(255,255,255,128));
            level.draw(spriteBatch, layer);

            Color boxcolor = Color.White;
            // The box tint shows the active layer: red for back, green for interactive and blue
            // for fore, all at alpha 64.
            if (layer == Layer.BackTile) boxcolor = new Color(255, 0, 0, 64);
            if (layer == Layer.InteractiveTile) boxcolor = new Color(0, 255, 0, 64);
            if (layer == Layer.ForeTile) boxcolor = new Color(0, 0, 255, 64);
            spriteBatch.Draw(textBox, new Rectangle((int)SelectedTile.X * 50, (int)SelectedTile.Y * 90, 50, 90), boxcolor);
            spriteBatch.End();

            spriteBatch.Begin();//Info
            spriteBatch.Draw(EditBoxs[1], new Vector2(0,0), Color.White);
            // TileCode packs the cell as X*256+Y, so cell (3,5) shows 773.
            spriteBatch.DrawString(font, "flags:" + SelectedTileTile.flags + " Bpic:" + SelectedTileTile.backPic + " Apic:" + SelectedTileTile.actPic + " Fpic:" + SelectedTileTile.forePic + " spec:" + SelectedTileTile.special + "   TileCode:" + (int)(SelectedTile.X * 256 +SelectedTile.Y), new Vector2(0, 0), Color.Red);
            spriteBatch.DrawString(font, dtg.text, new Vector2(0, safeArea.Height - safeArea.Y - 20), Color.Red);
            
        }
        /// <summary>
        /// Draws the tile view through DrawTile and closes its text batch. It then overlays a dark
        /// cover, the cursor's cell and every path's steps in level space, and reopens an
        /// untransformed batch for the counts.
        /// </summary>
        public void DrawPath()
        {
            level.draw(spriteBatch, Layer.Backdrop);
            DrawTile();
            spriteBatch.End();
            Matrix LevelsTransform = Matrix.Identity;
            LevelsTransform.M11 = level.scale;
            LevelsTransform.M22 = level.scale;
            LevelsTransform.M41 = level.position.X;
            LevelsTransform.M42 = level.position.Y;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, LevelsTransform);

            spriteBatch.Draw(Main.GlobCon.fade, safeArea, new Color(0,0,0,192));
            // Rounds the cursor down to its cell corner: offset (137, 200) gives the cell at (100,
            // 180).
            Rectangle rec = new Rectangle(((int)(cursor.X - level.position.X) / 50) * 50,
                                          ((int)(cursor.Y - level.position.Y) / 90) * 90,
                                          50, 90);
            spriteBatch.Draw(textBox, rec, new Color(255, 255, 255, 128));
            foreach (Path p in level.paths)
            {
                foreach (PathStep ps in p.steps)
                {
                    // Red marks CurrentStep, white a step with no action and black any other. The
                    // current path is opaque and the others half transparent, and nodes sit at
                    // cell centres (+25, +45).
                    Color c;
                    if (ps == CurrentStep) c = Color.Red;
                    else if (ps.action == StepAction.none) c = Color.White;
                    else c = Color.Black;
                    if (CurrentPath == p) c.A = 255;
                    else c.A = 128;
                    spriteBatch.Draw(PathNode, new Vector2(((ps.X * 50) + 25), ((ps.Y * 90) + 45)), c);
                }
            }

            spriteBatch.End();
            spriteBatch.Begin();

            spriteBatch.DrawString(font, "Paths:" + level.paths.Count, new Vector2(0,20), Color.White);
            if (CurrentPath != null) spriteBatch.DrawString(font, "Name:" + CurrentPath.name + " Steps:" + CurrentPath.steps.Count, new Vector2(0, 0), Color.White);
        }
        /// <summary>
        /// Built like the path view: each bob is drawn at its start times the cell size with a
        /// label of type, path number and special, and the newest bob is redrawn in red. Ends by
        /// opening an empty untransformed batch for Draw to close.
        /// </summary>
        public void DrawBobs()
        {
            level.draw(spriteBatch, Layer.Backdrop);
            DrawTile();
            spriteBatch.End();
            Matrix LevelsTransform = Matrix.Identity;
            LevelsTransform.M11 = level.scale;
            LevelsTransform.M22 = level.scale;
            LevelsTransform.M41 = level.position.X;
            LevelsTransform.M42 = level.position.Y;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, LevelsTransform);

            spriteBatch.Draw(Main.GlobCon.fade, safeArea, new Color(0, 0, 0, 192));
            Rectangle rec = new Rectangle(((int)(cursor.X - level.position.X) / 50) * 50,
                                          ((int)(cursor.Y - level.position.Y) / 90) * 90,
                                          50, 90);
            spriteBatch.Draw(textBox, rec, new Color(255, 255, 255, 128));

            foreach (BobDef b in level.BobDefs)
            {
                spriteBatch.Draw(BobPic, new Vector2(b.startX * 50, b.startY * 90), Color.White);
                spriteBatch.DrawString(font, "[" + b.type + "] P:" + b.pathNumber + " S:" + b.special, new Vector2(b.startX * 50, b.startY * 90), Color.White);
            }

            if (currentBob != null)
            {
                spriteBatch.Draw(BobPic, new Vector2(currentBob.startX * 50, currentBob.startY * 90), Color.Red);
                spriteBatch.DrawString(font, "[" + currentBob.type + "] P:" + currentBob.pathNumber + " S:" + currentBob.special, new Vector2(currentBob.startX * 50, currentBob.startY * 90), Color.Red);
            }
            spriteBatch.End();
            spriteBatch.Begin();
        }
        /// <summary>
        /// Opens the batch that every Draw helper expects, and after the cursor is drawn on top,
        /// closes the batch the helper left open.
        /// </summary>
        public override void Draw()
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            if (currentMode == LevelEditingMode.EditBasicInfo)
            { DrawBasicInfo(); }
            else if (currentMode == LevelEditingMode.EditTiles)
            { DrawTile(); }
            else if (currentMode == LevelEditingMode.EditPaths)
            { DrawPath(); }
            else if (currentMode == LevelEditingMode.EditBobs)
            { DrawBobs(); }
            cursor.draw();
            spriteBatch.End();
            base.Draw();
        }

        /// <summary>
        /// The Tile being edited, shared by tile mode and DrawTile; it stays null until ChangeState
        /// first enters a mode other than basic info.
        /// </summary>
        private Tile SelectedTileTile;
    }
}
