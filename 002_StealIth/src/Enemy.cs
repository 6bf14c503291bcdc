using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StealIth.Input;
using Microsoft.Xna.Framework.Audio;

namespace StealIth
{
    /// <summary>
    /// Basic guard enemy; its behaviour comes from the AI frame actions of its animations.
    /// </summary>
    class Enemy : bobject2d
    {
        public Path path;
        public PathStep step;

        public bool alerted;
        public Vector2 target;

        /// <summary>
        /// Set both here and in the constructor to 128000.
        /// </summary>
        int observationLevel=128000; //the maximum level at which this enemy can detect the player.

        public Enemy()
        {
            target = new Vector2();

            observationLevel = 128000;

        }

        public override void Update(float time)
        {
            //Must always call base.update
            base.Update(time);
        }

    }
}
