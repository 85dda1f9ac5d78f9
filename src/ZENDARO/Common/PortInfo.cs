/*
 * Device kinds, and a port name paired with a device ID.
 */
using System.Xml.Serialization;
using ZENDARO.Common.Parameters;

namespace ZENDARO.Common
{
	public enum DeviceType
	{
		None,
		GPS,
		PowerSensor,
		/// <summary>
		/// PowerMeter is an alias with the same value as PowerSensor.
		/// </summary>
		PowerMeter = PowerSensor
	}
    public struct PortInfo
    {
        public string PortName;
        public string DeviceID;
    }

}
