/*
 * Modulation choices with explicit values, where None is 0 and so is the default.
 */
namespace ZENDARO.Core.Interfaces.Common.Constants
{
    public enum ModulationEnum
    {
        None = 0,
        GsmGprsEdge = 1,
        WcdmaHspa_sc = 2,
        WcdmaHspa_mc = 3,
        Isdb_t = 4,
        Cdma = 5
    }
}
