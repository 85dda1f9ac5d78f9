namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Zero-based, so Ch1 is 0, and System follows the sixteen channels as 16. Distinct from
    /// ZENDARO.Core.MTEnum.ChannelEnum.
    /// </summary>
    public enum ChannelEnum
	{
		Ch1 = 0,
		Ch2 = 1,
		Ch3 = 2,
		Ch4 = 3,
		Ch5 = 4,
		Ch6 = 5,
		Ch7 = 6,
		Ch8 = 7,
		Ch9 = 8,
		Ch10 = 9,
		Ch11 = 10,
		Ch12 = 11,
		Ch13 = 12,
		Ch14 = 13,
		Ch15 = 14,
		Ch16 = 15,
		System = 16
	}

    public enum GuiChannelThemeEnum
	{
		BUTTON_RIGHT_THEME,
		BUTTON_LEFT_THEME
	}
    public enum EnumMarkerState
    {
        Idle,
        Selected,
        Draggable,
    }

    public enum GraticuleType
    {
        Rectilinear,
        Circular,

        /// <summary>
        /// How the graticule of overlaid traces is drawn: one common graticule, or each trace's own
        /// converted onto the window.
        /// </summary>
        Single,
        OverlayUpConverted
    }
}
