/*
 * A soft-key panel that configures the active marker. It covers the marker's on/off state and
 * reference/delta type, position entry, moving to a peak or valley, and a Back action to the
 * marker selection panel. On activation it forces marker-and-table display, binds the state and
 * type toggles to the active marker through binding handlers, and listens to the collection. A
 * change of ActiveMarkerNumber then rebinds both toggles and refreshes the headers. Markers 5 and
 * 6 are bounded markers: their peak and valley actions go through the collection and name M1 & M2
 * or M3 & M4. Edit opens a parameter-entry box bound to MarkerPosition.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.ServiceHub;
using ZENDARO.Vna.Extensions;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using Terminator = ZENDARO.Common.Terminator;

namespace ZENDARO.VnaGui.Components.Menus {

    /// <summary>
    /// This is the Classic Mode Marker Setup Menu.
    /// </summary>
    public class ClassicModeMarkerSetupMenu : CollapsibleMenu {

        #region Fields

        /// <summary>
        /// The state and type toggles are driven through bindings, while the other four buttons are
        /// handled in menuButton_StateChangedEvent.
        /// </summary>
        private ToggleButton _menuState;
        private ToggleButton _menuType;
        private MenuButton _menuEdit;
        private MenuButton _menuPeak;
        private MenuButton _menuValley;
        private MenuButton _menuBack;

        /// <summary>
        /// This collection is the shared source: ActiveMarkerView reads ActiveMarker through it on
        /// every access, so each caller sees the current active marker.
        /// </summary>
        private IMarkerCollection _markerView;
        /// <summary>
        /// Used only to pick the X-axis unit for position entry; when it is null, the entry box
        /// gets no terminator.
        /// </summary>
        private IVnaView _vnaView;

        /// <summary>
        /// Each handler is disposed and nulled on unbinding and rebuilt on the next binding.
        /// </summary>
        private MarkerStateBindingHandler _handlerMarkerState;
        private MarkerTypeBindingHandler _handlerMarkerType;
        private IContainer components;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Set the Marker View.
        /// </summary>
        public IMarkerCollection MarkerView {
            set {
                _markerView = value;
            }
        }

        /// <summary>
        /// The active Marker View
        /// </summary>
        public IMarker ActiveMarkerView {
            get {
                // Returns null until MarkerView is set; every caller checks for null before
                // touching the marker.
                if (_markerView == null) {
                    return null;
                }
                else {
                    return _markerView.ActiveMarker;
                }
            }
        }

        /// <summary>
        /// Sets the VNA view.
        /// </summary>
        public IVnaView VnaView {
            set {
                _vnaView = value;
            }
        }

        #endregion //Properties

        #region Twiddle handlinng
        /// <summary>
        /// Handle twiddle positioning
        /// </summary>
        /// <param name="up">True to move up, otherwise down.</param>
        internal void HandleTwiddle(bool up) {
            // Up maps to clockwise and down to anticlockwise on the DirectObjectLink singleton;
            // this method makes no direct change to the markers.
            DirectObjectLink.Instance().SetPosition(
                            up ?
                            ZENDARO.ServiceHub.DirectObjectLink.Direction.clockwise :
                            ZENDARO.ServiceHub.DirectObjectLink.Direction.AntiClockwise);
        }
        #endregion // Twiddle handling

        #region Helper Methods

        protected override void InitializeMenus() {
            KeyName = "ClassicModeMarkerSetupMenu";

            //this menu, (on, off) & (delta, ref)

            // State
            _menuState = new ToggleButton { 
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "Mkr State"
            };
            AddControl(_menuState);

            // Position
            _menuEdit = new MenuButton(Enumerations.ButtonType.ParameterEntry) {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "MkrEdit"
            };
            AddControl(_menuEdit);

            // Type
            _menuType = new ToggleButton { 
                ImageResx = Enumerations.ToggleButtonImageResx,
                MenuKeyName = "MkrType"
            };
            AddControl(_menuType);

            // Peak
            _menuPeak = new MenuButton(Enumerations.ButtonType.Action) {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "MkrToPeak"
            };
            AddControl(_menuPeak);

            // Valley
            _menuValley = new MenuButton(Enumerations.ButtonType.Action) {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "MkrToValley"
            };
            AddControl(_menuValley);

            // Back
            _menuBack = new MenuButton(Enumerations.ButtonType.NSubmenu) {
                ImageResx = Enumerations.NSubmenuButtonImageResx
            };
            // Shortcuts are turned off for Back, and its key name is assigned after construction
            // rather than in an initializer.
            _menuBack.ShortcutAllowed = false;
            _menuBack.MenuKeyName = "Back";
            AddControl(_menuBack);
        }

        protected override void UpdateLanguages() {
            base.UpdateLanguages();// Call the underlying implementation

            //this menu
            _menuState.Header = " "; // An empty space is required otherwise a big icon will shown in place of Mkr name text (so weird!!)

            // Name1 and Name2 are the two localized positions of the state toggle (On, Off); the
            // type toggle below uses Ref and Delta the same way.
            _menuState.Name1 = ResourceManager.Instance.GetString("On");
            _menuState.Name2 = ResourceManager.Instance.GetString("Off");
            _menuEdit.Header = ResourceManager.Instance.GetString("MkrEdit");
            _menuType.Header = ResourceManager.Instance.GetString("MkrType");
            _menuType.Name1 = ResourceManager.Instance.GetString("Ref");
            _menuType.Name2 = ResourceManager.Instance.GetString("Delta");
            _menuBack.Header = ResourceManager.Instance.GetString("Back");

            // With an active marker present, this overwrites the blank state header with the
            // marker's presentation string, so the single space remains only when there is no
            // active marker.
            UpdateMarkerNumber();
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType,
                                                                 Enumerations.ButtonState>
 e) {
            base.menuButton_StateChangedEvent(sender, e);// Call the underlying implementation

            // Edit, Back, Peak and Valley are dispatched by sender; the State and Type toggles are
            // not handled here because their values flow through the binding handlers.
            if (sender == _menuEdit) {
                this.EditMenuStateChanged(e);
            }
            else if (sender == _menuBack) {
                this.MenuBackStateChangedEvent(e);
            }
            else if (sender == _menuPeak) {
                this.HandlePeakStateChangedEvent(e);
            }
            else if (sender == _menuValley) {
                this.HandlValleyStateChangedEvent(e);
            }
        }

        /// <summary>
        /// Watch dog for marker view
        /// </summary>
        [CrossThreadMethod]
        private void MarkerViewPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only a change of active marker triggers the rebind; other collection property
            // changes are ignored.
            if (e.PropertyName.Equals("ActiveMarkerNumber")) {
                HandleActiveMarkerChanged();
            }
        }

        internal override void HandleMenuActivation() {
            base.HandleMenuActivation(); // Call the underlying implementation

            if (_markerView != null) {
                // Activating this panel always switches the collection to show markers and table.
                _markerView.MarkerDisplayMode = GuiEnum.MarkerDisplayMode.MarkerAndTableOn;
            }
            // State and type bindings are built after the display-mode switch and before the
            // subscription, all against the current active marker.
            BindingMarkerState();
            BindingMarkerType();

            if (_markerView != null) {
                ((INotifyPropertyChanged)_markerView).PropertyChanged -= MarkerViewPropertyChanged;
                ((INotifyPropertyChanged)_markerView).PropertyChanged += MarkerViewPropertyChanged;
            }

            UpdateMarkerNumber();
        }

        internal override void HandleMenuDeActivation() {
            // Both binding handlers are disposed before the base deactivation runs.
            UnBindingMarkerState();
            UnBindingMarkerType();
            base.HandleMenuDeActivation();// Call the underlying implementation
        }

        /// <summary>
        /// Sets the state menu item's inactive flag to the reverse of the given active state.
        /// </summary>
        /// <param name="isActive"></param>
        private void ButtonActiveState(bool isActive) {
            // For example, ButtonActiveState(false) sets IsInactive to true on the state toggle.
            _menuState.IsInactive = !isActive; // Take the reverse of activeState as Button's menu IsInactivestatus.
        }

        /// <summary>
        /// Updates the marker number.
        /// </summary>
        private void UpdateMarkerNumber() {
            // Does nothing when there is no active marker, so the headers keep their previous
            // text.
            if (ActiveMarkerView != null) {
                // Update the _menuType visible state
                switch (ActiveMarkerView.MarkerNum) {
                    case MarkerEnum.Mkr1:
                    case MarkerEnum.Mkr5:
                    case MarkerEnum.Mkr6:
                        _menuType.Visible = false;
                        break;
                    default:
                        _menuType.Visible = true;
                        break;
                }

                //Update the header names of 2 menus
                string menuPeakPnMsg = ResourceManager.Instance.GetString("MkrToPeak");
                string menuValleyMsg = ResourceManager.Instance.GetString("MkrToValley");
                // index stays 0 for any marker number outside Mkr1 to Mkr6, which gives a header
                // ending in " 0".
                int index = 0;
                switch (ActiveMarkerView.MarkerNum) {
                    case MarkerEnum.Mkr1:
                        index = 1;
                        break;
                    case MarkerEnum.Mkr2:
                        index = 2;
                        break;
                    case MarkerEnum.Mkr3:
                        index = 3;
                        break;
                    case MarkerEnum.Mkr4:
                        index = 4;
                        break;
                    case MarkerEnum.Mkr5:
                        index = 5;
                        // For marker 5, the peak label becomes the localized "PeakBetweenMkr"
                        // text, a line break, then "M1 & M2"; marker 6 names M3 & M4 instead.
                        menuPeakPnMsg = ResourceManager.Instance.GetString("PeakBetweenMkr")
                                        + "\nM1 & M2";
                        menuValleyMsg = ResourceManager.Instance.GetString("ValleyBetweenMkr")
                                        + "\nM1 & M2";
                        break;
                    case MarkerEnum.Mkr6:
                        index = 6;
                        menuPeakPnMsg = ResourceManager.Instance.GetString("PeakBetweenMkr")
                                        + "\nM3 & M4";
                        menuValleyMsg = ResourceManager.Instance.GetString("ValleyBetweenMkr")
                                        + "\nM3 & M4";
                        break;
                    default:
                        break;
                }
                // For example, with Mkr3 active the header is the localized "Mkr" text followed by
                // " 3".
                Header = ResourceManager.Instance.GetString("Mkr") + " " + index;
                _menuState.Header = ActiveMarkerView.MarkerNum.ToPrensentationString();
                _menuPeak.Header = menuPeakPnMsg;
                _menuValley.Header = menuValleyMsg;
            }
        }

        /// <summary>
        /// Handles the Active marker changed event.
        /// </summary>
        private void HandleActiveMarkerChanged() {
            // Both handlers are torn down before rebinding, because their Bindings reference the
            // previous marker object.
            UnBindingMarkerState();
            UnBindingMarkerType();
            BindingMarkerState();
            BindingMarkerType();

            UpdateMarkerNumber();
        }

        /// <summary>
        /// Binds the active marker with the this "_menuState" menu item.
        /// </summary>
        private void BindingMarkerState() {
            if (ActiveMarkerView != null) {
                // The Binding captures the marker object that is active right now, which is why it
                // must be rebuilt when the active marker changes.
                _menuState.BindingData = new Binding("SelectedValue", ActiveMarkerView, "MarkerState");
                if (_handlerMarkerState == null) {
                    _handlerMarkerState = new MarkerStateBindingHandler(SyncContext, _menuState);
                }
                // An existing handler is reused; only its DataBinding is replaced.
                _handlerMarkerState.DataBinding = _menuState.BindingData;
            }
        }

        /// <summary>
        /// Binds the active marker with the this "_menuType" menu item.
        /// </summary>
        private void BindingMarkerType() {
            if (ActiveMarkerView != null) {
                // Same pattern as the state binding, but on MarkerType, with its own
                // MarkerTypeBindingHandler.
                _menuType.BindingData = new Binding("SelectedValue", ActiveMarkerView, "MarkerType");
                if (_handlerMarkerType == null) {
                    _handlerMarkerType = new MarkerTypeBindingHandler(SyncContext, _menuType);
                }
                _handlerMarkerType.DataBinding = _menuType.BindingData;
            }
        }

        /// <summary>
        /// Unbind the _handlerMarkerState
        /// </summary>
        private void UnBindingMarkerState() {
            if (_handlerMarkerState != null) {
                _handlerMarkerState.Dispose();
                _handlerMarkerState = null;
            }
        }

        /// <summary>
        /// Unbind the _handlerMarkerType
        /// </summary>
        private void UnBindingMarkerType() {
            if (_handlerMarkerType != null) {
                _handlerMarkerType.Dispose();
                _handlerMarkerType = null;
            }
        }

        private void HandlePeakStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType,
                                                 Enumerations.ButtonState> e) {
            // Acts only on Activated, and only when both the collection and an active marker
            // exist.
            if ((e.Arg2 != Enumerations.ButtonState.Activated) || (_markerView == null) || (ActiveMarkerView ==
                                                                                             null)) {
                return;
            }
            switch (ActiveMarkerView.MarkerNum) {
                // The bounded markers 5 and 6 are positioned by the collection, passing the marker
                // number; the other markers move themselves.
                case MarkerEnum.Mkr5:
                case MarkerEnum.Mkr6:
                    _markerView.SetBoundedMarkerToPeak(ActiveMarkerView.MarkerNum);
                    break;
                default:
                    ActiveMarkerView.SetMarkerToPeak();
                    break;
            }
        }

        private void HandlValleyStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType,
                                                  Enumerations.ButtonState> e) {
            if ((e.Arg2 != Enumerations.ButtonState.Activated) || (_markerView == null) || (ActiveMarkerView ==
                                                                                             null)) {
                return;
            }
            switch (ActiveMarkerView.MarkerNum) {
                case MarkerEnum.Mkr5:
                case MarkerEnum.Mkr6:
                    // Same split as the peak handler: markers 5 and 6 go through the collection's
                    // SetBoundedMarkerToVally, the rest call SetMarkerToValley.
                    _markerView.SetBoundedMarkerToVally(ActiveMarkerView.MarkerNum);
                    break;
                default:
                    ActiveMarkerView.SetMarkerToValley();
                    break;
            }
        }

        private void MenuBackStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType,
                                               Enumerations.ButtonState> e) {
            if (e.Arg2 == ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Activated) {
                // Back returns to the marker selection panel by setting its menu key name.
                MenuCtrl.ActiveMenuKeyName = Enumerations.VnaMenusPanel.ClassicModeMarkerSelection.ToString();
            }
        }

        private void EditMenuStateChanged(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e) {
            // Any state other than Activated falls to the else branch, which makes the state
            // toggle active again.
            if (e.Arg2 == Enumerations.ButtonState.Activated) {
                if (ActiveMarkerView == null) {
                    return;
                }
                // Ensure the marker is turn ON; otherwise a wave-line will be displayed.
                if (ActiveMarkerView.MarkerState == CoreGuiEnum.OnOffStatus.Off) {
                    ActiveMarkerView.MarkerState = CoreGuiEnum.OnOffStatus.On;
                }

                // The state toggle is marked inactive while position entry is open.
                ButtonActiveState(false);
                // The edit button's DataValue is bound to the active marker's MarkerPosition, and
                // that binding is handed to the entry box.
                _menuEdit.BindingData = new Binding("DataValue", ActiveMarkerView, "MarkerPosition");
                // The terminator stays None when no VNA view has been set.
                Terminator.TerminatorType terminatorType = Terminator.TerminatorType.None;
                if (_vnaView != null) {
                    terminatorType = _vnaView.LiveTraces.ActiveTrace.GraphObject.XAxisUnit;
                }
                // The entry box title is this menu's current header, for example the localized
                // "Mkr" text plus " 3".
                MenuCtrl.ActivateParameterEntryBox(Header, _menuEdit.BindingData, terminatorType);
            }
            else {
                ButtonActiveState(true);
            }
        }

        #endregion //Helper Methods

        #region IDisposable Implementation
        /// <summary>
        /// Disposes the designer container only when called from Dispose(), then defers to the
        /// base.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion //IDisposable Implementation

        #region Designer Generated Code
        /// <summary>
        /// Only creates the designer component container.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
        }
        #endregion  // Designer generated code
    }
}
