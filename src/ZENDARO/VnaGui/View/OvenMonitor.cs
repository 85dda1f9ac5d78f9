/*
 * Stores a key code and user ID and raises OvenMonitorRequestEvent with itself as sender, so
 * handlers read both values from the sender.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    internal class OvenMonitor : IOvenMonitor
    {
        public event EventHandler OvenMonitorRequestEvent;

        private OvenMonitorKeyCode keyCode;
        public OvenMonitorKeyCode KeyCode
        {
            get { return keyCode; }
            set { keyCode = value; }
        }

        private string userid;
        public string UserID
        {
            get { return userid; }
            set { userid = value; }
        }

        public void OvenMonitorRequest( string userid, OvenMonitorKeyCode code ) 
        {
            // Set before firing so handlers see this request's values.
            KeyCode = code;
            UserID = userid;
            OvenMonitorRequestEvent.Fire( this );
        }

        /// <summary>
        /// Fires without updating, so handlers see the previously stored values.
        /// </summary>
        public void OvenMonitorRequest()
        {
            OvenMonitorRequestEvent.Fire( this );
        }
    }
}
