/*
 * Keyed collection of data buffers with copy operations between them. Setting BufferSize resizes
 * every buffer already held through SetNumPoint and then remembers the size; an unchanged size
 * does nothing. CopyBufferFromTo copies an inclusive range of points from one keyed buffer into
 * another, locking only the target's SyncObject. The two-key overload copies the whole target
 * range.
 */
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Datas
{
    public class TraceBufferCollection<S> : ObjectCollection<S, IDataBuffer>, IITraceBufferCollection<S>
    {
        public TraceBufferCollection()
        {
            
        }

        /// <summary>
        /// Starts at 0, so the first nonzero BufferSize resizes the buffers.
        /// </summary>
        private int Size { get; set; }
        public int BufferSize
        {
            get { return Size; }
            set
            {
                if (value != Size)
                {
                    foreach (var keyValue in Objects)
                    {
                        ((IIDataBuffer)keyValue.Value).SetNumPoint(value);
                    }

                    Size = value;
                }
            }
        }

        public void CopyBufferFromTo(S from, S to)
        {
            try
            {
                var start = 0;

                int stop;

                lock (Objects[to].SyncObject)
                {
                    // The target's last index, read under its lock; for 101 points stop is 100.
                    stop = Objects[to].Data.Count - 1;
                }

                CopyBufferFromTo(from, to, start, stop);
            }
            catch
            {
                throw;
            }
        }

        public void CopyBufferFromTo(S from, S to, int start, int stop)
        {
            try
            {
                var fromObject = Objects[from];
                var toObject = Objects[to];

                // Inclusive range: start 10 and stop 19 give 10 points.
                var count = stop - start + 1;

                lock (toObject.SyncObject)
                {
                    var enumerable = fromObject.Data.Skip(start).Take(count);
                    var enumerator = enumerable.GetEnumerator();
                    for (var i = start; i <= stop; i++)
                    {
                        // Ends early when the source runs out of points, leaving the rest of the
                        // target range unchanged.
                        if (!enumerator.MoveNext())
                        {
                            break;
                        }
                        toObject.Data[i] = enumerator.Current;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }

    public class TraceDataBufferCollection : TraceBufferCollection<TraceDataBuffEnum>, ITraceDataBufferCollection
    {
        public TraceDataBufferCollection()
        {
        }
    }
}
