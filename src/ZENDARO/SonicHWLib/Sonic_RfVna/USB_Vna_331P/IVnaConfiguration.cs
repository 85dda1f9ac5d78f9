/*
 * Declares a model's hardware range, its enum choice between four and six gigahertz, and its
 * factory calibration frequencies split into bands, most of them settable. The detailed interface
 * adds indexes, a two-dimensional frequency table and maxima for bands and points.
 */
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.ModelConfiguration;

namespace SonicHWLib.Sonic_RfVna.USB_Vna_331P
{
    public enum HardwareConfigEnum_KH
    {
        FourGHz,
        SixGHz,
    };

    public interface IVnaConfiguration
    {
        HardwareConfig HardwareConfig { get; set; }
        HardwareConfigEnum_KH HardwareConfigEnum { get; }

        int NumFactoryCalPoints { get; set; }

        double MinFrequency { get; }
        double MaxFrequency { get; }

        double[] FactoryCalFrequencyList { get; set; }
        int NumFreqTableBands { get; set; }
        double[] FactoryCalBandswitchFrequencyList { get; set; }
        double[] GetFactoryFrequencyBand(int band);

    }

    public interface IVnaConfigurationDetailed : IVnaConfiguration
    {
        int StartFreqIndex { get; }
        int StopFreqIndex { get; }
        int StepSizeIndex { get; }
        int StartIdxIndex { get; }
        int NumPointsIndex { get; }
        double[,] FactoryCalFrequencies { get; }
        int MaxFactoryFrequencyBands { get; }
        int MaxFactoryPoints { get; }

    }

}
