using System;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Defines the ViewController Interface.  This interface contains the current view being served to the UI.
    /// </summary>
    public interface IVnaViewController
    {
        /// <summary>
        /// Gets the current view.
        /// </summary>
        IVnaView CurrentView { get; }

        /// <summary>
        /// Gets the last View.
        /// </summary>
        IVnaView LastView { get; }

        /// <summary>
        /// Gets the default View.
        /// </summary>
        IVnaView DefaultView { get; }

        /// <summary>
        /// Gets the blank View.
        /// </summary>
        IVnaView BlankView { get; }

        /// <summary>
        /// Notifies the user that ViewController has changed the view to be served to UI.
        /// </summary>
        event EventHandler ViewChangedEvent;
    }
}
