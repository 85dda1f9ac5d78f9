using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// Creates cal cores from a cal type or a cal method.
    /// </summary>
    public interface ICalFactory
    {
        /// <summary>
        /// Re-call a cal based on a cal type.
        /// </summary>
        IRfCalCore RecallCal(VnaEnum.CalType myCalType);
        /// <summary>
        ///  Order a cal based on cal method.
        /// </summary>
        IRfCalCore orderCal(VnaEnum.CalMethod myCalMethod);
        /// <summary>
        /// Use this overload when the method alone does not decide the error model.
        /// </summary>
        IRfCalCore orderCal(VnaEnum.CalMethod myCalMethod, VnaEnum.CalType myCalType);
    }
    internal interface ICalBuilder
    {
        ICalBuilder WithNameInfo(string appName, MTEnum.ChannelEnum chanNum);
        ICalBuilder WithModuleInput(ICalCoreInput calCoreInput);
        ICalAccess Build();
    }
}
