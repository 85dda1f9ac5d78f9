/*
 * Connects an InstaCal verification view to the RF InstaCal app object. View commands to switch to
 * open, short or load, and to load a characterization file, are forwarded to the app.
 * ApplyCharacterization is synchronized both ways: from view to app through a registered action,
 * and from app to view through ApplyCharacterizationEvent while app events are subscribed.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Presenter
{
    public class InstaCalVerification : PropertyContainer<IInstaCalVerification, IRFInstaCal>
    {
        private readonly Action _holdDelegate;
        private readonly Action _resumeDelegate;

        public InstaCalVerification(IInstaCalVerification view, IRFInstaCal app, Action holdDel, Action resumeDel)
            : base(view, app)
        {
            _holdDelegate = holdDel;
            _resumeDelegate = resumeDel;
            // The view holds an on/off enum, and its integer value goes through Convert.ToBoolean,
            // so 0 sets false and any non-zero value sets true.
            Register(view.GetPropertyName(i => i.ApplyCharacterization), (v, a) => { app.ApplyCharacterization = Convert.ToBoolean((int)view.ApplyCharacterization); });

            view.SwitchOpenEvent += ViewSwitchOpenEvent;
            view.SwitchShortEvent += ViewSwitchShortEvent;
            view.SwitchLoadEvent += ViewSwitchLoadEvent;
            view.LoadCharacterizationFileEvent += ViewLoadCharacterizationFileEvent;
        }

        private void AppApplyCharacterizationEvent(object sender, EventArgs e)
        {
            View.ApplyCharacterization = (CoreGuiEnum.OnOffStatus)Convert.ToInt16( App.ApplyCharacterization);
        }

        private void ViewLoadCharacterizationFileEvent(object sender, EventArgs e)
        {
            // Holds the instrument while the file loads; resume is called even if
            // LoadCharacterization throws.
            _holdDelegate.Invoke();
            try
            {
                // The event argument must be a OneParamEventArg<string>, and its Arg1 is passed
                // on. Any other argument type throws InvalidCastException, and resume still runs.
                App.LoadCharacterization(((OneParamEventArg<string>)e).Arg1);
            }
            finally
            {
                _resumeDelegate.Invoke();
            }
        }

        private void ViewSwitchLoadEvent(object sender, EventArgs e)
        {
            App.SwitchToLoad();
        }

        private void ViewSwitchShortEvent(object sender, EventArgs e)
        {
            App.SwitchToShort();
        }

        private void ViewSwitchOpenEvent(object sender, EventArgs e)
        {
           App.SwitchToOpen();
        }

        #region Overrides of PropertyContainer<IInstaCalVerification>

        public override void Dispose()
        {
            base.Dispose();
            // Detaches the four view handlers added in the constructor; the app handler is
            // detached separately by UnSubscribeAppEvents.
            View.SwitchOpenEvent -= ViewSwitchOpenEvent;
            View.SwitchShortEvent -= ViewSwitchShortEvent;
            View.SwitchLoadEvent -= ViewSwitchLoadEvent;
            View.LoadCharacterizationFileEvent -= ViewLoadCharacterizationFileEvent;
        }

        public override void SubscribeAppEvents()
        {
           App.ApplyCharacterizationEvent += AppApplyCharacterizationEvent;
        }

        public override void UnSubscribeAppEvents()
        {
            App.ApplyCharacterizationEvent -= AppApplyCharacterizationEvent;
        }

        #endregion
    }
}
