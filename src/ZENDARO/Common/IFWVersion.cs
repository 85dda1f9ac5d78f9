namespace ZENDARO.Common
{
    /// <summary>
    /// Encapsulates firmware version information.  This
    /// ased for the Header so that the ETT file has a mean to 
    /// determine what the minimum FW level of the Instrument is required
    /// to run ETT.  The minimum FW is given per DSP ApplicationType
    /// </summary>
    public interface IFWVersion
    {
        // Returns "Major.Minor.Build"
        string ToDisplayString();

        /// <summary>
        /// These parts give the version in the form "Major.Minor.Build", as ToDisplayString
        /// returns.
        /// </summary>
        int Major { get; }
        int Minor { get; }
        int Build { get; }

    }
}
