/*
 * Provides a menu with two parameter-entry buttons for typing a start or stop frequency. When
 * either button becomes active, CheckFreqChangedAllowed may ask the user through a dialog how to
 * handle an active calibration. If the change is allowed, the button is bound to the matching
 * property of the IFrequency view and passed to MenuCtrl's parameter entry box. Button headers and
 * shortcut names depend on Main_Gui.AppMode and are rebuilt when the language or InstrumentType
 * changes and on each menu activation. FreqView and RFCalView are assigned from outside and are
 * read only when a button activates.
 */
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.VnaGui;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;



namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class FrequencyMenu : CollapsibleMenu
    {
        MenuButton _menuStart;
        MenuButton _menuStop;
        IFrequency _freqView;
        InstrumentEnum _instrumentType;
        /// <summary>
        /// This is set true only in the constructor, after both buttons exist, and UpdateLanguages
        /// returns early while it is still false.
        /// </summary>
        readonly bool _menuCreation;
        private IContainer components;

        public FrequencyMenu(InstrumentEnum instrumentType)
        {
            _menuStart = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "StartFreq"
            };

            _menuStop = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "StopFreq"
            };

            this.AddControl(_menuStart);
            this.AddControl(_menuStop);

            _menuCreation = true;
            // The property is assigned instead of the field so that its setter runs
            // UpdateLanguages, which now passes the _menuCreation check and fills in the headers.
            InstrumentType = instrumentType;
        }

        public InstrumentEnum InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                _instrumentType = value;
                UpdateLanguages();
            }
        }

        protected override void InitializeMenus()
        {
            this.KeyName = "FrequencyMenu";
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // Any call made before the constructor sets _menuCreation stops here, so
            // UpdateMenusName is not reached during construction.
            if (!_menuCreation)
            {
                return;
            }

            Header = ResourceManager.Instance.GetString("Frequency");
            UpdateMenusName();
        }


        /// <summary>
        /// In classic CA mode the headers are the ClassicFreqStart and ClassicFreqStop texts with
        /// no key hint. In any other mode the header gets a second line naming the key, for example
        /// the StartFreq text, then a new line, then "(F1)". MenuShortcutName always uses the same
        /// resource key as the header.
        /// </summary>
        private void UpdateMenusName()
        {
            if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
            {
                _menuStart.Header = ResourceManager.Instance.GetString("ClassicFreqStart");
                _menuStop.Header = ResourceManager.Instance.GetString("ClassicFreqStop");

                _menuStart.MenuShortcutName = "ClassicFreqStart";
                _menuStop.MenuShortcutName = "ClassicFreqStop";
            }
            else
            {
                _menuStart.Header = ResourceManager.Instance.GetString("StartFreq") + "\n(F1)";
                _menuStop.Header = ResourceManager.Instance.GetString("StopFreq") + "\n(F2)";

                _menuStart.MenuShortcutName = "StartFreq";
                _menuStop.MenuShortcutName = "StopFreq";
            }
        }

        public IFrequency FreqView
        {
            set { _freqView = value; }
        }

        /// <summary>
        /// The base handler runs first, then the sender is matched by reference against the two
        /// buttons. Events from any other button get only the base handling.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuStart)
            {
                MenuStartStateChangedEvent(e);
            }
            else if (sender == _menuStop)
            {
                MenuStopStateChangedEvent(e);
            }
        }

        /// <summary>
        /// Returns true at once when RFCalView allows a frequency change. Otherwise it shows a
        /// modal dialog and may change calibration state. The result is true only when the user
        /// picks an option that turns interpolation on or user cal off. It is false on Cancel or
        /// any other dismissal.
        /// </summary>
        private bool CheckFreqChangedAllowed()
        {
            bool isAllowChangedFrequency = false;
            
            if (!RFCalView.FreqChangeAllowed)
            {
                string text;

                if (this.InstrumentType == InstrumentEnum.VNA)
                {
                    // Only a VNA in the Vna or CAAdvance menu modes gets the three-way choice.
                    // Every other case falls through to the two-button dialog below.
                    if (Main_Gui.AppMode == ApplicationMenus.MenuVna ||
                        Main_Gui.AppMode == ApplicationMenus.MenuCAAdvance)
                    {
                        text = "Changing frequency requires interpolation to\nbe turned on or Cal to be turned off.\n" +
                               "Select 'Interpolate' to turn interpolation on and\nproceed with frequency change.  " +
                               "Select 'Cal Off' to turn calibration off and proceed " +
                               "with frequency change.  Select 'Cancel' to exit this dialog. ";

                        MessageBoxHandler msg = MenuCtrl.DialogHandler.MsgBox;
                        msg.Buttons = new[] { "Interpolate", "Cal Off", "Cancel" };
                        msg.AutoCloseDelay = 0;
                        msg.Title = "Cal is On!";
                        msg.Text = text;
                        msg.ShowDialog(this);

                        // ClickedButtonIndex follows the Buttons array: 0 turns interpolation on,
                        // 1 turns user calibration off, and 2 (Cancel) or any other index changes
                        // nothing and returns false.
                        switch (msg.ClickedButtonIndex)
                        {
                            case 0:
                                isAllowChangedFrequency = true;
                                RFCalView.Interpolation = CoreGuiEnum.OnOffStatus.On;
                                break;
                            case 1:
                                isAllowChangedFrequency = true;
                                RFCalView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                break;
                            default:
                                break;
                        }
                        return isAllowChangedFrequency;
                    }

                }

                if (this.InstrumentType == InstrumentEnum.VNA)
                {
                    text = "Changing frequency requires Cal to be turned off.\n";
                }
                else
                {
                    if (RFCalView.ReadyCalExist)
                    {
                        text = "Changing frequency requires User Cal to be turned off (OSL Cal will default to 1-PORT ReadyCal).\n\nHint: Use Flex Cal to allow frequency adjustment with Cal on.";
                    }
                    else
                    {
                        text = "Changing frequency requires Cal to be turned off.\n\nHint: Use Flex Cal to allow frequency adjustment with Cal on.";
                    }
                }

                MessageBoxHandler msgt = MenuCtrl.DialogHandler.MsgBox;
                msgt.Buttons = new[] { "Continue", "Cancel" };
                msgt.AutoCloseDelay = 0;
                msgt.Title = "Cal is On!";
                msgt.Text = text;
                msgt.ShowDialog(this);

                // Only Continue (index 0) allows the change, and it first switches user
                // calibration off.
                if (msgt.ClickedButtonIndex == 0)
                {
                    isAllowChangedFrequency = true;
                    RFCalView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                }
            }
            else
            {
                isAllowChangedFrequency = true;
            }

            return isAllowChangedFrequency;
        }

        /// <summary>
        /// Reacts only when the button becomes Active. If the change is refused, the button is put
        /// back to Inactive and no entry box opens.
        /// </summary>
        private void MenuStopStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Active)
            {
                return;
            }

            bool allow = CheckFreqChangedAllowed();
            if (false == allow)
            {
                _menuStop.State = ButtonState.Inactive;
                return;
            }

            string message;
            // Classic mode reuses the header as the prompt. Other modes rebuild the prompt on one
            // line with the key hint, because their header carries the hint on a second line.
            if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
            {
                message = _menuStop.Header;
            }
            else
            {
                message = ResourceManager.Instance.GetString("StopFreq") + " (F2)";
            }

            // This ties the entry box's DataValue to StopFrequency on whatever object _freqView
            // holds at this moment.
            _menuStop.BindingData = new Binding("DataValue", _freqView, "StopFrequency");

            MenuCtrl.ActivateParameterEntryBox(message, _menuStop.BindingData, TerminatorType.FreqUnit);
        }


        private void MenuStartStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Active)
            {
                return;
            }

            // This follows the same flow as the stop handler, but for StartFrequency and the F1
            // hint.
            bool allow = CheckFreqChangedAllowed();

            if (false == allow)
            {
                _menuStart.State = ButtonState.Inactive;
                return;
            }

            //存取資料:
            _menuStart.BindingData = new Binding("DataValue", _freqView, "StartFrequency");
            string message;
            if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
            {
                message = _menuStart.Header;
            }
            else
            {
                message = ResourceManager.Instance.GetString("StartFreq") + " (F1)"; ;
            }
            MenuCtrl.ActivateParameterEntryBox(message, _menuStart.BindingData, TerminatorType.FreqUnit);
        }


        /// <summary>
        /// AppMode is read again on each activation, so a switch into or out of classic mode shows
        /// in the button names the next time the menu opens.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UpdateMenusName();
        }

        /// <summary>
        /// CheckFreqChangedAllowed reads this for the allowance flag and the ReadyCal check, and
        /// writes to it to turn interpolation on or user calibration off.
        /// </summary>
        internal IRFCal RFCalView { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.ResumeLayout(false);
        }
    }
}
