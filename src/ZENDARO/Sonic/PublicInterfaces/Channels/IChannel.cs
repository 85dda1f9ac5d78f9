/*
 * Contract for one channel, covering its title and title mode, division count, channel number, the
 * applications it exposes, point and frequency limits, sweep control, and saving or recalling its
 * setup with or without calibration. Change and end-of-sweep events carry ThreeParamEventArgs. A
 * lock object and an AutoResetEvent are exposed so outside threads can synchronize with the
 * channel's final data.
 */
using System;
using System.Threading;
using Sonic.PublicInterfaces.Channels.Application;
using Sonic.PublicInterfaces.Events;
using Sonic.PublicInterfaces.Globals;

namespace Sonic.PublicInterfaces.Channels
{
    public interface IChannel
    {
        event EventHandler<ThreeParamEventArgs<ushort>> NumberOfDivisionChangeEvent;
        event EventHandler<ThreeParamEventArgs<string>> ChannelTitleChangeEvent;
        event EventHandler<ThreeParamEventArgs<bool>> ChannelTitleModeChangeEvent;
        event EventHandler<ThreeParamEventArgs<ChannelEnum>> FinalDataEndOfSweepEvent;

        //Exposed for external thread synchronizatio
        object ChannelLock { get; }
        /// <summary>
        /// AutoResetEvent lets one waiting thread through per Set and then resets itself, so each
        /// signal wakes at most one waiter.
        /// </summary>
        AutoResetEvent FinalDataEOS { get; }

        string ChannelTitle { get; set; }
        bool ChannelTitleMode { get; set; }
        ChannelEnum ChannelNumber { get; }
        IApplication CurrentApplication { get; } //needed FinalData from outside
        ushort NumberOfDivision { get; set; }
        bool IsDisplay { get; }
        void AutoScale();

        IApplication TransmisionReflection { get; }

        int MaxPointsAllow { get; }
        double MinFreqAllow { get; }
        double MaxFreqAllow { get; }

        void RestartSweep();

        void WaitFullSweepAndInformListener();
        void WaitFullSweepAndInformListener(int count);
        bool WFSCompleted { get; set; }



        object ChannelSynchObject { get; }

        float ReferenceImpedance { get; }


        void SaveChannelSetupAndCal(String pathName);
        void RecallChannelSetupAndCal(String pathName);

        void SaveChannelSetup(String pathName);
        void RecallChannelSetup(String pathName);
        void Run();
        void Start();
        void Stop();
        void Restart();
    }
}
