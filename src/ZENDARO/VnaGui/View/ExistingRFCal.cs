/*
 * Holds the settings of a stored RF calibration together with its coefficients, and copies them at
 * two depths. CloneSetting builds a new instance with the same scalar settings and its own copies
 * of the calibrated-term list and the port-to-connector map, but leaves the coefficients, IsMatch
 * and the event unset. Clone adds a separate copy of the coefficient collection on top of that.
 * IsDeviceMatch asks listeners whether the stored model and serial number fit and reports what
 * they leave in IsMatch.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using ZENDARO.Core;
using ZENDARO.Core.View;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    class ExistingRFCal : IExistingRFCal
    {

        #region IExistingRFCal

        public string NumOfPoints { get; set; }

        public string StartFreq { get; set; }

        public string StopFreq { get; set; }

        public string IFBW { get; set; }

        public string Temperature { get; set; }

        public PowerLevel SrcPower { get; set; }

        public CalMeasurementType ResponseType { get; set; }

        public GuiEnum.CalType CalType { get; set; }

        public CalMethod CalMethod { get; set; }

        public LineType LineType { get; set; }

        public CoreGuiEnum.OnOffStatus FlexCal { get; set; }

        public GuiEnum.CalMode CalMode { get; set; }

        private IRFCalCoefficientCollection _calCoefficients;
        public IRFCalCoefficientCollection CalCoefficients
        {
            get
            {
                return _calCoefficients;
            }
            set
            {
                _calCoefficients = value;
            }
        }

        public GuiEnum.CalValidStatus CalValidStatus { get; set; }

        public List<SparamSXPEnum> CalibratedTerms { get; set; }

        public bool IsScalar { get; set; }

        public bool IncludeIsolation { get; set; }

        public Dictionary<MTEnum.PortNumberEnum,CalKitConst.ConnectorId> CalKitSetups { get; set; }

        #endregion

        #region ICloneSetting

        /// <summary>
        /// Needs CalCoefficients to be set, since its Clone is called without a null check; the
        /// null test only guards the cast of CloneSetting's result.
        /// </summary>
        public object Clone()
        {
            var cloned = CloneSetting() as IExistingRFCal;
            if (cloned == null) return null;

            cloned.CalCoefficients = (IRFCalCoefficientCollection)CalCoefficients.Clone();
            return cloned;
        }

        public object CloneSetting()
        {
            // CalibratedTerms and CalKitSetups start empty here and are filled entry by entry
            // below, so the clone never shares them with this instance, and a null source still
            // gives the clone empty collections.
            var cal = new ExistingRFCal
            {
                NumOfPoints = NumOfPoints,
                StartFreq = StartFreq,
                StopFreq = StopFreq,
                IFBW = IFBW,
                CalMode = CalMode,
                CalType = CalType,
                ResponseType = ResponseType,
                CalMethod = CalMethod,
                LineType = LineType,
                CalValidStatus = CalValidStatus,
                FlexCal = FlexCal,
                Temperature = Temperature,
                SrcPower = SrcPower,
                CalibratedTerms = new List<SparamSXPEnum>(4),
                IsScalar = IsScalar,
                IncludeIsolation = IncludeIsolation,
                CalKitSetups = new Dictionary<MTEnum.PortNumberEnum, CalKitConst.ConnectorId>(),
                Model = Model,
                SerialNumber = SerialNumber
            };

            if (CalibratedTerms != null)
            {
                CalibratedTerms.ForEach(t => cal.CalibratedTerms.Add(t));
            }

            if (CalKitSetups != null)
            {
                foreach (var c in CalKitSetups)
                {
                    // The keys come from a dictionary, so each is unique and Add cannot hit a
                    // duplicate.
                    cal.CalKitSetups.Add(c.Key, c.Value);
                }
            }

            return cal;
        }

        #endregion

        #region

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Raises QueryDeviceMatchEvent with this instance as sender and then returns IsMatch, so a
        /// handler must set IsMatch before it returns for the answer to be current.
        /// </summary>
        public bool IsDeviceMatch()
        {
            QueryDeviceMatchEvent.Fire(this);
            return IsMatch;
        }

        public bool IsMatch { get; set; }

        public event EventHandler QueryDeviceMatchEvent;

        #endregion
    }
}
