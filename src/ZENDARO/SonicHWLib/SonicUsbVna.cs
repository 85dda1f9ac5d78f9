using ZENDARO.Common;
using PInvoke;

namespace SonicHWLib
{
    public class SonicUsbVna : ISonicPeripheralControl
    {
        #region Backlight and LED Control
        /// <summary>
        /// Any enum value, including an undefined one, returns true, so callers that check the
        /// result carry on as if it succeeded.
        /// </summary>
        public bool SetKeypadLedValue(KeypadLEDBacklightValues value)
        {
            return true;
        }

        public bool SetKeypadBacklightPWM_Value(uint value)
        {
            return (true);
        }
        public bool SetKeypadBacklight_ON()
        {
            return (true);
        }
        public bool SetKeypadBacklight_OFF()
        {
            return (true);

        }
        #endregion

        #region Informational Items
        /// <summary>
        /// Returns placeholder keypad version information, as no keypad is installed
        /// </summary>
        public SonicVnaCommon.KeypadVersionID GetKeypadVersionIDInfo()
        {
            SonicVnaCommon.KeypadVersionID kpVersions = new SonicVnaCommon.KeypadVersionID();
            kpVersions.HWID = '\u00FF';
            kpVersions.HWRev = '\u00FF';
            kpVersions.vMajor = '\u00FF';
            kpVersions.vMinor = '\u00FF';
            kpVersions.revision = '\u00FF';
            kpVersions.BoardIDStr = "Not Installed";
            return kpVersions;
        }
        #endregion
        #region Fan Control
        /// <summary>
        /// The value is not range-checked, so any uint, zero included, yields true.
        /// </summary>
        public bool SetFanControl(uint value)
        {
            return (true);
        }
        #endregion
        #region Touch Screen
        /// <summary>
        /// Returns true without reading or changing any stored calibration.
        /// </summary>
        public bool EraseKeypadControllerTouchCalibration()
        {
            return (true);
        }
        #endregion
    }
}
