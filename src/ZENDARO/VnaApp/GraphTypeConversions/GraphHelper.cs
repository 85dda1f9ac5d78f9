/*
 * Float helpers for graph conversion: the midpoint of a trace's range and one-step phase
 * unwrapping.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    public static class GraphHelper
    {
        public static float GetAverageCableLoss(List<float> data)
        {
            if (data != null)
            {
                // Midpoint of the range, not the mean: for 1, 2 and 9 it gives 5. Null gives 0,
                // while an empty list makes Max throw.
                return (data.Max() + data.Min())/2;
            }
            return 0;
        }

        internal static float UnwrapPhase(float phase, float previousPhase, float previousUnwrapPhase)
        {
            var phaseDiff = phase - previousPhase;
            var retVal = previousUnwrapPhase + phaseDiff;

            // A step over 180 degrees counts as a wrap: phase 170 after -170 differs by 340, so an
            // unwrapped -170 becomes -170 + 340 - 360 = -190.
            if (phaseDiff > 180.0f)
            {
                retVal -= 360.0f;
            }
            else if (phaseDiff < -180.0f)
            {
                retVal += 360.0f;
            }
            return retVal;
        }
    }
}
