/*
 * Top-level system contract exposing the channel collection, with start and stop.
 */
using Sonic.PublicInterfaces.Channels;

namespace Sonic.PublicInterfaces.System
{
    public interface ISystem
    {
        IChannelCollection Channels { get; set; }
        void Start();
        void Stop();
    }
}
