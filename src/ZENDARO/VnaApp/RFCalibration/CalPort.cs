/*
 * Keeps one calibration port's settings (connector type and sex, line type, calibration method,
 * port number) and resolves a reference calibration kit from them through ICalKitAccess. The
 * constructor resolves a kit at once, and CommitChanges resolves it again from the current
 * settings. ConnectorInfo and SerialNum both read that stored kit. Connector sex is stored but is
 * not passed to the kit lookup.
 */
using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// This class stores all the state information needed to calibrate one of the virtual Cal type ports.
    /// </summary>
    internal class CalPort<T> : ICalPort<T>
    {
        private CalKitConst.ConnectorId _connectorType;
        private VnaEnum.ConnectorSex _connectorSex = VnaEnum.ConnectorSex.None;
        protected VnaEnum.LineType LineType = VnaEnum.LineType.Coaxial;           // default to Coax
        protected VnaEnum.CalMethod CalMethod;


        internal CalPort(ICalKitAccess calKitAccess, VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType, MTEnum.PortNumberEnum calPort, CalKitConst.ConnectorId defaultId, VnaEnum.ConnectorSex defaultSex)
        {
            this.CalKitAccess = calKitAccess;
            this.CalMethod = calMethod;
            this.LineType = lineType;
            this._connectorType = defaultId;
            this._connectorSex = defaultSex;
            this.CalPortNum = calPort;
            // Resolving here means ConnectorInfo and SerialNum have a kit to work on from
            // construction onward.
            this.UpdateRefModelKit();
        }

        /// <inheritdoc/>
        public T ConnectorInfo { get { return (T)(object)RefModelKit; } }

        /// <inheritdoc/>
        public VnaEnum.ConnectorSex ConnectorSex
        {
            get { return _connectorSex; }
            set { _connectorSex = value; }
        }

        /// <inheritdoc/>
        public CalKitConst.ConnectorId ConnectorType
        {
            get { return _connectorType; }
            // Setting the type does not look up a new kit; CommitChanges must run before
            // ConnectorInfo or SerialNum reflect it.
            set { _connectorType = value; }
        }

        /// <inheritdoc/>
        public string SerialNum
        {
            get { return RefModelKit.SerialNumber; }
            // The serial number is held on the resolved kit, so after CommitChanges it comes from
            // whichever kit the lookup then returns.
            set { RefModelKit.SerialNumber = value; }
        }

        /// <inheritdoc/>
        public MTEnum.PortNumberEnum CalPortNum { get; set; }

        /// <inheritdoc/>
        private ICalKitAccess CalKitAccess { get; set; }

        /// <inheritdoc/>
        private ICalKit RefModelKit { get; set; }

        /// <inheritdoc/>
        private T GetRefModelKit()
        {
            return CalKitAccess.ResolveKit<T>(this.CalMethod, this.LineType, ConnectorType);
        }

        /// <inheritdoc/>
        private void UpdateRefModelKit()
        {
            // T is unconstrained, so the cast goes through object and throws InvalidCastException
            // at runtime if the resolved kit is not an ICalKit.
            RefModelKit = (ICalKit)(object)GetRefModelKit();
        }

        /// <inheritdoc/>
        public void CommitChanges()
        {
            UpdateRefModelKit();
        }

    }
}
