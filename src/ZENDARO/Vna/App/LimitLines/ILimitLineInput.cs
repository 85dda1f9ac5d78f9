/*
 * Read-only bundle for limit line testing: viewed trace data, sweep context and domain, hold mode,
 * scaling, trace math and memory buffer. Every member is a getter, so a tester cannot replace any
 * part.
 */
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Scalings;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.Datas;
using ZENDARO.Vna.App.TraceMath;

namespace ZENDARO.Vna.App.LimitLines
{
    /// <summary>
    /// Data class used for limit line testing
    /// </summary>
    /// <created>05/17/2013</created>
    public interface ILimitLineInput
    {

        IFinalData TraceDataBeingViewed { get; }

        ISweepContext SweepContext { get; }
        
        IHold SweepMode { get; }
        
        IScaling CurrentScaling { get; }

        ITraceMathOperation TraceMath { get; }

        IMemoryBuffer MemoryBuffer { get; }

        SweepDomainEnum SweepDomain { get; }
    }
}
