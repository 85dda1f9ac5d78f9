/*
 * Keeps a menu button and the measurement mode of a VIP view in step, in both directions. Bound
 * values go through DataFormat into HandleDataFormat, which shows the mode on the button as 1 or
 * 0, or as -1 while video is frozen. A user press sets _buttonPressed, and the value change that
 * follows picks Captured or Live, writes it through PerformViewChanged and raises the controller's
 * ProcessingState. A completed capture or a video status change clears that state again.
 */
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.Common.MessageCenters;
using System;
using SsEnums = ZENDARO.SysServices.SSEnum;


namespace ZENDARO.Gui.VIP.BindingItems
{
    /// <summary>
    /// Measurement Binding Handler
    /// </summary>
    class MeasurementBindingHandler : BindingHandler
    {
        readonly Gui.Common.Menus.MenuItems.IButton _menuButton; 
        /// <summary>
        /// Set by a press and cleared once the next value change is handled, so value changes made
        /// by code alone never switch the mode.
        /// </summary>
        bool _buttonPressed;
        readonly Menus.VIPMenuController _menuCtrl;
        public MeasurementBindingHandler(WindowsFormsSynchronizationContext context, Gui.Common.Menus.MenuItems.IButton m1, IVIPView view, Menus.VIPMenuController menuCtrl)
            : base(context)
        {
            _menuButton = m1;
            _menuCtrl = menuCtrl;
            VIPView = view;
        }
        public IVIPView VIPView { get; set; }

        /// <summary>
        /// Bind values 1 and 2 both show as 1 and any other value shows as 0; for example 2 with
        /// live video gives 1. A frozen video shows -1 whatever the value.
        /// </summary>
        private void HandleDataFormat(int bindValue)
        {
            if (VIPView.VideoStatus != VIPEnum.VideoStatus.Freeze)
            {
                if (bindValue == 1 || bindValue == 2)
                    _menuButton.IValue = 1;
                else
                    _menuButton.IValue = 0;
            }
            else
                _menuButton.IValue = -1;
        }

        protected override void DataFormat(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(Int32))
            {
                e.Value = (int)e.Value;
                // Send runs the button update on the UI context and waits, so the button is set
                // before the conversion returns.
                SyncContext.Send(new Action(() =>
                    {
                        HandleDataFormat((int)e.Value);
                    }));
            }
        }

        protected override void DataParse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(VIPEnum.MeasurementType))
                e.Value = (VIPEnum.MeasurementType)e.Value;
        }


        protected override void BindingButtons()
        {
            base.BindingButtons();

            _buttonPressed = false;
            _menuButton.ButtonPressedEvent += MenuButtonButtonPressedEvent;
            _menuButton.ValueChangedEvent += MenuButtonValueChangedEvent;

            VIPView.VideoStatusChangedEvent += VIPViewVideoStatusChangedEvent;
            // A frozen video makes the button inactive from the start, as the status handler does
            // on later changes.
            _menuButton.IsInactive = VIPView.VideoStatus == VIPEnum.VideoStatus.Freeze;
        }

        void MeasurementCaptureCompletedEvent(Object sender, OneParamEventArg<bool> e)
        {
            _menuCtrl.ProcessingState = false;
            // Removing itself makes the handler run once per capture request.
            VIPView.Measurement.CaptureCompletedEvent -= MeasurementCaptureCompletedEvent;
            bool imageCaptured = e.Arg1;
            SyncContext.Send(new Action(() =>
            {
                if (imageCaptured)
                    _menuCtrl.DialogHandler.SendMessage("Capturing completed.");
                else
                    _menuCtrl.DialogHandler.SendMessage("Capturing failed.");
            }));
        }

        void MenuButtonButtonPressedEvent(object sender, ButtonEventArg e)
        {
            _buttonPressed = true;
        }

        void MenuButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // While video is frozen no mode change is taken: the button goes back to -1 and any
            // pending press is dropped.
            if (VIPView.VideoStatus == VIPEnum.VideoStatus.Freeze)
            {
                _menuButton.IValue = -1;
                _buttonPressed = false;
                return;
            }
            if (!_buttonPressed)
                return;
            // Starting from the current mode means a value other than 0 or 1 leaves measType
            // unchanged, so the check below makes no change.
            VIPEnum.MeasurementType measType = VIPView.Measurement.MeasurementType;
            switch (e.Arg1)
            {
                case 1:
                    measType = VIPEnum.MeasurementType.Captured;
                    break;
                case 0:
                    if (!VIPView.DeviceConnected)
                    {
                        _buttonPressed = false;
                        _menuCtrl.DialogHandler.Beep();
                        var msgBox = _menuCtrl.DialogHandler.MsgBox;
                        msgBox.Buttons = new string[1] { "Dismiss" };
                        msgBox.AutoCloseDelay = 5;
                        msgBox.Title = "No USB Probe Detected";
                        msgBox.Text = "No USB probe detected.  Please check connection and try again.";
                        msgBox.DefaultButton = 0;
                        msgBox.ShowDialog(_menuCtrl.DialogHandler.ControlParent);
                        MessageCenter.Instance.LogMessage(SourceEnum.SysService, MessageEnum.FileNotExist);
                        // The switch to live is refused, so the button is set back to 1, the
                        // value HandleDataFormat shows for modes 1 and 2.
                        _menuButton.IValue = 1;
                        return;
                    }
                    else
                        measType = VIPEnum.MeasurementType.Live;
                    break;
            }  
            if (VIPView.Measurement.MeasurementType != measType)
            {
                if (measType == VIPEnum.MeasurementType.Captured)
                {
                    // Removing before adding keeps a single subscription even if another capture
                    // is requested before the first one completes.
                    VIPView.Measurement.CaptureCompletedEvent -= MeasurementCaptureCompletedEvent;
                    VIPView.Measurement.CaptureCompletedEvent += MeasurementCaptureCompletedEvent;
                    _menuCtrl.DialogHandler.SendMessage("Capturing. Please wait....", DisplayModeEnum.Transient, SsEnums.EventLogNameEnum.Operation);
                }
                // Stays true until a capture completes or the video status changes.
                _menuCtrl.ProcessingState = true;
                PerformViewChanged(measType);
            }    
            _buttonPressed = false;
        }

        [Async]
        void PerformViewChanged(VIPEnum.MeasurementType measType)
        {
            // The new mode reaches the base binding as its integer value.
            CurrentValue = (int)measType;
        }

     
        void VIPViewVideoStatusChangedEvent(Object sender, EventArgs e)
        {
            SyncContext.Send(new Action(() =>
            {
                _menuButton.IsInactive = VIPView.VideoStatus == VIPEnum.VideoStatus.Freeze;
                HandleDataFormat((int)VIPView.Measurement.MeasurementType);
                // Any status change ends processing; a switch to Live has no completion event of
                // its own to clear it.
                if (_menuCtrl.ProcessingState)
                    _menuCtrl.ProcessingState = false;
            }));
        }

        protected override void UnbindingButtons()
        {
            // The handlers added in BindingButtons are removed before the base class unbinds.
            _menuButton.ButtonPressedEvent -= MenuButtonButtonPressedEvent;
            _menuButton.ValueChangedEvent -= MenuButtonValueChangedEvent;
            VIPView.VideoStatusChangedEvent -= VIPViewVideoStatusChangedEvent;
            base.UnbindingButtons();
        }
    }
}
