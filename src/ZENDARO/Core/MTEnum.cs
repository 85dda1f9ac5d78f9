namespace ZENDARO.Core
{
    /// <summary>
    /// This is the top level enum class for enums used by THIS class library (MT)
    /// Anything used from the MT library to communicate with the external world (clients)
    /// should be defined here. 
    /// All client/app enums should inherit from the base enums defined in this library.
    /// Think about this file "mtconstants.h" to be a header file that will get inherited by client/app header files.
    /// The file defines all the enums related to MT and will get extended by app level enums
    /// </summary>
    public class MTEnum
    {
        /// <summary>
        /// Values are sparse and fixed rather than sequential; new members need explicit values so
        /// existing ones do not shift.
        /// </summary>
        public enum ApplicationEnum
        {
            /// <summary>
            /// Zero is the default of an uninitialized ApplicationEnum, so an unset field reads as
            /// CoreTemplate.
            /// </summary>
            CoreTemplate = 0,                   //General core template app enum
            
            /// <summary>
            /// VnaTR, PowerMeter, HiAccuracyPM, VVM and VIP share their numbers with
            /// CoreGuiEnum.ApplicationEnum, so a cast between the two keeps the same mode.
            /// </summary>
            VnaTR = 2,

            PowerMeter = 6,
            HiAccuracyPM = 10,

            VVM = 102,

            VIP = 202,            

            /// <summary>
            /// S-parameter files, measured on the VNA channels.
            /// </summary>
            SNP = 302,

            // Applications of other instruments that the presenters' application switch names.
            PnaMain = 303,
            FOM = 304,
            NDinsarHighLevel = 305,
        }
        //Identifies the data source for acquiring measurement results in terms of port number
        public enum PortNumberEnum
        {
            Port1,          
            Port2,          
            Port12,
            Port3,
            None = 4,
            AuxInput = 5,
            Port5 = 6,
        }

        /// <summary>
        /// Members count up from 0 in the order listed, with AllAbove last at 5; reordering changes
        /// the value of every later member.
        /// </summary>
        public enum ResetCondition
        {
            /// <summary>
            /// Erase System related tables
            /// </summary>
            ResetSystemParams,              
            /// <summary>
            /// Erase User defined tables
            /// </summary>
            EraseUserFiles,                 
            /// <summary>
            /// Erase Custom defined plugins
            /// </summary>
            EraseCustomFiles,               
            /// <summary>
            /// Erase All User Partition File Systems
            /// </summary>
            EraseAllUserPatition,           
            /// <summary>
            /// Reset all clients and personalities
            /// Then Launch app and begin measuring
            /// </summary>
            ApplicationRestart,             
            /// <summary>
            /// Full Reset
            /// </summary>
            AllAbove                        
        };
        
        //Identifies the data source for acquiring measurement results in terms of channel number
        /// <summary>
        /// Defines the channel number to be queried
        /// </summary>
        public enum ChannelEnum
        {
            /// <summary>
            /// Differs from DspConst.ChannelEnum, where System is 16; here System is 2, so the two
            /// do not convert by a plain cast.
            /// </summary>
            Ch1,
            Ch2,
            System
        }

        /// <summary>
        /// Same names and order as CoreGuiEnum.DisplayLayout, so the two map one to one by value.
        /// </summary>
        public enum ChannelSubChannelLayoutEnum
        {
            R1C1,
            R2C1,
            R2C2C1,
            R2C2,
            R1C2
        }

    }
}
