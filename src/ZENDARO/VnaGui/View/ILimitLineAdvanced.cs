namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System.Collections.Generic;

    using ZENDARO.Core.View;
    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// For ILimitLine implementation
    /// Advanced mode limit line functionality
    /// This Limit type is derived from LimitLine module
    /// </summary>
    /// <seealso cref="ZENDARO.VnaGui.View.ILimitLineClassic" />
    public interface ILimitLineAdvanced
    {
        /// <summary>
        /// Gets or sets the status of upper limit 
        /// </summary>
        /// <value>
        /// The upper is on.
        /// </value>
        CoreGuiEnum.OnOffStatus UpperIsOn { get; set; }

        /// <summary>
        /// Gets or sets the lower is on.
        /// </summary>
        /// <value>
        /// The lower is on.
        /// </value>
        CoreGuiEnum.OnOffStatus LowerIsOn { get; set; }

        /// <summary>
        /// Gets or sets the upper limit offset.
        /// </summary>
        /// <value>
        /// The upper limit offset.
        /// </value>
        string UpperLimitOffset { get; set; }

        /// <summary>
        /// Gets or sets the lower limit offset.
        /// </summary>
        /// <value>
        /// The lower limit offset.
        /// </value>
        string LowerLimitOffset { get; set; }

        /// <summary>
        /// Gets the limit lines.
        /// </summary>
        /// <value>The limit lines.</value>
        IViewLimitLineCollection LimitLines { get; }

        /// <summary>
        /// Clones the limit lines.
        /// </summary>
        /// <returns>cloned limit line collections.</returns>
        Dictionary<LimitLineMode, IViewLimitLineCollection> CloneLimitLines();
    }
}
