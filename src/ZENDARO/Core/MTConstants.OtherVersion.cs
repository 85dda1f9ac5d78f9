/*
 * Shared default display colors and a few dielectric constants, all held in static members. A
 * static constructor fills every color field, including two 16-entry palettes for data traces and
 * memory traces, before any static member is first read. The dielectric values are compile-time
 * constants. Instances carry no state, so callers read the static members directly.
 */
namespace ZENDARO.Core
{
    using System.Drawing;

    /// <summary>
    /// All constant values belong here.
    /// They are: default colors settings, physical constants like the dielectric constants of common media.
    /// </summary>
    public class MTConstants
    {
        #region DefaultColor

        /// <summary>
        /// Background, main graticule and marker colors come in normal and "Invert" pairs that swap
        /// black and white. A black background with a white graticule becomes a white background
        /// with a black graticule.
        /// </summary>
        public static readonly Color DfltBackGroundColor;

        public static readonly Color DfltBackGroundColorInvert;
        public static readonly Color DfltMainGraticuleColor;
        public static readonly Color DfltMainGraticuleColorInvert;
        public static readonly Color DfltSubGraticuleColor;
        public static readonly Color DfltLimitLineColor;
        public static readonly Color DfltMarkerColor;
        public static readonly Color DfltMarkerColorInvert;
        /// <summary>
        /// Readonly fixes only the array reference. The 16 elements stay writable, so assigning one
        /// element changes the palette for every later reader.
        /// </summary>
        public static readonly Color[] DfltMemoryTraceColor;

        /// <summary>
        /// An empty public constructor; an instance exposes nothing, because every member is static
        /// or const.
        /// </summary>
        public MTConstants()
        {
        }

        /// <summary>
        /// Filled in the static constructor with sixteen colors: yellow, light green, cyan and
        /// magenta, then twelve RGB mixes.
        /// </summary>
        public static readonly Color[] DfltDataTraceColor;

        /// <summary>
        /// Runs once, before the first access to any static member, so outside code never sees
        /// these readonly fields unset. Static readonly fields can be assigned only here or in
        /// their initializers.
        /// </summary>
        static MTConstants()
        {
            DfltBackGroundColor = System.Drawing.Color.Black;
            DfltBackGroundColorInvert = System.Drawing.Color.White;
            DfltMainGraticuleColor = System.Drawing.Color.White;
            DfltMainGraticuleColorInvert = System.Drawing.Color
            .Black;
            // FromArgb with three components gives full opacity. Equal red, green and blue of 100
            // give a gray darker than the white main graticule.
            DfltSubGraticuleColor = System.Drawing.Color.FromArgb(((System.Int32)(100)), ((System.Int32)(100)), ((System.Int32)(100)));
            DfltLimitLineColor = System.Drawing.Color.Red;
            DfltMarkerColor = System.Drawing.Color.White;
            DfltMarkerColorInvert = System.Drawing.Color.Black;
            // The palette is built in a local array and then assigned. Any index of 16 or more
            // throws IndexOutOfRangeException; wrapping with modulo 16 maps index 17 to index 1,
            // light green.
            Color[] settmpVar = {
																 System.Drawing.Color.Yellow,
																 System.Drawing.Color.LightGreen,
																 System.Drawing.Color.Cyan,
																 System.Drawing.Color.Magenta,
																 System.Drawing.Color.FromArgb(((System.Int32)(255)), ((System.Int32)(127)), ((System.Int32)(0))),
																 System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(191)), ((System.Int32)(0))),
																 System.Drawing.Color.FromArgb(((System.Int32)(0)), ((System.Int32)(191)), ((System.Int32)(127))),
																 System.Drawing.Color.FromArgb(((System.Int32)(0)), ((System.Int32)(127)), ((System.Int32)(255))),
																 System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(0)), ((System.Int32)(255))),
																 System.Drawing.Color.FromArgb(((System.Int32)(255)), ((System.Int32)(63)), ((System.Int32)(127))),
																 System.Drawing.Color.FromArgb(((System.Int32)(191)), ((System.Int32)(159)), ((System.Int32)(0))),
																 System.Drawing.Color.FromArgb(((System.Int32)(191)), ((System.Int32)(191)), ((System.Int32)(63))),
																 System.Drawing.Color.FromArgb(((System.Int32)(0)), ((System.Int32)(159)), ((System.Int32)(191))),
																 System.Drawing.Color.FromArgb(((System.Int32)(63)), ((System.Int32)(63)), ((System.Int32)(255))),
																 System.Drawing.Color.FromArgb(((System.Int32)(191)), ((System.Int32)(31)), ((System.Int32)(191))),
																 System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(0)), ((System.Int32)(255)))};
            DfltDataTraceColor = settmpVar;
            // All sixteen memory trace colors are explicit RGB mixes with components from 11 to
            // 223, and none repeats a named color from the data palette.
            Color[] settmpVar1 = {
																  System.Drawing.Color.FromArgb(((System.Int32)(175)), ((System.Int32)(143)), ((System.Int32)(47))),
																  System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(175)), ((System.Int32)(31))),
																  System.Drawing.Color.FromArgb(((System.Int32)(31)), ((System.Int32)(175)), ((System.Int32)(127))),
																  System.Drawing.Color.FromArgb(((System.Int32)(31)), ((System.Int32)(111)), ((System.Int32)(223))),
																  System.Drawing.Color.FromArgb(((System.Int32)(207)), ((System.Int32)(71)), ((System.Int32)(127))),
																  System.Drawing.Color.FromArgb(((System.Int32)(223)), ((System.Int32)(111)), ((System.Int32)(63))),
																  System.Drawing.Color.FromArgb(((System.Int32)(79)), ((System.Int32)(175)), ((System.Int32)(79))),
																  System.Drawing.Color.FromArgb(((System.Int32)(31)), ((System.Int32)(175)), ((System.Int32)(127))),
																  System.Drawing.Color.FromArgb(((System.Int32)(63)), ((System.Int32)(63)), ((System.Int32)(255))),
																  System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(47)), ((System.Int32)(223))),
																  System.Drawing.Color.FromArgb(((System.Int32)(179)), ((System.Int32)(83)), ((System.Int32)(131))),
																  System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(159)), ((System.Int32)(63))),
																  System.Drawing.Color.FromArgb(((System.Int32)(127)), ((System.Int32)(175)), ((System.Int32)(31))),
																  System.Drawing.Color.FromArgb(((System.Int32)(79)), ((System.Int32)(79)), ((System.Int32)(223))),
																  System.Drawing.Color.FromArgb(((System.Int32)(55)), ((System.Int32)(11)), ((System.Int32)(199))),
																  System.Drawing.Color.FromArgb(((System.Int32)(122)), ((System.Int32)(103)), ((System.Int32)(145)))};
            DfltMemoryTraceColor = settmpVar1;
        }

        #endregion DefaultColor

        #region Physical Constants

        /// <summary>
        /// Constants are copied into the code that uses them, so a changed value reaches other
        /// assemblies only after they are recompiled. The values are relative, with vacuum at 1.
        /// </summary>
        public const double DielConstMicroTeflon = 1.69;
        public const double DielConstAir = 1.000649;
        public const double DielConstPolyethylene = 2.26;
        public const double DielConstTeflon = 2.1;
        public const double DielConstVaccuum = 1;

        #endregion Physical Constants
    }
}
