namespace ZENDARO.VnaGui.View
{
    #region using directives

    using ZENDARO.Common.Validations;

    #endregion

    /// <summary>
    /// View interface that will be implemented by site master ui
    /// </summary>
    public interface ISiteMasterScale : IAmplitude
    {
        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        string Top { get; set; }

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        string Bottom { get; set; }  
    }
}
