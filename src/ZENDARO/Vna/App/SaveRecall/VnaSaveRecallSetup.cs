/*
 * Saves and restores the full setup of the active VNA application, including RF calibration,
 * memory buffers and the user cal kit, but without trace data. Recall runs a preflight on clones
 * of the calibration, frequency and sweep settings and passes them to an
 * RFCalRecallMessageHandler. The handler's verdict then decides whether the saved calibration is
 * applied, whether the user calibration is cleared, and which message is returned.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.App.SaveRecall
{
    internal class VnaSaveRecallSetup : IAppSettingsSaveRecall, IVnaSaveRecallConfig
    {

        /// <summary>
        /// Created once in the constructor and re-initialized on every Recall with the view's
        /// current calibration.
        /// </summary>
        private readonly RFCalRecallMessageHandler _calMessageHandler;

        public VnaSaveRecallSetup(ITemperatureMonitor temperatureMonitor)
        {
            _calMessageHandler = new RFCalRecallMessageHandler(temperatureMonitor);
            FileType = FileType.ActiveAppSetup;
        }

        public FileType FileType { get; private set; }
        public bool EnableUserCalKitSave { get; set; }
        public bool UserCalKitSaved { get; private set; }

        public bool IncludeData { get; set; }
        public bool IncludeRFCal { get; set; }
        public bool IncludeMemoryBuffer { get; set; }
        public bool SingleTraceMode { get; set; }
        public bool IncludeUserCalKit { get; set; }
        public bool IsExtSerialNumberMatch { get; set; }

        /// <summary>
        /// Setup files have no legacy binary form.
        /// </summary>
        public byte[] SaveLegacyData(object appView, string fileName) { return null; }

        public XElement Save(object appView)
        {
            SetProperties();
            UserCalKitSaved = true;
            var vnaMeasOp = appView as IVnaView;
            // The user cal kit is written only when the setup includes it and the caller has
            // enabled user cal kit saving.
            var saveUserCalKit = IncludeUserCalKit && EnableUserCalKitSave;
            return vnaMeasOp.ToXElement(IncludeRFCal, IncludeData, IncludeMemoryBuffer, saveUserCalKit);
        }

        /// <summary>
        /// A setup always produces exactly one element, whatever the number of traces.
        /// </summary>
        public List<XElement> SaveMultiples(object appView)
        {
            var contents = new List<XElement>();
            contents.Add(Save(appView));
            return contents;
        }
        
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message)
        {
            SetProperties();
            var vnaMeas = (IVnaView)recalledObject;
            _calMessageHandler.Init(vnaMeas.RFCal);
            _calMessageHandler.DoesRecalledFileSerialNumberMatch = IsExtSerialNumberMatch;

            // The saved calibration, frequency and sweep are parsed into clones, so the handler
            // can compare them with the live settings before anything in the view changes.
            var recalledRFCal = (IRFCal)vnaMeas.RFCal.CloneSetting();
            appElem.Element("RFCalibration").ToIRFCal(recalledRFCal, true, false, false);
            var preFlightFreq = (IFrequency)vnaMeas.Frequency.Clone();
            appElem.Element("Frequency").ToIFrequency(preFlightFreq);
            var preFlightSweep = (ISweep)vnaMeas.Sweep.Clone();
            appElem.Element("Sweep").ToISweep(preFlightSweep);

            _calMessageHandler.PrepareMessageToBeShownAfterRecall(vnaMeas.RFCal, recalledRFCal, preFlightFreq, preFlightSweep);

            // Replaces the true set by SetProperties, so the saved calibration is restored only
            // when the handler reports that it was recalled and needs sorting.
            IncludeRFCal = _calMessageHandler.RecallCalMessage == SaveRecallMessage.CalRecalledAndSortingRequired;

            var recalledMsrOp = (IVnaView)recalledObject;
            appElem.ToIApplication(recalledMsrOp, IncludeRFCal, IncludeData, IncludeMemoryBuffer, IncludeUserCalKit, debugEnabled);

            // When the handler reports that prior values were returned, the user calibration left
            // on the recalled view is cleared.
            if (_calMessageHandler.RecallCalMessage == SaveRecallMessage.CalRecalledPriorValuesReturned)
                ((IIRFCal)recalledMsrOp.RFCal).OnClearUserCal();

            message = _calMessageHandler.RecallCalMessage;
        }

        public bool RecallAllowed(XElement appElem, object recalledObject) { return true; }

        /// <summary>
        /// Unlike the measurement variant, this leaves SingleTraceMode unchanged.
        /// </summary>
        private void SetProperties()
        {
            IncludeData = false;
            IncludeRFCal = true;
            IncludeMemoryBuffer = true;
            IncludeUserCalKit = true;
        }
    }
}
