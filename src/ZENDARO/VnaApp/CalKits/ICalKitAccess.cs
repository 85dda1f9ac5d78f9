/*
 * Calibration kit lookup: generic resolvers for a user kit by connector, a kit by method, line
 * type and connector, and a line, plus lists of available connectors and ids.
 */
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.CalKits
{
    public interface ICalKitAccess
    {
        T ResolveUserKit<T>(CalKitConst.ConnectorId connectorId);

        T ResolveKit<T>(CalMethod calMethod, LineType lineType, CalKitConst.ConnectorId connectorId);

        T ResolveLine<T>();

        List<CalKitConst.ConnectorId> GetAvailableConnectors(
            CalMethod calMethod,
            LineType lineType,
            CalType calType,
            bool useExternalSensor);

        List<CalKitConst.ConnectorId> GetAvailableIds(CalKitConst.ConnectorId connectorType, 
            ConnectorSex sex);
    }
}
