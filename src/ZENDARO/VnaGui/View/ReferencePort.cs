/*
 * Holds the time, distance, loss and phase-offset values of one reference port as strings, with no
 * parsing or validation here. Each setter carries LogUserSetProperty with AspectPriority 3, and
 * the class is marked NotifyPropertyChanged and derives from PropertyChangedInStep, so those
 * attributes and the base class supply any logging or change notification.
 */
using System.Diagnostics.CodeAnalysis;
using ZENDARO.Core.View;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VnaGui;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    public class ReferencePort : PropertyChangedInStep, IReferencePort
    {
        private string _time;
        [LogUserSetProperty(AspectPriority = 3)]
        public string Time
        {
            get { return _time; }
            set { _time = value; }
        }

        private string _distance;
        [LogUserSetProperty(AspectPriority = 3)]
        public string Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        private string _loss;
        [LogUserSetProperty(AspectPriority = 3)]
        public string Loss
        {
            get { return _loss; }
            set { _loss = value; }
        }

        private string _phaseOffset;
        [LogUserSetProperty(AspectPriority = 3)]
        public string PhaseOffset
        {
            get { return _phaseOffset; }
            set { _phaseOffset = value; }
        }
    }
}
