/*
 * Shows total, used and free physical memory as three rows in a touch text viewer inside a dialog
 * without a menu. On each activation the viewer is attached to this dialog, refilled with fresh
 * figures and activated. On deactivation it is deactivated and detached again, so the numbers
 * reflect memory at the moment the dialog opens rather than updating live. Escape closes the
 * dialog, and every other key goes to the viewer's own key handler.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Gui.Common.Components.TextViewer;
using OpenNETCF;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// the physical memory status window
    /// used as memory status dialog
    /// </summary>
    public class MemoryStatusWindow : DialogBaseControl
    {
        #region private

        /// <summary>
        /// key-lock
        /// </summary>
        private readonly object _lockObj = new object();

        #endregion

        #region constructor

        public MemoryStatusWindow()
        {
            InitializeComponent();

            //update language
            Title = "Physical Memory Status";

            //no menu display
            MenuVisible = false;
        }

        #endregion

        #region initialize


        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "MemoryStatusWindow";
            Size = new System.Drawing.Size(340, 231);
            ResumeLayout(false);

        }

        #endregion

        #region Code Implementation

        /// <summary>
        /// display the memory information
        /// </summary>
        private void DisplayInformation()
        {
            // The three figures come back as floats and are labelled in MB. Each is joined to "
            // MB" by float-to-string conversion, so 512.5 becomes "512.5 MB" under a culture that
            // uses a dot separator.
            float total, used, free;
            MemoryStatus.GetAvailableMemory(out total, out used, out free);

            //get items' data from result
            List<TouchTextViewerItem> itemList = new List<TouchTextViewerItem>();

            //create the data table item
            TouchTextViewerItem tableItem = new TouchTextViewerItem
                                            {
                                                RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                                                SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                                                Text = "Total: ",
                                                Text2 = total + " MB"
                                            };
            //add to the list
            itemList.Add(tableItem);

            //create the data table item
            tableItem = new TouchTextViewerItem
                        {
                            RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            Text = "Used: ",
                            Text2 = used + " MB"
                        };
            //add to the list
            itemList.Add(tableItem);

            //create the data table item
            tableItem = new TouchTextViewerItem
                        {
                            RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            Text = "Free: ",
                            Text2 = free + " MB"
                        };
            //add to the list
            itemList.Add(tableItem);

            //reset the touchCtrl item list
            TouchTextViewerCtrl.ItemList = itemList;
        }

        #region response to Key Pressed

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Assigned in both switch branches, so it is always set before the check below.
            bool keyHandled;

            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        keyHandled = true;
                        OnEscapeKeyPressed();
                        break;
                    default:
                        keyHandled = false;
                        break;
                }
            }
            if (keyHandled)
            {
                e.Handled = true;
            }
            else
            {
                // Keys other than Escape are left unhandled here and passed to the viewer with the
                // same sender and args, so the viewer decides what they do.
                TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
            }
        }

        #endregion

        #region Override Methods

        internal override void OnActivation()
        {
            base.OnActivation();

            // Order matters: the viewer is parented and styled before it is added, and its items
            // are filled before it is activated, so it starts with the new rows.
            TouchTextViewerCtrl.Parent = this;
            //reset the font that the arial font maybe deleted while running the app.
            TouchTextViewerCtrl.UpdateItemStyleFont("Arial");
            // Added on every activation and removed on every deactivation, so each open and close
            // cycle leaves the dialog's set of controls as it was.
            AddControl(TouchTextViewerCtrl);
            DisplayInformation();
            TouchTextViewerCtrl.OnActivation();
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();

            // Reverses activation: the viewer is deactivated before it is removed from the dialog.
            TouchTextViewerCtrl.OnDeactivation();
            RemoveControl(TouchTextViewerCtrl);
        }

        #endregion

        #endregion
    }
}
