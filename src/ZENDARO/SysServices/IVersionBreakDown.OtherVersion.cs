/*
 * Splits a version into settable major, minor and release numbers.
 */
namespace ZENDARO.SysServices
{
    public interface IVersionBreakDown
    {
        int Major { get;set;}
        int Minor { get;set;}
        int ReleaseNum { get;set;}
    }
}
