namespace ZENDARO.SysServices.BatteryExtPowerMonitors
{
	public interface IBatteryControl
	{
		#region Properties
		int DeltaChargeLevel
		{
			get;
			set;
		}

		bool ChargerEnabled
		{
			get;
			set;
		}

			/// <summary>
			/// The warning limit is presumably above LowChargeLevelLimit, matching the order of
			/// BattWarningEnum (LowWarningLimit, then LowLimit).
			/// </summary>
			int LowChargeLevelWarningLimit
		{
			get;
				set;
		}

			int LowChargeLevelLimit
			{
				get;
				set;
		}

		/// <summary>
		/// Uses SSEnum's charge rate enum, not the ZENDARO.Ham one.
		/// </summary>
		SSEnum.BattChargeRateEnum ChargeRate
		{
			get;
			set;
		}
		#endregion

	}
}
