using System;
using System.Collections.Generic;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// All internal classes inherits this CalBase class, that serves as a base
    /// abstract class with an implemenation that is relatively generic, with
    /// some functions left abstract to be filled by the different classes with
    /// their different implementation.The base class has abstract methods that
    /// relate specifically to certain calibration types, such as for 1, 2 
    /// or 12-term corrections.
    /// </summary>
    internal abstract class CalBase : IIRfCalCore
    {
        /// <summary>
        /// Phase tolerance handed to the interpolator whenever characterised data is resampled onto
        /// the sweep frequencies.
        /// </summary>
        private const double InstaCalPhaseTolerance = 0.9;
        //WG Adjustment
        private const double NoCutoffFreq = 1;

        /// <summary>
        /// Starts at NoCutoffFreq until LineParamsIn supplies the waveguide cutoff; only read when
        /// the line type is waveguide.
        /// </summary>
        private double _waveguideCutoffFreq = NoCutoffFreq; //General Cutoff Freq
        private double _waveguideDielectric;        //General dielectric constant value from chart file
        private int _nPoints;
        private bool _includeIsolation;

        /// <summary>
        /// protected member of calibration port class, indicate the current physical port
        /// number chosen for a calibration
        /// </summary>
        protected PortNumberEnum _calPort;

        /// <summary>
        /// protected member of calibration method class, indicate the current calibration
        /// method chosen for a calibration
        /// </summary>
        protected VnaEnum.CalMethod _calMethod;

        internal CalBase(ICalCoreInput rfCalInput,
            CalSharedBuffers calBuffers)
        {
            CalBuffers = calBuffers;
            PostProcessingParam = rfCalInput.PostProcessingParam;
            SParamData = rfCalInput.SParamData;
            SweepContext = rfCalInput.SweepContext;
            RfCalInput = rfCalInput;
        }

        #region public properties to be used by applications and other caller

        /// <summary>
        /// Shared frequency buffers for calculation reference
        /// </summary>
        internal CalSharedBuffers CalBuffers { get; private set; }

        /// <summary>
        /// NPoints in the buffers
        /// </summary>
        public int NPoints
        {
            get
            {
                return _nPoints;
            }
            set
            {
                _nPoints = value;
            }
        }

        /// <summary>
        /// Internal interpolator
        /// </summary>
        internal CalInterpolation Interpolator { get; set; }

        /// <summary>
        /// Property access to include isolation
        /// </summary>
        public virtual bool IncludeIsolation
        {
            get { return _includeIsolation; }
            set
            {
                _includeIsolation = value;
            }
        }

        /// <summary>
        /// Property access to the current calibration port
        /// </summary>
        public PortNumberEnum CalPort
        {
            get
            {
                return _calPort;
            }
            set
            {
                // Buffers are rebuilt only on an actual change, so setting the same port again
                // keeps any collected standard data.
                if (value != _calPort)
                {
                    _calPort = value;
                    //now need to udpate buffers
                    UpdatePortBuffers(_calPort, _calMethod);
                }
            }
        }

        /// <summary>
        /// Property access to the current calibration method
        /// </summary>
        public VnaEnum.CalMethod CalMethod
        {
            get
            {
                return _calMethod;
            }
            set
            {
                if (value != _calMethod)
                {
                    _calMethod = value;
                    //now need to udpate buffers
                    UpdatePortBuffers(_calPort, _calMethod);
                }
            }
        }

        /// <summary>
        /// Property access to the current Line Type
        /// </summary>
        public VnaEnum.LineType LineType
        {
            get
            {
                return RfCalInput.CalSetting.LineType;
            }
        }

        /// <summary>
        /// Property access to the current Error Model
        /// </summary>
        public VnaEnum.CalType ErrorModel { get; set; }

        /// <summary>
        /// Property access to the current Ref Impedance
        /// </summary>
        public double RefImpedance { get; set; }

        //Post Processing info
        protected IVnaPostProcessingParam PostProcessingParam { get; set; }

        //Data access
        protected ISParamDataCollection SParamData { get; set; }

        protected ISweepContext SweepContext { get; set; }

        //Cal Coefficients
        protected IRFCalCoefficientCollection RfCalCoefficients { get { return RfCalInput.RFCalCoefficients; } }

        protected ICalCoreInput RfCalInput { get; set; }
        #endregion

        #region defintion of abstract methods to be implemeted differently by different classes
        public abstract void PerformCorrection(int start, int stop);

        public abstract void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod);
        public abstract void PerformCal();

        public abstract void ClearDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort);

        public abstract void CalDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort);

        public abstract void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, PortNumberEnum myPort,
            double myVal);
        public abstract void SetCharData(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data);
        public abstract void UpdateBufferSize(int size);
        public abstract void UpdateNPoints(int numOfPoints);
        public abstract void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff);
        public abstract List<VnaEnum.ErrorTerms> GetErrorTerms();
        #endregion defintion of abstract methods to be implemeted differently by different classes

        #region public methods to be implemented by all derived classes

        public void AppFreqChanged()
        {
            // NPoints is refreshed from the sweep first so that derived classes and the map below
            // use the same count.
            NPoints = SweepContext.NumPoints;
            // cause UpdateNpoints to be called in derived classes
            UpdateNPoints(_nPoints);
            // The map is rebuilt at the new point count, so correction can index error terms by
            // frequency index instead of by point index.
            CalBuffers.m_freqMap = new int[NPoints];
            // With more points than frequency indexes, each point maps to itself; otherwise only
            // the first NPoints indexes are used.
            if (NPoints > SweepContext.FreqIndexes.Count)
            {
                //more points than frequency indexes, map each point to itself
                for (int i = 0; i < CalBuffers.m_freqMap.Length; i++)
                {
                    CalBuffers.m_freqMap[i] = i;
                }
            }
            else
            {
                for (int i = 0; i < NPoints; i++)
                {
                    CalBuffers.m_freqMap[i] = SweepContext.FreqIndexes[i];
                }
            }
        }

        public void AdjustFreqNow()
        {
            // Adjusted frequencies begin as a copy of m_Freq, so the stored sweep frequencies stay
            // unchanged; m_Freq must hold at least NPoints entries.
            CalBuffers.m_FreqAdjusted = new List<double>(NPoints);
             for (int i = 0; i < NPoints; i++)
             {
                CalBuffers.m_FreqAdjusted.Add(CalBuffers.m_Freq[i]);
             }

            // Only a waveguide line gets its frequencies rescaled using the cutoff and dielectric;
            // every other line type keeps the plain copy.
            if (LineType == VnaEnum.LineType.Waveguide)
            {
                AdjustWGFreq(CalBuffers.m_FreqAdjusted);
            }
        }

        protected void AdjustWGFreq(List<double> rotFreq)
        {
            ZENDARO.Vna.App.Components.Calibrations.Core.Helper.AdjustWGFreq(rotFreq, _waveguideCutoffFreq, _waveguideDielectric);
        }
        
        public void SetCharFreq(List<double> charFreq)
        {
            // Maps the characterisation frequencies onto the calibration frequencies; SetCharData
            // relies on this result, so this must be called before it.
            CalBuffers._freqIndexes = CalInterpolation.InterpolateFreq(charFreq, CalBuffers.m_Freq, 0);
        }

        /// <summary>
        /// When no frequency indexes are set, the input list itself is returned rather than a copy,
        /// so callers get the caller's own data back.
        /// </summary>
        protected List<DoubleComplex> InterpolateCharData(List<DoubleComplex> data, List<double> freqIndexes)
        {
            var interpData = new List<DoubleComplex>(data.Count);

            //if freqIndexes is present then do some domething
            if (freqIndexes != null)
            {
                Interpolator.Interp(freqIndexes, data, ref interpData, InstaCalPhaseTolerance);
            }
            else
            {
                return data;
            }

            return interpData;
        }

        public void PerformInterpCal(IRFCalCoefficientCollection A_original, IRFCalCoefficientCollection B_new)
        {
            // if freq bands and settings are different from settings
            if (!object.ReferenceEquals(Interpolator.BandswitchFreqList, SweepContext.FlexCalBandswitchFreqList))
            {
                Interpolator.ResetFreqBands();
            }

            Interpolator.BandswitchFreqList = SweepContext.FlexCalBandswitchFreqList;

            Interpolator.PerformInterpCal(A_original, B_new);
        }

        public void PerformFactoryInterpCal (IRFCalCoefficientCollection A_original, IRFCalCoefficientCollection B_new)
        {
            // Factory interpolation always runs with an empty bandswitch list, so no sweep band
            // splits apply.
            Interpolator.BandswitchFreqList = new List<double>();
            Interpolator.PerformInterpCal(A_original, B_new);
        }
        public void ResetFreqBands()
        {
            Interpolator.ResetFreqBands();
        }

        /// <summary>
        /// PerformCorrection caculates the corrected data after post processing
        /// </summary>
        public void PerformCorrection()
        {
            PerformCorrection(PostProcessingParam.StartIndex,
                PostProcessingParam.StopIndex);
        }

        /// <summary>
        /// Init is need for all other implementing classes to do common initialization
        /// </summary>
        public void Init()
        {
            // Order matters: the point count is set, then buffers are resized, then the shared
            // buffers are built from the frequencies.
            NPoints = SweepContext.NumPoints;
            UpdateNPoints(NPoints); 
            
            //make sure the buffers are up dated to be at the  new size
            UpdateBufferSize(NPoints);
            var freqs = new List<double>(NPoints);
            for (int i = 0; i < NPoints; i++)
            {
                // The frequency for each point is looked up through FreqIndexes, so FreqIndexes
                // needs at least NPoints entries.
                freqs.Add(SweepContext.FreqList[SweepContext.FreqIndexes[i]]);
            }
            //instaCal needs freq list from here, so start build on it later.
            CalBuffers.Init(freqs);
        }

        public void InitForRecall()
        {
            // Recall is skipped when no coefficients are stored.
            if (RfCalCoefficients != null)
            {
                InitForRecall(RfCalCoefficients);
            }
        }

        public void InitForRecall(IRFCalCoefficientCollection coeff)
        {
            if (coeff == null)
            {
                return;
            }
            // On recall the point count and frequencies come from the stored coefficients, not
            // from the current sweep.
            NPoints = coeff.NumPoints;
            UpdateNPoints(NPoints);

            //make sure the buffers are up dated to be at the  new size
            UpdateBufferSize(NPoints);

            CalBuffers.Init(coeff.FrequencyList);
            // Coefficient buffers are bound last, after they have been resized to the recalled
            // point count.
            UpdateCoeffBuffers(coeff);
        }

        /// <summary>
        /// LineParamIn does not require a factory cal or press yet, only needed for waveguide
        /// </summary>
        /// <param name="cutoffFreq"></param>
        /// <param name="dielectric"></param>
        public void LineParamsIn(double cutoffFreq,
                                double dielectric)
        {
            _waveguideCutoffFreq = cutoffFreq;
            _waveguideDielectric = dielectric;
        }

        public void UpdateCoeffBuffers()
        {
            UpdateCoeffBuffers(RfCalCoefficients);
        }
        #endregion public methods to be implemented by all derived classes
    }
}
