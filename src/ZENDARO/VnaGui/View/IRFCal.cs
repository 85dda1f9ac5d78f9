namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using ZENDARO.Common.Events;
    using ZENDARO.Common.Validations;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Core.View;
    using ZENDARO.VnaApp.CalKits;
    using ZENDARO.VnaApp.RFCalibration;
    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// Interface to the RfCal module View component.
    /// </summary>
    public interface IRFCal : ICloneable
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance has user cal.
        /// </summary>
        bool UserCalExist { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has ready cal.
        /// </summary>
        bool ReadyCalExist { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is user cal on.
        /// </summary>
        CoreGuiEnum.OnOffStatus UserCalStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready cal on.
        /// </summary>
        CoreGuiEnum.OnOffStatus ReadyCalStatus { get; set; }

        /// <summary>
        /// Gets or sets the valid status.
        /// </summary>
        /// <value>The valid status.</value>
        GuiEnum.CalValidStatus CalValidStatus { get; set; }

        /// <summary>
        /// Gets or sets the amount of change in temperature from when the cal/characterization was performed
        /// in Farenheit.
        /// When this temperature is exceeded invalidate signal is sent to an external handler
        /// </summary>
        float TemperatureTolerance { get; set; }

        /// <summary>
        /// Gets the temperature tolerance in celcuis.
        /// </summary>
        /// <value>The temperature tolerance in celcuis.</value>
        string TemperatureToleranceInCelcuis { get; }

        /// <summary>
        /// Gets the temperature tolerance in farenheit.
        /// </summary>
        /// <value>The temperature tolerance in farenheit.</value>
        string TemperatureToleranceInFarenheit { get; }

        /// <summary>
        /// Gets or sets the thru offset.
        /// </summary>
        /// <value>The thru offset.</value>
        string ThruOffset { get; set; }

        /// <summary>
        /// Gets or sets the line delay.
        /// This property doesnot apply when <see cref="LineType"/> is arbitrary.
        /// Note: in SCPI this property can be called "thru delay".
        /// </summary>
        string LineDelay { get; set; }

        /// <summary>
        /// Gets or sets the thru offset length validation spec.
        /// At a time only one ValidationSpec can be applied.
        /// </summary>
        IValidationSpec<double> ThruOffsetLengthValidationSpec { get; set; }

        /// <summary>
        /// Gets the thru offset validator.
        /// This will be set based on the ThruOffsetLengthValidationSpec
        /// </summary>
        IValidator<double> ThruOffsetValidator { get; }

        /// <summary>
        /// Gets or sets the interpolation.
        /// </summary>
        /// <value>
        /// The interpolation.
        /// </value>
        CoreGuiEnum.OnOffStatus Interpolation { get; set; }

        /// <summary>
        /// Gets a value indicating whether [interploation allowed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [interploation allowed]; otherwise, <c>false</c>.
        /// </value>
        bool InterploationAllowed { get; }

        /// <summary>
        /// Gets a value indicating whether thru update calibration is available.
        /// </summary>
        /// <value>
        ///   <c>true</c> if thru update available; otherwise, <c>false</c>.
        /// </value>
        bool ThruUpdateCalibrationAvailable { get; }

        /// <summary>
        /// Gets or sets the flex cal.
        /// </summary>
        CoreGuiEnum.OnOffStatus FlexCal { get; set; }

        /// <summary>
        /// Gets or sets the cal mode.
        /// </summary>
        /// <value>
        /// the cal mode.
        /// </value>
        GuiEnum.CalMode CalMode { get; set; }

        /// <summary>
        /// Gets or sets the sonic cal method.
        /// </summary>
        /// <value>
        /// The sonic cal method.
        /// </value>
        GuiEnum.SonicCalMethod SonicCalMethod { get; set; }

        /// <summary>
        /// Gets or sets the OSL response data value.
        /// </summary>
        /// <value>
        /// The data value.
        /// </value>
        CalMeasurementType OSLResponseType { get; set; }

        /// <summary>
        /// Gets or sets the SSL response data value.
        /// </summary>
        /// <value>
        /// The data value.
        /// </value>
        CalMeasurementType SSLResponseType { get; set; }

        /// <summary>
        /// Gets or sets the type of the calibration.
        /// </summary>
        /// <value>
        /// The type of the cal.
        /// </value>
        GuiEnum.CalType CalType { get; set; }

        /// <summary>
        /// Gets or sets the cal method.
        /// </summary>
        /// <value>
        /// The cal method.
        /// </value>
        CalMethod CalMethod { get; set; }

        /// <summary>
        /// Gets or sets the type of the line.
        /// </summary>
        /// <value>
        /// The type of the line.
        /// </value>
        LineType LineType { get; set; }

        /// <summary>
        /// Gets or sets the selected connector type for both port.
        /// </summary>
        /// <value>The selected connector type for both port.</value>
        Dictionary<PortNumberEnum, CalKitConst.ConnectorId> PortConnectors { get; set; }

        /// <summary>
        /// Gets or sets the existing rf cal coefficient.
        /// </summary>
        IExistingRFCal ExistingCal { get; set; }

        /// <summary>
        /// Gets or sets the ready rf cal coefficient.
        /// </summary>
        IExistingRFCal ReadyCal { get; set; }

        /// <summary>
        /// Gets or sets the measurements completed table.
        /// </summary>
        IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable { get; set; }

        /// <summary>
        ///  Gets a value indicating whether [source frequency can change].
        /// </summary>
        bool FreqChangeAllowed { get; }

        /// <summary>
        /// Gets or sets a value indicating whether [in cal state].
        /// </summary>
        bool InCalState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is thru update cal in progress].
        /// </summary>
        bool IsThruUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [abort cal allowed].
        /// </summary>
        bool CalAbortAllowed { get; set; }

        /// <summary>
        /// Measures the specified port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="measurement">The measurement.</param>
        void Measure(PortNumberEnum port, CalMeasurementType measurement);

        /// <summary>
        /// Aborts the specified port.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="measurement">The measurement.</param>
        void Abort(PortNumberEnum port, CalMeasurementType measurement);

        /// <summary>
        /// Sets the cal complete.
        /// </summary>
        void SetCalComplete();

        /// <summary>
        /// Aborts the cal.
        /// </summary>
        void AbortCal();

        /// <summary>
        /// Begins the instacal.
        /// </summary>
        void BeginInstaCal();

        /// <summary>
        /// Aborts the instacal.
        /// </summary>
        void AbortInstaCal();

        /// <summary>
        /// Recalls the cal.
        /// </summary>
        void RecallCal();

        /// <summary>
        /// Clears the cal.
        /// </summary>
        void ClearCal();

        /// <summary>
        /// Forces the off.
        /// </summary>
        void ForceOff();

        /// <summary>
        /// Clears the measurement completed table.
        /// </summary>
        void ClearMeasurementCompletedTable();

        /// <summary>
        /// Creates the RF calibration term.
        /// </summary>
        /// <param name="errorTerm">The error term.</param>
        /// <param name="realList">The real list.</param>
        /// <param name="imagList">The imag list.</param>
        /// <returns>a new instance of calibration term.</returns>
        IRFCalCoefficient CreateRFCoeffErrorTerm(
                ErrorTerms errorTerm, List<float> realList, List<float> imagList);

        /// <summary>
        /// Creates the RF calibration term.
        /// </summary>
        /// <param name="freqList">The frequency list.</param>
        /// <param name="coeffs">The coeffs.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <returns>a new instance of calibration term.</returns>
        IRFCalCoefficientCollection CreateRFCoeffColl(List<double> freqList,
                Dictionary<ErrorTerms, IRFCalCoefficient> coeffs, DateTime timeStamp);

        #region Events

        /// <summary>
        /// Invoked when a specific step in cal process is completed.
        /// Use case: Corrected trace
        /// When a port's 1,2 step is completed it is invoked 
        /// Calculation is done based on rawdata
        /// </summary>
        event EventHandler<TwoParamEventArgs<PortNumberEnum, CalMeasurementType>> CalStepCompleted;

        /// <summary>
        /// Event raised when the user clicks the "Done" Button
        /// once all four ports have been measured
        /// </summary>
        event EventHandler CalCompletedEvent;

        /// <summary>
        /// Event raised when a cal is aborted.
        /// </summary>
        event EventHandler CalAbortedEvent;

        /// <summary>
        /// Event raised when cal info are recalled.
        /// </summary>
        event EventHandler CalInfoRecalledEvent;

        /// <summary>
        /// Event raised when information needed to correct trace exist
        /// but are not yet measured
        /// </summary>
        event EventHandler CompleteNeededMeasurementEvent;

        /// <summary>
        /// Event raised when the cal kits is updated.
        /// </summary>
        event EventHandler CalKitsUpdatedEvent;

        #endregion

        #region 12-Term Specification

        /// <summary>
        /// Gets or sets the port parameters collection.
        /// </summary>
        /// <value>
        /// The port parameters collection.
        /// </value>
        ICalPortCollection PortParams { get; set; }

        /// <summary>
        /// Gets or sets the thru recip model.
        /// </summary>
        /// <value>
        /// The thru recip model.
        /// </value>
        IThruRecipModel ThruRecipParams { get; set; }

        /// <summary>
        /// Gets or sets the type of the available cal.
        /// </summary>
        /// <value>
        /// The type of the available cal.
        /// </value>
        List<GuiEnum.CalType> AvailableCalTypes { get; set; }

        /// <summary>
        /// Gets or sets the type of the available line.
        /// </summary>
        /// <value>
        /// The type of the available line.
        /// </value>
        List<LineType> AvailableLineTypes { get; set; }

        /// <summary>
        /// Gets or sets the cal types (eg: 1-Port full, arbitrary full etc...).
        /// </summary>
        /// <value>
        /// The cal methods.
        /// </value>
        List<CalMethod> AvailableCalMethods { get; set; }

        /// <summary>
        /// Gets or sets the available cal ports.
        /// </summary>
        /// <value>
        /// The available cal ports.
        /// </value>
        List<PortNumberEnum> AvailableCalPorts { get; set; }

        /// <summary>
        /// Gets the available kits.
        /// </summary>
        /// <param name="connType">Type of the conn.</param>
        /// <param name="sex">The sex.</param>
        /// <returns>cached available kits for the specified arguments.</returns>
        List<CalKitConst.ConnectorId> GetAvailableKits(GuiEnum.ConnectorType connType, ConnectorSex sex);

        /// <summary>
        /// Gets the type of the available connector.
        /// </summary>
        /// <returns>all available connector that has a valid existing kit.</returns>
        List<GuiEnum.ConnectorType> GetAvailableConnectorType(CalMethod calMethod,
                LineType lineType, GuiEnum.CalType calType);

        /// <summary>
        /// Sets the cal kit.
        /// </summary>
        /// <param name="portNum">The port num.</param>
        /// <param name="kitId">The kit id.</param>
        void SetCalKit(PortNumberEnum portNum, CalKitConst.ConnectorId kitId);

        /// <summary>
        /// Gets the cal kit info.
        /// </summary>
        /// <param name="portNum">The port number.</param>
        /// <returns>An <see cref="ICalKit"/></returns>
        ICalKit GetCalKitInfo(PortNumberEnum portNum);

        /// <summary>
        /// Gets the Calibration kit name.
        /// </summary>
        /// <param name="portNum">The port number.</param>
        /// <returns>The name of the Calibration kit </returns>
        string GetCalKitName(PortNumberEnum portNum);

        /// <summary>
        /// Gets the cal kit info.
        /// </summary>
        /// <param name="connectorId">The connector id.</param>
        /// <returns>An <see cref="ICalKit"/></returns>
        ICalKit GetCalKitInfo(CalKitConst.ConnectorId connectorId);

        /// <summary>
        /// Gets the user cal kit info.
        /// </summary>
        /// <param name="connectorId">The connector id.</param>
        /// <param name="lineType">Type of the line.</param>
        /// <param name="calMethod">The cal method.</param>
        /// <returns>a <see cref="IUserCalKit"/> instance for the specified argument.</returns>
        IUserCalKit GetUserCalKitInfo(CalKitConst.ConnectorId connectorId, LineType lineType, CalMethod calMethod);

        /// <summary>
        /// Gets the user cal kit info.
        /// </summary>
        /// <param name="connectorId">The connector id.</param>
        /// <returns>a <see cref="IUserCalKit"/> instance for the specified argument.</returns>
        IUserCalKit GetUserCalKitInfo(CalKitConst.ConnectorId connectorId);

        /// <summary>
        /// Saves the user cal kits.
        /// </summary>
        void SaveUserCalKits();

        #endregion 12-Term Specification

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        object CloneSetting();
    }
}
