/*
 * Builds the multi-segment limit menu with a toggle for the limit line and a dialog-type button
 * for editing it. InitializeMenus creates and adds both. UpdateLanguages sets the title, the
 * toggle header with its On and Off labels, and the edit button header. No button events or
 * bindings are handled in this class.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;


namespace ZENDARO.VnaGui.Components.Menus
{
    using Common = ZENDARO.Gui.Common;

    public class MultiSegmentLimitMenu : CollapsibleMenu
    {
        private Common.Menus.MenuItems.ToggleButton _menuState;
        private Common.Menus.MenuItems.MenuButton _menuEditValue;

        protected override void InitializeMenus()
        {
            KeyName = "MultiSegementLimitMenu";
            // UpdateLanguages labels Name1 as On and Name2 as Off, so the toggle's first position
            // reads On.
            _menuState = new Common.Menus.MenuItems.ToggleButton
                {
                    ImageResx = Enumerations.ToggleButtonImageResx,
                    MenuKeyName = "LimitLine"
                };
            AddControl(_menuState);

            _menuEditValue = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.Dialog )
                {
                    ImageResx = Enumerations.ActionButtonImageResx,
                    MenuKeyName = "EditLine"
                };
            AddControl(_menuEditValue);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // The title uses the MultiSegment key, which differs from the KeyName set in
            // InitializeMenus.
            Header = ResourceManager.Instance.GetString("MultiSegment");

            _menuState.Header = ResourceManager.Instance.GetString("LimitLine");
            _menuState.Name1 = ResourceManager.Instance.GetString("On");
            _menuState.Name2 = ResourceManager.Instance.GetString("Off");

            _menuEditValue.Header = ResourceManager.Instance.GetString("EditLine");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Only touches components if InitializeComponent has created it, then always hands
                // over to the base disposal.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
