/*
 * Reads one battery's measurements on demand. Temperature comes back as a float; voltage, current,
 * charge, capacities, time to empty and cycle count come back as ints. It also checks charging,
 * fault, installed and calibrated status.
 */
namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
	public interface IBatteryDiagnostics
	{

		#region Methods
		float ReadTemperature();

		int ReadVoltage();

		int ReadCurrent();

		int ReadRelativeCharge();

		int ReadAbsoluteCharge();

		int ReadTime2Empty();

		int ReadCycleCount();

		int ReadDesignCapacity();

		int ReadFullChargeCapacity();

		int ReadRemainingCapacity();
		#endregion

		#region Status methods
		bool IsCharging();

		bool IsFault();

		bool IsInstalled();

		bool IsCalibrated();
		#endregion
	}
}
