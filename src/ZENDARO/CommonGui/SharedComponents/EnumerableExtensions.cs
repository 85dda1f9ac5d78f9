using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Populates the specified list with equal quantity of the same given object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="m"></param>
        /// <param name="count"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static List<T> PopulateValues<T>(this List<T> m,int count, T value)
        {
            // A negative count throws ArgumentOutOfRangeException. A new list is returned instead
            // of filling m.
            var returnList = new List<T>(count);

            Enumerable.Range(0, count).ForEach(i =>
            {
                // For reference types every entry is the same instance, so a change made through
                // one entry shows in all of them.
                returnList.Add(value);
            });

            return returnList;

        }


    }
}
