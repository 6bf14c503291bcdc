/*
 * Holds route data for guards. Path copies a PathDef's steps into PathStep objects and sets
 * stepCount to match, and nextStep walks them in a loop. Given the last step it wraps to steps[0],
 * and given null or a step not in the list it also returns steps[0], so with 3 steps the order is
 * 0, 1, 2, 0. A path with no steps throws on nextStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LevelDataChunk;

namespace StealIth
{
    public class Path : PathDef
    {
        public List<PathStep> steps;

        public Path()
        {
            steps = new List<PathStep>();
            stepCount = 0;
            name = "";
        }

        public Path(PathDef pd)
        {
            steps = new List<PathStep>();
            foreach (PathStepDef d in pd.steps)
            {
                steps.Add(new PathStep(d));
            }
            stepCount = steps.Count();
            name = pd.name;
        }

        public PathStep nextStep(PathStep s)
        {
            int i = 0;
            while (i < steps.Count())
            {
                if (steps[i] == s)
                {
                    if (i == stepCount - 1)
                        return steps[0];
                    return steps[i + 1];
                }
                i++;
            }
            return steps[0];

        }
    }
}
