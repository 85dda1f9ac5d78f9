/*
 * Holds the amplitude-axis settings for one scale as display strings and passes scale commands on
 * to subscribers. The constructor flag decides which of two role views the object exposes:
 * SiteMasterScale or VnaScale returns the instance itself, and the other returns null. Numeric
 * setters format the value through TmUtilities with a terminator type before storing it, while the
 * string overloads store the text unchanged. AutoScale, FullScale and PresetScale only raise their
 * events, so the subscribed handlers do the actual rescaling.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VnaApp.Scalings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]
    internal class Amplitude : PropertyChangedInStep, ISiteMasterScale, IPresenterVnaScale, IVnaScale, IAmplitude, INotifyPropertyChanged
    {
        /// <summary>
        /// Exactly one of these two fields refers to this instance and the other stays null for the
        /// object's lifetime, since both are readonly and set only in the constructor.
        /// </summary>
        private readonly ISiteMasterScale _siteMasterScale;
        private readonly IVnaScale _vnaScale;
        /// <summary>
        /// These are the backing delegates for the custom event accessors below, and the scale
        /// command methods invoke them through Fire.
        /// </summary>
        private EventHandler _autoScaleEvent;
        private EventHandler _fullScaleEvent;
        private EventHandler _presetScaleEvent;

        internal Amplitude(ScaleTypeEnum amplitudeType, bool isSiteMasterScale)
        {
            AmplitudeType = amplitudeType;
            // For example, new Amplitude(type, true) gives SiteMasterScale == this and VnaScale ==
            // null, while false gives the reverse.
            if (isSiteMasterScale)
            {
                _siteMasterScale = this;
                _vnaScale = null;
            }
            else
            {
                _siteMasterScale = null;
                _vnaScale = this;
            }
        }

        public ScaleTypeEnum AmplitudeType { get; private set; }

        public ISiteMasterScale SiteMasterScale
        {
            get
            {
                return _siteMasterScale;
            }
        }

        public IVnaScale VnaScale
        {
            get
            {
                return _vnaScale;
            }
        }

        [LogUserSetProperty(AspectPriority = 3)]
        public String Top { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public String Bottom { get; set; }

        [LogUserSetProperty(false, AspectPriority = 3)]
        public String Resolution { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public String RefValue { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public int RefLine { get; set; }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void AutoScale()
        {
            // This instance is passed as the sender, so handlers can reach this scale's values and
            // role views.
            _autoScaleEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void FullScale()
        {
            _fullScaleEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void PresetScale()
        {
            _presetScaleEvent.Fire(this);
        }

        public void SetTop(float val, TerminatorType tmType)
        {
            // The terminator type is passed with val to TmUtilities.Format, which produces the
            // text stored in Top.
            Top = TmUtilities.Format(val, tmType);
        }

        public void SetBottom(float val, TerminatorType tmType)
        {
            Bottom = TmUtilities.Format(val, tmType);
        }

        /// <summary>
        /// The text is stored exactly as given, with no formatting or checking in this method.
        /// </summary>
        public void SetTop(string valString)
        {
            Top = valString;
        }

        public void SetBottom(string valString)
        {
            Bottom = valString;
        }

        public IScaleValidator ScaleValidator { get; set; }

        public event EventHandler AutoScaleEvent
        {
            // Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls
            // cannot lose a handler while the combined delegate is rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _autoScaleEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _autoScaleEvent -= value;
            }
        }

        public event EventHandler FullScaleEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _fullScaleEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _fullScaleEvent -= value;
            }
        }

        public event EventHandler PresetScaleEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _presetScaleEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _presetScaleEvent -= value;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged.Fire(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// This explicit interface implementation forwards to the public PropertyChanged event, so
        /// subscribers on either path share one delegate list and are all reached by
        /// OnPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                PropertyChanged += value;
            }

            remove
            {
                PropertyChanged -= value;
            }
        }
    }
}
