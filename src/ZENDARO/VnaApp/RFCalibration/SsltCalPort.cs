using ZENDARO.Core;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// This class stores all the state information needed to calibrate one of the 
    /// SSLT cal type ports
    /// </summary>
    internal class SsltCalPort : CalPort<ICalKit>, IICalPort<ICalKit>
    {
        internal SsltCalPort(ICalKitAccess calKitAccess, VnaEnum.LineType lineType, MTEnum.PortNumberEnum calPort, CalKitConst.ConnectorId defaultId, VnaEnum.ConnectorSex defaultSex)
            : base(calKitAccess, VnaEnum.CalMethod.SSLT, lineType, calPort, defaultId, defaultSex)
        {
        }

        /// <summary>
        /// Builds the proper measurement data into the cal itself.
        /// </summary>
        public void CalKitDataIn(IRfCalCore cal)
        {
            // All three standards are read without null checks, so a kit lacking a short or load
            // throws here.
            ICalKit kit = ConnectorInfo;

            // The order of the standard parameters sent to the engine is fixed here: length first,
            // then the four inductance terms mapped to Offset3, Offset2, Offset and Loss4.
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short1, VnaEnum.StdParam.Length, CalPortNum, kit.Short1.Length);
            // Inductance0 goes to Offset3 and Inductance3 to Loss4; Short2 and
            // Load below repeat it, so a change must be made to all three.
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short1, VnaEnum.StdParam.Offset3, CalPortNum, kit.Short1.Inductance0);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short1, VnaEnum.StdParam.Offset2, CalPortNum, kit.Short1.Inductance1);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short1, VnaEnum.StdParam.Offset, CalPortNum, kit.Short1.Inductance2);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short1, VnaEnum.StdParam.Loss4, CalPortNum, kit.Short1.Inductance3);

            // Second short uses the same parameter mapping as the first so the engine can treat
            // both alike.
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short2, VnaEnum.StdParam.Length, CalPortNum, kit.Short2.Length);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short2, VnaEnum.StdParam.Offset3, CalPortNum, kit.Short2.Inductance0);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short2, VnaEnum.StdParam.Offset2, CalPortNum, kit.Short2.Inductance1);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short2, VnaEnum.StdParam.Offset, CalPortNum, kit.Short2.Inductance2);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Short2, VnaEnum.StdParam.Loss4, CalPortNum, kit.Short2.Inductance3);

            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.Length, CalPortNum, kit.Load.Length);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadLength1, CalPortNum, kit.Load.Length1);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadLength2, CalPortNum, kit.Load.Length2);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadLength3, CalPortNum, kit.Load.Length3);
            // Capacitance numbering is shifted by one: Capacitance feeds LoadCapacitance0,
            // Capacitance1 feeds LoadCapacitance, and so on up to Capacitance3 feeding
            // LoadCapacitance2.
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadCapacitance0, CalPortNum, kit.Load.Capacitance);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadCapacitance, CalPortNum, kit.Load.Capacitance1);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadCapacitance1, CalPortNum, kit.Load.Capacitance2);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadCapacitance2, CalPortNum, kit.Load.Capacitance3);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.Offset3, CalPortNum, kit.Load.Inductance0);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.Offset2, CalPortNum, kit.Load.Inductance1);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.Offset, CalPortNum, kit.Load.Inductance2);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.Loss4, CalPortNum, kit.Load.Inductance3);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadImped, CalPortNum, kit.Load.LineImped);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Load, VnaEnum.StdParam.LoadRes, CalPortNum, kit.Load.Resistance);
        }

        /// <summary>
        /// Builds in thru parameters
        /// </summary>
        /// <param name="cal">Cal object</param>
        /// <param name="calPort">Calibration port</param>
        public void ThruDataIn(IRfCalCore cal, MTEnum.PortNumberEnum calPort)
        {
            var info = ConnectorInfo.Thru;
            // A kit with no thru definition sends nothing, leaving the engine's thru values as
            // they were.
            if (info == null) return;
            // Thru data is keyed by the port passed in, not this port's CalPortNum, so one kit can
            // describe the thru toward another port.
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Thru, VnaEnum.StdParam.L0, calPort, info.Length);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Thru, VnaEnum.StdParam.RefFreq, calPort, info.RefFreq);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Thru, VnaEnum.StdParam.LoadImped, calPort, info.Impedance);
            cal.CalKitDataIn(VnaEnum.CalMeasurementType.Thru, VnaEnum.StdParam.LineLoss, calPort, info.LineLoss);
        }


        /// <summary>
        /// Build in relevant line parameters
        /// </summary>
        /// <param name="cal"></param>
        public void LineParamDataIn(IRfCalCore cal)
        {
            // Only waveguide kits carry line parameters; coaxial kits send none.
            if (ConnectorInfo.WaveguideParams != null) cal.LineParamsIn(ConnectorInfo.WaveguideParams.CutOffFreq, 1);
        }

        /// <summary>
        /// Because this cal type can be open or short, this is the way to indicate 
        /// </summary>
        public VnaEnum.CalMeasurementType ResponseType { get; set; }
    }
}
