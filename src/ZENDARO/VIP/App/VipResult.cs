/*
 * Plain result holders for an inspection: one overall pass/fail plus a list of per-zone results.
 * Setters are internal, so only this assembly fills them and callers read them through the
 * interfaces.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.VIP.App
{
    /// <summary>
    /// OverallResult is set on its own and is not worked out here from the zone Result values.
    /// </summary>
    internal class InspectionResult : IInspectionResult
    {
        public VIPEnum.PassFail OverallResult { get; internal set; }
        public List<IZoneResult> ZoneResults { get; internal set; }
    }

    internal class ZoneResult: IZoneResult
    {
        public String ZoneName { get; internal set; }
        public Double DiameterInUM { get; internal set; }
        public VIPEnum.PassFail Result { get; internal set; }
        public VIPEnum.PassFail Defects { get; internal set; }
        public Int32 DefectCount { get; internal set; }
        public Double DefectAreaInSQUM { get; internal set; }
        public VIPEnum.PassFail Scraches { get; internal set; }
        public Int32 ScrachesCount { get; internal set; }
    }
}
