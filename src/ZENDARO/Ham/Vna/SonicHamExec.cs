/*
 * Passes start, stop, hold and unhold requests to the sweep controller. It also runs hardware
 * operations whose outcome comes back through the OnRawInfoDisplayData event. The controller is
 * cast to ISonicSweepController in the constructor, so a controller of another type fails there.
 * The parameterless constructor leaves both the controller and the hardware interface null, and
 * every member that uses them then throws. Factory IF calibration reports its result
 * synchronously. Sensor zeroing reports through a one-shot handler when the controller signals
 * completion.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Vna.Events;
using ZENDARO.VnaApp;
using ZENDARO.VnaHam;
using SonicHWLib;
using ZENDARO.VnaHam.ManagedDspTypes;


namespace ZENDARO.Ham.Vna
{
   internal class SonicHamExec : IHamExec
   {
      EventHandler rawMessageHandler;
      public SonicHamExec(ISweepController sweepController)
      {
         SweepController = (ISonicSweepController)sweepController;
         SonicHW = SonicHWLibFactory.GetSonicHwInterface();
      }
      public SonicHamExec()
      {
      }

      ISonicSweepController SweepController { get; set; }
      ISonicHW SonicHW { get; set; }

      #region IHamExec Members

      /// <summary>
      /// The START_FUNCTION value is not forwarded. Every call starts the controller the same way,
      /// and Stop likewise ignores its argument.
      /// </summary>
      public void Start(DspConst.START_FUNCTION value)
      {
         SweepController.Start();
      }

      public void Stop(DspConst.STOP_FUNCTION value)
      {
         SweepController.Stop();
      }

      public void Hold()
      {
         SweepController.Hold();
      }

      public void UnHold()
      {
         SweepController.UnHold();
      }

      /// <summary>
      /// The IF gain calibration is saved whether the run passed or failed. Only then is an
      /// EndCalEventArgs carrying the pass or fail status raised to subscribers.
      /// </summary>
      public void StartFactoryIFCal()
      {
         EventArgs args;
         if (SonicHW.RunFactoryIFCal())
         {
            args = new EndCalEventArgs(VnaEnum.CalStatus.CalPass);
         }
         else
         {
            args = new EndCalEventArgs(VnaEnum.CalStatus.CalFail);
         }
         SonicHW.SaveIFGainCal();
         OnRawMessageHandler(this, args);
      }


      /// <summary>
      /// The completion handler is attached before zeroing starts, so an early completion is not
      /// missed. If the start call returns false, the handler is detached again and no completion
      /// event is raised.
      /// </summary>
      public bool ZeroSensor()
      {
         ((IPowerSensorController)SweepController).ZeroCompleteEvent += SonicHamExecZeroCompleteEvent;
         if (!((IPowerSensorController)SweepController).ZeroSensor())
         {
            ((IPowerSensorController)SweepController).ZeroCompleteEvent -= SonicHamExecZeroCompleteEvent;
            return false;
         }
         return true;
      }

      /// <summary>
      /// Detaches itself first, so each successful ZeroSensor call produces exactly one
      /// ZeroingCompletedEventArgs.
      /// </summary>
      void SonicHamExecZeroCompleteEvent(object sender, OneParamEventArg<bool> e)
      {
         ((IPowerSensorController)SweepController).ZeroCompleteEvent -= SonicHamExecZeroCompleteEvent;
         OnRawMessageHandler(this, new ZeroingCompletedEventArgs(e.Arg1));
         
      }
      #endregion

      #region event raiser methods

      /// <summary>
      /// With no subscribers the event is dropped silently.
      /// </summary>
      void FireRawMessageEvent(object sender, EventArgs e)
      {
         if (rawMessageHandler != null)
         {
            rawMessageHandler(sender, e);
         }
      }
      void OnRawMessageHandler(object sender, EventArgs e)
      {
         FireRawMessageEvent(sender, e);
      }

      /// <summary>
      /// Add and remove lock on the instance so concurrent subscriptions do not lose handlers.
      /// </summary>
      public event EventHandler OnRawInfoDisplayData
      {
         add
         {
            lock (this)
            {
               rawMessageHandler += value;
            }
         }
         remove
         {
            lock (this)
            {
               rawMessageHandler -= value;
            }
         }
      }



      #endregion
   }
}
