/*
 * Describes a waveguide kit with three shorts, as in ISSSTRefModel.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IWaveguideSSSTKit:ICalKit, IWaveGuideParams
    {
        IShortModel Short1 { get; }

        IShortModel Short2 { get; }

        IShortModel Short3 { get; }
    }
}
