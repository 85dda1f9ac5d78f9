/*
 * Builder for cal kit access: WithAppName chains, and GetAccess returns the ICalKitAccess.
 */
namespace ZENDARO.VnaApp.CalKits
{
    internal interface ICalKitBuilder
    {
        ICalKitAccess GetAccess();
        ICalKitBuilder WithAppName(string appName);
    }
}
