/*
 * Wraps PathStepDef so that action reads and writes as a StepAction enum while the base stores an
 * int; the copying constructor takes X, Y and action from a def.
 */
using LevelDataChunk;

namespace StealIth
{
    public class PathStep : PathStepDef
    {
        public StepAction action
        {
            get
            {
                return (StepAction)base.action;
            }
            set
            {
                base.action = (int)value;
            }
        }

        public PathStep()
        { }

        public PathStep(PathStepDef psd)
        {
            this.X = psd.X;
            this.Y = psd.Y;
            this.action = (StepAction)psd.action;
        }
    }
}
