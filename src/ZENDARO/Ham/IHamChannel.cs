using System;
using ZENDARO.Common;
using ZENDARO.Ham.Vna;
using DspConst = ZENDARO.Core.Ham.DspConst;

namespace ZENDARO.Ham
{
    /// <summary>
    /// 
    /// This interface is used to define the attributes and
    /// functions that must be defined in any HAM object that
    /// is deemed to be a channel driver, which will perform
    /// or execute actual trace based commands.
    /// </summary>
    public interface IHamChannel : Core.Ham.IHamChannel
    {
        /// <summary>
        /// These members use the same names as the base interface's members and hide them; an
        /// implementation must satisfy both, for example by explicit implementation.
        /// </summary>
        DspConst.CHANNEL_TYPE ChannelIndex { get; set; }
        event EventHandler OnRawInfoDisplayData;
        /// <summary>
        /// OnRawTraceData is separate from the base OnRawMeasurementData event.
        /// </summary>
        event EventHandler OnRawTraceData;
        
        IHamConfig IHamConfig { get; set; }
        IHamExec IHamExec { get; set; }
        IHamQuery IHamQuery { get; set; }
        IVnaControl VnaControl { get; }

        /// <summary>
        /// Clears messages queued for this channel, for example before restarting a sweep.
        /// </summary>
        void ClearQueue();
        void StartSweep();
        void StopSweep();

        int NumPoints { get; set; }
    }
}
