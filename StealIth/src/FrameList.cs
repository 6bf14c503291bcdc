/*
 * Builds, once, a fixed table of sprite sheets and animation frames that other code reads by index
 * through GetFrame. CreateFrameList preallocates 100 SpriteSheet and 1000 Frame objects, loads the
 * sheets, then fills frames in order with a running counter. Each frame is linked to the next by
 * object reference, so an animation is a chain whose last frame jumps back to its own start or on
 * to another animation. The public int fields record where each animation starts and are only
 * meaningful after CreateFrameList has run. All state is static and shared by every caller.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace StealIth
{
    public static class FrameList
    {

        /// <summary>
        /// Indexed by the sheet number passed to CreateSheet and CreateFrame; only indexes 0 to 2
        /// are loaded, and the rest stay default SpriteSheet objects.
        /// </summary>
        private static SpriteSheet[] sheetlist;
        /// <summary>
        /// Slot i holds frame number i. Every slot gets an object before any is filled in, so a
        /// frame can point at a later frame that is configured afterwards.
        /// </summary>
        private static Frame[] framelist;
        /// <summary>
        /// Kept from the first CreateFrameList call and used by CreateSheet and CreateFrame to load
        /// textures and sounds.
        /// </summary>
        private static ContentManager Content;
        /// <summary>
        /// Makes CreateFrameList run only once; later calls return at once and ignore the
        /// ContentManager they pass.
        /// </summary>
        private static bool created = false;

        #region Player Predefines
        /// <summary>
        /// Each animation id is the framelist index of that animation's first frame, set in
        /// CreateFrameList. Until then they are all 0, which is the removeObject frame.
        /// </summary>
        public static int Player_Idle, Player_Walk, Player_Run, Player_Activate, Player_EnterDoor, Player_Ouch;
        public static int Player_WallIdle, Player_WallHide, Player_WallShuffle, Player_WallUnHide;
        public static int Player_CeilingIdle, Player_CeilingCling, Player_CeilingCrawl, Player_CeilingCrawlTurn, Player_CeilingDrop;
        public static int Player_FloorIdle, Player_FloorCrouch, Player_FloorCrawl, Player_FloorCrawlTurn, Player_FloorStand;
        public static int Player_AirFall;
        #endregion
        #region Enemy Predefines
        public static int BasicGuard_Walk, BasicGuard_Wait, BasicGuard_Surprise, BasicGuard_Chase, BasicGuard_Melee, BasicGuard_Search, BasicGuard_RaiseAlarm, BasicGuard_EnterDoor;
        #endregion

        /// <summary>
        /// Fills an existing SpriteSheet in place. sw by sh is the grid of images on the texture
        /// and iw by ih the pixel size of one image, so the 16 by 16 player grid gives a sheetSize
        /// of 256.
        /// </summary>
        private static void CreateSheet(int sheet, string name, int sw, int sh, int iw, int ih)
        {
            // Frames keep a reference to this object, so a later call with the same index replaces
            // the data that every such frame uses.
            SpriteSheet s = sheetlist[sheet];
            // The name is loaded under the Images folder, so "playersheet" becomes
            // Images\playersheet.
            s.sheet = Content.Load<Texture2D>("Images\\" + name);
            s.sheetWidth = sw;
            s.sheetHeight = sh;
            s.sheetSize = sw * sh;
            s.imageWidth = iw;
            s.imageHeight = ih;

            //Setup the collision array
            //It's used to hold the texture values of the entire sheet for fast detection
            s.CollisionImage = new Color[s.sheet.Width * s.sheet.Height];

            // Now that we can calculate the rectangles, we grab the texture information (color) for all the rectangles
            s.sheet.GetData(s.CollisionImage);
        }

        /// <summary>
        /// Calls run in order and write into the same objects, so when an index is reused the last
        /// call wins. Index 1 ends up holding Player\SpriteSheet and index 2 Enemy\SpriteSheet,
        /// although every texture listed is still loaded.
        /// </summary>
        private static void CreateSheetList()
        {
            sheetlist = new SpriteSheet[100];
            // Every slot gets an object, so CreateSheet and CreateFrame never index a null entry,
            // even for unused sheet numbers.
            for (int i = 0; i < 100; i++) sheetlist[i] = new SpriteSheet();

            CreateSheet(0, "null", 1, 1, 8, 8);
            CreateSheet(1, "playersheet", 16, 16, 30, 60);
            CreateSheet(1, "playersheet1", 16, 16, 30, 60);
            CreateSheet(2, "playersheet2", 4, 7, 90, 60);

            CreateSheet(1, "Player\\SpriteSheet", 16, 16, 30, 60);
            CreateSheet(2, "Enemy\\SpriteSheet", 16, 16, 30, 60);

        }

        /// <summary>
        /// Configures framelist[frame] in place. next is stored as the Frame object, not the
        /// number; image picks a cell on the sheet; and offset shifts the sprite. An empty sound
        /// string leaves sound null, and any other string is loaded as a SoundEffect from that
        /// content path.
        /// </summary>
        private static void CreateFrame(int frame, int next, float duration, int _sheet, int _image, Vector2 offset, string sound, FrameAction action)
        {
            Frame f = framelist[frame];
            f._FrameNo = frame;
            f.sheet = sheetlist[_sheet];
            f.image = _image;
            f.collisionArea = null;
            // Because framelist was filled with objects before any CreateFrame call, this
            // reference stays valid even when next is higher than frame and is only set up later.
            f.next = framelist[next];
            f.duration = duration;
            f.offset = offset;

            if (sound != "")
                f.sound = Content.Load<SoundEffect>(sound);
            else
                f.sound = null;
            f.action = action;
        }

        /// <summary>
        /// Steps must keep this order: allocate the frames, load the sheets, then define the
        /// frames. CreateFrame reads sheetlist, so CreateSheetList has to come before the first
        /// CreateFrame.
        /// </summary>
        public static void CreateFrameList(ContentManager _Content)
        {

            if (created) return;
            created = true;

            Content = _Content;
            int i,g;

            // Every frame number used below must stay under 1000, or the indexing in CreateFrame
            // throws.
            framelist = new Frame[1000];
            for (i = 0; i < 1000; i++) framelist[i] = new Frame();


            CreateSheetList();


            //Setup the animation Frames


            int NoAnim;
            // NoAnim is where the last frame of the next animation jumps. Setting it to the
            // animation's own start (X = NoAnim = FrameNo) makes a loop. Setting it to another id
            // makes that animation follow, and leaving it unchanged reuses the previous target.
            NoAnim = 0;
            // FrameNo is the next free slot. In CreateFrame(FrameNo++, FrameNo, ...) C# evaluates
            // arguments left to right, so the first argument gets the current slot and the second
            // the incremented one, linking each frame to the one after it.
            int FrameNo = 0;

            //Nothing
            CreateFrame(FrameNo++, NoAnim, float.PositiveInfinity, 0, 0, new Vector2(0, 0), "", FrameAction.removeObject);


            #region Player
            // Worked example: Player_Idle is 1, frames 1 to 4 are defined here, and frame 4's next
            // is 1, so the four idle frames repeat.
            Player_Idle = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 0, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 0, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 0, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 1, 0, new Vector2(0, 0), "", FrameAction.playerControl);


            Player_Walk = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 2, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 3, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 4, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 5, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 6, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 7, new Vector2(0, 0), "", FrameAction.playerControl);


            Player_Run = NoAnim = FrameNo;
            // Only the first run frame is given a SoundEffect; the other five have none.
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 9, new Vector2(0, 0), "Sound\\run", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 10, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 11, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 12, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 13, new Vector2(0, 0), "", FrameAction.playerControl);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 14, new Vector2(0, 0), "", FrameAction.playerControl);

            // Activate does not loop: its last frame hands over to Player_Idle. Images 16, 17, 18,
            // 17, 16 play forward then back, with activateTile on the middle frame.
            NoAnim = Player_Idle;
            Player_Activate = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.15f, 1, 16, new Vector2(0, 0), "Sound\\steal", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 1, 17, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 1, 18, new Vector2(0, 0), "", FrameAction.activateTile);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 1, 17, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.15f, 1, 16, new Vector2(0, 0), "", FrameAction.none);

            // A single frame; NoAnim is still Player_Idle from above, so its next frame is the
            // start of idle.
            Player_Ouch = FrameNo;
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 64, new Vector2(0, 0), "", FrameAction.none);

            NoAnim = Player_Idle;
            Player_EnterDoor = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 32, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 33, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 34, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 35, new Vector2(0, 0), "", FrameAction.none);
            // The doorTeleport frame uses image 1 and a longer 0.5 duration, and the activateTile
            // frame follows it directly.
            CreateFrame(FrameNo++, FrameNo, 0.5f, 1, 1, new Vector2(0, 0), "", FrameAction.doorTeleport);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 37, new Vector2(0, 0), "", FrameAction.activateTile);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 38, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 39, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 1, 40, new Vector2(0, 0), "", FrameAction.none);


            // g is the vertical offset applied while the player is against the wall.
            g = 2;
            Player_WallIdle = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 48, new Vector2(0, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 48, new Vector2(0, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 1, 48, new Vector2(0, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 1, 48, new Vector2(0, g), "", FrameAction.playerControl_Wall);

            // NoAnim is not changed here, so WallHide ends on Player_WallIdle, set just above.
            Player_WallHide = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 50, new Vector2(0, 0), "", FrameAction.none);
            // Integer division: with g = 2, g / 4 is 0 and g / 2 is 1. The hide frames therefore
            // step the Y offset 0, 0, 1, 2, and the unhide frames below step it 2, 1, 0, 0.
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 51, new Vector2(0, g / 4), "", FrameAction.playerCheckWallHugable);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 52, new Vector2(0, g / 2), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 53, new Vector2(0, g), "", FrameAction.none);

            // The shuffle loops on itself. Its X offsets of 0, -1, 0, -1, -2, 0 shift the sprite
            // across the cycle, and its last frame carries no action.
            Player_WallShuffle = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 59, new Vector2(0, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 60, new Vector2(-1, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 61, new Vector2(0, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 62, new Vector2(-1, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 63, new Vector2(-2, g), "", FrameAction.playerControl_Wall);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 48, new Vector2(0, g), "", FrameAction.none);

            NoAnim = Player_Idle;
            Player_WallUnHide = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 54, new Vector2(0, g), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 55, new Vector2(0, g / 2), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 56, new Vector2(0, g / 4), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 57, new Vector2(0, 0), "", FrameAction.none);
            #endregion

            #region PlayerCeiling

            Player_CeilingIdle = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 16, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 16, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 16, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 16, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);


            // CeilingCling plays images 12 to 15 and ends on Player_CeilingIdle. CeilingDrop below
            // plays the same images in reverse and ends on Player_Idle.
            Player_CeilingCling = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 12, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 13, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 14, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.15f, 2, 15, new Vector2(0, 0), "", FrameAction.none);


            Player_CeilingCrawl = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 20, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 21, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 22, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 23, new Vector2(0, 0), "", FrameAction.playerControl_Ceiling);

            NoAnim = Player_CeilingIdle;
            // Both crawl-turn animations are two frames with no action, and each returns to its
            // own idle loop.
            Player_CeilingCrawlTurn = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 17, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.15f, 2, 18, new Vector2(0, 0), "", FrameAction.none);


            NoAnim = Player_Idle;
            Player_CeilingDrop = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 15, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 14, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.15f, 2, 13, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.15f, 2, 12, new Vector2(0, 0), "", FrameAction.none);
            #endregion
            #region PlayerFloor
            Player_FloorIdle = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 4, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 4, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 4, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 4, new Vector2(0, 0), "", FrameAction.playerControl_Floor);


            // Crouch plays images 0 to 3 into Player_FloorIdle, and FloorStand plays them 3 to 0
            // into Player_Idle.
            Player_FloorCrouch = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 0, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 1, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 2, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 3, new Vector2(0, 0), "", FrameAction.none);


            Player_FloorCrawl = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 8, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 9, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 10, new Vector2(0, 0), "", FrameAction.playerControl_Floor);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 11, new Vector2(0, 0), "", FrameAction.playerControl_Floor);

            NoAnim = Player_FloorIdle;
            Player_FloorCrawlTurn = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 5, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 6, new Vector2(0, 0), "", FrameAction.none);


            NoAnim = Player_Idle;
            Player_FloorStand = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 3, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 2, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 1, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 0, new Vector2(0, 0), "", FrameAction.none);
            #endregion

            #region Guard
            // Guard ids follow the same scheme. BasicGuard_Walk loops, and Wait and Surprise end
            // on it because NoAnim is not reset for them.
            BasicGuard_Walk = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 2, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 3, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 4, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 5, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 6, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 7, new Vector2(0, 0), "", FrameAction.AI_walk);

            BasicGuard_Wait = FrameNo;
            // Wait shows image 0 across two frames of 1 and 0.1 duration, with AI_look on both.
            CreateFrame(FrameNo++, FrameNo, 1f, 2, 0, new Vector2(0, 0), "", FrameAction.AI_look);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 0, new Vector2(0, 0), "", FrameAction.AI_look);

            BasicGuard_Surprise = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 16, new Vector2(0, 0), "Sound\\suprise", FrameAction.none);
            // Surprise runs ChangeDirection on two frames and AI_checkChase on its last frame,
            // whose next is BasicGuard_Walk.
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 17, new Vector2(0, 0), "", FrameAction.ChangeDirection);
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 18, new Vector2(0, 0), "", FrameAction.ChangeDirection);
            CreateFrame(FrameNo++, NoAnim, 0.2f, 2, 19, new Vector2(0, 0), "", FrameAction.AI_checkChase);

            // Chase loops. Melee below ends on Chase because NoAnim is now BasicGuard_Chase.
            BasicGuard_Chase = NoAnim = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 9, new Vector2(0, 0), "", FrameAction.AI_chase);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 10, new Vector2(0, 0), "", FrameAction.AI_chase);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 11, new Vector2(0, 0), "", FrameAction.AI_chase);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 12, new Vector2(0, 0), "", FrameAction.AI_chase);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 13, new Vector2(0, 0), "", FrameAction.AI_chase);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 14, new Vector2(0, 0), "", FrameAction.AI_chase);

            BasicGuard_Melee = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 32, new Vector2(0, 0), "Sound\\punch", FrameAction.none);
            // AI_hit sits on the middle frame, which has twice the duration of the frames around
            // it.
            CreateFrame(FrameNo++, FrameNo, 0.2f, 2, 33, new Vector2(0, 0), "", FrameAction.AI_hit);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 32, new Vector2(0, 0), "", FrameAction.none);

            NoAnim = BasicGuard_Walk;
            BasicGuard_Search = FrameNo;
            // Search alternates images 48 and 0 with activate, walk and turn actions. With NoAnim
            // reset to BasicGuard_Walk, both Search and RaiseAlarm end on walking.
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 48, new Vector2(0, 0), "", FrameAction.AI_activate);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 0, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 48, new Vector2(0, 0), "", FrameAction.ChangeDirection);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 0, new Vector2(0, 0), "", FrameAction.AI_walk);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 48, new Vector2(0, 0), "", FrameAction.AI_activate);

            BasicGuard_RaiseAlarm = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 64, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 65, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 2, 66, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 2, 67, new Vector2(0, 0), "", FrameAction.AI_alarm);

            // The guard's door animation ends in Search. It reads sheet 1, with sheet 0 used only
            // on its doorTeleport frame.
            NoAnim = BasicGuard_Search;
            BasicGuard_EnterDoor = FrameNo;
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 32, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 33, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 34, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 35, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 0, 36, new Vector2(0, 0), "", FrameAction.doorTeleport);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 37, new Vector2(0, 0), "", FrameAction.activateTile);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 38, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, FrameNo, 0.1f, 1, 39, new Vector2(0, 0), "", FrameAction.none);
            CreateFrame(FrameNo++, NoAnim, 0.1f, 1, 40, new Vector2(0, 0), "", FrameAction.none);
            #endregion






            // Slot 999 points at itself on sheet 0. Slots between the last defined frame and 998
            // keep their default Frame state.
            CreateFrame(999, 999, 0.1f, 0, 0, new Vector2(0, 0), "", FrameAction.none);
        }

        /// <summary>
        /// Returns the shared Frame object from the table. CreateFrameList must run first, because
        /// framelist is null until then, and a number outside 0 to 999 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Frame GetFrame(int number)
        {
            return framelist[number];
        }
    }
}
