/*
 * An inspection result is an overall VIPEnum.PassFail plus a list of zone results. Each zone gives
 * its name and DiameterInUM, PassFail values for Result, Defects and Scraches, defect and Scraches
 * counts, and DefectAreaInSQUM.
 */
using System.Collections.Generic;

namespace ZENDARO.VIP.App
{
    public interface IInspectionResult
    {
        VIPEnum.PassFail OverallResult { get; }
        List<IZoneResult> ZoneResults { get; }
    }

    #region ZoneResult

    public interface IZoneResult
    {
        string ZoneName { get; }
        double DiameterInUM { get; }

        VIPEnum.PassFail Result { get; }
        VIPEnum.PassFail Defects { get; }

        int DefectCount { get; }
        double DefectAreaInSQUM { get; }

        VIPEnum.PassFail Scraches { get; }
        int ScrachesCount { get; }
    }

    #endregion
}
