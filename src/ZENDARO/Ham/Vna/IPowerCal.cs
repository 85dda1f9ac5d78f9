using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Source power calibration run by port, with progress, abort and results.
    /// </summary>
    public interface IPowerCal
    {
        /// <summary>
        /// Setting this parameter uploads the delegate required for power cal based on the default attenuation table or from EEPROM
        /// </summary>
        bool EstablishAttenuationDelegate(bool useDefault);

        /// <summary>
        /// Sets which port to calibrate for
        /// </summary>
        void SetPortToCalibrate(int portNumber);

        /// <summary>
        /// Call EstablishAttenuationDelegate and SetPortToCalibrate first; the result is reported
        /// through CalStatus and PowerCalExitingEvent.
        /// </summary>
        void RunPowerCal();

        /// <summary>
        /// Gets the power calibration operation results
        /// </summary>
        Dictionary<int, List<PowerCalRecord>> PowerCalRecords { get; }

        /// <summary>
        /// Updates a flag inside FPGA to indicate the completion of power cal, this allows firmware to organize the attenutaion table inside FPGA
        /// </summary>
        void UpdatePowerCalFlag(bool flag);

        /// <summary>
        /// Triggers an initialization of power calibration procedures inside the fpga. This streamlines the power cal attenuation organization table in fpga.
        /// </summary>
        void TriggerInitializeOfPowerCalInFpga();

        /// <summary>
        /// Returns the stored power-cal values for one port.
        /// </summary>
        List<ushort> ReadPowerCal(int portNumber);

        int ModuleSerialNumber { get; set; }

        /// <summary>
        /// Keyed by port number, one stamp per calibrated port.
        /// </summary>
        Dictionary<int, PowerCalStamp> CalStamps { get; }

        /// <summary>
        /// Gets the conclusion of power cal operation either FAIL, ABORT or PASS
        /// </summary>
        eStatus CalStatus { get; }

        /// <summary>
        /// Gets the index of the power cal which is processing now
        /// </summary>
        int CalProgressIndex { get; }
        
        /// <summary>
        /// Set this flag to ask for the power cal operation to abort
        /// </summary>
        bool PendingAbortRequest { get; set; }

        /// <summary>
        /// Will be raised when the CalStatus has changed.
        /// </summary>
        event EventHandler<OneParamEventArg<eStatus>> PowerCalExitingEvent;

        /// <summary>
        /// Use this to register a method to be called when progress has been made
        /// </summary>
        Action PowerCalProgressUpdated { set; }

        /// <summary>
        /// Gets the power cal data
        /// </summary>
        List<PowerCalDataPoint> PowerCalData { get; }

        /// <summary>
        /// Cleans the values stored in EEPROM for power cal
        /// </summary>
        void ErasePowerCalFromEeprom();
    }
}
