/*
 * Power setup menu with two toggle buttons: source power (High/Low) and RF in hold (On/Off).
 * BindingButtons binds them to SweepView's SourcePower and RFInHold through binding handlers, and
 * UnbindingButtons disposes those handlers. The source power handler's ParseAction checks user
 * calibration before a change goes through. If calibration is on, a dialog asks whether to turn it
 * off and continue, or cancel. SweepView must be set before binding, and VnaCalHandler is
 * optional.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class PowerSetupMenu : CollapsibleMenu
    {
        #region Initializing
        public ToggleButton SourcePowerButton
        {
            get;
            private set;
        }

        public ToggleButton RFPwrInHoldButton
        {
            get;
            private set;
        }
        public ISweep SweepView
        {
            get;
            set;
        }

        public VnaCalibrationHandler VnaCalHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Both buttons are created here and added in display order.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "PowerSetupMenu";
            SourcePowerButton = new ToggleButton
                                    {
                                        ImageResx =
                                           Common.Menus.Enumerations.ToggleButtonImageResx,
                                        MenuKeyName = "SourcePower"
                                    };
            AddControl(SourcePowerButton);

            RFPwrInHoldButton = new ToggleButton
                                    {
                                        ImageResx =
                                            Common.Menus.Enumerations.ToggleButtonImageResx,
                                        MenuKeyName = "RFInHold"
                                    };
            AddControl(RFPwrInHoldButton);

        }

        /// <summary>
        /// Runs the base binding first, then binds each button to SweepView using the shared
        /// SyncContext.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingRFInHold();
            BindingSourcePower();
        }

        /// <summary>
        /// Disposes each handler and clears the field, so the next BindingButtons call creates new
        /// handlers.
        /// </summary>
        internal override void UnbindingButtons()
        {
            if (_rfInHoldBindingHandler != null)
            {
                _rfInHoldBindingHandler.Dispose();
                _rfInHoldBindingHandler = null;
            }

            if (_sourcePwrBindingHandler != null)
            {
                _sourcePwrBindingHandler.Dispose();
                _sourcePwrBindingHandler = null;
            }
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("PowerSetup");
            RFPwrInHoldButton.Header = ResourceManager.Instance.GetString(RFPwrInHoldButton.MenuKeyName);
            // Name1 is On and Name2 is Off, so toggle index 0 means On.
            RFPwrInHoldButton.Name1 = ResourceManager.Instance.GetString("On");
            RFPwrInHoldButton.Name2 = ResourceManager.Instance.GetString("Off");
            SourcePowerButton.Header = ResourceManager.Instance.GetString("SourcePower");
            SourcePowerButton.Name1 = ResourceManager.Instance.GetString("High");
            SourcePowerButton.Name2 = ResourceManager.Instance.GetString("Low");
        }
        #endregion

        #region Bindings
        private RFInHoldBindingHandler _rfInHoldBindingHandler;


        /// <summary>
        /// The handler maps the toggle's int index onto a PowerLevel value of
        /// SweepView.SourcePower.
        /// </summary>
        private ToggleButtonBindingHandler<int, PowerLevel> _sourcePwrBindingHandler;

        #region RFInHold
        private void BindingRFInHold()
        {
            RFPwrInHoldButton.BindingData =
                new Binding("SelectedValue",
                    SweepView,
                    "RFInHold");

            // The handler is created once and reused; only its DataBinding is replaced on each
            // bind.
            if (_rfInHoldBindingHandler == null)
            {
                _rfInHoldBindingHandler = new RFInHoldBindingHandler(SyncContext, RFPwrInHoldButton);
            }
            _rfInHoldBindingHandler.DataBinding = RFPwrInHoldButton.BindingData;

        }
        #endregion


        private void BindingSourcePower()
        {

            var button = SourcePowerButton;
            button.BindingData = new Binding("SelectedValue", SweepView, "SourcePower");

            if (_sourcePwrBindingHandler == null)
            {
                // ParseAction picks the value passed on. With no VnaCalHandler, or with user
                // calibration off, it returns button.IValue. With calibration on, Continue (index
                // 0) turns calibration off and returns button.IValue, and Cancel (index 1) returns
                // the incoming tf. Any other closing of the dialog falls through to button.IValue.
                _sourcePwrBindingHandler =
                    new ToggleButtonBindingHandler<int, PowerLevel>(SyncContext, button)
                    {
                        ButtonToViewLookup = new System.Collections.Generic.Dictionary<int, int>()
                                    {
                                            {0,0},
                                            {1,1}                                     
                                    },

                        ParseAction = (tf) =>
                        {
                            if (VnaCalHandler != null)
                            {
                                var vnaCal = VnaCalHandler.RFCalView;
                                if (vnaCal.UserCalStatus == OnOffStatus.On)
                                {
                                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                                    {
                                        msgBox.Buttons = new string[] { "Continue", "Cancel" };

                                        // Uses AutoCloseDelay 0, so the user must pick Continue or
                                        // Cancel.
                                        msgBox.AutoCloseDelay = 0;
                                        msgBox.Title = "Cal is On!";

                                        msgBox.Text = "Changing Source Power requires Cal to be turned off.\n";
                                        msgBox.ShowDialog(this);

                                        if (msgBox.ClickedButtonIndex == 0)
                                        {
                                            vnaCal.UserCalStatus = OnOffStatus.Off;
                                            return button.IValue;
                                        }
                                        if (msgBox.ClickedButtonIndex == 1)
                                        {
                                            return tf;
                                        }
                                    }
                                }
                            }
                            return button.IValue;
                        }
                    };
            }
            _sourcePwrBindingHandler.DataBinding = button.BindingData;


        }






        #endregion

    }
}
