using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaGui.View
{
	#region Using Directives

	using System;

	#endregion

	/// <summary>
	/// The query methods only raise events; the handlers are expected to fill in the properties
	/// below.
	/// </summary>
	internal class SystemLog : ISystemLog
	{
		#region Interface Method
		/// <summary>
		/// Fires through an extension method, passing this log as the sender.
		/// </summary>
		public void QuerySystemLog()
		{
			QuerySystemLogEvent.Fire(this);
		}

		public void QueryTemperatureInfo()
		{
			QueryTemperatureInfoEvent.Fire(this);
		}

		public void QuerySystemConfig()
		{
			QuerySystemConfigEvent.Fire(this);
		}

        /// <summary>
        /// Filled into the option board temperature properties once handlers answer.
        /// </summary>
        public void QueryOptionBoardTemperature()
        {
            QueryOptionBoardTemperatureEvent.Fire(this);
        }
		#endregion

		#region Interface Property

		/// <summary>
		/// Querying the BSP version property.
		/// </summary>
		public string BSPVersionProperty { get; set; }

		/// <summary>
		/// Querying the external serial number.
		/// </summary>
		public int ExternalSerialNumberProperty { get; set; }

		/// <summary>
		/// Querying the FPGA version property.
		/// </summary>
		public string RunningFPGAVersionProperty { get; set; }

		/// <summary>
		/// Querying the FPGA version property.
		/// </summary>
		public string UserFPGAVersionProperty { get; set; }

		/// <summary>
		/// Querying the FPGA version property.
		/// </summary>
		public string FactoryFPGAVersionProperty { get; set; }

		/// <summary>
		/// Querying the application version.
		/// </summary>
		public string ApplicationVersionProperty { get; set; }

		/// <summary>
		/// Querying the instrument serial number.
		/// </summary>
		public int InternalSerialNumberProperty { get; set; }

		/// <summary>
		/// Querying the instrument model number.
		/// </summary>
		public string ModelNumberProperty { get; set; }

		/// <summary>
		/// Querying the optional installed property.
		/// </summary>
		public string OptionsInstalledProperty { get; set; }

		/// <summary>
		/// Querying the instrument package info.
		/// </summary>
		public string PackageInfoProperty { get; set; }

		/// <summary>
		/// Querying the system voltage.
		/// </summary>
		public string SystemVoltageProperty { get; set; }

		public string BoardID { get; set; }

		public string NumberOfPowerOn { get; set; }

		public string BatteryStatusProperty { get; set; }

		/// <summary>
		/// Temperatures are kept as display text in both Celsius and Fahrenheit form.
		/// </summary>
		public string TemperatureProperty { set; get; }

		public string TemperatureInFarenheit { set; get; }

		public string HoursOfOperationProperty { set; get; }

        public string OptionBoardTemperature { set; get; }

        public string OptionBoardTemperatureInFarenheit { set; get; }

        public string OptionBoardID { set; get; }

        public int OptionBoardSerialNumber { set; get; }

		public string KeypadBoardID { get; set; }

		public string KeypadBoardMicroControllerVersion { get; set; }

		public string CPLVersion { get; set; }

		/// <summary>
		/// Tells whether a USB network analyzer device is attached.
		/// </summary>
		public bool IsUSBVnaDeviceConnected { get; set; }

		#endregion

		#region NEvent Handler

		public event EventHandler QuerySystemLogEvent;

		public event EventHandler QuerySystemConfigEvent;

		public event EventHandler QueryTemperatureInfoEvent;

        public event EventHandler QueryOptionBoardTemperatureEvent;
		#endregion
	}
}
