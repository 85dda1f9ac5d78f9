/*
 * Performs a full two-port correction by combining two one-path sub calibrations, XCal and YCal,
 * each cast to IOnePathTwoPorts so that its port, thru and isolation error-term arrays can be
 * read. Measurements, kit values, char data and clear requests are routed by port: the combined
 * CalPort goes to both sub cals, and any other port goes to the sub cal whose driven port matches.
 * PerformCal runs both sub cals and then zeroes their raw S-parameter arrays. PerformCorrection
 * normalizes the raw readings with the sub cals' error terms, solves a 2x2 system at each point,
 * and writes the corrected S11, S21, S12 and S22 back into the sub cals. Both sub cals must be set
 * before any member other than the two setters, IncludeIsolation and UpdatePortBuffers is called.
 */
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// This class perform full two port cal
    /// </summary>
    internal class CalFullTwoPorts:CalBase
    {
        /// <summary>
        /// X cal
        /// </summary>
        private IIRfCalCore _XCal;
        
        /// <summary>
        /// Y cal
        /// </summary>
        private IIRfCalCore _YCal;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rfCalInput">Raw cal input</param>
        /// <param name="calBuffers"> Calibrated coefficients</param>
        internal CalFullTwoPorts(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers)
            : base(rfCalInput, calBuffers)
        {
            //update error term type
            ErrorModel = CalType.FullTwoPort;
        }

        /// <summary>
        /// Get/set X cal
        /// </summary>
        internal IIRfCalCore XCal
        {
            get { return _XCal; }
            set
            {
                // Setting a sub cal re-links the buffers at once, but that call does nothing until
                // the other sub cal is also set, so the pair can be assigned in either order.
                _XCal = value;
                UpdatePortBuffers(CalPort, CalMethod);
            }
        }

        /// <summary>
        /// Get/set Y cal
        /// </summary>
        internal IIRfCalCore YCal
        {
            get { return _YCal; }
            set
            {
                // Whichever of the two setters runs last is the one that actually updates the
                // buffers of both sub cals.
                _YCal = value;
                UpdatePortBuffers(CalPort, CalMethod);
            }
        }

        /// <summary>
        /// Include isolation
        /// </summary>
        public override bool IncludeIsolation
        {
            get { return base.IncludeIsolation; }
            set
            {
                // The flag is stored on the base and pushed only to the sub cals that exist now,
                // so a sub cal assigned later does not pick it up until this setter runs again.
                base.IncludeIsolation = value;
                if (XCal != null)
                {
                    XCal.IncludeIsolation = value;
                }

                if (YCal != null)
                {
                    YCal.IncludeIsolation = value;
                }
            }
        }

        /// <summary>
        /// Perform correction
        /// </summary>
        /// <param name="start">Starting point</param>
        /// <param name="stop">stoping point</param>
        public override void PerformCorrection(int start, int stop)
        {
            //for special cases, update numoffpoints
            if (stop >= NPoints)
            {
                // A stop past the end refreshes the frequency setup first, and NPoints is read
                // again afterwards, so the clamp uses whatever count that call leaves. Example:
                // with NPoints 201 and stop 250, stop becomes 200 if the count is unchanged.
                AppFreqChanged();
                stop = NPoints - 1;
            }

            // Both paths share the same solve and differ only in whether the crosstalk term EXyx
            // is subtracted from the raw transmission readings.
            if (IncludeIsolation)
            {
                PerformCorrectionWithIsolation(start, stop);
            }
            else
            {
                PerformCorrectionNoIsolation(start, stop);
            }
        }
        private void PerformCorrectionWithIsolation(int start, int stop)
        {
            // The map takes a trace point index to the index of its error terms, so raw and
            // corrected arrays are indexed by i while every error-term array is indexed by c.
            int[] map = CalBuffers.m_freqMap;
			
            // Corrected results go into the sub cals' Snnc and Syxc arrays: XCal holds S11 and
            // S21, and YCal holds S22 and S12.
            IList<FloatComplex> arr_x11 = ((IOnePathTwoPorts)XCal).PortTerms.Snnc;
            IList<FloatComplex> arr_x21 = ((IOnePathTwoPorts)XCal).ThruTerms.Syxc;
            IList<FloatComplex> arr_y22_1 = ((IOnePathTwoPorts)YCal).PortTerms.Snnc;
            IList<FloatComplex> arr_y12 = ((IOnePathTwoPorts)YCal).ThruTerms.Syxc;
            
            // Raw measured values are the input of the solve; PerformCal zeroes them after
            // calibrating.
            IList<FloatComplex> m_xdu_S11 = ((IOnePathTwoPorts)XCal).PortTerms.Snnr;
            IList<FloatComplex> m_xdu_S21 = ((IOnePathTwoPorts)XCal).ThruTerms.Syxr;
            IList<FloatComplex> m_ydu_S22 = ((IOnePathTwoPorts)YCal).PortTerms.Snnr;
            IList<FloatComplex> m_ydu_S12 = ((IOnePathTwoPorts)YCal).ThruTerms.Syxr;

            // EDx is subtracted from each reflection reading and ETxx divides it, EXyx is
            // subtracted from each transmission reading and ETyx divides it, and EpxS and EPyL
            // enter the 2x2 matrix below.
            IList<FloatComplex> x_ed = ((IOnePathTwoPorts)XCal).PortTerms.EDx;
            IList<FloatComplex> x_et = ((IOnePathTwoPorts)XCal).PortTerms.ETxx;
            IList<FloatComplex> x_es = ((IOnePathTwoPorts)XCal).PortTerms.EpxS;
            IList<FloatComplex> x_x21_et = ((IOnePathTwoPorts)XCal).ThruTerms.ETyx;
            IList<FloatComplex> x_x21_el = ((IOnePathTwoPorts)XCal).ThruTerms.EPyL;
            IList<FloatComplex> x_x21_xt = ((IOnePathTwoPorts)XCal).IsolTerms.EXyx;
            IList<FloatComplex> y_ed = ((IOnePathTwoPorts)YCal).PortTerms.EDx;
            IList<FloatComplex> y_et = ((IOnePathTwoPorts)YCal).PortTerms.ETxx;
            IList<FloatComplex> y_es = ((IOnePathTwoPorts)YCal).PortTerms.EpxS;
            IList<FloatComplex> y_x21_et = ((IOnePathTwoPorts)YCal).ThruTerms.ETyx;
            IList<FloatComplex> y_x21_el = ((IOnePathTwoPorts)YCal).ThruTerms.EPyL;
            IList<FloatComplex> y_x21_xt = ((IOnePathTwoPorts)YCal).IsolTerms.EXyx;

            for (int i = start; i <= stop; i++)
            {
                int c = map[i];
                // Example: raw S11 0.6, EDx 0.1 and ETxx 0.5 give a normalized S11 of (0.6 - 0.1)
                // / 0.5 = 1.0.
                FloatComplex m_xdu_s11_lin = (m_xdu_S11[i] - x_ed[c])/x_et[c];
                FloatComplex m_ydu_s12_lin = (m_ydu_S12[i] - y_x21_xt[c])/y_x21_et[c];
                FloatComplex m_xdu_s21_lin = (m_xdu_S21[i] - x_x21_xt[c])/x_x21_et[c];
                FloatComplex m_ydu_s22_lin = (m_ydu_S22[i] - y_ed[c])/y_et[c];

                // The four factors form G = [[1 + s11*EpxS, EPyL*s12], [EPyL*s21, 1 + s22*EpxS]],
                // using each side's own source and load terms; the corrected parameters are
                // Cramer's rule ratios against det G.
                FloatComplex factor1 = m_xdu_s11_lin*x_es[c] + 1.0f;
                FloatComplex factor2 = y_x21_el[c]*m_ydu_s12_lin;
                FloatComplex factor3 = x_x21_el[c]*m_xdu_s21_lin;
                FloatComplex factor4 = m_ydu_s22_lin*y_es[c] + 1.0f;

                // Example: with all source and load terms zero, G is the identity and detG is 1,
                // so each corrected value equals its normalized reading; S11 = det[[s11, s12], [0,
                // 1]] = s11.
                FloatComplex detG = Determinant2x2(factor1, factor2, factor3, factor4);
                // Each numerator puts the normalized readings in place of one row of G: [s11, s12]
                // as the first row gives S11 and as the second row gives S12, while [s21, s22]
                // gives S21 and S22 the same way.
                arr_x11[i] = Determinant2x2(m_xdu_s11_lin, m_ydu_s12_lin, factor3, factor4)/detG;
                arr_y12[i] = Determinant2x2(factor1, factor2, m_xdu_s11_lin, m_ydu_s12_lin)/detG;
                arr_x21[i] = Determinant2x2(m_xdu_s21_lin, m_ydu_s22_lin, factor3, factor4)/detG;
                arr_y22_1[i] = Determinant2x2(factor1, factor2, m_xdu_s21_lin, m_ydu_s22_lin)/detG;
            }
        }
        
        /// <summary>
        /// Same solve as PerformCorrectionWithIsolation, except that transmission readings are only
        /// divided by ETyx, with no crosstalk term subtracted, and IsolTerms is not read.
        /// </summary>
        private void PerformCorrectionNoIsolation(int start, int stop)
        {
            int[] map = CalBuffers.m_freqMap;

            IList<FloatComplex> arr_x11 = ((IOnePathTwoPorts)XCal).PortTerms.Snnc;
            IList<FloatComplex> arr_x21 = ((IOnePathTwoPorts)XCal).ThruTerms.Syxc;
            IList<FloatComplex> arr_y22_1 = ((IOnePathTwoPorts)YCal).PortTerms.Snnc;
            IList<FloatComplex> arr_y12 = ((IOnePathTwoPorts)YCal).ThruTerms.Syxc;

            IList<FloatComplex> m_xdu_S11 = ((IOnePathTwoPorts)XCal).PortTerms.Snnr;
            IList<FloatComplex> m_xdu_S21 = ((IOnePathTwoPorts)XCal).ThruTerms.Syxr;
            IList<FloatComplex> m_ydu_S22 = ((IOnePathTwoPorts)YCal).PortTerms.Snnr;
            IList<FloatComplex> m_ydu_S12 = ((IOnePathTwoPorts)YCal).ThruTerms.Syxr;

            IList<FloatComplex> x_ed = ((IOnePathTwoPorts)XCal).PortTerms.EDx;
            IList<FloatComplex> x_et = ((IOnePathTwoPorts)XCal).PortTerms.ETxx;
            IList<FloatComplex> x_es = ((IOnePathTwoPorts)XCal).PortTerms.EpxS;
            IList<FloatComplex> x_x21_et = ((IOnePathTwoPorts)XCal).ThruTerms.ETyx;
            IList<FloatComplex> x_x21_el = ((IOnePathTwoPorts)XCal).ThruTerms.EPyL;

            IList<FloatComplex> y_ed = ((IOnePathTwoPorts)YCal).PortTerms.EDx;
            IList<FloatComplex> y_et = ((IOnePathTwoPorts)YCal).PortTerms.ETxx;
            IList<FloatComplex> y_es = ((IOnePathTwoPorts)YCal).PortTerms.EpxS;
            IList<FloatComplex> y_x21_et = ((IOnePathTwoPorts)YCal).ThruTerms.ETyx;
            IList<FloatComplex> y_x21_el = ((IOnePathTwoPorts)YCal).ThruTerms.EPyL;

            for (int i = start; i <= stop; i++)
            {
                int c = map[i];
                FloatComplex m_xdu_s11_lin = (m_xdu_S11[i] - x_ed[c])/x_et[c];
                // Example: raw S21 0.8 with ETyx 0.5 gives 1.6.
                FloatComplex m_xdu_s21_lin = m_xdu_S21[i]/x_x21_et[c];
                FloatComplex m_ydu_s12_lin = m_ydu_S12[i]/y_x21_et[c];
                FloatComplex m_ydu_s22_lin = (m_ydu_S22[i] - y_ed[c])/y_et[c];

                FloatComplex factor1 = m_xdu_s11_lin*x_es[c] + 1.0f;
                FloatComplex factor2 = y_x21_el[c]*m_ydu_s12_lin;
                FloatComplex factor3 = x_x21_el[c]*m_xdu_s21_lin;
                FloatComplex factor4 = m_ydu_s22_lin*y_es[c] + 1.0f;

                FloatComplex detG = Determinant2x2(factor1, factor2, factor3, factor4);
                arr_x11[i] = Determinant2x2(m_xdu_s11_lin, m_ydu_s12_lin, factor3, factor4)/detG;
                arr_y12[i] = Determinant2x2(factor1, factor2, m_xdu_s11_lin, m_ydu_s12_lin)/detG;
                arr_x21[i] = Determinant2x2(m_xdu_s21_lin, m_ydu_s22_lin, factor3, factor4)/detG;
                arr_y22_1[i] = Determinant2x2(factor1, factor2, m_xdu_s21_lin, m_ydu_s22_lin)/detG;
            }
        }

        /// <summary>
        /// Calcualte det of a matrix
        /// </summary>
        /// <param name="c11">c11</param>
        /// <param name="c12">c12</param>
        /// <param name="c21">c21</param>
        /// <param name="c22">c22</param>
        /// <returns>determinant</returns>
        private FloatComplex Determinant2x2(FloatComplex c11, FloatComplex c12, FloatComplex c21, FloatComplex c22)
        {
            FloatComplex det;
            // Returns c11*c22 - c21*c12 for [[c11, c12], [c21, c22]]; example: 1, 2, 3, 4 gives 4
            // - 6 = -2.
            FloatComplex prod1 = c11 * c22;
            FloatComplex prod2 = c21 * c12;

            det = prod1 - prod2;

            return det;
        }

        /// <summary>
        /// Update port buffers
        /// </summary>
        /// <param name="calPort">Calibration port</param>
        /// <param name="calMethod">Calibration algorithm</param>
        /// <summary>
        /// The port a one-path sub cal drives, that of its reflection cal. The sub cal's own
        /// CalPort is the port selection it was last ordered with on its own (Port12 for a
        /// one-path two-port), so the standards are routed by this one.
        /// </summary>
        private static PortNumberEnum DrivenPort(IIRfCalCore oneWay)
        {
            // Only a CalOnePathTwoPorts whose own XCal is set reports that reflection cal's port;
            // any other sub cal, or one whose XCal is null, falls back to its own CalPort.
            var onePath = oneWay as CalOnePathTwoPorts;
            return onePath != null && onePath.XCal != null ? onePath.XCal.CalPort : oneWay.CalPort;
        }

        /// <summary>
        /// The calPort argument is not used: each sub cal is re-linked with its own CalPort, and
        /// only calMethod is stored and passed on.
        /// </summary>
        public override void UpdatePortBuffers(PortNumberEnum calPort, CalMethod calMethod)
        {
            //sub cals are not calibrated, then return
            if (XCal == null || YCal == null)
            {
                // Returning here also leaves _calMethod unchanged, so a method passed while a sub
                // cal is missing is not remembered.
                return;
            }

            _calMethod = calMethod;

            XCal.UpdatePortBuffers(XCal.CalPort, _calMethod);
            YCal.UpdatePortBuffers(YCal.CalPort, _calMethod);
        }

        /// <summary>
        /// Perform cal
        /// </summary>
        public override void PerformCal()
        {
            //get latest sub error terms
            UpdateCoeffBuffers();

            // X runs first, then Y; each sub cal calibrates on the data routed to it earlier
            // through CalDataIn, CalKitDataIn and SetCharData.
            XCal.PerformCal();
            YCal.PerformCal();

            //after doing the cal, the raw trace data is inside of the S-parameter arrays which are 
            //supposed to be used for processed trace data. It must be cleared to avoid confusion
            ClearRawSparameterData();
        }

        /// <summary>
        /// Clear raw trace measurements
        /// </summary>
        private void ClearRawSparameterData()
        {
            // The loop bound comes from XCal's raw S11 list and is used on all four lists, so the
            // other three must be at least that long.
            IList<FloatComplex> m_xdu_S11 = ((IOnePathTwoPorts)XCal).PortTerms.Snnr;
            IList<FloatComplex> m_xdu_S21 = ((IOnePathTwoPorts)XCal).ThruTerms.Syxr;
            IList<FloatComplex> m_ydu_S22 = ((IOnePathTwoPorts)YCal).PortTerms.Snnr;
            IList<FloatComplex> m_ydu_S12 = ((IOnePathTwoPorts)YCal).ThruTerms.Syxr;

            for (int i = 0; i < m_xdu_S11.Count; i++)
            {
                m_xdu_S11[i] = new FloatComplex(0.0, 0.0);
                m_xdu_S21[i] = new FloatComplex(0.0, 0.0);
                m_ydu_S22[i] = new FloatComplex(0.0, 0.0);
                m_ydu_S12[i] = new FloatComplex(0.0, 0.0);
            }
        }

        /// <summary>
        /// Clear the data in
        /// </summary>
        /// <param name="myStandard">Cal standard</param>
        /// <param name="myPort">Cal port</param>
        public override void ClearDataIn(CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            //if clear isolation, clear one port isol as well
            if (myStandard == CalMeasurementType.Isol)
            {
                // This sets the property rather than a field, so isolation is switched off on both
                // sub cals as well.
                IncludeIsolation = false;
            }
            // Routing: the combined CalPort reaches both sub cals; otherwise the first sub cal
            // whose driven port matches gets the request, and a port that matches none is dropped
            // without error.
            if(myPort == CalPort)
            {
                XCal.ClearDataIn(myStandard, myPort);
                YCal.ClearDataIn(myStandard, myPort);
            }
            else if(myPort == DrivenPort(XCal))
            {
                XCal.ClearDataIn(myStandard, myPort);
            }
            else if(myPort == DrivenPort(YCal))
            {
                YCal.ClearDataIn(myStandard, myPort);
            }
        }

        /// <summary>
        /// Put measurement data in for calibration
        /// </summary>
        /// <param name="myStandard">Cal standard</param>
        /// <param name="myPort">Port</param>
        public override void CalDataIn(CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            // Isolation data switches isolation correction on for this cal and both sub cals
            // before the measurement is routed, using the same port chain as ClearDataIn.
            if (myStandard == CalMeasurementType.Isol)
            {
                IncludeIsolation = true;
            }

            if(myPort == CalPort)
            {
                XCal.CalDataIn(myStandard, myPort);
                YCal.CalDataIn(myStandard, myPort);
            }
            else if(myPort == DrivenPort(XCal))
            {
                XCal.CalDataIn(myStandard, myPort);
            }
            else if(myPort == DrivenPort(YCal))
            {
                YCal.CalDataIn(myStandard, myPort);
            }
        }

        /// <summary>
        /// Update cal kit input
        /// </summary>
        /// <param name="myStandard">Standard</param>
        /// <param name="myParam">Model parameter</param>
        /// <param name="myPort">Port</param>
        /// <param name="myVal">Calue</param>
        public override void CalKitDataIn(CalMeasurementType myStandard, StdParam myParam, PortNumberEnum myPort, double myVal)
        {
            // Kit values follow the same port routing as CalDataIn, so a value for the combined
            // port updates the standards of both sub cals.
            if(myPort == CalPort)
            {
                XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
                YCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
            }
            else if(myPort == DrivenPort(XCal))
            {
                XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
            }
            else if(myPort == DrivenPort(YCal))
            {
                YCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
            }
        }

        /// <summary>
        /// Set user de-embedding data
        /// </summary>
        /// <param name="myStandard">Cal standard</param>
        /// <param name="myPort">Cal port</param>
        /// <param name="data">Char data</param>
        public override void SetCharData(CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
        {
            //interpolate char data
            List<DoubleComplex> interpolatedData = InterpolateCharData(data, CalBuffers._freqIndexes);

            // Unlike the other routing methods, these three checks are independent, so a port
            // equal to both CalPort and a sub cal's driven port reaches that sub cal from both
            // branches. Every receiver gets the same interpolated list instance.
            if(myPort == CalPort)
            {
                XCal.SetCharData(myStandard, myPort, interpolatedData);
                YCal.SetCharData(myStandard, myPort, interpolatedData);
            }

            if(myPort == DrivenPort(XCal))
            {
                XCal.SetCharData(myStandard, myPort, interpolatedData);
            }

            if(myPort == DrivenPort(YCal))
            {
                YCal.SetCharData(myStandard, myPort, interpolatedData);
            }
        }

        /// <summary>
        /// Update buffer size
        /// </summary>
        /// <param name="size">Buffer size</param>
        public override void UpdateBufferSize(int size)
        {
            XCal.UpdateBufferSize(size);
            YCal.UpdateBufferSize(size);
        }

        /// <summary>
        /// Update number of points
        /// </summary>
        /// <param name="numOfPoints">Number of points</param>
        public override void UpdateNPoints(int numOfPoints)
        {
            // NPoints is kept here as well because PerformCorrection clamps against this cal's own
            // count, not the sub cals' counts.
            NPoints = numOfPoints;

            XCal.UpdateNPoints(numOfPoints);
            YCal.UpdateNPoints(numOfPoints);
        }

        /// <summary>
        /// Update coefficients
        /// </summary>
        public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
        {
            // Both sub cals receive the same coefficient collection.
            XCal.UpdateCoeffBuffers(coeff);
            YCal.UpdateCoeffBuffers(coeff);
        }

        /// <summary>
        /// Get encapsulated error terms
        /// </summary>
        /// <returns>encapsulated error terms</returns>
        public override List<ErrorTerms> GetErrorTerms()
        {
            List<ErrorTerms> errors = XCal.GetErrorTerms();

            // Concat with ToList builds a new list holding XCal's terms first and YCal's after
            // them; the list XCal returned is not modified.
            errors = errors.Concat(YCal.GetErrorTerms()).ToList();

            return errors;
        }
    }
}
