/*
 * Represents the USB flash drive. It registers itself with FileManager and relays flash-drive
 * connect and disconnect messages from the raw message queue as events. It lists root folders
 * through the device object when that object also implements IUSBFolderRetriever.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.SysServices.ExternalStorage;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using System.Threading;

namespace ZENDARO.SysServices.StorageMonitor
{
    internal class ExternalStorage : IExternalStorage
    {
        // -- members ------------------------------------
        private readonly IHamUSBDevice _flashDrive;

        // -- constructors -------------------------------
        internal ExternalStorage(IRawMessageQueue rawMessageQueue, IHamSystem sysHam)
        {
            rawMessageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
            // Publishes this instance through the static FileManager.ExtStorage, so the most
            // recently constructed ExternalStorage is the one FileManager holds.
            FileManager.ExtStorage = this;
            _flashDrive = sysHam.GetUSBDevice(USBDeviceType.FlashDrive);
        }

        // -- methods ------------------------------------
        #region IExternalStorage Members

        public bool IsConnected
        {
            get { return _flashDrive.IsConnected; }
        }

        /// <summary>
        /// Uses platform service to get USB root folders. Under CF2007,need sometime to enumerate USB storages.
        /// </summary>
        public List<string> USBRootFolders
        {
            get
            {
                // Without folder retrieval support, an empty list is returned at once with no
                // waiting.
                var platformService = _flashDrive as IUSBFolderRetriever;
                if (platformService == null)
                {
                    return new List<string>();
                }

                var folders =  platformService.GetUSBFolders();
                int retryCounter = 0;
                // Retries while the list is empty. The counter check passes for 0 through 7, so
                // there are at most 8 further calls 500 ms apart, blocking the caller for up to
                // about 4 s. An empty list can still come back after the last try.
                while (folders.Count < 1 && retryCounter++ < 8)
                {
                    Thread.Sleep(500);
                    folders = platformService.GetUSBFolders();
                }

                return folders;
            }
        }

        public event EventHandler StorageConnectedEvent;
        public event EventHandler StorageDisconnectedEvent;
        #endregion

        void RawMessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            var message = e as UsbCdcConnectEventArgs;
            if (message == null)
            {
                return;
            }

            // Messages for other USB devices, such as the power sensor, are ignored here.
            if (message.DeviceType != UsbCdcConnectEventArgs.DeviceTypeEnum.FlashDrive)
            {
                return;
            }

            if (message.Connected)
            {
                if (StorageConnectedEvent != null)
                {
                    StorageConnectedEvent.Fire(this);
                }
            }
            else
            {
                if (StorageDisconnectedEvent != null)
                {
                    StorageDisconnectedEvent.Fire(this);
                }
            }
        }
    }
}
