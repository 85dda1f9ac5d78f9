/*
 * Holds the selected temperature unit as a settable enum value.
 */
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.SystemUnits
{
    public interface ISystemUnit
    {
        SSEnum.TemperatureUnit TemperatureUnit { get; set; }
    }
}
