using ZENDARO.Gui.VnaGui.VnaCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using PortNumberEnum = ZENDARO.Core.MTEnum.PortNumberEnum;

namespace ZENDARO.Gui.Common.Core
{
    /// <summary>
    /// What the calibration window shows and measures for one calibration step: the measurement
    /// and port it takes, its name, and the picture and description (resource key) for a coaxial
    /// and for a waveguide line.
    /// </summary>
    public class CalStepItem
    {
        public CalStepKey Key { get; set; }

        public CalMeasurementType Measurement { get; set; }

        public PortNumberEnum Port { get; set; }

        public string StepName { get; set; }

        public CalStepImageEnum CoaxImageKey { get; set; }

        public string CoaxKeyDescription { get; set; }

        public CalStepImageEnum WGImageKey { get; set; }

        public string WGKeyDescription { get; set; }
    }
}
