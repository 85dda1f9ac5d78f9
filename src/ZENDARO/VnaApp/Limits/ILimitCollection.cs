using System.Collections.Generic;

namespace ZENDARO.VnaApp.Limits
{
    /// <summary>
    /// Basically the collection of Limit Segments.
    /// </summary>
    public interface ILimitCollection
    {
        /// <summary>
        /// Untyped key lookup of a segment.
        /// </summary>
        ILimitSegment this[object key] { get; }

        IEnumerator<ILimitSegment> GetEnumerator();
    }
}
