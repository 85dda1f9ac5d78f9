/*
 * Two nested enums name the calibration type subcategories and the calibration setting steps;
 * neither carries any behaviour.
 */
namespace ZENDARO.VnaApp.RFCalibration
{
    internal class CalConst
    {
        internal enum CalTypeSubEnum
        {
            Response,
            Reflection,
            Transmission,
            FullMultiPorts,
        }
        internal enum SettingEnum
        {
            CalMethod,
            LineType,
            PortSelection,
            CalType,
            RefImpedance,
            FlexCal,
            Commit,
        }
    }
}
