using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Limits
{
    /// <summary>
    /// Utility structure containing index, x-Range, y-Range and a flag
    /// showing the Limit type.
    /// </summary>
    public interface ILimitPoint
    {
        /// <summary>
        /// The index within the trace.
        /// This is used to alleviate the search for all the points.
        /// Also aligns the data with the Limits.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// The point could actually represent both a the MAX and 
        /// the MIN.
        /// </summary>
        MTEnum.LimitTestType TestType { get; set; }

        /// <summary>
        /// XAxis point..
        /// </summary>
        double ValueX { get; set; }

        /// <summary>
        /// The YAxis point of the Y-axis controlled by the data parameter.
        /// </summary>
        float ValueY { get; set; }
    }
}
