/*
 * Builds a SystemControl filled with default values, mostly the DefaultVal of named entries read
 * from ParameterFactory.GetParameters(), plus fixed placeholders for battery, fan, network and
 * screen capture identity. GetView caches its first build in a static field and returns that same
 * object on later calls, while GetNewInstance builds a fresh one on every call. Battery
 * diagnostics are sized from SysServicesConfigurable.MaxNumberOfBatteries, and an installed
 * factory-mode option overrides the language default.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;

using ZENDARO.Common.Extensions;
using ZENDARO.Common.Parameters;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.VnaGui.View
{
	internal class SystemDefaultView
	{
		#region Public Static Property

		/// <summary>
		/// Cached result of the first GetView call; GetNewInstance never reads or writes it.
		/// </summary>
		private static IView _view;

		public static IView GetView()
		{
			// The ?? assignment builds only while _view is null, so parameter defaults are read
			// once and later GetView calls skip CreateSystemView entirely.
			return _view ??
				(_view = CreateSystemView(ParameterFactory.GetParameters()));
		}

		public static IView GetNewInstance()
		{
			return CreateSystemView(ParameterFactory.GetParameters());
		}

		#endregion

		#region Private Static Method

		private static IView CreateSystemView(IParameterCollection paramColl)
		{
			// Serves both as the initial List capacity and as the number of BatteryDiagnostics
			// added after construction.
			var numOfBattery = SysServicesConfigurable.MaxNumberOfBatteries;
		
			var imageType = paramColl.GetEnum<ImageType>("ScreenCaptureImageType").DefaultVal;
			ImageFormat imageFormat;

			// Maps the configured ImageType to a System.Drawing ImageFormat; every value other
			// than Bmp, Gif or Jpeg falls to the default branch and becomes Png.
			switch (imageType)
			{
				case ImageType.Bmp:
				imageFormat = ImageFormat.Bmp;
				break;

				case ImageType.Gif:
				imageFormat = ImageFormat.Gif;
				break;

				case ImageType.Jpeg:
				imageFormat = ImageFormat.Jpeg;
				break;

				default:
				imageFormat = ImageFormat.Png;
				break;
			}

			const bool isCharging = false;

			// A single EasyTestTool instance is assigned to both SuperTest.EasyTestTool and
			// SystemControl.EasyTestTool, so state changed through one reference is seen through
			// the other.
			var easyTestTool = 
				new EasyTestTool
					{
						FullPath = string.Empty,
						FileName = string.Empty,
						DefaultResultDirectory = string.Empty,
						SaveResultPath = string.Empty,
						StepInProcess = false,
						NextStep = null,
						InEttState = false
					};

			// Battery values are fixed placeholders (level "0", one battery, no power connected)
			// and do not depend on numOfBattery or any parameter.
			var systemControl =
				new SystemControl
					{
						BatteryStatus =
							new Battery
								{
									BatteryLevel = "0",
									BatteryLowWarning = false,
									IsCharging = isCharging,
									NumOfBattery = "1",
									PowerConnected = false,
									BatteryFaultState = GuiEnum.FaultState.NoFault,
									BatteryLevelCritical = false
								},
						EventLogOperator = new EventLogOperator(),
						SystemLog = new SystemLog(),
						OvenMonitor = new OvenMonitor(),
						FanControl =
							new FanControl
								{
									IsFaulted = false,
									Speed = "50" //Hz
								},
						DebugModeLocked = paramColl.GetBoolean("DebugLockState").DefaultVal,
						Debug =
							new Debug
								{
									SystemConfig = new SystemConfig(),
									Batteries = new List<IBatteryDiagnostics>(numOfBattery),
									SelfTest = new SelfTest()
								},
						AudioOutput = paramColl.GetEnum<CoreGuiEnum.OnOffStatus>("AudioOutput").DefaultVal,
						LCDBrightness = paramColl.GetInt("LCDBrightness").DefaultVal,
						Volume = paramColl.GetInt("Volume").DefaultVal,
						RemoteTimeOut = paramColl.GetFloat("RemoteTimeOut").ToDefaultString(),
						File =
							new File
								{
									DirectoryPath = @"\User\Internal\",
									SortOrder = paramColl.GetEnum<GuiEnum.SortOrder>("FileSortOrder").DefaultVal,
									SortType = paramColl.GetEnum<GuiEnum.SortType>("FileSortType").DefaultVal,
									ScreenCaptureSetup =
										new ScreenCapture
											{
												AreaSelection = paramColl.GetEnum<GuiEnum.AreaSelection>("ScreenCaptureAreaSelection").DefaultVal,
												ColorMode = paramColl.GetEnum<GuiEnum.ColorMode>("ScreenCaptureColorMode").DefaultVal,
												LabelLocation = paramColl.GetEnum<GuiEnum.LabelLocation>("ScreenCaptureLabelLoc").DefaultVal,
												ImageType = imageFormat,
												ModelString = "",
												SerialNumber = ""
											}
								},
						SystemOperatingMode = paramColl.GetEnum<GuiEnum.OperationMode>("SystemOperatingMode").DefaultVal,
						SkinType = paramColl.GetEnum<GuiEnum.SkinType>("SkinType").DefaultVal,
						ColorScheme = paramColl.GetEnum<GuiEnum.ColorScheme>("ColorScheme").DefaultVal,
						LanguageChoice = paramColl.GetEnum<GuiEnum.LanguageChoice>("LanguageChoice").DefaultVal,
						WarningTemperature = paramColl.GetFloat("WarningTemperature").ToDefaultString(),
						ShutDownTemperature = paramColl.GetFloat("ShutDownTemperature").ToDefaultString(),
						HidController =
							new HidController
								{
									EnableCursor = paramColl.GetBoolean("EnableCursor").DefaultVal,
									EnableTouchPanel = paramColl.GetBoolean("EnableTouchPanel").DefaultVal,
									IsCursorWrapAround = paramColl.GetBoolean("IsCursorWrapAround").DefaultVal,
								},
						GPSView = new GPSView(),
						NetworkConnectivity =
							new NetworkConnectivity
								{
									StaticIPAddress = "000.000.000.000",
									StaticSubnetMask = "000.000.000.000",
									StaticGateway = "000.000.000.000",
									IPAddressType = GuiEnum.IPAddressType.Dynamic
								},
						SuperTest =
							new SuperTest
								{
									EasyTestTool = easyTestTool
								},
						EasyTestTool = easyTestTool,
						SensorId = string.Empty
					};

			// The list created in the initializer starts empty with capacity numOfBattery; this
			// loop fills it, so a maximum of 2 yields two BatteryDiagnostics and 0 leaves it
			// empty.
			for (var index = 0; index < numOfBattery; index++)
			{
				systemControl.Debug.Batteries.Add(new BatteryDiagnostics());
			}

			// Runs after the initializer, so when the FactoryMode option bit is installed English
			// replaces whatever LanguageChoice default the parameters supplied.
			if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.FactoryMode))
			{
				 systemControl.LanguageChoice = GuiEnum.LanguageChoice.English;
			}

			return systemControl;
		}

		#endregion
	}
}
