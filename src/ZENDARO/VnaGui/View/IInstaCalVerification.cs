namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using ZENDARO.Core.View;

    #endregion

    #region Interface

    /// <summary>
    /// Extends the interface with instacal verification ui elements
    /// </summary>
    public interface IInstaCalVerification
    {
        /// <summary>
        /// Gets or sets the apply characterization.
        /// </summary>
        /// <value>
        /// The apply characterization.
        /// </value>
        CoreGuiEnum.OnOffStatus ApplyCharacterization { get; set; }

        /// <summary>
        /// Switches to open.
        /// </summary>
        void SwitchToOpen();

        /// <summary>
        /// Switches to short.
        /// </summary>
        void SwitchToShort();

        /// <summary>
        /// Switches to load.
        /// </summary>
        void SwitchToLoad();

        /// <summary>
        /// Loads the characterization file to EEPROM.
        /// </summary>
        void LoadCharacterizationFileToEEPROM(string filenameWithExt);

        #region Events
        /// <summary>
        /// Event raised when user click "Switch to Open" Button
        /// </summary>
        event EventHandler SwitchOpenEvent;

        /// <summary>
        /// Event raised when user click "Switch to Short" Button
        /// </summary>
        event EventHandler SwitchShortEvent;

        /// <summary>
        /// Event raised when user click "Switch to Load" Button
        /// </summary>
        event EventHandler SwitchLoadEvent;

        /// <summary>
        /// Event raised when user click "Load Characterization File" Button
        /// </summary>
        event EventHandler LoadCharacterizationFileEvent;
        #endregion
    }

    #endregion
}
