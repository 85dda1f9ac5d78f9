/*
 * Serves as the debug-screen view behind IPresenterDebug. It holds diagnostic data in plain fields
 * and turns each request method into an event raised with this object as sender. Query methods
 * only raise an event. A subscriber is left to fill the matching property, such as Batteries,
 * OSLCharacterization, DectectorCalData or FpgaImageType, which callers then read. The properties
 * do no checking and simply return the last value stored, or the field default before any store.
 */
namespace ZENDARO.VnaGui.View
{
    #region #using Directives

    using System.Collections.Generic;
    using System;
    using ZENDARO.Core.CrossCutting;
    using static ZENDARO.SysServices.SSEnum;
    using ZENDARO.VnaApp.RFCalibration.Characterization;
    using ZENDARO.Ham.PowerSensor;
    using ZENDARO.Common.Events;
    using ZENDARO.Common.Extensions;

    #endregion #using Directives

    [NotifyPropertyChanged()]
    class Debug : IPresenterDebug
    {
        /// <summary>
        /// Each backing field is written only through its matching public property. All of them
        /// start at their defaults, null or false, and isRev2Hw is set to false explicitly.
        /// </summary>
        ISystemConfig systemConfig;
        List<IBatteryDiagnostics> batteries;
        ISelfTest selfTest;
        FpgaConfiguration fpgaImageType;
        bool programFpgaUserSucceed;
        ICharacterization oslCharacterization;
        bool isOSLCharacterizationValid;
        List<OptionBoardDetectorCalStruct> dectectorCalData;
        bool isDetectorCalValid;
        bool isRev2Hw = false;

        #region IPresenterDebug Members
        public ISystemConfig SystemConfig
        {
            get
            {
                return systemConfig;
            }
            set
            {
                systemConfig = value;
            }
        }

        public List<IBatteryDiagnostics> Batteries
        {
            get
            {
                return batteries;
            }
            set
            {
                batteries = value;
            }
        }

        public ISelfTest SelfTest
        {
            get
            {
                return selfTest;
            }
            set
            {
                selfTest = value;
            }
        }

        public event EventHandler QueryPowerBatteryStatusEvent;

        /// <summary>
        /// Raises the event and returns nothing; any battery results must come back through the
        /// Batteries setter.
        /// </summary>
        public void QueryPowerBatteryStatus()
        {
            QueryPowerBatteryStatusEvent.Fire(this);
        }

        public event EventHandler KeyPadTestEvent;

        public void RunKeyPadTest()
        {
            KeyPadTestEvent.Fire(this);
        }

        public event EventHandler TouchScreenTestEvent;

        public void RunTouchScreenTest()
        {
            TouchScreenTestEvent.Fire(this);
        }

        public FpgaConfiguration FpgaImageType
        {
            get
            {
                return fpgaImageType;
            }
            set
            {
                fpgaImageType = value;
            }
        }

        public bool ProgramFpgaUserSucceed
        {
            get
            {
                return programFpgaUserSucceed;
            }
            set
            {
                programFpgaUserSucceed = value;
            }
        }

        public event EventHandler<OneParamEventArg<LEDStateEnum>> PowerLEDChangeEvent;

        /// <summary>
        /// The LED and backlight methods pass their argument as the single payload of
        /// OneParamEventArg, and this class keeps no copy of the LED or backlight state.
        /// </summary>
        public void SetPowerLED(LEDStateEnum state)
        {
            PowerLEDChangeEvent.Fire<LEDStateEnum>(this, state);
        }

        public event EventHandler<OneParamEventArg<SysServices.SSEnum.LEDColorEnum>> ChargingLEDChangedEvent;

        public void SetChargingLED(SysServices.SSEnum.LEDColorEnum color)
        {
            ChargingLEDChangedEvent.Fire(this, color);
        }

        public event EventHandler<OneParamEventArg<bool>> BackLightChangeEvent;

        public void SetBackLight(bool isOn)
        {
            BackLightChangeEvent.Fire(this, isOn);
        }

        public event EventHandler PauseForLEDTestEvent;

        /// <summary>
        /// Pause and resume are separate stateless events, so this class does not track whether an
        /// LED test is in progress.
        /// </summary>
        public void PauseForLEDTest()
        {
            PauseForLEDTestEvent.Fire(this);
        }

        public event EventHandler ResumeAfterLEDTestEvent;

        public void ResumeAfterLEDTest()
        {
            ResumeAfterLEDTestEvent.Fire(this);
        }

        public ICharacterization OSLCharacterization
        {
            get
            {
                return oslCharacterization;
            }
            set
            {
                oslCharacterization = value;
            }
        }

        public event EventHandler QueryOSLCharacterizationEvent;

        /// <summary>
        /// The characterization comes back through OSLCharacterization and its validity through
        /// IsOSLCharacterizationValid; neither setter changes the other.
        /// </summary>
        public void QueryOSLCharacterization()
        {
            QueryOSLCharacterizationEvent.Fire(this);
        }

        public bool IsOSLCharacterizationValid
        {
            get
            {
                return isOSLCharacterizationValid;
            }
            set
            {
                isOSLCharacterizationValid = value;
            }

        }

        public List<OptionBoardDetectorCalStruct> DectectorCalData
        {
            get
            {
                return dectectorCalData;
            }
            set
            {
                dectectorCalData = value;
            }
        }

        public event EventHandler QueryDetectorCalEvent;

        /// <summary>
        /// DectectorCalData and IsDetectorCalValid are likewise set independently of each other.
        /// </summary>
        public void QueryDetectorCal()
        {
            QueryDetectorCalEvent.Fire(this);
        }

        public event EventHandler QueryFPGAImageTypeEvent;

        public void QueryFpgaImageType()
        {
            QueryFPGAImageTypeEvent.Fire(this);
        }

        public event EventHandler TriggerFPGAFactoryReconfigEvent;

        /// <summary>
        /// The factory and user reconfiguration triggers carry no arguments and report nothing back
        /// here.
        /// </summary>
        public void TriggerFPGAFactoryReconfiguration()
        {
            TriggerFPGAFactoryReconfigEvent.Fire(this);
        }

        public event EventHandler TriggerFPGAUserReconfigEvent;

        public void TriggerFPGAUserReconfiguration()
        {
            TriggerFPGAUserReconfigEvent.Fire(this);
        }

        public event EventHandler ProgramFPGAUserConfigEvent;

        /// <summary>
        /// Raises the event with displayPrompt and SystemConfig.BoardID as extra arguments, then
        /// returns ProgramFpgaUserSucceed as it stands once Fire returns. If no handler has stored
        /// a value, the earlier result comes back, which is false before any store. SystemConfig
        /// must be set first, since reading BoardID from a null SystemConfig throws
        /// NullReferenceException.
        /// </summary>
        public bool ProgramFpgaUserConfiguration(bool displayPrompt)
        {
            ProgramFPGAUserConfigEvent.Fire(this, displayPrompt, this.SystemConfig.BoardID);
            return ProgramFpgaUserSucceed;
        }

        public event EventHandler ProgramFPGAFactoryConfigEvent;

        public bool ProgramFpgaFactoryConfiguration(bool displayPrompt)
        {
            // Follows the same steps as the user path and reads its result from the same
            // ProgramFpgaUserSucceed flag.
            ProgramFPGAFactoryConfigEvent.Fire(this, displayPrompt, this.SystemConfig.BoardID);
            return ProgramFpgaUserSucceed;
        }

        public event EventHandler SaveFpgaVersionsToLogFileEvent;

        public void SaveFpgaVersionsToLogFile()
        {
            SaveFpgaVersionsToLogFileEvent.Fire(this);
        }
        public bool IsDetectorCalValid
        {
            get
            {
                return isDetectorCalValid;
            }
            set
            {
                isDetectorCalValid = value;
            }
        }
        /// <summary>
        /// Only stored here; nothing in this class reads it to change behaviour.
        /// </summary>
        public bool IsRev2Hw
        {
            get
            {
                return isRev2Hw;
            }
            set
            {
                isRev2Hw = value;
            }
        }
        #endregion
    }
}
