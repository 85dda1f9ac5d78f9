using System.Drawing;

namespace ZENDARO.VnaApp
{
    public class MTConstants
    {
        /// <summary>
        /// Default Color for the background
        /// </summary>
        static public readonly Color DfltBackGroundColor = Color.Black;

        /// <summary>
        /// Each "Invert" colour is the counterpart used on an inverted (white) background; keep
        /// these pairs together when changing a colour.
        /// </summary>
        static public readonly Color DfltBackGroundColorInvert = Color.White;

        /// <summary>
        /// Default Color for the major graticules
        /// </summary>
        static public readonly Color DfltMainGraticuleColor = Color.White;

        static public readonly Color DfltMainGraticuleColorInvert = Color.Black;


        /// <summary>
        /// Default Color for the super-imposed sub-graticules
        /// </summary>
        static public readonly Color DfltSubGraticuleColor = Color.FromArgb(100, 100, 100);

        /// <summary>
        /// Default Color for the limit lines
        /// </summary>
        static public readonly Color DfltLimitLineColor = Color.Red;

        /// <summary>
        /// Default Color for the markers
        /// </summary>
        static public readonly Color DfltMarkerColor = Color.White;

        static public readonly Color DfltMarkerColorInvert = Color.Black;

        /// <summary>
        /// Default Colors for the data traces
        /// </summary>
        static public readonly Color[] DfltDataTraceColor = 
            new Color[]{ Color.Yellow, Color.LightGreen, Color.Cyan, Color.Magenta,
						 Color.FromArgb(255, 127, 0), Color.FromArgb(127, 191, 0),

						// Not high-resolution color scheme, starting at Light-Spring green
						// colors defn:
						// 0,191,127,	//Light spring green
						 Color.FromArgb(0, 191, 127),
					 
						// 0,127,255,	//Dodger blue
						 Color.FromArgb(0, 127, 255),
						 
						// 127,0,255,	//Blue Violet
						 Color.FromArgb(127, 0, 255),
						 
						// 255,63,127,	//Light Pink
						 Color.FromArgb(255, 63, 127),

						 
						// #define GOLDENROD	191,159,0		//Goldenrod
						 Color.FromArgb(191, 159, 0),
						 
						// #define OLIVE		191,191,63		//Olive
						 Color.FromArgb(191, 191, 63),
						 
						// #define DARKTURQ		0,159,191		//Dark Turquoise
						 Color.FromArgb(0, 159, 191),
						 
						// #define PERIWINKLE	63,63,255		//Periwinkle (purple blue)
						 Color.FromArgb(63, 63, 255),
						 
						// #define PLUM			191,31,191		//Plum
						 Color.FromArgb(191, 31, 191),
						 
						// #define VIOLET		127,0,255		//Violet (blue-ish violet)
						 Color.FromArgb(127, 0, 255)
                         };

        /// <summary>
        /// Default Colors for the memory traces
        /// </summary>
        static public readonly Color[] DfltMemoryTraceColor = 
                    new Color[]{
						 Color.FromArgb(175, 143, 47),
						 
						// #define GOOGREENLT	127,175,31		//GooGreen
						 Color.FromArgb(127, 175, 31),
						 
						// #define BLUEGREENLT	31,175,127		//Blue green
						 Color.FromArgb(31, 175, 127),

						// #define PURPLEBLULT	31,111,223		//Purple-blue
						 Color.FromArgb(31, 111, 223),
						 
						// #define RED-PINKLT	207,71,127		//Red-pink
						 Color.FromArgb(207, 71, 127),
						 
						// #define ORANGELT		223,111,63		//Orange
						 Color.FromArgb(223, 111, 63),
						 
						// #define OLD_GREEN	79,175,79		//Old green
						 Color.FromArgb(79, 175, 79),
						  
						// #define NEWGREENLT	31,175,127		//Color 1 - 2004 XRC effort
						 Color.FromArgb(31, 175, 127),
						 
						// #define NEWBLUELT	63,63,255		//Color 2 - 2004 XRC effort
						 Color.FromArgb(63, 63, 255),

						// #define NOTPURPLE	127,47,223		//Purplish color
						 Color.FromArgb(127, 47, 223),
						 
						// #define BROWNRED		179,83,131		//Brownish Red
						 Color.FromArgb(179, 83, 131),
						 
						// #define BEIGE		127,159,63		//Beige
						 Color.FromArgb(127, 159, 63),
						 
						// #define GOOGREENLT	127,175,31		//GooGreen
						 Color.FromArgb(127, 175, 31),
						 
						// #define PERIWINKLELT	79,79,223		//Periwinkle - light
						 Color.FromArgb(79, 79, 223),
						 
						// #define VIOLETLT		55,11,199		//Violet (?) - light
						 Color.FromArgb(55, 11, 199),
						 
 						// #define WEIRDCOLOR	122,103,145		//BlueishPinkColor
						 Color.FromArgb(122, 103, 145)
                                          };

        public const MTEnum.ChannelSubChannelLayoutEnum DfltLayout = MTEnum.ChannelSubChannelLayoutEnum.R1C1;

        /// <summary>
        /// Relative permittivity values, dimensionless. Air is just above 1 and vacuum is exactly
        /// 1.
        /// </summary>
        public const double DielConstMicroTeflon = 1.69;
        public const double DielConstAir = 1.000649;
        public const double DielConstPolyethylene = 2.26;
        public const double DielConstTeflon = 2.1;
        public const double DielConstVaccuum = 1;
    }
}
