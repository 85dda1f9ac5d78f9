using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Limits
{
    /// <summary>
    /// utility structure for containing failed points.
    /// </summary>
    public interface ILimitFailPoint
    {
        /// <summary>
        /// Either main or Sub-Line
        /// </summary>
        float FailedYValue { get; set; }

        /// <summary>
        /// Max or Min
        /// </summary>
        MTEnum.LimitTestType TestType { get; set; }

        /// <summary>
        /// X and Y of the measured point that failed.
        /// </summary>
        double ValueX { get; set; }

        float ValueY { get; set; }
    }
}
