using System;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Channels
{
    /// <summary>
    /// One measurement application inside a channel: sweep, traces, markers and layout.
    /// </summary>
    public interface IApplication
    {
        MTEnum.AppConfigType AppConfigType { get; set; }

        MTEnum.ApplicationEnum AppName { get; }

        /// <summary>
        /// Which channel this application the channel it 
        /// belongs to.
        /// </summary>
        MTEnum.ChannelEnum ChannelNumber { get; }

        /// <summary>
        /// Point count of the sweep; DataPointsChangedEvent reports changes.
        /// </summary>
        int DataPoints { get; }

        IFrequencySweep LinearFrequencySweep { get; }

        /// <summary>
        /// Depending on the Application markers may 
        /// be shared amongst the traces.
        /// This will handle that logic sharing.
        /// </summary>
        IChanMarker Markers { get; }

        /// <summary>
        /// Controls how many traces desired to be displayed.
        /// </summary>
        int NumberOfDisplayTrace { get; set; }

        /// <summary>
        /// Read only the start Frequency.
        /// </summary>
        double StartRange { get; }

        /// <summary>
        /// Read only the Stop Frequency.
        /// </summary>
        double StopRange { get; }

        /// <summary>
        /// Applies only to AppConfigType = MultiChanMultiTrace
        /// </summary>
        MTEnum.ChannelSubChannelLayoutEnum SubChannelLayout { get; set; }

        /// <summary>
        /// The Sweep Output Type.
        /// </summary>
        MTEnum.SweepTypeEnum SweepType { get; set; }

        /// <summary>
        /// The Trace Collection.
        /// </summary>
        ITraceCollection TraceCollection { get; }

        /// <summary>
        /// Rescales the traces of this application.
        /// </summary>
        void AutoScale();

        /// <summary>
        /// Helper function to prevent having to call all 3 commits
        /// in an application.
        /// </summary>
        void Commit();

        /// <summary>
        /// Send the channel commits. 
        /// </summary>
        void Send();
        
        /// <summary>
        /// Helper method to get the number of active points.
        /// </summary>
        int GetActiveSweepNumPoints();

        /// <summary>
        /// Returns the current status of graph dithering for
        /// a selected trace.
        /// </summary>
        MTEnum.GraphDither GetGraphDither(int tracenum);

        /// <summary>
        /// Raised when the data point count changes.
        /// </summary>
        event EventHandler<ThreeParamEventArgs<int>> DataPointsChangedEvent;

        /// <summary>
        /// OnCommit and OnSend are raised by Commit and Send, so listeners can tell the two steps
        /// apart.
        /// </summary>
        event EventHandler OnCommit;

        event EventHandler OnSend;

        event EventHandler OnSettingChange;

        event EventHandler<ThreeParamEventArgs<MTEnum.ChannelSubChannelLayoutEnum>>
            SubChannelLayoutEvent;

        event EventHandler UpdateXAxisEvent;
    }
}
