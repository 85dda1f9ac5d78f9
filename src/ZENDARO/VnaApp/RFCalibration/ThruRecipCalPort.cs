using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Calibrations.Core;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Supplies thru-reciprocal line data from the cal kit to the calibration engine for one port.
    /// </summary>
    internal class ThruRecipCalPort : IICalPort<IThruRecipModel>
    {
        private ICalKitAccess _calKitAccess;

        internal ThruRecipCalPort(ICalKitAccess calKitAccess, PortNumberEnum calPort)
        {
            _calKitAccess = calKitAccess;
            CalPortNum = calPort;
        }

        public void CalKitDataIn(IRfCalCore cal)
        {
            var connectorInfo = ConnectorInfo;
            // Sends the line's length, reference frequency, impedance and loss for this port under
            // the thru measurement type, as the thru model reads them.
            cal.CalKitDataIn(CalMeasurementType.Thru, StdParam.L0, CalPortNum, connectorInfo.Length);
            cal.CalKitDataIn(CalMeasurementType.Thru, StdParam.Freq, CalPortNum, connectorInfo.RefFreq);
            cal.CalKitDataIn(CalMeasurementType.Thru, StdParam.Impedance, CalPortNum, connectorInfo.Impedance);
            cal.CalKitDataIn(CalMeasurementType.Thru, StdParam.LineLoss, CalPortNum, connectorInfo.LineLoss);
        }

        /// <summary>
        /// The port argument is not used; the data always goes to CalPortNum.
        /// </summary>
        public void ThruDataIn(IRfCalCore cal, PortNumberEnum calPort)
        {
            CalKitDataIn(cal);
        }

        public void LineParamDataIn(IRfCalCore cal)
        {

        }

        public PortNumberEnum CalPortNum { get; set; }

        public ConnectorSex ConnectorSex { get; set; }

        public CalKitConst.ConnectorId ConnectorType { get; set; }

        public string SerialNum { get; set; }

        public CalMeasurementType ResponseType { get; set; }

        /// <summary>
        /// ConnectorInfo resolves the line from the kit on every read, so there is no kit to swap.
        /// </summary>
        public void CommitChanges()
        {
        }

        /// <summary>
        /// Resolved from the cal kit on every access, so each read reflects the current kit.
        /// </summary>
        public IThruRecipModel ConnectorInfo
        {
            get
            {
                return _calKitAccess.ResolveLine<IThruRecipModel>();
            }
        }
    }
}
