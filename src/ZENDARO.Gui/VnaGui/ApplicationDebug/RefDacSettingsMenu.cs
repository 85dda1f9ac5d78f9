/*
 * Provides a collapsible menu with one parameter-entry button for the reference frequency DAC
 * value. When the button goes down and a diagnostics view has been supplied through
 * DiagnosticsView, the button is bound to that view's FreqRefDACValue and the controller's
 * parameter entry box is opened with a hertz terminator.
 */
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;


namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{
   
    public class RefDacSettingsMenu : CollapsibleMenu
    {
        private MenuButton menu_refFreqDAC;
        private IDiagnostics _diagnosticsView;


        public RefDacSettingsMenu()
        {
            KeyName = "RefDacSettingsMenu";
        }

        protected override void InitializeMenus()
        {
            menu_refFreqDAC = new MenuButton(ButtonType.ParameterEntry) { ImageResx = ActionButtonImageResx };
            AddControl(menu_refFreqDAC);

        }



        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("DACSettings");
            menu_refFreqDAC.Header = ResourceManager.Instance.GetString("RefFreqDAC");


        }

        /// <summary>
        /// Runs the base handling first, then reacts only to the button-down state of this menu's
        /// own button. A new binding is built on each press, and nothing happens while no
        /// diagnostics view has been set.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (e.Arg2 == ButtonState.ButtonDown)
            {
                if (sender == menu_refFreqDAC && _diagnosticsView != null)
                {
                    menu_refFreqDAC.BindingData = new Binding("DataValue", _diagnosticsView, "FreqRefDACValue");
                    MenuCtrl.ActivateParameterEntryBox(menu_refFreqDAC.Header, menu_refFreqDAC.BindingData, TerminatorType.Hz);
                }
            }
        }

        public IDiagnostics DiagnosticsView
        {
            set { _diagnosticsView = value; }
        }
    }
}
