/*
 * Describes a kit with waveguide parameters plus open, short and load models, as in ISOLXRefModel.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IWaveguideSOLXKit:ICalKit, IWaveGuideParams
    {
        IOpenModel Open { get; }

        IShortModel Short { get; }

        ILoadModel Load { get; }
    }
}
