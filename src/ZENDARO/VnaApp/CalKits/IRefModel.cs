/*
 * Describes a reference model's connector: a settable sex and identifier, plus read-only test port
 * and general labels.
 */
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.CalKits
{
    public interface IRefModel
    {
        MTEnum.ConnectorSex Sex { get; set; }

        CalKitConst.ConnectorId Id { get; set; }

        string TestPortLabel { get; }

        string Label { get; }
    }
}
