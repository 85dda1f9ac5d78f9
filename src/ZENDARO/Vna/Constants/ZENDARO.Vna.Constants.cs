namespace ZENDARO.Vna.Constants
{
	/// <summary>
	/// some constant for application
	/// </summary>
	public class Constant
	{
		/// <summary>
		/// Prefix string for MarkerNum
		/// </summary>
		public const string MarkerNumPrefix	 = "Mkr";

		/// <summary>
		/// Prefix string for DataPoints
		/// </summary>
		public const string DataPointsPrefix = "Points";

		/// <summary>
		/// Prefix string for TraceNum
		/// </summary>
		public const string TraceNumPrefix	 = "Tr";

		/// <summary>
		/// Prefix string for ChannelNum, used in the same way as the other prefixes.
		/// </summary>
		public const string ChannelNumPrefix	 = "Ch";


	}
}
