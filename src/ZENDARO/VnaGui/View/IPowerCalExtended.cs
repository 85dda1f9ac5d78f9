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
    public interface IPowerCalExtended : IPowerCal
    {
        #region Properties

        /// <summary>
        /// Gets or sets the state of the calibration.
        /// </summary>
        GuiEnum.PowerCalStatus CalStatus { get; set; }

        /// <summary>
        /// Gets or sets the step.
        /// </summary>
        int CalStep { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Fires the power cal progress updated event.
        /// </summary>
        /// <param name="progress">The progress.</param>
        void PowerCalProgressUpdated(int progress);

        /// <summary>
        /// Fires the power cal data export completed event.
        /// </summary>
        /// <param name="filesExported">The number spectrum exported.</param>
        void ExportToFileComplete(int filesExported);
        #endregion Methods

        #region Event

        /// <summary>
        /// Utilized when the user click on "# of Point" and "Sweep Time" Button.
        /// </summary>
        event EventHandler<OneParamEventArg<ZENDARO.Core.MTEnum.PortNumberEnum>> StartCalEvent; 

        /// <summary>
        /// Utilized when the user clicks "Abort" Button.
        /// </summary>
        event EventHandler AbortCalEvent;  

        /// <summary>
        /// Utilized when the user clicks "Erase" Button.
        /// </summary>
        event EventHandler EraseCalEvent;

        /// <summary>
        /// Utilized when the user double clicks on "Date/Time" - "Export to file" option.
        /// </summary>
        event EventHandler<OneParamEventArg<string>> ExportCalEvent;

        /// <summary>
        /// Event raised upon the init display or when user click on "Update" Button
        /// </summary>
        event EventHandler UpdatePowerCalInfoEvent;

        #endregion Event
    }
}
