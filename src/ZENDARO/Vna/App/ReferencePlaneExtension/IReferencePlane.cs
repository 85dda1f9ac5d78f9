/*
 * Reference plane extension: reference ports, line media setup, RF calibrator, an IsApplied flag,
 * rotation calculate and clear, plane clear, and automatic referencing from a trace. It adds
 * PropVelocityChangedEvent to the ActionNeededEvent it inherits.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Traces;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.Vna.App.LineMediaSetup;

namespace ZENDARO.Vna.App.ReferencePlaneExtension
{
    public interface IReferencePlane : ZENDARO.VnaApp.Actions.INotifyAction 
    {
        /// <summary>
        /// A list of reference ports that holds information for each reference
        /// </summary>
        List<IReferencePort> ReferencePorts { get; set; }

        ILineMediaSetup LineMediaSetup { get; }

        IRFCalibrator RFCal { get; }

        bool IsApplied { get; }

        void CalculateRotation();

        void RotateClear();

        void ClearReferencePlane();

        void AutoReference(ITrace trace);

        event EventHandler PropVelocityChangedEvent;
    }
}
