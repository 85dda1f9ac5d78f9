using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.RFCalibration.StateController
{
	#region Used NameSpace

	using System;
	using Common.DebugTool;

	#endregion

    /// <summary>
    /// State in which correction is on; it ignores the calibration-step events and answers only
    /// status, interpolation, clear and recall.
    /// </summary>
    internal class CalOnState : ICalState
	{
        public ICalRepositry CalRepositry { get; set; }

		#region Event handlers

        public event EventHandler CalStatusChangedEvent;

        public event EventHandler InterpolationChangedEvent;

        // Hide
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

		#region Class Functions

		/// <summary>
		/// To start a calibration process
		/// </summary>
		/// <param name="stateController"></param>
        /// <param name="calPort"></param>
		/// <param name="measurement"></param>
		#region ISState Members

        public void StartCal(ICalStateController stateController, Core.MTEnum.PortNumberEnum calPort, CalMeasurementType measurement)
		{
            // The sweep is stopped and the instrument made idle before correction is reported off
            // and the calibration state takes over.
            CalRepositry.SetToSynchronousCommitState();
            CalRepositry.StopSweep();
            CalRepositry.EnterIdleState();
            CalStatusChangedEvent.Fire(this, false);

			// The calibration is forwarded only if the move to CalibrationState succeeds;
			// otherwise this state stays current.
			if (stateController.SetNextState(CalStateEnum.CalibrationState))
				stateController.CurrentState.StartCal(stateController, calPort, measurement);
		}

		/// <summary>
		/// </summary>
        /// <param name="calPort"></param>
		/// <param name="measurement"></param>
		public void AbortCalStep(Core.MTEnum.PortNumberEnum calPort, CalMeasurementType measurement)
		{
		}

		/// <summary>
		/// </summary>
		/// <param name="stateController"></param>
		public void SetCalComplete(ICalStateController stateController)
		{

		}

		/// <summary>
		/// To abort a calibration
		/// </summary>
		/// <param name="stateController"></param>
		public void AbortCal(ICalStateController stateController)
		{

		}

		/// <summary>
		/// To toggle On/Off status of the calibration
		/// </summary>
		/// <param name="stateController"></param>
		/// <param name="isOn"></param>
		public void SetCalStatus(ICalStateController stateController, bool isOn)
		{
			// Turning on while already on does nothing; only off causes a move.
			if (!isOn)
			{
				stateController.SetNextState(CalStateEnum.CalOffState);
				CalRepositry.SetCalStatusOff();
			}
		}

		/// <summary>
		/// To toggle on/off the interpolation status
		/// </summary>
		/// <param name="stateController"></param>
		/// <param name="isOn"></param>
		public void SetInterpolation(ICalStateController stateController, bool isOn)
		{
			// Correction is reapplied as on before listeners hear of the interpolation change.
			CalRepositry.SetCalStatusOn();
			InterpolationChangedEvent.Fire(this, isOn);
		}

		/// <summary>
		/// To clear the existing calibration
		/// </summary>
		/// <param name="stateController"></param>
		public void ClearCal(ICalStateController stateController)
		{
			stateController.SetNextState(CalStateEnum.MeasurementState);
		}

		/// <summary>
		/// To enter the calibration on state
		/// </summary>
		/// <param name="stateController"></param>
		/// <returns></returns>
		public bool EnterState(ICalStateController stateController)
		{
			CalRepositry.SetCalStatusOn();
			CalStatusChangedEvent.Fire(this, true);
			DebugOutput.WriteLine("Entering - CalOnState", CategoryEnum.RFCal);
			
			return true;
		}

		/// <summary>
		/// To leave the on state and enter the off state
		/// </summary>
		/// <param name="stateController"></param>
		public void ExitState(ICalStateController stateController)
		{
			CalRepositry.SetCalStatusOff();
			CalStatusChangedEvent.Fire(this, false);

			DebugOutput.WriteLine("Leaving - CalOffState", CategoryEnum.RFCal);
		}


		/// <summary>
		/// Recall calibration by turning off the calStates.
		/// </summary>
		/// <param name="stateController"></param>
		/// <param name="recalledCalInfo"></param>
		/// <param name="coefColl"></param>
		public void RecallCal(
			ICalStateController stateController,
			IExistingRFCalInfo recalledCalInfo,
			IRFCalCoefficientCollection coefColl)
		{
			// A recall goes through the off state, and that state's handler loads the recalled
			// data.
			stateController.SetNextState(CalStateEnum.CalOffState);
			stateController.CalStates[CalStateEnum.CalOffState].RecallCal(stateController, recalledCalInfo, coefColl);
		}

		#endregion
		#endregion
	}
}
