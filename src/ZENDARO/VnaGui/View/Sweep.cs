/*
 * Holds the sweep settings edited in the GUI (resolution, IF bandwidth, sweep type, point counts,
 * source power, averaging) and publishes changes through a notifier built in the constructor.
 * Averaging count and status can only be set from inside the assembly, through the two setter
 * methods. Setting the count also raises AveragingCountUpdatedEvent. RestartSweep only raises
 * RestartSweepEvent and leaves the restart itself to its subscribers.
 */
using System;
using System.ComponentModel;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VnaApp;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
	[NotifyPropertyChanged]
	internal class Sweep : PropertyChangedInStep, ISweepControl, ISweepPresenter, ISweep, ICloneable, INotifyPropertyChanged
	{
		[LogUserSetProperty(AspectPriority = 3)]
        public bool IsHighResolutionMode { get; set; }

		[LogUserSetProperty(false, AspectPriority = 3)]
		public string IFBW { get; set; }

        public GuiEnum.SweepState SweepState { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
		public GuiEnum.SweepType SweepType { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.RFImmunityState RFImmunityState { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
        public int DataPoints { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
		public CoreGuiEnum.OnOffStatus RFInHold { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
		public VnaEnum.PowerLevel SourcePower { get; set; }

		public int FactoryNumOfPoints { get; set; }

		public int FlexCalNumOfPoints { get; set; }

		[LogUserSetProperty(AspectPriority = 3)]
        public int SweepAveraging { get; set; }

		public int AveragingCount { get; internal set; }

		public CoreGuiEnum.OnOffStatus AveragingStatus { get; internal set; }

		public void SetAveragingCount(int count)
		{
			AveragingCount = count;
			// The count is stored before the event fires, so handlers that read AveragingCount see
			// the new value.
			AveragingCountUpdatedEvent.Fire(this, count);
		}

		public void SetAveragingStatus(bool isAveragingOn)
		{
			// True maps to On and false to Off. Unlike SetAveragingCount, this raises no event.
			AveragingStatus = (isAveragingOn) ? CoreGuiEnum.OnOffStatus.On : CoreGuiEnum.OnOffStatus.Off;
		}

		#region Events

        public event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;

        public event EventHandler RestartSweepEvent;


		public void RestartSweep()
		{
			RestartSweepEvent.Fire(this);
		}
		#endregion

		#region Interface implementation - ICloneable

        /// <summary>
        /// Copies the eleven settings, and the new instance gets its own notifier from the
        /// constructor. AveragingCount, AveragingStatus and event subscribers are not copied, so
        /// the clone starts with default values for them.
        /// </summary>
        public object Clone()
        {
            Sweep clone = new Sweep();

            clone.SweepState        = SweepState;
            clone.SweepType         = SweepType;
            clone.RFImmunityState   = RFImmunityState;
            clone.DataPoints        = DataPoints;
            clone.RFInHold          = RFInHold;
            clone.IFBW              = IFBW;
            clone.IsHighResolutionMode = IsHighResolutionMode;
            clone.SourcePower       = SourcePower;
            clone.FactoryNumOfPoints = FactoryNumOfPoints;
            clone.FlexCalNumOfPoints = FlexCalNumOfPoints;
            clone.SweepAveraging    = SweepAveraging;

            return clone;
        }
		#endregion

		#region NotifyPropertyChanged - Composite pattern

		private NotifyPropertyChangedAttribute corePropertyChanged;

		public Sweep()
		{
			// The notifier must exist before anyone subscribes to PropertyChanged, because the
			// event accessors dereference corePropertyChanged.
			InitializeAspects();
		}

        /// <summary>
        /// Handlers are stored on the notifier, not on this object. The explicit
        /// INotifyPropertyChanged event below routes to this one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
		{
			add { corePropertyChanged.PropertyChanged += value; }
			remove { corePropertyChanged.PropertyChanged -= value; }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.corePropertyChanged.OnPropertyChanged(propertyName);
		}

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }
		#endregion

		#region Initialize aspects
		protected virtual void InitializeAspects()
		{
			corePropertyChanged = (NotifyPropertyChangedAttribute)(new NotifyPropertyChangedAttribute()).CreateInstance(new PostSharp.Aspects.AdviceArgs(this));

			// forward the invocation to NotifyPropertyChanged.
			corePropertyChanged.OnPropertyChangedMethod = OnPropertyChanged;

			// Runs after the callback is assigned, so the notifier is initialized with its
			// callback already in place.
			corePropertyChanged.RuntimeInitializeInstance();
		}
		#endregion
	}
}
