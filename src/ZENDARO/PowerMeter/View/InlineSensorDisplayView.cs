/*
 * Holds an in-line sensor's display settings as text, with a measurement mode set at construction,
 * and raises FullScaleEvent through the Fire extension when FullScale is called.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.View;

namespace ZENDARO.PowerMeter.View
{
    [NotifyPropertyChanged]
    internal class InlineSensorDisplayView : PropertyChangedInStep, IPresenterInLineSensorDisplay
    {
        public InlineSensorDisplayView(MeasurementModeEnum displayModeEnum)
        {
            DisplayMode = displayModeEnum;
        }

        #region IPresenterInLineSensorDisplay Members

        /// <summary>
        /// Outside this assembly the mode is read-only.
        /// </summary>
        public MeasurementModeEnum DisplayMode { get; internal set; }

        /// <summary>
        /// The four amplitude and limit setters carry the same logging attribute; RelativeValue
        /// does not.
        /// </summary>
        [LogUserSetProperty(false, AspectPriority = 3)]
        public string MaxAmplitude { get; set; }

        [LogUserSetProperty(false, AspectPriority = 3)]
        public string MinAmplitude { get; set; }

        [LogUserSetProperty(false, AspectPriority = 3)]
        public string UpperLimit { get; set; }

        [LogUserSetProperty(false, AspectPriority = 3)]
        public string LowerLimit { get; set; }

        public string RelativeValue { get; set; }

        public void FullScale()
        {
            FullScaleEvent.Fire(this);
        }

        public event EventHandler FullScaleEvent;

        #endregion
    }
}
