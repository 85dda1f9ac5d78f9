using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections.Generic;
using ZENDARO.Vna.App.Datas;

namespace ZENDARO.Vna.App.Shared.TraceMath
{
    /// <summary>
    /// Data class used to process (Trace - Memory) and or (Trace / Memory)
    /// </summary>
    /// <remarks>
    /// This interface is currently used in two places:
    ///     1: ProcessTraceMath         -- during the processing loop
    ///     2: ConvertMemData [Action]  -- whenever the flags changes and processing is needed to refresh data
    /// These are currently inter-related and are likely to fire at the same time. Typically, the ConvertMemData [Action} is only done
    /// when the Live Trace is not on.
    /// </remarks>
    /// <created>6/23/2013</created>
    public interface ITraceMathInput
    {
        /// <summary>
        /// The Sync Object is the object on which we have to lock before accessing any the following data.
        /// </summary>
        /// <created>6/23/2013</created>
        object DataSyncObject { get; }

        /// <summary>
        /// a list of elements of the current data if the view of the active trace
        /// </summary>
        /// <remarks>
        /// this is the (Trace) component of the equation (Trace - Memory) && (Trace / Memory)
        /// <para>the list will have [QProc.DataPoints] count</para>
        /// </remarks>
        /// <created>6/23/2013</created>
        IList<FloatComplex> InOutData { get; }

        /// <summary>
        /// a list of elements of the MemoryRawData 
        /// </summary>
        /// <remarks>
        /// this is the (Memory) component of the equation (Trace - Memory) && (Trace / Memory)
        /// <para>the list will have [QProc.DataPoints] count</para>
        /// </remarks>
        /// <created>6/23/2013</created>
        IList<FloatComplex> MemoryRawData { get; }

        /// <summary>
        /// Memory Buffer Info
        /// </summary>
        /// <created>9/8/2013</created>
        IMemoryBuffer MemoryBuffer { get; }

        /// <summary>
        /// The active trace's Active Display Mode.
        /// </summary>
        /// <created>6/23/2013</created>
        ITraceDisplayMode DisplayMode { get; }

        /// <summary>
        /// The active trace's response type
        /// </summary>
        /// <remarks>
        /// we have to know this as the active trace's response type determines how we
        /// interpret the [InOutData]
        /// </remarks>
        /// <created>6/23/2013</created>
        ResponseEnum ResponseType { get; }

    }
}
