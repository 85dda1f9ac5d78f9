using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Configurable;
using static ZENDARO.VnaApp.IntMTConstants;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class SweepConfiguration : ISweepConfiguration
    {
        /// <summary>
        /// The default IF bandwidth used until a value is set.
        /// </summary>
        private double _ifbw = 2000;
        private bool _rfImmunity;
        private bool _isHighResolutionMode;
        private ISweepContext _sweepContext;
        private bool _factoryFreqSweepEnabled;

        internal SweepConfiguration(ISweepContext sweepContext)
        {
            _sweepContext = sweepContext;
        }

        /// <summary>
        /// Gets or Sets IFBW
        /// </summary>
        public double IFBW
        {
            get { return _ifbw; }
            set
            {

                // The action flag fires only when the value actually changes, but the change event
                // fires on every set, so listeners can re-sync after a rejected entry.
                if (!ZENDARO.Common.Comparison.Comparison.EssentiallyEqual(value, _ifbw))
                {
                    // only true ifbw value was updated, actionFlag need update
                    _ifbw = value;
                    ActionNeededEvent.Fire(this, ActionFlag.UpdAll);
                }
                IFBWChangeEvent.Fire(this, _ifbw);
            }
        }

        /// <summary>
        /// If true, use high-resolution mode.
        /// </summary>
        public bool IsHighResolutionMode
        {
            get { return _isHighResolutionMode; }
            set
            {
                if (value == _isHighResolutionMode) return;

                _isHighResolutionMode = value;
                ActionNeededEvent.Fire(this, ActionFlag.UpdAll);
                HighResolutionModeChangeEvent.Fire(this, _isHighResolutionMode);
            }
        }

        public event EventHandler<OneParamEventArg<bool>> HighResolutionModeChangeEvent;

        /// <summary>
        /// Return IFBW update event
        /// </summary>
        public event EventHandler<OneParamEventArg<double>> IFBWChangeEvent;

        /// <summary>
        /// Is RF Immunity is On
        /// </summary>
        public bool RFImmunityOn
        {
            get { return _rfImmunity; }
            set
            {
                if (value == _rfImmunity) return;
                _rfImmunity = value;
                ActionNeededEvent.Fire(this, ActionFlag.UpdAll);
                RFImmunityChangeEvent.Fire(this, _rfImmunity);
            }
        }

        /// <summary>
        /// return RF Immunity update event
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> RFImmunityChangeEvent;

        /// <summary>
        /// Gets or Sets info about Factory Freq Sweep Enabled.
        /// </summary>
        public bool FactoryFreqSweepEnabled
        {
            get { return _factoryFreqSweepEnabled; }
            set
            {
                if (value == _factoryFreqSweepEnabled) return;
                // Enabling factory sweep forces the full system range and the factory point count.
                // Disabling it leaves those settings as they are.
                if (value)
                {
                    // set numpoints and start/stop freq to match factory points
                    _sweepContext.NumPoints = _sweepContext.FactoryNumPoints;
                    _sweepContext.StartFreq = SystemConfigurable.MinSystemFreq;
                    _sweepContext.StopFreq = SystemConfigurable.MaxSystemFreq;
                }
                _factoryFreqSweepEnabled = value;
                ActionNeededEvent.Fire(this, ActionFlag.UpdSweep);
                FactoryFreqSweepEnabledEvent.Fire(this, _factoryFreqSweepEnabled);
            }
        }
        /// <summary>
        /// Return Factory Freq Sweep enabled event
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> FactoryFreqSweepEnabledEvent;


        private bool _discreteSweepEnabled;
        /// <summary>
        /// Gets or Sets info about Discrete Sweep Enabled.
        /// </summary>
        public bool DiscreteSweepEnabled
        {
            get { return _discreteSweepEnabled; }
            set
            {
                if (value == _discreteSweepEnabled) return;
                if (value)
                {
                    // When no list is set, enabling discrete mode changes only the flag and leaves
                    // the points and range alone. An empty list is treated the same way.
                    if (DiscreteSweepList != null && DiscreteSweepList.Count > 0)
                    {
                        // set numpoints and start/stop freq to match the discrete sweep list
                        _sweepContext.NumPoints = DiscreteSweepList.Count;
                        // The list is assumed to be in ascending order, so its first and last
                        // entries become the start and stop frequencies.
                        _sweepContext.StartFreq = DiscreteSweepList[0];
                        _sweepContext.StopFreq = DiscreteSweepList[DiscreteSweepList.Count - 1];
                    }
                }
                _discreteSweepEnabled = value;
                ActionNeededEvent.Fire(this, ActionFlag.UpdSweep);
                DiscreteFreqSweepEnabledEvent.Fire(this, _discreteSweepEnabled);
            }
        }
        /// <summary>
        /// Return Discrete Sweep enabled event
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> DiscreteFreqSweepEnabledEvent;

        private ZENDARO.VnaApp.VnaEnum.PowerLevel _sourcePower;
        public ZENDARO.VnaApp.VnaEnum.PowerLevel SourcePower
        {
            get { return _sourcePower; }
            set
            {
                if (value == _sourcePower) return;

                _sourcePower = value;
                // Power changes request only a hardware power update, not a full re-sweep.
                ActionNeededEvent.Fire(this, ActionFlag.UpdHardwarePower);
                SourcePowerChangedEvent.Fire(this, _sourcePower);
            }
        }
        public List<double> DiscreteSweepList { get; set; }

        #region INotifyAction

        public event EventHandler ActionNeededEvent;


        public event EventHandler<OneParamEventArg<PowerLevel>> SourcePowerChangedEvent;

        #endregion INotifyAction
    }
}
