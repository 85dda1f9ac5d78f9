/*
 * Acts as a go-between for the power calibration screen: each request method (start, abort, erase,
 * export, info refresh) only raises a matching event through the Fire extension, leaving the work
 * to whatever subscribes. The subscriber reports back through the methods in the last region and
 * by assigning CalStatus, each of which raises a status, progress or export event. CalStep and
 * PowerCalInfo are plain shared state that this class stores but never computes.
 */
namespace ZENDARO.VnaGui.View
{
    using System;
    using Common.Extensions;
    using Common.Events;

    using Core;
    using static Core.MTEnum;

    public class PowerCal : IPowerCalExtended
    {
        private GuiEnum.PowerCalStatus _calStatus = new GuiEnum.PowerCalStatus();

        public GuiEnum.PowerCalStatus CalStatus 
        {
            get { return _calStatus; }

            // Every assignment raises PowerCalStatusUpdatedEvent, even when the new status equals
            // the current one, so listeners may see repeated notifications.
            set
            {
                _calStatus = value;
                PowerCalStatusUpdatedEvent.Fire(this, _calStatus);
            }
        }
        
        public int CalStep { get; set; }

        public IPowerCalInfo PowerCalInfo { get; set; }

        public PowerCal()
        {
            PowerCalInfo = new PowerCalInfo();
        }

        public GuiEnum.PowerCalStatus GetCalStatus()
        {
            return CalStatus;
        }

        public int GetPowerCalStep()
        {
            return CalStep;
        }

        /// <summary>
        /// Despite its name, this returns nothing and passes a null argument. It only signals a
        /// refresh. Callers read results from PowerCalInfo, which this class itself fills only with
        /// the constructor's empty instance.
        /// </summary>
        public void GetPowerCalInfo()
        {
            UpdatePowerCalInfoEvent.Fire(this, null);
        }

        #region Power Calibration Events
        public event EventHandler<OneParamEventArg<GuiEnum.PowerCalStatus>> PowerCalStatusUpdatedEvent;

        public event EventHandler<OneParamEventArg<int>> PowerCalProgressUpdatedEvent;

        public event EventHandler<OneParamEventArg<int>> ExportCompletedEvent;

        public event EventHandler<OneParamEventArg<PortNumberEnum>> StartCalEvent;

        public event EventHandler AbortCalEvent;

        public event EventHandler EraseCalEvent;

        public event EventHandler<OneParamEventArg<string>> ExportCalEvent;

        public event EventHandler UpdatePowerCalInfoEvent;
        #endregion

        public void StartCalibration(PortNumberEnum portNumber)
        {
            StartCalEvent.Fire(this, portNumber);
        }

        public void AbortCalibration()
        {
            AbortCalEvent.Fire(this);
        }

        public void EraseCalibration()
        {
            EraseCalEvent.Fire(this);
        }

        public void ExportPowerCalDataToFile(string filepath)
        {
            ExportCalEvent.Fire(this, filepath);
        }

        #region Power Calibration Events To Be Called By Originating Class
        /// <summary>
        /// These are called by the side that handles the request events, so progress counts and the
        /// number of exported files reach the screen's subscribers.
        /// </summary>
        public void PowerCalProgressUpdated(int progress)
        {
            PowerCalProgressUpdatedEvent.Fire(this, progress);
        }

        public void ExportToFileComplete(int filesExported)
        {
            ExportCompletedEvent.Fire(this, filesExported);
        }
        #endregion
    }
}
