namespace EvreRex.OpenSaveDialog {
    /// <summary>
    /// Includes WinCE-specific settings for the OpenSaveDialog library.
    /// </summary>
    public class WinCESettings {
        /// <summary>
        /// Indicates whether the OpenSaveDialog library uses a PNG library.
        /// </summary>
        public static bool UsePngLibrary;
    }
}
