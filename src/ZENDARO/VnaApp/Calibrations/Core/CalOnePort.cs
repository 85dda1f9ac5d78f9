/*
 * Performs one-port calibration and correction. Port and method select a set of reflect-standard
 * buffers plus a set of port error terms. Callers load measured and cal-kit standard data into the
 * buffers. PerformCal binds the coefficient collection and solves, at each calibration point, the
 * three terms EDx, EpxS and ETxx from the short, open and load standards. PerformCorrection then
 * applies those terms to raw reflection data, using CalBuffers.m_freqMap to find each point's term
 * index.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.RFCalibration;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class CalOnePort : CalBase, IOnePort
    {
        #region private member variables
        private IReflectComponentBuffers _componentBuffers; //reflection component buffers a class
        private IPortTerms _portTerms; //port error terms class
        #endregion private member variables

        #region class constructor
        /// <summary>
        /// CalOnePort class constructor
        /// </summary>
        /// <param name="rfCalInput"></param>
        /// <param name="calBuffers"></param>
        /// <param name="calPort"></param>
        public CalOnePort(
            ICalCoreInput rfCalInput,
            CalSharedBuffers calBuffers,
            PortNumberEnum calPort)
            : base(rfCalInput, calBuffers)
        {
            // The fields are set directly rather than through the CalPort and CalMethod setters,
            // because those setters only rebuild buffers when the value changes; UpdatePortBuffers
            // is then called once explicitly.
            _calPort = calPort;
            _calMethod = VnaEnum.CalMethod.SOLT;
            UpdatePortBuffers(_calPort, _calMethod);
            ErrorModel = VnaEnum.CalType.FullOnePort;
        }
        #endregion class constructor

        #region property access
        public IPortTerms PortTerms
        {
            get { return _portTerms; }
        }
        #endregion property access

        #region methods
        public override void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod)
        {
            _calMethod = calMethod;
            // Each call replaces the component and port-term objects, so standard data gathered
            // before a port or method change is no longer referenced. Any method other than SOLT
            // or SSLT leaves the existing component buffers in place.
            switch (calMethod)
            {
                case VnaEnum.CalMethod.SOLT:
                    _componentBuffers = new SOLTBuffers(CalPort, SParamData);
                    break;
                case VnaEnum.CalMethod.SSLT:
                    _componentBuffers = new SSLTBuffers(CalPort, SParamData);
                    break;
                default:
                    break;
            }
            //create a port term class
            _portTerms = new PortTerms(calPort, SParamData);
        }

        public override void PerformCorrection(int start,
                                               int stop)
        {
            //bound check
            if (stop >= NPoints)
            {
                // A stop past the point count first refreshes NPoints and the frequency map from
                // the sweep, then clamps stop. For example, with 201 points and stop 300, stop
                // becomes 200.
                AppFreqChanged();
                stop = NPoints - 1;
            }

            // The raw list is read and the corrected list is written in place, both indexed by
            // sweep point, while the error terms are indexed by calibration frequency.
            List<FloatComplex> aResidual = _portTerms.Snnr;
            List<FloatComplex> aCorrected = _portTerms.Snnc;
            List<FloatComplex> EDx = _portTerms.EDx;
            List<FloatComplex> ETxx = _portTerms.ETxx;
            List<FloatComplex> EPxS = _portTerms.EpxS;

            //perform correction
            int[] freqIdx = CalBuffers.m_freqMap;
            for (int i = start; i <= stop; ++i)
            {
                // The map lets a sweep point reuse the terms of the calibration frequency it
                // corresponds to.
                int iFreq = freqIdx[i];
                FloatComplex aResidualMinusEDx = aResidual[i] - EDx[iFreq];
                // Inverting measured = EDx + ETxx·a/(1 − EpxS·a) gives a = (m − EDx)/(ETxx +
                // EpxS(m − EDx)). For example, with m − EDx = 0.5, ETxx = 1 and EpxS = 0, the
                // result is 0.5.
                FloatComplex correctedTemp = aResidualMinusEDx / (ETxx[iFreq] + EPxS[iFreq] * aResidualMinusEDx);
                aCorrected[i] = correctedTemp;
            }
        }

        public override void PerformCal()
        {
            // The coefficient collection is bound first, so that the terms are computed against
            // the current coefficients.
            UpdateCoeffBuffers();
            Perform1PCal();
        }
        protected void Perform1PCal()
        {
            // A nonzero d0 load parameter or a characterized load model calls for the full
            // three-standard solution. Otherwise the load is treated as reflectionless, so only
            // the short and open models are needed.
            double loadLoss = _componentBuffers.DataOut(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.d0);
            bool bModelIsCharacterized = _componentBuffers.IsModelCharaterized(VnaEnum.CalMeasurementType.Load);

            //if we do not need the 3-term equation.
            if (loadLoss != 0.0 || bModelIsCharacterized)
            {
                //Seg 1
                Perform1PortCalWithCharacterizedLoad();
            }
            else
            {
                //we have ideal load then we don't care ideal open and short delay.
                //Seg 2
                List<FloatComplex> EDx = _portTerms.EDx;
                List<FloatComplex> EpxS = _portTerms.EpxS;
                List<FloatComplex> ETxx = _portTerms.ETxx;

                List<FloatComplex> LxList = _componentBuffers.Lx;
                List<FloatComplex> OxList = _componentBuffers.Ox;
                List<FloatComplex> SxList = _componentBuffers.Sx;

                // The models are evaluated on m_FreqAdjusted, so AdjustFreqNow must already have
                // filled it with at least NPoints entries.
                FloatComplex[] modelShort = _componentBuffers.ModelShortOut(CalBuffers.m_FreqAdjusted);
                FloatComplex[] modelOpen = _componentBuffers.ModelOpenOut(CalBuffers.m_FreqAdjusted);

                for (int i = 0; i < NPoints; ++i)
                {
                    // With a reflectionless load, the measured load equals EDx directly.
                    EDx[i] = new FloatComplex(LxList[i].Real, LxList[i].Imag);
                    FloatComplex Sxl, Oxl, SxOx;
                    Sxl = modelOpen[i] * (SxList[i] - EDx[i]);
                    Oxl = modelShort[i] * (OxList[i] - EDx[i]);
                    SxOx = modelOpen[i] * modelShort[i] * (SxList[i] - OxList[i]);
                    // If the short and open measurements coincide, or a model is zero, the
                    // solution is undefined. The fallback terms (EDx 0, ETxx 1, EpxS 0) make
                    // correction return the measured value unchanged.
                    if (NMathFunctions.Abs(SxOx) > float.Epsilon)
                    {
                        // With EDx known, the short and open equations are solved for EpxS.
                        FloatComplex EpxS_temp = (Sxl - Oxl) / SxOx;
                        EpxS[i] = EpxS_temp;

                        Sxl = 1.0f - (modelShort[i] * EpxS[i]);
                        Oxl = (SxList[i] - EDx[i]) * Sxl;

                        // Rearranging the short equation gives ETxx = (Sx − EDx)(1 − Γs·EpxS)/Γs.
                        ETxx[i] = Oxl / modelShort[i];
                    }
                    else //degenerate standards, fall back to ideal terms
                    {
                        EpxS[i] = 0.0f;
                        ETxx[i] = 1.0f;
                        EDx[i] = 0.0f;
                    }
                }
            }
        }

        private void Perform1PortCalWithCharacterizedLoad()
        {
            FloatComplex Oslo, Loso, Oxsx, OxsxValue;

            List<FloatComplex> LxList = _componentBuffers.Lx;
            List<FloatComplex> OxList = _componentBuffers.Ox;
            List<FloatComplex> SxList = _componentBuffers.Sx;

            List<FloatComplex> EDx = _portTerms.EDx;
            List<FloatComplex> EpxS = _portTerms.EpxS;
            List<FloatComplex> ETxx = _portTerms.ETxx;

            FloatComplex[] modelShort = _componentBuffers.ModelShortOut(CalBuffers.m_FreqAdjusted);
            FloatComplex[] modelOpen = _componentBuffers.ModelOpenOut(CalBuffers.m_FreqAdjusted);
            FloatComplex[] modelLoad = _componentBuffers.ModelLoadOut(CalBuffers.m_FreqAdjusted);

            for (int i = 0; i < NPoints; i++)
            {
                Loso = modelShort[i] - modelLoad[i];
                Oslo = modelOpen[i] - modelLoad[i];
                Oxsx = modelOpen[i] - modelShort[i];

                // This is the common denominator of the closed-form solution of the three standard
                // equations. It vanishes when the standards cannot be told apart.
                OxsxValue = modelOpen[i] * OxList[i] * Loso
                        - modelShort[i] * SxList[i] * Oslo
                        + modelLoad[i] * LxList[i] * Oxsx;

                if (NMathFunctions.Abs(OxsxValue) > float.Epsilon)
                {
                    EDx[i] = (modelLoad[i] * OxList[i] * SxList[i] * -Oxsx
                                  + modelShort[i] * OxList[i] * LxList[i] * Oslo
                                  + modelOpen[i] * SxList[i] * LxList[i] * -Loso
                             )
                             / OxsxValue;

                    EpxS[i] = ((OxList[i] * Loso)
                                  - (SxList[i] * Oslo)
                                  + (LxList[i] * Oxsx)
                                ) / OxsxValue;

                    // ETxx divides by the square of the denominator, so it is the term most
                    // sensitive to nearly degenerate standards.
                    ETxx[i] = (Oxsx * Oslo * Loso * (OxList[i] - SxList[i])
                                * (OxList[i] - LxList[i])
                                * (SxList[i] - LxList[i])
                              ) / (OxsxValue * OxsxValue);
                }
                else
                {
                    EpxS[i] = 0.0f;
                    ETxx[i] = 1.0f;
                    EDx[i] = 0.0f;
                }
            }
        }

        public override void ClearDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            _componentBuffers.ClearDataIn(myStandard);
        }

        public override void CalDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            _componentBuffers.CalDataIn(myStandard);
        }

        public override void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, PortNumberEnum myPort, double myVal)
        {
            _componentBuffers.CalKitDataIn(myStandard, myParam, myVal);
        }

        public override void SetCharData(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
        {
            // Characterized data is resampled onto the calibration frequencies using the indexes
            // built by SetCharFreq. When those indexes are null, the data passes through
            // unchanged.
            List<DoubleComplex> interpData = InterpolateCharData(data, CalBuffers._freqIndexes);
            _componentBuffers.CalKitDataIn(myStandard, interpData);
        }

        public override void UpdateBufferSize(int size)
        {
            _componentBuffers.Size = size;
        }

        public override void UpdateNPoints(int numOfPoints)
        {
            // Only the count is recorded here; buffer sizes are changed separately through
            // UpdateBufferSize.
            NPoints = numOfPoints;
        }

        public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
        {
            // The port terms read and write their error lists through this collection.
            _portTerms.RFCoeffs = coeff;
        }

        public override  List<VnaEnum.ErrorTerms> GetErrorTerms()
        {
            return _portTerms.ErrorTerms;
        }
        #endregion methods
    }
}
