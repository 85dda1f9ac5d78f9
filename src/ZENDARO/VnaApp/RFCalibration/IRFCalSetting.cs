/*
 * Holds the calibration setup: method, type, line type, port selection, measurement type, and the
 * scalar, thru update, FlexCal and InstaCal flags. It also exposes port parameters and the thru
 * model. Most settable choices have a matching change event. IsThruUpdate and IsInstalCal have
 * none here.
 */
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Responses;
using System;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFCalSetting
    {
        VnaEnum.CalMethod CalMethod { get; set; }
        VnaEnum.CalType CalType { get; set; }
        VnaEnum.LineType LineType { get; set; }
        PortNumberEnum PortSelection { get; set; }
        VnaEnum.CalMeasurementType ResponseType { get; set; }
        bool IsScalar { get; set; }
        bool IsThruUpdate { get; set; }
        bool FlexCal { get; set; }
        ICalPortUsed IsPortUsedInCal { get; }
        bool IsInstalCal { get; set; }
        ICalPortCollection PortParams { get; }        
        IThruRecipModel ThruRecipParams { get; }

        /// <summary>
        /// A single commit call for the setting changes above.
        /// </summary>
        void CommitSettingChanges();
        event EventHandler CalMethodEvent;
        event EventHandler CalPortSelectionEvent;
        event EventHandler CalTypeEvent;
        event EventHandler LineTypeEvent;
	event EventHandler FlexCalEvent;
        event EventHandler ResponseTypeEvent;
        event EventHandler IsScalarChangedEvent;
    }
}
