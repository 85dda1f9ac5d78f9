using ZENDARO.Core.Channels;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.SysServices.SSEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VIP.App
{
    /// <summary>
    /// VIP application handling sweep control and preset of the video probe.
    /// </summary>
    internal class VIPApplication : AbstractApplication, IVIPApplication
    {
        private readonly IVipManager _vipManager;

        #region Constructor
        internal VIPApplication()
        {
            ApplicationType = ApplicationEnum.VIP;
            // The app starts in hold, so the probe is not started until Run sets the state to RUN.
            SweepState = HoldStateEnum.Hold;
            _vipManager = VipManager.GetInstance();            
        }
        #endregion

        #region Application Members        
        public HoldStateEnum SweepState { get; set; }

        /// <summary>
        /// Resume Sweeps from Hold State
        /// </summary>
        public override void ResumeSweep()
        {            
            // The probe is only driven while connected. The view is still notified either way, so
            // the UI state stays in step.
            if (_vipManager.ConnectionManager.ConnectionStatus == ConnectionStatus.Connected)
            {
                // Resuming follows the stored SweepState instead of always starting. A session
                // left in hold stays stopped.
                if (SweepState == HoldStateEnum.Run)
                    _vipManager.Start();
                else
                    _vipManager.Stop();
            }

            // Notify View the Run-Single Changes
            OnResumeSweep();
        }

        /// <summary>
        /// Hold Sweeps from Run State.
        /// </summary>
        public override void HoldSweep()
        {            
            // Stops the probe but leaves SweepState unchanged, so a later ResumeSweep restores the
            // state the session was in before.
            _vipManager.Stop();

            // Notify View the Run-Single Changes
            OnHoldSweep();
        }

        /// <summary>
        /// Preset Method
        /// </summary>
        public override void Preset()
        {                        
            _vipManager.ResetProbeStatus();
            OnPresetCompleted();
        }
        #endregion

        #region IVIPApplication Members
        /// <summary>
        /// Start the video probe and set the sweep state to run.
        /// </summary>
        public void Run()
        {
            // Start is called before the state changes to RUN, so the state only reads RUN after
            // the start call returns without throwing.
            _vipManager.Start();
            SweepState = HoldStateEnum.Run;
        }

        /// <summary>
        /// Stop the video probe and set the sweep state to hold.
        /// </summary>
        public void Hold()
        {
            _vipManager.Stop();
            SweepState = HoldStateEnum.Hold;
        }
        #endregion        
    }
}
