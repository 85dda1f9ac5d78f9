/*
 * Reads two float temperatures: the main one and the option board's.
 */
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham
{
    public interface ITemperatureHam
    {
        float ReadTemperature();
        float ReadOptionBoardTemperature();
    }
}
