/*
 * Serializes and restores a VNA view as a measurement file, where trace data is always included
 * and RF calibration, memory buffers and user cal kits are left out. Save, Recall and
 * SaveLegacyData each take the view as a plain object and cast it to IVnaView. Save and Recall
 * first force the include flags through SetProperties. SaveMultiples instead reads whatever flag
 * values are currently set. After a recall, the view's existing user calibration stays on only
 * when it still covers the recalled sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.App.SaveRecall
{
    internal class VnaSaveRecallMeasurement : IAppSettingsSaveRecall, IVnaSaveRecallConfig
    {
        private readonly IViewController _viewController;

        /// <summary>
        /// The file type is fixed at Measurement for the life of the instance.
        /// </summary>
        internal VnaSaveRecallMeasurement(IViewController viewController)
        {
            _viewController = viewController;
            FileType = FileType.Measurement;            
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
        /// Returns null when the view is not an IVnaView or is the physical-calibration
        /// application, so no legacy data file is produced for those views.
        /// </summary>
        public byte[] SaveLegacyData(object appView, String fileName)
        {
            var vnaMeasOp = appView as IVnaView;
            return vnaMeasOp == null ? null : vnaMeasOp.ApplicationType != CoreGuiEnum.ApplicationEnum.VnaPhysicalCalibration ? vnaMeasOp.CreateLegacyDat(fileName, _viewController) : null;
        }

        public System.Xml.Linq.XElement Save(object appView)
        {
            // Overwrites any include flags set by the caller, so every measurement save uses the
            // same fixed content.
            SetProperties();
            // Measurement saves never carry a user cal kit, so the saved flag is cleared.
            UserCalKitSaved = false;
            return (appView as IVnaView).ToXElement(IncludeRFCal, IncludeData, IncludeMemoryBuffer, IncludeUserCalKit);
        }

        /// <summary>
        /// Builds one "Applications" element per live trace, and returns an empty list when there
        /// are none. The view settings are serialized with the data flag inverted, while the
        /// appended trace element carries data according to IncludeData.
        /// </summary>
        public List<System.Xml.Linq.XElement> SaveMultiples(object appView)
        {
            var contents = new List<System.Xml.Linq.XElement>();
            var view = appView as IVnaView;
            foreach (var liveTrace in view.LiveTraces.Traces)
            {
                var traceElement = new System.Xml.Linq.XElement("Applications", new System.Xml.Linq.XElement("ActiveApplication", view.ApplicationType.ToString()), view.ToXElement(IncludeRFCal, !IncludeData, IncludeMemoryBuffer, IncludeUserCalKit));
                traceElement.Add(liveTrace.ToXElement(IncludeRFCal, IncludeData, IncludeMemoryBuffer));
                contents.Add(traceElement);
            }
            return contents;
        }

        public void Recall(System.Xml.Linq.XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message)
        {
            SetProperties();
            var vnaMeas = recalledObject as IVnaView;

            // Restores the view from the element before the calibration check, so the frequency
            // and sweep values read below are the recalled ones.
            recalledObject = appElem.ToIApplication(vnaMeas, IncludeRFCal, IncludeData, IncludeMemoryBuffer, IncludeUserCalKit, debugEnabled);

            #region run-time problem checking

            //check for axis problem
            if (vnaMeas.RFCal.ExistingCal == null)
                return;
            // The check below is skipped when there is no existing calibration, when user
            // calibration is already off, or when flex calibration is on.
            if (vnaMeas.RFCal.UserCalStatus == CoreGuiEnum.OnOffStatus.Off) return;
            if (vnaMeas.RFCal.ExistingCal.FlexCal == CoreGuiEnum.OnOffStatus.On) return;

            var startFreq = vnaMeas.Frequency.StartFrequency.MSKParse(ZENDARO.Common.Terminator.TerminatorType.FreqUnit);
            var stopFreq = vnaMeas.Frequency.StopFrequency.MSKParse(ZENDARO.Common.Terminator.TerminatorType.FreqUnit);
            var dataPts = vnaMeas.Sweep.DataPoints;
            var calFreqs = vnaMeas.RFCal.ExistingCal.CalCoefficients.Frequency.ToList();
            var lvl = vnaMeas.Sweep.SourcePower;
            var calLvl = vnaMeas.RFCal.ExistingCal.SrcPower;
            // The calibration is kept only if the start and stop frequencies match its first and
            // last frequencies, the point count does not exceed its frequency count and the source
            // power is unchanged. For example, a 201-point calibration from 1 GHz to 3 GHz
            // survives a 101-point recall over the same span, but not a 401-point recall.
            if (startFreq.EssentiallyEqual(calFreqs[0])     
                && stopFreq.EssentiallyEqual(calFreqs[calFreqs.Count() - 1])
                && dataPts <= calFreqs.Count
                && lvl == calLvl)
                return;

                // Any mismatch turns user calibration off, so a calibration that no longer fits
                // the sweep is not applied.
                vnaMeas.RFCal.UserCalStatus = CoreGuiEnum.OnOffStatus.Off;

            #endregion
        }

        /// <summary>
        /// Every measurement file is accepted for recall.
        /// </summary>
        public bool RecallAllowed(System.Xml.Linq.XElement appElem, object recalledObject) { return true; }

        /// <summary>
        /// SingleTraceMode is set to true here and is not reset anywhere else in this class.
        /// </summary>
        private void SetProperties()
        {
            IncludeData = true;
            IncludeRFCal = false;
            IncludeMemoryBuffer = false;
            SingleTraceMode = true;
            IncludeUserCalKit = false;          
        }        
    }
}
