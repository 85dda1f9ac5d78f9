/*
 * When the view asks for a self test, this presenter logs a message for the chosen test type,
 * disables all services, holds all channels, runs the app's test and resumes the channels. When
 * the app raises its results event, the presenter passes the results to the view, enables services
 * again and logs pass or fail. The constructor subscribes both handlers and Dispose removes them.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;
using ISystemControl = ZENDARO.Core.ISystemControl;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Runs a self test with services disabled and channels held. Services are enabled again only
    /// when the results event arrives.
    /// </summary>
    public class SelfTest : IDisposable
    {
        private readonly ISelfTest _view;
        private readonly ZENDARO.SysServices.Diagnostics.ISelfTest _app;
        private readonly ISystemControl _systemControl;
        private readonly ISystemServices _systemServices;

        public SelfTest(ISelfTest view, ZENDARO.SysServices.Diagnostics.ISelfTest app, ISystemControl systemControl, ISystemServices systemServices)
        {
            _view = view;
            _app = app;
            _systemControl = systemControl;
            _systemServices = systemServices;
            // Both subscriptions are removed in Dispose. Until then, the app's event holds a
            // reference to this presenter.
            view.StartSelfTestEvent += ViewStartSelfTestEvent;
            app.SelfTestResultsEvent += AppSelfTestResultsEvent;
        }

        private void ViewStartSelfTestEvent(object sender, OneParamEventArg<SelfTestType> e)
        {
            // Normal is the default message, so any test type other than PowerOn or Extended logs
            // the normal-test message.
            var msg = MessageEnum.RunningNormalSelfTest;

            if (e.Arg1 == SelfTestType.PowerOn)
            {
                msg = MessageEnum.RunningPowerOnSelfTest;
            }
            else if (e.Arg1 == SelfTestType.Extended)
            {
                msg = MessageEnum.RunningExtendedSelfTest;
            }

            MessageCenter.Instance.LogMessage(SourceEnum.SysService, msg);

            // Services are disabled and channels held before the test starts. Channels resume
            // right after Start returns, but services stay off until AppSelfTestResultsEvent
            // fires.
            _systemServices.DisableAllServices();
            _systemControl.HoldAllChannels();
            // The type is assigned before Start is called, so the run uses the type the view
            // requested.
            _app.SelfTestType = e.Arg1;
            _app.Start();
            _systemControl.ResumeAllChannels();
        }

        public void Dispose()
        {
            _view.StartSelfTestEvent -= ViewStartSelfTestEvent;
            _app.SelfTestResultsEvent -= AppSelfTestResultsEvent;
        }

        private void AppSelfTestResultsEvent(object sender, SelfTestEventArgs e)
        {
            // The view gets the results before services are enabled again.
            _view.FireSelfTestResultEvent(e);
            _systemServices.EnableAllServices();

            // Only a Result of 0 logs a pass. Any other value, negative ones included, logs a
            // failure.
            MessageCenter.Instance.LogMessage(SourceEnum.SysService,
                (e.Result == 0) ? MessageEnum.SelfTestPassed : MessageEnum.SelfTestFailed);
        }
    }
}
