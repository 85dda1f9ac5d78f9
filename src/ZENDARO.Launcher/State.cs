/*
 * Supervises the interface process with a state machine. It is driven by RemoteApplicationStub
 * messages, the process-exit event of RemoteApplicationProxy and an optional one-shot watchdog
 * timer. StateMachine forwards each event to the state in NextState, and that state may swap
 * NextState. In MessageDisptachState, a pending-shutdown message stops the timer and moves to
 * PendingGracefulAppShutdownState. The next process exit then restarts the application and returns
 * to MessageDisptachState. Heartbeat and started messages push the deadline back; if it elapses,
 * the application is killed and restarted.
 */
using System;
using System.Diagnostics;
using OpenNETCF.Timers;

namespace WELRETIX.Launcher
{
    internal abstract class State
    {
        /// <summary>
        /// Deadlines are these seconds times 1000. After a start, 10000 ms is added, so 60 becomes
        /// 70000 ms.
        /// </summary>
        protected const int WaitTimeStandardInSecond = 30;
        protected const int WaitTimeAfterAppStartInSecond = 60;

        protected State(StateMachine stateMachine)
        {
            StateMachine = stateMachine;
        }

        /// <summary>
        /// This is null for StateMachine itself, which passes null to the base constructor.
        /// </summary>
        protected StateMachine StateMachine;

        public abstract void OnBeginShutdownApplication();
        public abstract void OnEndShutdownApplicaiton();
        public abstract void AppStillAlive();
        public abstract void AppStarted();
        public abstract void WatchDogInvoke();
    }

    /// <summary>
    /// Launcher do nothing,  application is alive and working
    /// </summary>
    class IdleState : State
    {
        /// <summary>
        /// Every handler is empty, so all events are ignored while this state is current.
        /// </summary>
        public IdleState(StateMachine stateMachine) : base(stateMachine) { }
        public override void OnBeginShutdownApplication() { }
        public override void OnEndShutdownApplicaiton() { }

        public override void AppStillAlive() { }
        public override void AppStarted() { }
        public override void WatchDogInvoke() { }
    }

    /// <summary>
    /// Launcher received "graecefully shutdown application" event.
    /// wait until application shutdown
    /// </summary>
    class PendingGracefulAppShutdownState : State
    {
        public PendingGracefulAppShutdownState(StateMachine stateMachine) : base(stateMachine) { }

        public override void OnBeginShutdownApplication() { }
        /// <summary>
        /// Runs when the process exits after a pending-shutdown message. It starts the application
        /// again, allows 70000 ms before the watchdog fires, and resumes normal dispatch.
        /// </summary>
        public override void OnEndShutdownApplicaiton()
        {
            Trace.WriteLine("PendingGracefulAppShutdownState - Start Application +++");
            RemoteApplicationProxy.Start();
            StateMachine.ResetTimer(WaitTimeAfterAppStartInSecond * 1000 + 10000);
            StateMachine.NextState = StateMachine.StateRepository[StateMachine.StatesEnum.MessageDisptachState];
        }

        /// <summary>
        /// ResetTimer restarts the stopped timer here, but a timeout in this state does nothing.
        /// </summary>
        public override void AppStillAlive() { StateMachine.ResetTimer(WaitTimeStandardInSecond * 1000); }
        public override void AppStarted() { StateMachine.ResetTimer(WaitTimeAfterAppStartInSecond * 1000); }
        public override void WatchDogInvoke() { }
    }

    /// <summary>
    /// waiting message form application being on going
    /// </summary>
    class MessageDisptachState : State
    {
        public MessageDisptachState(StateMachine stateMachine) : base(stateMachine) { }

        public override void OnBeginShutdownApplication()
        {
            // Stopping the watchdog keeps it from killing the application while it shuts down. The
            // timer is null when heartbeat monitoring is off.
            if (StateMachine.WatchdogTimer != null)
            {
                Trace.WriteLine("MessageDispatchState - timer stopped");
                StateMachine.WatchdogTimer.Stop();
            }

            StateMachine.NextState = StateMachine.StateRepository[StateMachine.StatesEnum.PendingGracefulAppShutdonw];
        }
        public override void OnEndShutdownApplicaiton() { }

        public override void AppStillAlive() { StateMachine.ResetTimer(WaitTimeStandardInSecond * 1000); }
        public override void AppStarted() { Trace.WriteLine("MessageDispatchState - * App Started *"); StateMachine.ResetTimer(WaitTimeAfterAppStartInSecond * 1000); }
        /// <summary>
        /// Runs when the one-shot timer elapses before a heartbeat or start notice resets it. It
        /// kills the process, starts a new one and allows 70000 ms before the next check.
        /// </summary>
        public override void WatchDogInvoke()
        {
            Trace.WriteLine("MessageDispatchState - * timeout shutdown application *");
            RemoteApplicationProxy.ShutDown();
            Trace.WriteLine("MessageDispatchState - * restart application *");
            RemoteApplicationProxy.Start();
            StateMachine.ResetTimer(WaitTimeAfterAppStartInSecond * 1000 + 10000);
        }
    }

    /// <summary>
    /// application start up procedure is on going
    /// </summary>
    class PendingAppStartState : State
    {
        /// <summary>
        /// As in IdleState, every handler is empty.
        /// </summary>
        public PendingAppStartState(StateMachine stateMachine) : base(stateMachine) { }

        public override void OnBeginShutdownApplication() { }
        public override void OnEndShutdownApplicaiton() { }

        public override void AppStillAlive() { }
        public override void AppStarted() { }
        public override void WatchDogInvoke() { }
    }

    /// <summary>
    /// As a State itself, StateMachine offers the same handlers, and each override passes the call
    /// to NextState.
    /// </summary>
    internal class StateMachine : State
    {
        internal enum StatesEnum
        {
            MessageDisptachState,
            PendingGracefulAppShutdonw,
            PendingAppStart,
            Idle
        }

        private readonly RemoteApplicationStub _messageListener;
        public readonly Timer2 WatchdogTimer;

        public State NextState;
        public readonly System.Collections.Generic.Dictionary<StatesEnum, State> StateRepository;
        public bool ShutDownCanceled = true;


        public StateMachine(RemoteApplicationStub messageListener, bool heartBeatMonitorEnabled)
            : base(null)
        {
            _messageListener = messageListener;
            _messageListener.AppPendingShutdownEvent += MessageListenerAppPendingShutdownEvent;
            _messageListener.AppStartedEvent += MessageListenerAppStartedEvent;
            _messageListener.AppStillAliveEvent += MessageListenerAppStillAliveEvent;
            _messageListener.AppResetFailCounterEvent += MessageListenerAppResetFailCounterEvent;
            _messageListener.AppIncrementFailCounterEvent += MessageListenerAppIncrementFailCounterEvent;

            // The entry point passes false here. Pause and resume messages are then not
            // subscribed, and WatchdogTimer stays null, so every ResetTimer call and the states'
            // Stop call are skipped.
            if (heartBeatMonitorEnabled)
            {
                _messageListener.AppStillAliveEvent += MessageListenerAppStillAliveEvent;
                _messageListener.PauseHeartbeatMonitorEvent += MessageListenerPauseHeartbeatMonitorEvent;
                _messageListener.ResumeHeartbeatMonitorEvent += MessageListenerResumeHeartbeatMonitorEvent;
            }

            StateRepository = new System.Collections.Generic.Dictionary<StatesEnum, State> {
                {StatesEnum.Idle, new IdleState(this)},
                {StatesEnum.MessageDisptachState, new MessageDisptachState(this)},
                {StatesEnum.PendingAppStart, new PendingAppStartState(this)},
                {StatesEnum.PendingGracefulAppShutdonw, new PendingGracefulAppShutdownState(this)}
            };

            // Process exits reach the states through this static event, raised from
            // RemoteApplicationProxy's Exited handler.
            RemoteApplicationProxy.ApplicatonExitEvent += RemoteApplicationApplicatonExitEvent;

            NextState = StateRepository[StatesEnum.MessageDisptachState];

            if (heartBeatMonitorEnabled)
            {
                // AutoReset false makes the timer fire once per start. It fires again after
                // ResetTimer or a resume message restarts it. The first deadline is 70000 ms.
                WatchdogTimer = new Timer2(WaitTimeAfterAppStartInSecond * 1000 + 10000) { Enabled = true, AutoReset = false };
                WatchdogTimer.Elapsed += WatchdogTimerElapsed;
                WatchdogTimer.Start();
            }
        }

        void MessageListenerResumeHeartbeatMonitorEvent(object sender, EventArgs e)
        {
            if (WatchdogTimer == null) return;
            WatchdogTimer.Start();
        }

        void MessageListenerPauseHeartbeatMonitorEvent(object sender, EventArgs e)
        {
            if (WatchdogTimer == null) return;
            WatchdogTimer.Stop();
        }

        /// <summary>
        /// A timeout does something only in MessageDisptachState; the other states' handlers are
        /// empty.
        /// </summary>
        void WatchdogTimerElapsed(object sender, OpenNETCF.Timers.ElapsedEventArgs e)
        {
            WatchDogInvoke();
        }

        void MessageListenerAppIncrementFailCounterEvent(object sender, EventArgs e)
        {
            IncrementFailCounter();
        }

        /// <summary>
        /// The interface receives this counter as its argument on the next Start. For example,
        /// after two increments from zero it is started with "2".
        /// </summary>
        void IncrementFailCounter()
        {
            RemoteApplicationProxy.StartupFailCounter++;
        }

        void MessageListenerAppResetFailCounterEvent(object sender, EventArgs e)
        {
            ResetFailCounter();
        }

        void ResetFailCounter()
        {
            RemoteApplicationProxy.StartupFailCounter = 0;
        }

        void MessageListenerAppStillAliveEvent(object sender, EventArgs e)
        {
            AppStillAlive();
        }

        void MessageListenerAppStartedEvent(object sender, EventArgs e)
        {
            AppStarted();
        }

        void MessageListenerAppPendingShutdownEvent(object sender, EventArgs e)
        {
            OnBeginShutdownApplication();
        }

        void RemoteApplicationApplicatonExitEvent(object sender, EventArgs e)
        {
            OnEndShutdownApplicaiton();
        }

        public override void OnBeginShutdownApplication()
        {
            NextState.OnBeginShutdownApplication();
        }

        public override void OnEndShutdownApplicaiton()
        {
            NextState.OnEndShutdownApplicaiton();
        }

        public override void AppStillAlive()
        {
            NextState.AppStillAlive();
        }

        public override void AppStarted()
        {
            NextState.AppStarted();
        }

        public override void WatchDogInvoke()
        {
            NextState.WatchDogInvoke();
        }

        public void ResetTimer() { ResetTimer(0); }
        /// <summary>
        /// Stop then Start restarts the countdown. An interval of 0 or less keeps the current
        /// interval, which is what the parameterless overload relies on. AppStillAlive, for
        /// example, passes 30 * 1000 = 30000 ms.
        /// </summary>
        public void ResetTimer(int interval)
        {
            if (WatchdogTimer == null) return;
            if (interval > 0) WatchdogTimer.Interval = interval;
            WatchdogTimer.Stop();
            WatchdogTimer.Start();
        }
    }
}
