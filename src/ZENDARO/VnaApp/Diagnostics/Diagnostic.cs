/*
 * Exposes diagnostic settings: the frequency-reference DAC value, the sweep frequency list and a
 * hardware calibration object. The DAC setter checks each new value with the injected validator
 * and logs any message the result maps to. It stores the value the validator returns, asks through
 * ActionNeededEvent for it to be saved in the factory calibration, then announces the change.
 * RecallFreqRefDACValue reads the value from the hardware query straight into the field without
 * raising events. Frequency list changes from the sweep context are passed on as
 * FrequencySweepListChangedEvent.
 */
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Diagnostics
{
    internal class Diagnostic : IDiagnostics, INotifyAction
    {
        private int _freqRefDACVal;
        private readonly IValidator<int> _freqRefDACValidator;
        private readonly IHamQuery _hamQuery;
        private readonly IHamConfig _hamConfig;
        private readonly ISweepContext _sweepContext;
        private readonly IVnaAppContext _appContext;

        public Diagnostic(IValidator<int> freqRefDACValidator, IHamQuery hamQuery,
                          IHamConfig hamConfig, ISweepContext sweepContext,
                          IVnaAppContext appContext)
        {
            _freqRefDACValidator = freqRefDACValidator;
            _hamQuery = hamQuery;
            _hamConfig = hamConfig;
            _sweepContext = sweepContext;
            _appContext = appContext;

            _sweepContext.FreqListChangedEvent += SweepContext_FreqListChangedEvent;
        }

        internal int DataPoints { get; private set; }
        internal double StartFreq { get; private set; }
        internal double StopFreq { get; private set; }

        public int FreqRefDACValue
        {
            get { return _freqRefDACVal; }
            set
            {
                var val = value;
                // A request equal to the current value returns before the validator runs.
                if (val == _freqRefDACVal) return;
                int newValue;
                bool isRounded = false;
                // The validator hands back the value to use in newValue, and that value is stored
                // even when the result is not OK.
                var result = _freqRefDACValidator.Validate(val, out newValue);

                if (result != ValidationResult.OK)
                {
                    var message = result.ToMessage();

                    if (message != MessageEnum.None)
                    {
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, message);
                    }
                    // Any non-OK result forces the events below, even when the returned value
                    // equals the current one.
                    isRounded = true;
                }

                // Example: current 100, request 105 validated OK into 100 does nothing; validated
                // not OK into 100, both events still fire.
                if ((newValue == _freqRefDACVal) && !isRounded) return;
                _freqRefDACVal = newValue;
                // The save request is raised before the change event, so its listeners run first.
                ActionNeededEvent.Fire(this, IntMTConstants.ActionFlag.SaveLockValueInFactoryCal);
                FreqRefDACValueChangedEvent.Fire(this, newValue);
            }
        }

        public void RecallFreqRefDACValue()
        {
            // The hardware query writes into this ushort by reference, so the stored value lies
            // between 0 and 65535.
            var lockVal = (ushort)0;
            _hamQuery.GetFreqRefDAC(ref lockVal);
            _freqRefDACVal = lockVal;
        }

        public void SaveFreqRefDACValue()
        {
        }

        public IHardwareCal FactoryIFCal { get; set; }

        /// <summary>
        /// No diagnostics password is stored on this instrument's side, so no password opens the
        /// diagnostics.
        /// </summary>
        public bool ValidatePassword(string psswd)
        {
            return false;
        }

        public IEnumerable<double> FrequencySweepList { get { return _sweepContext.FreqList; } }

        private void SweepContext_FreqListChangedEvent(object sender, System.EventArgs e)
        {
            FrequencySweepListChangedEvent.Fire(this);
        }

        public event System.EventHandler FrequencySweepListChangedEvent;
        public event System.EventHandler FreqRefDACValueChangedEvent;
        public event System.EventHandler ActionNeededEvent;
    }
}
