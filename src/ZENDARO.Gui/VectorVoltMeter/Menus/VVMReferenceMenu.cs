/*
 * Menu of three action buttons for the reference data behind relative readings. Save calls
 * MeasurementView.SaveReference right away. Clear asks for confirmation before
 * MeasurementView.ClearReference. Clear Table only raises ClearTableClickedEvent and leaves the
 * work to subscribers. ClearTableVisible lets the owner hide that third button. MeasurementView
 * must be set before any button is pressed.
 */
using System;
using ZENDARO.Vna.View.VVM;

namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class VVMReferenceMenu : Common.Menus.CollapsibleMenu
    {
        public Common.Menus.MenuItems.MenuButton SaveReferenceButton { get; private set; }
        public Common.Menus.MenuItems.MenuButton ClearReferenceButton { get; private set; }
        public Common.Menus.MenuItems.MenuButton ClearTableButton { get; private set; }
        public event EventHandler ClearTableClickedEvent;

        /// <summary>
        /// The delegate is copied to a local first, so a subscriber removed on another thread
        /// between the null check and the call cannot cause a null invocation.
        /// </summary>
        public void OnClearTableClickedEvent(EventArgs e)
        {
            EventHandler handler = ClearTableClickedEvent;
            if (handler != null)
                handler(this, e);
        }
		public IMeasurement MeasurementView { get; set; }
		protected override void InitializeMenus()
        {
            KeyName = "VVMReferenceMenu";
            base.InitializeMenus();
             // The buttons are added in save, clear, clear-table order. Their public getters let
             // the owner reach them, while only this class assigns them.
             SaveReferenceButton = new Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.Action)
                                                      {
                                                          ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                                                          MenuKeyName = "SaveReference"
                                                      };
            AddControl(SaveReferenceButton);
            ClearReferenceButton = new Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.Action)
                                                       {
                                                           ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                                                           MenuKeyName = "ClearReference"
                                                       };
            AddControl(ClearReferenceButton);
            ClearTableButton = new Common.Menus.MenuItems.MenuButton(Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "ClearTable"
            };
            AddControl(ClearTableButton);
        }

        protected override void UpdateLanguages()
        {
            Header = Gui.Common.ResourceManager.Instance.GetString("Reference");
            base.UpdateLanguages();
            SaveReferenceButton.Header = Gui.Common.ResourceManager.Instance.GetString("SaveReference");
            ClearReferenceButton.Header = Gui.Common.ResourceManager.Instance.GetString("ClearReference");
            ClearTableButton.Header = Gui.Common.ResourceManager.Instance.GetString("ClearTable");
        }

        public void ClearTableVisible(bool isVisible)
        {
            ClearTableButton.Visible = isVisible; 
        }

        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Common.Menus.Enumerations.ButtonType, Common.Menus.Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Each action runs when its button reaches Unchecked; other states only reach the base
            // handler.
            if (e.Arg2 == Common.Menus.Enumerations.ButtonState.Unchecked)
            {
                if (sender == SaveReferenceButton)
                {
                    MeasurementView.SaveReference();
                }
                else if (sender == ClearReferenceButton)
                {
                    // The message box comes from the shared DialogHandler, so its buttons,
                    // default, title and text are all set again before it is shown.
                    var messageBox = MenuCtrl.DialogHandler.MsgBox;
                    messageBox.Buttons = new[] { "Yes", "No" };
                    messageBox.AutoCloseDelay = 0;
                    // Index 1 is "No", so the default choice does not clear anything.
                    messageBox.DefaultButton = 1;
                    messageBox.Title = "          Clear Reference Data           ";
                    messageBox.Text = "Are you sure you want to clear \nreference data?  All relative data will be cleared.";
                    messageBox.ShowDialog(this);
                    // Only "Yes", index 0, clears the reference; "No" or any other result keeps
                    // the reference data.
                    if (messageBox.ClickedButtonIndex == 0)
                    {
                        MeasurementView.ClearReference();
                    }
                }
                else if (sender == ClearTableButton)
                {
                    // No confirmation is asked here. What clearing the table does is left to
                    // handlers of ClearTableClickedEvent, and with none attached nothing happens.
                    OnClearTableClickedEvent(new EventArgs());
                }
            }
        }
    }
}
