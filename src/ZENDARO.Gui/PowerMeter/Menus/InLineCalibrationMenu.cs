/*
 * Runs sensor zeroing from one Zero Sensor action button. On a press, unless the sensor type is
 * LP, it asks the user to remove the RF input and confirm. It then hooks one-shot wait-bar events
 * and asks the power meter view to zero. The timed show event opens a waiting bar that counts down
 * once a second, and the hide event closes the bar and sets a shared flag that stops the
 * countdown. PowerMeterView must be set before the button is pressed.
 */
using System;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PowerMeter.View;
using PostSharp.Aspects;
using PostSharp.Aspects.Internals;

namespace ZENDARO.Gui.PowerMeter.Menus
{
    public class InLineCalibrationMenu : CollapsibleMenu
    {
        private MenuButton _menuZeroSensor;
        private IPowerMeterView _powerMeterView;
        /// <summary>
        /// The hide handler sets this and the countdown loop reads it every second to stop early;
        /// it is reset to false whenever a new wait bar opens.
        /// </summary>
        private bool _showingAborted;
     
        protected override void InitializeMenus()
        {
            KeyName = "InLineCalibrationMenu";
            _menuZeroSensor = new MenuButton(Enumerations.ButtonType.Action) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "Zero_Sensor"};
            AddControl(_menuZeroSensor);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("Calibration");
            _menuZeroSensor.Header = Common.ResourceManager.Instance.GetString(_menuZeroSensor.MenuKeyName);
        }
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuZeroSensor)
            {
                if (e.Arg2 == Enumerations.ButtonState.Pressed)
                {
                    if(_powerMeterView.CurrentSensorType != SensorType.LP)
                    {
                        MessageBoxHandler messageBox = MenuCtrl.DialogHandler.MsgBox;
                        messageBox.Buttons = new[] { "Continue", "Cancel" };
                        messageBox.AutoCloseDelay = 0;
                        messageBox.Title = "Zero Sensor";
                        messageBox.Text = "Remove any RF input signal to the external sensor.\n\n" +
                                        "Press Continue when ready. Press Cancel to abort.";
                        messageBox.ShowDialog(this);

                        // Index 1 is the second entry of Buttons, "Cancel"; the sensor type is
                        // read again after the modal dialog has closed.
                        if (messageBox.ClickedButtonIndex == 1 || _powerMeterView.CurrentSensorType == SensorType.LP)
                        {
                            return;
                        }
                        // Both handlers are subscribed before ZeroSensor is called so the wait-bar
                        // events it raises can reach them; each handler removes itself the first
                        // time it fires.
                        MessageCenter.Instance.WaitBarShowWithTimerEvent += InstanceWaitBarShowWithTimerEvent;
                        MessageCenter.Instance.WaitBarHideEvent += InstanceWaitBarHideEvent;
                        _powerMeterView.ZeroSensor();
                    }
                }
            }
        }

        void InstanceWaitBarShowWithTimerEvent(object sender, TwoParamEventArgs<string, int> e)
        {
            _showingAborted = false;
            MessageCenter.Instance.WaitBarShowWithTimerEvent -= InstanceWaitBarShowWithTimerEvent;
            MenuCtrl.DialogHandler.WaitingBarShow(ConfigMessageString(e.Arg1, e.Arg2));
            CallCountDownTimer(e.Arg1, e.Arg2);
        }

        void InstanceWaitBarHideEvent(object sender, EventArgs e)
        {
            _showingAborted = true;
            MessageCenter.Instance.WaitBarHideEvent -= InstanceWaitBarHideEvent;
            MenuCtrl.DialogHandler.WaitingBarEnd();
        }

        //Do not remove the async attribute
        [Async]
        private void CallCountDownTimer(string message,int zeroingDuration)
        {
            // Counting starts one below the duration because the bar already shows the full value:
            // with a duration of 5 it sleeps about a second before each update to 4, 3, 2 and 1,
            // and never shows 0.
            for (int i = zeroingDuration - 1; i > 0; i--)
            {
                if (_showingAborted)
                {
                    break;
                }
                Thread.Sleep(1000);
                MenuCtrl.DialogHandler.WaitingBarMessageUpdate(ConfigMessageString(message,i));
            }
        }

        /// <summary>
        /// The number is appended directly, so "Wait " with 3 gives "Wait 3 seconds..."; any
        /// spacing must already be in the message.
        /// </summary>
        private string ConfigMessageString(string message, int waitTime)
        {
            return message + waitTime + " seconds...";
        }

        public IPowerMeterView PowerMeterView
        {
            set { _powerMeterView = value; }
        }
    }
}
