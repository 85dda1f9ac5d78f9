/*
 * Binds an IButton toggle to a data source value through a lookup from button index to bound
 * value. DataFormat maps a source value back to a button index through the synchronization
 * context, and button value changes write the mapped value to CurrentValue. ButtonPressedEvent
 * records the value from before a user click, so an optional ParseAction can accept or redirect
 * the new value. ButtonToViewLookup must be assigned before any of these events arrive.
 */
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Component.Menus
{
    public class ToggleButtonBindingHandler<T, T1> : BindingHandler
    {
        private readonly IButton _button;
        private IDictionary<int, int> _buttonToViewLookup;
        private int _toggleFromValue;
        private bool _changeFromGui;

        public ToggleButtonBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;
        }

        internal IDictionary<int, int> ButtonToViewLookup
        {
            set { _buttonToViewLookup = value; }
        }

        internal Func<bool> FormatAction { get; set; }
        internal Func<int, int> ParseAction { get; set; }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            // A FormatAction that returns false skips formatting and leaves the button unchanged.
            bool doAction = FormatAction == null || FormatAction();
            if (!doAction) return;
            if (e.DesiredType == typeof(T))
            {
                // For a bool source the value is converted to the numeric type the control asks
                // for; otherwise it is cast to T.
                if (typeof(T1) == typeof(bool))
                {
                    if (e.DesiredType == typeof(int))
                    {
                        e.Value = Convert.ToInt32(e.Value);
                    }
                    else if (e.DesiredType == typeof(double))
                    {
                        e.Value = Convert.ToDouble(e.Value);
                    }
                }
                else
                {
                    e.Value = (T)e.Value;                    
                }
                // HandleFormat runs through SyncContext.Send and needs the converted value to
                // unbox as int.
                SyncContext.Send(() => HandleFormat((int)e.Value));
            }
        }

        private void HandleFormat(int bindValue)
        {
            // Reverse lookup that takes the first button index whose bound value matches, falling
            // back to 0 when none does. Example: {0→5, 1→7} maps 7 to index 1 and 9 to index 0.
            int viewRange = _buttonToViewLookup
                .Where(dict => dict.Value == bindValue)
                .Select(dict => dict.Key)
                .FirstOrDefault();
            _button.IValue = viewRange;
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(T1))
            {
                // Converts the parsed value to bool when T1 is bool, otherwise casts it to T1.
                if (e.DesiredType == typeof(bool))
                {
                    e.Value = Convert.ToBoolean(e.Value);
                }
                else
                {
                    e.Value = (T1)e.Value;                    
                }
            }
        }

        protected override void BindingButtons()
        {
            base.BindingButtons();
            _button.ButtonPressedEvent += ButtonPressedEvent;
            _button.ValueChangedEvent += ButtonValueChangedEvent;

        }

        private void ButtonPressedEvent(object sender, ButtonEventArg e)
        {
            // Marks the next value change as user-driven and keeps the value from before the flip
            // for ParseAction.
            _changeFromGui = true;
            _toggleFromValue = _button.IValue;
        }

        private void ButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (ParseAction == null)
            {
                // The indexer throws KeyNotFoundException when the new index is missing from the
                // lookup.
                CurrentValue = _buttonToViewLookup[e.Arg1];
            }
            else
            {
                // Example: the button is at 0 and the user clicks to 1; ParseAction(0) returns 0,
                // so the button is set back to 0. That nested change arrives with the flag
                // cleared, parseVal equals 0, and CurrentValue gets the bound value for 0.
                var parseVal = _changeFromGui ? ParseAction(_toggleFromValue) : e.Arg1;
                _changeFromGui = false;
                if (parseVal == e.Arg1)
                {
                    CurrentValue = _buttonToViewLookup[e.Arg1];
                }
                else
                {
                    _button.IValue = parseVal;
                }    
            }
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            // Removes the same two handlers that BindingButtons added.
            _button.ButtonPressedEvent -= ButtonPressedEvent;
            _button.ValueChangedEvent -= ButtonValueChangedEvent;
        }
    }
}
