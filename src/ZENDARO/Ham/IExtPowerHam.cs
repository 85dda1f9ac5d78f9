/*
 * Two queries: whether external power is present and whether it has faulted.
 */
namespace ZENDARO.Ham
{
    public interface IExtPowerHam
    {
        bool IsExtPowerPresent();
        bool IsExtPowerFault();
    }
}
