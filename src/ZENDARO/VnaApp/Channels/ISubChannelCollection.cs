/*
 * Declares only GetEnumerator, which is enough for foreach by pattern but not for LINQ, which
 * needs IEnumerable.
 */
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Channels
{
    public interface ISubChannelCollection
    {
        IEnumerator<ISubChannel> GetEnumerator();
    }
}
