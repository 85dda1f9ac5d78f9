/*
 * Binds an audio output mode to a two-state button with inverted indexing: a bound value of 1
 * shows as button index 0, and any other value as index 1. Pressing index 0 stores On as
 * CurrentValue, and any other index stores Off.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class AudioOuputModeBindingHandler : BindingHandler
    {
        private readonly IButton _button;
        public AudioOuputModeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;

        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        protected override void DataFormat(Object sender, ConvertEventArgs e)
        {
            // Only conversions to int are handled. For example, a bound 1 gives state 0 and a
            // bound 0 gives state 1; the button is then updated through SyncContext.
            if (e.DesiredType != typeof(int)) return;
            e.Value = (int)e.Value;
            int state = 1;
            if ((int)e.Value == 1)
            {
                state = 0;
            }                
            SyncContext.Send(delegate { UpdateButtonValue(state); });
        }

        protected override void DataParse(Object sender, ConvertEventArgs e)
        {
            // Parsing only casts to OnOffStatus when that is the requested type.
            if (e.DesiredType != typeof(OnOffStatus)) return;
            e.Value = (OnOffStatus)e.Value;
        }


        /// <summary>
        /// Pairs with UnbindingButtons, which removes the same handler after the base unbinding.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _button.ValueChangedEvent += MainButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _button.ValueChangedEvent -= MainButtonValueChangedEvent;
        }

        protected void MainButtonValueChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            if (e.Arg1 == 0)
            {
                CurrentValue = (int)OnOffStatus.On;
            }
            else
            {
                CurrentValue = (int)OnOffStatus.Off;
            }
        }
    }
}
