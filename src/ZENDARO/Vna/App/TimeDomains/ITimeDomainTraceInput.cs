/*
 * Gives time domain processing the complex trace data as a mutable list.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Vna.App.TimeDomains
{
    public interface ITimeDomainTraceInput
    {
        List<FloatComplex> InOutData { get; }
    }
}
