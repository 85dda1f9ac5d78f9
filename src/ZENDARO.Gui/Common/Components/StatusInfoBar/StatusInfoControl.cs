/*
 * Works like StatusInfoBar but for StatusItem controls and has no color or font handling.
 * Subclasses register items through ControlAdd, and between OnActivation and OnDeactivation clicks
 * on those items are forwarded to the hard-key menu and the menu controller. Activation and
 * deactivation return at once when no item has been added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.CommonGui.SharedComponents;
using static ZENDARO.VnaGui.View.GuiEnum;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusInfoControl : UserControl
    {
        /// <summary>
        /// Null until the first ControlAdd; GetStatusItem, RemovedEvents and OnActivation check for
        /// that.
        /// </summary>
        protected List<StatusItem> ItemList;
        protected BaseMenuController MenuController;
        protected MenuKeyControl HardKeyMenu;
        private System.ComponentModel.IContainer components;

        public StatusInfoControl()
        {
            InitializeComponent();
        }

        public StatusInfoControl(BaseMenuController menuController, MenuKeyControl hardKeyMenu)
            : this()
        {
            MenuController = menuController;
            HardKeyMenu = hardKeyMenu;
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1103:ReviewVisibleEventHandlers")]
            get
            {
                // Needs the two-argument constructor, since MenuController is null otherwise.
                return MenuController.SyncContext;
            }
        }

        protected void ControlAdd(StatusItem item)
        {
            if (ItemList == null)
            {
                ItemList = new List<StatusItem>();
            }

            // The item goes into ItemList for the event loops and into Controls so it is
            // displayed.
            ItemList.Add(item);
            Controls.Add(item);
        }

        /// <summary>
        /// Returns null when no item has been added; otherwise it indexes ItemList directly, so an
        /// index outside 0 to Count-1 throws ArgumentOutOfRangeException. With three items, index 2
        /// is the last valid one.
        /// </summary>
        private StatusItem GetStatusItem(int index)
        {
            StatusItem statusItem = null;
            if (ItemList != null)
            {
                statusItem = ItemList[index];
            }
            return statusItem;
        }

        private void ValueItemClickedEvent(object sender, StatusBarInfoItemEventArg e)
        {
            // An item with no menu key name does nothing. A HardKeyId of -1 calls AllMenuInactive
            // instead of selecting a key, any other id selects that key, and then the controller's
            // active menu name is set.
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

        /// <summary>
        /// Méthode chargée de retirer les événements du status Bar
        /// </summary>
        protected virtual void RemovedEvents()
        {
            // Deactivating a control with no items is allowed and does nothing.
            if (ItemList == null)
            {
                return;
            }

            foreach (StatusItem item in ItemList)
            {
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
            if (ItemList == null)
            {
                return;
            }

            foreach (StatusItem item in ItemList)
            {
                // Unsubscribing first keeps one handler per item even when activation repeats.
                item.ItemClickedEvent -= ValueItemClickedEvent;
                item.ItemClickedEvent += ValueItemClickedEvent;
            }
        }

        internal virtual void OnDeactivation()
        {
            RemovedEvents();
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
