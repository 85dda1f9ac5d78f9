namespace ZENDARO.Gui.Component.Menus
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;
    using ZENDARO.Gui.Common.Menus;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.CommonGui.SharedComponents;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    /// <summary>
    /// Binding handler mapping a bound value onto a selection spread over several buttons.
    /// </summary>
    /// <typeparam name="T">The format type.</typeparam>
    /// <typeparam name="T1">The parse type.</typeparam>
    public class MultipleNSelectionBindingHandler<T, T1> :BindingHandler
    {
        /// <summary>
        /// The buttons with their bound value to button value maps.
        /// </summary>
        private readonly Dictionary<IButton,Dictionary<int, int>> _buttonList;


        /// <summary>
        /// Event raised when the selected value has changed.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> ValueChangedEvent;

        /// <summary>
        /// Raises the <see cref="ValueChangedEvent"/>.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        private void OnValueChangedEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> sEvent = ValueChangedEvent;
            if (sEvent != null) sEvent(this, e);
        }

	    /// <summary>
        /// Initializes a new instance of the <see cref="MultipleNSelectionBindingHandler&lt;T, T1>" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="buttonList">The button list.</param>
        public MultipleNSelectionBindingHandler(WindowsFormsSynchronizationContext context, 
            Dictionary<IButton, Dictionary<int, int>> buttonList) : base(context)
        {
            // Each button's map goes from bound value to that button's IValue. Example: A {0:0,
            // 1:1} and B {2:0}; a bound value of 2 gives A -1 and B 0, where -1 means nothing is
            // selected on that button.
            _buttonList = buttonList;
        }

        /// <summary>
        /// Datas the format.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///   <see cref="ConvertEventArgs" /> instance containing the event data.
        /// </param>
        protected override void DataFormat(object sender, ConvertEventArgs e)
        {
            // The boxed value must unbox to int (an int or an int-based enum) for the cast below,
            // otherwise it throws InvalidCastException.
            if (e.DesiredType == typeof (T))
            {
                e.Value = (T) e.Value;
                // Send waits until HandleFormat has run on the context's thread.
                SyncContext.Send(() => HandleFormat((int) e.Value));
            }
        }

        /// <summary>
        /// Handles the format.
        /// </summary>
        /// <param name="bindValue">The bind value.</param>
        private void HandleFormat(int bindValue)
        {
            foreach (KeyValuePair<IButton, Dictionary<int, int>> kvP in _buttonList)
            {
                IButton button = kvP.Key;
                Dictionary<int, int> iValueDic = kvP.Value;
                // A mapped value raises the button's ValueChangedEvent. While subscribed, that
                // reaches ButtonValueChangedEvent, which sets CurrentValue and resets the other
                // buttons.
                button.IValue = iValueDic.ContainsKey(bindValue) ? iValueDic[bindValue] : -1;
            }
        }

        /// <summary>
        /// Datas the parse.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">
        ///   <see cref="ConvertEventArgs" /> instance containing the event data.
        /// </param>
        protected override void DataParse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof (T1))
            {
                // Parsing only casts. The mapping back to a bound value is applied in
                // ButtonValueChangedEvent through CurrentValue.
                e.Value = (T1) e.Value;
            }
        }

        /// <summary>
        /// Subscribe to button events.
        /// </summary>
        protected override void BindingButtons()
        {
            base.BindingButtons();
            foreach (var kvP in _buttonList)
            {
                IButton button = kvP.Key;
                // Paired with the removal in UnbindingButtons.
                button.ValueChangedEvent += ButtonValueChangedEvent;
            }
        }

        /// <summary>
        /// Finds the first key.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">The value.</param>
        /// <returns>The first found key value</returns>
        private static int FindFirstKey(IEnumerable<KeyValuePair<int, int>> item, int value)
        {
            var index = -1;
            // Dictionary order is not defined, so when several keys share one value, which key is
            // returned is not fixed. Returns -1 when none matches; for {5:0, 6:1} and value 1 it
            // returns 6.
            foreach (var pair in item.Where(pair => pair.Value == value))
            {
                index = pair.Key;
                break;
            }
            return index;
        }

        /// <summary>
        /// Handles the ValueChangedEvent event of the ButtonValueChangedEvent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="OneParamEventArg&lt;System.Int32>" /> instance containing the event data.</param>
        private void ButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // -1 is the reset marker. Ignoring it keeps the resets below from re-entering this
            // loop or changing CurrentValue.
            if (e.Arg1 == -1)
            {
                return;
            }
            foreach (var kvP in _buttonList)
            {
                IButton button = kvP.Key;
                Dictionary<int, int> iValueDic = kvP.Value;
                if (sender == button) // Button ValueChangedEvent
                {
                    var index = FindFirstKey(iValueDic, e.Arg1);
                    // Becomes -1 when the button value has no key in that button's map.
                    CurrentValue = index;
                    OnValueChangedEvent(new TwoParamEventArgs<int, int>(CurrentValue, e.Arg1));
                }
                else
                {
                    button.IValue = -1; // Reset all instance to -1
                }
            }
        }


        /// <summary>
        /// Unsubscribe to button events.
        /// </summary>
        protected override void UnbindingButtons()
        {
            base.UnbindingButtons();

            foreach (var kvP in _buttonList)
            {
                IButton button = kvP.Key;
                button.ValueChangedEvent -= ButtonValueChangedEvent;
            }

        }
    }
}
