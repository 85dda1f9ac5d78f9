using System.Resources;


namespace ZENDARO.SysServices
{
    public class SSConstants
    {
        //Define some dielectric constants for velocity calculations
        public const double DielConstAir = 1.000649;

        //Define speed of light
        public const double LightSpeed = 2.99792458e8;

        /// <summary>
        /// Indexed by SSEnum.FileExtensionEnum, so the order and the count of 17 must match that
        /// enum.
        /// </summary>
        public static string[] FileExtensionStrings = new string[17]
        {
            ".dat",    // VnaMeasurement
            ".stp",    // Setup
            ".jpg",    // JPEG
            ".png",    // Png
            ".bmp",    // Bmp
            ".gif",    // Gif
            ".pm",     // PmMeasurement
            ".hipm",   // HiPmMeasurement
            ".s2p",    // S2P - Real Imag
            ".s2p",    // S2P - Magnitude Phase
            ".s2p",    // S2P - Log Magnitude
            ".txt",    // Text Report
            ".csv",    // CSV Report
            ".svna",   // SVNA Measurement
            ".vvm",     // VVM Measurement
            ".vipi",    // VIP instrument config custom file
            ".ett"      // easyTest (Easy Test Tool) sequence
        };
    }
}
