using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.PublicInterfaces;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Selection menu for frequency unit.
    /// </summary>
    public class FreqUnitMenu : CollapsibleMenu, IUnits
    {
        /// <summary>
        ///     The units menu.
        /// </summary>
        private NSelectionButton _menuUnits;

        /// <summary>
        ///     The components.
        /// </summary>
        private IContainer components;
        
        /// <summary>
        ///     The terminator.
        /// </summary>
        public string[] Terminator = {"GHz", "MHz", "kHz", "Hz"};

        /// <summary>
        ///     Event handler method for the Units Selection Menus.
        /// </summary>
        public event EventHandler<OneParamEventArg<string>> UnitClickedEvent;

        /// <summary>
        ///     Event handler method for the Units Values changed.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;

        /// <summary>
        /// Initializes the menus.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "FreqUnitMenu";
            // The button items are the Terminator array itself. The index the button reports is
            // therefore a Terminator index, and the TerminatorPrefix switch depends on this order.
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
        void MenuUnitsButtonClickedEvent(object sender, Menus.MenuItems.ButtonEventArg e)
        {
            // Listeners get the unit text before the menu goes back to the previous one.
            if (UnitClickedEvent != null)
            {
                UnitClickedEvent(this, new OneParamEventArg<string>(e.StringValue));
            }
            // The previous menu is restored after every unit click, whether or not anyone is
            // subscribed.
            LoadPrevActiveMenu();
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
        ///     Loads the previously active menu.
        /// </summary>
        protected void LoadPrevActiveMenu()
        {
            // With no controller the click only raises UnitClickedEvent.
            if (MenuCtrl != null)
            {
                MenuCtrl.LoadPrevActiveMenu();
            }
        }

        /// <summary>
        /// Updates the languages.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // The header is read again from the "Units" resource key on every language change.
            Header = ResourceManager.Instance.GetString("Units");
        }

        /// <summary>
        ///     Gets the terminators.
        /// </summary>
        string[] IUnits.Terminators
        {
            get { return Terminator; }
        }

        string IUnits.this[int index]
        {
            // -1 stands for no unit and comes back as the text "-1". Any other index outside 0..3
            // throws IndexOutOfRangeException.
            get { return index != -1 ? Terminator[index] : index.ToString(CultureInfo.InvariantCulture); }
        }

        public TerminatorType TerminatorType
        {
            get
            {
                return TerminatorType.FreqUnit;
            }
        }

        /// <summary>
        /// Gets the unit prefix.
        /// </summary>
        /// <param name="index">Suffix index</param>
        public TerminatorPrefix TerminatorPrefix(int index)
        {
            // Cases follow Terminator order: 0 GHz→G, 1 MHz→M, 2 kHz→k. Index 3 (Hz) and any
            // unknown index give None.
            switch (index)
            {
                case 0: return ZENDARO.Common.Terminator.TerminatorPrefix.Giga;
                case 1: return ZENDARO.Common.Terminator.TerminatorPrefix.Mega;
                case 2: return ZENDARO.Common.Terminator.TerminatorPrefix.kilo;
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
            // This goes straight to the button, so it only works after InitializeMenus has created
            // it.
            get { return _menuUnits.IValue; }
            set { _menuUnits.IValue = value; }
        }

        /// <summary>
        ///     Gets the index of a terminator.
        /// </summary>
        /// <param name="key">
        ///     The key.
        /// </param>
        public int this[string key]
        {
            // Matching is exact and case-sensitive. For example, "MHz" gives 1, while "mhz" or
            // "MHZ" gives -1.
            get { return Array.IndexOf(Terminator, key); }
        }

        /// <summary>
        ///     Releases the resources.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose, not from the finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Initializes the components.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.FromArgb(201, 201, 201);
            ResumeLayout(false);
        }
    }
}
