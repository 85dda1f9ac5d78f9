/*
 * Declares the application-wide controller. It exposes read-only access to cal kits, markers,
 * diagnostics, preset, limits, save/recall and hold setup, plus several settable state flags.
 * Threads coordinate through SystemLock and the ResetCompleteEvent AutoResetEvent.
 * StartApplication, Preset and ExitApplication drive the lifecycle, and events report ALC unlevel,
 * menu changes, lock errors, preset state and messages.
 */
using System;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Limits;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.SaveRecall;
using ZENDARO.VnaApp.Sweeps;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp
{
    public interface IVnaControl
    {
        /// <summary>
        /// Read only access to the current the Application State.
        /// </summary>
        MTEnum.SystemStateEnum ApplicationState { get; }
        
        ICalKitAccess CalKitAccess { get; }

        /// <summary>
        /// This is a settable flag, so whoever starts initialization is also responsible for
        /// clearing it.
        /// </summary>
        bool InitializationPhase { get; set; }

        bool IsBlankFrequency { get; set; }

        /// <summary>
        /// It is get-only, so callers observe the exiting state but change it only through
        /// ExitApplication.
        /// </summary>
        bool IsExitingApp { get; }

        /// <summary>
        /// Track whether the preset command is queued to be executed or not
        /// </summary>
        bool IsPresetPending { get; set; }

        ISystemMarker Markers { get; }

        Diagnostics.IDiagnostics Diagnostics { get; }

        IPresetSetup PresetSetting { get; }

        /// <summary>
        /// Being an AutoResetEvent, one Set releases a single waiter. Code waiting for the reset
        /// from several threads must not expect all of them to wake.
        /// </summary>
        AutoResetEvent ResetCompleteEvent { get; }

        /// <summary>
        /// Flag to force the GUI to update it's bindings.
        /// </summary>
        bool ResetCompleteFlag { get; }

        MTEnum.PortNumberEnum SweepingPort { get; set; }

        ISystemLimitController SystemLimitController { get; }

        ISaveRecallHandler SaveRecallHandler { get; }

        IHoldConfiguration HoldSetup { get; }

        /// <summary>
        /// This is a plain object for lock statements; it only serializes callers that all lock
        /// this same instance.
        /// </summary>
        object SystemLock { get; }

        void ExitApplication();

        void Preset();

        /// <summary>
        /// The bool argument lets handlers learn the new unlevel state without reading any
        /// property.
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> AlcUnlevelOccuredEvent;

        event EventHandler<OneParamEventArg<string>> ChangeActiveMenuEvent;

        /// <summary>
        /// This event carries no data, so a handler learns only that it fired.
        /// </summary>
        event EventHandler DspWaitForPC;

        event EventHandler ExitApplicationRequest;

        event EventHandler<OneParamEventArg<string>> LockErrEvent;

        event EventHandler<OneParamEventArg<MTEnum.PresetStateEnum>> PresetStateChangeEvent;

        /// <summary>
        /// The handler receives a display info type with the message string so it can choose how to
        /// present it.
        /// </summary>
        event EventHandler<TwoParamEventArgs<MTEnum.DisplayInfoType, string>>
            VnaMessageEvent;

        /// <summary>
        /// StartApplication sits beside ExitApplication and the ExitApplicationRequest event, which
        /// mark the other end of the lifecycle.
        /// </summary>
        void StartApplication();
    }
}
