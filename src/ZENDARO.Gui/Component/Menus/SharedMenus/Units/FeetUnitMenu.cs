/*
 * Presents a one-entry unit menu for "ft" and makes it available through IUnits. InitializeMenus
 * creates an NSelectionButton that takes both its item names and its menu names from Terminator.
 * It subscribes to the button's value-change and click events. The private handlers re-raise those
 * events as this menu's own, and a click then reloads the earlier menu through MenuCtrl. IValue
 * mirrors the button's selected index, and the indexers translate between that index and "ft".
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
    public class FeetUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// The same array backs the button and all IUnits lookups, with "ft" at index 0.
        /// </summary>
        public string[] Terminator = { "ft" };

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

        /// <summary>
        /// Backing delegate for ValueChangedEvent. It remains null until a handler is added.
        /// </summary>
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
			KeyName = "FeetUnitMenu";

			// NItemsName and MenuNames both point at Terminator, so the button shows exactly "ft".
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
		/// Listeners get the clicked string before the menu switches back.
		/// </summary>
		private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
		{
			if (_unitClickedEvent != null)
				_unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
			MenuCtrl.LoadPrevActiveMenu();
		}

		/// <summary>
		/// Re-raises the change with this menu as sender but with the button's original argument.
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
			// Applied after the base refresh, so this localized header wins.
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
                // For example, "ft" gives 0, while "m" or null gives -1.
                return Array.IndexOf(Terminator, key);
            }
        }

        public TerminatorType TerminatorType {
            // Reports the distance-in-feet type for the only entry.
            get { return TerminatorType.DistanceFtUnit; }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Ignores the index and returns the lowercase none prefix.
            return ZENDARO.Common.Terminator.TerminatorPrefix.none;            
        }

        /// <summary>
        /// Passes through to _menuUnits, which InitializeMenus must have created first.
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
