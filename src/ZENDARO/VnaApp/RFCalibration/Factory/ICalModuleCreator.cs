/*
 * Selects calibration modules by method and line type, plus port, sub-type, response type, scalar
 * and thru-update flags. GetCal and SetCurrentCal take the same selectors, GetCurrentCal takes
 * none, and GetCalPortCollection needs only method and line type.
 */
using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;

namespace ZENDARO.VnaApp.RFCalibration.Factory
{
    internal interface ICalModuleCreator
    {
        ICalPortCollection GetCalPortCollection(VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType);
        void SetCurrentCal(VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType, MTEnum.PortNumberEnum calPort, CalConst.CalTypeSubEnum subCalType, VnaEnum.CalMeasurementType responseType, bool isScalar, bool isThruUpdate);
        IRFCalBase GetCal(VnaEnum.CalMethod calMethod, VnaEnum.LineType lineType, MTEnum.PortNumberEnum calPort, CalConst.CalTypeSubEnum subCalType, VnaEnum.CalMeasurementType responseType, bool isScalar, bool isThruUpdate);
        IRFCalBase GetCurrentCal();
    }
}
