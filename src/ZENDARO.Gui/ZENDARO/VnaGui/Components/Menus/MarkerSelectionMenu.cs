/*
 * Builds a collapsible menu with one selection button that lists the marker numbers, adds an
 * upper-cased "Off" suffix to markers that are switched off, and binds the selected item to the
 * marker collection's ActiveMarkerNumber. Set MarkerView before the menu is activated, because
 * every later step skips its work while the collection is null. HandleMenuActivation subscribes to
 * each marker's state-change event, refreshes the labels and creates the binding, and
 * HandleMenuDeActivation disposes the binding and unsubscribes. Selection changes on the button
 * are passed on through ValueChangedEvent, and clicking the button switches the menu controller to
 * the marker panel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaGui.View;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using VnaGui = ZENDARO.VnaGui.VnaGui;
using ZENDARO.Gui.Common;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;

namespace ZENDARO.VnaGui.Components.Menus
{
    #region Marker Selection Menu Class
    public class MarkerSelectionMenu : CollapsibleMenu
    {
        #region Data
        // Menu item
        private NSelectionButton _menuMkr;
        // Event
        public event EventHandler<OneParamEventArg<Int32>> ValueChangedEvent;

        #region Data Map
        private IMarkerCollection _markerView;
        /// <summary>
        /// Label buffer that is reused on every refresh; slots for markers the loop did not reach
        /// keep their earlier text, or null before the first fill.
        /// </summary>
        private readonly String[] _selArr;
        #endregion

        // Binding handler
        private MarkerNumberBindingHandler _bindingHandler;
        #endregion
        private System.ComponentModel.IContainer components;

        #region Constructor & Mutator
        public MarkerSelectionMenu()
            : base()
        {
            // Eight slots set the upper limit on labels, whatever the number of markers in the
            // collection.
            _selArr = new string[8];
        }

        public IMarkerCollection MarkerView { set { _markerView = value; } }
        #endregion
        #region Procedure
        protected override void InitializeMenus()
        {
            KeyName = "MarkerSelectionMenu";

            // The same MarkerNumString table supplies both the item names and the menu names, and
            // UpdateMarkerNumberStrings later replaces the item texts by index.
            _menuMkr = new NSelectionButton { ImageResx = NSelectionSmallButtonImageResx,
                                                NItemsName = VnaGui.MenuEnum.MarkerNumString,
                                                MenuKeyName = "MkrSelection", 
                                                MenuNames = VnaGui.MenuEnum.MarkerNumString};
            AddControl(_menuMkr);
            _menuMkr.ValueChangedEvent += MenuMkrValueChangedEvent;
            _menuMkr.ButtonClickedEvent += MenuMkrButtonClickedEvent;
        }

		private void MenuMkrButtonClickedEvent(object sender, ButtonEventArg e)
		{
			// A click goes back to the parent marker panel. A value change does not do this; it is
			// re-raised below.
			MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Marker.ToString();
		}

        private void MenuMkrValueChangedEvent(object sender, OneParamEventArg<Int32> e)
        {
            // The null check avoids a NullReferenceException when nothing has subscribed. The
            // original event args are passed on with this menu as the sender.
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Rebuilds one label per marker, in collection order. For example, if marker index 1 is
        /// off and the "Off" resource returns "Off", slot 1 becomes MarkerNumString[1] + " (OFF)".
        /// </summary>
        private void UpdateMarkerNumberStrings()
        {
            if (_markerView != null)
            {
                // update
                Int32 i = 0;
                string offStr = ResourceManager.Instance.GetString("Off");
                foreach (IMarker marker in _markerView.Markers)
				{
					// Stops at the shorter of the label table and the eight-slot buffer, so
					// markers past that point get no label.
					if (i >= VnaGui.MenuEnum.MarkerNumString.Length || i >= _selArr.Length)
						break;

                    // Add "Off" to inactive Markers
                    if (marker.MarkerState == OnOffStatus.Off)
                        _selArr[i] = VnaGui.MenuEnum.MarkerNumString[i] + " (" + offStr.ToUpper() + ")";
                    else
                        _selArr[i] = VnaGui.MenuEnum.MarkerNumString[i];
                    i++;
                }
                // The whole buffer is pushed to the button, including any slots left over from an
                // earlier refresh.
                _menuMkr.UpdateItems = _selArr;
            }
        }

        private void BindingActiveMarker()
        {
            // Update Marker State String in case it has been modified by hardkey
            if (_markerView == null)
                return;
            // The old handler is disposed and nulled first, so the null check below always creates
            // a new handler bound to the new Binding.
            UnBindingActiveMarker();
            _menuMkr.BindingData = new Binding("SelectedValue", _markerView, "ActiveMarkerNumber");
            if (_bindingHandler == null)
            {
                _bindingHandler = new MarkerNumberBindingHandler(SyncContext, _menuMkr);
            }
            _bindingHandler.DataBinding = _menuMkr.BindingData;
        }

        /// <summary>
        /// Once the handler is null, a repeated call does nothing.
        /// </summary>
        private void UnBindingActiveMarker()
        {
            if (_bindingHandler != null)
            {
                _bindingHandler.Dispose();
                _bindingHandler = null;
            }
        }
        #endregion
        #region Methods
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            //--> Event Handler
            if (_markerView != null)
            {
                foreach (IMarker markerView in _markerView.Markers)
                {
                    // Removing the handler before adding it keeps each marker at a single
                    // subscription when the menu is activated more than once.
                    markerView.MarkerStateChangedEvent -= MarkerMarkerStateChangedEvent;
                    markerView.MarkerStateChangedEvent += MarkerMarkerStateChangedEvent;
                }

                // The labels are filled before the binding is made, so the selected item lands on
                // text that is already up to date.
                UpdateMarkerNumberStrings();
                //<-- Binding Active Marker
                BindingActiveMarker();
            }
        }


        // Event Handler
        [CrossThreadMethod]
        private void MarkerMarkerStateChangedEvent(object sender, EventArgs e)
        {
            // Runs whenever a marker is switched on or off, so the OFF suffix follows state
            // changes made outside this menu.
            UpdateMarkerNumberStrings();
        }

        /// <summary>
        /// Teardown mirrors activation: the binding is released first, then the marker events, then
        /// the base class.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            //--> Binding Active Marker
            UnBindingActiveMarker();

            if (_markerView != null)
            {
                foreach (IMarker markerView in _markerView.Markers)
                {
                    markerView.MarkerStateChangedEvent -= MarkerMarkerStateChangedEvent;
                }
            }

            base.HandleMenuDeActivation();
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("MkrSelection");
            // The labels are rebuilt because the "Off" suffix comes from the localized resources.
            UpdateMarkerNumberStrings();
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
