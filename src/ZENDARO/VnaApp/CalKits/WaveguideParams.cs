
/*
 * Holds a waveguide's cutoff frequency, set when constructed and writable afterwards.
 */
namespace ZENDARO.VnaApp.CalKits
{
    internal class WaveguideParams : IWaveGuideParams
    {
        internal WaveguideParams(double cutoffFreq)
        {
            CutOffFreq = cutoffFreq;
        }

        public double CutOffFreq { get; set; }
    }
}
