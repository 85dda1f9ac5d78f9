using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
	#region Used NameSpace

	using System;
	using Common.DebugTool;

	#endregion

    /// <summary>
    /// State in which a calibration exists but correction is off; turning the status on moves to
    /// the on state, a recall loads the recalled calibration and turns correction on.
    /// </summary>
    internal class CalOffState : ICalState
	{
        public ICalRepositry CalRepositry { get; set; }

		#region Event handlers

        public event EventHandler CalStatusChangedEvent;

        public event EventHandler InterpolationChangedEvent;

        public event EventHandler CalStateChangedEvent
        {
            add { }
            remove { }
        }

        public event EventHandler CalStepCompletedEvent
        {
            add { }
            remove { }
        }

        public event EventHandler CalStepFailedEvent
        {
            add { }
            remove { }
        }

        public event EventHandler CalCompletedEvent
        {
            add { }
            remove { }
        }
		#endregion

		#region ISState Members

        public void StartCal(ICalStateController stateController, Core.MTEnum.PortNumberEnum calPort, CalMeasurementType measurement)
		{
            CalRepositry.SetToSynchronousCommitState();
            CalRepositry.StopSweep();
            CalRepositry.EnterIdleState();

			if (stateController.SetNextState(CalStateEnum.CalibrationState))
				stateController.CurrentState.StartCal(stateController, calPort, measurement);
		}

		public void AbortCalStep(Core.MTEnum.PortNumberEnum calPort, CalMeasurementType measurement)
		{
		}

		public void SetCalComplete(ICalStateController stateController)
		{
		}

		public void AbortCal(ICalStateController stateController)
		{
		}

		/// <summary>
		/// Turning off while already off does nothing; only on causes a move.
		/// </summary>
		public void SetCalStatus(ICalStateController stateController, bool isOn)
		{
			if (isOn)
			{
				stateController.SetNextState(CalStateEnum.CalOnState);
			}
		}

		public void SetInterpolation(ICalStateController stateController, bool isOn)
		{
			InterpolationChangedEvent.Fire(this, isOn);
		}

		public void ClearCal(ICalStateController stateController)
		{
			stateController.SetNextState(CalStateEnum.MeasurementState);
		}

		public bool EnterState(ICalStateController stateController)
		{
			CalRepositry.SetCalStatusOff();
			CalStatusChangedEvent.Fire(this, false);
			DebugOutput.WriteLine("Entering - CalOffState", CategoryEnum.RFCal);

			return true;
		}

		public void ExitState(ICalStateController stateController)
		{
			DebugOutput.WriteLine("Leaving - CalOffState", CategoryEnum.RFCal);
		}

		/// <summary>
		/// The recalled calibration replaces the present one and correction is turned on when it
		/// could be recalled.
		/// </summary>
		public void RecallCal(
			ICalStateController stateController,
			IExistingRFCalInfo recalledCalInfo,
			IRFCalCoefficientCollection coefColl)
		{
			if (CalRepositry.RecallCal(recalledCalInfo, coefColl))
				stateController.SetNextState(CalStateEnum.CalOnState);
		}

		#endregion
	}
}
