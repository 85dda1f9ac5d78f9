/*
 * Prepares the sweep for a standard calibration and restores it afterwards. SetupForCal saves the
 * display setup, snapshots the sweep settings, raises the point count to a minimum, turns RF
 * immunity off, and returns the snapshot. SetupForExitCal must receive that snapshot: it restores
 * the sweep, exits and re-enters the idle state, then restores the display.
 */
using ZENDARO.Common.DebugTool;

namespace ZENDARO.VnaApp.RFCalibration
{
    #region Used NameSpace

    using Sweeps;

    #endregion

    internal class StandardCal : ICal
    {
        #region Constructor

        const int FixedCalPoints = 1033;

        internal StandardCal(IRFCalInput calInput, ISweepContext sweepContext)
        {
            RFCalInput = calInput;
            SweepContext = sweepContext;
        }

        #endregion

        #region Instance Variables

        internal IRFCalInput RFCalInput { get; set; }

        internal ISweepContext SweepContext { get; set; }

        public bool UseCurrentDataPointForCal { get; set; }

        #endregion

        #region Class method

        public ICalSaveSetup SetupForCal()
        {
            RFCalInput.SaveDisplaySetup();
           
            ICalSaveSetup calSaveSetup = new CalSaveSetup().Capture(SweepContext);
			// Example: with 201 points and the flag off, the target is 1033 and the count is
			// raised; 1601 points stay unchanged. With the flag on, the target equals NumPoints,
			// so nothing changes.
			int pointsForFixedCal = UseCurrentDataPointForCal ? SweepContext.NumPoints : StandardCal.FixedCalPoints;

		    // Factory-frequency and discrete sweeps are never resized.
		    if (!SweepContext.FactoryFreqSweepEnabled && !SweepContext.DiscreteSweepEnabled && SweepContext.NumPoints < pointsForFixedCal)
		        SweepContext.NumPoints = pointsForFixedCal;

            SweepContext.RFImmunityOn = false;
            DebugOutput.WriteLine("SetupStandardCal", CategoryEnum.RFCal);

            return calSaveSetup;
        }

        public void SetupForExitCal(ICalSaveSetup savedSetup)
        {
            // Sweep settings are restored before the idle exit/enter cycle and the display
            // recovery.
            savedSetup.Recover(SweepContext);

            RFCalInput.ExitIdleState();
            RFCalInput.EnterIdleState();
        
        RFCalInput.RecoverDisplaySetup();
		
            DebugOutput.WriteLine("SetupForExitStandardCal", CategoryEnum.RFCal);
        }
        #endregion
    }
}
