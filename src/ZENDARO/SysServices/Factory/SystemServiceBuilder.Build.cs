using System.Collections.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.SysServices.Diagnostics;
using ZENDARO.SysServices.ExternalReference;
using ZENDARO.SysServices.FanMonitor;
using ZENDARO.SysServices.GPS;
using ZENDARO.SysServices.HidControl;
using ZENDARO.SysServices.NetworkConnectivity;
using ZENDARO.SysServices.PowerManagement;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.SysServices.SensorMonitor;
using ZENDARO.SysServices.StorageMonitor;
using ZENDARO.SysServices.SystemClock;
using ZENDARO.SysServices.SystemLogs;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.SysServices.TemperatureMonitor;
using ZENDARO.SysServices.USBDevices;
using ZENDARO.SysServices.VolumeControl;

namespace ZENDARO.SysServices.Factory
{
    /// <summary>
    /// Builds the system services over the system hardware module and its raw message queue. The
    /// save/recall handlers work on the views of the view controller; the power manager holds and
    /// resumes the channels of the core system control.
    /// </summary>
    internal partial class SystemServiceBuilder
    {
        // One GPS reading a second, the rate the receiver sends its fixes at.
        private const int GpsPollingRateInMs = 1000;

        public ISystemServices Build()
        {
            var services = SystemServices;
            BuildEventLogs();
            services.HidController = HidController.Instance;
            var systemLog = new SystemLog(_sysHam);
            services.SystemLog = systemLog;
            services.SystemUnit = new SystemUnit();
            services.BatteryExtPwrMonitor = CreateBatteryExtPwrMonitor();
            services.MBTemperatureAccess = CreateMBTemperatureMonitor();
            services.CreateTempCheckPointMonitor = () => new TemperatureCheckPointsMonitor(services.MBTemperatureAccess);
            services.LCDBrightness = new LCDBrightness.LCDBrightness(_sysHam) { BrightnessValidator = CreateRangeValidator("LCDBrightness") };
            services.SystemTime = new Time();
            services.Volume = new Volume { VolumeValidator = CreateRangeValidator("Volume") };

            var viewController = ViewController.GetController();
            services.SaveRecallHandler = new SaveRecallHandler(new Dictionary<SSEnum.FileType, ISaveRecall>
                {
                    { SSEnum.FileType.Measurement, SaveRecallFactory.GetSaveRecallMeasurement(viewController) },
                    { SSEnum.FileType.ActiveAppSetup, SaveRecallFactory.GetSaveRecallActiveSetup(viewController) },
                    { SSEnum.FileType.Image, SaveRecallFactory.GetSaveRecallImage() },
                    { SSEnum.FileType.AllSetup, SaveRecallFactory.GetSaveRecallSetup(viewController) },
                    { SSEnum.FileType.S2P, SaveRecallFactory.GetSaveRecallS2P(viewController) },
                    { SSEnum.FileType.Text, SaveRecallFactory.GetSaveRecallText(viewController) }
                });
            // The presenters set each format's options (image, the measurement's embedded image,
            // S2P, text) on the handler's setups, which are the registered handlers' own.
            var handlers = ((SaveRecallHandler)services.SaveRecallHandler).Handlers;
            services.SaveRecallHandler.ImageSetup = (Core.Interfaces.SysServices.SaveRecall.IImageFile)handlers[SSEnum.FileType.Image];
            services.SaveRecallHandler.MeasurementSetup = ((SaveRecallMeasurement)handlers[SSEnum.FileType.Measurement]).ImageSetup;
            services.SaveRecallHandler.S2PSetup = (Core.Interfaces.SysServices.SaveRecall.IS2PFile)handlers[SSEnum.FileType.S2P];
            services.SaveRecallHandler.TextSetup = (Core.Interfaces.SysServices.SaveRecall.ITextFile)handlers[SSEnum.FileType.Text];

            services.SelfTest = new SelfTest(_messageQueue, _sysHam.SelfTest);
            var fanManager = new FanControlManager(_sysHam, services.MBTemperatureAccess.GetTemperature)
                {
                    FanMonitor = services.CreateTempCheckPointMonitor()
                };
            services.FanManager = fanManager;
            services.PowerManager = new PowerManager(_messageQueue, services.SaveRecallHandler, _sysHam,
                                                     () => _systemControl.HoldAllChannels(),
                                                     () => _systemControl.ResumeAllChannels())
                {
                    TemperatureMonitor = services.CreateTempCheckPointMonitor(),
                    BatteryMonitor = services.BatteryExtPwrMonitor,
                    FanControl = fanManager
                };
            services.Debug = new Debug(_sysHam) { SystemLog = systemLog };
            services.GpsMonitor = new GPSMonitor(_messageQueue, _sysHam, GpsPollingRateInMs);
            services.Ethernet = new EthernetAccess();
            services.ExtReference = new ExternalReference.ExternalReference(_sysHam, _messageQueue);
            services.ExtSensor = new ExternalSensor(_messageQueue, _sysHam);
            services.ExtStorage = new ExternalStorage(_messageQueue, _sysHam);
            // Only an instrument whose system ham holds a USB VNA device has one (the callers take
            // none for the others: file data is then always valid).
            if (_sysHam.GetUSBDevice(Core.Ham.USBDeviceType.VnaDevice) != null)
            {
                services.USBVna = new VnaDevice(_messageQueue, _sysHam) { SystemLog = systemLog };
            }
            services.SCPIService = new SCPIServices(cScpiParserFactory.GetScpiParser());
            return services;
        }

        /// <summary>
        /// Keeps a setting within the limits of its instrument parameter.
        /// </summary>
        private static IValidator<int> CreateRangeValidator(string parameterName)
        {
            var parameter = ParameterFactory.GetParameters().GetInt(parameterName);
            return new RangeValidator<int>(new ValidationSpec<int>(parameter.Min, parameter.Max) { DefaultVal = parameter.DefaultVal });
        }
    }
}
