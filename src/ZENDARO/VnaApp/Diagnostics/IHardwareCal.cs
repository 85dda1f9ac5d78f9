using System;

namespace ZENDARO.VnaApp.Diagnostics
{
    // The HardwareCalibration is basically just to enforce power calibration
    // (run the WavS) since all data has now become available. And also recalculating
    // receiver calibration which currently is not being dealt with directly on
    // driver layer
    public interface IHardwareCal
    {
        /// <summary>
        /// Runs the hardware calibration. Start and Abort end in CalCompletedEvent or
        /// CalAbortedEvent.
        /// </summary>
        IExistingCalInfo ExistingCalInfo { get; set; }

        void Start();

        void Abort();

        event EventHandler CalCompletedEvent;
        event EventHandler CalAbortedEvent;

    }
}
