/*
 * Declares the settable state of one limit segment: its number, test type, on, active and pass
 * flags, and its X1–X2 and Y1–Y2 endpoints.
 */
using static ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Limits
{
    public interface ILimitSegment
    {
        bool IsActive { get; set; }
        bool IsOn { get; set; }
        bool IsTestPass { get; set; }
        int SegmentNumber { get; set; }
        LimitTestType TestType { get; set; }
        /// <summary>
        /// X endpoints are double while Y endpoints are float.
        /// </summary>
        double X1 { get; set; }
        double X2 { get; set; }
        float Y1 { get; set; }
        float Y2 { get; set; }
    }
}
