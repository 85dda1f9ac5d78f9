namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using ZENDARO.VnaApp.CalKits;

    #endregion

    /// <summary>
    /// Interface Implemented used in the Rf Cal module
    /// </summary>
    public interface IIRFCal : IRFCal, ICloneable
    {
        /// <summary>
        /// Gets or sets the available kits.
        /// </summary>
        /// <value>
        /// The available kits.
        /// </value>
        List<CalKitConst.ConnectorId> AvailableKits { get; set; }

        /// <summary>
        /// Gets or sets the type of the available connector.
        /// </summary>
        /// <value>
        /// The type of the available connector.
        /// </value>
        List<GuiEnum.ConnectorType> AvailableConnectorType { get; set; }

        /// <summary>
        /// Gets or sets the cal kit.
        /// </summary>
        ICalKit CalKit { get; set; }

        /// <summary>
        /// Gets or sets the User Cal Kit.
        /// </summary>
        IUserCalKit UserCalKit { get; set; }

        /// <summary>
        /// Event raised when the user click "Measure"
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Core.MTEnum.PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType>> MeasureEvent;

        /// <summary>
        /// Event raised when the user click "Abort"
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Core.MTEnum.PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType>> AbortEvent;

        /// <summary>
        /// Event raised when the user click "Set Calibration Complete"
        /// </summary>
        event EventHandler SetCalCompleteEvent;

        /// <summary>
        /// Event raised when the user click "Abort Calibration"
        /// </summary>
        event EventHandler AbortCalEvent;

        /// <summary>
        /// Event raised when the user click "Begin InstaCal"
        /// </summary>
        event EventHandler BeginInstaCalEvent;

        /// <summary>
        /// Event raised when the user click "Abort InstaCal"
        /// </summary>
        event EventHandler AbortInstaCalEvent;

        /// <summary>
        /// Event raised when the user click "Recall Cal"
        /// </summary>
        event EventHandler RecallCalEvent;

        /// <summary>
        /// Event raised when the user click "Clear Cal"
        /// </summary>
        event EventHandler ClearCalEvent;

        /// <summary>
        /// Event raised when the user click "Force Off"
        /// </summary>
        event EventHandler ForceOffEvent;

        /// <summary>
        /// Event raised when the user click "Clear Completed Measurement"
        /// </summary>
        event EventHandler ClearMeasurementCompletedTableEvent;

        /// <summary>
        /// Event raised when the User Cal Kits is updated
        /// </summary>
        event EventHandler SaveUserCalKitsEvent;

        #region RFCal Kit Specification

        /// <summary>
        /// Event raised when the Get Available Kits is clicked
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<GuiEnum.ConnectorType, ZENDARO.VnaApp.VnaEnum.ConnectorSex>> GetAvailableKitsEvent;

        /// <summary>
        /// Event raised when the Get Available Connector Type is clicked
        /// </summary>
        event EventHandler<CalKitEventArgs> GetAvailableConnectorTypeEvent;

        /// <summary>
        /// Event raised when the Get Cal Kit Info is clicked
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.OneParamEventArg<CalKitConst.ConnectorId>> GetCalKitInfoEvent;

        /// <summary>
        /// Event raised when the Get User Cal Kit Info is clicked
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.OneParamEventArg<CalKitConst.ConnectorId>> GetUserCalKitInfoEvent;

        /// <summary>
        /// Event raised when the Get User Cal Kit Info with line type is clicked
        /// </summary>
        event EventHandler<ZENDARO.Common.Events.ThreeGenericEventArgs<ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId, ZENDARO.VnaApp.VnaEnum.LineType, ZENDARO.VnaApp.VnaEnum.CalMethod>> GetUserCalKitInfoWithLineTypeEvent;

       
        /// <summary>
        /// callback function called when cal info is recalled.
        /// Updates UI
        /// </summary>
        void OnCalInfoRecalled();

        /// <summary>
        /// Callback function called when a measurement associated with a cal step is complete.
        /// Updates UI
        /// </summary>
        /// <param name="calPort">The active port</param>
        /// <param name="measurement">The measurement type</param>
        void OnCalStepCompleted(ZENDARO.Core.MTEnum.PortNumberEnum calPort, ZENDARO.VnaApp.VnaEnum.CalMeasurementType measurement);

        /// <summary>
        /// callback function called when calibration is completed.
        /// Updates UI
        /// </summary>
        void OnCalCompleted();

        /// <summary>
        /// callback function called when calibration is aborted.
        /// Updates UI
        /// </summary>
        void OnCalAborted();

        /// <summary>
        /// Updates UI when User Cal has been cleared
        /// </summary>
        void OnClearUserCal();

        /// <summary>
        /// Updates UI when Ready Cal has been cleared
        /// </summary>
        void OnClearReadyCal();

        /// <summary>
        /// Updates UI to prompt user to complete needed measurement
        /// </summary>
        void OnCompleteNeededMeasurement();

        /// <summary>
        /// Fires the cal kits updated event.
        /// </summary>
        void FireCalKitsUpdatedEvent();

        #endregion RFCal Kit Specification
    }
}
