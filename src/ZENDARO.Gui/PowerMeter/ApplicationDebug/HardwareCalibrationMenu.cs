/*
 * Collapsible menu holding one on/off toggle whose header and labels come from the resource
 * manager; InitializeMenus creates and registers the toggle, and UpdateLanguages fills in its
 * texts.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter.ApplicationDebug
{
    public class HardwareCalibrationMenu : CollapsibleMenu
    {
        #region Members
        private ToggleButton _calState;
        private IPowerMeterView _powerMeterView;
        #endregion

        #region Constructors
        public HardwareCalibrationMenu()
            : base()
        {
            KeyName = "HardwareCalibrationsMenu";
        }
        #endregion

        #region Properties
        public IPowerMeterView PowerMeterView
        {
            set
            {
                _powerMeterView = value;
            }
        }
        #endregion

        #region Methods
        protected override void InitializeMenus()
        {
            // Created and subscribed here, so UpdateLanguages, which dereferences _calState, must
            // run only after InitializeMenus.
            _calState = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx };
            _calState.ValueChangedEvent += CalStateValueChangedEvent;
            AddControl(_calState);
        }

        private void CalStateValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            var bindValue = e.Arg1;
        }

        protected override void UpdateLanguages()
        {
            // Base texts first, then this menu's header and the toggle's caption; Name1 and Name2
            // are the On and Off labels.
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("HardwareCalibration");
            _calState.Header = ResourceManager.Instance.GetString("PowerCal");
            _calState.Name1 = ResourceManager.Instance.GetString("On");
            _calState.Name2 = ResourceManager.Instance.GetString("Off");
        }
        #endregion
    }
}
