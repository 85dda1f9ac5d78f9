using System;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Events;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.PowerCalibration
{
    // This would be named Calibrator, but that term conflicts with the RF calibrator
    // so that we use Controller
    // This class is the domain logics which noted as Business Logics
    public interface IPowerCalController : ZENDARO.VnaApp.Actions.INotifyAction
    {
        /// <summary>
        /// State moves through Idle, Run, Complete and Abort as described in PowerCalState.
        /// </summary>
        PowerCalState State { get;}
        PortNumberEnum CalibratingPort { get; }

        /// <summary>
        /// This is for displaying on the UI the calibration time
        /// </summary>
        Dictionary<PortNumberEnum, IExistingPowerCalInfo> CalInfo{   get;}

        /// <summary>
        /// Number of steps completed. Progress is also reported through
        /// PowerCalProgressUpdatedEvent.
        /// </summary>
        int PowerCalStepCompleted { get;}

        /// <summary>
        /// Main methods will be used after factory the IPowerCalibration: readonly property by factory
        /// </summary>
        /// <param name="portNumber"></param>
        /// <returns></returns>
        bool PrepareForPowerCal(PortNumberEnum portNumber );
        /// <summary>
        /// PrepareForPowerCal must return true for the port before RunPowerCal is called. The run
        /// ends in PowerCalCompleted or PowerCalAborted.
        /// </summary>
        void RunPowerCal();  // add measurement on PowerCalStepCompleted
        void AbortPowerCal();
        /// <summary>
        /// Erase raises PowerCalErased. Reset returns the controller to its initial state.
        /// </summary>
        void ErasePowerCal();
        void Reset();

        // Because loader need to preceed the power calibrator instantiation and recovery, therefore, it needs a refernce of power calibrator
        // to recover itself from Trace.Load - Load initiated -> RecallPowerCal -> Controller.RecallPowerCal ->reinstall to new created instance
        bool LoadPowerCalFromEEPROM();
        
        // power calibration is related to instastate, instaCal from PreSet
        // exportPowerCalibration from file save
        void ExportPowerCalibration(string destinationFolder );

        //Event notification
        event System.EventHandler< OneParamEventArg< PortNumberEnum >> PowerCalCompleted;
        event System.EventHandler PowerCalAborted;
        event System.EventHandler PowerCalErased;
        event System.EventHandler< OneParamEventArg<int> > PowerCalProgressUpdatedEvent;
        event System.EventHandler< OneParamEventArg<int> > ExportCompletedEvent;
    }
}
