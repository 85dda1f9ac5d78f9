using System.Resources;
using System.Drawing;


namespace ZENDARO.Core
{
    /// <summary>
    /// Holds shared constants only; every member is static, so nothing here needs an instance.
    /// </summary>
    public class MTConstants
    {        
        //Define some dielectric constants for velocity calculations
        public const double DielConstVaccuum = 1.0;
        /// <summary>
        /// Relative permittivity values; propagation velocity scales as one over the square root of
        /// these, so Teflon at 2.1 gives about 0.69 of light speed.
        /// </summary>
        public const double DielConstTeflon = 2.1;
        /// <summary>
        /// Values are unitless ratios against vacuum and must stay at or above 1.0, or a velocity
        /// calculation would exceed light speed.
        /// </summary>
        public const double DielConstMicroTeflon = 1.69;
        public const double DielConstPolyethylene = 2.26;
        /// <summary>
        /// Same value as SSConstants.DielConstAir; change both together so the two namespaces keep
        /// agreeing.
        /// </summary>
        public const double DielConstAir = 1.000649;


        /// <summary>
        /// The VNA application name, this is used when the DLL is registring applications with the server
        /// </summary>
        public const string VnaAppName = "VNA_APP";

        /// <summary>
        /// The core application name,  this is used internally to create the core application plug-in
        /// </summary>
        public const string CoreAppName = "CORE_APP";

        /// <summary>
        /// The power meter application name
        /// </summary>
        public const string PowerMeterAppName = "PMR_APP";

        /// <summary>
        /// The high accuracy power meter application name
        /// </summary>
        public const string HiPMAppName = "HI_PM_APP";

        /// <summary>
        /// Default color of black
        /// </summary>
        public static readonly Color DfltBackGroundColor = Color.Black;
        
        /// <summary>
        /// Default color of white for painting and printing
        /// </summary>
        public static readonly Color DfltBackGroundColorInvert = Color.White;

        /// <summary>
        /// Default color of white
        /// </summary>
        public static readonly Color DfltMainGraticuleColor = Color.White;

        /// <summary>
        ///  Default color of black for painting and printing
        /// </summary>
        public static readonly Color DfltMainGraticuleColorInvert = Color.Black;

        /// <summary>
        /// Default color of light gray
        /// </summary>
        public static readonly Color DfltSubGraticuleColor = Color.FromArgb(120, 120, 120);

        /// <summary>
        /// Default color of red
        /// </summary>
        public static readonly Color DfltLimitLineColor = Color.Red;

        /// <summary>
        /// Default color of white
        /// </summary>
        public static readonly Color DfltMarkerColor = Color.White;

        /// <summary>
        /// Default color of black for painting and printing
        /// </summary>
        public static readonly Color DfltMarkerColorInvert = Color.Black;

        /// <summary>
        /// Default color for traces of memory
        /// </summary>
        public static readonly Color[] DfltDataTraceColor = {
                                                     Color.Yellow,
                                                     Color.LightGreen,
                                                     Color.Cyan,
                                                     Color.Magenta,
                                                     Color.FromArgb( 0xFF, 0x7F, 0x00 ),
                                                     Color.FromArgb( 0x7F, 0xBF, 0x00 ),
                                                     Color.FromArgb( 0x00, 0xBF, 0x7F ),
                                                     Color.FromArgb( 0x00, 0x7F, 0xFF ),
                                                     Color.FromArgb( 0x7F, 0x00, 0xFF ),
                                                     Color.FromArgb ( 0xFF, 0x3F, 0x7F ),
                                                     Color.FromArgb ( 0xBF, 0x9F, 0x00 ),
                                                     Color.FromArgb ( 0xBF, 0xBF, 0x3F ), 
                                                     Color.FromArgb ( 0x00, 0x9F, 0xBF ), 
                                                     Color.FromArgb ( 0x3F, 0x3F, 0xFF ), 
                                                     Color.FromArgb ( 0xBF, 0x1F, 0xBF ), 
                                                     Color.FromArgb ( 0x7F, 0x00, 0xFF ), 
                                                     };

        /// <summary>
        /// Sixteen entries, the same count as DfltDataTraceColor, so a memory trace can take the
        /// colour at its data trace's index.
        /// </summary>
        public static readonly Color[] DfltMemoryTraceColor = {
                                                     Color.FromArgb( 0xAF, 0x8F, 0x2F ),
                                                     Color.FromArgb( 0x7F, 0xAF, 0x1F ),
                                                     Color.FromArgb( 0x1F, 0xAF, 0x7F ),
                                                     Color.FromArgb( 0x1F, 0x6F, 0xDF ),
                                                     Color.FromArgb( 0xCF, 0x47, 0x7F ),
                                                     Color.FromArgb ( 0xDF, 0x6F, 0x3F ),
                                                     Color.FromArgb ( 0x4F, 0xAF, 0x4F ), 
                                                     Color.FromArgb ( 0x1F, 0xAF, 0x7F ), 
                                                     Color.FromArgb ( 0x3F, 0x3F, 0xFF ), 
                                                     Color.FromArgb ( 0x7F, 0x2F, 0xDF ), 
                                                     Color.FromArgb ( 0xB3, 0x53, 0x83 ), 
                                                     Color.FromArgb ( 0x7F, 0x9F, 0x3F ), 
                                                     Color.FromArgb ( 0x7F, 0xAF, 0x1F ), 
                                                     Color.FromArgb ( 0x4F, 0x4F, 0xDF ), 
                                                     Color.FromArgb ( 0x37, 0x0B, 0xC7 ), 
                                                     Color.FromArgb ( 0x7A, 0x67, 0x91 ), 
                                                     };


        /// <summary>
        /// Indexed by MTEnum.ChannelEnum, so Ch1 is 0 and Ch2 is 1; the System member, at 2, has no
        /// label here and would index past the end.
        /// </summary>
        public static string[] ChannelString = new string[2] { "Ch1" , "Ch2"} ;

    }
}
