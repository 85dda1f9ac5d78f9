/*
 * Main contract for user and factory RF calibration. It carries the cal kit, the settings, status
 * flags and the user and factory coefficient collections. It drives per-port standard measurements
 * and saves, recalls, clears or forces off a calibration. Completed measurements are tracked per
 * measurement type, and CompleteNeededMeasurement reports on them with its own event. State
 * changes are announced through typed events. The type is also an INotifyAction.
 */
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Events;
using ZENDARO.Common.Events;
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFCalibrator : ZENDARO.VnaApp.Actions.INotifyAction
    {
        ICalKitAccess CalKitAccess { get; }
        IRFCalSetting CalSetting { get; }
        bool UserCalStatus { get; set; }
        bool FactoryCalStatus { get; set; }
        bool CalValidStatus { get; }
        bool Interpolation { get; set; }
        bool AllowPointsAndFreqAdjustmentWithCalOn { get; set; }
        bool UseCurrentDataPointForCal { get; set; }
        bool AllowCalCoeffValidateSkipped { get; set; }
        VnaEnum.RFCalApplyStatusEnum CalCorrectedStatus { get; }
        IRFCalCoefficientCollection CoefficientsCollection { get; }
        IRFCalCoefficientCollection FactoryCalCoefficients { get; }
        bool CompleteNeededMeasurement { get; }
        IExistingRFCalInfo UserCal { get; }
        IExistingRFCalInfo FactoryCal { get; }
        bool RestoreUserSweepSetting { get; set; }
        /// <summary>
        /// Maps each calibration measurement type to the collection of measurements recorded for
        /// it. ClearMeasurementsCompletedTable is the matching clear call.
        /// </summary>
        IDictionary<VnaEnum.CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable { get; }
        IExistingRFCalInfo CreateRFCalInfoInstance();
        /// <summary>
        /// Builds a coefficient collection from a list of error terms and a point count, stamped
        /// with a time and a calibration status.
        /// </summary>
        IRFCalCoefficientCollection CreateRFCalCoefficientCollectionInstance(List<VnaEnum.ErrorTerms> errorTerms, int numOfPoints, DateTime timeStamp, VnaEnum.CalStatus calStatus);
        /// <summary>
        /// AbortCal and TerminateCal are two distinct ways to end a calibration in progress.
        /// </summary>
        void AbortCal();
        void TerminateCal();
        void ClearMeasurementsCompletedTable();
        VnaEnum.GraphTypeEnum MeasurementGraphType { get; set; }
        /// <summary>
        /// Measure and Abort take the same port and measurement-type pair, which together name one
        /// standard measurement.
        /// </summary>
        void Measure(PortNumberEnum port, VnaEnum.CalMeasurementType measurement);
        void Abort(PortNumberEnum port, VnaEnum.CalMeasurementType measurement);
        void SetCalComplete();
        void SaveCal(string fileName);
        /// <summary>
        /// Recall needs both the info record and its coefficient collection, plus the status flag
        /// to apply.
        /// </summary>
        void RecallCal(IExistingRFCalInfo calInfo, IRFCalCoefficientCollection coefColl, bool calStatus);
        void ClearCal();
        void ForceCalOff();
        void ClearFactoryCal();
        void PerformFactoryIFCal();
        void SaveCorrectedSParamData();
        void SaveErrorCoefficients();
        event EventHandler<OneParamEventArg<bool>> IsCalStateChangedEvent;
        event EventHandler<OneParamEventArg<bool>> CalCompleteEvent;
        event EventHandler CompleteNeededMeasurementEvent;
        event EventHandler<OneParamEventArg<VnaEnum.RFCalApplyStatusEnum>> RFCalCorrectedEvent;
        event EventHandler<OneParamEventArg<bool>> UserCalStatusEvent;
        event EventHandler<OneParamEventArg<bool>> CalInterpolationEvent;
        event EventHandler<CalMeasurementEventArgs> CalMeasureTableEvent;
        event EventHandler RFCalRecalledEvent;
        event EventHandler CalValidStatusChangedEvent;
        event EventHandler CalClearedEvent;
        event EventHandler CalForcedOffEvent;
        event EventHandler<OneParamEventArg<bool>> FactoryCalStatusEvent;
        event EventHandler FactoryCalClearedEvent;
    }
}
