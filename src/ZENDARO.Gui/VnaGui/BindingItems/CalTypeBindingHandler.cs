/*
 * Binds a calibration-type on/off setting to a button without inversion: a bound Off shows the
 * button Off, and any other value shows it On. A button change writes On back only when the button
 * is On, and Off otherwise. Unlike the correction handler, it tracks no presses and shows no
 * dialogs.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaApp;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    internal class CalTypeBindingHandler : BindingHandler
    {
        private readonly IButton _button;

        public CalTypeBindingHandler(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
            _button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                int state = (int)CoreGuiEnum.OnOffStatus.On;
                if ((int)e.Value == (int)CoreGuiEnum.OnOffStatus.Off)
                {
                    state = (int)CoreGuiEnum.OnOffStatus.Off;
                }
                // The button update is run through SyncContext.Send rather than set directly from
                // the binding event.
                SyncContext.Send(()=>UpdateButtonValue(state));
            }
        }

        private void UpdateButtonValue(int value)
        {
            _button.IValue = value;
        }

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(CoreGuiEnum.OnOffStatus))
            {
                e.Value = (CoreGuiEnum.OnOffStatus)e.Value;
            }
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

        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Any button value other than On, including unexpected ones, is written back as Off.
            CurrentValue = (e.Arg1 == (int)CoreGuiEnum.OnOffStatus.On) 
                                  ? (int)CoreGuiEnum.OnOffStatus.On 
                                  : (int)CoreGuiEnum.OnOffStatus.Off;
        }
    }
}
