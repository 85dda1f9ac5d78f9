namespace ZENDARO.VnaSysServices.SaveRecall
{
    /// <summary>
    /// Enumerations used in SysServices project. Mostly used in the INI system.
    /// </summary>
    public class SysEnum
    {
        /// <summary>
        /// Unit used when showing frequencies, from hertz up to gigahertz.
        /// </summary>
        public enum FreqMode
        {
            DispHz,
            DispKHz,
            DispMHz,
            DispGHz
        }

        public enum InstrumentType
        {
            VectorStar,
            Vesuvius
        }

        public enum MXPFileType
        {
            M2P,
            M3P
        }

        /// <summary>
        /// Power-on setups, determines how the instrument starts up whenever it is fired up.
        /// </summary>
        public enum PowerOnSetupEnum
        {
            Default,
            LastSetup,
            UserSavedSetup
        }

        /// <summary>
        /// Presets, determins how the instrument reacts when preset key is pressed.
        /// </summary>
        public enum PresetSetupEnum
        {
            /// <summary>
            /// Default0 comes after UserSavedSetup, so inserting a member above it would change its
            /// underlying value of 2.
            /// </summary>
            Default,
            UserSavedSetup
            ,
            Default0
        }

        public enum SXPFileType
        {
            S2P
        }

        public enum TXTformat
        {
            /// <summary>
            /// Numbering starts at 1, so Txt is 2, Csv is 3 and Hdr is 4; a default-initialized
            /// value of 0 matches no member.
            /// </summary>
            Ascii = 1,
            Txt,
            Csv,
            Hdr
        }
    }
}
