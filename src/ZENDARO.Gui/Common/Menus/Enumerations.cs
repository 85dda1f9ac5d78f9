/*
 * Defines the menu layer's shared constants as static members nested in one class. These are
 * culture names, a lookup from text to VNA panel values, resource names of button images, and the
 * enums for dialogs, menu and view modes, input locking, buttons, skins and languages. Three
 * string arrays line up by position with an enum, so element i and enum value i name the same
 * item, and each pair must change together. Many enums give one value several names; these aliases
 * compare equal and convert to the same integer. Most enums are numbered by position from 0, so
 * inserting a member renumbers every member after it.
 */
using System.Collections.Generic;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Common
    /// </summary>
    public class Enumerations
    {
        #region MenuData

        /// <summary>
        /// Ten culture names in the order of LanguageEnum, from English to Chinese, so element i is
        /// the culture of enum value i. LanguageEnum.Max, 10, equals this array's length, and
        /// reordering either list breaks that match.
        /// </summary>
        public static string[] LanguageName =
        {
            "en-US" ,
            "fr-FR" ,
            "de-DE" ,
            "it-IT" ,
            "es-ES" ,
            "ru-RU" ,
            "pt-BR",
            "ja-JP",
            "ko-KR",
            "zh-CHS"
        };

        /// <summary>
        /// DialogButton
        /// </summary>
        public enum DialogType
        {
            /// <summary>
            /// None is 0 and therefore the value of any DialogType that is never set. The 23
            /// dialogs follow, from SelfTest (1) to AppCtrl (23), numbered by position.
            /// </summary>
            None = 0,
            SelfTest,
            DateTime,
            System,
            Battery,
            ModeSelector,
            OvenMonitor,
            SystemDebug,
            AppDebug,
            SystemService,
            AppService,
            SaveFile,
            SaveFileDefaultSetup,
            RecallFile,
            FileManagement,
            EasyTestTool,
            LanguaageSelector,
            DisplayAudioSettings,
            TouchScreen,
            ResetSetup,
            GPS,
            EthernetConfig,
            OptionConfig,
            AppCtrl,
        }

        /// <summary>
        /// Vna Keys Code
        /// </summary>
        public static Dictionary<string, VnaMenusPanel> VnaMenuKeyNameToKeyCode = new Dictionary<string, VnaMenusPanel>()
        {
            { "CM_Unknown",                 VnaMenusPanel.CM_Unknown                        },
            { "CM_FreqDist",                VnaMenusPanel.CM_FreqDist                       },
            { "CM_Measurement",             VnaMenusPanel.CM_Measurement                    },
            { "CM_Measurement_Single",      VnaMenusPanel.CM_Measurement_Single             },
            { "CM_Measurement_Dual",        VnaMenusPanel.CM_Measurement_Dual               },
            { "CM_Amplitude",               VnaMenusPanel.CM_Amplitude                      },
            { "CM_Calibration",             VnaMenusPanel.CM_Calibration                    },
            { "CM_Marker",                  VnaMenusPanel.CM_Marker                         },
            { "CM_Marker_Selection",        VnaMenusPanel.CM_Marker_Selection               },
            { "CM_Marker_DisplayType",      VnaMenusPanel.CM_Marker_DisplayType             },
            { "CM_Limit",                   VnaMenusPanel.CM_Limit                          },
            { "CM_Limit_Single",            VnaMenusPanel.CM_Limit_Single                   },
            { "CM_Limit_Multi",             VnaMenusPanel.CM_Limit_Multi                    },
            { "CM_Trace",                   VnaMenusPanel.CM_Trace                          },
            { "CM_TraceDisplay",            VnaMenusPanel.CM_TraceDisplay                   },
            { "CM_TraceMath",               VnaMenusPanel.CM_TraceMath                      },
            { "CM_SweepSetup",              VnaMenusPanel.CM_SweepSetup                     },
            { "CM_DataPoints_Selection",    VnaMenusPanel.CM_DataPoints_Selection           },
            { "CM_Mode",                    VnaMenusPanel.CM_Mode                           },
            { "CM_Classic_Freq",            VnaMenusPanel.CM_Classic_Freq                   },
            { "CM_Classic_Dist",            VnaMenusPanel.CM_Classic_Dist                   },
            { "CM_Classic_DTFSetup",        VnaMenusPanel.CM_Classic_DTFSetup               },
            { "CM_Windowing_Selection",     VnaMenusPanel.CM_Windowing_Selection            },
            { "ClassicModeMarkerSetup",     VnaMenusPanel.ClassicModeMarkerSetup            },
            { "ClassicModeMarkerSelection", VnaMenusPanel.ClassicModeMarkerSelection        },
            { "VnaMeasurement",             VnaMenusPanel.VnaMeasurement                    },
            { "VnaTraceSelection",          VnaMenusPanel.VnaTraceSelection                 },
            { "VnaSParamSelection",         VnaMenusPanel.VnaSParamSelection                },
            { "VnaGraphSelection",          VnaMenusPanel.VnaGraphSelection                 },
            { "VnaDomainSelection",         VnaMenusPanel.VnaDomainSelection                },
            { "VnaNumOfTracesSelection",    VnaMenusPanel.VnaNumOfTracesSelection           },
            { "VnaTraceLayoutSelection",    VnaMenusPanel.VnaTraceLayoutSelection           },
            { "SmithChartAmplitude",        VnaMenusPanel.SmithChartAmplitude               },
            { "VnaSegmentLimit",            VnaMenusPanel.VnaSegmentLimit                   },
            { "VnaAmplitude",               VnaMenusPanel.VnaAmplitude                      },
            { "EscEnter",                   VnaMenusPanel.EscEnter                          },
            { "SweepStateSelection",        VnaMenusPanel.SweepStateSelection               },
            { "AdvanceLimitStateSelection", VnaMenusPanel.AdvanceLimitStateSelection        },
            { "TDResponseTypeSelection",    VnaMenusPanel.TDResponseTypeSelection           }
        };

        #endregion // MenuData

        #region Images

        /// <summary>
        /// DialogButton
        /// </summary>
        public static string[] DialogButtonImageResx = 
        { 
            "ZENDARO.Gui.Resources.3Dotts-yellow-green-113-53.png"
        };

        /// <summary>
        /// NSubmenuButton
        /// </summary>
        public static string[] NSubmenuButtonImageResx = 
        { 
            "ZENDARO.Gui.Resources.Corner-yellow-green-113-53.png"
        };

        /// <summary>
        /// ActionButton
        /// </summary>
        public static string[] ActionButtonImageResx = 
        { 
            "ZENDARO.Gui.Resources.button-grey-113-53.png" ,
            "ZENDARO.Gui.Resources.recessed-button-green-113-53.png"
        };

        /// <summary>
        /// BiToggleButton
        /// </summary>
        public static string[] ToggleButtonImageResx =
        { 
            "ZENDARO.Gui.Resources.Bi-Toggle-LEFT-yellow-green-113-53.png",
            "ZENDARO.Gui.Resources.Bi-Toggle-RIGHT-yellow-green-113-53.png"
        };

        /// <summary>
        /// TriToggleButton
        /// </summary>
        public static string[] TriToggleButtonImageResx = 
        {
            "ZENDARO.Gui.Resources.Tri-Toggle-LEFT-yellow-green-113-53.png",
            "ZENDARO.Gui.Resources.Tri-Toggle-CENTER-yellow-green-113-53.png",
            "ZENDARO.Gui.Resources.Tri-Toggle-RIGHT-yellow-green-113-53.png"
        };

        /// <summary>
        /// NSelectionButton
        /// </summary>
        public static string[] NSelectionButtonImageResx = 
        { 
            "ZENDARO.Gui.Resources.1N-grey-113-53.PNG", 
            "ZENDARO.Gui.Resources.1N-yellow-green-113-53.png"
        };

        /// <summary>
        /// NSelectionSmallButton
        /// </summary>
        public static string[] NSelectionSmallButtonImageResx =
        {
            "ZENDARO.Gui.Resources.1N-grey-113-48.png",
            "ZENDARO.Gui.Resources.1N-yellow-green-113-48.png"
        };

        #endregion // Images

        /// <summary>
        /// Values run Normal 0, Service 1, Debug 2 and Bar 3. Because EXTERNAL shares 0 with
        /// Normal, ToString on 0 may return either name, and a switch can use only one of the two
        /// as a case label.
        /// </summary>
        public enum MenuMode
        {
            Normal = 0,
            Service,
            Debug,	
            // The menu shown as a bar; the VNA save menu then offers no full-screen images.
            Bar,

            // External (customer) mode is the normal one: neither service nor debug.
            EXTERNAL = Normal
        }

        /// <summary>
        /// ApplicationName
        /// Application Name Regardless of Skin
        /// </summary>
        public static string[] ApplicationNameString = 
        { 
            "MenuDefault",
            "MenuCAClassic",   
            "MenuCAAdvance",   
            "MenuVna",         
            "MenuPm",          
            "MenuHiPm",        
            "MenuVVM",         
            "MenuVIP",         
        };

        /// <summary>
        /// MenuName
        /// </summary>
        public static string[] SharedMenusString = 
        { 
            "UNIT_FREQUENCY",             
            "UNIT_METER",                 
            "UNIT_FEET",                  
            "UNIT_TIME",                  
            "UNIT_NONE",                  
            "UNIT_ABSOLUTE_POWER",        
            "UNIT_POWER",                 
            "UNIT_WATT",                  
            "UNIT_POWER_EXT_GAIN_LOSS",   
            "UNIT_DB_PER_FEET",           
            "UNIT_DB_PER_METER",          
            "UNIT_PERCENT",               
            "UNIT_FARAD",                 
            "UNIT_HENRY",                 
            "UNIT_OHM",                   
            "MENU_PRESET",                
            "MENU_SYSTEM",                
            "MENU_FILE",                  
        };


        /// <summary>
        /// ApplicationEnum
        /// Application Name Regardless of Skin
        /// </summary>
        public enum ApplicationMenus
        {
            /// <summary>
            /// The eight values carry the same names, in the same order, as ApplicationNameString,
            /// so ApplicationNameString[(int)MenuVna] is "MenuVna" at index 3. A member added here
            /// needs its string at the same index there.
            /// </summary>
            MenuDefault = 0,
            MenuCAClassic,
            MenuCAAdvance,
            MenuVna,
            MenuPm,
            MenuHiPm,
            MenuVVM,
            MenuVIP
        }

        /// <summary>
        /// SystemCollapsibleMenu
        /// </summary>
        public enum SystemCollapsibleMenuEnum
        {
            /// <summary>
            /// Numbering differs from SharedMenusEnum even where the names agree. UnitlessMenu is 6
            /// but UnitNone is 4, and WattUnitMenu is 14 but UnitWatt is 7, because the watt and
            /// later unit menus come after FileMenu (13) here. An integer taken from one enum and
            /// cast to the other therefore picks a differently named menu.
            /// </summary>
            FreqUnitMenu = 0,
            MetersUnitMenu ,
            FeetUnitMenu ,    
            TimeUnitMenu ,
            AbsolutePowerUnitMenu ,
            PowerUnitMenu ,
            UnitlessMenu ,	
            SystemInfoMenu ,
            SystemSettingMenu ,
            ConnectivityMenu ,
            DiagnosticMenu ,
            Preset ,
            Reset ,
            FileMenu ,
            WattUnitMenu ,
            PowerExtGainLossUnitMenu ,
            DbPerFeetUnitMenu ,
            DbPerMeterUnitMenu ,
            PercentUnitMenu ,
            FaradUnitMenu ,
            HenryUnitMenu ,
            OhmUnitMenu ,	
        }

        /// <summary>
        /// SharedMenusEnum
        /// </summary>
        public enum SharedMenusEnum
        {
            /// <summary>
            /// The 18 members from UnitFrequency (0) to MenuFile (17) follow the order of
            /// SharedMenusString, so SharedMenusString[(int)UnitWatt] is "UNIT_WATT" at index 7.
            /// UnitMeters pairs with "UNIT_METER" by position, not by spelling.
            /// </summary>
            UnitFrequency = 0,
            UnitMeters,
            UnitFeet,
            UnitTime,
            UnitNone,
            UnitAbsolutePower,
            UnitPower,
            UnitWatt,
            UnitPowerExtGainLoss,
            UnitDbPerFeet,
            UnitDbPerMeter,
            UnitPercent,
            UnitFarad,
            UnitHenry,
            UnitOhm,
            MenuPreset,
            MenuSystem,
            MenuFile,

            // Other names of the menus on the preset (setup), system and file keys.
            SetupMenuName = MenuPreset,
            /// <summary>
            /// Each alias equals the member it names: SetupMenuName is 15, SystemMenuName is 16 and
            /// SaveAndRecallMenuName is 17. For example, SystemMenuName == MenuSystem is true.
            /// </summary>
            SystemMenuName = MenuSystem,
            SaveAndRecallMenuName = MenuFile
        }

        /// <summary>
        /// Values are Normal 0, Ett 1 and Remote 2. In UserInputDisableType the same names are Ett
        /// 3 and Remote 4, so casting between the two enums does not keep the name.
        /// </summary>
        public enum ViewMode
        {
            Normal = 0,
            Ett,
            Remote
        }

        /// <summary>
        /// None (0) is the default, so a value that is never set means input is enabled. All is 1,
        /// and Calibration, Ett and Remote take 2 to 4.
        /// </summary>
        public enum UserInputDisableType
        {
            None = 0,
            All,
            Calibration,
            Ett,
            Remote,

            // Other names: input enabled (nothing disabled), or all input disabled.
            Enable = None,
            FullDisable = All
        }

        /// <summary>
        /// Skin Type
        /// </summary>
        public enum SkinType
        {
            /// <summary>
            /// Advance is 0 and so the default of an unset SkinType; Classic is 1.
            /// </summary>
            Advance = 0,
            Classic
        }

        public enum LanguageEnum
        {
            English = 0,
            French,
            German,
            Italian,
            Spanish,
            Russian,
            Portugese,
            Japanese,
            Korean,
            Chinese,
            /// <summary>
            /// Max is 10: one past Chinese, the count of languages and the length of LanguageName.
            /// A loop from 0 while below Max visits each language once.
            /// </summary>
            Max
        }

        public enum ControlType
        {
            /// <summary>
            /// None is 0 and the default; Dialog, MenuShortcut and HelpForm are 1 to 3.
            /// </summary>
            None = 0,
            Dialog,
            MenuShortcut,
            HelpForm
        }

        public enum MenuState
        {
            /// <summary>
            /// Expanded is 0, so a menu state that is never set reads as Expanded, not Collapsed.
            /// </summary>
            Expanded = 0,
            Collapsed
        }

        public enum ButtonState
        {
            /// <summary>
            /// Only two values exist, Active 0 and Inactive 1, and every alias below equals one of
            /// them, so Released == Completed is true. Because of the aliases, ToString on 0 or 1
            /// may return any of that value's names, and a switch can label each value only once.
            /// </summary>
            Active = 0,
            Inactive,

            // Other names the code uses for the two states: a button sends Active when it is
            // pressed and Inactive when it is released again.
            Pressed = Active,
            Press = Active,
            OnPressed = Active,
            Push = Active,
            PullDown = Active,
            Down = Active,
            ButtonDown = Active,
            Touched = Active,
            Clicked = Active,
            Click = Active,
            Activated = Active,
            Enable = Active,
            Locked = Active,
            Released = Inactive,
            Release = Inactive,
            ButtonReleased = Inactive,
            OnRelease = Inactive,
            PressedUpAndReleased = Inactive,
            Up = Inactive,
            Pop = Inactive,
            Unchecked = Inactive,
            Deactivated = Inactive,
            Deactive = Inactive,
            Disabled = Inactive,
            Completed = Inactive
        }

        /// <summary>
        /// ButtonType Enum
        /// </summary>
        public enum ButtonType
        {
            /// <summary>
            /// Numbered by position from ParameterEntry (0), the default, to Dialog (5).
            /// </summary>
            ParameterEntry = 0,
            Toggle,
            NSubmenu,
            NSelection,
            Action,
            Dialog
        }

        /// <summary>
        /// Forty-two members, numbered 0 to 41. VnaMenuKeyNameToKeyCode maps the text of each
        /// member's own name to that member for the 39 members from CM_Unknown to
        /// TDResponseTypeSelection; the three VnaResponse members after them have no key there.
        /// That lookup is case sensitive: its indexer throws KeyNotFoundException for an absent
        /// name, while TryGetValue returns false.
        /// </summary>
        public enum VnaMenusPanel
        {
            CM_Unknown = 0,
            CM_FreqDist,
            CM_Measurement,
            CM_Measurement_Single,
            CM_Measurement_Dual,
            CM_Amplitude,
            CM_Calibration,
            CM_Marker,
            CM_Marker_Selection,
            CM_Marker_DisplayType,
            CM_Limit,
            CM_Limit_Single,
            CM_Limit_Multi,
            CM_Trace,
            CM_TraceDisplay,
            CM_TraceMath,
            CM_SweepSetup,
            CM_DataPoints_Selection,
            CM_Mode,
            CM_Classic_Freq,
            CM_Classic_Dist,
            CM_Classic_DTFSetup,
            CM_Windowing_Selection,
            ClassicModeMarkerSetup,
            ClassicModeMarkerSelection,
            VnaMeasurement,
            VnaTraceSelection,
            VnaSParamSelection,
            VnaGraphSelection,
            VnaDomainSelection,
            VnaNumOfTracesSelection,
            VnaTraceLayoutSelection,
            SmithChartAmplitude,
            VnaSegmentLimit,
            VnaAmplitude,
            EscEnter,
            SweepStateSelection,
            AdvanceLimitStateSelection,
            TDResponseTypeSelection,
            VnaResponseUserDefine,
            VnaResponseNumeratorSelection,
            VnaResponseDrivingPortSelection
        }

        /// <summary>
        /// Soft keys of a message box, passed as its auto-close delay: a box with the Dismiss
        /// soft key (0) stays until the user dismisses it.
        /// </summary>
        public enum SOFTKEYTypes
        {
            SK_DISMISS = 0
        }

        /// <summary>
        /// Items of a shared unit panel: the units menu is its first item.
        /// </summary>
        public enum SharedMenuItems
        {
            ActiveUnitsValue = 0
        }
    }
}
