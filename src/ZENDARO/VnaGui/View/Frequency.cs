/*
 * Holds the sweep frequency settings as text: start, stop, center, span, and a CW frequency with
 * the flag that chooses it. It also lets a caller request a full-span sweep through an event.
 * Values are stored as given, with no conversion and no consistency check between start/stop and
 * center/span. Clone copies every setting and carries the event handlers over.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    class Frequency : PropertyChangedInStep, IFrequency
    {
        #region event

        public event EventHandler SetFullSpan;
        #endregion

        #region IFrequency implementation

        private string _startFrequency;
        /// <summary>
        /// Logged as a setting change; the priority fixes its order among the other aspects.
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public string StartFrequency
        {
            get { return _startFrequency; }
            set { _startFrequency = value; }
        }

        private string _stopFrequency;
        [LogUserSetProperty(AspectPriority = 3)]
        public string StopFrequency
        {
            get
            {
                return _stopFrequency;
            }
            set
            {
                _stopFrequency = value;
            }
        }

        private string _centerString;
        public string CenterFrequency
        {
            get
            {
                return _centerString;
            }
            set 
            { 
                _centerString = value; 
            }
        }

        private string _spanFrequency;
        public string SpanFrequency
        {
            get
            {
                return _spanFrequency;
            }
            set
            {
                _spanFrequency = value;
            }
        }

        /// <summary>
        /// CWFreq is kept apart from start and stop; IsCWFreq only records which one applies and
        /// does not clear the other.
        /// </summary>
        private string _cwFreq;
        [LogUserSetProperty(AspectPriority = 3)]
        public string CWFreq
        {
            get
            {
                return _cwFreq;
            }
            set
            {
                _cwFreq = value;
            }
        }

        private bool _isCwFreq;
        public bool IsCWFreq
        {
            get
            {
                return _isCwFreq;
            }
            set
            {
                _isCwFreq = value;
            }
        }

        /// <summary>
        /// Only raises SetFullSpan with this instance as sender; nothing here changes the stored
        /// frequencies.
        /// </summary>
        public void FireFullSpan()
        {
            SetFullSpan.Fire(this, EventArgs.Empty);
        }

        #endregion

        public object Clone()
        {
            var clone = new Frequency
            {
                StartFrequency = StartFrequency,
                StopFrequency = StopFrequency,
                CenterFrequency = CenterFrequency,
                SpanFrequency = SpanFrequency,
                CWFreq = CWFreq,
                IsCWFreq = IsCWFreq,
            };
            // The clone gets this instance's current handler list, so listeners of the original
            // also react to the clone's FireFullSpan. Delegates are immutable, so later
            // subscriptions on either object do not reach the other.
            clone.SetFullSpan = SetFullSpan;

            return clone;
        }
    }
}
