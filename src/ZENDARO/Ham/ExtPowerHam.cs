/*
 * Reports whether an external supply is present and whether it has a fault, by querying the
 * hardware power monitor obtained from SonicHWLibFactory. A failed read is logged as an error, and
 * the method still returns the value left in the ref variable it passed.
 */
using System;
using ZENDARO.Common.MessageCenters;
using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;

namespace ZENDARO.Ham
{
    internal class ExtPowerHam : IExtPowerHam
    {
        private IHwPowerMonitor _hwPowerMonitor;

        internal ExtPowerHam()
        {
            _hwPowerMonitor = SonicHWLibFactory.GetHwPowerMonitorInterface();
        }

        #region IExtPower Members

        public bool IsExtPowerPresent()
        {
            bool extSupply = false;
            // extSupply starts false, so the result is false unless the monitor call stores true.
            if (!_hwPowerMonitor.IsExtSupplyPresent(ref extSupply))
            {
                MessageCenter.Instance.LogDebugMessage(this, "Fail to read external supply status",
                                                       MessageTypeEnum.Error);
            }
            return extSupply;
        }

        public bool IsExtPowerFault()
        {
            SonicVnaCommon.PowerMonitorStruct monitorStatus = new SonicVnaCommon.PowerMonitorStruct();
            if (!_hwPowerMonitor.GetPowerMonitorStatus(ref monitorStatus))
            {
                MessageCenter.Instance.LogDebugMessage(this, "Fail to read power monitor status",
                                                       MessageTypeEnum.Error);
            }
            // The fault field is converted with Convert.ToBoolean, so a status struct left at its
            // default gives false.
            return Convert.ToBoolean(monitorStatus.ExtSupplyFault);
        }

        #endregion
    }

}
