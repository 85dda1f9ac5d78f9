/*
 * A state machine for the VIP capture and analyze workflow, with one subclass per state. Each
 * subclass overrides only the events that mean something in that state. Base defaults do nothing,
 * return MS_ERROR, or handle connect and disconnect. States move by calling the switchStateTo
 * callback with a VipStateEnums value. The usual path runs from not-ready to Live on connect, to
 * WaitForCaptureCompleted on Capture, to CaptureAnalyze when capture finishes, then to
 * WaitForAnalyzingCompleted on Analyze and back to CaptureAnalyze. The IsConnected flag is static,
 * so every state instance shares it.
 */
using System;
using System.Diagnostics;

namespace ZENDARO.VIP.App
{
    public abstract class VipState
    {
        #region public interface

        /// <summary>
        /// Any state that does not override this moves to Live on connect, including LiveState
        /// itself and the waiting states.
        /// </summary>
        public virtual void Connected()
        {
            Trace.WriteLine("VipState.Connected()");

            IsConnected = true;
            SwitchStateTo(VipStateEnums.Live);
        }

        /// <summary>
        /// Any state that does not override this drops to NotReady. VipCaptureAnalyze overrides it
        /// and only clears the flag.
        /// </summary>
        public virtual void Disconnected()
        {
            Trace.WriteLine("VipState.Disconnected()");

            IsConnected = false;
            SwitchStateTo(VipStateEnums.NotReady);
        }

        public virtual void Live() { }

        /// <summary>
        /// Capture is rejected with MS_ERROR in every state except LiveState, and no transition
        /// happens.
        /// </summary>
        public virtual MS_CODE Capture()
        {
            Trace.WriteLine("VipState.Catpure()");
            return MS_CODE.MS_ERROR;
        }

        public virtual MS_CODE Analyze()
        {
            Trace.WriteLine("VipState.Analyze()");
            return MS_CODE.MS_ERROR;
        }

        public virtual void CaptureCompleted(Boolean isCompleted)
        {
            // "IsCompleted" means whether capture is completed or not caused by user to stop anytime
        }

        public virtual void AnalyzeCompleted(Boolean isCompleted)
        {
        }

        public virtual void LiveCompleted(Boolean isCompleted)
        {
        }

        /// <summary>
        /// No subclass overrides this, so loading files from any state moves to CaptureAnalyze.
        /// </summary>
        public virtual void LoadFiles()
        {
            SwitchStateTo.Invoke(VipStateEnums.CaptureAnalyze);
        }

        #endregion

        #region internal
        internal VipState(VipManager vipManager, Action<VipStateEnums> switchStateTo)
        {
            VipManager = vipManager;
            SwitchStateTo = switchStateTo;
        }

        protected VipManager VipManager;
        protected readonly Action<VipStateEnums> SwitchStateTo;
        /// <summary>
        /// The flag is static so it survives state switches. VipCaptureAnalyze.Live reads it to
        /// decide whether going live is allowed.
        /// </summary>
        protected static Boolean IsConnected = false;

        #endregion


    }


    internal class VipNotReadyState : VipState
    {

        public VipNotReadyState(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        public override void Connected()
        {
            Trace.WriteLine("VipNotReadyState.Connected()");

            IsConnected = true;
            SwitchStateTo(VipStateEnums.Live);
        }
    }

    internal class LiveState : VipState
    {
        public LiveState(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        public override void Live()
        {
            VipManager.LiveImp();
        }

        public override MS_CODE Capture()
        {
            Trace.WriteLine("LiveState.Capture");

            // The switch comes before CaptureImp so that a CaptureCompleted arriving during or
            // after the capture reaches the waiting state. LiveState would ignore it.
            SwitchStateTo.Invoke(VipStateEnums.WaitForCaptureCompleted);

            return VipManager.CaptureImp();
        }
    }

    internal class VipCaptureAnalyze : VipState
    {
        public VipCaptureAnalyze(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        public override MS_CODE Analyze()
        {
            Trace.WriteLine("VipCaptureAnalyze.Analyze()");

            // The switch comes before AnalyzeImp for the same reason, so AnalyzeCompleted reaches
            // the waiting state.
            SwitchStateTo.Invoke(VipStateEnums.WaitForAnalyzingCompleted);

            return VipManager.AnalyzeImp();
        }

        public override void Live()
        {
            Trace.WriteLine("VipCaptureAnalyze.Live()");

            // When disconnected, Live does nothing and the state stays CaptureAnalyze.
            if (IsConnected)
            {
                // Switching only changes the state. LiveImp then starts live work directly, the
                // same call LiveState.Live makes.
                SwitchStateTo(VipStateEnums.Live);

                // Call Live again after swithch to live state
                VipManager.LiveImp();
            }
        }

        /// <summary>
        /// Unlike the base, connecting here does not leave CaptureAnalyze, so the current captured
        /// or loaded result stays active.
        /// </summary>
        public override void Connected()
        {
            Trace.WriteLine("VipCaptureAnalyze.Connected()");
            IsConnected = true;
        }

        public override void Disconnected()
        {
            Trace.WriteLine("VipCaptureAnalyze.Disconnected()");

            // if there is no capture measurement, TCP Communication does not come in.
            IsConnected = false;
        }
    }

    internal class WaitForCaptureCompleted : VipState
    {
        public WaitForCaptureCompleted(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        public override void CaptureCompleted(bool isCompleted)
        {
            Trace.WriteLine("CaptureCompleted()");

            // The CaptureCore calls this function when Camera capturing is complete

            if (!isCompleted)
            {
                // A stopped or failed capture returns to Live, unless the manager's current state
                // is already LiveState.
                if (VipManager.CurrentState.GetType() != typeof(LiveState))
                {
                    SwitchStateTo(VipStateEnums.Live);
                }

                return;
            }

            SwitchStateTo.Invoke(VipStateEnums.CaptureAnalyze);
        }
    }

    internal class WaitForAnalyzeCompleted : VipState
    {
        public WaitForAnalyzeCompleted(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        /// <summary>
        /// isCompleted is not checked, so success and failure both return to CaptureAnalyze.
        /// </summary>
        public override void AnalyzeCompleted(Boolean isCompleted)
        {
            Trace.WriteLine("AnalyzeCompleted()");

            // AnalyzeCore calls this function when  Analyzation is complete
            SwitchStateTo(VipStateEnums.CaptureAnalyze);

        }
    }

    internal class WaitForSwitchToLiveCompleted : VipState
    {
        public WaitForSwitchToLiveCompleted(VipManager vipManager, Action<VipStateEnums> switchStateTo)
            : base(vipManager, switchStateTo)
        {

        }

        /// <summary>
        /// Any LiveCompleted call, whatever isCompleted is, returns to Live.
        /// </summary>
        public override void LiveCompleted(Boolean isCompleted)
        {
            // enable "Live" to start to capture the live image coming in Camera Motion 
            // Do some external state un-blocking after the Switching Completes
            SwitchStateTo.Invoke(VipStateEnums.Live);
        }
    }
}
