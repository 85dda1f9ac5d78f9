/*
 * Sits between a WinForms Binding and a ParameterEntry as a non-visual bindable component. The
 * Binding is added to the handler's own DataBindings with Format and Parse handlers attached. Each
 * formatted value is posted to the UI synchronization context, where HandleDataFormat copies
 * DataValue into the entry and re-syncs the unit index. Text committed by the user comes back
 * through CurrentValue, which raises change notifications so the binding writes to its source.
 * Setting DataBinding or UnitObj always detaches the previous one first, and UnbindLinkage or
 * Dispose tears both down and reports the change through OnBounded.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Interfaces;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common.Components.ParameterEntry
{
    public class ParameterHandler : IBindableComponent, INotifyPropertyChanged
    {
        private readonly ParameterEntry _parameterEntry;
        /// <summary>
        /// Used only to defer HandleDataFormat out of the Format callback.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext _syncContext;
        private Binding _data;
        private BindingContext _bindingContext;
        private ControlBindingsCollection _dataBindings;
        private IUnits _unitObj;

        /// <summary>
        /// True only between a successful AddBinding and the next RemoveBinding; OnBounded is
        /// raised on each change.
        /// </summary>
        private bool _isBounded;
        /// <summary>
        /// Stays false until the first deferred format after binding, so that first value never
        /// deactivates menu panels; UnbindLinkage resets it.
        /// </summary>
        private bool _initialized;
        private string _dataValue = "";

        public ParameterHandler(ParameterEntry paramEntry, WindowsFormsSynchronizationContext context)
        {
            _parameterEntry = paramEntry;
            _syncContext = context;
        }

        public Type ViewDataType { get; private set; }

        public Binding DataBinding
        {
            get { return _data; }
            set
            {
                // The old binding is detached before it is replaced, so its handlers and its
                // source subscription are dropped first; AddBinding does nothing if the new value
                // is null.
                RemoveBinding();
                _data = value;
                AddBinding();
                // RemoveBinding has already cleared _propertyChangedInStep, so it stays null
                // unless the new source implements IPropertyChangedInStep.
                IPropertyChangedInStep iPropertyChangedInStep = value.DataSource as IPropertyChangedInStep;
                if (iPropertyChangedInStep != null)
                {
                    _propertyChangedInStep = iPropertyChangedInStep;
                }
            }
        }

        /// <summary>
        /// Forwards a step request to the bound source, and does nothing when the source has no
        /// step support.
        /// </summary>
        public void RequestPropertyChangeInStep(string name, Direction dir)
        {
            if (_propertyChangedInStep != null)
            {
                _propertyChangedInStep.RaiseProperyStepChangeEvent(name, dir);
            }
        }

        /// <summary>
        /// True only while the current binding's source implements IPropertyChangedInStep.
        /// </summary>
        public bool ViewHasTwiddlerHandling
        {
            get { return _propertyChangedInStep != null; }
        }

        public bool IsBounded
        {
            get { return _isBounded; }
        }

        /// <summary>
        /// Sets the unit object that was passed as a paramter and adds the 
        /// object to the parameter handler.
        /// 
        /// The unit object will be changed based on the units menu
        /// </summary>
        public IUnits UnitObj
        {
            // Write-only; the previous unit object's click handler is removed before the new
            // object is stored and hooked, and assigning null only detaches.
            set
            {
                RemoveUnitObj();
                _unitObj = value;
                AddUnitObj();
            }
        }

        /// <summary>
        /// Stores the current value of the active element when the OnSoftkeyCommit event occurs.
        /// </summary>
        public string CurrentValue
        {
            get { return DataValue; }
            set
            {
                // DataValue is written only when the text differs, but OnPropertyChanged runs
                // either way, so committing the same text again still notifies the binding.
                if (!value.Equals(DataValue))
                {
                    DataValue = value;
                }
                OnPropertyChanged();
            }
        }

        public string DataValue
        {
            get { return _dataValue; }
            set { _dataValue = value; }
        }

        #region Events

        public event EventHandler<OneParamEventArg<bool>> OnBounded;

        #endregion

        #region DataBinding methods

        private IPropertyChangedInStep _propertyChangedInStep;

        /// <summary>
        /// Asks the unit object for the prefix at its current index; a unit object must have been
        /// set.
        /// </summary>
        public TerminatorPrefix TerminatorPrefix
        {
            get { return _unitObj.TerminatorPrefix(_unitObj.IValue); }
        }

        public void ClearUnitMenu()
        {
            _unitObj.IValue = -1;
        }

        internal void UnbindLinkage()
        {
            // Clearing _initialized makes the first format after the next binding skip panel
            // deactivation again.
            _initialized = false;
            RemoveBinding();
            RemoveUnitObj();
        }

        /// <summary>
        /// Sets the Ivalue member of the unitObj to the parameter entries units string.
        /// </summary>
        private void AddUnitObj()
        {
            if (_unitObj != null)
            {
                if (_data != null)
                {
                    // The index is synced from the entry's unit string only while a binding
                    // exists; HandleDataFormat syncs it again on each formatted value.
                    _unitObj.IValue = _unitObj[_parameterEntry.UnitString];
                }
                _unitObj.UnitClickedEvent += UnitObjUnitClickedEvent;
            }
        }

        void UnitObjUnitClickedEvent(object sender, OneParamEventArg<string> e)
        {
            _parameterEntry.UnitString = e.Arg1;
        }

        private void RemoveUnitObj()
        {
            if (_unitObj == null) return;
            _unitObj.UnitClickedEvent -= UnitObjUnitClickedEvent;
            _unitObj = null;
        }

        private void AddBinding()
        {
            if (_data != null)
            {
                _data.Format += DataFormat;
                _data.Parse += DataParse;
                // Makes the binding write to the source as soon as this component raises its
                // change notification.
                _data.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                DataBindings.Add(_data);
                // Source changes are followed by hand through DataSourcePropertyChanged, which
                // re-reads the bound field.
                var source = _data.DataSource as INotifyPropertyChanged;
                if (source != null)
                {
                    source.PropertyChanged += DataSourcePropertyChanged;
                }
                _isBounded = true;
                if (OnBounded != null)
                {
                    OnBounded(this, new OneParamEventArg<bool>(_isBounded));
                }

                // Test type compatibility w/ Binding Source
                var iPropertyChangedInStep = _data.DataSource as IPropertyChangedInStep;
                if (iPropertyChangedInStep != null)
                {
                    // Tells a step-aware source that it is now bound; RemoveBinding sends false.
                    iPropertyChangedInStep.RaiseBindingChangeEvent(String.Empty, true);
                }

            }
        }

        private void RemoveBinding()
        {
            if (_data == null) return;

            // The source is told about the unbinding first, while _data still refers to it.
            var notifier = _data.DataSource as IPropertyChangedInStep;
            if (notifier != null)
            {
                notifier.RaiseBindingChangeEvent(String.Empty, false);
            }

            _data.Format -= DataFormat;
            _data.Parse -= DataParse;
            var source = _data.DataSource as INotifyPropertyChanged;
            if (source != null)
            {
                source.PropertyChanged -= DataSourcePropertyChanged;
            }
            // Mono's Binding stays on the <property>Changed event when removed; Never keeps it
            // from writing this value to its old source.
            _data.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            DataBindings.Remove(_data);
            // These are cleared before OnBounded is raised, so subscribers see IsBounded and
            // ViewHasTwiddlerHandling as false.
            _data = null;
            _propertyChangedInStep = null;
            _isBounded = false;

            if (OnBounded != null)
            {
                OnBounded(this, new OneParamEventArg<bool>(_isBounded));
            }
        }

        private void DataParse(object sender, ConvertEventArgs e)
        {
            // Only Int32 targets are converted; every other type passes through unchanged.
            if (e.DesiredType == typeof (Int32))
            {
                try
                {
                    String valueText = e.Value.ToString();
                    int commaIndex;
                    // Text from the first comma onwards is dropped, which removes the ", " suffix
                    // that DataFormat adds. Example: "12.7, " becomes "12.7", parses with the
                    // invariant culture to 12.7 and floors to 12; "-0.5" floors to -1.
                    if ((commaIndex = valueText.IndexOf(",")) != -1)
                    {
                        valueText = valueText.Substring(0, commaIndex);
                    }
                    e.Value =
                        Convert.ToInt32(Math.Floor(
                                            Convert.ToDouble(valueText, CultureInfo.InvariantCulture.NumberFormat)));
                }
                catch (OverflowException)
                {
                    // A value outside the Int32 range is replaced by Int32.MaxValue.
                    e.Value = Int32.MaxValue;
                }
                catch (Exception ex)
                {
                    // Other parse failures are only logged, and e.Value keeps the original text.
                    MessageCenter.Instance.LogDebugMessage(this, ex);
                }
            }
        }

        private void HandleDataFormat(string newValue)
        {
            // Runs on the UI context and receives DataValue as it is when the posted call runs.
            _parameterEntry.InitialValue = newValue;
            if (_unitObj != null && _data != null)
            {
                int unitIndex = _unitObj[_parameterEntry.UnitString];
                // IValue is rewritten only when it differs from the index of the entry's unit
                // string.
                if (unitIndex != _unitObj.IValue)
                {
                    _unitObj.IValue = _unitObj[_parameterEntry.UnitString];
                }
            }

            var guimgr = _parameterEntry.MenuCtrl;
            string keyName = _parameterEntry.MenuKeyName;

            // After the first format, every value update closes the open panels of the entry's
            // menu unless the entry is twiddling.
            if (_initialized)
            {
                if (_parameterEntry.IsTwiddling == false)
                {
                    guimgr.DeactivateAllCurrentPanel(keyName);
                }
            }
            else
            {
                _initialized = true;
            }
        }

        private void DataFormat(object sender, ConvertEventArgs e)
        {
            // Records the runtime type of every formatted value, whatever the desired type.
            ViewDataType = e.Value.GetType();
            if (e.DesiredType == typeof (string))
            {
                if (e.Value is string)
                {
                    e.Value = e.Value.ToString();
                }
                else
                {
                    // Non-string values are turned into text by concatenation with ", " appended,
                    // so 5 becomes "5, "; DataParse strips the suffix on the way back.
                    e.Value = e.Value + ", ";
                }
                // Posted rather than called, so it runs after this Format callback has returned.
                _syncContext.Post((() => HandleDataFormat(DataValue)));
            }
        }

        #endregion

        #region IBindableComponent

        public BindingContext BindingContext
        {
            get { return _bindingContext ?? (_bindingContext = new BindingContext()); }
            set { _bindingContext = value; }
        }

        public ControlBindingsCollection DataBindings
        {
            // Created on first use with this handler as its owner; AddBinding and RemoveBinding
            // both work through it.
            get { return _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this)); }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        // Mono's Binding follows a "<property>Changed" event, not INotifyPropertyChanged.
        public event EventHandler DataValueChanged;

        private void OnPropertyChanged()
        {
            // Both notifications fire only while a binding is attached, and PropertyChanged always
            // names DataValue.
            if (PropertyChanged != null)
            {
                if (_data != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DataValue"));
                }
            }
            if (DataValueChanged != null && _data != null)
            {
                DataValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mono's Binding does not follow the data source's INotifyPropertyChanged either, so a
        /// change of the bound property is read here.
        /// </summary>
        private void DataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the bound field re-reads the source; changes to other properties
            // are ignored.
            if (_data != null && e.PropertyName == _data.BindingMemberInfo.BindingField)
            {
                _data.ReadValue();
            }
        }

        #endregion

        #region IComponent 

        public event EventHandler Disposed;

        public void Dispose()
        {
            // The handler is unbound before Disposed is raised, so subscribers see it unbound.
            UnbindLinkage();
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        public System.ComponentModel.ISite Site
        {
            // There is never a site, and the setter discards whatever is assigned.
            get { return null; }
            set { }
        }

        #endregion
    }
}
