namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using ZENDARO.Core.View;

    #endregion

    /// <summary>
    /// For ILimitLine implementation
    /// Classic mode limit line functionality
    /// </summary>
    public interface ILimitLineClassic
    {
        /// <summary>
        /// Gets or sets is soft key button on.
        /// </summary>
        /// <value>
        /// The Enumeration indicating the on off state
        /// </value>
        CoreGuiEnum.OnOffStatus IsOn { get; set; }

        /// <summary>
        /// Gets or sets the single limit value.
        /// </summary>
        /// <value>
        /// The single limit value.
        /// </value>
        string SingleLimitValue { get; set; }
    }
}
