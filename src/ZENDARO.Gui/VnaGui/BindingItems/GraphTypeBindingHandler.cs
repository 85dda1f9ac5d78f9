/*
 * Keeps a measurement-type binding in step with three menu buttons. _singleButton covers LogM,
 * LogPA, Phase, GroupDelay and SWR. The optional _dualButton covers LinPA, LinPB and LinAB. The
 * optional _nonRatioButton covers the three ratio types. When the bound value is formatted,
 * HandleDataFormat chooses which button shows the value and sets the other two to -1. When the
 * user changes a button, its handler maps the index back to a measurement type, writes
 * CurrentValue, and then sets the other buttons to -1.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    internal class GraphTypeBindingHandler : BindingHandler
    {
        /// <summary>
        /// m1 must not be null: BindingButtons, UnbindingButtons, HandleDataFormat and the dual and
        /// ratio handlers all use it without a check. m2 and m3 may be null, because every use of
        /// them is guarded.
        /// </summary>
        public GraphTypeBindingHandler(WindowsFormsSynchronizationContext context, IButton m1,
                                       IButton m2, IButton m3) : base(context)
        {
            _singleButton = m1;
            _dualButton = m2;
            _nonRatioButton = m3;
        }

        /// <summary>
        /// Both sibling indexes start at -1, so only the button that owns the value gets a real
        /// index. For example, LinPB sets dualType to 1: the dual button shows 1, and the single
        /// and ratio buttons show -1. A value missing from the switch leaves _singleButton as it
        /// was but still sets the other two buttons to -1.
        /// </summary>
        private void HandleDataFormat(int bindValue)
        {
            var nonRatioType = -1;
            var dualType = -1;
            var mainType = bindValue;

            switch (mainType)
            {
                case (int)GuiEnum.MeasurementType.LinPA:
                    dualType = 0;
                    _singleButton.IValue = -1;
                    break;
                case (int)GuiEnum.MeasurementType.LinPB:
                    dualType = 1;
                    _singleButton.IValue = -1;
                    break;
                case (int)GuiEnum.MeasurementType.LinAB:
                    dualType = 2;
                    _singleButton.IValue = -1;
                    break;
                case (int)GuiEnum.MeasurementType.Phase:
                    _singleButton.IValue = 2;
                    break;
                case (int)GuiEnum.MeasurementType.LogPA:
                    _singleButton.IValue = 1;
                    break;
                case (int)GuiEnum.MeasurementType.SWR:
                    _singleButton.IValue = 4;
                    break;
                case (int)GuiEnum.MeasurementType.LogM:
                    _singleButton.IValue = 0;
                    break;
                case (int)GuiEnum.MeasurementType.GroupDelay:
                    _singleButton.IValue = 3;
                    break;
                // Ratio types select indexes 0 to 2 on _nonRatioButton, in PA, PB, AB order.
                case (int)GuiEnum.MeasurementType.LinPARatio:
                    nonRatioType = 0;
                    _singleButton.IValue = -1;
                    break;
                case (int)GuiEnum.MeasurementType.LinPBRatio:
                    nonRatioType = 1;
                    _singleButton.IValue = -1;
                    break;
                case (int)GuiEnum.MeasurementType.LinABRatio:
                    nonRatioType = 2;
                    _singleButton.IValue = -1;
                    break;
            }
            
            // These null checks let the handler run with only the single button.
            if (_nonRatioButton != null)
            {
                _nonRatioButton.IValue = nonRatioType;
            }
            
            if (_dualButton != null)
            {
                _dualButton.IValue = dualType;
            }
        }

        /// <summary>
        /// Converts from the value in the control format to the value in the dataobject format.  IE Boolean int
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            // Only conversions to int refresh the buttons; other target types leave e.Value
            // unchanged. The button update goes through SyncContext.Send.
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(delegate { HandleDataFormat((int)e.Value); });
            }
        }

        /// <summary>
        /// Converts from the value in the dataobject format to the control format if necessary.  IE from a Boolean int to an on or off string.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            // Casts to MeasurementType only when the binding asks for that enum; other types pass
            // through as they are.
            if (e.DesiredType == typeof(GuiEnum.MeasurementType))
            {
                e.Value = (GuiEnum.MeasurementType)e.Value;
            }
        }

        private readonly IButton _singleButton;
        private readonly IButton _dualButton;
        private readonly IButton _nonRatioButton;

        /// <summary>
        /// Each present button gets its own handler here. UnbindingButtons removes the same set, so
        /// any subscription added here needs a matching removal there.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _singleButton.ValueChangedEvent += MainButtonValueChangedEvent;
            if (_dualButton != null)
            {
                _dualButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            }
            if (_nonRatioButton != null)
            {
                _nonRatioButton.ValueChangedEvent += TernaryButtonValueChangedEvent;
            }
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _singleButton.ValueChangedEvent -= MainButtonValueChangedEvent;
            if (_dualButton != null)
            {
                _dualButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            }
            if (_nonRatioButton != null)
            {
                _nonRatioButton.ValueChangedEvent -= TernaryButtonValueChangedEvent;
            }

        }

        /// <summary>
        /// Updates the data type based on the vaues associated with the different buttons
        /// </summary>
        protected void MainButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // newValue stays -1 for an argument of -1 and for any index outside 0 to 4, and then
            // nothing is written. Clearing the single button from another handler therefore leaves
            // CurrentValue alone. The indexes match HandleDataFormat: 0 LogM, 1 LogPA, 2 Phase, 3
            // GroupDelay, 4 SWR.
            var newValue = -1;
            if (e.Arg1 != -1)
            {
                switch (e.Arg1)
                {
                    case 0:
                        newValue = (int)GuiEnum.MeasurementType.LogM;
                        break;
                    case 2:
                        newValue = (int)GuiEnum.MeasurementType.Phase;
                        break;

                    case 4:
                        newValue = (int)GuiEnum.MeasurementType.SWR;
                        break;

                    case 1:
                        newValue = (int) GuiEnum.MeasurementType.LogPA;
                        break;

                    case 3:
                        newValue = (int) GuiEnum.MeasurementType.GroupDelay;
                        break;
                }

                if (newValue != -1)
                {
                    // CurrentValue is stored first, then the siblings are cleared. Their own
                    // handlers return early on -1, so the clearing does not overwrite the stored
                    // value.
                    CurrentValue = newValue;
                    if (_dualButton != null)
                    {
                        _dualButton.IValue = -1;
                    }
                    if (_nonRatioButton != null)
                    {
                        _nonRatioButton.IValue = -1;
                    }
                }
            }

        }

        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            int measType;

            // Any index other than 0 and 2 selects LinPB. An argument of -1 changes nothing.
            if (e.Arg1 == -1)
            {
                return;
            }
            switch (e.Arg1)
            {
                case 0:
                    measType = (int)GuiEnum.MeasurementType.LinPA;
                    break;
                case 2:
                    measType = (int)GuiEnum.MeasurementType.LinAB;
                    break;
                default:
                    measType = (int)GuiEnum.MeasurementType.LinPB;
                    break;
            }
            // After LinPA, LinPB or LinAB is stored, the other two buttons are cleared. For
            // example, index 2 stores LinAB and sets the single and ratio buttons to -1.
            CurrentValue = measType;
            _singleButton.IValue = -1;

            if (_nonRatioButton != null)
            {
                _nonRatioButton.IValue = -1;
            }
        }

        protected void TernaryButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            int measType;

            // Any index other than 1 and 2 selects LinPARatio. An argument of -1 changes nothing.
            if (e.Arg1 == -1)
            {
                return;
            }
            switch (e.Arg1)
            {
                case 1:
                    measType = (int)GuiEnum.MeasurementType.LinPBRatio;
                    break;
                case 2:
                    measType = (int)GuiEnum.MeasurementType.LinABRatio;
                    break;
                default:
                    measType = (int)GuiEnum.MeasurementType.LinPARatio;
                    break;
            }
            // Stores the ratio type, then clears the single and dual buttons. Their handlers
            // ignore -1, so CurrentValue keeps this value.
            CurrentValue = measType;
            _singleButton.IValue = -1;

            if (_dualButton != null)
            {
                _dualButton.IValue = -1;
            }
        }
    }
}
