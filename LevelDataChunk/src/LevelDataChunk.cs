using System.Collections.Generic;

namespace LevelDataChunk
{
    // each tile is defined by three pictures, first the background then the action item than the foreground stuff cool
    // also has some flags for being solid and so on
    public class TileDef
    {
        public int backPic;
        public int actPic;
        public int forePic;
        public int special;
        public long flags;
    }

    public class PathStepDef
    {
        public int X;
        public int Y;
        public int action;
    }

    public class PathDef
    {
        public string name;
        /// <summary>
        /// Same rule: this is not tied to steps.Count.
        /// </summary>
        public int stepCount;
        public List<PathStepDef> steps;
    }

    public class BobDef
    {
        public float startX;
        public float startY;
        public int pathNumber; // -1 for none
        public string type; // if this is "player" then the bob is the player
        public int special;
    }

    public class LevelDataDef
    {
        public LevelDataDef()
            : base()
        {
            // Only these two lists start empty; tiles and each path's steps stay null until
            // something assigns them.
            paths = new List<PathDef>();
            BobDefs = new List<BobDef>();
        }

        public string name;
        public string background; // background picture
        public string musicName;  // music name
        public string tileSet;    // tile set name
        /// <summary>
        /// Nothing here keeps this equal to paths.Count, so the count and the list must be updated
        /// together.
        /// </summary>
        public int PathCount;     // number of paths
        public List<PathDef> paths;
        public int BobDefCount;   // number of bob defs
        public List<BobDef> BobDefs;
        public int width; // width and height are in tiles
        public int height;
        public int tileCount;     // number of tiles 
        /// <summary>
        /// Jagged array, so each column is its own array; index as tiles[x][y], for example the
        /// tile at column 3, row 5 is tiles[3][5].
        /// </summary>
        public TileDef[][] tiles; // [X][Y] or [width][height] kinda
        public int LootReqired;   // level done when this loot collected
        public int TileTouchesRequired; // other level done when this number of tile collision events occur
        public string levelDescription; // for the editor only, not used by game play
    }
}
