/*
 * Builds a runtime tile from a TileDef, copying its pictures, flags and special value. The flags
 * property hides the base field, exposing it as TileFlag while storing a long, which is why the
 * copying constructor writes base.flags. activate always returns false.
 */
using LevelDataChunk;
using StealIth;


namespace StealIth
{
    public class Tile : TileDef
    {
        public Tile()
        { }

        public Tile(TileDef td)
        {
            actPic = td.actPic;
            backPic = td.backPic;
            forePic = td.forePic;
            base.flags = td.flags;
            special = td.special;
        }

        public TileFlag flags
        {
            get
            {
                return (TileFlag)base.flags;
            }
            set
            {
                base.flags = (long)value;
            }
        }

        public bool activate(object bob)
        {
            return false;
        }

        
    }
}
