/*
 * Binding handler that maps between the MeasurementModeEnum value held by the bound data and the
 * index shown by a selection button. DataFormat turns an incoming mode into a button index on the
 * synchronization context. SelectionButtonValueChangedEvent turns a chosen index back into a mode
 * and writes it to CurrentValue. The selection button is subscribed in BindingButtons and
 * unsubscribed in UnbindingButtons, each time after the base class has done its own work.
 */
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.PowerMeter.BindingItem
{
    public class InLineFwdBindingHandler : BindingHandler
    {
        #region Members
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;
        #endregion

        #region Constructor

        public InLineFwdBindingHandler(WindowsFormsSynchronizationContext context, IButton m1 , IButton m2)
            : base(context)
        {
            _mainButton = m1;
            _selectionButton = m2;
        }
        #endregion

        #region Methods

        protected override void DataFormat(object sender , ConvertEventArgs e)
        {
            // Only integer targets are handled; any other desired type leaves e untouched.
            if (e.DesiredType != typeof(int))
            {
                return;
            }

            var value = (int)e.Value;

            // Send runs HandleDisplayFormat synchronously on the stored context, so the button is
            // updated before DataFormat returns.
            SyncContext.Send(() =>
                {
                    HandleDisplayFormat(value);
                });
        }

        /// <summary>
        /// Adapter to align UI button value with defined enumeration value sequence 
        ///  0 -> 0   ; Only Fwd
        ///  1 -> 1   ; Only Rev
        ///  3 -> 3   ; Auto Rev
        ///  2 -> 2   ; Shunt
        ///  5 -> 5   ; Series R(Thru)
        ///  4 -> 4   ; Series(Thru R)
        /// </summary>
        /// <param name="bindValue"></param>
        private void HandleDisplayFormat(int bindValue)
        {
            // Any value other than the six listed modes falls back to index 0, the same index as
            // FwdAveragePower.
            switch (bindValue)
            {
                case (int)MeasurementModeEnum.FwdAveragePower:
                    _selectionButton.IValue = 0;
                    break;
                case (int)MeasurementModeEnum.CrestFactor:
                    _selectionButton.IValue = 1;
                    break;
                case (int)MeasurementModeEnum.BurstAverageAuto:
                    _selectionButton.IValue = 3;
                    break;
                case (int)MeasurementModeEnum.BurstAverageManual:
                    _selectionButton.IValue = 2;
                    break;
                case (int)MeasurementModeEnum.CCDF:
                    _selectionButton.IValue = 5;
                    break;
                case (int)MeasurementModeEnum.PeakEnvelopePower:
                    _selectionButton.IValue = 4;
                    break;
                default:
                    _selectionButton.IValue = 0;
                    break;
            }
        }

        protected override void DataParse(object sender , ConvertEventArgs e)
        {
            // Only when the target is the enum is the value cast to MeasurementModeEnum; other
            // target types pass through unchanged.
            if (e.DesiredType == typeof(MeasurementModeEnum))
            {
                e.Value = (MeasurementModeEnum)e.Value;
            }
        }

        protected override void BindingButtons()
        {
            // Base binding comes first, then the selection button; UnbindingButtons removes them
            // in the same order.
            base.BindingButtons();
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
        }

        /// <summary>
        /// Inverse of HandleDisplayFormat: for example, index 3 sets BurstAverageAuto and index 4
        /// sets PeakEnvelopePower. An index outside 0–5 leaves CurrentValue as it was.
        /// </summary>
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {

            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = (int)MeasurementModeEnum.FwdAveragePower;
                    break;
                case 3:
                    CurrentValue = (int)MeasurementModeEnum.BurstAverageAuto;
                    break;
                case 2:
                    CurrentValue = (int)MeasurementModeEnum.BurstAverageManual;
                    break;
                case 5:
                    CurrentValue = (int)MeasurementModeEnum.CCDF;
                    break;
                case 1:
                    CurrentValue = (int)MeasurementModeEnum.CrestFactor;
                    break;
                case 4:
                    CurrentValue = (int)MeasurementModeEnum.PeakEnvelopePower;
                    break;
            }
        }
        #endregion
    }
}
