/*
 * Feeds one calibration port's kit standard definitions into a calibration core. The port is built
 * on CalPort with the SOLT method. CalKitDataIn sends the short, open and load models for this
 * port. ThruDataIn sends thru parameters under a port number chosen by the caller. LineParamDataIn
 * sends waveguide cutoff data when the connector has it. Each value goes in as a separate core
 * call keyed by measurement type, parameter and port, so the core receives the kit one parameter
 * at a time.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    using Calibrations.Core;

    using Core;
    using static Core.MTEnum;

    using CalKits;

    using static VnaEnum;

    /// <summary>
    ///     Developed specifically for SOLX Calibration
    /// </summary>
    internal class SolxCalPort : CalPort<ICalKit>, IICalPort<ICalKit>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Fixes the calibration method to SOLT; line type, port, default connector and sex are
        /// passed through to the base.
        /// </summary>
        internal SolxCalPort(
            ICalKitAccess calKitAccess,
            LineType lineType,
            PortNumberEnum calPort,
            CalKitConst.ConnectorId defaultId,
            ConnectorSex defaultSex)
            : base(calKitAccess, CalMethod.SOLT, lineType, calPort, defaultId, defaultSex)
        {
        }

        #endregion

        #region Public Methods and Operators

        public void CalKitDataIn(IRfCalCore cal)
        {
            ICalModel model;

            // ConnectorInfo is read once, so all three standards come from the same kit object.
            // Each model is cast to its specific interface. A Short, Open or Load of another type
            // throws InvalidCastException, and any parameters already sent stay in the core.
            ICalKit connectorInfo = this.ConnectorInfo;

            // short
            model = connectorInfo.Short;
            cal.CalKitDataIn(CalMeasurementType.Short, StdParam.Length, this.CalPortNum, model.Length);
            cal.CalKitDataIn(CalMeasurementType.Short, StdParam.Inductance0, this.CalPortNum, ((IShortModel)model).Inductance0);
            cal.CalKitDataIn(CalMeasurementType.Short, StdParam.Inductance1, this.CalPortNum, ((IShortModel)model).Inductance1);
            cal.CalKitDataIn(CalMeasurementType.Short, StdParam.Inductance2, this.CalPortNum, ((IShortModel)model).Inductance2);
            cal.CalKitDataIn(CalMeasurementType.Short, StdParam.Inductance3, this.CalPortNum, ((IShortModel)model).Inductance3);

            // open
            model = connectorInfo.Open;
            // The open's length goes under StdParam.L0, whereas the short and the load send theirs
            // under StdParam.Length.
            cal.CalKitDataIn(CalMeasurementType.Open, StdParam.L0, this.CalPortNum, model.Length);
            cal.CalKitDataIn(CalMeasurementType.Open, StdParam.Capacitance0, this.CalPortNum, ((IOpenModel)model).Capacitance0);
            cal.CalKitDataIn(CalMeasurementType.Open, StdParam.Capacitance1, this.CalPortNum, ((IOpenModel)model).Capacitance1);
            cal.CalKitDataIn(CalMeasurementType.Open, StdParam.Capacitance2, this.CalPortNum, ((IOpenModel)model).Capacitance2);
            cal.CalKitDataIn(CalMeasurementType.Open, StdParam.Capacitance3, this.CalPortNum, ((IOpenModel)model).Capacitance3);

            // load
            model = connectorInfo.Load;
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Length, this.CalPortNum, model.Length);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Length1, this.CalPortNum, ((ILoadModel)model).Length1);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Length2, this.CalPortNum, ((ILoadModel)model).Length2);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Length3, this.CalPortNum, ((ILoadModel)model).Length3);
            // The load's Capacitance property is sent as Capacitance0, alongside Capacitance1 to
            // Capacitance3.
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Capacitance0, this.CalPortNum, ((ILoadModel)model).Capacitance);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Capacitance1, this.CalPortNum, ((ILoadModel)model).Capacitance1);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Capacitance2, this.CalPortNum, ((ILoadModel)model).Capacitance2);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Capacitance3, this.CalPortNum, ((ILoadModel)model).Capacitance3);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Inductance0, this.CalPortNum, ((ILoadModel)model).Inductance0);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Inductance1, this.CalPortNum, ((ILoadModel)model).Inductance1);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Inductance2, this.CalPortNum, ((ILoadModel)model).Inductance2);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Inductance3, this.CalPortNum, ((ILoadModel)model).Inductance3);
            // LineImped is sent as the Impedance parameter.
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Impedance, this.CalPortNum, ((ILoadModel)model).LineImped);
            cal.CalKitDataIn(CalMeasurementType.Load, StdParam.Resistance, this.CalPortNum, ((ILoadModel)model).Resistance);
        }

        /// <summary>
        /// Sends thru parameters under the thru measurement type for the given port, which may
        /// differ from this port's own number. A kit without a thru sends nothing.
        /// </summary>
        public void ThruDataIn(IRfCalCore cal, PortNumberEnum calPort)
        {
            ICalKit calKit = this.ConnectorInfo;
            IThruRecipModel thru = calKit.Thru;
            if(thru == null)
            {
                return;
            }

            cal.CalKitDataIn(
                CalMeasurementType.Thru,
                StdParam.L0,
                calPort,
                thru.Length);
            cal.CalKitDataIn(
                CalMeasurementType.Thru,
                StdParam.RefFreq,
                calPort,
                thru.RefFreq);
            cal.CalKitDataIn(
                CalMeasurementType.Thru,
                StdParam.Impedance,
                calPort,
                thru.Impedance);
            cal.CalKitDataIn(
                CalMeasurementType.Thru,
                StdParam.LineLoss,
                calPort,
                thru.LineLoss);
        }

        public void LineParamDataIn(IRfCalCore cal)
        {
            // Only a connector with waveguide parameters sends line data; otherwise this port
            // makes no line call to the core. The second argument is always the fixed value 1.0.
            if(this.ConnectorInfo.WaveguideParams != null)
            {
                cal.LineParamsIn(this.ConnectorInfo.WaveguideParams.CutOffFreq,1.0);
            }
        }

        /// <summary>
        /// Settable response measurement type; no method in this class reads it.
        /// </summary>
        public CalMeasurementType ResponseType { get; set; }

        #endregion
    }
}
