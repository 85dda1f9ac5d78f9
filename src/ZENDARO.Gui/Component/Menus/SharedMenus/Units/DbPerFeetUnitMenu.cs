/*
 * Provides a one-entry unit menu for "dB/ft" and exposes it through IUnits. InitializeMenus
 * creates an NSelectionButton that uses Terminator for both its item names and its menu names. It
 * then routes the button's value-change and click events to private handlers. Those handlers
 * re-raise the events with this menu as sender, and a click then reloads the previous menu through
 * MenuCtrl. The indexers and IValue all work on the same single-entry array and the button's
 * selected index.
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
    public class DbPerFeetUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// The only entry, index 0, serves as the button text, the menu name and the IUnits
        /// terminator.
        /// </summary>
        public string[] Terminator = { "dB/ft" };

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
			KeyName = "DbPerFeetUnitMenu";

			// Unlike some sibling menus, MenuNames is also set here from Terminator, so the
			// displayed names equal the terminator strings.
			_menuUnits = new NSelectionButton
			{
				ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
				MenuKeyName = "Units",
				MenuNames = Terminator,
				ShortcutAllowed = false
			};
			_menuUnits.ValueChangedEvent += MenuUnitsValueChangedEvent;
			_menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

			AddControl(_menuUnits);
		}

		/// <summary>
		/// Raises UnitClickedEvent with the button's string value before switching back, so
		/// subscribers act first.
		/// </summary>
		private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
		{
			if (_unitClickedEvent != null)
				_unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
			MenuCtrl.LoadPrevActiveMenu();
		}

		/// <summary>
		/// Passes the button's argument through unchanged, so the index listeners receive is the
		/// button's own.
		/// </summary>
		private void MenuUnitsValueChangedEvent(object sender, OneParamEventArg<int> e)
		{
			if (_valueChangedEvent != null)
				_valueChangedEvent(this, e);
		}
        #endregion

        #region Private Methods
		protected override void UpdateLanguages()
		{
            base.UpdateLanguages();
			// Runs after the base refresh, so the localized "Units" header is the one kept.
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
                // Yields 0 for "dB/ft" and -1 for any other key, including "dB/m".
                return Array.IndexOf(Terminator, key);
            }
        }


        public TerminatorType TerminatorType
        {
            get
            {
                // Reports the per-foot loss type for the single entry.
                return TerminatorType.LossPerFt;
            }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Uses the lowercase none member, and the index argument has no effect.
            return ZENDARO.Common.Terminator.TerminatorPrefix.none;            
        }

        /// <summary>
        /// Forwards to the button, which exists only once InitializeMenus has run.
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
