/*
 * Declares input device settings: cursor and touch panel switches, cursor wrap-around, a commit
 * flag and a read-only mouse-attached flag, with an event when a device changes.
 */
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IHidController
    {
        bool EnableCursor { get;  set; }
        bool EnableTouchPanel { get; set; }
        bool IsCursorWrapAround { get; set; }
        bool CommitSettingsChange { get; set; }
        bool IsMouseAttached { get; }

        event EventHandler OnHidDeviceChanged;
    }
}
