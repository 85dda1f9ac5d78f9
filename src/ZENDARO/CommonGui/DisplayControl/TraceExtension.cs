using System;
using ZENDARO.CommonGui.SharedComponents;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Extension method for the ITrace class for trace control 
    /// </summary>
    static class TraceExtension
    {
        /// <summary>
        /// Converts the object to the specified type with error checking
        /// </summary>
        /// <typeparam name="T">Type to which the source will be converted to</typeparam>
        /// <param name="source">Object to be converted</param>
        /// <returns>Converted object</returns>
        public static T ToTraceType<T>(this ITrace source) where T : class 
        {
            // A null source also fails the as-cast, so null input throws InvalidCastException
            // rather than returning null.
            var sourceAsResultType = source as T;
            if (sourceAsResultType == null)
            {
                // Throwing here makes a trace of the wrong type fail at the conversion instead of
                // surfacing later as a null reference.
                throw new InvalidCastException("Could not convert to other type");    
            }

            return sourceAsResultType;
        }
    }
}
