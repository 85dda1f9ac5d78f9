/*
 * Describes a calibration port that is generic in its connector info type: connector sex,
 * connector type, serial number and port number, plus a CommitChanges step.
 */
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface ICalPort<T>
    {
        T ConnectorInfo { get; }
        VnaEnum.ConnectorSex ConnectorSex { get; set; }
        CalKitConst.ConnectorId ConnectorType { get; set; }
        string SerialNum { get; set; }

        PortNumberEnum CalPortNum { get; set; }

        void CommitChanges();
    }
}
