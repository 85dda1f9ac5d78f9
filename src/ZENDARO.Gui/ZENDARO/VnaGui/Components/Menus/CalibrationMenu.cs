/*
 * Builds and drives a collapsible calibration menu for a vector network analyzer GUI.
 * InitializeMenus creates the fixed buttons. UpdateMenusLayout rebuilds which buttons show
 * whenever ApplicationMode is set or the menu is activated; it adds the thru-update, interpolation
 * and diagnostic buttons on demand. Completed button presses are routed either to the shared
 * VnaCalibrationHandler or to a calibration info window. Binding handlers tie the two toggles to
 * properties of the RF calibration view. While the menu is active, it listens to that view's
 * PropertyChanged event to rebuild the layout. The view properties should be set before
 * BindingButtons runs, because the bindings read _rfCalView at that moment.
 */
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.Gui;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.VnaCalibration;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Component.Menus;
using System.Collections.Generic;
using ZENDARO.Gui.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.CommonGui.SharedComponents;

namespace ZENDARO.VnaGui.Components.Menus
{
    public class CalibrationMenu : CollapsibleMenu
    {
        /// <summary>
        /// Start, info and correction buttons are created in InitializeMenus. The thru-update,
        /// insta-cal and interpolation buttons are created lazily and can stay null.
        /// </summary>
        private MenuButton _menuStartCal;
        private MenuButton _menuThruUpdateCal;
        private MenuButton _menuCalInfo;
        private MenuButton _menuInstaCalControl;
        private ToggleButton _menuCalCorrection;
        private ToggleButton _menuCalInterpolation;

        /// <summary>
        /// Both handlers are created by the Binding* methods and are disposed and set to null in
        /// UnbindingButtons, so a later bind starts with fresh handlers.
        /// </summary>
        private CalCorrectionBindingHandler _handlerCalCorrection;
        private ToggleButtonBindingHandler<int, CoreGuiEnum.OnOffStatus> _handlerInterpolation;
        /// <summary>
        /// Tracks whether the insta-cal button is currently added to the menu. The button object
        /// itself is kept after RemoveControl, so a null check alone cannot answer this.
        /// </summary>
        private bool _instalCalDiagnosticCreated;

        private readonly VnaCalibrationHandler _vnaCalHandler;

        private IRFCal _rfCalView;
        private ISweep _sweepView;
        private IFrequency _frequencyView;

        /// <summary>
        /// Holds whether the last layout pass showed the thru-update button;
        /// RFCalViewPropertyChanged compares against it to decide whether a rebuild is needed.
        /// </summary>
        private bool _thruUpdateMenuAvailable;
        private ApplicationMenus _applicationMode;

        /// <summary>
        /// Only stores the handler and model here; no buttons exist until InitializeMenus runs.
        /// </summary>
        public CalibrationMenu(VnaCalibrationHandler handler, InstrumentEnum instrument)
        {
            _vnaCalHandler = handler;
            Model = instrument;
            _thruUpdateMenuAvailable = false;
        }

        /// <summary>
        /// Fixed at construction. The interpolation checks use it, while the thru-update and
        /// correction-label checks read SystemConfigurable.InstrumentName instead.
        /// </summary>
        private InstrumentEnum Model { set; get; }

        public ApplicationMenus ApplicationMode
        {
            get{ return _applicationMode;}
            // Every assignment triggers a full layout rebuild, so it must not happen before
            // InitializeMenus has created the buttons.
            set 
            {
                _applicationMode = value;
                UpdateMenusLayout();
            }
        }

        public IRFCal RFCalView
        {
            // Forwards the new view to an existing correction handler. The Binding object still
            // holds whichever view was current when BindingCalCorrection last ran.
            set 
            {
                _rfCalView = value;
                if (_handlerCalCorrection != null)
                {
                    _handlerCalCorrection.RFCalView = value;
                }
            }
            get { return _rfCalView; }
        }

        public ISweep SweepView
        {
            set 
            {
                _sweepView = value;
                if (_handlerCalCorrection != null)
                {
                    _handlerCalCorrection.SweepView = value;
                }
            }
            get { return _sweepView; }
        }

        public IFrequency FrequencyeView
        {
            set 
            {
                _frequencyView = value;
                if (_handlerCalCorrection != null)
                {
                    _handlerCalCorrection.FreqView = value;
                }
            }
            get { return _frequencyView; }
        }

        /// <summary>
        /// Always adds the start, info and correction buttons, in that order; the other buttons are
        /// added later by UpdateMenusLayout.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "CalibrationMenu";

            _menuStartCal = new MenuButton(ButtonType.Dialog)
                                {
                                    ImageResx = DialogButtonImageResx,
                                    MenuKeyName = "StartCal"
                                };

            AddControl(_menuStartCal);

            _menuCalInfo = new MenuButton(ButtonType.Dialog)
                               {
                                   ImageResx = DialogButtonImageResx,
                                   MenuKeyName = "CalInfo"
                               };
            AddControl(_menuCalInfo);

            // On USBSiteMaster the toggle uses the "UserCal" resource key, and on other
            // instruments it uses "CalCorrection". Either way it is bound to UserCalStatus.
            _menuCalCorrection = SystemConfigurable.InstrumentName == InstrumentEnum.USBSiteMaster ? new ToggleButton()
                                    {
                                        ImageResx = ToggleButtonImageResx,
                                        MenuKeyName = "UserCal"
                                    }: new ToggleButton()
                                    {
                                        ImageResx = ToggleButtonImageResx,
                                        MenuKeyName = "CalCorrection"
                                    };

            AddControl(_menuCalCorrection);
        }

        /// <summary>
        /// Only the start and correction buttons change; the info button and the optional buttons
        /// keep their state.
        /// </summary>
        internal void DisableButton(bool disable)
        {
            _menuStartCal.IsInactive = disable;
            _menuCalCorrection.IsInactive = disable;
        }

        /// <summary>
        /// Relies on _rfCalView and _handlerCalCorrection being set, which means BindingButtons has
        /// already run. It acts only when UserCalStatus is On; it shows an asynchronous message and
        /// then writes the handler value and the button value directly.
        /// </summary>
        internal void TurnOffCal()
        {
            if (_rfCalView.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
            {
                MessageCenter.Instance.ShowAsyncMessageBox("Cal is On!", "USB Site Master is disconnected.  Calibration will be turned off.",0, new List<string>{"OK"});
                _handlerCalCorrection.CurrentValue = 0;
                _menuCalCorrection.IValue = 1;
            }
        }

        private void UpdateMenusLayout()
        {
            // Starts from a cleared button set, and each button that should appear is made visible
            // again below.
            ClearButtons();

            MenuButtonVisibility(_menuStartCal, true);
            // Reset before the check so the flag reflects only this pass.
            _thruUpdateMenuAvailable = false;
            // The thru-update button requires a view, a WindMax instrument, and the view reporting
            // thru-update calibration as available.
            if ((RFCalView != null) && (SystemConfigurable.InstrumentName == InstrumentEnum.WindMax) && (RFCalView.ThruUpdateCalibrationAvailable))
            {
                // Created and added once; later passes only make it visible again.
                if (_menuThruUpdateCal == null)
                {
                    _menuThruUpdateCal = new MenuButton(ButtonType.Dialog)
                                             {
                                                 ImageResx = DialogButtonImageResx,
                                                 MenuKeyName = "ThruUpdate"
                                             };
                    AddControl(_menuThruUpdateCal);
                }
                else
                {
                    MenuButtonVisibility(_menuThruUpdateCal, true);
                }
                _thruUpdateMenuAvailable = true;
            }

            MenuButtonVisibility(_menuCalInfo, true);
            // Interpolation is offered only in the VNA and CA-advance modes on a WindMax model. In
            // any other mode it is not made visible again after ClearButtons.
            switch (ApplicationMode)
            {
                case ApplicationMenus.MenuVna:
                case ApplicationMenus.MenuCAAdvance:
                    if (Model == InstrumentEnum.WindMax)
                    {
                        if (_menuCalInterpolation == null)
                        {
                            _menuCalInterpolation = new ToggleButton()
                                                        {
                                                            ImageResx = ToggleButtonImageResx,
                                                            MenuKeyName = "CalInterpolation"
                                                        };

                            AddControl(_menuCalInterpolation);
                        }
                        else
                        {
                            MenuButtonVisibility(_menuCalInterpolation, true);    
                        }
                    }
                    break;
            }

            MenuButtonVisibility(_menuCalCorrection, true);
            // Languages are refreshed last so that buttons created during this pass get their
            // headers.
            CheckAndCreateDiagnosticMenus();

            UpdateLanguages();
        }

        /// <summary>
        /// The fixed buttons are always non-null here; the lazily created ones are handled by
        /// helpers that skip them while null.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Calibration");
            _menuStartCal.Header = ResourceManager.Instance.GetString(_menuStartCal.MenuKeyName);

            _menuCalCorrection.Header = ResourceManager.Instance.GetString(_menuCalCorrection.MenuKeyName);

            _menuCalCorrection.Name1 = ResourceManager.Instance.GetString("On");
            _menuCalCorrection.Name2 = ResourceManager.Instance.GetString("Off");

            _menuCalInfo.Header = ResourceManager.Instance.GetString(_menuCalInfo.MenuKeyName);

            UpdateThruUpdateMenu();

            UpdateCalInterpolationMenu();
        }

        private void UpdateThruUpdateMenu()
        {
            if (_menuThruUpdateCal != null)
            {
                _menuThruUpdateCal.Header = ResourceManager.Instance.GetString(_menuThruUpdateCal.MenuKeyName);
            }
        }

        //update the calibration interpolation menu to display the new languages
        private void UpdateCalInterpolationMenu()
        {
            if (_menuCalInterpolation != null)
            {
                _menuCalInterpolation.Header =
                   ResourceManager.Instance.GetString(_menuCalInterpolation.MenuKeyName);
                _menuCalInterpolation.Name1 = ResourceManager.Instance.GetString("On");
                _menuCalInterpolation.Name2 = ResourceManager.Instance.GetString("Off");
            }
        }


        /// <summary>
        /// Only the Completed state triggers an action. Comparing sender with a null field never
        /// matches, so buttons that were never created are ignored.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == ButtonState.Completed)
            {
                if (sender == _menuStartCal)
                {
                    // DialogMode is set before StartCal so the handler starts in the matching
                    // mode, either standard or thru-update.
                    _vnaCalHandler.DialogMode = GuiEnum.CalModeType.Standard;
                    _vnaCalHandler.StartCal();
                }
                else if (sender == _menuThruUpdateCal)
                {
                    _vnaCalHandler.DialogMode = GuiEnum.CalModeType.ThruUpdate;
                    _vnaCalHandler.StartCal();
                }
                else if (sender == _menuInstaCalControl)
                {
                    // testing controls
                    MenuCtrl.ActiveMenuKeyName = "INSTA_CAL_CONTROLS"; 
                }
                else if (_menuCalInfo != null && sender == _menuCalInfo)
                {
                    // The window receives the current views each time it opens, so a view that was
                    // replaced since the last opening is picked up.
                    VnaCalInfoWindow calInfoWnd = VnaCalibrationFactory.Instance.GetCalibrationInfoWindow();

                    calInfoWnd.RFCalView = RFCalView;
                    calInfoWnd.SweepView = SweepView;
                    calInfoWnd.FrequencyView = FrequencyeView;
                    calInfoWnd.SystemLogView = ZENDARO.Builder.ServiceFactory.GetInstance().GetView().SystemLog;
                    MenuCtrl.ActivateApplicationWindow(calInfoWnd);
                }
            }
        }

        /// <summary>
        /// A new Binding of the button's SelectedValue to UserCalStatus is made on each call. The
        /// handler is created only once and then reused, and is given the new binding each time.
        /// </summary>
        private void BindingCalCorrection()
        {
            _menuCalCorrection.BindingData = new System.Windows.Forms.Binding(
                "SelectedValue", _rfCalView, "UserCalStatus");
  
            if (_handlerCalCorrection == null)
            {
                _handlerCalCorrection =
                    new CalCorrectionBindingHandler(SyncContext, _menuCalCorrection)
                    {
                        RFCalView = RFCalView,
                        FreqView = FrequencyeView,
                        SweepView = SweepView,
                        MsgBox = MenuCtrl.DialogHandler.MsgBox,
                        ParentControl = this
                    };
            }
            _handlerCalCorrection.DataBinding = _menuCalCorrection.BindingData;
        }

        /// <summary>
        /// Binds SelectedValue to the view's Interpolation property through a handler created once.
        /// </summary>
        private void BindingCalInterpolation()
        {
            _menuCalInterpolation.BindingData = new System.Windows.Forms.Binding(
                "SelectedValue", _rfCalView, "Interpolation");
  
            if (_handlerInterpolation == null)
            {
                _handlerInterpolation =
                    new ToggleButtonBindingHandler<int, CoreGuiEnum.OnOffStatus>(SyncContext, _menuCalInterpolation)
                    {
                        ButtonToViewLookup = new Dictionary<int, int>()
                                                 {
                                                     {0, (int) CoreGuiEnum.OnOffStatus.On},
                                                     {1, (int) CoreGuiEnum.OnOffStatus.Off}
                                                 }
                    };
            }
            _handlerInterpolation.DataBinding = _menuCalInterpolation.BindingData;
        }

  
        /// <summary>
        /// Correction is always bound. Interpolation is bound only under the same model and mode
        /// rules the layout uses, because _menuCalInterpolation exists only after UpdateMenusLayout
        /// has created it in one of those modes.
        /// </summary>
        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);

            BindingCalCorrection();
            if (Model == InstrumentEnum.WindMax)
            {
                if (ApplicationMode == ApplicationMenus.MenuCAAdvance || ApplicationMode == ApplicationMenus.MenuVna)
                {
                    BindingCalInterpolation();
                }
            }
        }

        /// <summary>
        /// Disposes each handler and clears the reference, so BindingButtons builds new handlers
        /// afterwards.
        /// </summary>
        internal override void UnbindingButtons()
        {
            if (_handlerCalCorrection != null)
            {
                _handlerCalCorrection.Dispose();
                _handlerCalCorrection = null;
            }

            if (_handlerInterpolation != null)
            {
                _handlerInterpolation.Dispose();
                _handlerInterpolation = null;
            }
        }

        /// <summary>
        /// Rebuilds the layout on every activation. Removing the handler before adding it keeps a
        /// single subscription even if activation happens twice without deactivation.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            UpdateMenusLayout();
            if (RFCalView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)RFCalView).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(RFCalViewPropertyChanged);
                ((System.ComponentModel.INotifyPropertyChanged)RFCalView).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(RFCalViewPropertyChanged);
            }
        }

        /// <summary>
        /// Drops the subscription so view changes no longer rebuild this menu while it is inactive.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            if (RFCalView != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)RFCalView).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(RFCalViewPropertyChanged);
            }
        }

        /// <summary>
        /// Reacts only in VNA mode and only to the user-cal or cal-valid properties. It rebuilds
        /// only when availability differs from the last layout; for example, if
        /// _thruUpdateMenuAvailable is false and the view now reports true, the rebuild shows the
        /// button and sets the flag to true.
        /// </summary>
        [ZENDARO.Core.CrossCutting.CrossThreadMethod(true)]
        void RFCalViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ApplicationMode == ApplicationMenus.MenuVna)
            {
                if (e.PropertyName == CoreGuiBindConst.bdUserCal || e.PropertyName == GuiBinding.bdCalValid)
                {
                    bool isEnable = RFCalView.ThruUpdateCalibrationAvailable;
                    if (isEnable != _thruUpdateMenuAvailable)
                    {
                        UpdateMenusLayout();
                    }
                }
            }
        }

        /// <summary>
        /// In debug menu mode on USBNoSoft or USBSiteMaster, it creates the insta-cal button once
        /// and adds it once, guarded by the flag. Its header and the controller's insta-cal
        /// controls are refreshed on every layout pass. Outside debug mode, it removes the button
        /// if it was added.
        /// </summary>
        private void CheckAndCreateDiagnosticMenus()
        {

            if (Main_Gui.MenuMode == MenuMode.Debug)
            {
                if (SystemConfigurable.InstrumentName == InstrumentEnum.USBNoSoft ||
                    SystemConfigurable.InstrumentName == InstrumentEnum.USBSiteMaster)
                {
                    if (_menuInstaCalControl == null)
                    {
                        _menuInstaCalControl = new MenuButton(ButtonType.NSubmenu)
                                                   {
                                                       Font = FontFactoryController.Instance.NormalFont,
                                                       ImageResx = NSubmenuButtonImageResx,
                                                       MenuKeyName = "InstaCalControls"
                                                   };
                    }

                    if (!_instalCalDiagnosticCreated)
                    {
                        _instalCalDiagnosticCreated = true;
                        AddControl(_menuInstaCalControl);
                    }

                    _menuInstaCalControl.Header = ResourceManager.Instance.GetString(_menuInstaCalControl.MenuKeyName);
                    ((ZENDARO.Gui.VnaGui.Components.MenuController)MenuCtrl).CreateInstaCalControls();
                }
            }
            else
            {
                if (_instalCalDiagnosticCreated)
                {
                    RemoveControl(_menuInstaCalControl);
                    _instalCalDiagnosticCreated = false;
       
                }
            }
        }

        /// <summary>
        /// Exposes the correction toggle, which exists once InitializeMenus has run.
        /// </summary>
        public IButton CalCorrectionButton
        {
            get { return _menuCalCorrection; }
        }

        /// <summary>
        /// Can be null until a debug-mode layout pass on a supported instrument has created the
        /// button.
        /// </summary>
        public IButton InstalCalControlButton
        {
            get { return _menuInstaCalControl; }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, and base disposal
            // always follows.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // CalibrationMenu
            //
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
