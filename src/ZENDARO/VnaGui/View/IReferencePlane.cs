namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System.Collections.Generic;

    using static ZENDARO.Core.MTEnum;

    #endregion

    /// <summary>
    /// Expose the following service to the View.
    /// </summary>
    public interface IReferencePlane
    {
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reference plane extension in time.
        /// </summary>
        bool IsRefExtensionInTime { get; set; }

        /// <summary>
        /// Gets the reference ports.
        /// </summary>
        /// <value>The reference ports.</value>
        List<IReferencePort> ReferencePorts { get; }
        #endregion Properties
        #region Methods

        /// <summary>
        /// true if ref plane ext on.
        /// </summary>
        /// <returns>the current state.</returns>
        bool GetOnOffStatus();

        /// <summary>
        /// Gets the available traces.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <returns>AN Iist of available traces</returns>
        List<ITrace> GetAvailableTraces(PortNumberEnum portNumber);

        /// <summary>
        /// Autoes the ref plane extension.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        /// <param name="message">The message.</param>
        void AutoRefPlaneExtension(PortNumberEnum portNumber, out GuiEnum.AutoReferenceMesssageEnum message);

        /// <summary>
        /// Autoes the ref plane extension.
        /// </summary>
        /// <param name="trace">The trace.</param>
        /// <returns>An <see cref="GuiEnum.AutoReferenceMesssageEnum"/>
        /// that describes the result of the value query.
        /// </returns>
        GuiEnum.AutoReferenceMesssageEnum AutoRefPlaneExtension(ITrace trace);
        #endregion Methods
    }
}
