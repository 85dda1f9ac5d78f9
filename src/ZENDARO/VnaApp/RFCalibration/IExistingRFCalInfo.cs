using System.Collections.Generic;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// The existing calibration information, this class is used for querying returned while
    /// the user selects Calibrate: Method, or selects: Response-->Calibrate-->Response.
    /// So, this interface is largely used for API programmers.
    /// </summary>
    public interface IExistingRFCalInfo
    {
        /// <summary>
        /// Stored settings of the existing RF calibration. They are compared with the current sweep
        /// to decide whether the calibration still applies.
        /// </summary>
        VnaEnum.CalMethod CalMethod { get; set;}
        int CalPoints  { get; set;}
        VnaEnum.SweepTypeEnum CalSweepType  { get; set;}
        VnaEnum.CalMeasurementType ResponseType  { get; set;}
        VnaEnum.CalType CalType { get; set; }
        ICalPortUsed IsPortUsedInCal { get; set;}
        VnaEnum.LineType LineType { get; set;}
        PortNumberEnum PortSelection { get; set;}

        double RefImpedance { get; set; }
        double StartFrequency { get; set; }
        double StopFrequency { get; set; }
        double IFBW  { get; set;}
        float CalibratedTemperature  { get; set;}
        VnaEnum.PowerLevel SrcPower { get; set; }
        bool IsFlexCal { get; set; }
        /// <summary>
        /// True while the stored calibration is valid.
        /// </summary>
        bool CalValidStatus  { get; set; }
        /// <summary>
        /// Error terms that the calibration produced.
        /// </summary>
        List<VnaEnum.SparamSXPEnum> CalibratedTerms { get; set; }

        /// <summary>
        /// Scalar is used when  applyShort is called as well as calc_Thru
        /// </summary>
        bool IsScalar { get; set; }


        /// <summary>
        /// Include Receiver Isolation will be used in ApplySolt1..Apply Solt4 
        /// Whenever calculation occurs, the Reciver Calibration will be performed, however
        /// the Isolation will only be performed while Include receiver isolation flag is set
        /// </summary>
        bool IncludeIsolation { get; set; }
        
        string Model { get; set; }
        string SerialNumber { get; set; }
        /// <summary>
        /// Connector for each port from the calibration kit.
        /// </summary>
        Dictionary< PortNumberEnum, CalKitConst.ConnectorId> CalKitSetups { get; set; }

        // True Description in the table, Request Port is not a must
        bool IsMatch(string model, string serialNumber  );
    }
}
