/*
 * Keeps a USB VNA device's connection state mirrored into a device view and a screen-capture
 * component. InitApp sets the initial state by polling the device, and SubscribeAppEvents routes
 * later connect and disconnect events to the same two handlers. On a connect event, the sweep's
 * start and stop are pulled back into the system frequency range. The sweep restart delegate and
 * then the commit delegate run after that. A disconnect blanks the view fields and logs that
 * hardware is absent.
 */
using System;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.Presenter;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaGui.View;


namespace ZENDARO.VnaGui.Presenter
{
    public class USBVnaLinker : PropertyContainer<IIUsbVnaDeviceView, IFrequencySweep>
    {
   
        #region Member Variables

        /// <summary>
        /// Called only on a connect event, after the frequency range check and before
        /// CommitDelegate.
        /// </summary>
        private readonly Action _appRestartSweepDelegate;
        private readonly IVnaDevice _vnaDevice;
        private readonly IScreenCapture _screenCapture;

        #endregion

        public USBVnaLinker(IIUsbVnaDeviceView view, IFrequencySweep app, Action appRestartSweepDelegate, Action commitDelegate, IVnaDevice vnaDevice, IScreenCapture screenCapture)
            : base(view, app, commitDelegate)
        {
            _appRestartSweepDelegate = appRestartSweepDelegate;
            _vnaDevice = vnaDevice;
            _screenCapture = screenCapture;
        }

        #region Functions

        #region BasePropertyLinker Members

        public override void InitApp()
        {
            // Sets the state once from a poll; later changes arrive only through the handlers
            // added in SubscribeAppEvents.
            if (!_vnaDevice.IsConnected()) 
                HandleDeviceDisconnect();
            else
                HandleDeviceConnect();       
        }

        public override void SubscribeAppEvents()
        {
            _vnaDevice.DeviceConnectedEvent += VnaDeviceDeviceConnectedEvent;
            _vnaDevice.DeviceDisconnectedEvent += VnaDeviceDeviceDisconnectedEvent;
        }

        /// <summary>
        /// Removes the same two handlers that SubscribeAppEvents adds, so device events stop
        /// updating the view.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            _vnaDevice.DeviceConnectedEvent -= VnaDeviceDeviceConnectedEvent;
            _vnaDevice.DeviceDisconnectedEvent -= VnaDeviceDeviceDisconnectedEvent;
        }
        #endregion

        #endregion

        #region GUI Handlers

        private void VnaDeviceDeviceDisconnectedEvent(object sender, EventArgs e)
        {
            HandleDeviceDisconnect();
        }        

        private void VnaDeviceDeviceConnectedEvent(object sender, EventArgs e)
        {
            HandleDeviceConnect();
            // Try catching scenario when user hot plugs device whose start is outside 
            // the devices freq range.
            if (App.Start < SystemConfigurable.MinSystemFreq || App.Start > SystemConfigurable.MaxSystemFreq)                
                App.Start = SystemConfigurable.MinSystemFreq;
            // Each bound is checked on its own: an out-of-range stop goes to the maximum, and
            // start is never compared with stop.
            if (App.Stop < SystemConfigurable.MinSystemFreq || App.Stop > SystemConfigurable.MaxSystemFreq)                
                App.Stop = SystemConfigurable.MaxSystemFreq;
            _appRestartSweepDelegate();
            CommitDelegate();
        }

        private void UpdateDeviceView(string model, string options, string serialNumber, bool isConnected)
        {
            View.DeviceSerialNumber = serialNumber;
            // An empty model gives empty text, and empty options give the model alone. Otherwise
            // the maximum frequency is shown in GHz, so a maximum of 6e9 adds " to 6GHz".
            View.DeviceModel = model == string.Empty ? string.Empty : 
                options == string.Empty ? model : 
                model + " to " + SystemConfigurable.MaxSystemFreq/Math.Pow(10, 9) + "GHz";
            View.IsConnected = isConnected;
            // Passes the values just stored, so listeners get the composed model text, not the raw
            // model.
            View.FireVnaDeviceChangedEvent(View.DeviceModel, View.DeviceSerialNumber);
        }

        private void UpdateScreenCaptureView(string serialNumber, bool isConnected)
        {
            // When disconnected, the "- -" placeholder is stored in place of the passed serial
            // number.
            _screenCapture.SerialNumber = isConnected ? serialNumber : "- -";
        }

        #endregion

        #region Private Functions

        private void HandleDeviceConnect()
        {
            UpdateDeviceView(_vnaDevice.DeviceModel, _vnaDevice.DeviceOption, _vnaDevice.SerialNumber.ToString(), true);
            UpdateScreenCaptureView(_vnaDevice.SerialNumber.ToString(), true);
            MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwarePresent);
        }

        private void HandleDeviceDisconnect()
        {            
            // Empty strings make UpdateDeviceView clear the model text and serial number.
            UpdateDeviceView(string.Empty, string.Empty, string.Empty, false);
            UpdateScreenCaptureView(string.Empty, false);
            MessageCenter.Instance.LogMessage(SourceEnum.HAM, MessageEnum.HardwareNotPresent);
        }

        #endregion

    }
}
