/*
 * Declares a fluent builder: WithApp and WithDeviceName return the builder for chaining, and Build
 * yields the module.
 */
namespace ZENDARO.Ham.Factory
{
    using ZENDARO.Core.Ham;

    internal interface IHamBuilder
    {
        IHardwareAbstrationModule Build();
        IHamBuilder WithApp(string appName, int numChannel);
        IHamBuilder WithDeviceName(string deviceName);
        void LinkHams(string hamName1, string hamName2, int numChannels);
    }
}
