/*
 * Event data for a power monitor status change. It holds the given PowerMonitorStruct plus ten of
 * its status and charge values mirrored into public int fields, so handlers can read either form.
 */
using System;
using PInvoke;

namespace SonicHWLib
{
    public class PowerMonitorStatusChangeEventArgs : EventArgs
    {
        public int ExtSupplyPresent;
        public int ExtSupplyFault;
        public int Batt1Charging;
        public int Batt1Fault;
        public int Batt2Charging;
        public int Batt2Fault;
        public int Batt1Installed;
        public int Batt2Installed;
        public int PercentChargeRemaining1;
        public int PercentChargeRemaining2;
        public SonicVnaCommon.PowerMonitorStruct PwrMonStatusStruct;
        /// <summary>
        /// The argument is passed by ref but only read. The mirrored ints are taken once here and
        /// do not follow later changes to PwrMonStatusStruct.
        /// </summary>
        public PowerMonitorStatusChangeEventArgs(ref SonicVnaCommon.PowerMonitorStruct PwrMonStatusStruct)
        {
            this.PwrMonStatusStruct = PwrMonStatusStruct;
            this.ExtSupplyPresent = PwrMonStatusStruct.ExtSupplyPresent;
            this.ExtSupplyFault = PwrMonStatusStruct.ExtSupplyFault;
            this.Batt1Charging = PwrMonStatusStruct.Batt1Charging;
            this.Batt1Fault = PwrMonStatusStruct.Batt1Fault;
            this.Batt2Charging = PwrMonStatusStruct.Batt2Charging;
            this.Batt2Fault = PwrMonStatusStruct.Batt2Fault;
            this.Batt1Installed = PwrMonStatusStruct.Batt1Installed;
            this.Batt2Installed = PwrMonStatusStruct.Batt2Installed;
            this.PercentChargeRemaining1 = PwrMonStatusStruct.PercentChargeRemaining1;
            this.PercentChargeRemaining2 = PwrMonStatusStruct.PercentChargeRemaining2;
        }
    }
}
