/*
 * Offers a one-entry unit menu for "%" and exposes it through IUnits. InitializeMenus builds an
 * NSelectionButton whose item names and menu names both come from Terminator, and it wires the
 * button's two events to private handlers. Those handlers forward value changes and clicks as this
 * menu's events, and a click then reloads the previous menu through MenuCtrl. IValue reads and
 * writes the button's index, and the indexers translate between that index and "%".
 */
using System;
using System.Text;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Component.Menus.SharedMenus.Units
{
    /// <summary>
    /// No access modifier is given, so the class is internal to its assembly.
    /// </summary>
    class PercentUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// Shared by the button and the IUnits lookups. Index 0 is "%".
        /// </summary>
        public string[] Terminator = { "%" };

        /// <summary>
        /// Backing delegate for UnitClickedEvent. It is null until a subscriber is added.
        /// </summary>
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
            // The key is "PercentageUnitMenu", not the class name, so anything looking this menu
            // up by key has to use that spelling.
            KeyName = "PercentageUnitMenu";

            _menuUnits = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
                MenuKeyName = "Units",
                MenuNames = Terminator,
                ShortcutAllowed = false
            };
            _menuUnits.ValueChangedEvent += UnitMenuValueChangedEvent;
            _menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

            AddControl(_menuUnits);
        }

        /// <summary>
        /// Subscribers get the clicked string before MenuCtrl switches menus.
        /// </summary>
        private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            if (_unitClickedEvent != null)
                _unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            MenuCtrl.LoadPrevActiveMenu();
        }

        /// <summary>
        /// Forwards the button's index argument as-is, with this menu as sender.
        /// </summary>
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
			// Runs after the base refresh, so the localized "Units" header stays.
			Header = ResourceManager.Instance.GetString("Units");
		}
        #endregion Private Methods

        #region IUnits Members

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
                // Returns 0 for "%" and -1 for any other string.
                return Array.IndexOf(Terminator, key);
            }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                // The single entry reports the percent type.
                return TerminatorType.Percent;
            }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // The index is ignored, and the lowercase none prefix is always returned.
            return ZENDARO.Common.Terminator.TerminatorPrefix.none;            
        }

        /// <summary>
        /// Forwards to the button, which is null until InitializeMenus has run.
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
        #endregion IUnits Members

        #endregion Implementations
    }
}
