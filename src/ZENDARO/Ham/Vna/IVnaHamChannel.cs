/*
 * A Core.Ham.IHamChannel bundling settable IHamConfig, IHamExec and IHamQuery parts, read-only
 * VnaControl, and sweep and liveness calls.
 */
using ZENDARO.Core.Ham;

namespace ZENDARO.Ham.Vna
{
    public interface IVnaHamChannel : IHamChannel
    {
        IHamConfig IHamConfig { get; set; }
        IHamExec IHamExec { get; set; }        
        IHamQuery IHamQuery { get; set; }
        IVnaControl VnaControl { get; }
        int NumProcessPoints { get; }

        void StartSweep();
        void StopSweep();
        bool IsAlive();
    }
}
