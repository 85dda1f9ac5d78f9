/*
 * Enumerations for system services such as self-test, event logging, files, LEDs, battery,
 * temperature checkpoints and shutdown sources. Some are tied to tables or other enums by number
 * rather than by name. FileExtensionEnum indexes SSConstants.FileExtensionStrings, and each
 * EvtLogEntryFlag bit is 1 shifted by an EventLogEntryType ordinal. FileType and CableInfoEnum
 * give several names to one value. Reordering or inserting members therefore changes the meaning
 * of any stored or cast number.
 */
namespace ZENDARO.SysServices
{
    public class SSEnum
    {
        public enum TemperatureUnit
        {
            Celcuis,
            Farenheit
        }

        /*************************************
         * POWER ON SELF TEST
         * ***********************************/
        public enum SelfTestType
        {
           Normal,
           PowerOn,
           Extended,
           NoTSC2007
        }


        /*************************************
         * EVENT LOG INFO
         * ***********************************/
        public enum EventLogNameEnum
        {
            //          fromRawIndex
            System,     //  0
            Operation,  //  1
            Debug,      //  2
            KeyStrokes, //  3
            SCPI        //  4
        }

        public enum EventLogEntryType
        {
             Error      //  0
            ,Warning    //  1
            ,Info       //  2
            ,Debug      //  3
            ,SCPI       //  4
        }

        /// <summary>
        /// Each flag is 1 shifted left by the matching EventLogEntryType ordinal: Info is 2, so 1
        /// &lt;&lt; 2 = 0x0004, and Error | Warning gives 3. HasFlag(None) is true for every value,
        /// so test for None by comparing with 0.
        /// </summary>
        [System.FlagsAttribute]
        public enum EvtLogEntryFlag
        {
                None     =   0//    0x0000
                ,Error   = 0x0001 //    EventLogEntryType.Error
                ,Warning = 0x0002 //    EventLogEntryType.Warning
                ,Info    = 0x0004 //    EventLogEntryType.Info
                ,Debug   = 0x0008 //    EventLogEntryType.Debug
                ,SCPI    = 0x0010 //    EventLogEntryType.SCPI
        }

        /// <summary>
        /// Ordered differently from the image members of FileExtensionEnum (JPEG 2, Png 3, Bmp 4,
        /// Gif 5), so casting an ImageType does not give its extension; Bmp, which is 0, would
        /// become VnaMeasurement.
        /// </summary>
        public enum ImageType
        {
            Bmp,
            Gif,
            Jpeg,
            Png
        }

        // List of File Extensions
        public enum FileExtensionEnum
        {
            //MT Specific Extensions
            VnaMeasurement = 0, 
            Setup,                      //1
            JPEG,                       //2
            Png,                        //3
            Bmp,                        //4
            Gif,                        //5
            PmMesaurement,              //6
            HiPmMeasurement,            //7
            /// <summary>
            /// S2PRI, S2PMA and S2PDB all index ".s2p", so the extension alone cannot tell which of
            /// the three was used.
            /// </summary>
            S2PRI,                      //8
            S2PMA,                      //9
            S2PDB,                      //10
            Text,                       //11
            CSV,                        //12
            SVnaMeasurement,            //13
            VVMMeasurement,             //14
            VIPI,                       //15
            /// <summary>
            /// Ordinal 16, the last index of the 17-entry SSConstants.FileExtensionStrings array. A
            /// new member needs a new string at the same position and a larger array size, or the
            /// lookup goes out of range.
            /// </summary>
            EasyTest                    //16
        }
        
        
        public enum FpgaConfiguration
        {
            Factory,
            User
        }

        public enum ConnectionEnum
        {
            Connected,
            Disconnected
        }
        /// <summary>
        /// Same ordinals as the first three members of MTEnum.PortNumberEnum.
        /// </summary>
        public enum PortIndexEnum
        {
            Port1,
            Port2,
            Port12
        }
        //Cable info 
        public enum CableInfoEnum
        {
            CableNameNotVerified, 
            CableNameGood, 
            CableNameIncompatible,
            CableNameNotFound,
            /// <summary>
            /// Shares 0 with CableNameNotVerified; when two members share a value, Enum.ToString
            /// may return either name.
            /// </summary>
            OffCal = CableNameNotVerified
        };
        public enum S2PType
        {
            RealImaginary,
            LinMagPhase,
            LogMagPhase
        }


        public enum DistanceUnit
        {
            Meter,
            Ft  
        }
        
        public enum TextType
        {
            Text,
            CSV
        }

        public enum FileType
        {
            Measurement,
            ActiveAppSetup,
            Image,
            AllSetup, 
            S2P,
            Text,
            // No file type: the file lists' "all files" and easyTest entries.
            NotApplicable,
            /// <summary>
            /// The aliases from here to ZENDAROStates reuse the values 0, 2, 3 and 1. A switch
            /// therefore cannot list an alias and its target as separate cases, and ToString may
            /// return either name.
            /// </summary>
            MeasAsCSV = Measurement,
            DefaultMeasurement = Measurement,
            Screenshot = Image,
            State = Measurement,
            Setup = AllSetup,
            DeviceSettingsFile = ActiveAppSetup,
            ZENDAROStates = ActiveAppSetup,
            // File types of other instruments that the application factories leave out.
            Cal = 9,
            Cst = 7,
            /// <summary>
            /// Cal, Cst and Demofile take 9, 7 and 8, clear of NotApplicable at 6. A member added
            /// after Demofile without a value would get 9 and collide with Cal.
            /// </summary>
            Demofile = 8
        }

        //LED Control
        public enum LEDStateEnum
        {
            /// <summary>
            /// Same ordinals as DspConst.LEDState.
            /// </summary>
            Off,
            On,
            Blinking
        }       
        
        //LED Control
        public enum LEDColorEnum
        {
            /// <summary>
            /// Ordinals 0 to 2 match DspConst.LEDColor, and Max, after Green, equals 3.
            /// </summary>
            Off,
            Yellow,
            Green,
            // Count of the colours above (the LED query's switch names it).
            Max
        }


        /// <summary>
        /// Class Battery Charger Sub-Class Access Declarations
        /// </summary>
        public enum BattChargeStatusEnum 
        { 
            Charging,
            ChargingPaused,
            NotCharging,
            BatteryFault,
            TemperatureFault
        }      
        public enum BattChargeRateEnum { Fast, Low }  
        
        /// <summary>
        /// Class Battery Sub-Class Access Declarations
        /// </summary>
        public enum BattWarningEnum 
        { 
            LowWarningLimit,
            LowLimit,
            Normal
        }      
        
        /// <summary>
        /// Class Temperature Sub-Class Access Declarations
        /// </summary>
        public enum TempWarningEnum 
        { 
            TempTooHigh, 
            TempTooLow, 
            TempNormal
        } 


        /// <summary>
        /// Class TempSensor Sub-Class Access Declarations
        /// </summary>
        public enum ConnectionStatus  
        {     
            /// <summary>
            /// Same ordinals as ConnectionEnum (Connected 0, Disconnected 1).
            /// </summary>
            Connected, 
            Disconnected
        }        
        
        public enum InterfaceOperationalStatus  
        {     
            NonOperational,
            Unreachable,
            Disconnected,
            Connecting,
            Connected,
            Operational,
            Unknown
        }

        /// <summary>
        /// Checkpoint ID's.  Checkpoints are temperature levels used for state transitions.
        /// For example:  ShutDown ( system shut down at 70°C, auto restarts at 63°C )
        /// </summary>
        public enum CheckPointID          
        {
            TempWarning,
            ShutDown,
            RFCalUpper,  
            RFCalLower, 
            FanHighTrigger,
            FanLowTrigger
        }

        public enum CheckPointResult
        {
            RiseAbove,
            FallBelow,
            RiseAboveOrFallBelow,
            None
        }

        public enum ShutDownSrc
        {
            ShutDownTempReached,
            ShutDownBatteryLevelReached,
            PowerButton,
            RestartOS,
            // Sources the base SCPI commands (010) report.
            Idle,
            ExitApplication,
            SCPI_REQUEST
        }
    }
}
