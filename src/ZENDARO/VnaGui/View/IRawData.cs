namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// A simple interface to encapsulate rawdata and sync object
    /// </summary>
    public interface IRawData
    {
        /// <summary>
        /// Gets the sync object.
        /// </summary>
        object SyncObject { get; }

        /// <summary>
        /// the imag portion of a complex pair
        /// </summary>
        List<float> ImagValues { get; set; }

        /// <summary>
        ///  the real portion of a complex pair
        /// </summary>
        List<float> RealValues { get; set; }
    }
}
