/*
 * Declares the settings for one displayed trace: which trace it is, the response it shows, whether
 * it is active and shown, and how its graph is typed, scaled, bounded and referenced.
 */
using ZENDARO.VnaApp.Responses;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// Interface for TraceDisplaySetup
    /// </summary>
    interface ITraceDisplaySetup
    {  
        /// <summary>
        /// This is the only member without a setter, so callers using this interface cannot
        /// reassign the trace number.
        /// </summary>
        ZENDARO.VnaApp.VnaEnum.TraceEnum TraceNum { get;}
        IResponseSetting Response { get; set; }
        ResponseEnum ResponseType { get; set; }
        bool IsActive { get; set; }
        bool IsDisplay { get; set; }
        GraphTypeEnum GraphType { get; set; }
        ScaleTypeEnum ScaleType { get; set; }
        TraceMathEnum TraceMath { get; set; }
        ViewTraceEnum ViewTraceMode { get; set; }
        SweepDomainEnum SweepDomain { get; set; }
        float GraphTop { get; set; }
        float GraphBottom { get; set; }
        int GraphRefLine { get; set; }
        float GraphRefValue { get; set; }
        float GraphResolution { get; set; }
    }
}
