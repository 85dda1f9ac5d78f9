/*
 * Groups the menu keys, menu panels and measurement types as nested enums, each enum laid out in
 * the same order as its string array, so a value cast to int indexes its text.
 */
namespace ZENDARO.Gui.VectorVoltMeter
{
    public class VVMMenuEnum
    {
        public VVMMenuEnum()
        {
        }

        public enum MenuKeys
        {
            Measurement,
            Frequency,
            Amplitude,
            Calibration,
            Sweep
        }

        /// <summary>
        /// Same order as MenuKeys (Sweep is index 4), followed by one trailing entry beyond the
        /// five keys.
        /// </summary>
        public static string[] VVMMenuKeysString = new string[]
        {
            "Measurement",
            "Frequency", 
            "Amplitude", 
            "Calibration",
            "Sweep",
            ""
        };

        public enum VVMMenuPanels
        {
            Measurement,
            Frequency,
            Amplitude,
            Calibration,
            Sweep
        };

        public enum VVMMeasurementType
        {
            Reflection,
            Transmission,
            AoverB,
            BoverA
        }

        /// <summary>
        /// Display labels by position, e.g. AoverB (2) gives "A/B" and BoverA (3) gives "B/A".
        /// </summary>
        public static string[] VVMMeasurementTypeStrings = new string[] { "Reflection", "Transmission", "A/B", "B/A" };
    }
}
