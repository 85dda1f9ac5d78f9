/*
 * One calibration module: tables of needed and completed measurements keyed by measurement type,
 * the base IRfCalCore, and settable sub-type, port, response type, scalar and thru-update
 * selectors. Its methods configure the needed table, clear the completed table, measure, mark or
 * clear one step, set up the cal kit from a reference impedance and line type, and commit changes.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;


namespace ZENDARO.VnaApp.RFCalibration {
    internal interface IRFCalBase {

        IDictionary<VnaEnum.CalMeasurementType, ICalMeasurementCollection> MeasurementsCompleted
        {
            get; set;
        }

        IDictionary<VnaEnum.CalMeasurementType, ICalMeasurementCollection> MeasurementsNeeded
        {
            get; set;
        }

        IRfCalCore BaseCal
        {
            get; set;
        }

        CalConst.CalTypeSubEnum SubCalType
        {
            get; set;
        }

        MTEnum.PortNumberEnum CalPort
        {
            get; set;
        }

        VnaEnum.CalMeasurementType ResponseType
        {
            get; set;
        }

        bool IsScalar
        {
            get; set;
        }

        bool IsThruUpdate
        {
            get; set;
        }
        void CommitChanges();
        void SetupCalKit(double refImpedance, VnaEnum.LineType lineType);
        void ClearMeasurementCompletedTable();
        /// <summary>
        /// Measure standard and port
        /// </summary>
        /// <param name="calPort"></param>
        /// <param name="measurement"></param>
        /// <returns>true:Standard has been measured;false:Standard not measured</returns>
        bool Measure(MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        /// <summary>
        /// SetMeasurementCompleted and ClearMeasurementStep take the same port and measurement pair
        /// as Measure, so a step is addressed the same way in all three.
        /// </summary>
        void SetMeasurementCompleted(MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
        void ConfigMeasurementNeededTable();
        /// <summary>
        /// Clear Measurement SetpState
        /// </summary>
        /// <param name="calPort"></param>
        /// <param name="measurement"></param>
        void ClearMeasurementStep(MTEnum.PortNumberEnum calPort, VnaEnum.CalMeasurementType measurement);
    }
}
