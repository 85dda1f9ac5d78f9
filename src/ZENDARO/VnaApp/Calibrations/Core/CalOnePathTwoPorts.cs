/*
 * Builds a one-path two-port calibration by putting a one-port calibration (XCal) together with
 * thru and optional isolation measurements taken between the XCal and YCal ports.
 * UpdatePortBuffers must run first: it creates the thru and isolation buffers and terms for the
 * two ports. The data-in methods then send each standard to XCal and to those buffers. PerformCal
 * solves XCal's one-port terms first, then derives EPyL and ETyx from them and the thru data.
 * PerformCorrection applies all of these terms to raw reflection and transmission data over a
 * range of points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Calibrations.Core {
    internal class CalOnePathTwoPorts : CalBase, IOnePathTwoPorts {
        /// <summary>
        /// These four objects exist only after UpdatePortBuffers has run with both XCal and YCal
        /// set, so data-in, calibration and correction calls must come after it.
        /// </summary>
        private ThruBuffers _thruBuffers;
        private ThruTerms _thruTerms;
        private IsolationBuffers _isolBuffers;
        private IsolationTerms _isolTerms;
        /// <summary>
        /// XCal supplies the one-port terms EDx, EpxS and ETxx used below; YCal here only receives
        /// buffer size, point count and coefficient updates.
        /// </summary>
        private IIRfCalCore _xCal;
        private IIRfCalCore _yCal;

        internal CalOnePathTwoPorts(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers) : base(rfCalInput, calBuffers) {
        }

        internal IIRfCalCore XCal {
            get { return _xCal; }
            set { _xCal = value; }
        }

        internal IIRfCalCore YCal {
            get { return _yCal; }
            set { _yCal = value; }
        }

        public override void ClearDataIn(CalMeasurementType myStandard, PortNumberEnum myPort) {
            XCal.ClearDataIn(myStandard, myPort);
            _thruBuffers.ClearDataIn(myStandard);
            // Clearing the isolation standard also turns isolation off, so PerformCal and
            // PerformCorrection skip the EXyx term; CalDataIn turns it back on.
            if (myStandard == CalMeasurementType.Isol) {
                IncludeIsolation = false;
                _isolBuffers.ClearDataIn(myStandard);
            }
        }

        public override void CalDataIn(CalMeasurementType myStandard, PortNumberEnum myPort) {
            XCal.CalDataIn(myStandard, myPort);
            _thruBuffers.CalDataIn(myStandard);
            if (myStandard == CalMeasurementType.Isol) {
                IncludeIsolation = true;
                _isolBuffers.CalDataIn(myStandard);
            }
        }

        public override void CalKitDataIn(CalMeasurementType myStandard, StdParam myParam, PortNumberEnum myPort, double myVal) {
            XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
            _thruBuffers.CalKitDataIn(myStandard, myParam, myVal);
        }

        public override void SetCharData(CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data) {
            XCal.SetCharData(myStandard, myPort, data);
            _thruBuffers.CalKitDataIn(myStandard, data);
        }

        public override void UpdatePortBuffers(PortNumberEnum calPort, CalMethod calMethod) {
            // With either port calibration missing this returns without building buffers, leaving
            // any earlier ones in place.
            if (XCal == null || YCal == null) {
                return;
            }
            _calMethod = calMethod;
            PortNumberEnum xPort = XCal.CalPort;
            PortNumberEnum yPort = YCal.CalPort;
            XCal.UpdatePortBuffers(xPort, _calMethod);
            YCal.UpdatePortBuffers(yPort, _calMethod);
            // Buffers and terms are recreated on every call, so thru and isolation data already
            // collected are discarded when ports or method change.
            _thruBuffers = new ThruBuffers(xPort, yPort, SParamData, false);
            _isolBuffers = new IsolationBuffers(xPort, yPort, SParamData);
            _thruTerms = new ThruTerms(xPort, yPort, SParamData, false);
            _isolTerms = new IsolationTerms(xPort, yPort, SParamData);
        }

        public override void PerformCal() {
            UpdateCoeffBuffers();
            XCal.PerformCal();
            // The thru standard's model picks the solution: a characterized (complex) thru uses
            // its S-parameter model, otherwise only its length is used.
            bool isComplex = _thruBuffers.IsComplexModel(CalMeasurementType.Thru);
            if (isComplex) {
                PerformCalWithComplexThru();
            }
            else {
                PerformCalWithSimpleThru();
            }
            if (IncludeIsolation) {
                PerformIsolation();
            }
        }

        public override void PerformCorrection(int start, int stop) {
            // A stop past the current point count triggers AppFreqChanged and is clamped to the
            // last point, e.g. NPoints 201 and stop 250 gives stop 200.
            if (stop >= NPoints) {
                AppFreqChanged();
                stop = NPoints - 1;
            }
            if (IncludeIsolation) {
                RF1P2PCorrectionWithIsolation(start, stop);
            }
            else {
                RF1P2PCorrectionNoIsolation(start,stop);
            }
        }

        private void PerformIsolation() {
            // The isolation term is the raw transmission measured with the isolation standards,
            // copied point by point so it can be subtracted in correction.
            List<FloatComplex> exyx = _isolTerms.EXyx;
            List<FloatComplex> tyx = _isolBuffers.Tyx;
            for(int i=0; i < NPoints; ++i) {
                exyx[i] = new FloatComplex(tyx[i].Real, tyx[i].Imag);
            }
        }
        private void PerformCalWithComplexThru() {
            FloatComplex[] model11 = _thruBuffers.ModelS11Out(CalBuffers.m_FreqAdjusted);
            FloatComplex[] model12 = _thruBuffers.ModelOut(CalMeasurementType.Thru, CalBuffers.m_FreqAdjusted);
            FloatComplex[] model21 = _thruBuffers.ModelOut(CalMeasurementType.Thru, CalBuffers.m_FreqAdjusted);
            FloatComplex[] model22 = _thruBuffers.ModelS11Out(CalBuffers.m_FreqAdjusted);
            List<FloatComplex> txx = _thruBuffers.Txx;
            List<FloatComplex> tyx = _thruBuffers.Tyx;
            List<FloatComplex> epyl = _thruTerms.EPyL;
            List<FloatComplex> etyx = _thruTerms.ETyx;
            List<FloatComplex> edx = ((IOnePort)XCal).PortTerms.EDx;
            List<FloatComplex> epxs = ((IOnePort)XCal).PortTerms.EpxS;
            List<FloatComplex> exx = ((IOnePort)XCal).PortTerms.ETxx;
            
            for (int i = 0; i < NPoints; ++i) {
                DoubleComplex scale, s12s21, sMloadS11Term, numerator, denominator;
                // Per point: the model's determinant S11·S22 − S21·S12, with sM = Txx − EDx being
                // the thru reflection minus directivity.
                s12s21 = (DoubleComplex)(model11[i] * model22[i] - model21[i] * model12[i]);
                sMloadS11Term = (DoubleComplex)(model11[i] * epxs[i] - 1.0f);
                scale = (DoubleComplex)(txx[i] - edx[i]);
                // EPyL = (sM·(S11·EpxS − 1) + S11·ETxx) / (sM·(det·EpxS − S22) + det·ETxx); ETyx
                // uses the same denominator with numerator −S12·Tyx·ETxx.
                numerator = scale * sMloadS11Term + (DoubleComplex)(model11[i] * exx[i]);
                denominator = scale * (s12s21 * (DoubleComplex)epxs[i] - (DoubleComplex)model22[i]) + s12s21 * (DoubleComplex)exx[i];
                scale = numerator / denominator;
                epyl[i] = new FloatComplex(scale.Real, scale.Imag);
                numerator = (DoubleComplex)(-model12[i] * tyx[i] * exx[i]);
                scale = numerator / denominator;
                etyx[i] = new FloatComplex(scale.Real, scale.Imag);
            }
        }

        private void PerformCalWithSimpleThru() {
            double length = _thruBuffers.Length;
            List<FloatComplex> txx = _thruBuffers.Txx;
            List<FloatComplex> tyx = _thruBuffers.Tyx;
            List<FloatComplex> edx = ((IOnePort)XCal).PortTerms.EDx;
            List<FloatComplex> epxs = ((IOnePort)XCal).PortTerms.EpxS;
            List<FloatComplex> exx = ((IOnePort)XCal).PortTerms.ETxx;
            List<FloatComplex> epyl = _thruTerms.EPyL;
            List<FloatComplex> etyx = _thruTerms.ETyx;
            for(int i=0; i < NPoints; ++i) {
                // Electrical phase of the thru, θ = 2π·length·f / c. Thru = e^{jθ}, Thru2 =
                // e^{j2θ}, THRUn = e^{−j2θ}.
                double scale = 2 * Math.PI / CalConstants.Light_Speed * length * CalBuffers.m_FreqAdjusted[i];
                DoubleComplex Thru = new DoubleComplex(0.0, scale);
                Thru = NMathFunctions.Exp(Thru);
                scale = 2.0f * scale;
                DoubleComplex Thru2 = new DoubleComplex(0.0, scale);
                Thru2 = NMathFunctions.Exp(Thru2);
                scale = -scale;
                DoubleComplex THRUn = new DoubleComplex(0.0, scale);
                THRUn = NMathFunctions.Exp(THRUn);
                DoubleComplex sM = (DoubleComplex)(txx[i] - edx[i]);
                // sM / (ETxx + EpxS·sM) is the thru reflection corrected by the port-X one-port
                // terms; rotating it by e^{j2θ} removes the round-trip delay. For zero length all
                // phase factors are 1, so EPyL = sM/(ETxx + EpxS·sM).
                DoubleComplex numerator = sM / ((DoubleComplex) exx[i] + (DoubleComplex) epxs[i]*sM);
                DoubleComplex value = Thru2 * numerator;
                epyl[i] = new FloatComplex(value.Real, value.Imag);
                DoubleComplex scale1 = (DoubleComplex)(epxs[i] * epyl[i]);
                // ETyx = e^{jθ}·Tyx·(1 − EpxS·EPyL·e^{−j2θ}) divides out the mismatch between the
                // two port terms and the one-way thru delay.
                value = Thru * ((DoubleComplex)tyx[i]) * (1.0 - scale1 * THRUn);
                etyx[i] = new FloatComplex(value.Real, value.Imag);
            }
        }

        private void RF1P2PCorrectionWithIsolation(int start, int stop) {
            int[] freqMap = CalBuffers.m_freqMap;
            List<FloatComplex> Snnc = ((IOnePort)XCal).PortTerms.Snnc;
            List<FloatComplex> Syxc = _thruTerms.Syxc;
            List<FloatComplex> Snnr = ((IOnePort)XCal).PortTerms.Snnr;
            List<FloatComplex> Syxr = _thruTerms.Syxr;
            List<FloatComplex> edx = ((IOnePort)XCal).PortTerms.EDx;
            List<FloatComplex> exx = ((IOnePort)XCal).PortTerms.ETxx;
            List<FloatComplex> epxs = ((IOnePort)XCal).PortTerms.EpxS;
            List<FloatComplex> etyx = _thruTerms.ETyx;
            List<FloatComplex> exyx = _isolTerms.EXyx;
            for (int j = start; j <= stop; ++j) {
                // Raw and corrected data are indexed by the display point j, while the error terms
                // are indexed by the calibration point freqMap[j].
                int i = freqMap[j];
                // Reflection correction: sC = (raw − EDx)/ETxx, and the corrected value is sC/(1 +
                // sC·EpxS). With EDx = 0, ETxx = 1 and EpxS = 0 the raw value passes through
                // unchanged.
                FloatComplex sC = (Snnr[j] - edx[i]) / exx[i];
                FloatComplex di = 1.0f + sC * epxs[i];
                FloatComplex Sxyc = sC / di;
                // Transmission has the isolation leakage EXyx subtracted, is scaled by the
                // tracking term ETyx, and is divided by the same mismatch factor di as the
                // reflection.
                FloatComplex tm = (Syxr[j] - exyx[i]) / etyx[i];
                FloatComplex sD = tm / di;
                Snnc[j] = Sxyc;
                Syxc[j] = sD;
            }
        }

        private void RF1P2PCorrectionNoIsolation(int start, int stop) {
            int[] freqMap = CalBuffers.m_freqMap;
            List<FloatComplex> Snnc = ((IOnePort)XCal).PortTerms.Snnc;
            List<FloatComplex> Syxc = _thruTerms.Syxc;
            List<FloatComplex> Snnr = ((IOnePort)XCal).PortTerms.Snnr;
            List<FloatComplex> Syxr = _thruTerms.Syxr;
            List<FloatComplex> edx = ((IOnePort)XCal).PortTerms.EDx;
            List<FloatComplex> exx = ((IOnePort)XCal).PortTerms.ETxx;
            List<FloatComplex> epxs = ((IOnePort)XCal).PortTerms.EpxS;
            List<FloatComplex> etyx = _thruTerms.ETyx;
            for (int j = start; j <= stop; ++j) {
                int i = freqMap[j];
                FloatComplex sC = (Snnr[j] - edx[i]) / exx[i];
                FloatComplex di = 1.0f + sC * epxs[i];
                FloatComplex Sxyc = sC / di;
                // Same as the isolation path except that no leakage term is subtracted from the
                // raw transmission.
                FloatComplex tm = (Syxr[j]) / etyx[i];
                FloatComplex sD = tm / di;
                Snnc[j] = Sxyc;
                Syxc[j] = sD;
            }
        }

        public override void UpdateBufferSize(int size) {
            XCal.UpdateBufferSize(size);
            YCal.UpdateBufferSize(size);
            _thruBuffers.Size = size;
            _isolBuffers.Size = size;
        }

        public override void UpdateNPoints(int numOfPoints) {
            // NPoints is set here before the sub-calibrations, because PerformCal and
            // PerformCorrection use it as the loop bound for all of the term lists.
            NPoints = numOfPoints;
            XCal.UpdateNPoints(numOfPoints);
            YCal.UpdateNPoints(numOfPoints);
        }

        public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff) {
            XCal.UpdateCoeffBuffers(coeff);
            YCal.UpdateCoeffBuffers(coeff);
            _thruTerms.RFCoeffs = coeff;
            _isolTerms.RFCoeffs = coeff;
        }

        public override List<ErrorTerms> GetErrorTerms() {
            // XCal's terms come first, then the thru terms, then the isolation terms only while
            // isolation is on.
            List<ErrorTerms> terms = XCal.GetErrorTerms();
            terms = terms.Concat(_thruTerms.ErrorTerms).ToList();
            if (IncludeIsolation) {
                terms = terms.Concat(_isolTerms.ErrorTerms).ToList();
            }
            return terms;
        }

        public IPortTerms PortTerms {
            get { return ((IOnePort)XCal).PortTerms; }
        }

        public ThruTerms ThruTerms {
            get { return _thruTerms; }
        }

        public IsolationTerms IsolTerms {
            get { return _isolTerms; }
        }
    }
}
