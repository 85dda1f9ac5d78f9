/*
 * Exposes one read-write setting, the cutoff frequency, as a double.
 */
namespace ZENDARO.VnaApp.CalKits {

    public interface IWaveGuideParams {
        double CutOffFreq { get; set; } // CutOffFreq
    }
}
