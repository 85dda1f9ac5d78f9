/*
 * A single read-write Suspend flag, referenced by ISuspendableThread.
 */
namespace ZENDARO.Common.Threading
{
    public interface ISuspendable
    {
        bool Suspend { get; set; }
    }
}
