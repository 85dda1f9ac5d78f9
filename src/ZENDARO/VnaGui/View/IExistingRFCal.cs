/*
 * Declares a stored RF calibration and its settings: coefficients, response type, cal type,
 * method, line type, points, frequencies, IF bandwidth, temperature, source power, flex cal, mode,
 * validity, calibrated terms, scalar and isolation flags, and the cal kit per port. It also holds
 * a model and serial number with a device match check.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.VnaApp.CalKits.CalKitConst;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// ICloneable supplies Clone, and CloneSetting is a second copy call returning object. What
    /// each one copies is left to the implementation.
    /// </summary>
    public interface IExistingRFCal : ICloneable
    {
        IRFCalCoefficientCollection CalCoefficients { get; set; }
        
        CalMeasurementType ResponseType { get; set; }

        GuiEnum.CalType CalType { get; set; }

        CalMethod CalMethod { get; set; }

        LineType LineType { get; set; }

        /// <summary>
        /// Points, frequencies, IF bandwidth and temperature are held as strings, not numbers.
        /// </summary>
        string NumOfPoints { get; set; }

        string StartFreq { get; set; }

        string StopFreq { get; set; }

        string IFBW { get; set; }

        string Temperature { get; set; }

        PowerLevel SrcPower { get; set; }

        ZENDARO.Core.View.CoreGuiEnum.OnOffStatus FlexCal { get; set; }

        GuiEnum.CalMode CalMode { get; set; }

        /// <summary>
        /// gets or sets the calibration status: NotInterpolated, Valid or Invalid,
        /// the cal data is still used with a failed calibration but ignored if its not interpolated
        /// </summary>
        GuiEnum.CalValidStatus CalValidStatus { get; set; }


        List<SparamSXPEnum> CalibratedTerms { get; set; }

        bool IsScalar { get; set; }

        bool IncludeIsolation { get; set; }

        /// <summary>
        /// A Dictionary keyed by port, so each port has at most one connector.
        /// </summary>
        Dictionary<PortNumberEnum, ConnectorId> CalKitSetups { get; set; }

        object CloneSetting();

        string Model { get; set; }

        string SerialNumber { get; set; }

        /// <summary>
        /// IsDeviceMatch returns a bool, IsMatch stores one, and QueryDeviceMatchEvent carries no
        /// data.
        /// </summary>
        bool IsDeviceMatch();

        bool IsMatch { get; set; }

        event EventHandler QueryDeviceMatchEvent;
    }
}
