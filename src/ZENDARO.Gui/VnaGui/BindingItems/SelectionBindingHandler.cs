/*
 * Connects a Windows Forms data binding to a pair of buttons. A value coming from the data source
 * is mapped through the lookup to a selection-button index, which sets that button and shows the
 * localized key name on the main button. Going back, a selection change maps the index to a value,
 * stores it in SelectedValue and raises PropertyChanged so the binding writes it to the source.
 * KeyNames and ButtonToViewLookup must be set before a binding is assigned, because formatting
 * reads both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class SelectionBindingHandler<T> : System.Windows.Forms.IBindableComponent, INotifyPropertyChanged
    {
        #region Declairation...

        private System.Windows.Forms.Binding _data;
        private System.Windows.Forms.BindingContext _bindingContext;
        private System.Windows.Forms.ControlBindingsCollection _dataBindings;
        private readonly WindowsFormsSynchronizationContext _syncContext;
        private readonly IButton _mainButton;
        private readonly IButton _selectionButton;
        /// <summary>
        /// Indexed by selection-button index; each entry is a resource key and is also kept as raw
        /// text for re-localizing.
        /// </summary>
        private string[] _keyNames;

        // Maps a selection button index to the bound value.
        private IDictionary<int, int> _buttonToViewLookup;

        #endregion

        public SelectionBindingHandler(WindowsFormsSynchronizationContext context, IButton m1, IButton m2)
        {
            _syncContext = context;
            _mainButton = m1;
            _selectionButton = m2;
        }


        #region Public Property...

        internal string[] KeyNames
        {
            set { _keyNames = value; }
        }

        internal IDictionary<int, int> ButtonToViewLookup
        {
            set { _buttonToViewLookup = value; }
        }

        #endregion

        #region virtual method...

        /// <summary>
        /// Acts only on conversions to int; the value is unboxed to int, then the button update
        /// runs through the held synchronization context.
        /// </summary>
        protected virtual void DataFormat(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(int))
            {
                return;
            }

            e.Value = (int)e.Value;

            SyncContext.Send(() => HandleFormat((int)e.Value));
        }

        private void HandleFormat(int bindValue)
        {
            // Reverse lookup that picks the first index whose mapped value equals bindValue. For
            // example, with {0:10, 1:20} a value of 20 selects index 1; First throws if no entry
            // holds that value.
            var iindex = _buttonToViewLookup.Where(kp => kp.Value == bindValue).First().Key;
            _selectionButton.IValue = iindex;
            _mainButton.StringValue = ResourceManager.Instance.GetString(_keyNames[iindex]);

            // Kept so a culture change can resolve the text again without the binding formatting
            // again.
            StringRawValue = _keyNames[iindex];
        }

        /// <summary>
        /// Handles only conversions to T by casting to it; other target types leave the value
        /// unchanged.
        /// </summary>
        protected virtual void DataParse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(T))
            {
                return;
            }

            e.Value = (T)e.Value;
        }

        private String StringRawValue { get; set; }

        #endregion

        #region Protected Method...

        /// <summary>
        /// Called from AddBinding and undone by UnbindingButtons in RemoveBinding, so each attached
        /// Binding adds one handler for each event.
        /// </summary>
        protected void BindingButtons()
        {
            _selectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            _mainButton.StringValue = ResourceManager.Instance.GetString(StringRawValue);
        }

        protected void UnbindingButtons()
        {
            _selectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        protected void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Maps index to value; for example, index 1 with {0:10, 1:20} gives 20. An index
            // missing from the lookup throws KeyNotFoundException.
            CurrentValue = _buttonToViewLookup[e.Arg1];
        }

        #endregion

        #region IBindableComponent Members

        public WindowsFormsSynchronizationContext SyncContext
        {
            get { return _syncContext; }
        }

        public System.Windows.Forms.Binding DataBinding
        {
            get { return _data; }
            set
            {
                // Replacing a binding first detaches the old one's handlers and button
                // subscriptions. Assigning null leaves the component unbound.
                RemoveBinding();
                _data = value;
                AddBinding();
            }
        }

        public int SelectedValue { get; set; }

        public int CurrentValue
        {
            get { return SelectedValue; }
            set
            {
                // Equal values raise no event, so selecting the same entry again does not write
                // back to the source.
                if (SelectedValue == value)
                {
                    return;
                }
                SelectedValue = value;

                OnPropertyChanged();
            }
        }

        public System.Windows.Forms.BindingContext BindingContext
        {
            // Created lazily on first read when none was assigned.
            get { return _bindingContext ?? (_bindingContext = new System.Windows.Forms.BindingContext()); }
            set { _bindingContext = value; }
        }

        public System.Windows.Forms.ControlBindingsCollection DataBindings
        {
            get { return _dataBindings ?? (_dataBindings = new System.Windows.Forms.ControlBindingsCollection(this)); }
        }

        public event EventHandler Disposed;

        public ISite Site
        {
            // The component never reports a site, and assigned sites are ignored.
            get { return null; }
            set
            {
            }
        }

        public void Dispose()
        {
            // Detaches the binding before Disposed listeners run.
            RemoveBinding();
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged()
        {
            if (PropertyChanged == null)
            {
                return;
            }
            // Always names SelectedValue, so a binding on that property picks up the change and,
            // with OnPropertyChanged update mode, pushes it to the data source.
            PropertyChanged(this, new PropertyChangedEventArgs("SelectedValue"));
        }

        private void AddBinding()
        {
            if (_data == null)
            {
                return;
            }

            _data.Format += DataFormat;
            _data.Parse += DataParse;
            // Writes to the source as soon as PropertyChanged fires, not on validation.
            _data.DataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged;
            DataBindings.Add(_data);

            BindingButtons();
        }

        private void RemoveBinding()
        {
            if (_data == null)
            {
                return;
            }

            _data.Format -= DataFormat;
            _data.Parse -= DataParse;
            DataBindings.Remove(_data);
            // Cleared before the buttons are unsubscribed, so a second call returns at the null
            // check.
            _data = null;

            UnbindingButtons();
        }
    }
}
