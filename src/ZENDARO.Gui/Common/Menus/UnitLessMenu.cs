using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using System;
using ZENDARO.PublicInterfaces;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Selection menu for values without unit.
    /// </summary>
    internal class UnitLessMenu : CollapsibleMenu, IUnits
    {
        #region Private Variables
        /// <summary>
        ///     The units menu.
        /// </summary>
        private NSelectionButton _menuUnits;
        /// <summary>
        ///     The terminator.
        /// </summary>
        public string[] Terminator = { "Enter" };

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
            KeyName = "UnitLessMenu";
            // The only item is "Enter". Picking it confirms the entry and attaches no unit.
            _menuUnits = new NSelectionButton
            {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = Terminator,
                MenuKeyName = "Units",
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
        /// <param name="e">The event arguments.</param>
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
            // The index is ignored and a single space comes back, so no unit text follows the
            // value. It never throws, even for -1.
            get { return " "; }
        }

        /// <summary>
        ///     Gets the index of a terminator.
        /// </summary>
        /// <param name="key">
        ///     The key.
        /// </param>
        public int this[string key]
        {
            // Only "Enter" matches and gives 0. Any other key gives -1.
            get { return Array.IndexOf(Terminator, key); }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                // Number marks the value as having no unit, so TerminatorPrefix is always None.
                return TerminatorType.UnitLessUnit;
            }
        }
        /// <summary>
        /// Gets the unit prefix.
        /// </summary>
        /// <param name="index">Suffix index</param>
        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // A value without a unit never has a prefix.
            return ZENDARO.Common.Terminator.TerminatorPrefix.None;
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
