/*
 * Offers a collapsible power-units menu with four choices, from nano-watts to watts, through the
 * IUnits interface. InitializeMenus builds one selection button over the Terminator array and
 * re-raises the button's value changes and clicks as this menu's own events. IValue reads and
 * writes the selected index straight on that button, so it depends on InitializeMenus having
 * created it. Index positions line up across Terminator, both indexers and TerminatorPrefix, so
 * index i always means the same unit everywhere.
 */
#region Namespace Dependencies

using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;

#endregion

namespace ZENDARO.Gui.Component.Menus.SharedMenus.Units
{
    public class WattsUnitMenu : CollapsibleMenu, IUnits
    {
        #region Private Members

        private NSelectionButton _menuUnits;

        #endregion

        #region IUnits

        /// <summary>
        /// Order matters: position i here must match the prefix TerminatorPrefix returns for i, and
        /// it is also the index IValue and ValueChangedEvent report.
        /// </summary>
        public string[] Terminator = new []{ "nW", "uW", "mW", "W" };

        string[] IUnits.Terminators 
        { 
            get
            {
                return Terminator;
            }
        }

        public ZENDARO.Common.Terminator.TerminatorType TerminatorType
        {
            get
            {
                return ZENDARO.Common.Terminator.TerminatorType.WattUnit;
            }
        }

        /// <summary>
        /// An index of -1 (the "not found" result of the string indexer) comes back as the text
        /// "-1". Any other index outside 0..3 throws IndexOutOfRangeException from the array
        /// access.
        /// </summary>
        string IUnits.this[int index]
        {
            get
            {
                if (index != -1)
                {
                    return Terminator[index];
                }

                return index.ToString();
            }
        }

        /// <summary>
        /// Maps a unit index to its SI prefix, e.g. 2 gives milli. Index 3 ("W") and any
        /// out-of-range index both fall to None, meaning no prefix.
        /// </summary>
        public ZENDARO.Common.Terminator.TerminatorPrefix TerminatorPrefix(int index)
        {
            switch (index)
            {
                case 0: return ZENDARO.Common.Terminator.TerminatorPrefix.nano;
                case 1: return ZENDARO.Common.Terminator.TerminatorPrefix.micro;
                case 2: return ZENDARO.Common.Terminator.TerminatorPrefix.milli;

                default: return ZENDARO.Common.Terminator.TerminatorPrefix.None;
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
        /// Reverse lookup of a unit label, e.g. "mW" gives 2. The match is exact and
        /// case-sensitive, so an unknown label gives -1.
        /// </summary>
        public int this[string key]
        {
            get
            {
                return Array.IndexOf(Terminator, key);
            }
        }

        #endregion

        #region IUnits Event

        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;
        public event EventHandler<OneParamEventArg<string>> UnitClickedEvent;

        #endregion

        #region Protected Methods

        protected override void InitializeMenus()
        {
            KeyName = "WattsUnitMenu";

            // The button shows the raw Terminator labels rather than localized text. Shortcuts are
            // turned off for this menu.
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
        /// Does nothing when no menu controller is attached.
        /// </summary>
        protected void LoadPrevActiveMenu()
        {
            if (MenuCtrl != null)
            {
                MenuCtrl.LoadPrevActiveMenu();
            }
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Units");
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reports the clicked unit's label, then hands control back to whichever menu was active
        /// before this one.
        /// </summary>
        private void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            UnitClickedEvent.Fire(this, e.StringValue);
            LoadPrevActiveMenu();
        }

        /// <summary>
        /// Re-raises the button's index change with this menu as the sender, passing the same event
        /// args through.
        /// </summary>
        private void UnitMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (ValueChangedEvent != null)
            {
                ValueChangedEvent(this, e);
            }
        }
        #endregion
    }
}
