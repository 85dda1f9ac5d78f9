namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using ZENDARO.Common.Events;
    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// Provide interface to the GUI system power Cal UI elements
    /// </summary>
    public interface IPowerCal
    {
        /// <summary>
        /// Gets or sets the Ui elements of the system power cal state.
        /// </summary>
        /// <value>The power cal info.</value>
        IPowerCalInfo PowerCalInfo { get; set; }

        #region Methods

        /// <summary>
        /// Gets the PowerCal Status
        /// </summary>
        /// <returns>PowerCalStatus Enum.</returns>
        GuiEnum.PowerCalStatus GetCalStatus();

        /// <summary>
        /// Gets the power cal step.
        /// </summary>
        /// <returns>an int.</returns>
        int GetPowerCalStep();

        /// <summary>
        /// Gets the power cal information.
        /// </summary>
        void GetPowerCalInfo();

        /// <summary>
        /// Starts the power cal.
        /// </summary>
        /// <param name="portNumber">The port number.</param>
        void StartCalibration(ZENDARO.Core.MTEnum.PortNumberEnum portNumber);

        /// <summary>
        /// Aborts the calibration.
        /// </summary>
        void AbortCalibration();

        /// <summary>
        /// Erases the calibration.
        /// </summary>
        void EraseCalibration();

        /// <summary>
        /// Exports the power cal data to file.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        void ExportPowerCalDataToFile(string filepath);
        #endregion Methods

        #region Event
        /// <summary>
        /// Utilized by the presenter to fire the SystemPowerCalComplete event.
        /// </summary>
        event EventHandler<OneParamEventArg<GuiEnum.PowerCalStatus>> PowerCalStatusUpdatedEvent;

        /// <summary>
        /// Utilized by the presenter to update the # of spectrum exported.
        /// </summary>
        event EventHandler<OneParamEventArg<int>> PowerCalProgressUpdatedEvent;

        /// <summary>
        /// Utilized by the presenter to fire the ExportToFileComplete event.
        /// </summary>
        event EventHandler<OneParamEventArg<int>> ExportCompletedEvent;
        #endregion
    }
}
