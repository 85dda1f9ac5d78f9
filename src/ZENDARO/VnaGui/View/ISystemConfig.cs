namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Provide interface to the SystemConfig module's view component
    /// </summary>
    public interface ISystemConfig
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        string Model { get; set; }

        /// <summary>
        /// Gets or sets the serial number given to the product
        /// </summary>
        int SerialNum { get; set; }

        /// <summary>
        /// Gets or sets the internal serial num.
        /// And internal COM serial num: is a 4 digit serial
        /// for a special kind of COM device.
        /// When port power splitter is enabled, If the internal COM serial number is present
        /// it is written to the USB serial number and it is also display in the GUI
        /// after every power up. Otherwise, the regular COM serial number is written to the USB serial number
        /// and it is also displayed in the GUI after every power up.
        /// </summary>
        int InternalSerialNum { get; set; }

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>The options.</value>
        ulong[] Options { get; set; }

        /// <summary>
        /// Gets or sets the option board SN.
        /// </summary>
        /// <value>The option board SN.</value>
        int OptionBoardSerialNum { get; set; }

        /// <summary>
        /// Gets or sets the board ID.
        /// </summary>
        /// <value>The board ID.</value>
        string BoardID { get; set; }

        /// <summary>
        /// Sets the USB SerialNum.
        /// </summary>
        void SetUSBSerialNum();

        /// <summary>
        /// Queries the System Config from EEPROM.
        /// </summary>
        void QuerySysConfigFromEEPROM();

        #region Events

        /// <summary>
        /// Event raised when the USB serial number is to be set.
        /// </summary>
        event EventHandler SetUSBSerialNumEvent;

        /// <summary>
        /// Raised when CALL_INFO_RECALL event fires
        /// </summary>
        event EventHandler QuerySysConfigFromEEPROMEvent;
        #endregion Event
    }
}
