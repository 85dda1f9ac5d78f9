/*
 * Abstract base for system-level control, where derived classes implement USB device lookup,
 * power, restart, exit and partition operations. The base relays self-test results to subscribers.
 * Assigning SelfTest subscribes to its results-ready event. When that event fires, the handler
 * reads the results and passes them to NotifyRawMessage, which the constructor wires to raise
 * OnRawDisplayMessage.
 */
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using System;

namespace ZENDARO.Core.Ham
{
	using MTEnum = ZENDARO.Core.MTEnum;

    /// <summary>
    /// HAM_SYSTEM base class
    /// </summary>
    public abstract class HamSystem : IHamSystem
    {
        public abstract IHamUSBDevice GetUSBDevice(USBDeviceType deviceType);
        public abstract void TriggerOSShutDown();
        public abstract void TriggerStandby();
        public abstract void TriggerOSRestart();
        public abstract void TriggerApplicationExit();
        public abstract bool EraseUserPartition();
        public abstract UInt32 PowerupResetRequested();
        public abstract void ResetPowerButton();

#pragma warning disable 1591 // disable warning for now
        private IHamSelfTest _selfTest;
        public IHamSelfTest SelfTest
        {
            get { return _selfTest; }
            set
            {
                // Each assignment adds a new subscription, and a previously assigned object keeps
                // its own. Assigning the same object twice makes the handler run twice per result,
                // and assigning null throws when subscribing.
                _selfTest = value;
                _selfTest.SelfTestResultsReady += VnaSelfTestSelfTestResultsReady;
            }
        }
#pragma warning restore 1591


        /// <summary>
        /// Constructor for HamSystem
        /// </summary>
        public HamSystem()
        {
            NotifyRawMessage = (s, e) => OnRawDisplayMessage.Fire(s, e);
        }

        private void VnaSelfTestSelfTestResultsReady(object sender, EventArgs e)
        {
            var result = new DspConst.SelfTestResultStruct();

            // On failure the error is only logged. The event below is still raised with whatever
            // result holds at that point.
            if (!SelfTest.GetSelfTestResults(ref result))
            {
                MessageCenter.Instance.LogDebugMessage("HamSystem::vnaSelfTest_SelfTestResultsReady",
                    "Unable to get Self-Test Results",
                    MessageTypeEnum.Error);
            }

            var eventArgs = new SelfTestEventArgs(result);
            NotifyRawMessage(sender, eventArgs);

        }

        /// <summary>
        /// same as VhmCore.MTEnum.VMessageEvent.NOTIFY_RAW_MESSAGE
        /// </summary>
        public EventHandler NotifyRawMessage { get; set; }

        /// <summary>
        /// Notify GUI Event
        /// </summary>
		public event EventHandler OnRawDisplayMessage = null;

        /// <summary>
        /// Default is a no-op so derived systems override only if they run background work.
        /// </summary>
        public virtual void StopBackgroundServices()
        {
        }
    }
}
