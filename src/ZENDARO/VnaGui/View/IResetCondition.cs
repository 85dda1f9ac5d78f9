namespace ZENDARO.VnaGui.View
{
    #region Using Directives


    #endregion

    /// <summary>
    /// Defines interface of ResetCondition UI elements
    /// </summary>
    public interface IResetCondition
    {
        /// <summary>
        /// Gets or sets a value indicating whether [reset system parameters].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reset system parameters]; otherwise, <c>false</c>.
        /// </value>
        bool ResetSystemParams { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [erase user files].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [erase user files]; otherwise, <c>false</c>.
        /// </value>
        bool EraseUserFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [erase custom files].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [erase custom files]; otherwise, <c>false</c>.
        /// </value>
        bool EraseCustomFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [application restart].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [application restart]; otherwise, <c>false</c>.
        /// </value>
        bool ApplicationRestart { get; set; }
    }
}
