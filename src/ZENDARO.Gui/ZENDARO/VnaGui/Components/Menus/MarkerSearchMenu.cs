/*
 * Builds a marker search menu with one tracking toggle and four action buttons, and sends action
 * presses to the active marker or the marker collection. On activation it subscribes to the
 * collection's PropertyChanged and refreshes. Each ActiveMarkerNumber change unbinds the tracking
 * toggle, shows or hides and relabels the between-marker buttons, and then binds the toggle to the
 * new active marker's TrackingState. Deactivation unsubscribes and disposes the tracking handler.
 * The collection is cast to INotifyPropertyChanged without a check, so it must implement that
 * interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using PostSharp.Aspects;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using IMarker = ZENDARO.VnaGui.View.IMarker;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Moves the active marker to a peak or valley, across the whole trace or between its marker
    /// pair, and toggles tracking for the active marker.
    /// </summary>
    public class MarkerSearchMenu : CollapsibleMenu
    {
        /// <summary>
        /// Moves the active marker to the peak of the whole trace.
        /// </summary>
        MenuButton _menuPeak;
        MenuButton _menuValley;
        /// <summary>
        /// Visible only while Mkr1 to Mkr4 is active; its header names the marker pair.
        /// </summary>
        MenuButton _menuPeakBetweenMkr;
        MenuButton _menuValleyBetweenMkr;
        /// <summary>
        /// Rebound to each new active marker's TrackingState in BindingTrackingState.
        /// </summary>
        ToggleButton _menuTrackingState;

        /// <summary>
        /// Set through MarkerView. While it is null, the search buttons do nothing and no
        /// subscription is made.
        /// </summary>
        IMarkerCollection _markerView;
        /// <summary>
        /// Null whenever no binding is active. It is recreated for each new active marker.
        /// </summary>
        ToggleButtonBindingHandler<int, CoreGuiEnum.OnOffStatus> _handlerTrackingState;

        private IContainer components;


        #region IMarker物件:

        /// <summary>
        /// Setting the collection does not subscribe to it. Subscription happens at the next
        /// HandleMenuActivation.
        /// </summary>
        public IMarkerCollection MarkerView
        {
            set { _markerView = value; }
        }


        /// <summary>
        /// Null when no collection is set or it has no active marker. The peak and valley handlers
        /// check for this.
        /// </summary>
        public IMarker ActiveMarkerView
        {
            get
            {
                IMarker markerView = null;
                if (_markerView != null)
                {
                    markerView = _markerView.ActiveMarker;
                }
                return markerView;
            }
        }

        #endregion


        /// <summary>
        /// Creates the tracking toggle, then the peak, valley and the two between-marker buttons,
        /// in that order. Headers are assigned later, not here.
        /// </summary>
        protected override void InitializeMenus()
        {
            this.KeyName = "MarkerSearchMenu";

            _menuTrackingState = new ToggleButton()
            {
                ImageResx = ToggleButtonImageResx,
                MenuKeyName = "MkrTrackingState"
            };
            AddControl(_menuTrackingState);

            _menuPeak = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrToPeak"
            };
            this.AddControl(_menuPeak);

             _menuValley = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "MkrToValley"
            };
             this.AddControl(_menuValley);

             _menuPeakBetweenMkr = new MenuButton(ButtonType.Action)
             {
                 ImageResx = ActionButtonImageResx,
                 MenuKeyName = "PeakBetweenMkr"
             };
             AddControl(_menuPeakBetweenMkr);

             _menuValleyBetweenMkr = new MenuButton(ButtonType.Action)
             {
                 ImageResx = ActionButtonImageResx,
                 MenuKeyName = "ValleyBetweenMkr"
             };
             AddControl(_menuValleyBetweenMkr);
        }

        /// <summary>
        /// The peak, valley and tracking headers are fixed keys, unlike the between-marker headers.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("MkrSearch");

            _menuPeak.Header = ResourceManager.Instance.GetString("MkrToPeak");
            _menuValley.Header = ResourceManager.Instance.GetString("MkrToValley");
            
            _menuTrackingState.Header = ResourceManager.Instance.GetString("MkrTrackingState");
            _menuTrackingState.Name1 = ResourceManager.Instance.GetString("On");
            _menuTrackingState.Name2 = ResourceManager.Instance.GetString("Off");

            // The between-marker headers are built in UpdateActiveMarkerNumberChanged, so it must
            // run here to get translated.
            UpdateActiveMarkerNumberChanged();
        }


        /// <summary>
        /// The base activation runs first, then the subscription and refresh.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            // Removing before adding keeps repeated activations from stacking the handler.
            // Removing a handler that is not attached does nothing.
            if (_markerView != null)
            {
                ((INotifyPropertyChanged)_markerView).PropertyChanged -= MarkerViewPropertyChanged;
                ((INotifyPropertyChanged)_markerView).PropertyChanged += MarkerViewPropertyChanged;
            }
            // Runs even when no collection is set, in which case it changes nothing. Otherwise it
            // brings visibility and binding up to date with the marker that is active now, since
            // changes made while the menu was hidden were not observed.
            UpdateActiveMarkerNumberChanged();
        }

        /// <summary>
        /// Stops listening and drops the tracking binding before the base deactivation, so a hidden
        /// menu does not follow marker changes.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            if (_markerView != null)
            {
                ((INotifyPropertyChanged)_markerView).PropertyChanged -= MarkerViewPropertyChanged;
            }

            UnBindingTrackingState();

            base.HandleMenuDeActivation();
        }

        /// <summary>
        /// Only read after ActiveMarkerView is non-null, which implies this field is non-null too.
        /// </summary>
        IMarkerCollection MarkerCollectionView
        {
            get { return _markerView; }
        }


        /// <summary>
        /// Every action button acts only on the Active state and only when a marker is active.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuPeak)
            {
                // ActiveMarkerView reads _markerView.ActiveMarker on each access, so the check and
                // the call each read it separately.
                if (e.Arg2 == ButtonState.Active && ActiveMarkerView != null)
                {
                    ActiveMarkerView.SetMarkerToPeak();
                }
            }
            else if (sender == _menuValley)
            {
                if (e.Arg2 == ButtonState.Active && ActiveMarkerView != null)
                {
                    ActiveMarkerView.SetMarkerToValley();
                }
            }
            else if (sender == _menuPeakBetweenMkr)
            {
                if (e.Arg2 == ButtonState.Active && ActiveMarkerView != null)
                {
                    // Passes the active marker's number. The button is only visible for Mkr1 to
                    // Mkr4, for example "M3 & M4" when Mkr3 or Mkr4 is active.
                    MarkerCollectionView.SetBoundedMarkerToPeak(ActiveMarkerView.MarkerNum);
                }
            }
            else if (sender == _menuValleyBetweenMkr)
            {
                if (e.Arg2 == ButtonState.Active && ActiveMarkerView != null)
                {
                    MarkerCollectionView.SetBoundedMarkerToVally(ActiveMarkerView.MarkerNum);
                }
            }
        }

        private void MarkerViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change of active marker rebinds and relabels the menu.
            if (e.PropertyName.Equals("ActiveMarkerNumber"))
            {
                UpdateActiveMarkerNumberChanged();
            }
        }

        /// <summary>
        /// Marked CrossThreadMethod because it is also reached from PropertyChanged on the marker
        /// collection.
        /// </summary>
        [CrossThreadMethod]
        void UpdateActiveMarkerNumberChanged()
        {
            // With no active marker nothing changes: the previous tracking binding and button
            // visibility stay as they were.
            if (ActiveMarkerView != null)
            {
                // Drops the handler bound to the previous marker. BindingTrackingState below binds
                // a new one to the current marker.
                UnBindingTrackingState();

                // M1/M2 and M3/M4 form the bounded pairs. Any other marker hides both
                // between-marker buttons.
                switch (ActiveMarkerView.MarkerNum)
                {
                    // Any MarkerNum other than the four listed below.
                    default:
                        _menuPeakBetweenMkr.Visible = false;
                        _menuValleyBetweenMkr.Visible = false;
                        break;

                    case VnaEnum.MarkerEnum.Mkr1:
                    case VnaEnum.MarkerEnum.Mkr2:
                        _menuPeakBetweenMkr.Visible = true;
                        _menuValleyBetweenMkr.Visible = true;
                        // The header is the translated text, then a line break, then the pair
                        // label, so the pair shows on a second line.
                        _menuPeakBetweenMkr.Header = ResourceManager.Instance.GetString("PeakBetweenMkr") + "\nM1 & M2";
                        _menuValleyBetweenMkr.Header = ResourceManager.Instance.GetString("ValleyBetweenMkr") + "\nM1 & M2";
                        break;
                    case VnaEnum.MarkerEnum.Mkr3:
                    case VnaEnum.MarkerEnum.Mkr4:
                        _menuPeakBetweenMkr.Visible = true;
                        _menuValleyBetweenMkr.Visible = true;
                        _menuPeakBetweenMkr.Header = ResourceManager.Instance.GetString("PeakBetweenMkr") + "\nM3 & M4";
                        _menuValleyBetweenMkr.Header = ResourceManager.Instance.GetString("ValleyBetweenMkr") + "\nM3 & M4";
                        break;
                }

                BindingTrackingState();
            }
        }


        /// <summary>
        /// Creates a new Binding on every call, but creates the handler only when none exists.
        /// </summary>
        private void BindingTrackingState()
        {
            if (ActiveMarkerView != null)
            {
                _menuTrackingState.BindingData = new Binding("SelectedValue", ActiveMarkerView, "TrackingState");
                if (_handlerTrackingState == null)
                {
                    _handlerTrackingState = new ToggleButtonBindingHandler<int, CoreGuiEnum.OnOffStatus>(
                        this.SyncContext,
                        _menuTrackingState)
                    {
                        ButtonToViewLookup = new Dictionary<int, int>() { { 1, (int)CoreGuiEnum.OnOffStatus.Off }, { 0, (int)CoreGuiEnum.OnOffStatus.On } }
                    };
                }
                // Also set when the handler is reused, so it always follows the current active
                // marker.
                _handlerTrackingState.DataBinding = _menuTrackingState.BindingData;
            }
        }

        /// <summary>
        /// Disposes the handler and sets the field to null, so the next BindingTrackingState builds
        /// a new one. A second call in a row does nothing.
        /// </summary>
        private void UnBindingTrackingState()
        {
            if (_handlerTrackingState != null)
            {
                _handlerTrackingState.Dispose();
                _handlerTrackingState = null;
            }
        }

        /// <summary>
        /// Disposes components only when disposing and when it is not null, then always calls the
        /// base Dispose.
        /// </summary>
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
            components = new Container();
        }
    }
}
