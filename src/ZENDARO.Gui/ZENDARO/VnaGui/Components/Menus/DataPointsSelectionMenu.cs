using System;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.VnaGui.VnaGui;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// DataPointsSelectionMenu manages the N selection button of the Data Points.
    /// Do the Localization.
    /// </summary>
    public class DataPointsSelectionMenu : CollapsibleMenu
    {
        #region Private Class Data Members

        /// <summary>
        /// Handle the Data Points N selection button.
        /// </summary>
        private NSelectionButton _menuDataPnts;
        /// <summary>
        /// Store Data Points Strings. 
        /// </summary>
        private readonly string[] _datapointStrings;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion
        #region Public Class Constructor and Destructor

        /// <summary>
        /// Construct the menu with the data points of the given instrument.
        /// </summary>
        public DataPointsSelectionMenu(InstrumentEnum instrumentName)
        {
            // XGen and Sonic share the Sonic point list; every other instrument uses the default
            // list.
            switch (instrumentName)
            {
                case InstrumentEnum.XGen:
                case InstrumentEnum.Sonic:
                    _datapointStrings = MenuEnum.SonicDataPointsString;
                    break;
                default:
                    _datapointStrings = MenuEnum.DataPointsString;
                    break;
            }
            
            // One array supplies both the item names and the button labels. Its indices are the
            // ones reported back through the value-changed handler.
            _menuDataPnts = new NSelectionButton
                                {
                                    ImageResx = NSelectionButtonImageResx,
                                    NItemsName = _datapointStrings,                                    
                                    MenuKeyName = "DataPoints",
                                    // Assign the names of menu buttons.
                                    MenuNames = _datapointStrings
                                };
            AddControl(_menuDataPnts);
            _menuDataPnts.ValueChangedEvent += MenuDataPntsValueChangedEvent;

            // UpdateLanguages is sealed because the constructor calls it, so no derived override
            // can run on a half-built object. Only the header is localized; the point labels are
            // not.
            UpdateLanguages();
        }
        #endregion


        /// <summary>
        /// This event will be raised when the user select the different data points.
        /// </summary>
        public event EventHandler<OneParamEventArg<string>>ValueChangedEvent;
        #region Properties

        /// <summary>
        /// Provide the Menu button to bind.
        /// </summary>
        public IButton DataPointIButton
        {
            get { return _menuDataPnts; }
        }
        #endregion

        #region Base Class Abstract Method Implementation

        /// <summary>
        /// Initialize the menu.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "DataPointsSelectionMenu";
        }

        /// <summary>
        /// Executes every time this menu is activated.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();

            // Removing before adding keeps a single subscription when the menu is activated
            // repeatedly.
            _menuDataPnts.ButtonClickedEvent -= MenuDataPntsButtonClickedEvent;
            _menuDataPnts.ButtonClickedEvent += MenuDataPntsButtonClickedEvent;
        }

        /// <summary>
        /// Executes every time this menu is deactivated.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            // The handler is detached on deactivation, so clicks are handled only while the menu
            // is active.
            _menuDataPnts.ButtonClickedEvent -= MenuDataPntsButtonClickedEvent;
            base.HandleMenuDeActivation();
        }
        #endregion

        #region Event Handling

        private void MenuDataPntsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // A click switches the active menu to the sweep setup menu.
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString();
        }

        private void MenuDataPntsValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (ValueChangedEvent != null)
            {
                // The selected index is mapped back to its point string, so it must lie within
                // _datapointStrings.
                ValueChangedEvent(this, new OneParamEventArg<string>(_datapointStrings[e.Arg1]));
            }
        }
        #endregion

        #region Language Update

        /// <summary>
        /// Update the text in labels etc as per the language selection.
        /// </summary>
        protected sealed override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("DataPoints");
        }
        #endregion


        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion


    }
}
