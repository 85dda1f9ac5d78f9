/*
 * Declares a graph type with its group, the units of both axes and a conversion delegate.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaGui.View
{
    public interface IGraphType
    {
        GraphTypeEnum GraphType { get; set; }
        TerminatorType YAxisUnit { get; set; }
        TerminatorType XAxisUnit { get; set; }
        GraphTypeGroup GraphTypeGroup { get; set; }
        /// <summary>
        /// Takes two floats and a double in that order and returns a FloatComplex. Being settable,
        /// it lets each graph type carry its own conversion.
        /// </summary>
        Func<float, float, double, FloatComplex> FinalDataConversionDelegate { get; set; }
    }
}
