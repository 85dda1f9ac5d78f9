/*
 * A collapsible soft-key menu that lets the user pick one of six markers and turn all markers off.
 * On activation it binds the selection button's SelectedValue to the collection's
 * ActiveMarkerNumber through a MarkerNumberBindingHandler. It also subscribes to each marker's
 * property changes and refreshes the item labels, and deactivation undoes the binding and the
 * subscriptions. Labels read "Mn", with a localized upper-case Off suffix for markers that are
 * off. They are rebuilt whenever a marker's MarkerState changes or the language changes.
 * MarkerView must be set before activation, or no binding, subscription or label update happens.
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
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Components.Menus {

    /// <summary>
    /// This is the Classic Mode Marker Selection Menu.
    /// </summary>
    public class ClassicModeMarkerSelectionMenu : CollapsibleMenu {

        #region Fields

        private NSelectionButton _menuMkr;
        private MenuButton _menuAllMkrOff;
        /// <summary>
        /// These six fixed labels serve as both item names and menu names, and their count also
        /// sizes _selArr.
        /// </summary>
        private readonly string[] _mkrNumStr = new string[] { "M1", "M2", "M3", "M4", "M5", "M6" };
        /// <summary>
        /// Backing delegate for the explicit ValueChangedEvent accessors; it is raised only from
        /// MenuMkrValueChangedEvent.
        /// </summary>
        private EventHandler<OneParamEventArg<int>> _valueChangedEvent;
        private IMarkerCollection _markerView;
        /// <summary>
        /// Reused label buffer: the same array instance is handed to _menuMkr.UpdateItems on every
        /// refresh.
        /// </summary>
        private readonly string[] _selArr;
        /// <summary>
        /// Created lazily on the first binding, then disposed and set to null on deactivation, so
        /// each activation builds a new handler.
        /// </summary>
        private MarkerNumberBindingHandler _bindingHandler;
        private IContainer components;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ClassicModeMarkerSelectionMenu class.
        /// </summary>
        public ClassicModeMarkerSelectionMenu() {
            // Sized from _mkrNumStr, so at most six markers ever get a label.
            _selArr = new string[_mkrNumStr.Length];
        }

        #endregion //Constructors

        #region Events

        /// <summary>
        /// Subscribes to a value changed event.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent {
            add { _valueChangedEvent += value; }
            remove { _valueChangedEvent -= value; }
        }

        #endregion //Events

        #region IMenu Implementation

        internal override void HandleMenuActivation() {
            base.HandleMenuActivation(); // Call the underlying implementation

            // Binding is set up before the label refresh, so the selected index is bound when the
            // new item texts arrive.
            BindingActiveMarker();

            if (_markerView != null) {
                // Removing before adding keeps exactly one subscription per marker, even if
                // activation runs twice without a deactivation in between.
                foreach (IMarker marker in _markerView.Markers) {
                    ((INotifyPropertyChanged)marker).PropertyChanged -= ClassicModeMarkerSelectionMenu_PropertyChanged;
                    ((INotifyPropertyChanged)marker).PropertyChanged += ClassicModeMarkerSelectionMenu_PropertyChanged;
                }
            }

            UpdateMarkerNumberStrings();
        }

        private void ClassicModeMarkerSelectionMenu_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only MarkerState changes the labels; every other property change is ignored.
            if (e.PropertyName == "MarkerState") {
                UpdateGuiMarkerNumberStrings();
            }
        }

        /// <summary>
        /// Only the marker PropertyChanged path goes through this wrapper, which carries the
        /// CrossThreadMethod attribute; activation and language updates call
        /// UpdateMarkerNumberStrings directly.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateGuiMarkerNumberStrings() {
            UpdateMarkerNumberStrings();
        }

        internal override void HandleMenuDeActivation() {
            // The binding handler is released and the per-marker handlers are detached before the
            // base deactivation runs.
            UnBindingActiveMarker();
            if (_markerView != null) {
                foreach (IMarker marker in _markerView.Markers) {
                    ((INotifyPropertyChanged)marker).PropertyChanged -= ClassicModeMarkerSelectionMenu_PropertyChanged;
                }
            }

            base.HandleMenuDeActivation();// Call the underlying implementation
        }

        #endregion //IMenu Implementation

        #region MenuButton Watch Dog

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e) {
            base.menuButton_StateChangedEvent(sender, e);// Call the underlying implementation
            // Only the All Mkr Off button is handled here; state changes of any other button reach
            // only the base implementation.
            if (sender == _menuAllMkrOff) {
                if (e.Arg2 == Enumerations.ButtonState.Activated) {
                    foreach (IMarker marker in _markerView.Markers) {
                        // Only markers that are currently On are written, so markers already Off
                        // get no extra MarkerState assignment.
                        if (marker.MarkerState == CoreGuiEnum.OnOffStatus.On) {
                            marker.MarkerState = CoreGuiEnum.OnOffStatus.Off;
                        }
                    }
                }
            }
        }

        #endregion //MenuButton Watch Dog

        #region Helper Methods

        /// <summary>
        /// Set the Marker View.
        /// </summary>
        public IMarkerCollection MarkerView {
            set {
                // This setter only stores the collection; nothing is bound to it until the next
                // HandleMenuActivation.
                _markerView = value;
            }
        }

        protected override void InitializeMenus() {
            KeyName = "ClassicModeMarkerSelectionMenu";

            // Mkr
            _menuMkr = new NSelectionButton { 
                ImageResx = Enumerations.NSelectionSmallButtonImageResx,
                NItemsName = _mkrNumStr,
                MenuKeyName = "Mkr",
                MenuNames = _mkrNumStr
            };
            AddControl(_menuMkr);

            // All Mkr Off
            _menuAllMkrOff = new MenuButton(Enumerations.ButtonType.Action) {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "AllMkrOff",
            };
            AddControl(_menuAllMkrOff);

            // The button is wired after it is added, so both handlers are attached only once,
            // during InitializeMenus.
            _menuMkr.ValueChangedEvent += MenuMkrValueChangedEvent;
            _menuMkr.ButtonClickedEvent += MenuMkrButtonClickedEvent;
        }

        private void MenuMkrButtonClickedEvent(object sender, ButtonEventArg e) {
            // Clicking the marker button switches the panel controller to the setup menu, using
            // the enum name as the menu key.
            MenuCtrl.ActiveMenuKeyName = Enumerations.VnaMenusPanel.ClassicModeMarkerSetup.ToString();
        }

        private void MenuMkrValueChangedEvent(object sender, OneParamEventArg<int> e) {
            if (_valueChangedEvent != null) {
                // The menu itself is passed as sender, while the original argument is forwarded
                // unchanged.
                _valueChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Updates the marker number strings used for the _menuMkr menu item
        /// </summary>
        private void UpdateMarkerNumberStrings() {
            if (this._markerView != null) {
                // arrayIndex follows the collection's enumeration order, so the n-th marker
                // yielded is labelled "Mn" whatever its own number is.
                int arrayIndex = 0;
                string strOff = ResourceManager.Instance.GetString("Off");
                foreach (IMarker thisMarker in this._markerView.Markers) {
                    // just to protect an index exception; note that this will allow us to have fewer visibile markers
                    if (arrayIndex >= _selArr.Length) {
                        break;
                    }

                    int i = arrayIndex + 1;
                    if (thisMarker.MarkerState == CoreGuiEnum.OnOffStatus.Off) {
                        // For example, if the third marker is Off and the resource for "Off" is
                        // "Off", the entry becomes "M3 (OFF)"; an On marker gets just "M3".
                        _selArr[arrayIndex] = "M" + i + " (" + strOff.ToUpper() + ")";
                    }
                    else {
                        _selArr[arrayIndex] = "M" + i;
                    }
                    arrayIndex++;
                }
                //update the soft key menus
                _menuMkr.UpdateItems = _selArr;
            }            
        }

        private void BindingActiveMarker() {
            if (_markerView != null) {
                // A fresh Binding is created on each activation, tying the button's SelectedValue
                // to the collection's ActiveMarkerNumber.
                _menuMkr.BindingData = new Binding("SelectedValue", _markerView, "ActiveMarkerNumber");
                if (_bindingHandler == null) {
                    _bindingHandler = new MarkerNumberBindingHandler(SyncContext, _menuMkr);
                }
                // An existing handler is reused; only its DataBinding is replaced with the new
                // Binding.
                _bindingHandler.DataBinding = _menuMkr.BindingData;
            }
        }

        private void UnBindingActiveMarker() {
            if (_bindingHandler != null) {
                _bindingHandler.Dispose();
                _bindingHandler = null;
            }
        }

        /// <summary>
        /// The base update runs first, then the header and the All Mkr Off label are localized, and
        /// the item labels are rebuilt with the new "Off" text.
        /// </summary>
        protected override void UpdateLanguages() {
            base.UpdateLanguages();// Call the underlying implementation

            Header = ResourceManager.Instance.GetString("Mkr");
            _menuAllMkrOff.Header = ResourceManager.Instance.GetString(_menuAllMkrOff.MenuKeyName);
            UpdateMarkerNumberStrings();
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

        #region Designer generated Code

        /// <summary>
        /// Only creates the designer component container.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
        }

        #endregion //Designer generated Code
    }
}
