/*
 * Contract for an on-screen keyboard whose layout is set through KeyboardType and whose key
 * presses arrive through KeyBoardEvent.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public interface IKeyboard
    {
        KeyBoardTypeEnum KeyboardType { get; set; }

        event EventHandler<KeyboardEventArgs> KeyBoardEvent;
    }
}
