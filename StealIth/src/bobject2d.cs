using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace StealIth
{
    /// <summary>
    /// Any object in a level: it plays a linked animation of frames and moves by its velocity.
    /// </summary>
    public class bobject2d
    {
        public Vector2 origin;
        public Vector2 velocity;
        public Frame frame;
        /// <summary>
        /// Time left on the current frame; the frame advances once it reaches 0.
        /// </summary>
        public float frameTime;
        public bobFlag flags;
        public SpriteEffects flips;
        public Color color;
        public int hp = 3;
        public int loot;
        /// <summary>
        /// Required tiles this object has used.
        /// </summary>
        public int activations;
        public Tile actOnTile;
        public Vector2 doorTeleportEnd;

        public void Initialize(float x, float y, Frame _frame)
        {
            origin = new Vector2(x, y);
            frame = _frame;
            frameTime = _frame.duration;
            color = Color.White;
        }

        public virtual void Update(float time)
        {
            frameTime -= time;
            frame.Update(this);

            // Kept inside the level so every tile lookup stays in range.
            Level level = Program.game.level;
            origin += velocity * time;
            origin.X = MathHelper.Clamp(origin.X, 0, level.width * 50 - 1);
            origin.Y = MathHelper.Clamp(origin.Y, 0, level.height * 90 - 1);
        }

        public virtual void Draw()
        {
            SpriteSheet s = frame.sheet;
            Rectangle source = new Rectangle(frame.image % s.sheetWidth * s.imageWidth, frame.image / s.sheetWidth * s.imageHeight, s.imageWidth, s.imageHeight);
            Vector2 spriteOrigin = new Vector2(s.imageWidth / 2, s.imageHeight / 2) + frame.offset;
            Program.spriteBatch.Draw(s.sheet, origin, source, color, 0, spriteOrigin, 1.0f, flips, 0);
        }

        /// <summary>
        /// Takes this object out of play. A new list is made, so a loop over the old one goes on.
        /// </summary>
        public void Purge()
        {
            Program.game.bobList = Program.game.level.bobs = Program.game.bobList.FindAll(b => b != this);
        }

        /// <summary>
        /// True where the tile at pos is a wall that can be hidden against.
        /// </summary>
        public bool CheckColide(Vector2 pos)
        {
            Vector2 tile = Program.game.level.Location2Tile(pos);
            return (Program.game.level.tiles[(int)tile.X][(int)tile.Y].flags & TileFlag.Wall) != 0;
        }
    }
}
