/*
 * Builds a collapsible system menu with two dialog buttons, GPS and Ethernet configuration, and
 * opens the matching dialog when one is clicked. InitializeMenus creates and adds the buttons, and
 * UpdateLanguages later sets their localized headers. The click handler tells the buttons apart by
 * comparing the sender with the stored fields. It then opens a dialog by setting the dialog
 * handler's ActiveType.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Menus
{
    public class ConnectivityMenu : CollapsibleMenu
    {
        /// <summary>
        /// Kept as fields so the state-change handler can identify the sending button by reference.
        /// </summary>
        private MenuButton _menuEthernetConfig;
        private MenuButton _menuGps;

        protected override void InitializeMenus()
        {
            SystemMenu = true;

  	        KeyName = "ConnectivityMenu";

            var gpsMenuKey = "GPS";
            var ethernetConfigMenuKey = "EthernetConfig";

            _menuGps = new MenuButton(Enumerations.ButtonType.Dialog)
                           {
                               ImageResx = Enumerations.DialogButtonImageResx,
                               MenuKeyName = gpsMenuKey
                           };
            AddControl(_menuGps);

            _menuEthernetConfig = new MenuButton(Enumerations.ButtonType.Dialog)
                                      {
                                          ImageResx = Enumerations.DialogButtonImageResx,
                                          MenuKeyName = ethernetConfigMenuKey
                                      };
            AddControl(_menuEthernetConfig);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Connectivity");
            if (_menuGps != null)
            {
                _menuGps.Header = ResourceManager.Instance.GetString("GPS");
            }
            // There is no null check here, so this must run after InitializeMenus has created the
            // button.
            _menuEthernetConfig.Header = ResourceManager.Instance.GetString("EthernetConfig");
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            // Base handling runs for every state change; only Clicked states go on to open a
            // dialog.
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == Enumerations.ButtonState.Clicked)
            {
                if (sender == _menuGps)
                {
                     // Setting ActiveType on the dialog handler is how a dialog is chosen for
                     // display.
                     MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.GPS;
                }
                else if (sender == _menuEthernetConfig)
                {
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.EthernetConfig;
                }
            }
        }
    }
}
