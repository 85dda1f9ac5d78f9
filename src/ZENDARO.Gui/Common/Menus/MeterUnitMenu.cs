using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using System;
using ZENDARO.PublicInterfaces;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Selection menu for distance unit.
    /// </summary>
    internal class MeterUnitMenu : CollapsibleMenu, IUnits
    {
        #region Private Variables
        /// <summary>
        ///     The units menu.
        /// </summary>
        private NSelectionButton _menuUnits;
        /// <summary>
        ///     The terminator.
        /// </summary>
        public string[] Terminator = { "m", "cm", "mm" };

        #endregion

        #region Events
        /// <summary>
        ///     Event handler method for the Units Selection Menus.
        /// </summary>
        public event EventHandler<OneParamEventArg<string>> UnitClickedEvent;

        /// <summary>
        ///     Event handler method for the Units Values changed.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;
        #endregion

        #region Member Functions

        /// <summary>
        /// Initializes the menus.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "MeterUnitMenu";
            // Terminator order sets the index-to-prefix mapping in TerminatorPrefix. Reordering
            // the array changes which prefix each index gets.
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
        ///     The menu units button clicked event.
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The e.
        /// </param>
        void MenuUnitsButtonClickedEvent(object sender, ButtonEventArg e)
        {
            if (UnitClickedEvent != null)
            {
                UnitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            }
            // The previous menu is restored after every click, so MenuCtrl must already be set.
            MenuCtrl.LoadPrevActiveMenu();
        }

        /// <summary>
        ///     Event handler method for the Unit Value changed button event.
        /// </summary>
        /// <param name="sender">Sender object that fired the event.</param>
        /// <param name="e">The event arguments.</param>
        private void MenuUnitsValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            if (ValueChangedEvent != null)
                ValueChangedEvent(this, e);
        }

        /// <summary>
        /// Updates the languages.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Units");
        }

        #endregion
        #region Public Properties

        /// <summary>
        ///     Gets the terminators.
        /// </summary>
        public string[] Terminators
        {
            get
            {
                return Terminator;
            }
        }
        
        public string this[int index]
        {
            // There is no -1 handling here. Any index outside 0..2 throws
            // IndexOutOfRangeException.
            get { return Terminator[index]; }
        }

        /// <summary>
        ///     Gets the index of a terminator.
        /// </summary>
        /// <param name="key">
        ///     The key.
        /// </param>
        public int this[string key]
        {
            // An unknown unit gives -1. For example, "mm" gives 2 and "km" gives -1.
            get { return Array.IndexOf(Terminator, key); }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                // Distance tells the caller how to read the prefix from TerminatorPrefix.
                return TerminatorType.DistanceMeterUnit;
            }
        }
        /// <summary>
        /// Gets the unit prefix.
        /// </summary>
        /// <param name="index">Suffix index</param>
        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Index 0 is plain metres, so it gets None. The m on index 2 is the milli in "mm", not
            // the metre itself.
            switch (index)
            {
                case 0: return ZENDARO.Common.Terminator.TerminatorPrefix.None;
                case 1: return ZENDARO.Common.Terminator.TerminatorPrefix.centi;
                case 2: return ZENDARO.Common.Terminator.TerminatorPrefix.milli;
                default: return ZENDARO.Common.Terminator.TerminatorPrefix.None;
            }
        }
        /// <summary>
        ///     Gets or sets the Value.
        /// </summary>
        /// <value>
        ///     The Value.
        /// </value>
        public int IValue 
        {
            get { return _menuUnits.IValue; }
            set { _menuUnits.IValue = value; }
        }
        #endregion
    }
}
