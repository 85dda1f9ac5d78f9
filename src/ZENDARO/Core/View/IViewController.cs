namespace ZENDARO.Core.View
{
    using System;

    /// <summary>
    /// This represent the controller contains all applications avaliable for the current
    /// session.
    /// </summary>
    public interface IViewController
    {
        /// <summary>
        /// Gets the current view
        /// </summary>
        ISystemView CurrentView { get; }

        /// <summary>
        /// Gets the last view
        /// </summary>
        ISystemView LastView { get; }

        /// <summary>
        /// Gets the default system view
        /// </summary>
        ISystemView DefaultSystemView { get; }

        /// <summary>
        /// Gets the default blank system view
        /// </summary>
        ISystemView BlankView { get; }

        /// <summary>
        /// Gets the System control default
        /// </summary>
        /// <returns>Returns the system control</returns>
        IView GetSystemControlDefault();

        /// <summary>
        /// Gets the default application for the application specified
        /// </summary>
        /// <param name="appType">The application type specified is instrument dependant so it's not necessary to know all of them.</param>
        /// <returns>The default application found</returns>
        IApplicationView GetApplicationDefault(CoreGuiEnum.ApplicationEnum appType);

        /// <summary>
        /// Add an application to the collection
        /// </summary>
        /// <param name="channelIndex">The channel which this application will be added</param>
        /// <param name="application">The application instance</param>
        void AddApplication(int channelIndex, IApplicationView application);

        /// <summary>
        /// add a application instance to the specified channel view
        /// </summary>
        /// <param name="channelView">The channel view that is going to add the application instance</param>
        /// <param name="application">The application instance being added</param>
        void AddApplication(IChannel channelView, IApplicationView application);

        /// <summary>
        /// Event handler when View is changed
        /// </summary>
        event EventHandler ViewChangedEvent;
    }
}
