/*
 * Declares a single method returning a temperature as a float; the other temperature interfaces
 * declare the same signature.
 */
namespace ZENDARO.SysServices.TemperatureMonitors
{
    public interface ITemperatureAccess
    {
        float GetTemperature();
    }
}
