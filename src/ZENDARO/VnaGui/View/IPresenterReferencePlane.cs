namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Common.Events;
    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// Exposed to IPresenter interface
    /// </summary>
    public interface IPresenterReferencePlane : IReferencePlane
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is on.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is on; otherwise, <c>false</c>.
        /// </value>
        bool IsOn { get; set; }

        /// <summary>
        /// Event raised when an internal method needs to query
        /// <see cref="IsOn"/> property
        /// </summary>
        event EventHandler GetReferencePlaneStatus;

        /// <summary>
        /// Event raised when <see cref="AutoRefPlaneExtension(PortNumberEnum, out GuiEnum.AutoReferenceMesssageEnum)"/>
        /// method is called
        /// </summary>
        event EventHandler<OneParamEventArg<TraceEnum>> AutoRefPlaneExtensionEvent;
    }
}
