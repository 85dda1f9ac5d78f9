using ZENDARO.Core.PostProcessings;
using MTEnum = ZENDARO.Core.MTEnum;
using System;
using System.Diagnostics;

namespace ZENDARO.VnaApp.PostProcessings
{
    //using InData = Ratio; using Ratio as input also
    public interface IVnaPostProcessingParam : IPostProcessingParam
    {
        // Number of points as defined on the UI
        int ApplicationNumPoints { get; set; }

        /// <summary>
        /// Number of channel sweeps needed before results are produced.
        /// </summary>
        int ChSweepCountNeeded { get; set; }

        //The current driving port from Hardware
        MTEnum.PortNumberEnum CurrentDrivingPort { get; set; }

        #region Swawtooth triangle variables
        /// <summary>
        /// Sweep counter for the final data.
        /// </summary>
        int FinalDataSweepCount { get; set; }
        #endregion


        /// <summary>
        /// This will include the measurement point translation and the Opt Bits
        /// </summary>
        ushort MeasBit { get; }

        /// <summary>
        /// The measurement translation used for this processing pass.
        /// </summary>
        VnaEnum.MTMeasParam MeasTranslationParam { get; set; }

        /// <summary>
        /// in or out data point no. Gotten from the hardware;
        /// </summary>
        int PointIndex { get; set; }

        int SweepCount { get; set; }
        bool SynchronizeDisplay { get; set; }

        /// <summary>
        /// The total number of points on the domain; (Total OutData) We shouldn't use this number in
        /// any procedure, trace data member Total Sweep should be used instead, because numS might not have
        /// been initialized yet when it's needed
        /// </summary>
        int TotalNumPoints { get; set; }

        /// <summary>
        /// Time that Swepping has used
        /// </summary>
        long SweepTimeInMilliSeconds { get; }

        /// <summary>
        /// Setting to keep track of sweep time
        /// </summary>
        Stopwatch SweepTimer { get; }

        /// <summary>
        /// Called at the end of a channel sweep. Only the last trace of the channel should trigger
        /// it, which is why IsLastTraceOfChannel is kept.
        /// </summary>
        Action ChEndOfSweepDelegate { get; set; }

        bool IsLastTraceOfChannel { get; set; }
        #region ZENDARO.VnaProcessing.IVnaPostProcessingParam Members

        event System.EventHandler ChEndSweepEvent;

        event EventHandler EndSweepEvent;

        /// <summary>
        /// Not implemented in FM, should be used from Trace
        /// </summary>
        event EventHandler FinalDataEndSweepEvent;

        event EventHandler SweepRestartEvent;

        #endregion
    }
}
