/*
 * Turns only the already-created markers in a lazy list into a dictionary keyed by marker number.
 */
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Interfaces.Common.Generic;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal static class LazyExtension
    {
        public static IDictionary<MarkerEnum, T> ToConcreateMarkers<T>(this IList<Lazy<T>> source) where T : IMarker
        {
            // Uncreated entries are skipped, and two markers sharing a MarkerNum make ToDictionary
            // throw.
            return source.Where(m => m.IsCreated).Select(m => m.Value).ToDictionary(m=>m.MarkerNum);
        }
    }
}
