/*
 * Moves the sweep context into a discrete-frequency calibration mode and back again. SetupForCal
 * saves the display setup, captures the sweep setup, then switches on the flex-cal frequency list.
 * SetupForExitCal needs the snapshot that SetupForCal returned to restore the sweep setup.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    using ZENDARO.Configurable;
    using ZENDARO.Core.Interfaces;
    using ZENDARO.Common;
    using ZENDARO.Common.DebugTool;
    using ZENDARO.VnaApp.Sweeps;

    class FlexCal : ICal
    {
        internal FlexCal(IRFCalInput calInput, ISweepContext sweepContext)
        {
            RFCalInput = calInput;
            SweepContext = sweepContext;
        }

        internal IRFCalInput RFCalInput { get; set; }
        internal ISweepContext SweepContext { get; set; }

        public bool UseCurrentDataPointForCal { get; set; }

        public ICalSaveSetup SetupForCal()
        {
            // Save the current display setup
            RFCalInput.SaveDisplaySetup();

            // Save setup
            ICalSaveSetup savedSetup = new CalSaveSetup().Capture(SweepContext);

            // Changed only after Capture, so the snapshot holds the settings from before
            // calibration.
            SweepContext.RFImmunityOn = false;

            // Step into discrete frequency mode and use the discrete frequency list to drive the VNA
            SweepContext.DiscreteSweepList = SweepContext.FlexCalFreqList;
            // The list is assigned before discrete mode is enabled, so the sweep starts on the
            // flex-cal frequencies.
            SweepContext.DiscreteSweepEnabled = true;
            return savedSetup;
        }

        public void SetupForExitCal(ICalSaveSetup savedSetup)
        {
            // Recover setup
            savedSetup.Recover(SweepContext);

            // Discrete mode is turned off after Recover, whatever the snapshot held.
            SweepContext.DiscreteSweepEnabled = false;

            // The idle state is cycled after the sweep setup is restored and before the display
            // setup is restored.
            RFCalInput.ExitIdleState();
            RFCalInput.EnterIdleState();

            // Recovery the previous display setup
            RFCalInput.RecoverDisplaySetup();

            DebugOutput.WriteLine("SetupForExitFlexCal", CategoryEnum.RFCal);
        }
    }
}
