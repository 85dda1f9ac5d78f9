/*
 * Polls a temperature source on a timer and derives notifications from the readings.
 * TemperatureMonitor owns a System.Threading.Timer whose ticks call GetTemperature, which both
 * subclasses implement through ITemperatureHam.ReadTemperature. It raises TemperatureChangedEvent
 * only when a reading differs from the previous one. AbsoluteTempChange and RelativeTempChange
 * attach to that event only while they have subscribers of their own. The first turns readings
 * into limit warnings with hysteresis, the second into reports after a minimum change.
 * TemperatureAccess only reads the current value. Polling starts disabled and runs only after
 * EnableTemperaturePolling.
 */
using System;
using System.Threading;
using ZENDARO.Ham;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Events;


namespace ZENDARO.SysServices.TemperatureMonitors
{
	public class AbsoluteTempChange : IAbsoluteTempChange
	{
		protected float  upperTemperatureLimit = 200;
		protected float  lowerTemperatureLimit = -100;
		protected float  limitHysteresis;
		protected ITemperatureMonitor tempMonitor;

        /// <summary>
        /// Last reported state; a warning fires only when this state changes, so a temperature that
        /// stays high raises one TempTooHigh.
        /// </summary>
        protected SSEnum.TempWarningEnum tempStatus = SSEnum.TempWarningEnum.TempNormal;
		protected bool registeredFlag = false;

        protected event EventHandler< TwoParamEventArgs<float, SSEnum.TempWarningEnum>> warningTemperatureEvent;

		
		/// <summary>
		/// The numbers are checked before the monitor, so bad limits throw ArgumentException even
		/// with a null monitor. Equal limits are rejected as well, since any hysteresis of zero or
		/// more is then at least the span; for limits 0 and 80, hysteresis must be from 0 up to
		/// below 80.
		/// </summary>
		public AbsoluteTempChange (ITemperatureMonitor tempMonitor , float upperTempLimit, float lowerTempLimit, float limitHysteresis) 
		{
			if (upperTempLimit<lowerTempLimit || limitHysteresis <0 ||limitHysteresis>= (upperTempLimit - lowerTempLimit))
				throw new ArgumentException();
			if (tempMonitor == null) throw new ArgumentNullException();
			
			upperTemperatureLimit = upperTempLimit;
			lowerTemperatureLimit = lowerTempLimit;
			this.limitHysteresis = limitHysteresis;
			this.tempMonitor = tempMonitor;
		}
		
		/// <summary>
		/// Raise warning event if temperature is out of range
		/// </summary>
		protected void tempChanged(object sender, OneParamEventArg<float> e)
		{
			float currentTemperature = e.Arg1;

            // Without subscribers the reading is not evaluated and tempStatus stays as it was.
            if (warningTemperatureEvent != null)
            {
                // Limit checks come first, so a reading at or below the lower limit moves
                // TempTooHigh straight to TempTooLow with no TempNormal in between.
                if (currentTemperature >= upperTemperatureLimit && tempStatus!= SSEnum.TempWarningEnum.TempTooHigh )
                {
                    tempStatus = SSEnum.TempWarningEnum.TempTooHigh;
                    warningTemperatureEvent.Invoke(warningTemperatureEvent, new TwoParamEventArgs<float, SSEnum.TempWarningEnum>(currentTemperature, SSEnum.TempWarningEnum.TempTooHigh));
                }
                else if (currentTemperature <= lowerTemperatureLimit && tempStatus != SSEnum.TempWarningEnum.TempTooLow)
                {
                    tempStatus = SSEnum.TempWarningEnum.TempTooLow;
                    warningTemperatureEvent.Invoke(warningTemperatureEvent, new TwoParamEventArgs<float, SSEnum.TempWarningEnum>(currentTemperature, SSEnum.TempWarningEnum.TempTooLow));
                }
                else if (tempStatus == SSEnum.TempWarningEnum.TempTooHigh && currentTemperature < (upperTemperatureLimit - limitHysteresis))
                {
                    // Returning to normal needs the reading to clear the limit by the hysteresis:
                    // with upper 80 and hysteresis 5, 80 reports TempTooHigh, 77 keeps it, and
                    // 74.9 reports TempNormal.
                    tempStatus = SSEnum.TempWarningEnum.TempNormal;
                    warningTemperatureEvent.Invoke(warningTemperatureEvent, new TwoParamEventArgs<float, SSEnum.TempWarningEnum>(currentTemperature, SSEnum.TempWarningEnum.TempNormal));
                }
                else if (tempStatus == SSEnum.TempWarningEnum.TempTooLow && currentTemperature > (lowerTemperatureLimit + limitHysteresis))
                {
                    // With lower 0 and hysteresis 5, the state returns to TempNormal only once a
                    // reading is above 5.
                    tempStatus = SSEnum.TempWarningEnum.TempNormal;
                    warningTemperatureEvent.Invoke(warningTemperatureEvent, new TwoParamEventArgs<float, SSEnum.TempWarningEnum>(currentTemperature, SSEnum.TempWarningEnum.TempNormal));
                }
            }
		}
		

		public float UpperTemperatureLimit
		{
			get{return upperTemperatureLimit;}
			// Only the current lower limit is checked here; limitHysteresis is not compared with
			// the new span.
			set
			{
				if ( value <= lowerTemperatureLimit) 
					throw new InvalidOperationException("UpperTemperatureLimit must be bigger than lowerTemperatureLimit.");
				upperTemperatureLimit= value;	
			}
		}
		
		public float LowerTemperatureLimit
		{
			get{return lowerTemperatureLimit;}
			set
			{
				if (value >= upperTemperatureLimit) 
					throw new InvalidOperationException("LowerTemperatureLimit must be smaller than upperTemperatureLimit.");
				lowerTemperatureLimit= value;	
			}
		}
		
		public float LimitHysteresis
		{
			get{return limitHysteresis;}
			set
			{
				// Zero is accepted; the value must stay below the current span, for example below
				// 80 for limits 0 and 80.
				if (value <0 || value >= upperTemperatureLimit -  lowerTemperatureLimit)
					throw new InvalidOperationException("LimitHysteresis must be positive");
				limitHysteresis= value;	
			}
		}
		
		public float GetTemperature()
		{
			return tempMonitor.GetTemperature();
		}

        /// <summary>
        /// The first subscriber hooks tempChanged to the monitor and the last removal unhooks it;
        /// removing with no subscribers throws InvalidOperationException, and tempStatus is kept
        /// across unhooking.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<float, SSEnum.TempWarningEnum>> WarningTemperatureEvent
		{
			add
			{
				warningTemperatureEvent += value;
				if (!registeredFlag)
				{
					tempMonitor.TemperatureChangedEvent += tempChanged;		
					registeredFlag = true;
				}
			}
			remove
			{
				if (warningTemperatureEvent == null ) throw new InvalidOperationException();
				warningTemperatureEvent -= value;
				if (registeredFlag && warningTemperatureEvent == null )
				{
					tempMonitor.TemperatureChangedEvent -= tempChanged;
					registeredFlag = false;
				}
			}
		}
	}

	/// <summary>
	/// Shared polling logic; subclasses only supply GetTemperature.
	/// </summary>
	internal abstract class TemperatureMonitor : ITemperatureMonitor
	{
		/// <summary>
		/// Last reading passed on; it starts at 0, so a first reading of exactly 0 raises no change
		/// event.
		/// </summary>
		protected float Temperature;
		protected Timer Timer;
		protected ITemperatureHam TempHam;
		protected int TempPollingRateInMs = 1000;
		/// <summary>
		/// Tells TimerElapsed whether to re-arm; CreateTimer sets it to false during construction.
		/// </summary>
		protected bool TimerInEnableState = true;

		protected event EventHandler<OneParamEventArg<float>> temperatureChangedEvent;

		protected TemperatureMonitor(ITemperatureHam tempHam, int tempPollingRateInMs)
		{
			if (tempHam == null) throw new ArgumentNullException();
			if (tempPollingRateInMs <= 0) throw new ArgumentException();

			TempPollingRateInMs = tempPollingRateInMs;
			TempHam = tempHam;
			// Runs after the fields are set because the timer is built with TempPollingRateInMs.
			CreateTimer();
		}

		public abstract float GetTemperature();

		public int TemperaturePollingRateInMs
		{
			get{return TempPollingRateInMs;}
			set
			{
				if (value <= 0)
					throw new InvalidOperationException("tempPollingRateInMs must be positive");
				// An unchanged value does nothing; a new value restarts a running timer so the
				// next tick uses the new delay, and a stopped timer keeps the value for the next
				// EnableTemperaturePolling.
				if (TempPollingRateInMs != value)
				{
					TempPollingRateInMs = value;
					if (TimerInEnableState)
					{
						DisableTemperaturePolling();
						EnableTemperaturePolling();
					}
				}
			}
		}

		protected void CreateTimer()
		{
			// A due time of Timeout.Infinite keeps the timer from firing until
			// EnableTemperaturePolling.
			Timer = new Timer(TimerElapsed, this, Timeout.Infinite, TempPollingRateInMs);
			DisableTemperaturePolling();
		}

		/// <summary>
		/// Read the temperature and raise the changed event when it differs from the last reading
		/// </summary>
		protected void TimerElapsed(object stateInfo)
		{
			// Stopping the timer first keeps another tick from starting while this one reads the
			// sensor and runs handlers.
			Timer.Change(Timeout.Infinite, Timeout.Infinite);
			try
			{
				float currentTemperature = GetTemperature();
				// Only a changed reading is passed on, so subscribers see changes, not every poll.
				if (Temperature != currentTemperature)
				{
					Temperature = currentTemperature;
					if (temperatureChangedEvent != null)
					{
						temperatureChangedEvent.Invoke(this, new OneParamEventArg<float>(Temperature));
					}
				}
			}
			catch (Exception)
			{
				// A failed read or handler skips this tick; the next tick reads again.
			}
			finally
			{
				// A disable during this tick, including one from a handler, clears the flag and
				// leaves the timer stopped.
				if (TimerInEnableState)
					EnableTemperaturePolling();
			}
		}

		public void DisableTemperaturePolling()
		{
			TimerInEnableState = false;
			Timer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		public void EnableTemperaturePolling()
		{
			TimerInEnableState = true;
			// Each tick stops the timer and comes back here, so a tick follows the end of the
			// previous one by TempPollingRateInMs.
			Timer.Change(TempPollingRateInMs, 30);
		}

		/// <summary>
		/// Subscribing here does not start polling; removing with no subscribers throws
		/// InvalidOperationException.
		/// </summary>
		public event EventHandler<OneParamEventArg<float>> TemperatureChangedEvent
		{
			add
			{
				temperatureChangedEvent += value;
			}
			remove
			{
				if (temperatureChangedEvent == null) throw new InvalidOperationException();
				temperatureChangedEvent -= value;
			}
		}
	}

	internal class MBTemperatureMonitor : TemperatureMonitor
	{
		public MBTemperatureMonitor(ITemperatureHam tempHam, int tempPollingRateInMs)
			: base(tempHam, tempPollingRateInMs)
		{
		}

		public override float GetTemperature()
		{
			// Reads straight through the ITemperatureHam given to the constructor.
			return TempHam.ReadTemperature();
		}
	}

	internal class SPATemperatureMonitor : TemperatureMonitor
	{
		public SPATemperatureMonitor(ITemperatureHam tempHam, int tempPollingRateInMs)
			: base(tempHam, tempPollingRateInMs)
		{
		}

		public override float GetTemperature()
		{
			return TempHam.ReadTemperature();
		}
	}

	/// <summary>
	/// Reports when the temperature has moved at least DeltaTemperature away from the value at the
	/// last report.
	/// </summary>
	public class RelativeTempChange : IRelativeTempChange
	{
		protected ITemperatureMonitor tempMonitor;
		/// <summary>
		/// Starts at 0 and is not set on subscription, so the first report is measured from 0.
		/// </summary>
		protected float startingTemperature;
		protected bool registeredFlag = false;
		protected float deltaTemperature = 1;

		protected event EventHandler<OneParamEventArg<float>> deltaTemperatureChangedEvent;

		public RelativeTempChange(ITemperatureMonitor tempMonitor, float deltaTemp)
		{
			if (deltaTemp < 0) throw new ArgumentException();
			if (tempMonitor == null) throw new ArgumentNullException();

			deltaTemperature = deltaTemp;
			this.tempMonitor = tempMonitor;
		}

		/// <summary>
		/// Raise delta event if temperature moved by at least the delta since the last event
		/// </summary>
		protected void tempChanged(object sender, OneParamEventArg<float> e)
		{
			float currentTemperature = e.Arg1;

			if (deltaTemperatureChangedEvent != null)
			{
				// With delta 2 and baseline 20, a reading of 21.5 fires nothing, while 22 fires
				// and becomes the new baseline. A delta of 0 makes every change notification fire.
				if (currentTemperature >= startingTemperature + deltaTemperature || currentTemperature <= startingTemperature - deltaTemperature)
				{
					deltaTemperatureChangedEvent.Invoke(deltaTemperatureChangedEvent, new OneParamEventArg<float>(currentTemperature));
					// The baseline moves only after handlers return, and readings between reports
					// never move it.
					startingTemperature = currentTemperature;
				}
			}
		}

		public float DeltaTemperature
		{
			get{return deltaTemperature;}
			set
			{
				if (value < 0)
					throw new InvalidOperationException("DeltaTemperature must be positive");
				deltaTemperature = value;
			}
		}

		public float GetTemperature()
		{
			return tempMonitor.GetTemperature();
		}

		/// <summary>
		/// Attached to the monitor on the first add and detached when the last handler is removed;
		/// removing with none registered throws InvalidOperationException.
		/// </summary>
		public event EventHandler<OneParamEventArg<float>> DeltaTemperatureChangedEvent
		{
			add
			{
				deltaTemperatureChangedEvent += value;
				if (!registeredFlag)
				{
					tempMonitor.TemperatureChangedEvent += tempChanged;
					registeredFlag = true;
				}
			}
			remove
			{
				if (deltaTemperatureChangedEvent == null) throw new InvalidOperationException();
				deltaTemperatureChangedEvent -= value;
				if (registeredFlag && deltaTemperatureChangedEvent == null)
				{
					tempMonitor.TemperatureChangedEvent -= tempChanged;
					registeredFlag = false;
				}
			}
		}
	}

	/// <summary>
	/// Read-only access to the monitor's current temperature, with no events.
	/// </summary>
	public class TemperatureAccess : ITemperatureAccess
	{
		protected ITemperatureMonitor tempMonitor;

		public TemperatureAccess(ITemperatureMonitor tempMonitor)
		{
			if (tempMonitor == null) throw new ArgumentNullException();
			this.tempMonitor = tempMonitor;
		}

		public float GetTemperature()
		{
			return tempMonitor.GetTemperature();
		}
	}
}
