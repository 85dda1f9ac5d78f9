/*
 * Combines two sub-calibrations, X and Y, into one reflection calibration covering both ports.
 * Data and kit calls are routed by port: the combined CalPort reaches both sub-calibrations,
 * otherwise only the one whose own CalPort matches receives the call, and a port matching neither
 * is ignored. Assigning either sub-calibration reruns UpdatePortBuffers, which acts only once both
 * are set. Calibration, correction, sizing, point and coefficient updates go to X and then to Y,
 * and the error terms list X's before Y's.
 */
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Core.Interfaces;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class CalTwoSubCals : CalBase
    {
        private IIRfCalCore _XCal;
        private IIRfCalCore _YCal;

        internal CalTwoSubCals(ICalCoreInput rfCalInput, CalSharedBuffers calBuffers)
            : base(rfCalInput, calBuffers)
        {
            ErrorModel = VnaEnum.CalType.ReflectionBothPort;
        }

        internal IIRfCalCore XCal
        {
            get
            {
                return _XCal;
            }

            // The first assignment, made while the other sub-calibration is still null, does
            // nothing beyond storing the value.
            set
            {
                _XCal = value;
                UpdatePortBuffers(CalPort, CalMethod);
            }
        }

        internal IIRfCalCore YCal
        {
            get
            {
                return _YCal;
            }

            set
            {
                _YCal = value;
                UpdatePortBuffers(CalPort, CalMethod);
            }
        }

        /// <summary>
        /// Forwards the flag only to sub-calibrations already assigned. One assigned later does not
        /// receive the current value through this setter.
        /// </summary>
        public override bool IncludeIsolation
        {
            get
            {
                return base.IncludeIsolation;
            }

            set
            {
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
        /// The same start and stop are passed to both sub-calibrations without a range check here.
        /// </summary>
        public override void PerformCorrection(int start,int stop)
        {
            XCal.PerformCorrection(start,stop);
          YCal.PerformCorrection(start, stop);
        }

        /// <summary>
        /// Each sub-calibration is updated on its own CalPort, and the calPort argument is not
        /// used.
        /// </summary>
        public override void UpdatePortBuffers(PortNumberEnum calPort, VnaEnum.CalMethod calMethod)
        {

            if (XCal == null || YCal == null)
                return;

            _calMethod = calMethod;
            XCal.UpdatePortBuffers(XCal.CalPort, _calMethod);
            YCal.UpdatePortBuffers(YCal.CalPort, _calMethod);

        }

        public override void PerformCal()
        {
            // Coefficient buffers are refreshed before either sub-calibration computes its terms.
            UpdateCoeffBuffers();

            XCal.PerformCal();
            YCal.PerformCal();

        }

        public override void ClearDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            // Going through the property setter also clears the flag in both sub-calibrations.
            if (myStandard == VnaEnum.CalMeasurementType.Isol)
                IncludeIsolation = false;

            // The early returns keep a port that matches CalPort from reaching a sub-calibration a
            // second time through the later checks.
            if (myPort == CalPort)
            {
                XCal.ClearDataIn(myStandard, myPort);
                YCal.ClearDataIn(myStandard, myPort);
                return;
            }

            if (myPort == XCal.CalPort)
            {
                XCal.ClearDataIn(myStandard, myPort);
                return;
            }

            if (myPort == YCal.CalPort)
            {
                YCal.ClearDataIn(myStandard, myPort);
            }
        }

        public override void CalDataIn(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort)
        {
            // Loading isolation sets the flag here and, through the setter, in both
            // sub-calibrations.
            if (myStandard == VnaEnum.CalMeasurementType.Isol)
                IncludeIsolation = true;

            if (myPort == CalPort)
            {
                XCal.CalDataIn(myStandard, myPort);
                YCal.CalDataIn(myStandard, myPort);
                return;
            }

            if (myPort == XCal.CalPort)
            {
                XCal.CalDataIn(myStandard, myPort);
                return;
            }

            if (myPort == YCal.CalPort)
            {
                YCal.CalDataIn(myStandard, myPort);
            }
        }

        /// <summary>
        /// Kit values follow the same port routing as measured data, but the isolation flag is left
        /// unchanged.
        /// </summary>
        public override void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, PortNumberEnum myPort, double myVal)
        {
            if (myPort == CalPort)
            {
                XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
                YCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
                return;
            }

            if (myPort == XCal.CalPort)
            {
                XCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
                return;
            }

            if (myPort == YCal.CalPort)
            {
                YCal.CalKitDataIn(myStandard, myParam, myPort, myVal);
            }
        }

        public override void SetCharData(VnaEnum.CalMeasurementType myStandard, PortNumberEnum myPort, List<DoubleComplex> data)
        {
            // Characterized data is interpolated onto the calibration frequency indexes once, and
            // the same list is shared by every recipient.
            List<DoubleComplex> tempDataVec = InterpolateCharData(data, CalBuffers._freqIndexes);
            // The three port checks are independent and have no returns, so a port matching more
            // than one condition hands the data to each matching sub-calibration.
            if (myPort == CalPort)
            {
                XCal.SetCharData(myStandard, myPort, tempDataVec);
                YCal.SetCharData(myStandard, myPort, tempDataVec);

            }

            if (myPort == XCal.CalPort)
            {
                XCal.SetCharData(myStandard, myPort, tempDataVec);

            }

            if (myPort == YCal.CalPort)
            {
                YCal.SetCharData(myStandard, myPort, tempDataVec);
            }

        }

        public override void UpdateBufferSize(int size)
        {
            XCal.UpdateBufferSize(size);
            YCal.UpdateBufferSize(size);
        }

        public override void UpdateNPoints(int numOfPoints)
        {
            NPoints = numOfPoints;
            XCal.UpdateNPoints(numOfPoints);
            YCal.UpdateNPoints(numOfPoints);
        }

        public override void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff)
        {
            XCal.UpdateCoeffBuffers(coeff);
            YCal.UpdateCoeffBuffers(coeff);
        }

        /// <summary>
        /// X's terms come first, then Y's, and this class adds no terms of its own.
        /// </summary>
        public override List<VnaEnum.ErrorTerms> GetErrorTerms()
        {
            var terms = XCal.GetErrorTerms();
            terms = terms.Concat(YCal.GetErrorTerms()).ToList();
            return terms;
        }
    }
}
