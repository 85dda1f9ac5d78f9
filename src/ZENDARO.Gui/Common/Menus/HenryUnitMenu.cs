/*
 * Offers a one-entry unit menu for the unit string "H" and reports it through IUnits.
 * InitializeMenus creates an NSelectionButton whose items are the Terminator array and wires its
 * events to two private handlers. Those handlers forward each change or click to this menu's own
 * events, replacing the sender with this menu. After a click the previously active menu is
 * reloaded. The index-based members all share the button's selection and the Terminator array, so
 * InitializeMenus must run before IValue is touched.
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
    public class HenryUnitMenu : CollapsibleMenu, IUnits
    {
        #region Declarations

        private NSelectionButton _menuUnits;
        /// <summary>
        /// Single shared array for the button items and all lookups. Index 0 is "H", and it is the
        /// only valid index.
        /// </summary>
        public string[] Terminator = { "H" };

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
        /// Backing delegate for ValueChangedEvent. It is null until someone subscribes, hence the
        /// null test before raising.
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
            KeyName = "HenryUnitMenu";

            // MenuNames is not set, and the button is built from Terminator alone, with shortcuts
            // turned off.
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
        /// Forwards the button's string value to subscribers, then returns to the earlier menu.
        /// Swapping the two steps would notify listeners only after the menu switch.
        /// </summary>
        private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            if (_unitClickedEvent != null)
                _unitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            LoadPrevActiveMenu();
        }

        /// <summary>
        /// The original event argument is passed on unchanged, so listeners see the same selected
        /// index the button reported.
        /// </summary>
        private void UnitMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (_valueChangedEvent != null)
                _valueChangedEvent(this, e);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Does nothing when MenuCtrl is null, so a click on a menu without a controller only
        /// raises the event.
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
            // The base refresh runs first, so this localized header is the value that remains.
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
                // Gives 0 for "H" and -1 for anything else. The comparison is ordinal and
                // case-sensitive, so "h" yields -1.
                return Array.IndexOf(Terminator, key);
            }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                return TerminatorType.Henry;
            }
        }

        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Returns TerminatorPrefix.None whatever index is passed.
            return ZENDARO.Common.Terminator.TerminatorPrefix.None;            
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
        #endregion IUnits Members
        #endregion Implementations
    }
}
