/*
 * Keeps a VIP setup view and its app model in step both ways. Registered property handlers write
 * the view's probe model, tip type and test profile into the app, and its auto-analyze switch into
 * the VIP manager. App change events copy each new value back into the view and raise it again as
 * a view event. The tip type is held to the tips the view offers for the current probe.
 */
using System;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;

namespace ZENDARO.Gui.Presenter.VIP
{
    internal class Setup: PropertyContainer<ISetupPresenter, IVipSetup>
    {
        internal Setup(ISetupPresenter view, IVipSetup app, IVipManager vipManager)
            : base(view, app)
        {
            Register(view.GetPropertyName(i => i.ProbeModel),
                     (v, a) => SetModelProbe(v.ProbeModel));
            Register(view.GetPropertyName(i => i.TipType),
                     (v, a) => SetTipType(v.TipType));
            Register(view.GetPropertyName(i => i.TestProfile),
                     (v, a) => app.TestProfile = view.TestProfile);
            // Auto-analyze goes to the manager rather than the app, and only the On status turns
            // it on.
            Register(view.GetPropertyName(i => i.AutoAnalyze),
                (v, a) => vipManager.AutoAnalyze = view.AutoAnalyze == CoreGuiEnum.OnOffStatus.On);
        }

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();
            // Each handler added here is removed in UnSubscribeAppEvents, so the two lists must
            // stay matched.
            App.TipTypeChangedEvent += AppTipTypeChangedEvent;
            App.TestProfileChangedEvent += AppTestProfileChangedEvent;
            App.ProbeModelChangedEvent += AppProbeModelChangedEvent;
        }

        private void AppProbeModelChangedEvent(object sender, EventArgs e)
        {
            // The view property is set before the view event fires, so a handler reading the view
            // sees the new value.
            View.ProbeModel = App.ProbeModel;
            View.FireProbeModelChangedEvent(App.ProbeModel);
        }

        private void AppTestProfileChangedEvent(object sender, EventArgs e)
        {
            View.TestProfile = App.TestProfile;
            View.FireTestProfileChangedEvent(App.TestProfile);
        }

        private void AppTipTypeChangedEvent(object sender, EventArgs e)
        {
            View.TipType = App.TipType;
            View.FireTipTypeChangedEvent(App.TipType);
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();
            App.TipTypeChangedEvent -= AppTipTypeChangedEvent;
            App.TestProfileChangedEvent -= AppTestProfileChangedEvent;
            App.ProbeModelChangedEvent -= AppProbeModelChangedEvent;
        }

        private void SetModelProbe(VIPEnum.ProbeModel model)
        {
            App.ProbeModel = model;
            // The offered tips are read after the app has taken the new probe.
            var tipType = View.AvailableTipTypes;
            if (!tipType.Contains(View.TipType))
            {
                // An old tip the probe does not offer is replaced by the first offered one, so the
                // list needs at least one entry here.
                View.TipType = tipType[0];
            }
        }

        private void SetTipType(VIPEnum.TipType tipType)
        {
            var probeTipType = View.AvailableTipTypes;
            // A tip the view does not offer leaves the app unchanged, and the view is set back to
            // the app's tip.
            if (probeTipType.Contains(tipType))
            {
                App.TipType = tipType;
            }
            else
                View.TipType = App.TipType;
        }
    }
}
