/*
 * Dialog contract that exposes an escape-key event, plus the message types Normal, Warning, Error
 * and ProcessingNotice.
 */
using System;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    public interface IDialogControl
    {
        event EventHandler EscapeKeyPressedEvent;
    }

    public enum MessageTypeEnum
    {
        Normal,
        Warning,
        Error,
        ProcessingNotice
    }
}
