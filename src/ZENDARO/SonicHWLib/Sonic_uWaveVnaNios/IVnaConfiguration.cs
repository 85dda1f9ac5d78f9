/*
 * Describes a microwave model's configuration: its hardware range, a band enum from eight to forty
 * gigahertz, its factory calibration points and a revision flag. The detailed interface adds band
 * and index counts and a two-dimensional calibration table. The internal plan interface exposes a
 * similar table plus an int table, PointsBands, visible only within this assembly.
 */
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public enum HardwareConfigEnum_KH
    {
        EightGHz,
        FourteenGHz,
        TwentyGHz,
        ThirtyGHz,
        FortyGHz
    };

    public interface IVnaConfiguration
    {
        HardwareConfig HardwareConfig { get; set; }
        HardwareConfigEnum_KH HardwareConfigEnum { get; }

        int NumFactoryCalPoints { get; }

        double MinFrequency { get; }
        double MaxFrequency { get; }

        double[] FactoryCalFrequencyList { get; }

        bool IsRev2HW { get; set; }

        int MaxFactoryPoints { get; }
    }

    public interface IVnaConfigurationDetailed : IVnaConfiguration
    {
        int NumFreqTableBands { get; }
        int StartFreqIndex { get; }
        int StopFreqIndex { get; }
        int StepSizeIndex { get; }
        int StartIdxIndex { get; }
        int NumPointsIndex { get; }
        double[,] FactoryCalFrequencies { get; }
        int MaxFactoryFrequencyBands { get; }
    }

    internal interface IVnaFrequencyPlan
    {
        int MaxFactoryFrequencyBands { get; }
        int MaxFactoryPoints { get; }
        double[,] FactoryCalFrequencyTable { get; }
        int[,] PointsBands { get; }
    }
}
