using System;

namespace ZENDARO.Core.Interfaces.SysServices.HidControl
{
    /// <summary>
    /// Controls user input from the keyboard, arrow keys and touch panel. Input can be blocked
    /// during guided steps.
    /// </summary>
    public interface IHidController
    {
        void AllowUserInput();

        void BlockUserInput();

        event EventHandler OnHidDeviceChanged;

        event EventHandler EscapeClickedEvent;

        Boolean EnableArrowKeyCursor { get; set; }

        Boolean EnableTouchPanel { get; set; }

        /// <summary>
        /// Indicates if the cursor wraps around when clicked
        /// Effective only if EnableArrowKeyCursor is true;
        /// </summary>
        Boolean IsCurosrWrapAround { get; set; }

        /// <summary>
        /// Indicates if the cursor is in Panel Indication Mode
        /// Effective only if   EnableArrowKeyCursor is true;
        /// </summary>
        Boolean CommitSettingsChange { get; set; }   

        Boolean IsHidDeviceInstalled();
    }
}
