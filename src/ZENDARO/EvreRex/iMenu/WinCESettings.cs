namespace EvreRex.iMenu
{
	/// <summary>
	/// Settings of the iMenu library that apply to Windows CE only; the image settings are
	/// EvreRex.Common's.
	/// </summary>
	public class WinCESettings : EvreRex.Common.WinCESettings
	{
		/// <summary>
		/// Static, so one value applies to every menu in the process: whether to read the
		/// device's LED information.
		/// </summary>
		public static bool CheckLEDInfo;
	}
}
