/*
 * A collapsible menu with two action buttons: one clears the GPS data shown by the assigned
 * IGPSView, the other asks the owning GPSWindow to sync the system time. Buttons are built in
 * InitializeMenus, labelled from resource strings in UpdateLanguages, and acted on only when their
 * state changes to Clicked.
 */
#region Using Directives

using System;

using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.Gui.Common.Forms.Dialogs.GPS
{
    class GPSMenu : CollapsibleMenu
    {
        #region Private Vars
        private MenuButton _clearButton;
        private MenuButton _syncButton;
        private IGPSView _gpsView;

        #endregion

        public IGPSView GPSView
        {
            set { _gpsView = value; }
        }

        #region Internal Methods
        /// <summary>
        /// Only the clear button is toggled. The sync button stays active.
        /// </summary>
        internal void DisableButton(bool disable)
        {
            _clearButton.IsInactive = disable;
        }
        #endregion

        #region Initialization Methods

        protected override void InitializeMenus()
        {
            // Uses the same string as GPSMenuController's ActiveMenuKeyName and its
            // CollapsiblePanel key.
            KeyName = "GPSMenu";
            _clearButton = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "ClearData",
                ShortcutAllowed = false
            };
            AddControl(_clearButton);

            _syncButton = new MenuButton(ButtonType.Action)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "SyncSystemTime",
                ShortcutAllowed = false
            };
            AddControl(_syncButton);
        }

        #endregion

        #region General Events

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // Runs again when the language changes. The labels use the same resource keys as the
            // buttons' MenuKeyName values.
            Header = ResourceManager.Instance.GetString("GPSData");
            _clearButton.Header = ResourceManager.Instance.GetString("ClearData");
            _syncButton.Header = ResourceManager.Instance.GetString("SyncSystemTime");
        }

        #endregion

        #region Button Events

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Other state changes only get the base handling.
            if (e.Arg2 != ButtonState.Clicked) return;
            if (sender == _clearButton)
            {
                // GPSView must have been assigned before a clear click arrives.
                _gpsView.ResetGPSInfo();
            }
            else if (sender == _syncButton)
            {
                ((GPSMenuController) MenuCtrl).AppCtrl.SyncSystemTimeWithGPS();
            }
        }
        #endregion
    }
}
