/*
 * Takes a snapshot of a button's state, names, type and values when the arguments are built, while
 * Menu keeps a reference to the live button. After construction only IValue can change, and only
 * from inside this assembly, so handlers see the values as they were when the event was created.
 */
using System;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.Common.Menus.MenuItems
{
    public class ButtonEventArg : EventArgs
    {
        private readonly IButton _button;

        public ButtonEventArg(IButton sender)
        {
            _button = sender;
            IValue = sender.IValue;
            State = sender.State;
            KeyName = sender.KeyName;
            MenuKeyName = sender.MenuKeyName;
            MenuNames = sender.MenuNames;
            Type = sender.Type;
            StringValue = sender.StringValue;
            MenuShortcutName = sender.MenuShortcutName;
        }

        public IButton Menu
        {
            get { return _button; }
        }

        public string MenuShortcutName { get; private set; }

        public string KeyName { get; private set; }

        public string MenuKeyName { get; private set; }

        public string[] MenuNames { get; private set; }

        public ButtonType Type { get; private set; }

        public ButtonState State { get; private set; }

        public int IValue { get; internal set; }

        public string StringValue { get; private set; }
    }
}
