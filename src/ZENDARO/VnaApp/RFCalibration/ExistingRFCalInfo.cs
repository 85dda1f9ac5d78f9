/*
 * Captures the settings of a stored RF calibration from an IRFCalSetting, plus a reference
 * impedance and temperature, and works out from the calibration type which S-parameters the
 * calibration corrects. The point count and the start and stop frequencies go through injected
 * validators, so NumPointsValidator and SweepValidator must be assigned before those setters run.
 * IsMatch pairs the record with a model and serial number string.
 */
using System.Collections.Generic;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <inheritdoc />
    /// <summary>
    /// Hold RF cal env for existing cal.
    /// </summary>
    internal class ExistingRFCalInfo : IExistingRFCalInfo
    {
        /// <summary>
        /// Internal backing field used to hold the startFreq value. used in the start frequency property
        /// </summary>
        private double _startFreq;
        /// <summary>
        /// Internal backing field used to hold the stopfreq value. Used in the stop frequency property
        /// </summary>
        private double _stopFreq;

        /// <summary>
        /// Backing field for CalPoints, written only by that setter after validation.
        /// </summary>
        private int _numPoints;

        /// <summary>
        /// Copies the method, response type, cal type, line type, port choice, port usage, and flex
        /// and scalar flags from the settings. CalSweepType, the frequencies, points, IFBW and
        /// SrcPower stay at their defaults for the caller to set.
        /// </summary>
        internal ExistingRFCalInfo(IRFCalSetting calSetting, double refImpedance, float calibratedTemperature)
        {
            CalMethod = calSetting.CalMethod;
            ResponseType = calSetting.ResponseType;
            CalType = calSetting.CalType;
            LineType = calSetting.LineType;
            RefImpedance = refImpedance;
            PortSelection = calSetting.PortSelection;
            IsPortUsedInCal = calSetting.IsPortUsedInCal;
            CalibratedTemperature = calibratedTemperature;
            IsFlexCal = calSetting.FlexCal;
            IsScalar = calSetting.IsScalar;
            // A capacity of four covers FullTwoPort, the largest case below. Cal types not listed
            // in the switch leave the list empty.
            CalibratedTerms = new List<SparamSXPEnum>(4);
            switch(CalType)
            {
                // One-port types add only the selected port's reflection term. Any port other than
                // Port1 or Port2 leaves the list empty. For example, FullOnePort on Port2 yields
                // [S22].
                case CalType.ResponseOnePort:
                case CalType.FullOnePort:
                    {
                        if(PortSelection == PortNumberEnum.Port1)
                        {
                            CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S11);
                        }
                        else if( PortSelection == PortNumberEnum.Port2)
                        {
                            CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S22);
                        }
                        break;
                    }
                // Both reflection terms are listed, and no transmission terms.
                case CalType.ReflectionBothPort:
                case CalType.ResponseBothPort:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S11);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S22);
                    break;
                case CalType.FullTwoPort:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S11);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S21);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S12);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S22);
                    break;
                case CalType.TFRForwardPath:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S21);
                    break;
                case CalType.TFRReversePath:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S12);
                    break;
                case CalType.TFRBothPaths:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S21);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S12);
                    break;
                // The forward one-path case pairs S11 with S21; the reverse case below pairs S12
                // with S22.
                case CalType.OnePathTwoPortForward:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S11);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S21);
                    break;
                case CalType.OnePathTwoPortReverse:
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S12);
                    CalibratedTerms.Add(ZENDARO.VnaApp.VnaEnum.SparamSXPEnum.S22);
                    break;
            }

            // Starts empty and is not filled here.
            CalKitSetups = new Dictionary<PortNumberEnum, CalKitConst.ConnectorId>();
        }

        /// <summary>
        /// Leaves CalibratedTerms and CalKitSetups null and every property at its default.
        /// </summary>
        internal ExistingRFCalInfo() { }
        #region IRfCalEnvironment Members

        public CalMethod CalMethod { get; set; }

        public int CalPoints
        {
            get => _numPoints;
            set
            {
                // oldval starts as the current count and is handed to the validator as its out
                // value; the finally stores whatever it then holds. A valid value is stored as the
                // validator returns it. A throwing validator, or a null NumPointsValidator, leaves
                // the old count unless the validator already wrote the out value, and the
                // exception still propagates.
                var oldval = _numPoints;
                try
                {
                    NumPointsValidator.Validate(value, out oldval);
                }
                finally
                {
                    _numPoints = oldval;
                }
            }
        }


        public SweepTypeEnum CalSweepType { get; set; }

        public CalMeasurementType ResponseType { get; set; }

        public CalType CalType { get; set; }

        public ICalPortUsed IsPortUsedInCal { get; set; }

        public LineType LineType { get; set; }

        public PortNumberEnum PortSelection { get; set; }

        public double RefImpedance { get; set; }

        public double StartFrequency
        {
            get => _startFreq; 
            set
            {
                var oldval = _startFreq;
                // ValidateStart gets the system maximum frequency by ref along with the new value.
                // The same finally pattern as CalPoints keeps the previous start if validation
                // throws.
                var oldmin = SystemConfigurable.MaxSystemFreq;
                try
                {
                    SweepValidator.ValidateStart(value, ref  oldmin, out oldval);
                }
                finally
                {
                    _startFreq = oldval;
                }
            }
        }

        public double StopFrequency
        {
            get => _stopFreq;
            set
            {
                var oldval = _stopFreq;
                // Mirrors StartFrequency, passing the system minimum frequency by ref to
                // ValidateStop.
                var oldmax = SystemConfigurable.MinSystemFreq;
                try
                {
                    SweepValidator.ValidateStop(value, ref oldmax, out oldval);
                }
                finally
                {
                    _stopFreq = oldval;
                }
            }
        }

        public double IFBW { get; set; }

        public float CalibratedTemperature { get; set; }

        public PowerLevel SrcPower { get; set; }

        public bool IsFlexCal { get; set; }
        #endregion

        #region IExistingRFCalInfo Members

        public bool CalValidStatus { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// Neither constructor sets this. Setting StartFrequency or StopFrequency while it is null
        /// throws NullReferenceException inside the try, and the old value is kept.
        /// </summary>
        internal ISweepValidator<double> SweepValidator { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it must be assigned before CalPoints is set, for the
        /// same reason as SweepValidator.
        /// </summary>
        internal IValidator<int> NumPointsValidator { get; set; }

        #endregion
        public List<SparamSXPEnum> CalibratedTerms { get; set; } 

        public bool IsScalar { get; set; }

        public bool IncludeIsolation { get; set; }

        public Dictionary<PortNumberEnum,CalKitConst.ConnectorId> CalKitSetups { get; set; }

        /// <summary>
        /// Both strings are compared ordinally and case-sensitively; null matches null, so an unset
        /// record matches a null query.
        /// </summary>
        public bool IsMatch(string model, string serialNumber)
        {
            return model == Model && serialNumber == SerialNumber;
        }


    }
}
