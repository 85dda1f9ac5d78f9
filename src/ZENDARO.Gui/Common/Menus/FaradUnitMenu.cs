/*
 * Presents a one-entry unit selector whose only unit string is "F" and exposes it to the rest of
 * the GUI through IUnits. InitializeMenus builds an NSelectionButton over the Terminator array and
 * subscribes to its two events. The private handlers re-raise those events as this menu's
 * UnitClickedEvent and ValueChangedEvent, with this menu as sender. A click also hands control
 * back to the previously active menu. IValue reads and writes the button's selected index, and the
 * indexers map between that index and the unit string.
 */
using System;
using System.Text;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Menus
{
    public class FaradUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// Public and mutable. The button's item names and every IUnits lookup read this same
        /// array, so index 0 means "F" everywhere.
        /// </summary>
        public string[] Terminator = { "F" };

        /// <summary>
        /// Backing delegate for UnitClickedEvent. It stays null until a handler is added, which is
        /// why the click handler checks it before invoking.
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
            KeyName = "FaradUnitMenu";

            // The button's items come straight from Terminator, so its selected index lines up
            // with the indexers below.
            _menuUnits = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
                MenuKeyName = "Units",
                ShortcutAllowed = false
            };
            _menuUnits.ValueChangedEvent += UnitMenuValueChangedEvent;
            _menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

            AddControl(_menuUnits);
        }

        /// <summary>
        /// Subscribers receive the clicked unit string before LoadPrevActiveMenu runs, so their
        /// handlers finish before the menu switch.
        /// </summary>
        private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            if (_unitClickedEvent != null)
                _unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            LoadPrevActiveMenu();
        }

        private void UnitMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (_valueChangedEvent != null)
                _valueChangedEvent(this, e);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Skips the switch when no menu controller is attached, so the click event can still be
        /// raised without one.
        /// </summary>
        protected void LoadPrevActiveMenu()
        {
            if (MenuCtrl != null)
                MenuCtrl.LoadPrevActiveMenu();
        }

        #endregion Protected Methods

        #region Private Methods
		protected override void UpdateLanguages()
		{
            base.UpdateLanguages();
			// Header is set after the base refresh, so the localized "Units" text is what stays in
			// place.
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

        /// <summary>
        /// Reverse of the int indexer: Array.IndexOf gives 0 for "F" and -1 for any other string,
        /// null included.
        /// </summary>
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
                return TerminatorType.Farad;
            }
        }

        /// <summary>
        /// The index is ignored, and every position reports TerminatorPrefix.None.
        /// </summary>
        public TerminatorPrefix TerminatorPrefix(int index)
        {
            return ZENDARO.Common.Terminator.TerminatorPrefix.None;            
        }

        /// <summary>
        /// Delegates to _menuUnits, which is null until InitializeMenus has run, so earlier access
        /// throws NullReferenceException.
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
