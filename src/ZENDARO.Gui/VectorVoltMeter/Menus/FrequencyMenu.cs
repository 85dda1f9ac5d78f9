/*
 * Menu with one parameter-entry button for the measurement frequency. When the button reaches the
 * Unchecked state, CheckFreqChangedAllowed consults RFCalView. If calibration blocks frequency
 * changes, the user must agree to turn calibration off; otherwise the button is set Inactive and
 * nothing is edited. On approval the button is bound to FrequencyView.CWFreq and the shared
 * parameter entry box opens with frequency units. FrequencyView, RFCalView and InstrumentType must
 * be assigned before the button is used.
 */
using System.Windows.Forms;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class FrequencyMenu : Common.Menus.CollapsibleMenu
    {
        public IFrequency FrequencyView { get; set; }
        internal IRFCal RFCalView { get; set; }
        public InstrumentEnum InstrumentType { get; set; }

        private Common.Menus.MenuItems.MenuButton _menuFrequency;
        
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Frequency");
            _menuFrequency.Header = Common.ResourceManager.Instance.GetString("MeasurementFrequency");
        }

        protected override void InitializeMenus()
        {
            KeyName = "FrequencyMenu";
            _menuFrequency = new Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "VVMFrequency"
            };

            AddControl(_menuFrequency);
        }

        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Common.Menus.Enumerations.ButtonType, Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Other buttons and other states go only to the base handler.
            if (sender == _menuFrequency && e.Arg2 == Common.Menus.Enumerations.ButtonState.Unchecked)
            {
                var result = CheckFreqChangedAllowed();
                if (!result)
                {
                    _menuFrequency.State = Common.Menus.Enumerations.ButtonState.Inactive;
                    return;
                }
                // A new binding is built on every press, so the entry box edits the FrequencyView
                // assigned at that moment.
                _menuFrequency.BindingData = new Binding("DataValue", FrequencyView, "CWFreq");
                MenuCtrl.ActivateParameterEntryBox(_menuFrequency.Header, _menuFrequency.BindingData, TerminatorType.FreqUnit);
            }
        }

        /// <summary>
        /// Returns true at once when FreqChangeAllowed is set. Otherwise a modal Continue/Cancel
        /// box appears: Continue, index 0, switches UserCalStatus to Off and returns true, while
        /// any other result returns false.
        /// </summary>
        private bool CheckFreqChangedAllowed()
        {
            bool result = false;
            if (!RFCalView.FreqChangeAllowed)
            {
                string message;
                // For a VNA instrument the Flex Cal hint is left out of the message.
                if (InstrumentType == InstrumentEnum.VNA)
                {
                    message =
                    "Changing frequency requires Cal to be turned off.\n";
                }
                else
                {
                    message =
                   "Changing frequency requires Cal to be turned off.\n\nHint: Use Flex Cal to allow frequency adjustment with Cal on.";
                }
                var messageBox = MenuCtrl.DialogHandler.MsgBox;
                messageBox.Buttons = new[] { "Continue", "Cancel" };
                messageBox.AutoCloseDelay = 0;
                messageBox.Title = "Cal is On!";
                messageBox.Text = message;
                messageBox.ShowDialog(this);
                if (messageBox.ClickedButtonIndex == 0)
                {
                    result = true;
                    RFCalView.UserCalStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus.Off;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
