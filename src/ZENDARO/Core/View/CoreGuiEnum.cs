namespace ZENDARO.Core.View
{
	// The CoreGui Enums are containers for enums used by the client to trigger events in the MT class library
	// If a client needs to talk to MT, then the enums should derive MTEnums in "mtconstants.cs" folder and add it's 
	// own values that will then be inteprited by the MtMainController
    public class CoreGuiEnum
    {
        /// <summary>
        /// Same order as MTEnum.ChannelSubChannelLayoutEnum, so the two convert by value.
        /// </summary>
        public enum DisplayLayout
        {
            R1C1,
            R2C1,
            R2C2C1,
            R2C2,
            R1C2 = 4
        }

        public enum PassFail
        {
            Pass=0,
            Fail=1
        }

        public enum OnOffStatus
        {
            Off=0,
            On=1,
        }

        public enum UserCalStatus
        {
            Off=0,
            On=1,
            Ready=2
        }

        /// <summary>
        /// These values must match MTEnum.ApplicationEnum for the shared modes, so a cast keeps the
        /// same mode.
        /// </summary>
        public enum ApplicationEnum
        {
            Undefined = 0,
            TransmissionReflection = 2,
            /// <summary>
            /// Derived as 2 * 100 + 1 = 201.
            /// </summary>
            TRClassic = TransmissionReflection*100+1, //201
            Vna = 26, //Vna

            PowerMeter = 6, //Power meter (old)
            HiAccuracyPM = 10, //Hi Accuracy Power Meter (old)

            VVM = 102,
            VIP = 202,

            HardDisk,
            FiberOpticModems,
            FiberOpticInterface,
            OpticalDisks,
            Spectrum,
            RsbApplication,
            psnVNA = 209,
            psnOSA = 210,
            psnCableAntenna = 211,
            psnFOPA = 212,
            Windows = 213,
            VnaPhysicalCalibration = 214,
            // Applications of other instruments that the presenters' application switch names.
            ScalarMagnitude = 215,
            PnaMain = 216,
            Power = 217,
            ImpedanceConverter = 218,
            Ifbw = 219,
            ParameterEx = 220,
            // Applications of other instruments that the base SCPI commands (010) name.
            Vna4Port = 221,
            Vna4Balanced = 222,
            Vna2Balanced = 223,
            FaultLoc = 224,
            FrequencyOffsetMixerMeasurements = 225,
            TOI = 226,
            HDR_Application = 227,
            Macros = 228,
            Parallel_Sweep = 229,
            // The limit line application that the SCPI marker commands tell apart (markers 7 and 8).
            LimitLine = 230
        }

        public enum FileGroup
        {
            User,
            Custom,
            EventLog,
            All
        }
    }
}
