/*
 * Defines the playable character, the sprite-sheet and animation-frame types, and the
 * frame-transition logic shared by the player and enemy guards. Each tick Player.Update reads
 * gamepad and keyboard input, picks a movement mode from the current frame's action, and sets
 * state. The state setter queues an animation frame in jumpFrame, and the next Update hands that
 * frame to Frame.gotoFrame instead of reading input. gotoFrame carries out whatever goes with the
 * new frame's action (sound, door teleport, tile activation, guard AI) and then installs the frame
 * on the object. After input is handled, the player's visibility is rebuilt from the alpha of each
 * overlapping light texture, and it is reduced while wall-hiding.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using StealIth.Input;


namespace StealIth
{
    /// <summary>
    /// The player character, driven by input and by the action of the frame it is currently
    /// showing.
    /// </summary>
    class Player : bobject2d
    {
        private enum MiniGameType
        {
            testgame,
            safeunlock,
        }

        /// <summary>
        /// Each value picks the animation the state setter queues. fall has no branch there, so
        /// setting it queues no frame.
        /// </summary>
        public enum playerState
        {
            idle ,
            walk ,
            run ,
            enterdoor ,
            activateStuff ,
            wallHide ,
            wallIdle ,
            wallShuffle ,
            wallUnHide ,
            ceilingCling ,
            ceilingIdle ,
            ceilingCrawl ,
            ceilingDrop ,
            crouch ,
            crouchIdle ,
            crawl ,
            standUp ,
            fall ,
        }
        /// <summary>
        /// Set true for idle, walk, run and wallUnHide, and false for enterdoor and wallHide; other
        /// states leave it as it was. A guard's AI_hit frame only takes hp while it is true.
        /// </summary>
        public bool blocking;
        private playerState _state;
        public playerState state {
            get { return _state; }
            set {
                // The setter only queues a frame when the state actually changes, so Update can
                // assign the same state every tick without restarting the animation. The frame is
                // consumed on the next Update, so when the state changes twice in one tick the
                // last one wins: wallIdle followed by wallUnHide leaves WallUnHide pending.
                if (value != _state)
                {
                    if (value == playerState.idle)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_Idle);
                        blocking = true;
                    }
                    if (value == playerState.walk)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_Walk);
                        blocking = true;
                    }
                    if (value == playerState.run)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_Run);
                        blocking = true;
                    }
                    if (value == playerState.activateStuff) jumpFrame = FrameList.GetFrame(FrameList.Player_Activate);
                    if (value == playerState.enterdoor)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_EnterDoor);
                        blocking = false;
                    }
                    if (value == playerState.wallHide)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_WallHide);
                        blocking = false;
                    }
                    if (value == playerState.wallIdle) jumpFrame = FrameList.GetFrame(FrameList.Player_WallIdle);
                    if (value == playerState.wallShuffle) jumpFrame = FrameList.GetFrame(FrameList.Player_WallShuffle);
                    if (value == playerState.wallUnHide)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_WallUnHide);
                        blocking = true;
                    }
                    if (value == playerState.ceilingCling) jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingCling);
                    if (value == playerState.ceilingIdle) jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingIdle);
                    if (value == playerState.ceilingCrawl) jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingCrawl);
                    if (value == playerState.ceilingDrop) jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingDrop);
                    if (value == playerState.crouch) jumpFrame = FrameList.GetFrame(FrameList.Player_FloorCrouch);
                    if (value == playerState.crouchIdle) jumpFrame = FrameList.GetFrame(FrameList.Player_FloorIdle);
                    if (value == playerState.crawl) jumpFrame = FrameList.GetFrame(FrameList.Player_FloorCrawl);
                    if (value == playerState.standUp) jumpFrame = FrameList.GetFrame(FrameList.Player_FloorStand);
                }
                _state = value;
            }
        }
        /// <summary>
        /// Pending animation frame, null when nothing is queued. It is applied and cleared at the
        /// start of the next Update.
        /// </summary>
        private Frame jumpFrame;
         
        /// <summary>
        /// Sets flips at the end of Update. In floor and ceiling modes it only changes together
        /// with a queued turn frame.
        /// </summary>
        private bool facingRight = true;
        /// <summary>
        /// Light falling on the player this tick, summed from zero by CheckVisibility.
        /// </summary>
        public int visibility;
        

        private MainGame _MainGame;
        private Texture2D tex;
        /// <summary>
        /// Seconds gathered while standing on an exit tile with the level's requirements met; once
        /// it passes 0.5 the level finishes.
        /// </summary>
        protected float LevelDoneTimer;

        public Player()
        {
            _MainGame = Program.game;
            this.tex = Program.game.Content.Load<Texture2D>("Dot");
        }

        /// <summary>
        /// Scales one light's sum by stance. Wall states keep a third, with integer division, so
        /// 900 becomes 300 and 2 becomes 0. Entering a door hides the player completely.
        /// </summary>
        protected int ProcessVisibilityByState(playerState state, int value)
        {
            if (
                state == playerState.wallHide ||
                state == playerState.wallIdle ||
                state == playerState.wallShuffle ||
                state == playerState.wallUnHide
            )
            {
                return value / 3;
            } else if (state == playerState.enterdoor) {
                return 0;   
            }
            return value;
        }

        /// <summary>
        /// Adds to visibility the light under the overlap of the player's rectangle (A) and a
        /// light's rectangle (B). Each light pixel inside the overlap is visited, and the total
        /// goes through ProcessVisibilityByState.
        /// </summary>
        public void PerPixelCollision(Rectangle RectA, bobject2d bobA, Rectangle RectB, bobject2d bobB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(RectA.Top, RectB.Top);
            int left = Math.Max(RectA.Left, RectB.Left);
            int width = Math.Min(RectA.Right, RectB.Right) - left;
            int height = Math.Min(RectA.Bottom, RectB.Bottom) - top;

            // Check every point within the intersection bounds
            Rectangle Intersection = new Rectangle(left, top, width, height);
            // Where the overlap starts inside each image: an overlap beginning at x=110 in a
            // rectangle starting at x=100 gives a local column of 10.
            Vector2 spotA = new Vector2(Intersection.Left - RectA.Left, Intersection.Top - RectA.Top);
            Vector2 spotB = new Vector2(Intersection.Left - RectB.Left, Intersection.Top - RectB.Top);
            int lit = 0;

            // Pixel origin of the current cell in the sheet. With sheetWidth 4 and image 6, the
            // cell is at column 2, row 1, so cutA is 2*imageWidth and celA is imageHeight.
            int cutA = bobA.frame.sheet.imageWidth * (bobA.frame.image % bobA.frame.sheet.sheetWidth);
            int celA = bobA.frame.sheet.imageHeight * (bobA.frame.image / bobA.frame.sheet.sheetWidth);
            for (int nn = 0; nn < Intersection.Bottom - Intersection.Top; nn++)
            {
                for (int mm = 0; mm < Intersection.Right - Intersection.Left; mm++)
                {
                    // The column inside the cell, mirrored when the sprite is flipped.
                    int column;
                    // Mirrors by this player's flips. With imageWidth 40, local column 3 reads
                    // column 36.
                    if (flips == SpriteEffects.FlipHorizontally) column = bobA.frame.sheet.imageWidth - 1 - ((int)spotA.X + mm);
                    else column = (int)spotA.X + mm;
                    // CollisionImage is indexed row by row with the full sheet texture width as
                    // stride, so cutA and celA step into the right cell.
                    Color colorA = bobA.frame.sheet.CollisionImage[column + cutA + (((int)spotA.Y + nn + celA) * bobA.frame.sheet.sheet.Width)];
                    // The row stride is RectB.Width, which CheckVisibility sets to the light
                    // texture's width.
                    Color colorB = ((Light)bobB).LightColor[(int)spotB.X + mm + (((int)spotB.Y + nn) * RectB.Width)];
                    // An opaque light pixel adds 0 and a fully transparent one adds 255.
                    lit += 255 - colorB.A;
                }
            }
            // Each light's own sum is scaled by the state before it is added to the total.
            visibility += ProcessVisibilityByState(state, lit);
        }

        /// <summary>
        /// Resets visibility, then runs the per-pixel test against each light-flagged object whose
        /// texture rectangle meets the player's image rectangle. Contributions from several lights
        /// add up.
        /// </summary>
        private void CheckVisibility()
        {
            visibility = 0;
            // The rectangle is centred on origin. A 40x60 image at (200,300) gives
            // (180,270,40,60).
            int x = (int)(origin.X - frame.sheet.imageWidth/2);
            int y = (int)(origin.Y - frame.sheet.imageHeight/2);
            int w = frame.sheet.imageWidth;
            int h = frame.sheet.imageHeight;
            Rectangle myRectangle = new Rectangle(x, y, w, h);
            foreach (bobject2d bob in Program.game.bobList) {
                // The cast to Light depends on this flag being set only on Light objects.
                if ((bob.flags & bobFlag.BOB_LIGHT_SOURCE) != 0) {
                    x = (int)(bob.origin.X - ((Light)bob).lightTex.Width/2);
                    y = (int)(bob.origin.Y - ((Light)bob).lightTex.Height / 2);
                    w = ((Light)bob).lightTex.Width;
                    h = ((Light)bob).lightTex.Height;
                    Rectangle bobRectangle = new Rectangle(x, y, w, h);
                    // Only intersecting rectangles get here, so the overlap has positive width and
                    // height for the loops.
                    if (myRectangle.Intersects(bobRectangle)) PerPixelCollision(myRectangle, this, bobRectangle, bob);
                }
            }
        }
        /// <summary>
        /// Returns the tile containing spot. A positive MaxDistFromCenter first requires the
        /// player's own origin.X to be within that distance of the middle of a 50-pixel-wide
        /// column, and returns null otherwise.
        /// </summary>
        private Tile GetTile(float MaxDistFromCenter, Vector2 spot)
        {
            if (MaxDistFromCenter > 0)
            {
                // With a limit of 10, origin.X 130 gives |30-25| = 5 and passes, while 110 gives
                // |10-25| = 15 and returns null.
                if (Math.Abs(origin.X % 50 - 25) > MaxDistFromCenter) return null;
            }
            // check if center of tile is stil in front of player, then activate tile
            Vector2 tileAt = _MainGame.level.Location2Tile(spot);
            Tile result = _MainGame.level.tiles[(int)tileAt.X][(int)tileAt.Y];
            return result;
        }
        
        /// <summary>
        /// One tick. Exit handling comes first, then either a pending jump frame is applied, or
        /// input, visibility and base movement are processed; never both in the same call.
        /// </summary>
        public override void Update(float time)
        {
            Tile checkTile = GetTile(0, origin);
            if ((checkTile.flags & TileFlag.ExitTile) != 0)
            {
                // Time only accumulates while both the loot and the tile-activation counts meet
                // the level's requirements.
                if (loot >= Program.game.level.LootReqired && activations >= Program.game.level.TileTouchesRequired) {
                    LevelDoneTimer += time;
                    if (LevelDoneTimer > 0.5f)
                    {
                        // Returns straight away so no further movement or frame change is applied
                        // to the finished level.
                        Program.game.finishLevel();
                        return;
                    }
                }
            }
            if (jumpFrame != null)
            {
                // jumpFrame is cleared before gotoFrame because gotoFrame ends by calling
                // Update(0) on this object. If it were left set, that nested call would apply it
                // again.
                Frame tmpFrame = jumpFrame;
                jumpFrame = null;
                frame.gotoFrame(this, tmpFrame);
            }
            else
            {
                // Arrow keys override the stick axes with full deflection, so Up counts as Y = 1
                // for the interaction test below.
                Vector2 thumb = GamePadManager.GetThumbstick(PlayerIndex.One, Input.GamePadThumbSticks.Left);
                if (KeyboardManager.IsKeyDown(Keys.Left)) thumb.X = -1;
                if (KeyboardManager.IsKeyDown(Keys.Right)) thumb.X = 1;
                if (KeyboardManager.IsKeyDown(Keys.Up)) thumb.Y = 1;
                if (KeyboardManager.IsKeyDown(Keys.Down)) thumb.Y = -1;
                
                // Halved every tick before the mode branches, which then damp or replace the value
                // further.
                velocity.X /= 2; // stop player from moving from wall
                // Only one mode branch runs per tick, since frame.action does not change during
                // input handling.
                if (frame.action == FrameAction.playerControl_Wall) 
                {
                    if (thumb.X < -0.1) facingRight = false;
                    else if (thumb.X > 0.1) facingRight = true;
                    if (Math.Abs(thumb.X) > 0.3)
                    {
                        velocity.X = thumb.X * 40;                  
                        state = playerState.wallShuffle;
                    }
                    else
                    {
                        // Together with the earlier halving this keeps 1/20 of the speed: 40 drops
                        // to 2.
                        velocity.X /= 10;
                        state = playerState.wallIdle;
                        if (GamePadManager.IsButtonPressed(PlayerIndex.One, Input.GamePadButtons.B) || KeyboardManager.IsKeyPressed(Keys.LeftControl)) state = playerState.wallUnHide;
                    }
                }
                if (frame.action == FrameAction.playerControl_Ceiling)
                {
                    if (Math.Abs(thumb.X) > 0.3)
                    {
                        velocity.X = thumb.X * 30;
                        state = playerState.ceilingCrawl;
                    }
                    else
                    {
                        velocity.X /= 10;
                        state = playerState.ceilingIdle;
                        if (GamePadManager.IsButtonPressed(PlayerIndex.One, Input.GamePadButtons.Y)) state = playerState.ceilingDrop;
                    }
                    // Any lean against the facing, even below the 0.1 dead zone, queues a turn
                    // frame. That frame replaces any frame queued by the state changes above.
                    if (thumb.X < 0 && facingRight)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingCrawlTurn);
                        facingRight = false;
                    }
                    else if (thumb.X > 0 && !facingRight)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_CeilingCrawlTurn);
                        facingRight = true;
                    }
                }
                if (frame.action == FrameAction.playerControl_Floor)
                {
                    if (Math.Abs(thumb.X) > 0.3)
                    {
                        // Same crawl speed as walking; the ceiling crawl uses 30.
                        velocity.X = thumb.X * 75;
                        state = playerState.crawl;
                    }
                    else
                    {
                        velocity.X /= 10;
                        state = playerState.crouchIdle;
                        if (GamePadManager.IsButtonPressed(PlayerIndex.One, Input.GamePadButtons.A)) state = playerState.standUp;
                    }
                    if (thumb.X < 0 && facingRight)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_FloorCrawlTurn);
                        facingRight = false;
                    }
                    else if (thumb.X > 0 && !facingRight)
                    {
                        jumpFrame = FrameList.GetFrame(FrameList.Player_FloorCrawlTurn);
                        facingRight = true;
                    }
                }
                if (frame.action == FrameAction.playerControl)
                {
                    // The run input is read as held, not as a fresh press.
                    bool runKeyDown = GamePadManager.IsButtonDown(PlayerIndex.One, Input.GamePadButtons.X) || KeyboardManager.IsKeyDown(Keys.LeftShift);
                    if (thumb.X < -0.1) facingRight = false;
                    else if (thumb.X > 0.1) facingRight = true;
                    float movSpeed;
                    if (runKeyDown) movSpeed = 180;
                    else movSpeed = 75;
                    if (Math.Abs(thumb.X) > 0.3)
                    {

                        velocity.X = thumb.X * movSpeed;
                        // Full stick while running gives 180 and selects run. With the stick at
                        // 0.4 it gives 72 and selects walk, and without running the speed never
                        // exceeds 75, so it is always walk.
                        if (Math.Abs(thumb.X * movSpeed) > 75) state = playerState.run;
                        else state = playerState.walk;
                    }
                    else
                    {
                        // After the earlier halving, the speed is a quarter of last tick's.
                        velocity.X /= 2;
                        state = playerState.idle;
                        if (GamePadManager.IsButtonPressed(PlayerIndex.One, Input.GamePadButtons.B) || KeyboardManager.IsKeyPressed(Keys.LeftControl)) state = playerState.wallHide;
                    }
                    // Interaction needs the stick nearly centred horizontally, plus pushing up, Y
                    // or Space.
                    if (Math.Abs(thumb.X) < 0.1 && (thumb.Y > 0.9 || GamePadManager.IsButtonPressed(PlayerIndex.One, Input.GamePadButtons.Y) || KeyboardManager.IsKeyPressed(Keys.Space)))
                    {
                        // A limit of 10 pixels means the player must stand near a tile's middle;
                        // off-centre, GetTile returns null and interactTile ignores it.
                        Tile activateTile = GetTile(10, origin);
                        interactTile(activateTile);
                    }
                }
                // Mirroring follows facingRight in every mode.
                if (facingRight)
                    flips = SpriteEffects.None;
                else
                    flips = SpriteEffects.FlipHorizontally;

                if (GlobalDebug.Debug.IsDebug)
                {
                    if (GamePadManager.IsButtonReleased(PlayerIndex.One, Input.GamePadButtons.Start))
                    {
                        CreateMiniGame(MiniGameType.testgame, null);
                    }
                    if (GamePadManager.IsButtonReleased(PlayerIndex.One, Input.GamePadButtons.RightStick))
                    {
                        Program.game.graphics.GraphicsDevice.Clear(Color.CornflowerBlue);
                    }
                }
                // Visibility is only rebuilt on ticks without a pending jump frame; on those ticks
                // it keeps its last value.
                CheckVisibility();
                base.Update(time);
            }
        }
        /// <summary>
        /// Starts door entry or tile activation by changing state, which queues the matching
        /// animation. The frame actions then teleport or activate, using actOnTile.
        /// </summary>
        public void interactTile(Tile tile)
        {
            if (tile != null)
            {
                if ((tile.flags & TileFlag.InteractAble) != 0)
                {
                    // open or close door here
                    if ((tile.flags & TileFlag.DoorOpen) != 0)
                    {
                        velocity = new Vector2(0,0);
                        // special packs the destination as column*256 + row: 515 means column 2,
                        // row 3.
                        Vector2 destinationTile = new Vector2(tile.special / 256, tile.special % 256);
                        // That destination gives (2*50+25, 3*90+50) = (125, 320), on the same tile
                        // grid as the snap below.
                        doorTeleportEnd = new Vector2(destinationTile.X * 50 + 25, destinationTile.Y*90 + 50);
                        // Snaps the player to its own tile's anchor: (137, 200) becomes (125,
                        // 230).
                        origin = new Vector2((int)(origin.X/50) * 50 + 25, (int)(origin.Y/90) * 90 + 50);
                        state = playerState.enterdoor;
                        // For doors, actOnTile is the tile at the far end, not the door that was
                        // used.
                        actOnTile = GetTile(0, doorTeleportEnd);   
                    }
                    else
                    {
                        state = playerState.activateStuff;
                        actOnTile = tile;
                    }
                }
            } 
        }

        private void CreateMiniGame(MiniGameType game, Tile tile)
        {
        }

        /// <summary>
        /// Draws the current cell. In wall states it draws a faint trail of copies instead of one
        /// sprite.
        /// </summary>
        public override void Draw()
        {
            // Sprite Sheets
            if (frame.image > frame.sheet.sheetSize) return;
            
            Vector2 spriteOrigin = new Vector2(frame.sheet.imageWidth / 2, frame.sheet.imageHeight / 2);
            // The frame offset is mirrored with the sprite so it stays on the same side of the
            // body.
            if (flips == SpriteEffects.FlipHorizontally) spriteOrigin.X -= frame.offset.X;
            else spriteOrigin.X += frame.offset.X;
            spriteOrigin.Y += frame.offset.Y;

            // Same cell arithmetic as PerPixelCollision: image 6 on a 4-wide sheet is cell (2,1).
            int imageX = (frame.image % frame.sheet.sheetWidth);
            int imageY = (frame.image / frame.sheet.sheetWidth);
            Rectangle sourceRectangle = new Rectangle(imageX * frame.sheet.imageWidth,
                                             imageY * frame.sheet.imageHeight,
                                             frame.sheet.imageWidth,
                                             frame.sheet.imageHeight);
            Color mycol = color;
            if (state == playerState.wallHide || state == playerState.wallUnHide || state == playerState.wallShuffle || state == playerState.wallIdle)
            {
                // Copy count is (speed+36)/6. At rest that is 6 copies stacked at origin; at speed
                // 40 it is 13 copies, the farthest 40*12/60 = 8 pixels behind.
                for (int mm = 0; mm < (velocity.Length() + 36) / 6; mm++)
                {
                    // Only alpha is changed, so each copy keeps the tint in color.
                    mycol.A = 16;
                    Program.spriteBatch.Draw(frame.sheet.sheet,
                        origin-velocity*(mm/60f),
                        sourceRectangle,
                        mycol,
                        0,                          // rotaiton
                        spriteOrigin,               // origin
                        1.0f,                       // scale
                        flips,
                        0);                         // layer
                }
            }
            else Program.spriteBatch.Draw(frame.sheet.sheet, origin, sourceRectangle, mycol, 0, spriteOrigin, 1.0f, flips, 0);
        }
    }
    /// <summary>
    /// A texture split into equal cells. sheetWidth is the number of cells per row, imageWidth and
    /// imageHeight are the size of one cell, and sheetSize is the highest image index Draw accepts.
    /// </summary>
    public class SpriteSheet
    {
        public Texture2D sheet;
        public int sheetWidth;
        public int sheetHeight;
        public int sheetSize;
        public int imageWidth;
        public int imageHeight;
        /// <summary>
        /// Pixel data for the whole sheet texture, stored row by row at the texture's full width.
        /// </summary>
        public Color[] CollisionImage;
    }

    /// <summary>
    /// One animation step. Frames link through next, and the shared ones from FrameList are cloned
    /// before per-object changes.
    /// </summary>
    public class Frame
    {
        public SpriteSheet sheet;
        public int image;
        public Vector2 offset;
        public SoundEffect sound;
        public FrameAction action;
        public Frame next;
        /// <summary>
        /// Copied into the object's frameTime when the frame is entered.
        /// </summary>
        public float duration;
        public Color[] collisionArea;
        public int _FrameNo;
        /// <summary>
        /// Moves to the next frame once the object's frameTime has reached zero or below.
        /// </summary>
        public void Update(bobject2d bob)
        {
            if (bob.frameTime <= 0) gotoFrame(bob, bob.frame.next);                
        }

        public void gotoNext(bobject2d bob)
        {
            gotoFrame(bob, bob.frame.next);
        }

        /// <summary>
        /// Switches bob to frm and runs frm's action first. Actions that call gotoFrame again also
        /// assign the new frame to frm, so the checks below see that frame's action and the final
        /// assignment keeps it.
        /// </summary>
        public void gotoFrame(bobject2d bob, Frame frm)
        {
            if (frm.sound != null)
            {
                if (GlobalDebug.Debug.SoundOn) frm.sound.Play();
            }
            if (frm.action == FrameAction.removeObject)
            {
                bob.Purge();
            }
            if (frm.action == FrameAction.doorTeleport)
            {
                // The current tile is found on a grid of 50 by 90 pixel tiles; its special value
                // gives the destination, decoded as in interactTile.
                int mm = (int)bob.origin.X / 50;
                int nn = (int)bob.origin.Y / 90;
                Tile DoorTile = Program.game.level.tiles[mm][nn];
                Vector2 destinationTile = new Vector2(DoorTile.special / 256, DoorTile.special % 256);
                bob.origin = new Vector2(destinationTile.X * 50 + 25, destinationTile.Y * 90 + 50);
            }
            if (frm.action == FrameAction.activateTile)
            {
                // Needs bob.actOnTile to be set, as interactTile does before the activate
                // animation plays.
                GameRules activator = new GameRules();
                activator.bobActivator = bob;
                activator.tileTarget = bob.actOnTile;
                activator.alarmed = (bob.actOnTile.flags & TileFlag.Alarmed) == TileFlag.Alarmed;
                activator.game = GameRules.gameType.unlockGame;
                activator.changePic = GameRules.picStyle.addpic;
                // A tile with none of the LockLevel3 bits is unlocked. Otherwise the highest level
                // whose bits are all present is used.
                if ((bob.actOnTile.flags & TileFlag.LockLevel3) == 0x00) activator.locked = false;
                if ((bob.actOnTile.flags & TileFlag.LockLevel3) == TileFlag.LockLevel3) activator.lockLevel = 3;
                else if ((bob.actOnTile.flags & TileFlag.LockLevel2) == TileFlag.LockLevel2) activator.lockLevel = 2;
                else if ((bob.actOnTile.flags & TileFlag.LockLevel1) == TileFlag.LockLevel1) activator.lockLevel = 1;
                // Tile kinds are tested in order and the first match wins, so a tile flagged both
                // Safe and Item gets the safecrack game.
                if ((bob.actOnTile.flags & TileFlag.Safe) == TileFlag.Safe) activator.game = GameRules.gameType.safecrackGame;
                else if ((bob.actOnTile.flags & TileFlag.Item) == TileFlag.Item) activator.changePic = GameRules.picStyle.zeropic;
                else if ((bob.actOnTile.flags & TileFlag.Cabinet) == TileFlag.Cabinet) { }
                else if ((bob.actOnTile.flags & TileFlag.Computer) == TileFlag.Computer) activator.game = GameRules.gameType.hackingGame;
                else if ((bob.actOnTile.flags & TileFlag.DoorClosed) == TileFlag.DoorClosed) { }
                else if ((bob.actOnTile.flags & TileFlag.DoorOpen) == TileFlag.DoorOpen) activator.changePic = GameRules.picStyle.none;
                activator.Activate();
            }
            if (frm.action == FrameAction.playerCheckWallHugable)
            {
                // Frames from FrameList are shared, so they are cloned before their action, next
                // or duration is changed. Otherwise every object using that frame would be
                // affected. frm is the clone too, so the final assignment keeps it.
                frm = bob.frame = (Frame)frm.MemberwiseClone();
                bob.frame.action = FrameAction.playerControl_Wall;
                // When the collision check at origin fails, the nested call jumps to the frame two
                // entries after Player_WallUnHide in FrameList and installs it.
                if (bob.CheckColide(bob.origin) == false) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.Player_WallUnHide+2));
            }
            // Enemy
            if (bob is Enemy)
            {
                Enemy AI = (Enemy)bob;
                // Walks toward the middle of the step's column at 60 pixels per second and faces
                // that way.
                if (frm.action == FrameAction.AI_walk)
                {
                    // A guard with no path has no step, so it stands and watches.
                    if (AI.step == null) AI.velocity.X = 0;
                    else if (AI.step.X * 50 + 25 > AI.origin.X)
                    {
                        AI.velocity.X = 60;
                        AI.flips = SpriteEffects.None;
                    }
                    else
                    {
                        AI.velocity.X = -60;
                        AI.flips = SpriteEffects.FlipHorizontally;
                    }
                    // A step counts as reached within 10 pixels of its column's middle, and then
                    // the path gives the next step.
                    if (AI.step != null && Math.Abs(AI.step.X * 50 + 25 - AI.origin.X) < 10)
                    {
                        AI.step = AI.path.nextStep(AI.step);
                        if (AI.step.action == StepAction.activate)
                        {
                        }
                        else if (AI.step.action == StepAction.waitRandom)
                        {
                            gotoFrame(AI, frm = FrameList.GetFrame(FrameList.BasicGuard_Wait));
                            // set new frame; frm is the clone too, so the final assignment keeps it
                            frm = AI.frame = (Frame)AI.frame.MemberwiseClone();
                            Random RandomNumber = new Random();
                            // The wait lasts between 2 and 7 seconds; NextDouble 0.5 gives 4.5.
                            // The final assignment below copies it into frameTime.
                            AI.frame.duration = (float)RandomNumber.NextDouble() * 5 + 2.0f;
                        }
                    }
                    // Seeing the player breaks off patrol at any point in the walk.
                    if (AI.CanSee(bob, Program.game.player)) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_Surprise));
                }
                if (frm.action == FrameAction.AI_look) { 
                    if (AI.CanSee(bob, Program.game.player)) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_Surprise));
                }
                if (frm.action == FrameAction.ChangeDirection)
                {
                    // XOR toggles the horizontal flip each time this frame is entered.
                    bob.flips ^= SpriteEffects.FlipHorizontally;
                }
                if (frm.action == FrameAction.AI_checkChase)
                {
                    if (AI.CanSee(bob, Program.game.player)) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_Chase));
                }
                if (frm.action == FrameAction.AI_chase)
                {
                    // While the player is out of sight, target keeps the last seen position, and
                    // the guard runs there at 180.
                    if (AI.CanSee(bob, Program.game.player)) AI.target = Program.game.player.origin;
                    if (AI.target.X > AI.origin.X)
                    {
                        AI.velocity.X = 180;
                        AI.flips = SpriteEffects.None;
                    }
                    else
                    {
                        AI.velocity.X = -180;
                        AI.flips = SpriteEffects.FlipHorizontally;
                    }
                    // Melee starts within 25 pixels of the target, and only if the player could be
                    // seen.
                    if (Math.Abs(AI.target.X - AI.origin.X) < 25)
                    {
                        if (AI.CouldSee(bob, Program.game.player)) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_Melee));
                    }
                    if (!AI.CouldSee(bob, Program.game.player)) gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_Search));
                }
                if(frm.action == FrameAction.AI_hit)
                {
                    // The hit only lands within 25 pixels horizontally.
                    if (Math.Abs(Program.game.player.origin.X - AI.origin.X) < 25)
                    {
                        if (Program.game.player.blocking)
                        {
                            Program.game.player.hp--;
                            // The player's frame is cloned so the Ouch link does not change the
                            // shared frame for anything else using it.
                            Program.game.player.frame = (Frame)Program.game.player.frame.MemberwiseClone();
                            Program.game.player.frame.next = FrameList.GetFrame(FrameList.Player_Ouch);
                            Program.game.player.frame.duration = 0;
                        }
                    }
                }
                if (frm.action == FrameAction.AI_activate)
                {
                    gotoFrame(bob, frm = FrameList.GetFrame(FrameList.BasicGuard_RaiseAlarm));
                }
                if (frm.action == FrameAction.AI_alarm)
                {
                    // Every guard in the list, including this one, has its current frame cloned
                    // and linked to Surprise.
                    foreach (bobject2d other in Program.game.bobList)
                    {
                        if (other is Enemy)
                        { 
                            other.frame = (Frame)other.frame.MemberwiseClone();
                            other.frame.next = FrameList.GetFrame(FrameList.BasicGuard_Surprise);
                            other.frame.duration = 0;
                        }
                    }
                }
            }
            // Entering the frame resets the object's timer to that frame's duration.
            bob.frameTime = frm.duration;
            bob.frame = frm;
            bob.Update(0);  // need to update new frame incase has zero length

        }
    }
}
