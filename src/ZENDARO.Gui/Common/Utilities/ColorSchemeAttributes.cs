/*
 * Three six-color schemes for day, night and default, each indexed by the
 * ColorSchemeAttributesEnum values, plus a separate two-color font table.
 */
using System.Drawing;

namespace ZENDARO.Gui.Common.Utilities
{
    public class ColorSchemeAttributes
    {
        public enum ColorSchemeAttributesEnum
        {
            Background = 0,
            Font = 1,
            Border = 2,
            BackgroundInfo = 3,
            FontInfo = 4,
            BorderInfo = 5,
        };

        /// <summary>
        /// Entries must stay in enum order, because each position is read as the matching
        /// attribute. The day scheme is the default with background and font swapped: near-white
        /// background, black text.
        /// </summary>
        public static readonly Color[] DayTimeColor =
        {
            Color.FromArgb(254, 254, 254),
            Color.Black,
            Color.FromArgb(90, 90, 90),
            Color.LimeGreen,
            Color.Black,
            Color.FromArgb(90, 90, 90)
        };

        /// <summary>
        /// The night scheme uses a black background with orange-red text and red borders.
        /// </summary>
        public static readonly Color[] NightTimeColor =
        {
            Color.Black,
            Color.OrangeRed,
            Color.Red,
            Color.LimeGreen,
            Color.OrangeRed,
            Color.Red
        };

        public static readonly Color[] DefaultColor =
        {
            Color.Black,
            Color.FromArgb(254, 254, 254),
            Color.FromArgb(90, 90, 90),
            Color.LimeGreen,
            Color.Black,
            Color.FromArgb(90, 90, 90)
        };
        public static readonly Color[] VVMCWFontColor =
        {
            Color.FromArgb(0,0,0),
            Color.FromArgb(0,180,0)
        };
    }
}
