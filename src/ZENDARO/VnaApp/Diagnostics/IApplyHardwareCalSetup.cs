/*
 * Holds two settable bool flags, ApplyAlcCal and LevelStatusOn, each with a change event carrying
 * its new bool value.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.Diagnostics
{
    public interface IApplyHardwareCalSetup
    {
        bool ApplyAlcCal { get; set; }

        bool LevelStatusOn { get; set; }

        event EventHandler<OneParamEventArg<bool>> ApplyAlcChangeEvent;
        event EventHandler<OneParamEventArg<bool>> LevelStatusChangeEvent;
    }
}
