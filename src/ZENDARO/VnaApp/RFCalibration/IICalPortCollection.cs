/*
 * Internal extensions of the cal port contracts that push kit, thru and line parameters into an
 * IRfCalCore. The collection adds a table of completed measurements keyed by type, and each port
 * adds a settable response type.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.Core;

namespace ZENDARO.VnaApp.RFCalibration {
    internal interface IICalPortCollection : ICalPortCollection {        

        IDictionary<VnaEnum.CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable
        {
            get;
        }
        void CalKitDataIn(IRfCalCore cal);
        void CalKitDataIn(IRfCalCore cal, MTEnum.PortNumberEnum calPort);
        void ThruDataIn(IRfCalCore cal);
        void LineParamDataInForThru(IRfCalCore cal);
    }

    public interface IICalPort<T> : ICalPort<T> {
        VnaEnum.CalMeasurementType ResponseType
        {
            get; set;
        }
        void CalKitDataIn(IRfCalCore cal);
        void ThruDataIn(IRfCalCore cal, MTEnum.PortNumberEnum calPort);
        void LineParamDataIn(IRfCalCore cal);
    }
}
