using System;
using System.Globalization;

using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;

namespace ZENDARO.SCPI.VIPCommands {
	/// <summary>
	/// A static helper class to make common SCPI commands work
	/// </summary>
	internal static class CommandHelper {
		/// <summary>
		/// Checks if a SCPI command contains valid ON/OFF values
		/// </summary>
		/// <param name="data">Command</param>
		/// <param name="status">Result status</param>
		/// <returns>true/false</returns>
		internal static bool CheckForOnOff( cProgramData data, ref cParser.eStatus status ) {
			var isOn = false;
			// ToUpper makes the match case-insensitive, so "on", "On" and "ON" are all accepted.
			switch ( data.DataString.ToUpper() ) {
				case "ON":
				case "1":
					isOn = true;
					break;
				case "OFF":
				case "0":
					isOn = false;
					break;
				// Any other value leaves status as ExecutionError and returns false, so callers
				// must check status rather than the return value.
				default:
					status = cParser.eStatus.ExecutionError;
					break;
			}
			return isOn;
		}
		/// <summary>
		/// Converts a boolean value to <see cref="CoreGuiEnum.OnOffStatus"/>
		/// </summary>
		/// <param name="isOn">ON status</param>
		/// <returns>On/Off Status</returns>
		internal static CoreGuiEnum.OnOffStatus ToOnOffStatus( this bool isOn ) {
			// The cast relies on the enum's numeric values: Convert.ToInt16 gives 1 for true and 0
			// for false, so true maps to the member with value 1.
			return ( CoreGuiEnum.OnOffStatus )Convert.ToInt16( isOn );
		}
		/// <summary>
		/// Converts an <see cref="CoreGuiEnum.OnOffStatus"/> status to SCPI query format
		/// </summary>
		/// <param name="onOffStatus">On/Off status</param>
		/// <returns>On=1, Off=0</returns>
		internal static char[] ToQueryForm( this CoreGuiEnum.OnOffStatus onOffStatus ) {
			// Invariant culture keeps the digits culture-independent; with On=1 the reply is the
			// single character '1'.
			return ( ( int )onOffStatus ).ToString( CultureInfo.InvariantCulture ).ToCharArray();
		}
	}
}
