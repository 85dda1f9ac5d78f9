/*
 * Hosts StatusInfoBarItem controls that subclasses register through ControlAdd, and passes clicks
 * on those items to the hard-key menu and menu controller given to the constructor. Each item is
 * held both in ItemList, which the class loops over, and in the WinForms Controls collection,
 * which displays it. OnActivation attaches each item's click event to ValueItemClickedEvent and
 * OnDeactivation detaches it, so clicks reach the menus only between those two calls. Setting
 * ColorScheme recolors the bar and all of its items from a three-color table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.VnaGui.View.GuiEnum;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusInfoBar : UserControl
    {
        /// <summary>
        /// Created lazily by the first ControlAdd. The ColorScheme setter, UpdateFont,
        /// RemovedEvents and OnActivation loop over it without a null check, so at least one item
        /// must be added before they run.
        /// </summary>
        protected List<StatusInfoBarItem> ItemList;
        protected BaseMenuController MenuController;
        protected MenuKeyControl HardKeyMenu;
        private ColorScheme _colorScheme;
        private System.ComponentModel.IContainer components;

        public StatusInfoBar()
        {
            InitializeComponent();
        }

        public StatusInfoBar(BaseMenuController menuController, MenuKeyControl hardKeyMenu)
            : this()
        {
            MenuController = menuController;
            HardKeyMenu = hardKeyMenu;
            // Because the scheme starts at Standard, a later set to Standard is skipped by the
            // ColorScheme setter, and the bar keeps the black BackColor from InitializeComponent.
            _colorScheme = ColorScheme.Standard;
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1103:ReviewVisibleEventHandlers")]
            get
            {
                // Delegates to the menu controller, so it needs the two-argument constructor; the
                // parameterless one leaves MenuController null.
                return MenuController.SyncContext;
            }
        }

        protected void ControlAdd(StatusInfoBarItem item)
        {
            if (ItemList == null)
            {
                ItemList = new List<StatusInfoBarItem>();
            }

            // Both collections are updated together: Controls makes the item appear, and ItemList
            // is what the event, font and color loops walk.
            ItemList.Add(item);
            Controls.Add(item);
        }

        private void ValueItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            // Items with no menu key name are ignored. Otherwise a HardKeyId of -1 means the item
            // has no hard key, so AllMenuInactive is called; any other id selects that key. The
            // controller's active menu name is set after the hard-key state.
            if (String.IsNullOrEmpty(e.MenuKeyName) == false)
            {
                if (e.HardKeyId != -1)
                {
                    HardKeyMenu.SelectedItem = e.HardKeyId;
                }
                else
                {
                    HardKeyMenu.AllMenuInactive();
                }

                MenuController.ActiveMenuKeyName = e.MenuKeyName;
            }
        }

        protected void UpdateFont(Font font)
        {
            // Title and value text receive the same font.
            foreach (StatusInfoBarItem item in ItemList)
            {
                item.FontItem = font;
                item.FontTitle = font;
            }
        }

        public ColorScheme ColorScheme
        {
            set
            {
                // Only a change is applied, so setting the current scheme again does no work.
                if (_colorScheme != value)
                {
                    _colorScheme = value;
                    Color backColor;
                    Color foreColor;
                    Color borderColor;

                    // Each table holds background, text and border colors at indices 0, 1 and 2.
                    // Standard and any value not listed use the default table.
                    switch (value)
                    {
                        case ColorScheme.Daytime:
                            backColor = Utilities.ColorSchemeAttributes.DayTimeColor[0];
                            foreColor = Utilities.ColorSchemeAttributes.DayTimeColor[1];
                            borderColor = Utilities.ColorSchemeAttributes.DayTimeColor[2];
                            break;
                        case ColorScheme.Nighttime:
                            backColor = Utilities.ColorSchemeAttributes.NightTimeColor[0];
                            foreColor = Utilities.ColorSchemeAttributes.NightTimeColor[1];
                            borderColor = Utilities.ColorSchemeAttributes.NightTimeColor[2];
                            break;
                        default:
                            backColor = Utilities.ColorSchemeAttributes.DefaultColor[0];
                            foreColor = Utilities.ColorSchemeAttributes.DefaultColor[1];
                            borderColor = Utilities.ColorSchemeAttributes.DefaultColor[2];
                            break;
                    }

                    foreach (var item in ItemList)
                    {
                        item.BackColor = backColor;
                        item.BorderColor = borderColor;
                        item.FontColor = foreColor;
                    }
                    // The bar's own background follows the item background so that gaps between
                    // items match.
                    BackColor = backColor;
                }
            }

            get
            {
                return _colorScheme;
            }
        }

        /// <summary>
        /// Méthode chargée de retirer les événements du status Bar
        /// </summary>
        protected virtual void RemovedEvents()
        {
            foreach (StatusInfoBarItem item in ItemList)
            {
                // Only this class's handler is removed; other subscribers to the item's event stay
                // attached.
                item.ItemClickedEvent -= ValueItemClickedEvent;
            }
        }
        
        /// <summary>
        /// Called when a window is visible
        /// Retirer les événements/ réajouter les événements
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        internal virtual void OnActivation()
        {
            foreach (StatusInfoBarItem item in ItemList)
            {
                // Removing before adding keeps repeated activation, without a deactivation in
                // between, from stacking handlers on an item.
                item.ItemClickedEvent -= ValueItemClickedEvent;
                item.ItemClickedEvent += ValueItemClickedEvent;
            }
        }

        internal virtual void OnDeactivation()
        {
            RemovedEvents();
        }

        /// <summary>
        /// Goes through the ColorScheme setter, so an unchanged scheme is skipped.
        /// </summary>
        internal virtual void UpdateColorScheme(ColorScheme colorScheme)
        {
            ColorScheme = colorScheme;
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base Dispose handles child
            // controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets DPI-based autoscaling against a 96 DPI design baseline, a black background and a
        /// default size of 150 by 431.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "StatusBar";
            this.Size = new System.Drawing.Size(150, 431);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
