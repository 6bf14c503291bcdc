using System;
using System.Linq;

namespace StealIth
{
    /// <summary>
    /// Flags for frameActions
    /// </summary>
    public enum FrameAction
    {
        /// <summary>
        /// no action
        /// </summary>
        none,
        /// <summary>
        /// place a light down
        /// </summary>
        light,
        /// <summary>
        /// destroy the object
        /// </summary>
        removeObject,
        doorTeleport,
        activateTile,
        playerIdle,
        playerControl,
        playerControl_Wall,
        playerControl_Ceiling,
        playerControl_Floor,
        playerCheckWallHugable,
        AI_walk,
        AI_look,
        ChangeDirection,
        AI_checkChase,
        AI_chase,
        AI_hit,
        AI_activate,
        AI_alarm
    }

    /// <summary>
    /// Flags for tileTypes
    /// </summary>
    public enum TileFlag : UInt64
    {
        /// <summary>
        /// Bits 0 to 2 are separate door flags. All three are included in InteractAble.
        /// </summary>
        DoorClosed = 1 << 0,
        DoorOpen = 1 << 1,
        DoorSide = 1 << 2,

        Unused4 = 1 << 3,
        /// <summary>
        /// Bits 4 and 5 form a two-bit lock field. LockLevel3 is 48, which is LockLevel1 |
        /// LockLevel2, so an AND with LockLevel1 also matches level 3. To read the level, mask with
        /// LockLevel3 and compare the result.
        /// </summary>
        LockLevel1 = 1 << 4,
        LockLevel2 = 1 << 5,
        LockLevel3 = 3 << 4,
        Unused7 = 1 << 6,
        Unused8 = 1 << 7,

        Wall = 1 << 8,
        Unused10 = 1 << 9,
        Unused11 = 1 << 10,
        Unused12 = 1 << 11,

        /// <summary>
        /// This is a two-bit field in bits 12 and 13. Hidden3 equals Hidden1 | Hidden2, so read it
        /// the same way as the lock field.
        /// </summary>
        Hidden1 = 1 << 12,
        Hidden2 = 2 << 12,
        Hidden3 = 3 << 12,
        Unused15 = 1 << 14,
        Unused16 = 1 << 15,

        /// <summary>
        /// Bits 16 to 18 hold one value from 1 to 7, not separate flags. For example, Safe is
        /// 0x30000 and contains Item's bit. Alarmed, at bit 19, lies outside the field and can be
        /// combined with any value.
        /// </summary>
        Item = 1 << 16,
        Cabinet = 2 << 16,
        Safe = 3 << 16,
        Computer = 4 << 16,
        Op5 = 5 << 16,
        Op6 = 6 << 16,
        Op7 = 7 << 16,
        Alarmed = 1 << 19,

        Unused21 = 1 << 20,
        Unused22 = 1 << 21,
        Unused23 = 1 << 22,
        Unused24 = 1 << 23,
        Unused25 = 1 << 24,
        Unused26 = 1 << 25,
        Unused27 = 1 << 26,
        Unused28 = 1 << 27,
        Unused29 = 1 << 28,
        Unused30 = 1 << 29,
        Unused31 = 1 << 30,

        /// <summary>
        /// These share bits 28 to 30 with Unused29 to Unused31, so each pair is one value under two
        /// names.
        /// </summary>
        NoWallHug = 1 << 28,
        NoCeilingHold = 1 << 29,
        NoWallHold = 1 << 30,
        /// <summary>
        /// From bit 31 upward the shift must start from 1UL. As an int, 1 &lt;&lt; 31 is negative
        /// and would widen to a value with the top 33 bits set. Unused32 and Unused36 are the same
        /// value.
        /// </summary>
        Unused32 = 1UL << 31,
        Unused36 = 1UL << 31,

        Unused37 = 1UL << 32,
        Unused38 = 1UL << 33,
        Unused39 = 1UL << 34,
        Unused40 = 1UL << 35,

        ExitTile = 1UL << 36,

        /// <summary>
        /// InteractAble combines this bit, the whole 16 to 18 field and door bits 0 to 2, giving
        /// 0x2000070007.
        /// </summary>
        RequiredInteraction = 1UL << 37,
        Unused43 = 1UL << 38,
        Unused44 = 1UL << 39,

        Unused45 = 1UL << 40,
        Unused46 = 1UL << 41,
        Unused47 = 1UL << 42,
        Unused48 = 1UL << 43,

        /* Masking field for interactable */
        InteractAble = (RequiredInteraction
                       | Op7
                       | DoorSide
                       | DoorOpen
                       | DoorClosed)
    }

    /// <summary>
    /// Specify distortion events for NOL
    /// </summary>
    public enum StepAction
    {
        /// <summary>
        /// none comes first, so default(StepAction) is none.
        /// </summary>
        none,
        waitRandom,
        activate
    }

    /// <summary>
    /// Specify different option returns
    /// </summary>
    public enum OptionStyle
    {
        /// <summary>
        /// Return the index of the option
        /// </summary>
        returnIndex,
        /// <summary>
        /// return the label flag
        /// </summary>
        returnFlag,
        /// <summary>
        /// return the option string
        /// </summary>
        returnString
    }

    /// <summary>
    /// Specify which layer we want
    /// </summary>
    public enum Layer
    {
        /// <summary>
        /// This is the deep background image of the level
        /// </summary>
        Backdrop,
        /// <summary>
        /// This is the backtile level
        /// </summary>
        BackTile,
        /// <summary>
        /// This is the actual level containing the action
        /// 
        /// Reads from data
        /// </summary>
        InteractiveTile,
        /// <summary>
        /// This is the foremost tile level
        /// </summary>
        ForeTile,
        /// <summary>
        /// This is the background image of the level
        /// </summary>
        Background,
        /// <summary>
        /// This is the foreground image of the level
        /// </summary>
        Foreground,
        /// <summary>
        /// ALL OF THEM!
        /// </summary>
        All

    }

    /// <summary>
    /// Each value is a single bit, so values can be combined with | and tested with &amp;.
    /// </summary>
    public enum bobFlag
    {
        BOB_LIGHT_SOURCE = 1,
        BOB_PLAYER = 2, 
        BOB_ENEMY = 4,
        BOB_THERMO_VISION = 8,
        BOB_MOVEMENT_SCANNER = 16
    }
}
