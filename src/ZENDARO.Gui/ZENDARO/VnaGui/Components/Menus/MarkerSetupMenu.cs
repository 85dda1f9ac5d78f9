/*
 * Builds the marker setup menu. It has a button showing the active marker number that opens the
 * marker selection panel, a parameter-entry button for the marker position, toggles for marker
 * type (Ref/Delta) and state (On/Off), a display-type button that opens its own panel, and a
 * preset action. The marker collection, the display-type button and the VNA view are supplied
 * through setters. Activation binds the state and type toggles to the marker that is active at
 * that moment and listens for ActiveMarkerNumber changes, rebinding both toggles when it changes;
 * deactivation removes the listener and disposes those handlers. The display-type binding has its
 * own lifetime: it is created in BindingButtons and disposed in UnbindingButtons.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaGui.View;
using VnaGui = ZENDARO.VnaGui.VnaGui;
using ZENDARO.ServiceHub;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using MarkerType = ZENDARO.VnaGui.View.GuiEnum.MarkerType;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using IMarker = ZENDARO.VnaGui.View.IMarker;

namespace ZENDARO.VnaGui.Components.Menus
{
    #region Marker Setup Menu Class
    public class MarkerSetupMenu : CollapsibleMenu
    {
        #region Data
        // Menu item
        private MenuButton _menuActiveMkr;
        private ToggleButton _menuState;
        private ToggleButton _menuType;
        private MenuButton _menuPreset;
        private MenuButton _menuEdit = null;
        private MenuButton _menuDisplayType;
        // hack: this needs to be a ToggleButton to indicate
        // a system level change. For now, this is unsupported
        private IButton _markerDisplayType;

        #region Data Map
        private IMarkerCollection _markerView;
        #endregion
        #region Life Map
        /// <summary>
        /// Used only to choose the unit for position editing; without it the entry box falls back
        /// to FreqUnit.
        /// </summary>
        private IVnaView _vnaView;
        #endregion
        #region Binding Handler
        private MarkerStateBindingHandler _handlerMarkerState;
        private MarkerTypeBindingHandler _handlerMarkerType;
        private MarkerDisplayTypeBindingHandler _handlerMarkerDisplayType;
        #endregion
        #endregion
        private System.ComponentModel.IContainer components;

        #region Constructor & Mutator
        public MarkerSetupMenu() : base()
        {
            KeyName = "MarkerSetupMenu";
        }

        public IButton MarkerDisplayTypeIButton { set { _markerDisplayType = value; } }
        public IButton ActiveMarkerButton { get { return _menuActiveMkr; } }

        public IMarkerCollection MarkerView { set { _markerView = value; } }
        /// <summary>
        /// Returns null when no collection is set. Otherwise it reads the collection's ActiveMarker
        /// on every access, so each binding method follows whichever marker is active at the moment
        /// it runs.
        /// </summary>
        public IMarker ActiveMarkerView
        {
            get
            {
                IMarker theView = null;
                if (_markerView != null)
                {
                    theView = _markerView.ActiveMarker;
                }
                return theView;
            }
        }

        public IVnaView VnaView { set { _vnaView = value; } }
        #endregion

        #region Methods
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void HandleTwiddle(bool up)
        {
            // Up maps to clockwise and down to anticlockwise; the position step itself is done by
            // the DirectObjectLink singleton.
            DirectObjectLink.Instance().SetPosition(up ?
                DirectObjectLink.Direction.clockwise : DirectObjectLink.Direction.AntiClockwise);
        }
        #endregion
        #region Procedure
        /// <summary>
        /// Only the active-marker and display-type buttons get their own handlers here. Presses of
        /// Edit and Preset are handled in the menuButton_StateChangedEvent override below.
        /// </summary>
        protected override void InitializeMenus()
        {
            // Active Marker, flat
            _menuActiveMkr = new MenuButton(ButtonType.NSubmenu) { ImageResx = NSubmenuButtonImageResx, MenuKeyName = "MkrSelection" };
            AddControl(_menuActiveMkr);
            _menuActiveMkr.StateChangedEvent
                += MenuActiveMkrStateChangedEvent;

            // Edit
            _menuEdit = new MenuButton(ButtonType.ParameterEntry) { ImageResx = ActionButtonImageResx, MenuKeyName = "MkrEdit"};
            AddControl(_menuEdit);

            // Marker Type: delta, reference
            _menuType = new ToggleButton { ImageResx = ToggleButtonImageResx, MenuKeyName = "MkrType"};
            AddControl(_menuType);

            // Marker State On, Off
            _menuState = new ToggleButton { ImageResx = ToggleButtonImageResx, MenuKeyName = "MkrState"};
            AddControl(_menuState);

            // Marker Display Type
            _menuDisplayType = new MenuButton(ButtonType.NSubmenu) { ImageResx = NSubmenuButtonImageResx, MenuKeyName = "MkrDisplay"};
            AddControl(_menuDisplayType);
            _menuDisplayType.StateChangedEvent
                += MenuDisplayTypeStateChangedEvent;

            // Marker Preset
            _menuPreset = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, MenuKeyName = "MkrPreset"};
            AddControl(_menuPreset);

        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // Update language when users change
            // Marker Setup Menu
            Header = ResourceManager.Instance.GetString("MkrSetup");
            _menuActiveMkr.Header = ResourceManager.Instance.GetString("MkrSelection");
            _menuDisplayType.Header = ResourceManager.Instance.GetString("MkrDisplay");

            // Hack alert: This should be a toggle, push button
            if (_markerDisplayType != null)
            {
                // The display button's IValue indexes MarkerDisplayTypeString, and the entry found
                // is used as a resource key. This is skipped when no display-type button was
                // supplied.
                _menuDisplayType.StringValue
                = ResourceManager.Instance.GetString(VnaGui.MenuEnum.MarkerDisplayTypeString[_markerDisplayType.IValue]);
            }
            // Name1 and Name2 are the labels for the toggle's two positions.
            _menuState.Name1 = ResourceManager.Instance.GetString("On");
            _menuState.Name2 = ResourceManager.Instance.GetString("Off");
            _menuEdit.Header = ResourceManager.Instance.GetString("MkrEdit");
            _menuType.Header = ResourceManager.Instance.GetString("MkrType");
            _menuType.Name1 = ResourceManager.Instance.GetString("Ref");
            _menuType.Name2 = ResourceManager.Instance.GetString("Delta");
            _menuPreset.Header = ResourceManager.Instance.GetString("MkrPreset");

            // The state toggle's header holds the marker number rather than a resource string, so
            // it is set here and not looked up above.
            UpdateMarkerNumber();
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // The base handler runs even when the sender is null; only the menu-specific actions
            // below are skipped.
            if (sender == null)
                return;

            // Run Menu Actions 
            if (sender == _menuEdit)
                EditMenuStateChanged(e);
            else if (sender == _menuPreset
                && e.Arg2 == ButtonState.Pressed)
            {
                _markerView.SetAllMarkerToDefault();
            }
        }
        #endregion

        #region Binding Methods
        /// <summary>
        /// Binds the menu buttons to the marker data.
        /// The syncContext was specialized by Menu Controller
        /// </summary>
        /// <param name="syncContext">All binding has to go through syncContext to refresh the Gui</param>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            // Base bindings come first, then the display-type binding, which does not depend on
            // the active marker.
            base.BindingButtons(syncContext);

            BindingMarkerDisplayType();
        }

        /// <summary>
        /// Disconnet the binding in button level
        /// </summary>
        internal override void UnbindingButtons()
        {
            // Teardown mirrors BindingButtons: the display-type binding is released before the
            // base bindings.
            UnBindingMarkerDisplayType();

            base.UnbindingButtons();
        }

        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            // Both toggles bind to whichever marker is active now; later changes of the active
            // marker are caught by MarkerViewPropertyChanged.
            BindingMarkerState();
            BindingMarkerType();

            if (_markerView != null)
            {
                ((INotifyPropertyChanged)_markerView).PropertyChanged -= MarkerViewPropertyChanged;
                ((INotifyPropertyChanged)_markerView).PropertyChanged += MarkerViewPropertyChanged;
            }
            UpdateMarkerNumber();
        }

        internal override void HandleMenuDeActivation()
        {
            // Clean handler
            if (_markerView != null)
            {
                ((INotifyPropertyChanged)_markerView).PropertyChanged -= MarkerViewPropertyChanged;
            }
            UnBindingMarkerState();
            UnBindingMarkerType();

            base.HandleMenuDeActivation();
        }

        private void ButtonActiveState(bool isActive)
        {
            // This inverts the flag: passing false greys out the state toggle.
            _menuState.IsInactive = !isActive;
        }

        private void UpdateMarkerNumber()
        {
            if (_markerView != null)
            {
                // The state toggle's header shows the active marker number. The same text is
                // copied to the active-marker button and later becomes the title of the
                // parameter-entry box.
                _menuState.Header = _markerView.ActiveMarkerNumber.ToPrensentationString();
                _menuActiveMkr.StringValue = _menuState.Header;
                
            }
        }

        /// <summary>
        /// Goto this function while active marker has been changed
        /// </summary>
        [CrossThreadMethod]
        private void HandleActiveMarkerChanged()
        {
            // Disposing and nulling both handlers first means the Binding methods create new
            // handlers for the new marker's bindings instead of reusing the old ones.
            UnBindingMarkerState();
            UnBindingMarkerType();
            BindingMarkerState();
            BindingMarkerType();
            UpdateMarkerNumber();
        }

        /// <summary>
        /// When there is no active marker, no handler is created and the toggle stays unbound.
        /// </summary>
        private void BindingMarkerState()
        {
            // Use String "SelectedValue" because IValue is protected
            if (ActiveMarkerView != null)
            {
                _menuState.BindingData = new Binding("SelectedValue", ActiveMarkerView, "MarkerState");
                if (_handlerMarkerState == null)
                {
                    _handlerMarkerState = new MarkerStateBindingHandler(SyncContext, _menuState);
                }
                _handlerMarkerState.DataBinding = _menuState.BindingData;
            }
        }
        private void BindingMarkerType()
        {
            // Use String "SelectedValue" because IValue is protected
            if (ActiveMarkerView != null)
            {
                _menuType.BindingData = new Binding("SelectedValue", ActiveMarkerView, "MarkerType");
                if (_handlerMarkerType == null)
                {
                    _handlerMarkerType = new MarkerTypeBindingHandler(SyncContext, _menuType);
                }
                _handlerMarkerType.DataBinding = _menuType.BindingData;
            }
        }
        private void BindingMarkerDisplayType()
        {
            // Use String "SelectedValue" because IValue is protected
            if (_markerView != null)
            {
                _menuDisplayType.BindingData = new Binding("SelectedValue", _markerView, "MarkerDisplayMode");
                if (_handlerMarkerDisplayType == null)
                {
                    // The handler also receives _markerDisplayType, which is null when the
                    // MarkerDisplayTypeIButton setter was never called.
                    _handlerMarkerDisplayType = new MarkerDisplayTypeBindingHandler(SyncContext, _menuDisplayType, _markerDisplayType);
                }
                _handlerMarkerDisplayType.DataBinding = _menuDisplayType.BindingData;
            }
        }

        private void UnBindingMarkerState()
        {
            if (_handlerMarkerState != null)
            {
                _handlerMarkerState.Dispose();
                _handlerMarkerState = null;
            }
        }

        private void UnBindingMarkerType()
        {
            if (_handlerMarkerType != null)
            {
                _handlerMarkerType.Dispose();
                _handlerMarkerType = null;
            }
        }

        private void UnBindingMarkerDisplayType()
        {
            if (_handlerMarkerDisplayType != null)
            {
                _handlerMarkerDisplayType.Dispose();
                _handlerMarkerDisplayType = null;
            }
        }
        #endregion

        #region EventHandler
        private void MenuDisplayTypeStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Pressed)
            {
                // Navigation happens only on Pressed, so other state changes of this button have
                // no effect here.
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Marker_DisplayType.ToString();
            }
        }

        private void MenuActiveMkrStateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Pressed)
            {
                MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Marker_Selection.ToString();
            }
        }

        /// <summary>
        /// On press: returns at once if there is no active marker. Otherwise it switches an Off
        /// marker On, greys out the state toggle, binds DataValue to DeltaMarkerPosition for a
        /// Delta marker or MarkerPosition otherwise, and opens the entry box. Any other state
        /// re-enables the state toggle.
        /// </summary>
        private void EditMenuStateChanged(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Depends on State
            if (e.Arg2 == ButtonState.Pressed)
            {
                if (ActiveMarkerView == null)
                {
                    return;
                }
                // These aren't activated already
                if (ActiveMarkerView.MarkerState == OnOffStatus.Off)
                    ActiveMarkerView.MarkerState = OnOffStatus.On;

                // The state toggle is disabled while editing, so the marker cannot be switched off
                // in the middle of an edit.
                ButtonActiveState(false);

                // Binding
                _menuEdit.BindingData = (ActiveMarkerView.MarkerType == MarkerType.Delta)
                    ? new Binding("DataValue", ActiveMarkerView, "DeltaMarkerPosition")
                    : new Binding("DataValue", ActiveMarkerView, "MarkerPosition");

                // Send unit to class ParameterEntryUC,
                // In this scenario, frequency of X-axix is the best choice as STimulus
                TerminatorType tt = TerminatorType.FreqUnit;
                // The active trace's X-axis unit replaces the frequency default whenever a VNA
                // view is set.
                if (_vnaView != null)
                    tt = _vnaView.LiveTraces.ActiveTrace.GraphObject.XAxisUnit;
                MenuCtrl.ActivateParameterEntryBox(_menuActiveMkr.StringValue, _menuEdit.BindingData, tt);
            }
            else
                ButtonActiveState(true);

        }

        // Event Handler
        private void MarkerViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the active marker number triggers a rebind; every other property
            // change is ignored.
            if (e.PropertyName.Equals("ActiveMarkerNumber"))
            {
                HandleActiveMarkerChanged();
            }
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
	#endregion
}
