/*
 * Controls one calibration session. It covers port and measurement setup, initializing, clearing,
 * recalling or recovering a cal, sending data, validating coefficients, and setting status,
 * completion or abort. Commits can be switched between synchronous and asynchronous mode, and idle
 * state is entered and left explicitly. Two flags allow point and frequency changes with cal on
 * and skipping coefficient validation.
 */
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.Core;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface ICalRepositry
    {
        MTEnum.PortNumberEnum CalPort { get; }
        VnaEnum.CalMeasurementType Measurement { get; }
        VnaEnum.GraphTypeEnum MeasurementGraphType
        {
            get;
            set;
        }
        bool AllowPointsAndFreqAdjustmentWithCalOn
        {
            get;set;
        }
        bool AllowCalCoeffValidateSkipped
        {
            get;set;
        }
        bool IsEndOfSweep();
        bool IsCalExist();
        bool InitializeCal();
        void ClearCal();
        bool RecallCal(IExistingRFCalInfo recalledCalInfo, IRFCalCoefficientCollection coefColl);
        bool RecoverExistingCal();
        void SendCalData();
        void SetCalAbort();
        void SetCalComplete();
        void SetCalStatusOn();
        void SetCalStatusOff();
        void SetupForMeasurement(MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        void Commit();
        void EnterIdleState();
        void ExitIdleState();
        void SetToSynchronousCommitState();
        void SetToAsynchronousCommitState();
        void StopSweep();
        void ValidateCalCoeffs();
        void AbortCalStep(VnaEnum.CalMeasurementType measurement, MTEnum.PortNumberEnum calPort);
        void SetupForExitCal();

    }
}
