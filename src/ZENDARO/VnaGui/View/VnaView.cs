/*
 * Holds the settings of a vector network analyzer view and relays user commands as events. Preset,
 * StopSweep and ResumeSweep only raise their events, while FireSweepTimeUpdatedEvent also caches
 * the sweep time that GetSweepTimeInMilliSeconds reads back. Distance and TimeDomain share one
 * backing field, and setting MeasurementType pushes the matching sweep domain onto the current
 * live traces.
 */
using System;

using ZENDARO.Core.Interfaces;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Configurable;
using ZENDARO.Vna.Extensions;
using ZENDARO.Vna.View;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Vna View
    /// </summary>
    [NotifyPropertyChanged]
    internal class VnaView : IIVnaView, ICloneable
    {
        #region Private Members

        GuiEnum.MeasurementType _measurementType;

        /// <summary>
        /// Backing store for both Distance and TimeDomain, so writing either one changes what the
        /// other returns.
        /// </summary>
        ITimeDomain _timeDomainGeneric;

        long _sweepTimeInMilliSeconds;

        #endregion Private Members

        #region Public Interface

        public VnaView(CoreGuiEnum.ApplicationEnum appType)
        {
            ApplicationType = appType;
        }

        public CoreGuiEnum.ApplicationEnum ApplicationType { get; private set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.MeasurementType MeasurementType
        {
            get => _measurementType;
            set
            {
                // Stored first so the value is kept even when LiveTraces is null; traces added
                // later are not updated by this setter.
                _measurementType = value;
                if (LiveTraces != null)
                {
                    foreach (var trace in LiveTraces.Traces)
                    {
                        // The same converted domain is assigned to every trace in the collection
                        // at the moment of the set.
                        trace.SweepDomain = _measurementType.ToSweepDomain();
                    }
                }
            }
        }

        public IFrequency Frequency { get; set; }

        /// <summary>
        /// The as cast turns any distance that is not an ITimeDomain into null, which clears
        /// TimeDomain as well.
        /// </summary>
        public IDistance Distance { get => _timeDomainGeneric; set { _timeDomainGeneric = value as ITimeDomain; } }

        public ISweep Sweep { get; set; }

        public ITraceCollection LiveTraces { get; set; }

        public IRFCal RFCal { get; set; }

        public IDiagnostics Diagnostics { get; set; }

        public IInstaCalVerification InstaCalVerification { get; set; }

        public GuiEnum.MarkerReadout MarkerReadout { get; set; }

        public ZENDARO.VnaApp.Datas.ISParamDataCollection SparamBuffer { get; set; }

        public IExternalReference ExternalReference { get; internal set; }

        public Int32 RefImpedance { get; set; }

        public IReferencePlane ReferencePlane { get; set; }

        public IUsbVnaDeviceView UsbVnaDevice { get; set; }

        public long GetSweepTimeInMilliSeconds()
        {
            return _sweepTimeInMilliSeconds;
        }

        public void Preset() 
        {
            PresetEvent.Fire(this);
        }

        public void StopSweep() 
        {
            StopSweepEvent.Fire(this);
        }

        public void ResumeSweep() 
        {
            ResumeSweepEvent.Fire(this);
        }

        public void FireSweepTimeUpdatedEvent(long timeInMilliSeconds) 
        {
            // Cached before firing so handlers that call GetSweepTimeInMilliSeconds already see
            // the new time.
            _sweepTimeInMilliSeconds = timeInMilliSeconds;
            SweepTimeInMilliSecondsUpdatedEvent.Fire(this, timeInMilliSeconds);
        }

        public event EventHandler PresetEvent;

        public event EventHandler StopSweepEvent;

        public event EventHandler ResumeSweepEvent;

        public event EventHandler<OneParamEventArg<long>> SweepTimeInMilliSecondsUpdatedEvent;

        public object Clone() 
        {
            // Copying is handed to VnaViewClone, and the result is returned as object as
            // ICloneable requires.
            return VnaViewClone.Clone(this);
        }

        public ITimeDomain TimeDomain { get => _timeDomainGeneric; set { _timeDomainGeneric = value; } }

        #endregion Public Interface
    }
}
