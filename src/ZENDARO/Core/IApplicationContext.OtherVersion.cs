/*
 * Carries an untyped, settable context object alongside a read-only object named for data
 * synchronization.
 */
namespace ZENDARO.Core
{
    public interface IApplicationContext
    {
        object DataSyncObject { get; }
        object Context { get; set; }
    }
}
