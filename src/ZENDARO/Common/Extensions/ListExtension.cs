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

        /// <summary>
        /// Trims the list to size elements, or pads it with defaultVal up to size.
        /// </summary>
        public static void Resize<T>(this List<T> list, int size, T defaultVal)
        {
            if (size < list.Count)
                list.RemoveRange(size, list.Count - size);
            while (list.Count < size)
                list.Add(defaultVal);
        }

        /// <summary>
        /// Copies the elements of source over those of destination; elements of source beyond the
        /// end of destination are appended.
        /// </summary>
        public static void CopyTo<T>(this List<T> source, List<T> destination)
        {
            for (var i = 0; i < source.Count; i++)
            {
                if (i < destination.Count)
                    destination[i] = source[i];
                else
                    destination.Add(source[i]);
            }
        }
    }
}
