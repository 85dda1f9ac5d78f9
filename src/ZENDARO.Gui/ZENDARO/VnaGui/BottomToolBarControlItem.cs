/*
 * Enumerates the bottom toolbar items, with Measurement as value 0 and the default.
 */
namespace ZENDARO.VnaGui
{
	public enum BottomToolBarControlItem
	{
		Measurement,
		Freq,
		Scale,
		Calibration,
		Marker,
		Limit
	}
}
