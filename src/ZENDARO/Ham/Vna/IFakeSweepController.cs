/*
 * Minimal sweep control: start, stop and set a DSP sweep configuration.
 */
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    internal interface IFakeSweepController
    {
        void Start();
        void Stop();
        void SetConfiguration(DspConst.SWEEP_CONFIG config);
    }
}
