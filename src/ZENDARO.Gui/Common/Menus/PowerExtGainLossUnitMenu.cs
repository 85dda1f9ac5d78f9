/*
 * Lets the user choose between two decibel entries, external loss and external gain, and reports
 * the choice through IUnits. InitializeMenus builds an NSelectionButton labelled from the Units
 * array and forwards its value-change and click events as this menu's own events. The IUnits
 * members read a parallel Terminator array instead, so position i of Units corresponds to position
 * i of Terminator. A click notifies subscribers and then reloads the previous menu through
 * MenuCtrl. IValue is the button's selected index and needs InitializeMenus to have created the
 * button.
 */
using System;
using System.Text;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly.
    /// </summary>
    class PowerExtGainLossUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// Two-line labels shown on the button. Index 0 is the loss entry and index 1 is the gain
        /// entry.
        /// </summary>
        public string[] Units = { "dB\nExt Loss", "dB\nExt Gain" };
        /// <summary>
        /// Both entries are "dB", so this[1] returns "dB" for the gain entry. this["dB"] always
        /// returns 0, because Array.IndexOf stops at the first match.
        /// </summary>
        public string[] Terminator = { "dB", "dB" };

        private EventHandler<OneParamEventArg<string>> _unitClickedEvent;
        public event EventHandler<OneParamEventArg<string>> UnitClickedEvent
        {
            add
            {
                _unitClickedEvent += value;
            }
            remove
            {
                _unitClickedEvent -= value;
            }
        }

        private EventHandler<OneParamEventArg<int>> _valueChangedEvent;
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent
        {
            add
            {
                _valueChangedEvent += value;
            }
            remove
            {
                _valueChangedEvent -= value;
            }
        }

        #endregion

        #region Implementations

        #region Abstract Methods Members

        protected override void InitializeMenus()
        {
            KeyName = "PowerExtGainLossUnitMenu";

            // Both NItemsName and MenuNames use the labelled Units array, not Terminator.
            _menuUnits = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Units,
                MenuKeyName = "Units",
                MenuNames = Units,
                ShortcutAllowed = false
            };
            _menuUnits.ValueChangedEvent += UnitMenuValueChangedEvent;
            _menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

            AddControl(_menuUnits);
        }

        /// <summary>
        /// The click string comes from the button, which was built from Units, so it can differ
        /// from the value returned by this[int].
        /// </summary>
        private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            if (_unitClickedEvent != null)
                _unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            MenuCtrl.LoadPrevActiveMenu();
        }

        private void UnitMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (_valueChangedEvent != null)
                _valueChangedEvent(this, e);
        }
        #endregion

        #region Private Methods
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Units");
        }
        #endregion Private Methods

        #region IUnits Members

        public string[] Terminators
        {
            get
            {
                return Terminator;
            }
        }

        public string this[int index]
        {
            get
            {
                return Terminator[index];
            }
        }

        public int this[string key]
        {
            get
            {
                return Array.IndexOf(Terminator, key);
            }
        }

        public TerminatorType TerminatorType 
        {
            get
            {
                // One terminator type covers both entries, and only IValue tells loss and gain
                // apart.
                return TerminatorType.dB;
            }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            return ZENDARO.Common.Terminator.TerminatorPrefix.None;            
        }

        /// <summary>
        /// For example, setting 1 selects "dB\nExt Gain" on the button, while this[1] still reports
        /// "dB".
        /// </summary>
        public int IValue
        {
            get
            {
                return _menuUnits.IValue;
            }
            set
            {
                _menuUnits.IValue = value;
            }
        }
        #endregion

        #endregion Implementations
    }
}
