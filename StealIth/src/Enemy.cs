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
            // Only the walk and chase frames move the guard; it stands for the rest.
            if (frame.action != FrameAction.AI_walk && frame.action != FrameAction.AI_chase) velocity.X = 0;
            //Must always call base.update
            base.Update(time);
        }

        /// <summary>
        /// True when target is on looker's floor (the same tile row) and on the side it faces.
        /// </summary>
        public bool CouldSee(bobject2d looker, bobject2d target)
        {
            if ((int)(looker.origin.Y / 90) != (int)(target.origin.Y / 90)) return false;
            if (looker.flips == SpriteEffects.FlipHorizontally) return target.origin.X <= looker.origin.X;
            return target.origin.X >= looker.origin.X;
        }

        /// <summary>
        /// True when looker could see target and target is lit above this guard's observation level.
        /// </summary>
        public bool CanSee(bobject2d looker, bobject2d target)
        {
            return CouldSee(looker, target) && ((Player)target).visibility > observationLevel;
        }

    }
}
