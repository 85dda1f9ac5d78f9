/*
 * Keeps a two-state toggle button and a bound calibration-method value in step. DataFormat turns
 * the bound method into toggle state 0 or 1 and pushes it to the button through SyncContext. A
 * button change comes back through MainButtonValueChangedEvent as CurrentValue. BindingButtons and
 * UnbindingButtons attach and detach that button listener.
 */
using System;
using ZENDARO.Common.Events;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaGui.View.GuiEnum;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    internal class VnaCalModeBindingHandler : ZENDARO.Gui.Common.BindingHandler
    {
	    /// <summary>
	    /// The toggle that this handler shows and writes; it is set once in the constructor.
	    /// </summary>
	    readonly IButton _button;

        public VnaCalModeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1)
            : base(context)
        {
			_button = m1;
        }

        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == (typeof(int)))
            {
                // Stores the value back as a boxed int, so the comparison below works on an int
                // rather than on the enum.
                e.Value = (int)e.Value;
                // Any method other than InstaCal, e.g. OnePathTwoPortForwardSensor, shows as state 0.
                int state = 0;
				if ((int)e.Value == (int)SonicCalMethod.Instacal)
                    state = 1;

                // Send hands the button write to the synchronization context, because
                // UpdateButtonValue is meant to run on that context's thread.
                SyncContext.Send(new Action(() => UpdateButtonValue(state)));
            }
        }

		/// <summary>
		/// Called on sync context thread
		/// </summary>
		/// <param name="value"></param>
		private void UpdateButtonValue(int value)
		{
			_button.IValue = value;
		}

        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == (typeof(SonicCalMethod)))
            {
				// Casting back to SonicCalMethod lets the binding write the enum type that the
				// source property holds.
				e.Value = (SonicCalMethod)e.Value;
            }

        }
        protected override void BindingButtons()
        {
            base.BindingButtons();

	        // Adding here and removing the same handler in UnbindingButtons gives one subscription
	        // per bind cycle. Binding twice without unbinding would add it twice.
	        _button.ValueChangedEvent += MainButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();


	        _button.ValueChangedEvent -= MainButtonValueChangedEvent;
        }

        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
			// Only state 1 writes InstaCal. Any other state writes OSL, so the
			// toggle can never select a third method.
			if (e.Arg1 == 1)
				CurrentValue = (int)SonicCalMethod.Instacal;
			else
				CurrentValue = (int)SonicCalMethod.OSL;
        }
    }
}
