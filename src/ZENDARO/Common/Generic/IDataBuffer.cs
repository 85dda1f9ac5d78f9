/*
 * A generic buffer of E items with a default value, a size and a lock object.
 */
using System.Collections.Generic;

namespace ZENDARO.Common.Generic
{
    public interface IDataBuffer<E>
    {
        List<E> Data { get;}
        E DefaultValue { get;set;}
        int Size { get;set;}
        object SyncObject { get; }
    }
}
