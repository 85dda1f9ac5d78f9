using System.Collections.Generic;

namespace ZENDARO.Common.Extensions
{
    /// <summary>
    /// List helpers.
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// True when the list holds less than 90% of its capacity, so trimming it frees memory
        /// (the threshold below which List.TrimExcess acts).
        /// </summary>
        public static bool CallTrimExcess<T>(this List<T> list)
        {
            return list.Count < (int)(list.Capacity * 0.9);
        }
    }
}
