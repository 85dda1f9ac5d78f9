/*
 * Extends the core channel with application-level state: a map from application enum to
 * IApplication, the chosen type and current application, display and limit values, and title
 * settings. Concurrency is exposed directly. There is a lock object and an AutoResetEvent,
 * FinalDataEOS, alongside sweep control and wait methods. Changes are announced through events,
 * mostly carrying ThreeParamEventArgs; ReferenceImpedanceChangedEvent instead carries a
 * OneParamEventArg with the new double.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Core.Channels;
using ZENDARO.VnaApp.Events;
using ZENDARO.VnaApp.Sweeps;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Channels
{
    /// <summary>
    /// The base is written with its full namespace because inside ZENDARO.VnaApp.Channels the bare
    /// name IChannel would refer to this interface itself.
    /// </summary>
    public interface IChannel : ZENDARO.Core.Channels.IChannel
    {
        /// <summary>
        /// Applications are looked up per ApplicationEnum, so each enum value maps to at most one
        /// IApplication, as a dictionary requires.
        /// </summary>
        IDictionary<MTEnum.ApplicationEnum, IApplication> ApplicationObjects { get; }

        MTEnum.ApplicationEnum ApplicationType { get; set; }

        bool ChannelInSyncWithDSP { get; }

        MTEnum.ChannelEnum ChannelNumber { get; }

        MTEnum.ChannelStateEnum ChannelState { get; }

        /// <summary>
        /// This is a plain object exposed for lock statements. Threads touching channel state
        /// serialize only if they all lock this same instance.
        /// </summary>
        object ChannelSyncObject { get; }

        string ChannelTitle { get; set; }

        bool ChannelTitleMode { get; set; }

        IApplication CurrentApplication { get; }

        /// <summary>
        /// An AutoResetEvent lets one waiting thread through per Set and then resets. With two
        /// waiters, a single signal wakes only one of them.
        /// </summary>
        AutoResetEvent FinalDataEOS { get; }

        IHold Hold { get; }

        bool IsDisplay { get; }

        double MaxFreqAllow { get; }

        int MaxPointsAllow { get; }

        double MinFreqAllow { get; }

        ushort NumberOfDivision { get; set; }

        /// <summary>
        /// Equivalent of PVNA reference Record
        /// </summary>
        double ReferenceImpedance { get; set; }

        /// <summary>
        /// The property name is spelled TransmisionReflection, while its type,
        /// ITransmissionReflection, is itself an IApplication.
        /// </summary>
        ITransmissionReflection TransmisionReflection { get; }

        bool WFSCompleted { get; set; }

        void AutoScale();

        void RestartSweep();
        void WaitFullSweepAndInformListener();

        /// <summary>
        /// The Holistic setting change.
        /// </summary>
        void Commit();
        /// <summary>
        /// The SettingChanges for the channel.
        /// </summary>
        void SettingChanges();

        /// <summary>
        /// This overload adds an int count to the parameterless form.
        /// </summary>
        void WaitFullSweepAndInformListener(int count);
        void Run();

        #region Events
        event EventHandler ApplicationChangeEvent;

        event EventHandler<ThreeParamEventArgs<MTEnum.ChannelStateEnum>>
            ChannelStateChangeEvent;

        event EventHandler<ThreeParamEventArgs<string>> ChannelTitleChangeEvent;

        event EventHandler<ThreeParamEventArgs<bool>> ChannelTitleModeChangeEvent;

        event EventHandler<ThreeParamEventArgs<MTEnum.ChannelEnum>>
            FinalDataEndOfSweepEvent;

        event EventHandler<ThreeParamEventArgs<ushort>> NumberOfDivisionChangeEvent;

        /// <summary>
        /// This is the only event here using OneParamEventArg, so its handler signature differs
        /// from the others.
        /// </summary>
        event EventHandler<OneParamEventArg<double>> ReferenceImpedanceChangedEvent;
        #endregion Events
    }
}
