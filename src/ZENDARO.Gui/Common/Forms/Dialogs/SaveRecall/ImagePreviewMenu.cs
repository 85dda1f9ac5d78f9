/*
 * Builds a collapsible menu with one action button for an image preview form, and calls the form's
 * HandleUpdates when that button's state changes to Disabled. The button is created in
 * InitializeMenus and read in UpdateLanguages, so InitializeMenus must run first.
 */
#region Using Directives

using System;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

#endregion

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class ImagePreviewMenu : CollapsibleMenu
    {
        #region Private members
        private MenuButton _menuUpdate;
        /// <summary>
        /// The form passed to the constructor, which receives HandleUpdates calls from the update
        /// button.
        /// </summary>
        private readonly ImagePreviewForm _form;
        #endregion

        #region Construction
        public ImagePreviewMenu(ImagePreviewForm form)
        {
            // KeyName identifies this menu to the menu framework.
            KeyName = "ImagePreviewMenu";

            _form = form;
        }
        #endregion

        #region Overrides
        protected override void InitializeMenus()
        {
            _menuUpdate = new MenuButton(ButtonType.Action)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                ShortcutAllowed = false
            };

            AddControl(_menuUpdate);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("ImagePreview");

            _menuUpdate.Header = ResourceManager.Instance.GetString("Enter");
        }

        protected override void menuButton_StateChangedEvent(object sender,
            TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base handling runs for every button and every state, before the Disabled filter
            // below.
            base.menuButton_StateChangedEvent(sender, e);

            // The form is updated only when the button's new state is Disabled; every other state
            // change stops after the base handling.
            if (e.Arg2 != ButtonState.Disabled)
                return;

            // A Disabled state from any other button is ignored here.
            if (sender == _menuUpdate)
                _form.HandleUpdates();
        }
        #endregion
    }
}
