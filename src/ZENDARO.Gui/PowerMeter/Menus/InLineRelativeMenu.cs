/*
 * Provides forward and reverse relative-mode toggles, each bound to a property of the in-line
 * sensor view through its own RelativeModeBindingHandler. InLineBinding builds both bindings,
 * creating each handler on first use and reusing it after that. InLineUnBinding disposes whichever
 * handlers exist and clears them, so the next binding starts fresh. PowerMeterView must be set
 * first, since the bindings read InLineSensorView from it.
 */
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.BindingItem;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class InLineRelativeMenu : CollapsibleMenu
    {
        private ToggleButton _menuFwdRelative;
        private ToggleButton _menuRevRelative;
        private IPowerMeterView _powerMeterView;
        /// <summary>
        /// There is one handler per toggle, so the forward and reverse buttons are bound and torn
        /// down independently; each is null until InLineBinding runs.
        /// </summary>
        private RelativeModeBindingHandler _fwdRelativeModeBindingHandler;
        private RelativeModeBindingHandler _revRelativeModeBindingHandler;
        protected override void InitializeMenus()
        {
            KeyName = "InLineRelativeMenu";
            _menuFwdRelative = new ToggleButton() {ImageResx = Enumerations.ToggleButtonImageResx, MenuKeyName = "FwdRelative"};
            AddControl(_menuFwdRelative);
            _menuRevRelative = new ToggleButton() { ImageResx = Enumerations.ToggleButtonImageResx, MenuKeyName = "RevRelative" };
            AddControl(_menuRevRelative);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Relative");
            _menuFwdRelative.Header = Common.ResourceManager.Instance.GetString(_menuFwdRelative.MenuKeyName);
            _menuFwdRelative.Name1 = Common.ResourceManager.Instance.GetString("On");
            _menuFwdRelative.Name2 = Common.ResourceManager.Instance.GetString("Off");
            _menuRevRelative.Header = Common.ResourceManager.Instance.GetString(_menuRevRelative.MenuKeyName);
            _menuRevRelative.Name1 = Common.ResourceManager.Instance.GetString("On");
            _menuRevRelative.Name2 = Common.ResourceManager.Instance.GetString("Off");
        }

        internal void InLineBinding()
        {
            BindingFwdRelativeModeButton();
            BindingRevRelativeModeButton();
        }

        /// <summary>
        /// Each handler is checked and disposed on its own, so a call before any binding, or a
        /// repeated call, finds nothing to dispose and does nothing.
        /// </summary>
        internal void InLineUnBinding()
        {
            if (_fwdRelativeModeBindingHandler != null)
            {
                _fwdRelativeModeBindingHandler.Dispose();
                _fwdRelativeModeBindingHandler = null;
            }
            if (_revRelativeModeBindingHandler != null)
            {
                _revRelativeModeBindingHandler.Dispose();
                _revRelativeModeBindingHandler = null;
            }
        }
        /// <summary>
        /// Binds the toggle's SelectedValue to the sensor view member named by the string
        /// "FowardRelativeMode". Windows Forms resolves that name when binding, so it must match
        /// the view's property name exactly. The handler is created only once and then given each
        /// new Binding.
        /// </summary>
        private void BindingFwdRelativeModeButton()
        {
            _menuFwdRelative.BindingData = new System.Windows.Forms.Binding("SelectedValue", InLineSensorView,"FowardRelativeMode");

            if (_fwdRelativeModeBindingHandler == null)
            {
                _fwdRelativeModeBindingHandler = new RelativeModeBindingHandler(SyncContext, _menuFwdRelative);
            }
            _fwdRelativeModeBindingHandler.DataBinding = _menuFwdRelative.BindingData;
        }

        /// <summary>
        /// Reverse counterpart: binds to "ReverseRelativeMode" and reuses the reverse handler if
        /// one already exists.
        /// </summary>
        private void BindingRevRelativeModeButton()
        {
            _menuRevRelative.BindingData = new System.Windows.Forms.Binding("SelectedValue", InLineSensorView,"ReverseRelativeMode");

            if (_revRelativeModeBindingHandler == null)
            {
                _revRelativeModeBindingHandler = new RelativeModeBindingHandler(SyncContext, _menuRevRelative);
            }
            _revRelativeModeBindingHandler.DataBinding = _menuRevRelative.BindingData;
        }

        //Sensor data exchanging functions
        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }
        /// <summary>
        /// Null when no power meter view is set; FwdDisplayView passes that null on rather than
        /// throwing.
        /// </summary>
        public IInLineSensorView InLineSensorView
        {
            get { return _powerMeterView != null ? _powerMeterView.InLineSensor : null; }
        }

        public IInlineSensorDisplayView FwdDisplayView
        {
            get { return InLineSensorView == null ? null : InLineSensorView.ForwardDisplaySetup; }
        }

        public IButton FwdRelativeButton
        {
            get { return _menuFwdRelative; }
        }

        public IButton RevRelativeButton
        {
            get { return _menuRevRelative; }
        }
    }
}
