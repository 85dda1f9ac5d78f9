/*
 * Public contract of a calibration core. It loads standard measurements, kit values and
 * characterized data per standard and port, computes the cal, and corrects data over all points or
 * a start-stop range. It also handles frequency changes, line parameters and reference impedance.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Core;


namespace ZENDARO.VnaApp.Calibrations.Core {
    public interface IRfCalCore {
        bool IncludeIsolation
        {
            get; set;
        }
        double RefImpedance
        {
            get;set;
        }
        void PerformCal();
        void PerformCorrection();
        void PerformCorrection(int start, int stop);
        void AdjustFreqNow();
        void AppFreqChanged();
        void ClearDataIn(VnaEnum.CalMeasurementType myStandard, MTEnum.PortNumberEnum myPort);
        void CalDataIn(VnaEnum.CalMeasurementType myStandard, MTEnum.PortNumberEnum myPort);
        void CalKitDataIn(VnaEnum.CalMeasurementType myStandard, VnaEnum.StdParam myParam, MTEnum.PortNumberEnum myPort, double myVal);
        /// <summary>
        /// Both interpolation methods take an original and a new coefficient collection, in that
        /// order.
        /// </summary>
        void PerformInterpCal(IRFCalCoefficientCollection A_original, IRFCalCoefficientCollection B_new);
        void PerformFactoryInterpCal(IRFCalCoefficientCollection A_original, IRFCalCoefficientCollection B_new);
        void SetCharData(VnaEnum.CalMeasurementType myStandard, MTEnum.PortNumberEnum myPort, List<DoubleComplex> dcv);

        void SetCharFreq(List<double> charFreq);
        void LineParamsIn(double cutoffFreq, double dielectric);
        void ResetFreqBands();
        List<VnaEnum.ErrorTerms> GetErrorTerms();

    }
}
