/*
 * Calibration information fields in declared order, with status fields before frequency and sweep
 * settings; MaxItem, value 17, counts every field.
 */
namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public enum CalInfoOrder   
    { 
        Time = 0,
        TempInternal,
        CalValidWindow,
        CalValidWindowFahrenheit,
        CalStatus,
        CalType,
        CalMethod,
        CalPoints,

        FreqStart,
        FreqStop,
        CalLine,
        DutPort1,
        DutPort2,
        CalSweepType,
        SourcePower,
        IFBW,
        Interpolation,

        MaxItem
    }
}
