#region using
using ZENDARO.VnaApp.CMath;
#endregion

namespace ZENDARO.VnaApp.Datas {
    /// <summary>
    /// We could use Memory Pool, so we don't have to worry about constantly allocating the memory
    /// Here we only expose the TraceDataBuffer and TraceFormatedBufferCollection
    /// </summary>
    public interface ITraceBufferCollection<T> {
        /// <summary>
        /// Trace buffers keyed by T, all of size BufferSize.
        /// </summary>
        int BufferSize { get; }
        IDataBuffer this[T key] { get; }

        /// Copy from A to B
        void CopyBufferFromTo(T from, T to);
        /// <summary>
        /// Copies only the start..stop range from one buffer to another.
        /// </summary>
        void CopyBufferFromTo(T from, T to, int start, int stop);
    }
}
