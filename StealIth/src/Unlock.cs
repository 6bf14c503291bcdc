/*
 * Runs a wraparound maze minigame: the player walks a piece over a square grid, picks up keys,
 * spends one on each lock entered, and wins once every lock is open. LoadContent sizes the grid
 * from the lock level, scatters locks and keys on empty cells, picks a start cell, then calls
 * BuildGrid, which rerolls every wall while keeping locks and keys and opens walls near the piece.
 * Update reads moves with a 0.2 repeat delay, turns once-passable edges into walls after they are
 * crossed, and allows rebuilds until the budget runs out, which loses the game. Draw shows the
 * board, a scrolling bit pattern, the tiles, the piece and one light per remaining rebuild.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using StealIth.Main;
namespace StealIth
{
    class Unlock : MiniGame
    {
        #region enums
        /// <summary>
        /// Bit flags for one cell. A cell owns only its left and top edges: its right edge is the
        /// next cell's LeftWall and its bottom edge is the next cell's TopWall. The Once flags mark
        /// an edge that can be crossed a single time before it becomes solid. Bit order matches the
        /// overlays in the tile sheet, one 10-pixel tile per bit after the blank tile.
        /// </summary>
        protected enum TileType
        {
            NoWall = 0x0,
            LeftWall = 0x1,
            TopWall = 0x2,
            LeftOnce = 0x4,
            TopOnce = 0x8,
            Lock = 0x10,
            Key = 0x20
        }
        #endregion
        #region variables
        // Textures //
        private Texture2D TexBoard;
        private Texture2D TexTiles;
        private Texture2D TexLED;
        private Texture2D TexKeyBase;
        private Texture2D TexKeyTiles;

        /// <summary>
        /// size is the grid side in cells; mazeChanges is the rebuild budget; playKeys counts keys
        /// held but not yet spent.
        /// </summary>
        int size, mazeChanges = 3, playKeys = 0;
        /// <summary>
        /// Move cooldown: a move is accepted only while this is below zero, and each accepted press
        /// resets it to 0.2.
        /// </summary>
        float delaypress = 0;
        /// <summary>
        /// Indexed as grid[x][y].
        /// </summary>
        TileType[][] grid;
        /// <summary>
        /// Cell coordinates held as floats; Update wraps them back into 0..size-1 after each move.
        /// </summary>
        Vector2 playPos;
        /// <summary>
        /// Locks still closed; reaching zero wins.
        /// </summary>
        int locks;
        /// <summary>
        /// Random for each game and XORed into the displayed key code.
        /// </summary>
        ushort keyOffset;
        #endregion

        public Unlock(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {

        }
        /// <summary>
        /// Rerolls the walls of every cell, then opens walls in the 3x3 block around the piece so
        /// it is less likely to start boxed in.
        /// </summary>
        protected void BuildGrid()
        {
            // Node setup //
            for(int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    // Keeping only the Lock and Key bits drops the old walls while locks and keys
                    // stay in place.
                    grid[x][y] &= TileType.Lock | TileType.Key;
                    // Adds a random value 0..15, any mix of the four wall bits; Lock and Key are
                    // never set here.
                    grid[x][y] |= (TileType)((int)(rand.NextDouble() * 0b10000));
                    // An edge cannot be both solid and once-passable, so the solid wall wins.
                    // Example: a roll of 0b0101 (LeftWall and LeftOnce) becomes plain LeftWall.
                    if ((grid[x][y] & (TileType.LeftWall | TileType.LeftOnce)) == (TileType.LeftWall | TileType.LeftOnce))
                        grid[x][y] &= ~TileType.LeftOnce;
                    if ((grid[x][y] & (TileType.TopWall | TileType.TopOnce)) == (TileType.TopWall | TileType.TopOnce))
                        grid[x][y] &= ~TileType.TopOnce;
                }
            }
            // Node setup //


            // Random walls //
            double r;
            // Visits the nine cells centred on the piece, wrapping at the grid edges. A roll above
            // 0.4 clears the cell's solid top and left walls, and a roll above 0.75 also clears
            // their once flags, so about 60% of these cells lose their solid walls and 25% open
            // fully.
            for (int x = -1; x < 2; x++)
            {
                for (int y = -1; y < 2; y++)
                {
                    if((r = rand.NextDouble()) > 0.4)
                    {
                        if (y != 2) grid[(int)(playPos.X + x + size) % size][(int)(playPos.Y + y + size) % size] &= ~TileType.TopWall;
                        if (x != 2) grid[(int)(playPos.X + x + size) % size][(int)(playPos.Y + y + size) % size] &= ~TileType.LeftWall;
                    }
                    if (r > 0.75)
                    {
                        if (y != 2) grid[(int)(playPos.X + x + size) % size][(int)(playPos.Y + y + size) % size] &= ~TileType.TopOnce;
                        if (x != 2) grid[(int)(playPos.X + x + size) % size][(int)(playPos.Y + y + size) % size] &= ~TileType.LeftOnce;
                    }
                }
            }
            // Random walls //
        }
        protected override void LoadContent()
        {
            // Texture Loading //
            TexBoard = Content.Load<Texture2D>("Minigame\\Unlock\\Board" + gameRules.lockLevel);
            TexKeyBase = Content.Load<Texture2D>("Minigame\\Unlock\\KeyBase");
            TexKeyTiles = Content.Load<Texture2D>("Minigame\\Unlock\\KeyTiles");
            TexLED = Content.Load<Texture2D>("Minigame\\Unlock\\Light");
            TexTiles = Content.Load<Texture2D>("Minigame\\Unlock\\Tiles");
            // Texture Loading //

            size = 3 + gameRules.lockLevel * 2;
            // Example: lock level 1 gives a 5x5 grid holding 8 locks and 8 keys on its 25 cells.
            grid = new TileType[size][];
            for (int i = 0; i < size; i++)
                grid[i] = new TileType[size];

            // One key is placed per lock, so this also counts the keys.
            locks = 5 + gameRules.lockLevel * 3;

            // Random node setup //
            double r;
            uint x, y;
            // Each lock and its key start on a random cell and random-walk one step at a time
            // until they land on a cell with no bits set, so no two nodes share a cell.
            // Coordinates are reduced modulo size when used.
            for (int l = 0; l < locks; l++)
            {
                x = (uint)(rand.NextDouble() * size);
                y = (uint)(rand.NextDouble() * size);
                while (grid[x % size][y % size] != 0)
                {
                    if ((r = rand.NextDouble()) < 0.25) x++;
                    else if (r < 0.5) x--;
                    else if (r < 0.75) y++;
                    else y--;
                }
                grid[x % size][y % size] |= TileType.Lock;
                r = rand.NextDouble();
                x = (uint)(rand.NextDouble() * size);
                y = (uint)(rand.NextDouble() * size);
                while (grid[x % size][y % size] != 0)
                {
                    if ((r = rand.NextDouble()) < 0.25) x++;
                    else if (r < 0.5) x--;
                    else if (r < 0.75) y++;
                    else y--;
                }
                grid[x % size][y % size] |= TileType.Key;
            }
            // Random node setup //

            // Playing piece position
            // Chosen before BuildGrid, which clears walls around it.
            playPos = new Vector2((int)(rand.NextDouble() * size), (int)(rand.NextDouble() * size));

            // Build grid //
            BuildGrid();
            // Build grid //

            keyOffset = (ushort)(rand.NextDouble() * ushort.MaxValue);

            // Runs after the grid and position exist.
            base.LoadContent();
        }

        public override void Update(float time)
        {
            TileType current;
            // Cleared once the game is won or lost, freezing moves and rebuilds.
            if (inputAllowed)
            {

                // Update play position
                if ((GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Down) || KeyboardManager.IsKeyPressed(Keys.Down)) && delaypress < 0)
                {
                    // Moving down crosses the lower cell's top edge, so the wall is read from the
                    // destination.
                    current = grid[(int)playPos.X % size][(int)(playPos.Y + 1) % size];
                    if ((current & TileType.TopWall) == 0)
                    {
                        playPos.Y += 1;
                        // A once edge just crossed becomes a solid wall in the cell that owns it,
                        // here the new position; current was read before the move.
                        if ((current & TileType.TopOnce) != 0)
                            grid[(int)playPos.X % size][(int)playPos.Y % size] = (current & ~TileType.TopOnce) | TileType.TopWall;
                    }
                    // The cooldown resets even when a wall blocks the move.
                    delaypress = 0.2f;
                }
                else if ((GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Up) || KeyboardManager.IsKeyPressed(Keys.Up)) && delaypress < 0)
                {
                    // Moving up crosses this cell's own top edge.
                    current = grid[(int)playPos.X % size][(int)playPos.Y % size];
                    if ((current & TileType.TopWall) == 0)
                    {
                        playPos.Y -= 1;
                        if ((current & TileType.TopOnce) != 0)
                            grid[(int)playPos.X % size][((int)playPos.Y+1) % size] = (current & ~TileType.TopOnce) | TileType.TopWall;
                    }
                    delaypress = 0.2f;
                }
                else if ((GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Right) || KeyboardManager.IsKeyPressed(Keys.Right)) && delaypress < 0)
                {
                    // Moving right crosses the next cell's left edge, so the destination is read.
                    current = grid[(int)(playPos.X + 1) % size][(int)playPos.Y % size];
                    if ((current & TileType.LeftWall) == 0)
                    {
                        playPos.X += 1;
                        if ((current & TileType.LeftOnce) != 0)
                            grid[(int)playPos.X % size][(int)playPos.Y % size] = (current & ~TileType.LeftOnce) | TileType.LeftWall;
                    }
                    delaypress = 0.2f;
                }
                else if ((GamePadManager.IsDPadPressed(PlayerIndex.One, GamePadDPads.Left) || KeyboardManager.IsKeyPressed(Keys.Left)) && delaypress < 0)
                {
                    // Moving left crosses this cell's own left edge.
                    current = grid[(int)playPos.X % size][(int)playPos.Y % size];
                    if ((current & TileType.LeftWall) == 0)
                    {
                        playPos.X -= 1;
                        if ((current & TileType.LeftOnce) != 0)
                            grid[((int)playPos.X + 1) % size][(int)playPos.Y % size] = (current & ~TileType.LeftOnce) | TileType.LeftWall;
                    }
                    delaypress = 0.2f;
                }
                // Leaving the grid on one side re-enters it on the opposite side.
                if (playPos.Y >= size)
                    playPos.Y -= size;
                if (playPos.Y < 0)
                    playPos.Y += size;
                if (playPos.X >= size)
                    playPos.X -= size;
                if (playPos.X < 0)
                    playPos.X += size;

                // Get key //
                if ((grid[(int)playPos.X % size][(int)playPos.Y % size] & TileType.Key) != 0)
                {
                    // Clearing the flag lets each key be taken once, and BuildGrid keeps only
                    // flags still set, so it stays gone after rebuilds.
                    grid[(int)playPos.X % size][(int)playPos.Y % size] &= ~TileType.Key;
                    playKeys++;
                }

                // Open lock //
                if ((grid[(int)playPos.X % size][(int)playPos.Y % size] & TileType.Lock) != 0 && playKeys > 0)
                {
                    // A lock opens only with a key in hand; entering without one leaves it closed
                    // for a later visit.
                    grid[(int)playPos.X % size][(int)playPos.Y % size] &= ~TileType.Lock;
                    playKeys--;
                    locks--;
                }

                // Change maze //
                if (GamePadManager.IsButtonPressed(PlayerIndex.One, GamePadButtons.A)
                    || KeyboardManager.IsKeyPressed(Keys.A)
                    || KeyboardManager.IsKeyPressed(Keys.R)
                    || KeyboardManager.IsKeyPressed(Keys.A)
                    || KeyboardManager.IsKeyPressed(Keys.Enter))
                {
                    // From 3, the first two requests rebuild the walls and the third brings the
                    // count to 0, ending the game as a loss.
                    mazeChanges--;
                    if (mazeChanges <= 0)
                    {
                        WonGame = false;
                        Finished = true;
                        inputAllowed = false;
                    }
                    else
                        BuildGrid();

                }
                // Checked after the rebuild check, so a win in the same update replaces a loss set
                // just above.
                if(locks == 0)
                {
                    WonGame = true;
                    Finished = true;
                    inputAllowed = false;
                }
            }
            // Runs even with input off, so the cooldown keeps falling while idle.
            delaypress -= time;
            base.Update(time);
        }
        /// <summary>
        /// Draws the board over the given rectangle and, above it, a 16-bit key code as a row of
        /// small tiles.
        /// </summary>
        protected void DrawGameBoard(Rectangle MiniGameRect)
        {
            Rectangle boardrect = MiniGameRect;
            spriteBatch.Draw(TexBoard, boardrect, Color.White);

            // Get key code //
            Rectangle keycoderect = new Rectangle(boardrect.X, boardrect.Y - TexKeyBase.Height, TexKeyBase.Width, TexKeyBase.Height);
            spriteBatch.Draw(TexKeyBase, keycoderect, Color.White);

            // Key code //
            ushort keyCode;
            // Mixes keyOffset with a position term and adds (playKeys + 1) shifted left by the
            // remaining lock count, so the pattern depends on where the piece is, keys held and
            // locks left; the result is cut to 16 bits.
            keyCode = (ushort)(((ushort)(keyOffset ^ ((ushort)(playPos.X * 1.2 + playPos.Y * 3.1))) + ((playKeys + 1) << locks)));
            // Shift bits to mess with value visualiser //
            keyCode = (ushort)((keyCode << ((ushort)(gameTime * 5) % 16)) | (keyCode >> (16 - ((ushort)(gameTime * 5) % 16))));

            // Key code visualiser //
            Rectangle keytilesource = new Rectangle(0, 0, 3, 6);
            // The leading tile sits 51 pixels left of the key base; sixteen 3-pixel steps put bit
            // 0 at 48 pixels left and end bit 15 flush against the key base.
            Rectangle keytileMidPos = new Rectangle(keycoderect.X - 51, keycoderect.Y + (keycoderect.Height - 6) / 2, 3, 6);

            // Start & end of visualiser //
            spriteBatch.Draw(TexKeyTiles, keytileMidPos, keytilesource, Color.White);
            
            // For all 16 keys //
            for (int i = 0; i < 16; i++)
            {
                // The rotation above moves bits by (gameTime * 5) % 16 places so the row scrolls;
                // at a shift of 0, the right shift by 16 gives 0 and the value is unchanged. Set
                // bits use the tile at x 3, clear bits the tile at x 6.
                if (((keyCode >> i) & 1) == 1)
                    keytilesource.X = 3;
                else
                    keytilesource.X = 6;
                keytileMidPos.X += 3;
                spriteBatch.Draw(TexKeyTiles, keytileMidPos, keytilesource, Color.White);
            }
        }
        public override void Draw()
        {
            // Runs the base drawing before this game's own batches.
            base.Draw();

            // Board in screen rect //
            Rectangle boardrect = new Rectangle(safeArea.X + (safeArea.Width - (TexBoard.Width * 2 + ((size - 5) * 10))) / 2,
                safeArea.Y + (safeArea.Height - (TexBoard.Height * 2 + ((size - 5) * 10))) / 2,
                TexBoard.Width * 2, TexBoard.Height * 2);
            // Playing area //
            Rectangle gridrect = new Rectangle(boardrect.X + 14, boardrect.Y + 8, 10 * size * 2, 10 * size * 2);
            
            // Draw board first/under so play can be seen.
            spriteBatch.Begin();
            // The tutorial text is centred across the safe area, 20 pixels above the board.
            if (GlobalDebug.Debug.Tutorial)
            {
                string words = "Collect the keys to open all of the keyholes.\nD-Pad to move Mr.MacSmiles (A) to rewire the maze";
                Vector2 wordSize = GlobCon.tutorialFont.MeasureString(words);
                spriteBatch.DrawString(GlobCon.tutorialFont, words,
                    new Vector2(safeArea.X + (safeArea.Width - wordSize.X) / 2, boardrect.Y - wordSize.Y - 20), Color.Yellow);
            }
            DrawGameBoard(boardrect);
            spriteBatch.End();
            spriteBatch.Begin();
            // Draw playing area //
            Rectangle tilerect;
            Rectangle tilesource;
            // Each cell is a 10-pixel sheet tile drawn at 20 pixels: the blank tile first, then
            // one overlay per set flag taken from x = (bit + 1) * 10. Example: a cell with TopWall
            // and Lock gets the overlays at x 20 and x 50.
            for (int tx = 0; tx < size; tx++)
            {
                for (int ty = 0; ty < size; ty++)
                {
                    tilerect = new Rectangle(gridrect.X + tx * 10 * 2, gridrect.Y + ty * 10 * 2, 20, 20);
                    tilesource = new Rectangle(0, 0, 10, 10);
                    spriteBatch.Draw(TexTiles, tilerect, tilesource, Color.White);
                    for (int bit = 0; bit < 8; bit++)
                    {
                        if ((((int)grid[tx][ty]) & (1 << bit)) != 0)
                        {
                            tilesource = new Rectangle((bit + 1) * 10, 0, 10, 10);
                            // About one overlay draw in a thousand is skipped, so tiles flicker.
                            if (rand.NextDouble() < 0.999)
                                spriteBatch.Draw(TexTiles, tilerect, tilesource, Color.White);
                        }
                    }
                }
            }
            // The piece uses the sheet tile at x 70 and is drawn after every cell so it sits on
            // top.
            tilerect = new Rectangle((int)(gridrect.X + (playPos.X * 10 * 2)), (int)(gridrect.Y + (playPos.Y * 10 * 2)), 20, 20);
            tilesource = new Rectangle(70, 0, 10, 10);
            spriteBatch.Draw(TexTiles, tilerect, tilesource, Color.White);

            Rectangle LEDrect;
            Rectangle LEDsource = new Rectangle(0, 0, 9, 9);
            // One 18-pixel light per remaining rebuild, stacked 8 pixels apart near the board's
            // bottom-right corner.
            for (int led = 0; led < mazeChanges; led++)
            {
                LEDrect = new Rectangle(boardrect.X + boardrect.Width - 20, boardrect.Y + boardrect.Height - 30 + led * 4 * 2, 18, 18);
                spriteBatch.Draw(TexLED, LEDrect, LEDsource, Color.White);
            }
            spriteBatch.End();
        }
    }
}
