/*
 * Exposes a one-entry unit menu whose only unit is the Greek omega symbol, and reports it through
 * IUnits. InitializeMenus builds an NSelectionButton from Terminator and connects its events to
 * private handlers. Those handlers re-raise the events with this menu as sender, and a click then
 * returns to the previous menu when a controller is present. Terminators and the int indexer are
 * explicit interface implementations, so callers reach them only through an IUnits reference. The
 * other IUnits members are public.
 */
using System;
using System.Text;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Component.Menus.SharedMenus.Units
{
    public class OhmUnitMenu : CollapsibleMenu, IUnits
    {
        /// <summary>
        /// The symbol comes from Symbol.GreekOmega and is the button item name and the terminator
        /// at index 0.
        /// </summary>
        public string[] Terminator = { Symbol.GreekOmega };

        private NSelectionButton _menuUnits;
        private EventHandler<OneParamEventArg<int>> _valueChangedEvent;
        private EventHandler<OneParamEventArg<string>> _unitClickedEvent;

        protected override void InitializeMenus()
		{
			KeyName = "OhmUnitMenu";

			_menuUnits = new NSelectionButton
			{
				ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
                ShortcutAllowed = false,
				MenuKeyName = "Units"
			};
			_menuUnits.ValueChangedEvent += UnitMenuValueChangedEvent;
			_menuUnits.ButtonClickedEvent += MenuUnitsButtonClickedEvent;

			AddControl(_menuUnits);
		}

		/// <summary>
		/// Raises UnitClickedEvent with the button's string, then calls the guarded
		/// LoadPrevActiveMenu below.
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

		/// <summary>
		/// The null check lets the click event fire even when no MenuCtrl is attached.
		/// </summary>
		protected void LoadPrevActiveMenu()
		{
			if (MenuCtrl != null)
				MenuCtrl.LoadPrevActiveMenu();
		}

		protected override void UpdateLanguages()
		{
            base.UpdateLanguages();
			Header = ResourceManager.Instance.GetString("Units");
		}

    	#region IUnits Members

        /// <summary>
        /// Explicit implementation, so it is hidden from callers holding an OhmUnitMenu reference.
        /// </summary>
        string[] IUnits.Terminators
        {
            get
            {
                return Terminator;
            }
        }

        string IUnits.this[int index]
        {
            get
            {
                // An index of -1 returns the text "-1" instead of indexing the array. Index 0
                // returns the omega symbol, and any other value throws IndexOutOfRangeException.
                return index == -1 ? index.ToString() : Terminator[index];
            }
        }

        public TerminatorType TerminatorType 
        {
            get
            {
                return TerminatorType.Ohm;
            }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Both branches return the same lowercase none prefix, so the result does not depend
            // on the index.
            switch(index)
            {
                case 0:return ZENDARO.Common.Terminator.TerminatorPrefix.none;                
                default:return ZENDARO.Common.Terminator.TerminatorPrefix.none;                
            }
        }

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

    	/// <summary>
    	/// Gives 0 for the omega symbol and -1 for anything else.
    	/// </summary>
    	public int this[string key]
        {
            get
            {
                return Array.IndexOf(Terminator, key);
            }
        }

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

		#endregion
    }
}
