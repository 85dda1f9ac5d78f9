/*
 * Battery keeps the GUI's battery and external-power state in plain properties and leaves change
 * notification to a PostSharp NotifyPropertyChanged aspect instance that is created in the
 * constructor and holds every PropertyChanged subscriber. A separate BattExtPwrInfoUpdatedEvent
 * lets listeners be told that battery or external-power info changed; any caller triggers it
 * through NotifyBattExtPwrInfoUpdated. BatteryDiagnostics is an unrelated plain container of
 * diagnostic readings with auto-properties and no notification. InitializeAspects must have run
 * before anyone subscribes to PropertyChanged, because those accessors dereference the aspect
 * field.
 */
using System;
using System.Runtime.CompilerServices;
using PostSharp.Aspects;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common.Extensions;
using System.ComponentModel;

namespace ZENDARO.VnaGui.View
{
    // Dependency Manager does not allow multi-level of aspects dependency
    // Each property changed section has to be wrapped inside an "INotifyPropertyChanged" class
    [NotifyPropertyChanged]
    internal class Battery
        : IBattery, INotifyPropertyChanged
    {
        #region Global members
        /// <summary>
        /// Backing delegate for BattExtPwrInfoUpdatedEvent; it is changed only inside the
        /// synchronized add and remove accessors below.
        /// </summary>
        private EventHandler m_BattExtPwrInfoUpdatedEvent;
        #endregion // Global members

        #region Properties

        //<summary>
        //gets and sets the Battery Level
        //</summary>
        public string BatteryLevel
        {
            get { return _BatteryLevel; }
            set { _BatteryLevel = value; }
        }

        public bool IsCharging
        {
            get { return _IsCharging; }
            set { _IsCharging = value; }
        }

        public string NumOfBattery
        {
            get { return _NumOfBattery; }
            set { _NumOfBattery = value; }
        }

        public bool PowerConnected
        {
            get { return _PowerConnected; }
            set { _PowerConnected = value; }
        }

        public bool BatteryLowWarning
        {
            get { return _BatteryLowWarning; }
            set { _BatteryLowWarning = value; }
        }
        public bool BatteryLevelCritical
        {
            get { return _BatteryLevelCritical; }
            set { _BatteryLevelCritical = value; }
        }

        public GuiEnum.FaultState BatteryFaultState
        {
            get { return _BatteryFaultState; }
            set { _BatteryFaultState = value; }
        }
        #endregion // Properties

        #region Events

        public event EventHandler BattExtPwrInfoUpdatedEvent
        {
            // Synchronized makes each accessor lock the instance, so two threads subscribing at
            // once cannot lose a handler during the read-combine-write of the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_BattExtPwrInfoUpdatedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_BattExtPwrInfoUpdatedEvent -= value;
            }
        }

        public void NotifyBattExtPwrInfoUpdated()
        {
            // Hands the current handler list to the Fire extension with this object as sender;
            // only handlers added through BattExtPwrInfoUpdatedEvent take part.
            m_BattExtPwrInfoUpdatedEvent.Fire(this);
        }

        #endregion // Events

        #region Constructor

        public Battery()
        {
            // Runs first so propertyChangedAspect exists before any PropertyChanged subscription;
            // being virtual, a derived override runs here before the derived constructor body.
            InitializeAspects();
        }
        #endregion // Constructor

        #region PostSharp

        /// <summary>
        /// Setters assign these fields directly; this code has no equality check or explicit
        /// notification call, so raising PropertyChanged depends on the class-level aspect.
        /// </summary>
        string _BatteryLevel;
        bool _IsCharging;
        string _NumOfBattery;
        bool _PowerConnected;
        bool _BatteryLowWarning;
        bool _BatteryLevelCritical;
        GuiEnum.FaultState _BatteryFaultState;

        // ********************** To generate manually *****************************

        // Implement INotifyPropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Subscribers are stored on the aspect instance rather than in this class.
            add { propertyChangedAspect.PropertyChanged += value; }
            remove { propertyChangedAspect.PropertyChanged -= value; }
        }
        // Optional, this is only required if you have child or derived class and want to 
        // raise any property-changed from within those.
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Lets derived classes raise a change for any property name through the same aspect
            // that holds the subscribers.
            propertyChangedAspect.OnPropertyChanged(propertyName);
        }
        // PostSharp only weave on interface implemented in the classed, but not the base class
        // In addition, whenever possible, explicit interface is preferred over the implicit
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Routes the explicit interface event through the public one, so both subscription
            // paths reach the one handler list on the aspect.
            add { this.PropertyChanged += value; }
            remove { this.PropertyChanged -= value; }
        }

        // ********************** Do not modify *****************************
        NotifyPropertyChangedAttribute propertyChangedAspect;
        protected virtual void InitializeAspects()
        {
            var attribute = new NotifyPropertyChangedAttribute();
            // AdviceArgs(this) ties the new aspect instance to this object; the cast is needed
            // because CreateInstance returns a general aspect type.
            propertyChangedAspect = (NotifyPropertyChangedAttribute)attribute.CreateInstance(new AdviceArgs(this));
            // Set before RuntimeInitializeInstance so the aspect calls back into the overridable
            // OnPropertyChanged once it is initialized.
            propertyChangedAspect.OnPropertyChangedMethod = OnPropertyChanged;
            propertyChangedAspect.RuntimeInitializeInstance();
        }

        #endregion // PostSharp
    }

    /// <summary>
    /// The BatteryDiagnostics class.
    /// </summary>
    public class BatteryDiagnostics : IBatteryDiagnostics
    {
        #region Properties
        /// <summary>
        /// Capacity is kept as a string here, while every other reading in this class is an int; no
        /// property checks ranges or units.
        /// </summary>
        public string RemainingCapacity
        {
            get; set;
        }

        public bool IsCharging
        {
            get; set;
        }

        public bool IsFault
        {
            get; set;
        }

        public bool IsInstalled
        {
            get; set;
        }

        public int Temperature
        {
            get; set;
        }

        public int Voltage
        {
            get; set;
        }

        public int Current
        {
            get; set;
        }

        public int RelativeCharge
        {
            get; set;
        }

        public int AbsoluteCharge
        {
            get; set;
        }

        public int TimeToEmpty
        {
            get; set;
        }

        public int CycleCount
        {
            get; set;
        }

        public int MaxErrors
        {
            get; set;
        }

        public int FullChargeCapacity
        {
            get; set;
        }

        public int DesignCapacity
        {
            get; set;
        }

        public int BatteryStatus
        {
            get; set;
        }

        public int BatteryCal
        {
            get; set;
        }

        public int BatterySerialNumber
        {
            get; set;
        }

        public int BatteryMfgDate
        {
            get; set;
        }
        #endregion //Properties
    }
}
