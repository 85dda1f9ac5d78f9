/*
 * Read-only record of one characterization. It holds header values (timestamp, board temperatures,
 * version, serial, module type and frequency grid) and three lists of complex values for load,
 * open and short, kept next to the Frequencies list.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using System;
namespace ZENDARO.VnaApp.RFCalibration.Characterization
{
    public interface ICharacterization
    {
        DateTime TimeStamp { get; }
        float MainBoardTemperature { get; }
        float OptionBoardTemperature { get; }
        string Version { get; }
        string SerialNum { get; }
        string ModuleType { get; }
        double StartFreq { get; }
        double StopFreq { get; }
        double DeltaFreq { get; }
        int NumPoints { get; }

        List<double> Frequencies { get; }
        List<DoubleComplex> Load { get; }
        List<DoubleComplex> Open { get; }
        List<DoubleComplex> Short { get; }
    }
}
