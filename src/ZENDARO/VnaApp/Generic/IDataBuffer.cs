/*
 * Describes a generic buffer with a settable size, a list of its data, and a lock object for
 * guarding access.
 */
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Generic
{
    public interface IDataBuffer<E>
    {
        List<E> Data { get; }

        int Size { get; set; }

        object SyncObject { get; }
    }
}
