namespace EvreRex.Common
{
	/// <summary>
	/// Global settings for image handling on Windows CE
	/// </summary>
	public class WinCESettings
	{
		/// <summary>
		/// Static, so one value applies to the whole process; false until set.
		/// </summary>
		public static bool UsePngLibrary;

		public WinCESettings()
		{ }
	}
}
