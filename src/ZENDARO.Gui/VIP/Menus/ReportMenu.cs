/*
 * Provides the report menu with two dialog buttons, header settings and generate report, and
 * localizes their headers. A PullDown on either button asks the menu controller, cast to
 * VIPMenuController, to open the matching dialog.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VIP;
using ZENDARO.VIP.View;

namespace ZENDARO.Gui.VIP.Menus
{
    public class ReportMenu : CollapsibleMenu
    {
        public MenuButton HeaderSettingsButton { get; private set; }
        public MenuButton GenerateReportButton { get; private set; }

        public IReport ViewSetup { get; set; }

        protected override void InitializeMenus()
        {
            // Unlike the measurement menu, KeyName is assigned before the base initialization
            // runs.
            KeyName = "VIPReportMenu";
            base.InitializeMenus();

            HeaderSettingsButton = new MenuButton(ButtonType.Dialog)
                { ImageResx = DialogButtonImageResx, MenuKeyName = "HeaderSettings" };

            AddControl(HeaderSettingsButton);

            GenerateReportButton = new MenuButton(ButtonType.Dialog)
                { ImageResx = DialogButtonImageResx, MenuKeyName = "GenerateReport" };

            AddControl(GenerateReportButton);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Report");
            HeaderSettingsButton.Header = ResourceManager.Instance.GetString("HeaderSettings");
            GenerateReportButton.Header = ResourceManager.Instance.GetString("GenerateReport");
        }

        /// <summary>
        /// The base handler runs first. Only the PullDown state opens a dialog, and a sender that
        /// is neither button is ignored.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.PullDown)
            {
                if (sender == HeaderSettingsButton)
                {
                    ((VIPMenuController)MenuCtrl).ActivateHeaderSettingsDialog();
                }
                else if (sender == GenerateReportButton)
                {
                    ((VIPMenuController)MenuCtrl).ActivateGenerateReportDialog();
                }
            }
        }
    }
}
