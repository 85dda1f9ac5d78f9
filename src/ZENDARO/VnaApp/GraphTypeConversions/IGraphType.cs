#region

using System;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.CMath;

#endregion

namespace ZENDARO.VnaApp.GraphTypeConversions {
    /// <summary>
    /// Interface Definition of GraphType
    /// </summary>
    public interface IGraphType {
        /// <summary>
        /// GraphType may request different type of S-param
        /// </summary>
        VnaEnum.GraphTypeEnum GraphType { get; }

        /// <summary>
        /// Units of the Y axes for the current graph type.
        /// </summary>
        TerminatorType YAxisUnit { get; }
        TerminatorType Y2AxisUnit { get; }
        /// <summary>
        /// Setting the X axis unit raises XAxisUnitChanged.
        /// </summary>
        TerminatorType XAxisUnit { get; set; }

        VnaEnum.GraphTypeGroup GraphTypeGroup { get; }

        /// <summary>
        /// Converts a real/imaginary pair into the displayed value for this graph type.
        /// </summary>
        Func<float, float, FloatComplex> ValueConversionDelegate { get; }
        /// <summary>
        /// Phase unwrapping function that takes three float inputs.
        /// </summary>
        Func<float, float, float, float> UnwrapPhaseDelegate { get; }
        /// <summary>
        /// Reduces a full sweep of values to a single number after the sweep ends.
        /// </summary>
        Func<System.Collections.Generic.List<float>, float> EndOfSweepConversionDelegate { get; }

        /// <summary>
        /// since the GraphTypeController knows about FinalData
        /// however, one GraphType_XX may want to occupy a memory 
        /// for local use only, it is very data dependent, we can assume that
        /// we will NOT switch between GraphObjects spontaneously
        /// therefore, we must define a delegate for GraphObject_XX like 
        /// IMarkSearch(Start, Stop) so that FinalData can stay intact
        /// </summary>
        Func<float, float, double, FloatComplex> FinalDataConversionDelegate { get; }

        /// <summary>
        /// Average Cables Loss will be update-on-demand
        /// </summary>
        event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;

        event EventHandler<OneParamEventArg<TerminatorType>> XAxisUnitChanged;
    }
}
