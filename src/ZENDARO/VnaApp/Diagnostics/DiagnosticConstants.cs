/*
 * Holds the display labels for troubleshooting modes in one static string array. The labels are
 * grouped as source and LO, ALC, IF board and RF board readings.
 */
namespace ZENDARO.VnaApp.Diagnostics
{
    public class DiagnosticConstants
    {
        /// <summary>
        /// Position is the only key. There are 44 entries, with index 0 blank and index 1 Default,
        /// so inserting or removing a label shifts the text of every later mode.
        /// </summary>
        public static string[] TroubleShootingModeString =
            new string[]{" ", "Default",	"Src1 Brd. Rev.",	"DDS1 Ref.Volt.",
			"Src1 Main Volt.BaseBnd",
			"Src1 Main Volt.",
			"Src1 Off.Volt. BaseBnd",
			"Src1 Off. Volt.",
			"Src1 Het Volt.BaseBnd",
			"LO1 Main Volt.BaseBnd",
			"LO1 Main Volt.",
			"LO1 Off.Volt.BaseBnd",
			"LO1 Off.Voltage",
			"LO1 Het VCO BaseBnd",


			"Alc1 Lvl Ampl.Volt.",
			"Alc1 Log Ampl.Volt.",
			"Alc1 PwrLvlDac Volt.",
			"Alc1 Mod.Driver Volt.",
			"Src1 Pretune Dac Volt.",
			"LO1 Pretune.Dac Volt.",
			"LO1 Pwr Flat.Dac Volt",
			"Alc1 LvlAmplVolt.PwrDacSwp",
			"Alc1 LogAmplVolt.PwrDacSwp",
			"Alc1 PwrLvlDacVolt.PwrDacSwp",
			"Alc1 Mod.Drive Volt.PwrDacSwp",
			"LO1 Pwr Flat. Dac Volt. PwrDacSwp",
			
			"IF1 10Mhz Int.Oscillator",
			"IF1 Temp.Sensor",
			"IF1 +5V",
			"IF1 +12V",
			"IF1 +3.3V",
			"IF1 -5V",
			"IF1 Brd. Rev.",
			"IF1 Anal. MonitorIn",
			"RF Brd. Rev.",
			"RF -13.3V",
			"RF +5V",
			"RF -10V",
			"RF -5V",
			"RF +3.3V",
			"RF +10V",
			"RF Log +9V",

			"Alc1 Src Lvl DacSwp",
			"Alc1 Src Lvl"};
    }
}
