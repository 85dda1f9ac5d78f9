/*
 * A calibration kit: editable label, model and serial strings, read-only connector id and sex, and
 * models for open, four shorts, load, thru and waveguide parameters.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface ICalKit
    {
        string Label { get; set; }

        string ModelStr { get; set; }

        string SerialNumber { get; set; }

        CalKitConst.ConnectorId Id { get; }

        VnaEnum.ConnectorSex Sex { get; }

        IOpenModel Open { get; }

        IShortModel Short { get; }

        IShortModel Short1 { get; }

        IShortModel Short2 { get; }

        IShortModel Short3 { get; }

        ILoadModel Load { get; }

        IThruRecipModel Thru { get; }

        IWaveGuideParams WaveguideParams { get; }
    }
}
