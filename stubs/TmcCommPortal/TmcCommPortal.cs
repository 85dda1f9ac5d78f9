// Stand-in for the USB-TMC remote-control portal (TmcCommPortal), the link between the
// instrument's USB-TMC function driver and the SCPI message queues. There is no USB-TMC host on
// this machine: the portal starts and reconnects at once, keeps the query response timeout it is
// given, and never reports a host-side timeout.
using System;

namespace TmcCommPortal
{
    public static class TmcCommPortalFactory
    {
        private static readonly IcTmcCommPortal portal = new IcTmcCommPortal();

        public static IcTmcCommPortal GetTmcCommPortal()
        {
            return portal;
        }
    }

    public class IcTmcCommPortal
    {
        private volatile bool _started;

        /// <summary>Milliseconds the host is given to read a query response.</summary>
        public uint QueryResponseTimeoutValue { get; set; }

        /// <summary>Raised when the host does not read a query response in time; never here.</summary>
        public event EventHandler HostSideTimeOutEvent
        {
            add { }
            remove { }
        }

        public bool IsPortalStarted()
        {
            return _started;
        }

        public void StartPortalThread()
        {
            _started = true;
        }

        public void CloseConnection()
        {
            _started = false;
        }

        /// <summary>Reloads the USB-TMC driver (after the USB serial number changed).</summary>
        public bool ReconnectTmcDriver()
        {
            _started = true;
            return true;
        }
    }
}
