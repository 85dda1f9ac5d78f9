/*
 * The connection state of external storage, events for connect and disconnect, and the list of USB
 * root folders.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.Interfaces.SysServices.ExternalStorage
{
    public interface IExternalStorage
    {
        event EventHandler StorageConnectedEvent;
        event EventHandler StorageDisconnectedEvent;

        Boolean IsConnected { get; }

        List<String> USBRootFolders { get; }
    }
}
