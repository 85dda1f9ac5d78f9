/*
 * Top-level VVM view: read-only frequency, measurement, amplitude, RF calibration, external
 * reference and sweep parts, plus stop and resume sweep calls. It can be copied through
 * ICloneable.
 */
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.View.VVM
{
    /// <summary>
    /// Interface to a VVM view
    /// </summary>
    public interface IVVMView : Core.View.IApplicationView, System.ICloneable
    {
        IFrequency Frequency { get; }

        IMeasurement Measurement { get; }

        IAmplitude Amplitude { get; }

        IRFCal RFCal { get; }

        IExternalReference ExternalReference { get; }

        ISweep Sweep { get; }

        void StopSweep();

        void ResumeSweep();
    }
}
