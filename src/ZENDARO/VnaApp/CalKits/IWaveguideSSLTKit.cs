/*
 * Describes a waveguide kit with one load and two shorts, as in ISSLTRefModel.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IWaveguideSSLTKit:ICalKit, IWaveGuideParams
    {
        ILoadModel Load { get; }

        IShortModel Short1 { get; }

        IShortModel Short2 { get; }
    }
}
