/*
 * Builds the sweep-setup menu: three toggle buttons (run/hold, RF in hold, source power) and two
 * menu buttons (IFBW list, sweep averaging entry), all driven by SweepView. InitializeMenus
 * creates and adds the controls, and UpdateLanguages fills their captions, so it needs the buttons
 * to exist already. Each menu activation disposes the three binding handlers and builds new ones
 * bound to the current SweepView, and deactivation disposes them again. The IFBW and averaging
 * buttons respond only when their state becomes Active, opening a selection list or a parameter
 * entry box that writes back into SweepView.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.VnaGui.Components;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class VVMSweepMenu : CollapsibleMenu
    {
        /// <summary>
        /// Bound by property name ("SweepState", "RFInHold", "SourcePower", "SweepAveraging") and
        /// also cast to ISweepControl for IFBW, so the object set here must implement that
        /// interface.
        /// </summary>
        public ISweep SweepView { get; set; }

        /// <summary>
        /// Created on the first IFBW activation and reused afterwards; its write-back delegate and
        /// selected item are reset on every activation.
        /// </summary>
        private ListSelectionWindow<String> _ifbwSelectionWindow;

        private RFInHoldBindingHandler _rfInHoldBindingHandler;
        private ToggleButtonBindingHandler<int, PowerLevel> _sourcePwrBindingHandler;
        private SweepStateBindingHandler _sweepStateBindingHandler;

        /// <summary>
        /// Read only by the source-power parse step; when null, power changes go through without
        /// any calibration check.
        /// </summary>
        public VnaGui.VnaCalibration.VnaCalibrationHandler VnaCalHandler { get; set; }

        #region IFBW

        public MenuButton IFBWButton { get; private set; }

        #endregion

        #region SweepAveraging

        public MenuButton SweepAveragingButton { get; private set; }

        #endregion

        #region RunHoldButton

        public ToggleButton RunHoldButton { get; private set; }

        #endregion

        #region Source Power

        public ToggleButton SourcePowerButton { get; private set; }

        #endregion

        #region RFPwrInHoldButton

        public ToggleButton RFPwrInHoldButton { get; private set; }

        #endregion

        protected override void InitializeMenus()
        {
            base.KeyName = "VVMSweepMenu";
            base.InitializeMenus();

            // RunHold and RFInHold keep their MenuKeyName as the resource key that UpdateLanguages
            // later uses for their headers.
            RunHoldButton = new ToggleButton
            {
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "RunHold"
            };
            AddControl(RunHoldButton);

            RFPwrInHoldButton = new ToggleButton
            {
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "RFInHold"
            };
            AddControl(RFPwrInHoldButton);

            SourcePowerButton = new ToggleButton
            {
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "SourcePower"
            };
            AddControl(SourcePowerButton);

            IFBWButton = new MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "IFBW"
            };
            AddControl(IFBWButton);

            SweepAveragingButton = new MenuButton(Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "SweepAveraging"
            };
            AddControl(SweepAveragingButton);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            
            Header = ResourceManager.Instance.GetString("SweepSetup");
            RunHoldButton.Header = ResourceManager.Instance.GetString(RunHoldButton.MenuKeyName);
            RunHoldButton.Name1 = ResourceManager.Instance.GetString("Run");
            RunHoldButton.Name2 = ResourceManager.Instance.GetString("Hold");
            RFPwrInHoldButton.Header = ResourceManager.Instance.GetString(RFPwrInHoldButton.MenuKeyName);
            RFPwrInHoldButton.Name1 = ResourceManager.Instance.GetString("On");
            RFPwrInHoldButton.Name2 = ResourceManager.Instance.GetString("Off");
            SourcePowerButton.Header = ResourceManager.Instance.GetString("SourcePower");
            SourcePowerButton.Name1 = ResourceManager.Instance.GetString("High");
            SourcePowerButton.Name2 = ResourceManager.Instance.GetString("Low");

            IFBWButton.Header = ResourceManager.Instance.GetString("IFBW");
            SweepAveragingButton.Header = ResourceManager.Instance.GetString("SweepAveraging");

        }

        /// <summary>
        /// The base handler runs first; only a transition to Active opens the IFBW list or the
        /// averaging entry box.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == Enumerations.ButtonState.Active)
            {
                if (sender == IFBWButton)
                {
                    if (_ifbwSelectionWindow == null)
                    {
                        _ifbwSelectionWindow = new ListSelectionWindow<string>
                        {
                            ListTitle = "IFBW",
                            GuiToViewMapping = GetIFBWGuiToViewMapping()
                        };
                    }

                    // Reassigned on each activation so the chosen value is written to whatever
                    // SweepView holds at that moment, not to the view seen when the window was
                    // created.
                    _ifbwSelectionWindow.SetViewDelegate = ifbw =>
                                                           ((ISweepControl) SweepView).IFBW =
                                                               ifbw;
                    // Preselects the view's current value, which takes the same "number,unit" form
                    // as the mapping's values.
                    _ifbwSelectionWindow.SelectedItem = ((ISweepControl) SweepView).IFBW;
                    MenuCtrl.ActivateSelectionListDialog(_ifbwSelectionWindow);
                }
                else if (sender == SweepAveragingButton)
                {
                    SweepAveragingChangedEvent(e);
                }
            }
        }

        /// <summary>
        /// The caller already checked for Active; the check is repeated here, and nothing opens
        /// when SweepView is null.
        /// </summary>
        private void SweepAveragingChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (e.Arg2 == Enumerations.ButtonState.Active)
            {
                if (SweepView != null)
                {
                    // A new Binding is built on every opening so the entry box edits
                    // SweepAveraging on the current SweepView; values are entered without units.
                    SweepAveragingButton.BindingData = new Binding("DataValue", SweepView, "SweepAveraging");
                    MenuCtrl.ActivateParameterEntryBox(SweepAveragingButton.Header, SweepAveragingButton.BindingData, Terminator.TerminatorType.UnitLessUnit);
                }
            }
        }

        /// <summary>
        /// Keys are the labels shown in the list and values are what the view receives, for example
        /// "100 Hz (default)" sends "100,Hz". Only called when the IFBW window is first created.
        /// </summary>
        private Dictionary<string, string> GetIFBWGuiToViewMapping()
        {
            Dictionary<string, string> strCont = new Dictionary<string, string>();
            strCont.Add("100 kHz (maximum sweep speed)", "100000,Hz");
            strCont.Add("1 kHz ", "1000,Hz");
            strCont.Add("100 Hz (default)", "100,Hz");
            strCont.Add("10 Hz (maximum dynamic range)", "10,Hz");

            return strCont;
        }

        /// <summary>
        /// Ties the toggle's SelectedValue to SweepView.SweepState; the handler converts between
        /// button index and sweep state in both directions.
        /// </summary>
        private void BindingSweepState()
        {
            RunHoldButton.BindingData = new Binding("SelectedValue", SweepView, "SweepState");

            // After HandleMenuActivation has called UnBindingHandler, this field is always null,
            // so activation always builds a new handler.
            if (_sweepStateBindingHandler == null)
            {
                _sweepStateBindingHandler = new SweepStateBindingHandler(SyncContext, RunHoldButton);
            }
            _sweepStateBindingHandler.DataBinding = RunHoldButton.BindingData;
        }

        private void BindingRFInHold()
        {
            RFPwrInHoldButton.BindingData = new Binding("SelectedValue", SweepView, "RFInHold");

            if (_rfInHoldBindingHandler == null)
            {
                _rfInHoldBindingHandler = new RFInHoldBindingHandler(SyncContext, RFPwrInHoldButton);
            }
            _rfInHoldBindingHandler.DataBinding = RFPwrInHoldButton.BindingData;
        }

        /// <summary>
        /// Same pattern as the other two bindings, but the handler's parse step can refuse a change
        /// while calibration is on.
        /// </summary>
        private void BindingSourcePower()
        {
            ToggleButton button = SourcePowerButton;
            button.BindingData = new Binding("SelectedValue", SweepView, "SourcePower");

            if (_sourcePwrBindingHandler == null)
            {
                _sourcePwrBindingHandler = new ToggleButtonBindingHandler<int, PowerLevel>(SyncContext, button)
                    {
                        ButtonToViewLookup = new Dictionary<int, int>
                        {
                            {0, 0},
                            {1, 1}
                        },
                        ParseAction = tf =>
                        {
                            if (VnaCalHandler != null)
                            {
                                // ReSharper disable once PossibleNullReferenceException
                                var rfCalView = VnaCalHandler.RFCalView;

                                if (!rfCalView.FreqChangeAllowed) // CalStatus == On
                                {
                                    var msgBox = MenuCtrl.DialogHandler.MsgBox;
                                    msgBox.Buttons = new[] {"Continue", "Cancel"};
                                    msgBox.AutoCloseDelay = 0;
                                    msgBox.Title = "Cal is On!";
                                    msgBox.Text = "Changing Source Power requires Cal to be turned off.\n";
                                    msgBox.ShowDialog(this);

                                    if (msgBox.ClickedButtonIndex == 0)
                                    {
                                        rfCalView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                        return button.IValue;
                                    }
                                    if (msgBox.ClickedButtonIndex == 1)
                                    {
                                        return tf; // not allowed
                                    }
                                }
                            }
                            return button.IValue;
                        }
                    };
            }
            // The handler gets its binding only after the parse rule above is set up.
            _sourcePwrBindingHandler.DataBinding = button.BindingData;
        }

        /// <summary>
        /// Order matters: old handlers are disposed before the three bindings are rebuilt, so each
        /// activation works with new handlers tied to the present SweepView.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UnBindingHandler();
            BindingSweepState();
            BindingRFInHold();
            BindingSourcePower();
        }

        /// <summary>
        /// Each handler is disposed and its field nulled; already-null fields are skipped, so
        /// repeated calls do nothing further.
        /// </summary>
        private void UnBindingHandler()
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
            if (_sweepStateBindingHandler != null)
            {
                _sweepStateBindingHandler.Dispose();
                _sweepStateBindingHandler = null;
            }
        }

        /// <summary>
        /// Drops the three handlers when the menu closes; the next activation creates new ones.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            UnBindingHandler();
        }
    }
}
