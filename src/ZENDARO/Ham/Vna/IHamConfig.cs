/*
 * Sends sweep and measurement configuration structs and a ushort FreqRefDAC value.
 */
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IHamConfig
    {
        void SweepConfig(DspConst.SWEEP_CONFIG config);
        void FreqRefDAC(ushort dacVal);
        void MeasConfig(DspConst.MEAS_CONFIG config);
    }
}
