/*
 * Indexes ITraceColor entries by an untyped object key, for reading or replacing.
 */
namespace ZENDARO.SysServices.Config
{
    public interface ITraceColorCollection
    {
        ITraceColor this[object key] { get; set; }
    }
}
