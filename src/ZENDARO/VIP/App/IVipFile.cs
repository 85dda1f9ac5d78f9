/*
 * Read-only name and path with settable selection, analyzed and loaded flags.
 */
namespace ZENDARO.VIP.App
{
    public interface IVipFile
    {
        string Name { get; }
        string Path { get; }
        bool Selection { get; set; }
        bool IsAnalyzed { get; set; }
        bool IsLoaded { get; set; }
    }
}
