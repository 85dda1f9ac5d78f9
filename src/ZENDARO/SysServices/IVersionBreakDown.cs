namespace ZENDARO.SysServices
{
    /// <summary>
    /// This interface provides the access portal of versioning information.
    /// </summary>
    public interface IVersionBreakDown
    {
        /// <summary>
        /// Gets or sets the major version number of this driver
        /// </summary>
        int Major { get; set; }

        /// <summary>
        /// Gets or sets the minor version number of this driver
        /// </summary>
        int Minor { get; set; }

        /// <summary>
        /// Gets or sets the release number of this driver
        /// </summary>
        int ReleaseNum { get; set; }
    }
}
