/*
 * Keeps a marker-number binding in step with one selection button, whose indexes 0 to 7 stand for
 * Mkr1 to Mkr8. When the bound value is formatted, HandleMarkerNumberFormat turns the MarkerEnum
 * value into an index through SyncContext.Send. When the user picks an index, the handler writes
 * the matching MarkerEnum value to CurrentValue. In the MenuCAClassic application mode, only Mkr1
 * to Mkr6 get an index; Mkr7 and Mkr8 clear the button instead.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class MarkerNumberBindingHandler : BindingHandler
    {
        /// <summary>
        /// m1 is used without null checks in binding, unbinding and formatting, so it must not be
        /// null.
        /// </summary>
        public MarkerNumberBindingHandler(WindowsFormsSynchronizationContext context, IButton m1) : base(context)
        {
            _selectionButton = m1;
        }

        /// <summary>
        /// success says whether selectionValue is written at the end. Cases that set it false
        /// either clear the button themselves with -1 or, for unknown values, leave the button as
        /// it was. Example: Mkr3 gives index 2; Mkr7 gives index 6 in other modes but -1 under
        /// MenuCAClassic.
        /// </summary>
        private void HandleMarkerNumberFormat(int bindValue)
        {
            var success = true;
            var selectionValue = -1;
            switch (bindValue)
            {
                // AllOff has no index of its own, so the button is cleared rather than left
                // showing the last marker.
                case (int)MarkerEnum.AllOff:
                    success = false; 
                    _selectionButton.IValue = -1;
                    break;
                case (int)MarkerEnum.Mkr1:
                    selectionValue = 0;
                    break;
                case (int)MarkerEnum.Mkr2:
                    selectionValue = 1;
                    break;
                case (int)MarkerEnum.Mkr3:
                    selectionValue = 2;
                    break;
                case (int)MarkerEnum.Mkr4:
                    selectionValue = 3;
                    break;
                case (int)MarkerEnum.Mkr5:
                    selectionValue = 4;
                    break;
                case (int)MarkerEnum.Mkr6:
                    selectionValue = 5;
                    break;
                case (int)MarkerEnum.Mkr7:
                    // Main_Gui.AppMode is read each time a value is formatted. Mkr8 repeats the
                    // same check.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
                    {
                        success = false; 
                        _selectionButton.IValue = -1;
                    }
                    else
                    {
                        selectionValue = 6;
                    }
                    break;
                case (int)MarkerEnum.Mkr8:
                    if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
                    {
                        success = false; 
                        _selectionButton.IValue = -1;
                    }
                    else
                    {
                        selectionValue = 7;
                    }
                    break;
                default:
                    success = false;
                    break;
            }

            if (success)
            {
                _selectionButton.IValue = selectionValue;
            }
        }

        /// <summary>
        /// Converts from the value in the control format to the value in the dataobject format.  IE Boolean int
        /// </summary>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            // Conversions to other target types leave e.Value unchanged and do not touch the
            // button.
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
                SyncContext.Send(delegate { HandleMarkerNumberFormat((int)e.Value); });
            }
        }

        /// <summary>
        /// Converts from the value in the dataobject format to the control format if necessary.  IE from a Boolean int to an on or off string.
        /// </summary>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            // Casts to MarkerEnum only when the binding asks for that enum.
            if (e.DesiredType == typeof(MarkerEnum))
            {
                e.Value = (MarkerEnum)e.Value;
            }
        }

        private readonly IButton _selectionButton;

        /// <summary>
        /// UnbindingButtons removes this same handler, so the two methods must stay paired.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
        }

        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
        }

        /// <summary>
        /// Updates the marker number with the values associated with the different buttons
        /// </summary>
        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Indexes outside 0 to 7, including -1 from a cleared button, leave CurrentValue
            // unchanged. Indexes 6 and 7 map to Mkr7 and Mkr8 here without checking AppMode.
            switch (e.Arg1)
            {
                case 0:
                    CurrentValue = (int)MarkerEnum.Mkr1;
                    break;
                case 1:
                    CurrentValue = (int)MarkerEnum.Mkr2;
                    break;
                case 2:
                    CurrentValue = (int)MarkerEnum.Mkr3;
                    break;
                case 3:
                    CurrentValue = (int)MarkerEnum.Mkr4;
                    break;
                case 4:
                    CurrentValue = (int)MarkerEnum.Mkr5;
                    break;
                case 5:
                    CurrentValue = (int)MarkerEnum.Mkr6;
                    break;
                case 6:
                    CurrentValue = (int)MarkerEnum.Mkr7;
                    break;
                case 7:
                    CurrentValue = (int)MarkerEnum.Mkr8;
                    break;
            }
        }
    }
}
