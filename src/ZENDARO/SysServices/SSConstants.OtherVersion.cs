using System.IO.Ports;
using ZENDARO.Core;
using ZENDARO.VnaApp;
using ComplexMath;

namespace ZENDARO.SysServices
{
	/// <summary>
	/// Physical constants used in distance calculations.
	/// </summary>
	public class SSConstants
	{
		// The speed of light (in meters per second).
		public const double LightSpeed = 299792458;

		// The dielectric constant of air at STP.
		public const double DielConstAir = 1.000649;
	}
}
