/*
 * Presents one trace's time-domain setup. It keeps the view's response type in step with the app
 * and publishes a short response tag to the shared trace label manager. The constructor registers
 * the rule for response-type edits. App change events and UpdateDCwithApp both push the app's
 * value to the view and refresh the tag.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.Extensions;
using ZENDARO.Vna.View;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;

namespace ZENDARO.Gui.Presenter
{
    public class TDTraceSetup : PropertyContainer<ITimeDomainTraceSetup, ZENDARO.Vna.App.TimeDomains.ITimeDomainTraceSetup>
    {
        private readonly ZENDARO.VnaGui.Presenter.TraceLabelManager _labelManager;
        private readonly TraceEnum _traceNum;
        internal TDTraceSetup(ITimeDomainTraceSetup view, ZENDARO.Vna.App.TimeDomains.ITimeDomainTraceSetup app, Action commitDelegate,
            ZENDARO.VnaGui.Presenter.TraceLabelManager labelManager, TraceEnum traceNum)
            : base(view, app, commitDelegate)
        {
            _labelManager = labelManager;
            _traceNum = traceNum;

            // A lowpass response type from the view is accepted only while the app's AutoOn is
            // set; otherwise the view is reset to the app's current type. For example, choosing
            // LPStep with AutoOn false leaves the app unchanged and snaps the view back.
            var name = view.GetPropertyName(i => i.ResponseType);
            Action<ITimeDomainTraceSetup, ZENDARO.Vna.App.TimeDomains.ITimeDomainTraceSetup> action = (v, a) =>
            {
                if (app.AutoOn || !v.ResponseType.IsLowpassProcessing())
                    a.ResponseType = v.ResponseType;
                else
                    v.ResponseType = a.ResponseType;
            };
            Register(name, action);
        }

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();
            App.ResponseTypeChangedEvent+=AppResponseTypeChangedEvent;
        }

        public override void UpdateDCwithApp()
        {
            base.UpdateDCwithApp();
            UpdateDCResponseLabel(App.ResponseType);
        }

        private void AppResponseTypeChangedEvent(object sender, Common.Events.OneParamEventArg<TDResponseType> e)
        {
            View.ResponseType=App.ResponseType;
            UpdateDCResponseLabel(App.ResponseType);
        }

        /// <summary>
        /// Maps the type to its tag, leaving an empty string for any type not listed. It writes the
        /// tag into this trace's slot before asking the manager to rebuild all labels, so the
        /// rebuild sees the new value.
        /// </summary>
        private void UpdateDCResponseLabel(TDResponseType responseType)
        {
            var nextLabel = string.Empty;
            switch (responseType)
            {
                case TDResponseType.BPPhasor:
                    nextLabel = ("[BPI]");
                    break;
                case TDResponseType.Bandpass:
                    nextLabel = ("[BP]");
                    break;
                case TDResponseType.LPStep:
                    nextLabel = ("[LPS]");
                    break;
                case TDResponseType.Lowpass:
                    nextLabel = ("[LPI]");
                    break;
            }
            _labelManager.TimeResponseLabels[_traceNum] = nextLabel;
            _labelManager.UpdateTraceLabels();
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();
            App.ResponseTypeChangedEvent -= AppResponseTypeChangedEvent;
        }
    }
}
