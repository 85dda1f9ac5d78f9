/*
 * Lists eighteen calibration information items in a fixed order, with MaxItem last. No values are
 * assigned, so each member's value is its position, starting at 0 for DateTime. MaxItem therefore
 * equals 18, the number of items before it.
 */
#region Using Directives

using System;
using System.Resources;

using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.SaveRecall;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum; 

#endregion

namespace ZENDARO.Vna.App.SaveRecall
{
    public enum CalInfoEnum
    {
        DateTime,
        InternalTemp,
        ValidCalWindow,
        CalType,
        CalMethod,
        CalLineType,
        CalKitPort1,
        CalKitPort2,
        Points,
        StartFreq,
        StopFreq,
        SourcePower,
        IFBW,
        Interpolation,
        AVGFactor,
        ReferencePlane1,
        ReferencePlane2,
        CalStatus,
        MaxItem,
    }
}
