/*
 * Declares a settable RFCalView and DialogMode, plus an event carrying a VnaCalibrationSteps value
 * and a CalDeactivatedType.
 */
using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
	public interface IVnaCalibration 
    {
        IRFCal RFCalView { get; set; }

        CalModeType DialogMode { get; set; } 

		event EventHandler<TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType>> CalibrationDialogDeactivateEvent;
	}
}
