/*
 * Sweep control contract: start, stop, hold and resume sweeps; get, set or resend the DSP sweep
 * configuration; toggle factory frequency sweep and external trigger; and choose which data the
 * sweep reads: sensor, VNA, external VVM or internal VVM.
 */
using System;
using ZENDARO.VnaHam.ManagedDspTypes;
namespace ZENDARO.Ham.Vna
{
    internal interface ISonicSweepController
    {
        Boolean FactoryFreqSweepEnabled { get; }
        Boolean ExternalTriggerEnabled { get; set; }
        void Start();
        void Stop();
        void Hold();
        void UnHold();
        void ResendSweepConfig();
        void SetConfiguration(DspConst.SWEEP_CONFIG config);
        DspConst.SWEEP_CONFIG GetConfiguration();
        void SetFactoryFreqSweep(bool isOn);
        void ConfigToReadSensor();
        void ConfigToReadVnaData();
        void ConfigToReadExtVVMData();
        void ConfigToReadIntVVMData();
    }
}
