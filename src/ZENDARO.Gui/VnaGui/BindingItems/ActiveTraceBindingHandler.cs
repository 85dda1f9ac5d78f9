/*
 * Binds the active trace selection to a two-state button. Formatting turns the bound trace value
 * into a button index, 1 for Tr2 and 0 for any other trace. A button value change writes Tr1 or
 * Tr2 back as CurrentValue.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class ActiveTraceBindingHandler : BindingHandler
    {
        private readonly IButton _button;



        public ActiveTraceBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;

        }
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void DataFormat(Object sender, ConvertEventArgs e)
        {
            // Only conversions to int are handled. For example, a bound value equal to Tr2 sets
            // the button's IValue to 1 through SyncContext, while Tr1 or any other trace sets 0.
            if (e.DesiredType != typeof(int)) return;
            e.Value = (int)e.Value;
            int state = 0;
            if ((int)e.Value == (int)ZENDARO.VnaApp.VnaEnum.TraceEnum.Tr2)
            {
                state = 1;
            }
            
            SyncContext.Send(delegate { UpdateButtonValue(state); });
        }
        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        protected override void DataParse(Object sender, ConvertEventArgs e)
        {
            // Parsing back only casts the value to TraceEnum when that is the requested type.
            if (e.DesiredType != typeof(ZENDARO.VnaApp.VnaEnum.TraceEnum)) return;
            e.Value = (ZENDARO.VnaApp.VnaEnum.TraceEnum)e.Value;
        }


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

        /// <summary>
        /// Button value 0 selects Tr1 and 1 selects Tr2; any other value leaves CurrentValue
        /// unchanged.
        /// </summary>
        protected void MainButtonValueChangedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<int> e)
        {
            if (e.Arg1 == 0)
            {
                CurrentValue = (int)ZENDARO.VnaApp.VnaEnum.TraceEnum.Tr1;
            }
            else if (e.Arg1 == 1)
            {
                CurrentValue = (int)ZENDARO.VnaApp.VnaEnum.TraceEnum.Tr2;
            }

        }
    }
}
