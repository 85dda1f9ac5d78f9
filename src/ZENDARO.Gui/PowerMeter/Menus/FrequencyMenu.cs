/*
 * Provides a collapsible menu holding one parameter-entry button keyed CalFactorFrequency.
 * InitializeMenus creates the button and UpdateLanguages localizes its header. When the button
 * reports a Clicked state, its DataValue is bound to the view's TargetFrequency. The header and
 * binding are then passed to MenuCtrl with a frequency-unit terminator.
 */
using System.Windows.Forms;

using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PowerMeter.View;
using ZENDARO.SysServices;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class FrequencyMenu : CollapsibleMenu
    {
        private MenuButton _menuFrequency;

        /// <summary>
        /// Binding source for the frequency entry. It is set only through PowerMeterView and read
        /// at click time, so it must be assigned before the button is clicked.
        /// </summary>
        private IPowerMeterView _powerMeterView;

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Frequency");

            // The button's MenuKeyName doubles as the resource key, so _menuFrequency must already
            // exist from InitializeMenus.
            _menuFrequency.Header = ResourceManager.Instance.GetString(_menuFrequency.MenuKeyName);
        }

        protected override void InitializeMenus()
        {
            KeyName = "FrequencyMenu";
            _menuFrequency = new MenuButton(ButtonType.ParameterEntry)
                                 {
                                     ImageResx = ActionButtonImageResx,
                                     MenuKeyName = "CalFactorFrequency"
                                 };
            AddControl(_menuFrequency);

        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Base handling runs first for every sender; only events from _menuFrequency are
            // routed further.
            base.menuButton_StateChangedEvent(sender, e);

            if (sender == _menuFrequency)
            {
                MenuFrequencyStateChangedEvent(e);
            }
        }

        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }

        private void MenuFrequencyStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Clicked)
            {
                // A new Binding is built on each click, so it always targets the view assigned at
                // that moment.
                _menuFrequency.BindingData = new Binding("DataValue", _powerMeterView, "TargetFrequency");
                MenuCtrl.ActivateParameterEntryBox(_menuFrequency.Header, _menuFrequency.BindingData, TerminatorType.FreqUnit);
            }
        }

        /// <summary>
        /// Exposes the entry button as IButton to code outside the menu.
        /// </summary>
        public IButton CalFactorFrequencyButton
        {
            get { return _menuFrequency; }
        }
    }
}
