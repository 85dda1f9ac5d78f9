/*
 * Builds a one-path two-port calibration from a one-port sub-calibration on the X port, plus thru
 * and isolation buffers and terms that span the X and Y ports. Standards, kit values and
 * characterized data go to XCal first and then to the thru buffers, with isolation data handled
 * separately. YCal only supplies its port and receives port, size, point-count and coefficient
 * updates. UpdatePortBuffers must run with both sub-calibrations assigned before the other calls,
 * because it creates the buffer and term objects they use. PerformCal stores the measured thru as
 * the ETyx term, and PerformCorrection divides raw Syx by it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Interfaces;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class CalOnePathTwoPortsScalar : CalBase, IOnePathTwoPorts
    {
        private ThruBuffers _thruBuffers;
        private ThruTerms _thruTerms;
        private IsolationBuffers _isolBuffers;
        private IsolationTerms _isolTerms;
        private IIRfCalCore _xCal;
        private IIRfCalCore _yCal;

        internal CalOnePathTwoPortsScalar(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers)
            : base(rfCalInput, calBuffers)
        {

        }

        /// <summary>
        /// Assigning a sub-calibration does not rebuild the buffers, so UpdatePortBuffers has to be
        /// called afterwards.
        /// </summary>
        internal IIRfCalCore XCal
        {
            get
            {
                return _xCal;
            }

            set
            {
                _xCal = value;
            }
        }

        internal IIRfCalCore YCal
        {
            get
            {
                return _yCal;
            }

            set
            {
                _yCal = value;
            }
        }
        #region Calibration Management

        /// <summary>
        /// Every standard is cleared from the thru buffers. Only the isolation standard also turns
        /// IncludeIsolation off and clears the isolation buffers.
        /// </summary>
        public override void ClearDataIn(CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            // dispatch to x 1 port cal first
            XCal.ClearDataIn(myStandard, myPort);

            // then drill down to these buffers
            _thruBuffers.ClearDataIn(myStandard);

            if (myStandard == CalMeasurementType.Isol)
            {
                IncludeIsolation = false;
                _isolBuffers.ClearDataIn(myStandard);
            }
        }

        public override void CalDataIn(CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            // dispatch to x 1 port cal first
            XCal.CalDataIn(myStandard, myPort);

            // then drill down to these buffers
            _thruBuffers.CalDataIn(myStandard);

            // Loading isolation data is what makes GetErrorTerms append the isolation terms.
            if (myStandard == CalMeasurementType.Isol)
            {
                IncludeIsolation = true;
                _isolBuffers.CalDataIn(myStandard);
            }
        }

        public override void CalKitDataIn(CalMeasurementType myStandard, StdParam myParam, PortNumberEnum myPort, double myVal)
        {
            // dispatch to x 1 port cal first
            XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);

            // then drill down to these buffers
            _thruBuffers.CalKitDataIn(myStandard, myParam, myVal);
        }

        /// <summary>
        /// The same list reaches both targets, and the isolation buffers take no characterized
        /// data.
        /// </summary>
        public override void SetCharData(CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
        {
            // dispatch to x 1 port cal first
            XCal.SetCharData(myStandard, myPort, data);

            _thruBuffers.CalKitDataIn(myStandard, data);
        }

        /// <summary>
        /// Returns without changes until both sub-calibrations exist, so the earlier buffer
        /// objects, or null, stay in place.
        /// </summary>
        public override void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod)
        {
            // to avoid NullReferenceException
            if (XCal == null || YCal == null)
                return;

            _calMethod = calMethod;
            PortNumberEnum xPort = XCal.CalPort;
            PortNumberEnum yPort = YCal.CalPort;
            XCal.UpdatePortBuffers(xPort, _calMethod);
            YCal.UpdatePortBuffers(yPort, _calMethod);

            // several other assumptions about dut ports and calibration ports, so manage buffers:
            _thruBuffers = new ThruBuffers(xPort, yPort, SParamData, true);
            // Each call creates new buffer and term objects from the sub-calibrations' own ports.
            // Anything gathered in the previous objects is then no longer reachable from this
            // class.
            _isolBuffers = new IsolationBuffers(xPort, yPort, SParamData);
            _thruTerms = new ThruTerms(xPort, yPort, SParamData, true);
            _isolTerms = new IsolationTerms(xPort, yPort, SParamData);

        }

        public override void PerformCal()
        {
            // Coefficient buffers are refreshed before any term is computed.
            UpdateCoeffBuffers();

            // apply cal to x subcalibration
            XCal.PerformCal();

            // apply cal using internal thru, no embedded correction necessary
            PerformCalWithSimpleThru();
        }

        public override void PerformCorrection(int start, int stop)
        {
            // then perform live correction
            if (stop >= this.NPoints)
            {
                // A stop beyond the last point triggers AppFreqChanged and is then clamped. With
                // NPoints 201 and stop 250, correction runs up to index 200.
                AppFreqChanged();
                stop = NPoints - 1;
            }

            // apply correction for x 1 port cal
            XCal.PerformCorrection(start, stop);
            // The X one-port correction runs before the transmission term is corrected over the
            // same range.
            RF1P2PCorrection(start, stop);


        }

        #endregion

        #region helpers

        /// <summary>
        /// Copies the measured thru Tyx into ETyx point by point for indices 0 to NPoints−1, so
        /// both lists must hold at least NPoints entries.
        /// </summary>
        private void PerformCalWithSimpleThru()
        {
            // for thru2p1 cal, t21 is only needed for embedding
            //  also, Ref1 = 1.0 & Ref2 = b2/a1|a2!=0
            List<FloatComplex> tyx = _thruBuffers.Tyx;
            List<FloatComplex> etyx = _thruTerms.ETyx;

            for (int i = 0; i < NPoints; i++)
            {
                etyx[i] = tyx[i];
            }
        }

        /// <summary>
        /// Each app point i is corrected with the thru term at calibration index cal_vs_app[i]. For
        /// example, if cal_vs_app[5] is 2, syxc[5] becomes syxr[5] / etyx[2]. Only points start
        /// through stop are written.
        /// </summary>
        private void RF1P2PCorrection(int start, int stop)
        {
            int[] cal_vs_app = CalBuffers.m_freqMap;
            List<FloatComplex> syxc = _thruTerms.Syxc;
            List<FloatComplex> syxr = _thruTerms.Syxr;
            List<FloatComplex> etyx = _thruTerms.ETyx;
            int index;
            for (int i = start; i <= stop; i++)
            {
                index = cal_vs_app[i];
                syxc[i] = syxr[i] / etyx[index];
            }
        }

        #endregion

        #region IApplicationRFCal

        /// <summary>
        /// Needs UpdatePortBuffers to have created the thru and isolation buffers first; they are
        /// resized along with both sub-calibrations.
        /// </summary>
        public override void UpdateBufferSize(int size)
        {
            XCal.UpdateBufferSize(size);
            YCal.UpdateBufferSize(size);
            _thruBuffers.Size = size;
            _isolBuffers.Size = size;
        }

        public override void UpdateNPoints(int numOfPoints)
        {
            NPoints = numOfPoints;
            XCal.UpdateNPoints(numOfPoints);
            YCal.UpdateNPoints(numOfPoints);
        }

        /// <summary>
        /// One coefficient collection is handed to both sub-calibrations and both term objects.
        /// </summary>
        public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
        {
            XCal.UpdateCoeffBuffers(coeff);
            YCal.UpdateCoeffBuffers(coeff);
            _thruTerms.RFCoeffs = coeff;
            _isolTerms.RFCoeffs = coeff;
        }

        /// <summary>
        /// The order is XCal terms, then thru terms, then isolation terms, and isolation terms
        /// appear only once isolation data has been loaded.
        /// </summary>
        public override List<ErrorTerms> GetErrorTerms()
        {
            var terms = XCal.GetErrorTerms();
            terms = terms.Concat(_thruTerms.ErrorTerms).ToList();
            if (IncludeIsolation)
                terms = terms.Concat((_isolTerms.ErrorTerms)).ToList();
            return terms;
        }

        /// <summary>
        /// Exposes XCal's port terms. XCal must implement IOnePort, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public IPortTerms PortTerms
        {
            get
            {
                return ((IOnePort)XCal).PortTerms;
            }
        }

        #endregion

        #region IOnePathTwoPorts

        public ThruTerms ThruTerms
        {
            get
            {
                return _thruTerms;
            }
        }

        public IsolationTerms IsolTerms
        {
            get
            {
                return _isolTerms;
            }
        }

        #endregion

    }
}
