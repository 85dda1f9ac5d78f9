/*
 * Declares one group delay operation: given a start and stop index, a point count, the frequency
 * list, input and output complex buffers and a GroupDelayBuffer, it may also move the display
 * range through its two ref parameters.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
    public interface IGroupDelayProcessor
    {
        void PerformGroupDelay(ref int displayStart, ref int displayStop, int myStart, int myStop, int groupDelayPts,
        IList<double> freqList,
        IList<FloatComplex> myInBuffer, 
        IList<FloatComplex> myOutBuffer, 
        GroupDelayBuffer gdBuffer);
       
    }
}
