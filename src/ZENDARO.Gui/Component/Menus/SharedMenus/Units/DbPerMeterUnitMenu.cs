/*
 * Shows a one-entry unit menu for "dB/m" and exposes it through IUnits. InitializeMenus builds an
 * NSelectionButton from the Terminator array and hooks its two events to private handlers. Those
 * handlers forward each event as this menu's ValueChangedEvent or UnitClickedEvent, with this menu
 * as sender. After forwarding a click, the handler calls MenuCtrl.LoadPrevActiveMenu. IValue and
 * both indexers use the button's selected index and the Terminator array, so the button must exist
 * before IValue is used.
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
    public class DbPerMeterUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// The only entry; index 0 is "dB/m" for the button and for every lookup.
        /// </summary>
        public string[] Terminator = { "dB/m" };

        /// <summary>
        /// Backing delegate for UnitClickedEvent. It is null while nobody subscribes, so the
        /// handler tests it before raising.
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
			KeyName = "DbPerMeterUnitMenu";

			// Only NItemsName is filled from Terminator here, and shortcuts are disabled.
			_menuUnits = new NSelectionButton
			{
				ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
				MenuKeyName = "Units",
				ShortcutAllowed = false
			};
			_menuUnits.ValueChangedEvent += MenuUnitsValueChangedEvent;
			_menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

			AddControl(_menuUnits);
		}

		/// <summary>
		/// Subscribers receive the button's string value, then the previously active menu is
		/// reloaded.
		/// </summary>
		private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
		{
			if (_unitClickedEvent != null)
				_unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
			MenuCtrl.LoadPrevActiveMenu();
		}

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
			// Set after the base call, so the localized header is not overwritten.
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
                // Returns 0 only for an exact "dB/m" and -1 otherwise.
                return Array.IndexOf(Terminator, key);
            }
        }


        public TerminatorType TerminatorType {
            // Reports the per-meter loss type for the single entry.
            get { return TerminatorType.LossPerMeter; }
        }

        public TerminatorPrefix TerminatorPrefix(int index) {
            // Every index maps to the lowercase none prefix.
            return ZENDARO.Common.Terminator.TerminatorPrefix.none;
        }

        /// <summary>
        /// Reads and writes the button's index directly. Before InitializeMenus the button is null
        /// and access throws NullReferenceException.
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
