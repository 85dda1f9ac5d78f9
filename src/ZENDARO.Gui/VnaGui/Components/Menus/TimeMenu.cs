/*
 * Time menu with start and stop entries labelled T1 and T2, plus a dialog button. Each clicked
 * entry button binds to DistView's StartTime or StopTime and opens the parameter entry box with
 * the time unit terminator. The dialog button asks the menu controller to open the time aid
 * dialog. DistView must be set before either entry button is clicked.
 */
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{

    public class TimeMenu : CollapsibleMenu
    {
        #region Initializing
        public IDistance DistView
        {
            get;
            set;
        }

        private MenuButton _menuStart;
        private MenuButton _menuStop;
        private MenuButton _menuTimeInfo;
        /// <summary>
        /// Creates the three buttons and adds them in display order: start, stop, then the dialog
        /// button.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "TimeMenu";
            _menuStart = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "StartTime"
            };
            _menuStop = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "StopTime"
            };
            _menuTimeInfo = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = Common.Menus.Enumerations.DialogButtonImageResx,
                MenuKeyName = "TimeInfo"
            };
            AddControl(_menuStart);
            AddControl(_menuStop);
            AddControl(_menuTimeInfo);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Time");
            _menuTimeInfo.Header = ResourceManager.Instance.GetString("TimeInfo");
            // The button headers put the T1/T2 tag on a second line, while the entry box titles
            // keep it on the same line.
            _menuStart.Header = ResourceManager.Instance.GetString("StartTime") + "\n(T1)";
            _menuStop.Header = ResourceManager.Instance.GetString("StopTime") + "\n(T2)";
        }
        #endregion

        #region Menu State Changes
        /// <summary>
        /// The base handles the state change first; the sender's reference then picks one of the
        /// three handlers.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuStart)
                MenuStartStateChangedEvent(e);
            else if (sender == _menuStop)
                MenuStopStateChangedEvent(e);
            else if (sender == _menuTimeInfo)
                MenuTimeInfoStateChangedEvent(e);
        }

        private void MenuTimeInfoStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The direct cast throws InvalidCastException if MenuCtrl is not a MenuController.
            if (e.Arg2 == ButtonState.Clicked)
                ((MenuController)MenuCtrl).ActivateTimeAidDialog();
        }


        private void MenuStopStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;
            // The binding is recreated on each click, so it follows the current DistView.
            _menuStop.BindingData = new Binding("DataValue", DistView, "StopTime");
            var deviceText = ResourceManager.Instance.GetString("StopTime") + " (T2)";
            MenuCtrl.ActivateParameterEntryBox(deviceText, _menuStop.BindingData, TerminatorType.TimeUnit);
        }

        private void MenuStartStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;
            // Same pattern as the stop button, bound to StartTime and titled with T1.
            _menuStart.BindingData = new Binding("DataValue", DistView, "StartTime");
            var deviceText = ResourceManager.Instance.GetString("StartTime") + " (T1)";
            MenuCtrl.ActivateParameterEntryBox(deviceText, _menuStart.BindingData, TerminatorType.TimeUnit);
        }
        #endregion
    }
}
