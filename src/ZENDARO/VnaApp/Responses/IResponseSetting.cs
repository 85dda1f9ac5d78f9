/*
 * Describes a response as a numerator and a denominator parameter driven from one port, with a
 * label.
 */
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Responses
{
    public interface IResponseSetting
    {
        VnaEnum.ParamDefEnum Denominator { get; set; }
        PortNumberEnum DrivingPort { get; set; }
        string Label { get; set; }
        VnaEnum.ParamDefEnum Numerator { get; set; }
        /// <summary>
        /// Read-only here, unlike the settable ratio parts above.
        /// </summary>
        VnaEnum.ResponseEnum ParamName { get; }
        VnaEnum.ResponseEnum ResponseType { get; }
    }
}
