/*
 * Declares service and debug controls. It holds the system config, battery and self-test data, the
 * stored OSL characterization and detector calibration, each beside its own validity flag, and the
 * FPGA image type. Every command except QueryFpgaImageType has a matching event. The events for
 * the LED and backlight setters carry the new LED state, LED colour or backlight flag. The FPGA
 * reconfiguration and programming commands each have their own event, separate for factory and
 * user images.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Common.Events;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IDebug
    {
        ISystemConfig SystemConfig { get; set; }
        List<IBatteryDiagnostics> Batteries { get; set; }
        ISelfTest SelfTest { get; set; }

        ICharacterization OSLCharacterization { get; set; }
        bool IsOSLCharacterizationValid { get; set; }
        List<OptionBoardDetectorCalStruct> DectectorCalData { get; set; }
        bool IsDetectorCalValid { get; set; }

        SSEnum.FpgaConfiguration FpgaImageType { get; set; }

        void RunKeyPadTest();
        void RunTouchScreenTest();
        void QueryPowerBatteryStatus();
        void SetPowerLED(SSEnum.LEDStateEnum state);
        void SetChargingLED(SSEnum.LEDColorEnum color);
        void SetBackLight(bool isOn);
        void PauseForLEDTest();
        void ResumeAfterLEDTest();
        void QueryOSLCharacterization();
        void QueryDetectorCal();
        void QueryFpgaImageType();
        void TriggerFPGAFactoryReconfiguration();
        void TriggerFPGAUserReconfiguration();
        /// <summary>
        /// These two programming calls are the only methods here that return a value, a bool. Every
        /// other command is void.
        /// </summary>
        bool ProgramFpgaUserConfiguration(bool displayPrompt);
        bool ProgramFpgaFactoryConfiguration(bool displayPrompt);
        void SaveFpgaVersionsToLogFile();

        bool IsRev2Hw { get; set; }

        event EventHandler QueryPowerBatteryStatusEvent;
        event EventHandler KeyPadTestEvent;
        event EventHandler TouchScreenTestEvent;
        /// <summary>
        /// The argument types match the setter parameters: SetPowerLED takes an LEDStateEnum and
        /// SetChargingLED an LEDColorEnum.
        /// </summary>
        event EventHandler<OneParamEventArg<SSEnum.LEDStateEnum>> PowerLEDChangeEvent;
        event EventHandler<OneParamEventArg<SSEnum.LEDColorEnum>> ChargingLEDChangedEvent;
        event EventHandler<OneParamEventArg<bool>> BackLightChangeEvent;
        event EventHandler PauseForLEDTestEvent;
        event EventHandler ResumeAfterLEDTestEvent;
        event EventHandler QueryOSLCharacterizationEvent;
        event EventHandler QueryDetectorCalEvent;
        event EventHandler TriggerFPGAFactoryReconfigEvent;
        event EventHandler TriggerFPGAUserReconfigEvent;
        event EventHandler ProgramFPGAFactoryConfigEvent;
        event EventHandler ProgramFPGAUserConfigEvent;
        event EventHandler SaveFpgaVersionsToLogFileEvent;
    }
}
