/*
 * Presents diagnostic settings: the frequency-reference DAC value, factory IF calibration, and
 * factory or discrete frequency sweeps. View edits reach the app or the sweep configuration
 * through actions registered per property name. Enabling either sweep kind while the cal view
 * disallows frequency changes first turns the user calibration off and logs CalOff. App and
 * sweep-config events write back to the view between SubscribeAppEvents and UnSubscribeAppEvents.
 * Twiddle steps change the DAC value by a delta sized by the accelerator mapping set in the
 * constructor.
 */
using System;
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;
using VnaEnum = ZENDARO.VnaApp.VnaEnum.CalStatus;
using IDiagnosticsView = ZENDARO.VnaGui.View.IDiagnostics;
using IDiagnosticsApp = ZENDARO.VnaApp.Diagnostics.IDiagnostics;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaGui.Presenter
{
    public class VnaDiagnostics : PropertyContainer<IDiagnosticsView, IDiagnosticsApp>
    {
        /// <summary>
        /// Same object the registered sweep actions write to through the constructor parameter;
        /// kept so its events can be attached and detached.
        /// </summary>
        private readonly ISweepConfiguration _sweepConfig;
        public VnaDiagnostics(IDiagnosticsView view, IDiagnosticsApp app, ISweepConfiguration sweepConfig, IRFCal calView, Action commitDelegate)
            : base(view, app, commitDelegate)
        {
            _sweepConfig = sweepConfig;

            Register(view.GetPropertyName(i => i.FreqRefDACValue),
                     (v, a) => { a.FreqRefDACValue = v.FreqRefDACValue; });
            Register(view.GetPropertyName(i => i.FactoryFreqSweepEnabled),
                     (v, a) =>
                         {
                             // Only enabling is checked: turning the factory sweep off, or
                             // enabling it while frequency changes are allowed, leaves the
                             // calibration status alone.
                             if (!calView.FreqChangeAllowed && v.FactoryFreqSweepEnabled)
                             {
                                 // Set the cal status to uncal
                                 calView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                 MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalOff);
                             }

                             sweepConfig.FactoryFreqSweepEnabled = v.FactoryFreqSweepEnabled;
                         });
            Register(view.GetPropertyName(i => i.DiscreteFreqSweepEnabled),
                     (v, a) =>
                         {
                             if(!calView.FreqChangeAllowed && v.DiscreteFreqSweepEnabled)
                             {
                                 // Set the cal status to uncal
                                 calView.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;
                                 MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalOff);
                             }

                             // A null list from the view leaves the configuration's previous list
                             // in place. Otherwise a copy made by ToList is stored, before the
                             // enabled flag is written.
                             if(v.DiscreteFrequencyList != null)
                             {
                                 sweepConfig.DiscreteSweepList = v.DiscreteFrequencyList.ToList();
                             }
                             sweepConfig.DiscreteSweepEnabled = v.DiscreteFreqSweepEnabled;
                         });
            view.FactoryIFCalEvent += ViewFactoryIFCalEvent;
            view.SaveFreqRefDACEvent += ViewSaveFreqRefDacEvent;
            view.RecallFreqRefDACEvent += ViewRecallFreqRefDacEvent;

            // Seeds the view with the app's current sweep list and, through InitView, the recalled
            // DAC value.
            view.FrequencySweepList = app.FrequencySweepList;
            InitView();

            // Define the level the system wiggles at
            Twiddler.AcceleratorProc =
                delegate(double level)
                    {
                        // Maps a level to a step multiplier in bands with exclusive lower and
                        // inclusive upper bounds. For example, 7 falls in (5,10] and returns 2, 30
                        // returns 6, and 31 through 100 return 10. Anything above 100 returns
                        // 1,000,000.
                        if(level > 1 && level <= 5) return 1;
                        if(level > 5 && level <= 10) return 2;
                        if(level > 10 && level <= 15) return 3;
                        if(level > 15 && level <= 20) return 4;
                        if(level > 20 && level <= 25) return 5;
                        if(level > 25 && level <= 30) return 6;
                        if(level > 30 && level <= 100) return 10;
                        
                        // Very large jump...or we're in some bogus state
                        return 1000 * 1000;
                    };
            Twiddler.ToCeiling = delegate(double val) { return val; };
        }

        private void SweepConfigDiscreteFreqSweepEnabledEvent(object sender, OneParamEventArg<bool> e)
        {
            View.DiscreteFreqSweepEnabled = e.Arg1;
        }

        private void SweepConfigFactoryFreqSweepEnabledEvent(object sender, OneParamEventArg<bool> e)
        {
            View.FactoryFreqSweepEnabled = e.Arg1;
        }

        private void ViewRecallFreqRefDacEvent(object sender, EventArgs e)
        {
            App.RecallFreqRefDACValue();
        }

        private void ViewSaveFreqRefDacEvent(object sender, EventArgs e)
        {
            App.SaveFreqRefDACValue();
        }

        private void FactoryIFCalCalCompletedEvent(object sender, EventArgs e)
        {
            // The event argument must be a OneParamEventArg carrying a CalStatus, and its Arg1 is
            // handed to the view as the completion result.
            View.SetFactoryIFCalComplete(((OneParamEventArg<VnaEnum>)e).Arg1);
        }

        private void AppFreqRefDACValueChangedEvent(object sender, EventArgs e)
        {
            View.FreqRefDACValue = App.FreqRefDACValue;
        }

        #region Overrides of PropertyContainer<IDiagnostics,IDiagnostics>

        public override void Dispose()
        {
            base.Dispose();
            View.FactoryIFCalEvent -= ViewFactoryIFCalEvent;
            View.SaveFreqRefDACEvent -= ViewSaveFreqRefDacEvent;
            View.RecallFreqRefDACEvent -= ViewRecallFreqRefDacEvent;
        }

        public override void SubscribeAppEvents()
        {
            App.FreqRefDACValueChangedEvent += AppFreqRefDACValueChangedEvent;
            App.FactoryIFCal.CalCompletedEvent += FactoryIFCalCalCompletedEvent;
            App.FrequencySweepListChangedEvent += App_FrequencySweepListChangedEvent;
            _sweepConfig.FactoryFreqSweepEnabledEvent += SweepConfigFactoryFreqSweepEnabledEvent;
            _sweepConfig.DiscreteFreqSweepEnabledEvent += SweepConfigDiscreteFreqSweepEnabledEvent;

            // Invokes the list handler once right after attaching, so the view takes the current
            // sweep list instead of waiting for the next change.
            App_FrequencySweepListChangedEvent(this, new EventArgs());
        }


        public override void UnSubscribeAppEvents()
        {
            App.FreqRefDACValueChangedEvent -= AppFreqRefDACValueChangedEvent;
            App.FactoryIFCal.CalCompletedEvent -= FactoryIFCalCalCompletedEvent;
            App.FrequencySweepListChangedEvent -= App_FrequencySweepListChangedEvent;
            _sweepConfig.FactoryFreqSweepEnabledEvent -= SweepConfigFactoryFreqSweepEnabledEvent;
            _sweepConfig.DiscreteFreqSweepEnabledEvent -= SweepConfigDiscreteFreqSweepEnabledEvent;
        }

        /// <summary>
        /// Passes the factory-sweep and then the discrete-sweep property names to ResolveViewChange
        /// with the view, in that order.
        /// </summary>
        public override void InitApp()
        {
            ResolveViewChange(View.GetPropertyName(i => i.FactoryFreqSweepEnabled), View); 
            ResolveViewChange(View.GetPropertyName(i => i.DiscreteFreqSweepEnabled), View);
        }

        #endregion
        private void ViewFactoryIFCalEvent(object sender, EventArgs e)
        {
            App.FactoryIFCal.Start();
            // the app won't cause a commit, so force it (we'll end up getting a couple more than needed).
            CommitDelegate.Invoke();
        }

        #region Private method

        private void InitView()
        {
            // The DAC value is recalled on the app first, so the view shows the recalled value
            // rather than whatever the app held before.
            App.RecallFreqRefDACValue();
            View.FreqRefDACValue = App.FreqRefDACValue;
        }

        protected override void OnTwiddleBackward(object sender)
        {
            var key = (string)sender;
            // Get the Delta, but use the wiggle level to customize the delta
            var delta = Twiddler.TwiddleBackward().Invoke();
            // The delta is taken from the twiddler before the key is checked. A null key or any
            // key other than FreqRefDACValue changes nothing.
            if (key == null) return;
            switch (key)
            {
                case "FreqRefDACValue":
                    // Steps down from the value the view shows, not the app's, and casts to int.
                    // For example, a shown value of 2048 and a delta of 3 set the app to 2045.
                    App.FreqRefDACValue = (int)(View.FreqRefDACValue - delta);
                    break;
            }
        }

        protected override void OnTwiddleForWard(object sender)
        {
            var key = (string)sender;
            // Get the Delta, but use the wiggle level to customize the delta
            var delta = Twiddler.TwiddleForWard().Invoke();
            if (key == null) return;
            switch (key)
            {
                case "FreqRefDACValue":
                    // Same as the backward step with the delta added, so a shown 2048 and a delta
                    // of 3 give 2051.
                    App.FreqRefDACValue = (int)(View.FreqRefDACValue + delta);
                    break;
            }
        }

        private void App_FrequencySweepListChangedEvent(object sender, EventArgs e)
        {
            View.FrequencySweepList = App.FrequencySweepList;
        }

        #endregion
    }
}
