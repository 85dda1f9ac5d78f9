namespace ZENDARO.Ham
{
	/// <summary>
	/// This interface is used to define the functions available to
	/// a simplified battery-meter style object that provides battery charge status.
	/// </summary>
	public interface ISimpleBatteryHam
	{
        /// <summary>
        /// Gets one battery by index; valid keys are presumably limited by NumOfBattery.
        /// </summary>
        ISingleBatteryHam this[int key]{ get; }

		#region Properties
		int ChargeLevel
		{
			get;
		}

		bool IsCharging { get; }
        bool IsFault { get; }

		int NumOfBattery
		{
			get;
		}
		#endregion

	}
}
