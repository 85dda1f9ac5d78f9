/*
 * Acts as a non-visual bindable component that carries one Windows Forms Binding onto an integer
 * SelectedValue, so a data source property can be bound as if to a control. Setting DataBinding
 * first detaches any previous binding. Detaching unhooks the Format/Parse handlers and the source
 * listener, sets the update mode to Never and removes the binding from DataBindings. The new
 * binding is then attached. Writes through CurrentValue raise both PropertyChanged and
 * SelectedValueChanged so the binding writes back. A change of the bound source property makes the
 * binding reread the value. Subclasses add behaviour through the Format/Parse and button hook
 * methods.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Common;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common
{
    public class BindingHandler : IBindableComponent, INotifyPropertyChanged
    {
        private Binding _data;
        private BindingContext _bindingContext;
        private ControlBindingsCollection _dataBindings;
        /// <summary>
        /// Set only by the constructor that takes a context; with the parameterless constructor it
        /// stays null. This class only exposes it through SyncContext.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext _syncContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Disposed;
        // Mono's Binding follows a "<property>Changed" event, not INotifyPropertyChanged.
        public event EventHandler SelectedValueChanged;

        public BindingHandler(WindowsFormsSynchronizationContext context)
        {
            _syncContext = context;
        }

        public BindingHandler()
        {
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            get { return _syncContext; }
        }

        public Binding DataBinding
        {
            get { return _data; }
            set
            {
                // Removal runs first because RemoveBinding works on the current _data and clears
                // it. Assigning null therefore just detaches the old binding.
                RemoveBinding();
                _data = value;
                AddBinding();
            }
        }

        /// <summary>
        /// Writing SelectedValue directly raises no events; only CurrentValue notifies listeners.
        /// </summary>
        public int SelectedValue { get; set; }

        public int CurrentValue
        {
            get { return SelectedValue; }
            set
            {
                // An unchanged value raises nothing. Writing 3 while the value is 3 is silent,
                // while writing 4 raises both events.
                if (SelectedValue != value)
                {
                    SelectedValue = value;
                    OnPropertyChanged();
                }
            }
        }

        public BindingContext BindingContext
        {
            // Created on first read if none was assigned; the setter can replace it, including
            // with null, which makes the next read create a new one.
            get { return _bindingContext ?? (_bindingContext = new BindingContext()); }
            set { _bindingContext = value; }
        }

        public ControlBindingsCollection DataBindings
        {
            // Created lazily with this component as owner, so bindings added to it target this
            // object's properties.
            get { return _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this)); }
        }

        public ISite Site { get; set; }

        public void Dispose()
        {
            // The binding is detached before Disposed is raised, so handlers of Disposed see
            // DataBinding as null.
            RemoveBinding();
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        private void OnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                // The name reported is "SelectedValue", the bound member, even though the change
                // came through CurrentValue.
                PropertyChanged(this, new PropertyChangedEventArgs("SelectedValue"));
            }
            if (SelectedValueChanged != null)
            {
                SelectedValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mono's Binding does not follow the data source's INotifyPropertyChanged either, so a
        /// change of the bound property is read here.
        /// </summary>
        private void DataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the exact bound field triggers a reread; other property changes on
            // the same source are ignored, as is any event when no binding is set.
            if (_data != null && e.PropertyName == _data.BindingMemberInfo.BindingField)
            {
                _data.ReadValue();
            }
        }

        private void AddBinding()
        {
            if (_data != null)
            {
                _data.Format += DataFormat;
                _data.Parse += DataParse;
                // OnPropertyChanged pushes each change to the source as soon as the change event
                // is raised, rather than waiting for validation.
                _data.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                // The binding is added before the source listener is hooked, and the
                // BindingButtons hook runs last, once the binding is fully attached.
                DataBindings.Add(_data);
                var source = _data.DataSource as INotifyPropertyChanged;
                if (source != null)
                {
                    source.PropertyChanged += DataSourcePropertyChanged;
                }
                BindingButtons();
            }
        }

        protected virtual void BindingButtons()
        {
        }

        protected virtual void UnbindingButtons()
        {
        }

        protected virtual void DataParse(object sender, ConvertEventArgs e)
        {
        }

        protected virtual void DataFormat(object sender, ConvertEventArgs e)
        {
        }

        private void RemoveBinding()
        {
            if (_data != null)
            {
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
                // _data is cleared before UnbindingButtons, so an override sees DataBinding as
                // null.
                _data = null;
                UnbindingButtons();
            }
        }
    }
}
