/*
 * Applies sweep and measurement settings to the VNA hardware and its sweep controller, and adds a
 * small round-robin port helper, CircularPorts, which cycles through ports 1, 2 and 3.
 * SonicHamConfig needs the constructor that takes a sweep controller, because the parameterless
 * one leaves SonicHW and SweepController null. MeasConfig prepares the sweep controller for the
 * chosen mode before it writes the mode to the hardware. It also remembers the last config, so the
 * output power is rewritten only when it changes.
 */
using System;
using System.Collections.Generic;

using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    class CircularPorts
    {
        private Queue<DspConst.PORT_NUM_TYPE> portQueue;

        public CircularPorts()
        {
            portQueue = new Queue<DspConst.PORT_NUM_TYPE>(3);
            portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_NUM_1);
            portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_NUM_2);
            portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_NUM_3);
        }

        public DspConst.PORT_NUM_TYPE GetNexPort()
        {
            // Dequeuing and then re-enqueuing keeps three entries at all times, so successive
            // calls return ports 1, 2, 3, 1, 2 and so on.
            DspConst.PORT_NUM_TYPE nextPort = portQueue.Dequeue();
            portQueue.Enqueue(nextPort);

            return nextPort;

        }
    }

    internal class SonicHamConfig : IHamConfig
    {
        private ISonicHW SonicHW;
        private DspConst.MEAS_CONFIG _measConfig;

        public SonicHamConfig(ISweepController sweepController)
        {
            // The cast needs an ISonicSweepController; any other ISweepController throws
            // InvalidCastException here.
            SweepController = (ISonicSweepController)sweepController;
            SonicHW = SonicHWLibFactory.GetSonicHwInterface();
        }

        public SonicHamConfig()
        {
        }

        private ISonicSweepController SweepController { get; set; }

        public bool SpurAvoidance
        {
            set { SonicHW.SpurAvoidanceEnabled = value; }
        }

        public void SweepConfig(DspConst.SWEEP_CONFIG config)
        {
            SweepController.SetConfiguration(config);
        }

        public void FreqRefDAC(ushort dacVal)
        {
            // The DAC value is saved only after the hardware accepts it, so a rejected value is
            // never stored.
            if (SonicHW.SetFRefCalValue(dacVal))
            {
                SonicHW.SaveReferenceDACValue(dacVal);
            }
        }

        public void MeasConfig(DspConst.MEAS_CONFIG config)
        {
            // The DSP mode is converted to VnaMeasurementMode by its integer value, so the two
            // enums must keep the same numbering.
            SonicVnaCommon.MEAS_CONFIG tempConfig = new SonicVnaCommon.MEAS_CONFIG
            {
                RFInHold = config.RFInHold,
                MeasurementMode = (VnaMeasurementMode)(Int32)config.MeasurementMode
            };
            switch (config.MeasurementMode)
            {
                case DspConst.MEAS_MODE_TYPE.VNA_MODE:
                    // tell sweep ctl to prepare for Vna data
                    SweepController.ConfigToReadVnaData();
                    break;
                case DspConst.MEAS_MODE_TYPE.VSWR_MODE:
                    // VSWR mode switches to sensor reading only when the controller, cast to
                    // SonicHamSweepController, has a power sensor; otherwise the earlier read
                    // setup stays in place.
                    if (((SonicHamSweepController)SweepController).PowerSensor != null) SweepController.ConfigToReadSensor();
                    break;
                case DspConst.MEAS_MODE_TYPE.EXT_VVM_MODE:
                    SweepController.ConfigToReadExtVVMData();
                    break;
                case DspConst.MEAS_MODE_TYPE.INT_VVM_MODE:
                    SweepController.ConfigToReadIntVVMData();
                    break;
            }
            SonicHW.WriteMeasurementConfiguration(tempConfig);

            // If the OutputPower has changed, update the hardware and resend the modified
            // sweep config.
            if (_measConfig.SourcePower != config.SourcePower)
            {
                ushort outputPower = (ushort)config.SourcePower;
                SonicHW.WriteOutputLevel(outputPower);
                SweepController.ResendSweepConfig();
            }

            // Stored last, so the next call compares against the config that was most recently
            // applied.
            _measConfig = config;
        }
    }
}
