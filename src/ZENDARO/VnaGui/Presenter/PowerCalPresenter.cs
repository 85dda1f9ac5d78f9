/*
 * Drives power calibration between a calibration view and a calibration controller. View commands
 * start, abort, erase or export a calibration, or ask for a status refresh. Controller events come
 * back through SubscribeAppEvents and report completion, abort, erase, progress and export
 * results. Each of these results updates the view's status or step, and some are also logged to
 * the message center. The refresh builds a status and time stamp for each of the two ports from
 * the controller's CalInfo.
 */
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.PowerCalibration;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Presenter
{
    public class PowerCalPresenter : PropertyContainer<IPowerCalExtended, IPowerCalController>
    {
        /// <summary>
        /// Set from the constructor argument and exposed to callers; none of the methods here read
        /// it.
        /// </summary>
        public IVnaView ViewVna { get; set; }

        public PowerCalPresenter(IPowerCalExtended view, IPowerCalController app, IVnaView viewVna, System.Action commitDel) : base(view, app, commitDel)
        {
            ViewVna = viewVna;
            // The view starts with the controller's completed step and an Aborted status until a
            // calibration run changes it.
            view.CalStep = app.PowerCalStepCompleted;
            view.CalStatus = GuiEnum.PowerCalStatus.Aborted;

            view.StartCalEvent += View_StartCalEvent;
            view.AbortCalEvent += View_AbortCalEvent;
            view.EraseCalEvent += View_EraseCalEvent;
            view.ExportCalEvent += View_ExportCalEvent;
            view.UpdatePowerCalInfoEvent += View_UpdatePowerCalInfoEvent;
        }

        public override void SubscribeAppEvents()
        {
            App.PowerCalCompleted += App_PowerCalCompleted;
            App.PowerCalAborted += App_PowerCalAborted;
            App.PowerCalErased += App_PowerCalErased;
            App.PowerCalProgressUpdatedEvent += App_PowerCalStatusUpdatedEvent;
            App.ExportCompletedEvent += App_ExportCompletedEvent;
        }

        /// <summary>
        /// Mirrors SubscribeAppEvents handler for handler, so each subscription made there is
        /// removed here.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            App.PowerCalCompleted -= App_PowerCalCompleted;
            App.PowerCalAborted -= App_PowerCalAborted;
            App.PowerCalErased -= App_PowerCalErased;
            App.PowerCalProgressUpdatedEvent -= App_PowerCalStatusUpdatedEvent;
            App.ExportCompletedEvent -= App_ExportCompletedEvent;
        }

        public override void Dispose()
        {
            base.Dispose();

            // Detaches the five view handlers that the constructor attached.
            View.StartCalEvent -= View_StartCalEvent;
            View.AbortCalEvent -= View_AbortCalEvent;
            View.EraseCalEvent -= View_EraseCalEvent;
            View.ExportCalEvent -= View_ExportCalEvent;
            View.UpdatePowerCalInfoEvent -= View_UpdatePowerCalInfoEvent;
        }

        private void View_StartCalEvent(object sender, OneParamEventArg<PortNumberEnum> e)
        {
            // The status is set to InProgress before the run starts, so it shows while the
            // controller resets, prepares the chosen port and runs.
            View.CalStatus = GuiEnum.PowerCalStatus.InProgress;
            App.Reset();
            App.PrepareForPowerCal(e.Arg1);
            App.RunPowerCal();
            // The commit delegate passed to the constructor runs only after the calibration has
            // been started.
            CommitDelegate();
        }

        private void View_AbortCalEvent(object sender, System.EventArgs e)
        {
            App.AbortPowerCal();
        }

        private void View_EraseCalEvent(object sender, System.EventArgs e)
        {
            App.ErasePowerCal();
        }

        private void View_ExportCalEvent(object sender, OneParamEventArg<string> e)
        {
            App.ExportPowerCalibration(e.Arg1);
        }

        private void View_UpdatePowerCalInfoEvent(object sender, System.EventArgs e)
        {
            var info = App.CalInfo;

            // A port with CalStatus CalFail gives "Failed" and a real time stamp, while
            // CalNotExist gives "None" and the stamp "N/A".
            View.PowerCalInfo.Port1Status = ToStringCalStatus(info[PortNumberEnum.Port1].CalStatus);
            // The check compares against the literal "None" from ToStringCalStatus, so renaming
            // that string would show stamps for missing calibrations. A stamp is the short date,
            // three spaces, then the long time.
            View.PowerCalInfo.Port1TimeStamp = View.PowerCalInfo.Port1Status == "None" ? "N/A" :
                    info[PortNumberEnum.Port1].Timestamp.ToShortDateString() + "   " + info[PortNumberEnum.Port1].Timestamp.ToLongTimeString();

            View.PowerCalInfo.Port2Status = ToStringCalStatus(info[PortNumberEnum.Port2].CalStatus);
            View.PowerCalInfo.Port2TimeStamp = View.PowerCalInfo.Port2Status == "None" ? "N/A" :
                    info[PortNumberEnum.Port2].Timestamp.ToShortDateString() + "   " + info[PortNumberEnum.Port2].Timestamp.ToLongTimeString();
        }

        private string ToStringCalStatus(VnaEnum.CalStatus calStatus)
        {
            switch (calStatus)
            {
                case VnaEnum.CalStatus.CalPass:
                // A valid calibration loaded from the instrument is reported as "Passed" along
                // with a fresh pass; every other status, CalNotExist among them, falls to "None".
                case VnaEnum.CalStatus.CalGood:
                    return "Passed";
                case VnaEnum.CalStatus.CalFail:
                    return "Failed";
                default:
                    return "None";
            }
        }

        private void App_PowerCalCompleted(object sender, OneParamEventArg<PortNumberEnum> e)
        {
            // Logs InProgress, copies the controller's completed step to the view and marks it
            // Complete, then logs Completed.
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalInProgress);
            View.CalStep = App.PowerCalStepCompleted;
            View.CalStatus = GuiEnum.PowerCalStatus.Complete;
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalCompleted);

        }

        private void App_PowerCalAborted(object sender, System.EventArgs e)
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalInProgress);
            View.CalStatus = GuiEnum.PowerCalStatus.Aborted;
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalAborted);
        }

        private void App_PowerCalErased(object sender, System.EventArgs e)
        {
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalErased);
            View.CalStatus = GuiEnum.PowerCalStatus.Erased;
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.PowerCalErased);

        }

        private void App_PowerCalStatusUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            // The integer progress value goes to the view unchanged.
            View.PowerCalProgressUpdated(e.Arg1);
        }

        private void App_ExportCompletedEvent(object sender, OneParamEventArg<int> e)
        {
            // The integer result of the export goes to the view unchanged.
            View.ExportToFileComplete(e.Arg1);
        }
    }
}
