using System;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PublicInterfaces;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Selection menu for time unit.
    /// </summary>
    internal class TimeUnitMenu : CollapsibleMenu, IUnits
    {
        #region Private Variables
        /// <summary>
        ///     The units menu.
        /// </summary>
        private NSelectionButton _menuUnits;
        /// <summary>
        ///     The terminator.
        /// </summary>
        public string[] Terminator = { "s", "ms", "us", "ns", "ps" };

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
            KeyName = "TimeUnitMenu";
            // The same array feeds both NItemsName and MenuNames, so the labels and the item names
            // always match.
            _menuUnits = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
                MenuKeyName = "Units",
                MenuNames = Terminator,
                ShortcutAllowed = false,       
            };
            _menuUnits.ValueChangedEvent += UnitMenuValueChangedEvent;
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
        /// <param name="e">The time event arguments.</param>
        private void UnitMenuValueChangedEvent(object sender, OneParamEventArg<int> e)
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
            // Any index outside 0..4 throws IndexOutOfRangeException, and that includes -1.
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
            // Microseconds are stored as the ASCII "us". A key written with the micro sign gives
            // -1.
            get { return Array.IndexOf(Terminator, key); }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                // Time tells the caller to read the index as a fraction of a second through
                // TerminatorPrefix.
                return TerminatorType.TimeUnit;
            }
        }
        /// <summary>
        /// Gets the unit prefix.
        /// </summary>
        /// <param name="index">Suffix index</param>
        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Cases follow Terminator order: 0 s→None, 1 ms→m, 2 us→u, 3 ns→n, 4 ps→p. Any other
            // index gives None.
            switch (index)
            {
                case 0: return ZENDARO.Common.Terminator.TerminatorPrefix.None;
                case 1: return ZENDARO.Common.Terminator.TerminatorPrefix.milli;
                case 2: return ZENDARO.Common.Terminator.TerminatorPrefix.micro;
                case 3: return ZENDARO.Common.Terminator.TerminatorPrefix.nano;
                case 4: return ZENDARO.Common.Terminator.TerminatorPrefix.pico;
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
