/*
 * Links a Windows Forms data binding to a group of buttons, so that a bound value of type T and
 * the buttons' integer values stay in step in both directions. When the data source changes, the
 * binding's Format step runs HandleFormat on the synchronization context, and each button gets the
 * int key that maps to the value, or the default. When a button reports a new value, the mapped T
 * goes into CurrentValue, which raises PropertyChanged and SelectedValueChanged so the binding can
 * write it back. Assigning DataBinding always detaches the previous binding, with its handlers and
 * button subscriptions, before the new one is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus.MenuItems;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common
{
    public class GuiToViewBindingHandler<T> : IBindableComponent, INotifyPropertyChanged
    {
        private Binding _data;
        private BindingContext _bindingContext;
        private ControlBindingsCollection _dataBindings;
        /// <summary>
        /// Each button has its own map from the int values it reports to the T values they stand
        /// for; several buttons may map to the same T.
        /// </summary>
        private readonly Dictionary<IButton, Dictionary<int, T>> _buttonList;
        /// <summary>
        /// The IValue given to buttons whose map does not hold the current value.
        /// </summary>
        private readonly int _defaultValue;
        private readonly WindowsFormsSynchronizationContext _syncContext;

        public event PropertyChangedEventHandler PropertyChanged;
        // Mono's Binding follows a "<property>Changed" event, not INotifyPropertyChanged.
        public event EventHandler SelectedValueChanged;

        public GuiToViewBindingHandler(WindowsFormsSynchronizationContext context, Dictionary<IButton, Dictionary<int, T>> buttonList, int defaultValue)
        {
            _buttonList = buttonList;
            _defaultValue = defaultValue;
            _syncContext = context;
        }

        public T SelectedValue { get; set; }

        public T CurrentValue
        {
            get { return SelectedValue; }
            set
            {
                // Assigning an equal value returns before any event is raised, so the binding is
                // not told of a change that did not happen.
                if (SelectedValue.Equals(value))
                {
                    return;
                }

                SelectedValue = value;
                OnPropertyChanged();
            }
        }

        public Binding DataBinding
        {
            get { return _data; }
            set
            {
                // Setting null only detaches the current binding, because AddBinding returns early
                // on null.
                RemoveBinding();
                _data = value;
                AddBinding();
            }
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            get
            {
                return _syncContext;
            }
        }

        public BindingContext BindingContext
        {
            // Created on first use when no context has been assigned.
            get { return _bindingContext ?? (_bindingContext = new BindingContext()); }
            set { _bindingContext = value; }
        }

        public ControlBindingsCollection DataBindings
        {
            get { return _dataBindings ?? (_dataBindings = new ControlBindingsCollection(this)); }
        }

        #region IComponent Members
        public event EventHandler Disposed;

        public System.ComponentModel.ISite Site
        {
            get { return null; }
            set { }
        }

        public void Dispose()
        {
            RemoveBinding();

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        #endregion

        private void OnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                // The property name sent is always "SelectedValue", whichever property raised it.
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
            // Only the bound field triggers ReadValue; ReadValue pulls the value through
            // DataFormat and so updates the buttons.
            if (_data != null && e.PropertyName == _data.BindingMemberInfo.BindingField)
            {
                _data.ReadValue();
            }
        }

        private void AddBinding()
        {
            if (_data == null)
            {
                return;
            }

            _data.Format += DataFormat;
            _data.Parse += DataParse;
            // With OnPropertyChanged, the binding writes back to the source as soon as a button
            // change raises the change events.
            _data.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            DataBindings.Add(_data);
            var source = _data.DataSource as INotifyPropertyChanged;
            if (source != null)
            {
                source.PropertyChanged += DataSourcePropertyChanged;
            }
            // Buttons are subscribed only while a binding is attached, and RemoveBinding
            // unsubscribes them again.
            BindingButtons();
        }

        protected virtual void BindingButtons()
        {
            foreach (var button in _buttonList.Select(dict => dict.Key))
            {
                button.ValueChangedEvent += ButtonValueChangedEvent;
            }
        }

        private void ButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // A value of -1 from a button is ignored.
            if (e.Arg1 == -1)
            {
                return;
            }

            // Buttons listed before the sender are reset to the default. If the sender's map has
            // the key, CurrentValue is set and the loop stops, so later buttons keep their values.
            // If it lacks the key, only the sender is skipped and every later button is reset.
            // Example: buttons A, B, C; B reports 2, which maps to x: A gets the default,
            // CurrentValue becomes x, and C is untouched.
            foreach (var dictionary in _buttonList)
            {
                var button = dictionary.Key;
                var subDictonary = dictionary.Value;

                if (sender == button)
                {
                    if (!subDictonary.ContainsKey(e.Arg1))
                    {
                        continue;
                    }
                    CurrentValue = subDictonary[e.Arg1];
                    break;
                }

                button.IValue = _defaultValue;
            }
        }

        protected virtual void UnbindingButtons()
        {
            foreach (var button in _buttonList.Select(dict => dict.Key))
            {
                button.ValueChangedEvent -= ButtonValueChangedEvent;
            }
        }

        protected virtual void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(int))
            {
                e.Value = (int)e.Value;
            }
        }

        protected virtual void DataFormat(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(T))
            {
                // The value is cast to T and written back unchanged; only the button update
                // depends on it.
                var bindValue = (T)e.Value;
                e.Value = bindValue;

                // Send runs HandleFormat on the UI context and waits for it, so button values are
                // set before Format returns.
                SyncContext.Send(delegate
                {
                    HandleFormat(bindValue);
                });
            }
        }

        private void HandleFormat(T bindValue)
        {
            foreach (var buttonConfig in _buttonList)
            {
                var isCollation = false;
                var button = buttonConfig.Key;
                var dictionary = buttonConfig.Value;

                // Only the first entry whose value equals bindValue is used, in the dictionary's
                // enumeration order.
                foreach (var collationButtonItem in dictionary.Where(item => item.Value.Equals(bindValue)))
                {
                    button.IValue = collationButtonItem.Key;
                    isCollation = true;
                    break;
                }

                // A button with no entry for the value is set to the default, so no stale choice
                // stays shown.
                if (!isCollation)
                {
                    button.IValue = _defaultValue;
                }
            }
        }

        private void RemoveBinding()
        {
            if (_data == null)
            {
                return;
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
            // After removal, _data is cleared before the buttons are unsubscribed, so a later
            // RemoveBinding returns at once.
            DataBindings.Remove(_data);
            _data = null;
            UnbindingButtons();
        }
    }
}
