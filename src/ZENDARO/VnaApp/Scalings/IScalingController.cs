using System.Collections.Generic;

namespace ZENDARO.VnaApp.Scalings
{
    /// <summary>
    /// Interface defining a scaling controller.  The scalingController maintains multiple IScalings for each display Format (ie LogMag, Phase, group delay.)
    /// The scaling controller responds to notifications by the GuiScalingController to set its currentScaling to the indicated display format.
    /// </summary>
    public interface IScalingController
    {
        /// <summary>
        /// Notifies system scaling that a format change occured
        /// </summary>
        /// <param name="graphType">specific format to indicate new scaling to (LogMag, Phase, group delta ect.)</param>
        void NotifyGraphTypeChange(MTEnum.GraphTypeEnum graphType);

        /// <summary>
        /// Gets the current scaling
        /// </summary>
        IScaling CurrentScaling { get; }

        /// <summary>
        /// Gets the Scaling Collection (each display format has a unique scaling)
        /// </summary>
        Dictionary<MTEnum.GraphTypeEnum, IScaling> ScalingCollection { get; }
    }
}
