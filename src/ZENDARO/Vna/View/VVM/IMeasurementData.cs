/*
 * One measurement reading: a signal flag and raw, absolute and relative real-imaginary float
 * pairs.
 */
using ZENDARO.VnaGui.View;


namespace ZENDARO.Vna.View.VVM
{
    public interface IMeasurementData
    {
        bool SignalDetected { get; set; }

        IData<float> Raw { get; }

        IData<float> Absolute { get; }

        IData<float> Relative { get; }

        IMeasurementData Clone();

        void Clear();
    }
}
