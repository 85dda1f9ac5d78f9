using System;
using System.Runtime.InteropServices;
using SonicHWLib.Sonic_uWaveVnaNios;
using SonicHWLib.Sonic_uWaveVnaNios.DriverAccess;        // Includes the classes needed to inteface with the KittyHawk kernel driver

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    // Structures
    #region Structures

    // ****************************************************************************
    // Definitions required for VNA sweeps

    // This structure defines the measurement configuration to be
    // run on the Nios-based uWaveVna hardware.  Not all parameters
    // are supported in this version of the firmware.  In particular,
    // the MeasurementType and the OutputLevel are currently fixed
    // at default settings.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable] 
    public struct SweepConfiguration
    {
        /// <summary>
        /// Sequential layout makes field order the binary layout, so reordering, inserting or
        /// resizing a field changes what the other side of the link sees.
        /// </summary>
        public UInt64 iStartFrequency;       // Start frequency, 1 Hz resolution
        public UInt64 iStopFrequency;        // Stop frequency, 1 Hz resolution
        public UInt32 NumPoints;             // Number of frequency points per sweep
        public UInt32 SamplesPerPoint;       // Number of samples to take at each frequency point
        /// <summary>
        /// MeasurementType is 16 bits wide while the fields around it are 32 and 8 bits, so under
        /// sequential layout any resize shifts every later field.
        /// </summary>
        public UInt16 MeasurementType;       // 0 = Reflection, 1 = Transmission (NOT USED)
        public UInt32 OutputLevel;           // Output level, units of 0.1 dBm (NOT USED)
        public Byte   SingleSweep;           // 0 = NStep sweep, 1 = single sweep
        public Byte   CalMode;               // 0 = Fast Incremental cal, 1 = Full multi-sweep recalibration
        public Byte   Dithering;             // 0 = No dithering, 1 = Frequency dithering
        public Byte   GainRanging;           // 0 = Use fixed gain setting, 1 = use auto gain ranging     
        public UInt16 SweepCount;            // Number of sweeps to do
    }

    // This structure holds the IF gain ratio calibration data
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable] 
    public struct ifGainRatioData
    {
        /// <summary>
        /// Values come in pairs, a plain name and an _i name, once for each IF (280K, 3p5M) and
        /// direction (Fwd, Rev); keep each pair adjacent because the layout is positional.
        /// </summary>
        public float if280K_Fwd;
        public float if280K_Fwd_i;
        public float if280K_Rev;
        public float if280K_Rev_i;
        public float if3p5M_Fwd;
        public float if3p5M_Fwd_i;
        public float if3p5M_Rev;
        public float if3p5M_Rev_i;
    }

    // This structure holds the spur/doge correction data
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable] 
    public struct spurDodogeCorrectionData
    {
        /// <summary>
        /// Each path (incident, reflected, transmitted, in each direction) stores one complex value
        /// as a real float followed by an imaginary float; this order must hold.
        /// </summary>
        public float fwdIncd_real;
        public float fwdIncd_imag;
        public float fwdRefl_real;
        public float fwdRefl_imag;
        public float fwdTrans_real;
        public float fwdTrans_imag;
        public float revIncd_real;
        public float revIncd_imag;
        public float revRefl_real;
        public float revRefl_imag;
        public float revTrans_real;
        public float revTrans_imag;
    }

    #endregion Structures
}

// Define the namespace here.  
namespace SonicHWLib.Sonic_uWaveVnaNios.DriverAccess
{
    #region Driver Interfaces
    // Define an interface to provide common access to the Nios hardware and emulated Nios hardware.
    public interface INiosIO
    {
        // Open the data connection
        bool Connect();
        /// <summary>
        /// CloseConnection returns nothing, so implementations report no failure from closing.
        /// </summary>
        void CloseConnection();
        
        // Program the KittyHawk FPGA
        void ProgramKittyHawkFpga(string qualifiedPath);
        
        // Used to write to the IO pot Nios FPGA
        bool IoWrite(byte myRequest, UInt16 Address, ref Byte[] Data, ref int NumBytes);
        /// <summary>
        /// NumBytes is passed by ref, so an implementation may write back a count that differs from
        /// the one requested.
        /// </summary>
        bool IoWriteDriver(UInt16 Address, ref Byte[] Data, ref int NumBytes);

        // Used to read from the IO pot Nios FPGA
        bool IoRead(UInt16 Address, ref Byte[] Data, int NumBytes);
        /// <summary>
        /// Unlike the write calls, reads take NumBytes by value, so the caller never gets an
        /// updated count back.
        /// </summary>
        bool IoReadDriver(UInt16 Address, ref Byte[] Data, int NumBytes);

        // Used to bulk write to the IO pot Nios FPGA
        bool IoBulkWrite(ref Byte[] Data, ref int NumBytesToWrite);

        // Used to bulk read from the IO pot Nios FPGA
        bool IoBulkRead(ref Byte[] Data, ref int NumBytesToRead);
        /// <summary>
        /// This overload takes an unmanaged pointer, so the caller must own a buffer of at least
        /// NumBytesToRead bytes.
        /// </summary>
        bool IoBulkRead(ref IntPtr Data, ref int NumBytesToRead);
        
        // Used to reset the Kittyhawk kernel
        bool ResetKittyhawkUSB(byte ResetType);
        /// <summary>
        /// DownloadUSBFirmware takes no arguments and reports only success or failure.
        /// </summary>
        bool DownloadUSBFirmware();
 } // End INiosIO interface
 #endregion Driver Interfaces
} // End namespace
