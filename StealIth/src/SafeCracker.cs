/*
 * Runs a pipe-alignment lock minigame on a grid of tile rows, where the player stops the scrolling
 * row so its upward green pipes meet open pipes in the row above while no upward red pipe does.
 * LoadContent sizes the grid from the lock level, fixes a start row on top and a finish row at the
 * bottom, and fills the rows between with CreateRow, each checked against the row before it.
 * Update scrolls only the active row, judges each lock attempt, turns a locked row into blue tiles
 * and tracks lives. Draw frames the board, marks lost lives and draws the tiles clipped to the
 * play area.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using StealIth.Main;


namespace StealIth
{
    class SafeCracker : MiniGame
    {
        
        /// <summary>
        /// Tile values are bit flags and also the index into the tile sheet: Draw takes column
        /// value mod 8 and row value / 8, so Starter = DownRed|BlueFromTop = 24 comes from column
        /// 0, row 3. Several names share a value (BlueLeft = UpGreen = 1, BlueRight = DownGreen =
        /// 2, BlueStrait = BlueDownWard = UpRed = 4), so one bit means a green or red pipe in
        /// ordinary tiles and a blue one alongside BlueFromTop.
        /// </summary>
        protected enum TileType
        {
            StraitGreen = 0,
            UpGreen = 1,
            DownGreen = 2,
            UpRed = 4,
            DownRed = 8,
            BlueFromTop = 16,       //this must be after down red, as it is number 10000
            BlueLeft = 1,
            BlueRight = 2,
            BlueStrait = 4,        //this must be after green and red, as it is number 100

            BlueDownWard = 4,
            Starter = (DownRed | BlueFromTop),
            FinishLine = (UpGreen | DownRed | BlueFromTop),
            /// <summary>
            /// 1 &lt;&lt; 5 = 32, a bit above every flag listed before it.
            /// </summary>
            FinishLineBlue = (BlueLeft << 5)

        }

        /// <summary>
        /// Length of both fixed rows, number of tiles drawn per row, minimum length of generated
        /// rows, and the span compared between rows.
        /// </summary>
        const int MinRowParts = 25;

        /// <summary>
        /// Index of the row being scrolled and locked; it starts at 1 because row 0 is the fixed
        /// start row it is checked against.
        /// </summary>
        int row = 1;

        /// <summary>
        /// Each failed lock attempt removes one; reaching 0 ends the game as lost.
        /// </summary>
        int lives = 5;

        Texture2D TexBackdrop;

        Texture2D TexTiles;

        int rowCount;

        TileType[][] rowsList;

        /// <summary>
        /// Each row's scroll in pixels, 11 per tile.
        /// </summary>
        float[] rowScroll;

        int gameLevel;

        /// <summary>
        /// Seconds left before another lock attempt is accepted and before the active row scrolls
        /// again.
        /// </summary>
        float progressDelay;

        public SafeCracker(MainApp _parent, ContentManager _Content, GraphicsDeviceManager _graphics, SpriteBatch _spriteBatch)
            : base(_parent, _Content, _graphics, _spriteBatch)
        {

        }


        /// <summary>
        /// Builds a random row for row index rowCount; the parameter hides the field of the same
        /// name. It reads row rowCount - 1, which LoadContent has always built first.
        /// </summary>
        protected TileType[] CreateRow(int rowCount)
        {
            //define start space
            TileType[] tilesList;

            // Length = 25 + level² × a random factor in [0.5, 2.5), truncated; at level 2 that is
            // 27 to 34 tiles.
            int tileCount = (int)((gameLevel * gameLevel) * (rand.NextDouble() * 2 + 0.5)) + MinRowParts;

            tilesList = new TileType[tileCount];

            //set the amount of parts to use
            {
                // Upper bound for random tile values, rising with depth so deeper rows can hold
                // red and combined pipes.
                int upAmount;

                if (rowCount < 3)
                {
                    upAmount = 3;
                }
                else if (rowCount < 6)
                {
                    upAmount = 5;
                }
                else if (rowCount < 9)
                {
                    upAmount = 7;
                }
                else if (rowCount < 12)
                {
                    upAmount = 10;
                }
                else
                {
                    upAmount = 14;
                }

                //create a blank row
                for (int x = 0; x < tileCount; x++)
                {
                    //27% chance for a hole
                    if (rand.NextDouble() > 0.75 - (rowCount*0.01))
                    {
                        // Gives 0 to 3 for upAmount 3 and 1 to 15 for 14. A tile is placed with
                        // probability 0.25 + 0.01 × row index; other slots keep 0, StraitGreen.
                        tilesList[x] = (TileType)((int)((rand.NextDouble() + 0.1) * upAmount));


                        //make sure both dont direction arent the same
                        if ((tilesList[x] & (TileType.UpRed | TileType.UpGreen)) == (TileType.UpRed | TileType.UpGreen))
                        { tilesList[x] = tilesList[x] & ~TileType.UpGreen; }
                        // Like the up pair above, 10 (DownGreen|DownRed) keeps only DownRed,
                        // becoming 8.
                        if ((tilesList[x] & (TileType.DownRed | TileType.DownGreen)) == (TileType.DownRed | TileType.DownGreen))
                        { tilesList[x] = tilesList[x] & ~TileType.DownGreen; }


                    }
                }



                //find the first green pipe and ensure
                //there is a green opening and an alternate direction
                for (int x = 0; x < tileCount; x++)
                {

                    // The 20 tiles from x, wrapping, are scanned; if none has UpGreen (or
                    // DownGreen), one random tile in that window loses its red bits and gains that
                    // green bit. Since this loop only adds green and removes red, when it ends
                    // every wrapped 20-tile window holds an UpGreen and a DownGreen.
                    int hasIncomingUp = 0;
                    int hasIncomingDown = 0;

                    for (int y = 0; y < 20; y++)
                    {
                        if ((tilesList[(x + y) % tileCount] & TileType.UpGreen) == TileType.UpGreen)
                        { hasIncomingUp++; }

                        if ((tilesList[(x + y) % tileCount] & TileType.DownGreen) == TileType.DownGreen)
                        { hasIncomingDown++; }



                    }
                    if (hasIncomingUp == 0)
                    {
                        // z lies in [x, x + 20), so the forced tile stays inside the window just
                        // scanned.
                        int z = (int)((rand.NextDouble() * 20) + x);

                        tilesList[z % tileCount] = tilesList[z % tileCount] & ~(TileType.UpRed | TileType.DownRed);
                        tilesList[z % tileCount] = tilesList[z % tileCount] | TileType.UpGreen;
                    }

                    if (hasIncomingDown == 0)
                    {
                        int z = (int)((rand.NextDouble() * 20) + x);

                        tilesList[z % tileCount] = tilesList[z % tileCount] & ~(TileType.UpRed | TileType.DownRed);
                        tilesList[z % tileCount] = tilesList[z % tileCount] | TileType.DownGreen;
                    }
                }
                //make sure there is a test tile

                if(rowCount != 1)
                for (int bump = 5; bump > 0; bump--)
                {
                    // Up to five rounds: each pairing of a start x here with a start y in the
                    // previous row is compared over 25 tiles, and the row is returned once a
                    // pairing puts an UpGreen under a previous DownGreen with no UpRed under one.
                    // Row 1 skips this check.
                    for (int x = 0; x < tileCount; x++)
                    {

                        // Rows differ in length, so wrapping uses the previous row's own count.
                        int previousLength = rowsList[rowCount - 1].Count();

                        for (int y = 0; y < previousLength; y++)
                        {

                            bool greenLink = false;
                            bool redLink = false;

                            for (int z = 0; z < MinRowParts; z++)
                            {


                                TileType prevLine = rowsList[rowCount - 1][(y + z) % previousLength];
                                TileType myLine = tilesList[(x + z) % tileCount];

                                //ensure there is always a spot 
                                //where a downward green pipe can link
                                if ((prevLine & TileType.DownGreen) == TileType.DownGreen)
                                {
                                    if ((myLine & TileType.UpGreen) == TileType.UpGreen)
                                    greenLink = true;
                                }

                                if ((prevLine & TileType.DownGreen) == TileType.DownGreen)
                                {
                                    if ((myLine & TileType.UpRed) == TileType.UpRed)
                                    redLink = true;
                                }
                                

                            }

                            if (greenLink && !redLink) { return tilesList; }
                           


                            
                        }

                    }


                    // When no pairing works, every other UpRed tile (1st, 3rd, ...) becomes
                    // StraitGreen and the search repeats.
                    int upRedCount = 0;
                    for (int x = 0; x < tileCount; x++)
                    {
                        TileType myLine = tilesList[x];

                        if ((myLine & TileType.UpRed) == TileType.UpRed && upRedCount++ % 2 == 0)
                        {
                            tilesList[x] = TileType.StraitGreen;
                        }
                    }

                }
            }

            // Reached for row 1, or after five rounds without a usable pairing.
            return tilesList;

        }

        protected override void LoadContent()
        {
            TexBackdrop = Content.Load<Texture2D>("Minigame\\SafeCracker\\BG");
            TexTiles = Content.Load<Texture2D>("Minigame\\SafeCracker\\Tiles");

            gameLevel = gameRules.lockLevel;

            // rowCount = level² + level × [0, 2) + 3, truncated; at level 2 that is 7 to 10 rows.
            rowCount = (int)((gameLevel * gameLevel) + (gameLevel * (rand.NextDouble() * 2))) + 3;

            rowsList = new TileType[rowCount][];
            rowScroll = new float[rowCount];

            // Both end rows use exactly 25 tiles, the drawn width, so they show without wrapping.
            rowsList[0]         = new TileType[MinRowParts];
            rowsList[rowCount - 1] = new TileType[MinRowParts];

            for (int n = 0; n < MinRowParts; n++)
            {
                // The top row has a Starter (24) at index 12 and 39 (32|1|2|4) elsewhere; Update
                // counts previous-row values 21 to 24 as open, so only index 12 can feed row 1.
                if (n == MinRowParts / 2)
                { rowsList[0][n] = TileType.Starter; }
                else
                { rowsList[0][n] = TileType.FinishLineBlue | TileType.BlueLeft | TileType.BlueRight | TileType.BlueStrait; }


                // Indexes 2 to 22 cycle through 25 + (n - 2) mod 7, values 25 to 31; the two tiles
                // at each end get 24|1|2|4 = 31.
                if (!(n <= 1 || n >= MinRowParts - 2))
                {
                    rowsList[rowCount - 1][n] = (TileType)(MinRowParts + (n - 2) % 7);
                }
                else
                {
                    rowsList[rowCount - 1][n] = TileType.Starter | TileType.BlueLeft | TileType.BlueRight | TileType.BlueStrait;
                }



            }

            // Built top to bottom because CreateRow compares each row with the one just above it.
            for (int y = 1; y < rowCount - 1; y++)
            { rowsList[y] = CreateRow(y); }


            base.LoadContent();

        }


        public override void Update(float time)
        {
            if (inputAllowed)
            {
                // A lock attempt is a release of A on the first gamepad or of Left Control,
                // honoured only once progressDelay has run out.
                if (GamePadManager.IsButtonReleased(PlayerIndex.One, GamePadButtons.A) || KeyboardManager.IsKeyReleased(Keys.LeftControl))
                {
                    if (progressDelay <= 0)
                    {
                        // Blocks another attempt, and pauses scrolling, for 0.2 s.
                        progressDelay = 0.2f;

                        // Snaps to the nearest whole tile: 30 px gives (int)(2.73 + 0.5) × 11 =
                        // 33.
                        rowScroll[row] = (int)((rowScroll[row] / 11) + 0.5f) * 11;

                        // Tile offsets of the active and previous rows; 33 px on a 30-tile row
                        // gives 3.
                        int scroll1 = (int)(rowScroll[row] / 11 % rowsList[row].Count());
                        int scroll2 = (int)(rowScroll[row - 1] / 11 % rowsList[row - 1].Count());


                        bool greenLinked = false;
                        bool redFlag = false;

                        List<int> greenLinks = new List<int>();
                        //check for any reverse green lines, 
                        //and force on red lines
                        for (int x = 0; x < MinRowParts - 1; x++)
                        {
                            // Positions 0 to 23 of both windows are compared. A previous-row tile
                            // counts as open only at values 21 to 24, such as Starter (24) or a
                            // locked DownGreen tile (23); an UpRed under an open tile fails the
                            // attempt at once, and each UpGreen under one is recorded as a link.
                            TileType newTile = rowsList[row][(scroll1 + x) % rowsList[row].Count()];
                            TileType oldTile = rowsList[row - 1][(scroll2 + x) % rowsList[row - 1].Count()];


                            //some red tiles cant be disabled
                            if ((newTile & TileType.UpRed) != 0 && (int)oldTile >= 21 && (int)oldTile <= 24)
                            { redFlag = true; break; }
                            if ((newTile & TileType.UpGreen) != 0 && (int)oldTile >= 21 && (int)oldTile <= 24)
                            {
                                greenLinks.Add((scroll1 + x) % rowsList[row].Count());
                                greenLinked = true;
                            }
                        }

                        if (greenLinked && !redFlag)
                        {
                            // The compared tiles turn blue: those with DownGreen become 23, which
                            // the next row sees as open, the rest 20, which it does not; linked
                            // tiles are then set to 19.
                            for (int x = 0; x < MinRowParts - 1; x++)
                            {
                                TileType newTile = rowsList[row][(scroll1 + x) % rowsList[row].Count()];
                                if ((newTile & TileType.DownGreen) == TileType.DownGreen)
                                { newTile = TileType.BlueFromTop | TileType.BlueStrait | TileType.BlueRight | TileType.BlueLeft; }
                                else
                                { newTile = TileType.BlueFromTop | TileType.BlueStrait; }

                                rowsList[row][(scroll1 + x) % rowsList[row].Count()] = newTile;
                            }

                            foreach (int u in greenLinks)
                            {
                                rowsList[row][u] = (TileType.BlueFromTop | TileType.BlueRight | TileType.BlueLeft);
                            }


                            row++;

                            // Reaching the bottom row wins: each bottom tile gains 7, moving 25 to
                            // 31 onto sheet cells 32 to 38, and the 5 s delay holds the board
                            // still.
                            if (row == rowCount - 1)
                            {

                                for (int x = 0; x < rowsList[row].Count(); x++)
                                {
                                    rowsList[row][x] = (TileType)((int)(rowsList[row][x]) + 7);
                                }
                                progressDelay = 5;
                                Finished = true;
                                WonGame = true;
                                inputAllowed = false;
                            }

                            // A successful lock that lands on an odd row index gives back one
                            // life, up to 5.
                            if (lives < 5 && row % 2 == 1)
                            { lives += 1; }

                        }
                        else
                        {
                            // A red link, or no green link, costs a life.
                            lives -= 1;
                        }


                        if (lives == 0)
                        {
                            progressDelay = 5;
                            Finished = true;
                            WonGame = false;
                            inputAllowed = false;
                        }
                    }




                }
            }
            // The active row moves 44 px, four tiles, per second while no delay is pending;
            // progressDelay keeps falling each frame, so it goes negative between attempts.
            if (progressDelay <= 0)
            { rowScroll[row] += time * 44; }

            progressDelay -= time;

            base.Update(time);
        }

        /// <summary>
        /// Stacks backdrop pieces: a 23 px top cap from source y 0, one 23 px strip per row from
        /// source y 23, and an 11 px bottom cap from source y 46, for a height of 23 + 23 ×
        /// rowCount + 11.
        /// </summary>
        protected void DrawGameBoard(Rectangle MiniGameRect)
        {
            Rectangle drawRect = new Rectangle(MiniGameRect.X, MiniGameRect.Y, MiniGameRect.Width, 23);
            Rectangle backRect = new Rectangle(MiniGameRect.X, MiniGameRect.Y + 23, MiniGameRect.Width, 46);

            Rectangle drawRectEnd = new Rectangle(MiniGameRect.X, MiniGameRect.Y + 46, MiniGameRect.Width, 11);

            //frame 1
            Rectangle srcRect = new Rectangle(0, 0, MiniGameRect.Width, 23);
            Rectangle srcRectMid = new Rectangle(0, 23, MiniGameRect.Width, 23);
            Rectangle srcRectEnd = new Rectangle(0, 46, MiniGameRect.Width, 11);



            spriteBatch.Draw(TexBackdrop, drawRect, srcRect, Color.White);
            for (int x = 0; x < rowCount; x++)
            {
                backRect = new Rectangle(MiniGameRect.X, MiniGameRect.Y + 23 * (1 + x), MiniGameRect.Width, 23);
                spriteBatch.Draw(TexBackdrop, backRect, srcRectMid, Color.White);
            }

            drawRectEnd = new Rectangle(MiniGameRect.X, MiniGameRect.Y + 23 * (1 + rowCount), MiniGameRect.Width, 11);
            spriteBatch.Draw(TexBackdrop, drawRectEnd, srcRectEnd, Color.White);



        }

        public override void Draw()
        {
            base.Draw();

            //find the rect to draw the game in

            Rectangle MiniGameRect = new Rectangle(safeArea.X + (safeArea.Width - 22 * 13) / 2,
                                                   safeArea.Y + (safeArea.Height - (23 + 23 * rowCount + 11)) / 2,
                                                   11 * 26,
                                                   23 + 23 * rowCount + 11);

            // The board is 286 px wide (22 × 13 = 11 × 26) and centred in safeArea; the play area
            // is inset 11 px left and 23 px down, 264 px (24 tiles) wide and one 23 px strip per
            // row high.
            Rectangle MiniGameGameArea = new Rectangle(MiniGameRect.X + 11,
                                                   MiniGameRect.Y + 23,
                                                   11 * 24,
                                                   23 * rowCount);


            spriteBatch.Begin();

            

            if (GlobalDebug.Debug.Tutorial)
            {
                { 
                    string content = "Line up the GREEN and WHITE pipes but dont line up the RED pipes\n" +
                        "Press the (A) button when the pipes are lined up to lock the current row.";
                    Vector2 stringLen = GlobCon.tutorialFont.MeasureString(content);
                    spriteBatch.DrawString(GlobCon.tutorialFont, content,
                        new Vector2(safeArea.X + (safeArea.Width - stringLen.X) / 2, MiniGameRect.Y - stringLen.Y), Color.Yellow);
                }
            }

            DrawGameBoard(MiniGameRect);

            // Only lost lives get a marker, a 6 × 3 px bar every 7 px; with 3 lives, markers 5 and
            // 4 appear.
            for (int x = 5; x > 0; x--)
            {
                if (x > lives)
                {
                    if (WonGame)
                    {
                        spriteBatch.Draw(GlobCon.fade, new Rectangle(MiniGameRect.X + 233 + x * 7, MiniGameRect.Y + 16, 6, 3), Color.LimeGreen);
                    }
                    else
                    {
                        spriteBatch.Draw(GlobCon.fade, new Rectangle(MiniGameRect.X + 233 + x * 7, MiniGameRect.Y + 16, 6, 3), Color.OrangeRed);
                    }
                }
            }




            // This batch ends before the viewport narrows, so the frame and text use the full area
            // while the tiles below are clipped to the play area and placed relative to it.
            spriteBatch.End();

            viewport.X = MiniGameGameArea.X;
            viewport.Y = MiniGameGameArea.Y;
            viewport.Width = MiniGameGameArea.Width;
            viewport.Height = MiniGameGameArea.Height;
            graphics.GraphicsDevice.Viewport = viewport; //sets the viewport
            spriteBatch.Begin();


            for (int y = 0; y < rowCount; y++)
            {
                for (int x = 0; x < MinRowParts; x++)
                {
                    // Each row shows 25 tiles from tile rowScroll / 11, wrapping; scrollMod is the
                    // leftover pixels, so at 30 px tile 2 comes first and all shift 8 px left, the
                    // 25th tile filling the right edge.
                    int tileN = (int)(x + rowScroll[y] / 11) % rowsList[y].Count();

                    int tile = (int)rowsList[y][tileN];


                    int scrollMod = (int)rowScroll[y] - (int)(rowScroll[y] / 11) * 11;

                    Rectangle drawRect = new Rectangle(11 * x - scrollMod, 23* y, 11, 23);
                    // Sheet cell from the value: 23 gives column 7, row 2.
                    Rectangle srcRect = new Rectangle((tile % 8) * 11, (tile / 8) * 23, 11, 23);

                    // Once finished, every tile is tinted green on a win and orange-red on a loss.
                    if (Finished)
                    {

                        if (WonGame) spriteBatch.Draw(TexTiles, drawRect, srcRect, Color.LimeGreen);
                        else spriteBatch.Draw(TexTiles, drawRect, srcRect, Color.OrangeRed);
                    }
                    else
                        spriteBatch.Draw(TexTiles, drawRect, srcRect, Color.White);
                }
            }


            spriteBatch.End();

            //return to the last game viewport
            viewport.X = Program.game.allArea.X;
            viewport.Y = Program.game.allArea.Y;
            viewport.Width = Program.game.allArea.Width;
            viewport.Height = Program.game.allArea.Height;
            graphics.GraphicsDevice.Viewport = viewport; //sets the viewport
        }
    }
}
