/*
 * Builds a playable or preview level from a loaded level definition, then handles its zoom,
 * scrolling and tile drawing. The constructor copies the definition and creates the paths first,
 * because BobFactory receives that path list for every object it builds, then converts the tile
 * grid. When the level is in play, the constructor derives a minimum zoom and calls update(0) so
 * the camera starts clamped. update reads keyboard and gamepad state to change scale and position,
 * and draw splits a layer request into backdrop and tile passes. Tiles are 50 by 90 pixels, and
 * the screen is taken as 800 by 600.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GlobalDebug;

using StealIth.Input;
using GamePadButtons = StealIth.Input.GamePadButtons;
using GamePadThumbSticks = StealIth.Input.GamePadThumbSticks;


namespace StealIth
{
    public class Level : LevelDataChunk.LevelDataDef
    {
        protected Texture2D debugPic, backgroundTex, tileSheet;
        protected Song song;
        
        public List<Path> paths;

        public List<bobject2d> bobs;

        /// <summary>
        /// Indexed as tiles[x][y]: width columns, each holding height tiles.
        /// </summary>
        public Tile[][] tiles;

        public Rectangle posZone;

        /// <summary>
        /// The clamp in update treats this as the scaled-pixel point at the screen's centre,
        /// keeping it at least half a screen (400, 300) inside each edge of the level.
        /// </summary>
        public Vector2 position = new Vector2(0,0);
        public float scale = 1f;
        public float MinScale;
        public bool inPlay = true;

        public Level(LevelDataChunk.LevelDataDef ldd, bool _inPlay)
        {
            inPlay = _inPlay;

            name = ldd.name;
            background = ldd.background;
            musicName = ldd.musicName;
            tileSet = ldd.tileSet;

            PathCount = ldd.PathCount;
            paths = new List<Path>();
            foreach (LevelDataChunk.PathDef p in ldd.paths)
            {
                paths.Add(new Path(p));
            }

            BobDefCount = ldd.BobDefCount;
            bobs = new List<bobject2d>();
            BobDefs = ldd.BobDefs;
            // paths must already be filled here, since every created object is handed that list.
            foreach (LevelDataChunk.BobDef bd in ldd.BobDefs)
            {
                bobs.Add(BobFactory.CreateBob(bd, paths));
            }
            width = ldd.width;
            height = ldd.height;
            tileCount = ldd.tileCount;
            tiles = new Tile[ldd.width][];
            for (int i = 0; i < ldd.width; i++)
            {
                tiles[i] = new Tile[ldd.height];
                for (int j = 0; j < ldd.height; j++)
                {
                    tiles[i][j] = new Tile(ldd.tiles[i][j]);
                }
            }
            LootReqired = ldd.LootReqired;
            TileTouchesRequired = ldd.TileTouchesRequired;
            levelDescription = ldd.levelDescription;

            if (inPlay)
            {
                // MinScale is the smallest zoom at which the level still covers the 800x600 screen
                // in both directions. A 20x10 level gives 800/1000 = 0.8 and 600/900 ≈ 0.67, so
                // 0.8. The 0.5 floor stops very large levels zooming out further.
                float wScale = 800f / (width * 50f);
                float hScale = 600f / (height * 90f);
                MinScale = Math.Max(wScale, hScale);
                if (MinScale < 0.5f) MinScale = 0.5f;

                // With time 0 the zoom factor is 1 and the scroll step is zero, so this only
                // applies the scale and position clamps before the first frame.
                update(0);
            }
        }
        public Level(LevelDataChunk.LevelDataDef ldd) : this(ldd, true) { }

        public void loadContent(ContentManager Content)
        {
            // A null or empty background name falls back to the placeholder image.
            if (background != "" && background != null)
                backgroundTex = Content.Load<Texture2D>("Level\\Background\\" + background);
            else
                backgroundTex = Content.Load<Texture2D>("Images\\null");
            tileSheet = Content.Load<Texture2D>("Level\\Tileset\\" + tileSet);
            
            debugPic = Content.Load<Texture2D>("debug");
            song = Content.Load<Song>("Audio\\Music\\" + musicName);

            // The song always loads, but it only plays, looping, when the debug sound switch is
            // on.
            if (Debug.SoundOn)
            {
                MediaPlayer.Play(song);
                MediaPlayer.IsRepeating = true;
            }
        }

        public Vector2 Location2Tile(Vector2 location)
        {
            // Truncates unscaled pixel coordinates to tile indices; (120, 200) gives tile (2, 2),
            // and values between -50 and 0 also map to 0.
            return new Vector2()
                {
                    X = (int)(location.X/50),
                    Y = (int)(location.Y/90)
                };
        }
        /// <summary>
        /// Update the level data including this scroll position.
        /// </summary>
        public void update(float time)
        {
            if (inPlay)
            {
                // Each frame multiplies or divides scale by 1 + time * 0.5, about 1.0083 per frame
                // at time 1/60, so holding a button compounds the zoom.
                if (KeyboardManager.IsKeyDown(Keys.Add) || GamePadManager.IsButtonDown(PlayerIndex.One, GamePadButtons.RightShoulder)) scale *= 1 + time * 0.5f;
                if (KeyboardManager.IsKeyDown(Keys.Subtract) || GamePadManager.IsButtonDown(PlayerIndex.One, GamePadButtons.LeftShoulder)) scale /= 1 + time * 0.5f;

                // The cap of 2 is applied before MinScale, so on a tiny level whose MinScale
                // exceeds 2 the scale ends at MinScale.
                if (scale > 2) scale = 2;
                if (scale < MinScale) scale = MinScale;
            }

            Vector2 scrollUpdate = GamePadManager.GetThumbstick(PlayerIndex.One, GamePadThumbSticks.Right);
            // Stick Y is positive upward while screen Y grows downward, so it is flipped.
            scrollUpdate.Y = scrollUpdate.Y * -1;

            // Numpad directions add to the stick value rather than replacing it, and diagonals are
            // not normalized, so combined input scrolls faster than a single direction.
            if (KeyboardManager.IsKeyDown(Keys.NumPad1)) scrollUpdate += new Vector2(-1, 1);
            if (KeyboardManager.IsKeyDown(Keys.NumPad2)) scrollUpdate += new Vector2(0, 1);
            if (KeyboardManager.IsKeyDown(Keys.NumPad3)) scrollUpdate += new Vector2(1, 1);
            if (KeyboardManager.IsKeyDown(Keys.NumPad4)) scrollUpdate += new Vector2(-1, 0);
            if (KeyboardManager.IsKeyDown(Keys.NumPad5)) scrollUpdate += new Vector2(0, 0);
            if (KeyboardManager.IsKeyDown(Keys.NumPad6)) scrollUpdate += new Vector2(1, 0);
            if (KeyboardManager.IsKeyDown(Keys.NumPad7)) scrollUpdate += new Vector2(-1, -1);
            if (KeyboardManager.IsKeyDown(Keys.NumPad8)) scrollUpdate += new Vector2(0, -1);
            if (KeyboardManager.IsKeyDown(Keys.NumPad9)) scrollUpdate += new Vector2(1, -1);

            // A unit input moves the camera 500 pixels per second.
            position += scrollUpdate * time * 500;

            // Outside play, position is left unbounded.
            if (inPlay)
            {
                // Allowed positions run from (400, 300) to the scaled level size minus (400, 300);
                // a 20-column level at scale 1 allows X from 400 to 600. Because scale is never
                // below MinScale here, the width and height stay non-negative.
                Rectangle Zone = new Rectangle(400, 300, (int)(width * scale * 50 - 800), (int)(height * scale * 90 - 600));

                Vector2 c = Program.game.player.origin;
                if (position.X < Zone.X) position.X = Zone.X;
                if (position.Y < Zone.Y) position.Y = Zone.Y;
                if (position.X > Zone.X + Zone.Width) position.X = Zone.X + Zone.Width;
                if (position.Y > Zone.Y + Zone.Height) position.Y = Zone.Y + Zone.Height;
            }
        }
        public void draw(SpriteBatch spriteBatch, Layer layer)
        {
            // Music pauses while any other entry sits after Program.game in the game list, such as
            // a fade, and resumes once it is last again.
            if (Program.game != Program.app.games.Last()) MediaPlayer.Pause();
            else if (MediaPlayer.State == MediaState.Paused) MediaPlayer.Resume();

            // Layer.All expands through recursive calls into backdrop, background tiles and
            // foreground tiles, in that back-to-front order.
            if (layer == Layer.All)
            {
                draw(spriteBatch, Layer.Backdrop);
                draw(spriteBatch, Layer.Background);
                draw(spriteBatch, Layer.Foreground);
            }
            else if (layer == Layer.Background)
            {
                draw(spriteBatch, Layer.BackTile);
                draw(spriteBatch, Layer.InteractiveTile);
            }
            else if (layer == Layer.Foreground)
            {
                draw(spriteBatch, Layer.ForeTile);
            }
            else if (layer == Layer.Backdrop)
            {
                // Drawn into a fixed 800x600 rectangle; neither scale nor position is used.
                spriteBatch.Draw(backgroundTex, new Rectangle(0, 0, 800, 600), Color.White);
            }
            else
            {
                // Any other layer is a single tile layer handled by drawTiles.
                drawTiles(spriteBatch, layer);
            }
        }

        protected void drawTiles(SpriteBatch spriteBatch, Layer layer)
        {
            int pic = 0;
            Tile tile = null;
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    tile = tiles[i][j];
                    if (layer == Layer.BackTile) pic = tile.backPic;
                    else if (layer == Layer.InteractiveTile) pic = tile.actPic;
                    else if (layer == Layer.ForeTile) pic = tile.forePic;

                    // The sheet is read as 16 tiles per row; pic 35 selects column 3, row 2, the
                    // source rectangle at (150, 180).
                    Rectangle rect = new Rectangle(0 + pic % 16 * 50, 0 + pic / 16 * 90, 50, 90);
                    // The destination is one pixel wider and taller than a tile, so neighbouring
                    // tiles overlap by a pixel.
                    Rectangle posRect = new Rectangle(i * 50, j * 90, 51, 91);
                    // Picture 0 draws nothing for this layer, though the in-play markers below
                    // still apply to the tile.
                    if (pic != 0)
                    {
                        spriteBatch.Draw(tileSheet, posRect, rect, Color.White);

                        if (Debug.IsDebug)
                        {
                            for (int k = 0; k < 16; k++)
                            {
                                // The flags, cast to 64 bits, are shown as 16 hex digits using 5x9
                                // glyphs from a 4x4 grid. They sit in two rows of eight, with
                                // nibble 0 at the right end of the first row. special adds four
                                // more digits in yellow at y offset 27.
                                int currentPic = ((int)((long)tile.flags >> k * 4) & 0xF);
                                rect = new Rectangle(0 + currentPic % 4 * 5, 0 + currentPic / 4 * 9, 5, 9);
                                spriteBatch.Draw(debugPic, new Vector2(i * 50 + (8 - k % 8) * 5, j * 90 + k / 8 * 9), rect, Color.White);
                            }
                            for (int k = 0; k < 4; k++)
                            {
                                int currentPic = (tile.special >> k * 4 & 0xF);
                                rect = new Rectangle(0 + currentPic % 4 * 5, 0 + currentPic / 4 * 9, 5, 9);
                                spriteBatch.Draw(debugPic, new Vector2(i * 50 + (8 - k) * 5, j * 90 + 3 * 9), rect, Color.Yellow);
                            }
                        }
                    }

                    if (inPlay)
                    {
                        Color colorDarken = Color.LimeGreen;
                        colorDarken.A = 160;
                        // Required-interaction tiles get a translucent green animated marker whose
                        // frame index advances three times a second; gameTime 1.5 gives 4 % 3 =
                        // frame 1.
                        if (layer == Layer.ForeTile && (tile.flags & TileFlag.RequiredInteraction) == TileFlag.RequiredInteraction)
                            spriteBatch.Draw(Main.GlobCon.Required[(int)(Program.game.gameTime * 3f) % 3], posRect, colorDarken);
                        colorDarken = Color.Red;
                        colorDarken.A = 160;
                        // Exit tiles get the red marker only once the player's activations and
                        // loot both reach the level's requirements.
                        if (layer == Layer.ForeTile && (tile.flags & TileFlag.ExitTile) == TileFlag.ExitTile && Program.game.player.activations >= TileTouchesRequired
                            && Program.game.player.loot >= LootReqired)
                            spriteBatch.Draw(Main.GlobCon.Required[(int)(Program.game.gameTime * 3f) % 3], posRect, colorDarken);
                    }
                }
            }
        }
    }
}
