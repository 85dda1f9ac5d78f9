using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// Control to use to show Calibration information.
    /// Basically a touchlist control that shows the item as read only
    /// </summary>
    public partial class VnaCalInfoControl : UserControl
    {
        private List<VnaCalInfoItem> _itemList;
        private System.Drawing.Size _currentSize;   // Coordinates of the size to keep events when resizing from changing the UI

        public VnaCalInfoControl()
        {
            // These static defaults are set before InitializeComponent, so rows created from here
            // on use row style 1.
            EvreRex.Row.DefaultNormalRowStyle = 1;
            EvreRex.Row.DefaultSelectedRowStyle = 1;

            InitializeComponent();

            // _itemList is still null here, so this only clears the rows and evens the columns.
            ReCreateTouchListRows();
            touchList1.SelectedIndex = -1;  // No selection.
        }

        private void VnaCalInfoControlResize(object sender, EventArgs e)
        {
            // Ignore resizes that don't change the width
            if (_currentSize.Width != this.Width)
            {
                _currentSize = this.Size;
                EvenColumn();
            }
        }

        /// <summary>
        /// Evens all the column in the widget. Call after resize event
        /// </summary>
        public void EvenColumn()
        {
            // These values replace the designer margins. For example, width 690 gives width 230
            // and half 76, so margins are 0, 154 (230-76) and 422 (460-38).
            int width = this.Width / 3;     // Found on main page
            int columnHalfWidth = width / 3;

            itemStyleText1.MarginLeft = 0;
            itemStyleText2.MarginLeft = width - columnHalfWidth;
            itemStyleText3.MarginLeft = (width * 2) - (columnHalfWidth / 2);

            itemStyleText4.MarginLeft = 0;
            itemStyleText5.MarginLeft = width - columnHalfWidth;
            itemStyleText6.MarginLeft = (width * 2) - (columnHalfWidth / 2);
        }

        #region Properties

        /// <summary>
        /// List of items to put on the touchlist
        /// </summary>
        public List<VnaCalInfoItem> ItemList
        {
            get 
            {
                return _itemList; 
            }
            set 
            {
                // The previous list is emptied before it is replaced, so a caller still holding it
                // sees it cleared.
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }

                _itemList = value;

                ReCreateTouchListRows();
 
            }
        }

        #endregion Properties


        /// <summary>
        /// Set the UI selection to -1. Deselecting
        /// </summary>
        public void ClearSelectable()
        {
            this.touchList1.SelectedIndex = -1;
            this.touchList1.Invalidate();
        }

        /// <summary>
        /// Remove all the rows from the touchlist
        /// </summary>
        public void ClearRows()
        {
            if (touchList1 != null)
            {
                if (touchList1.Rows != null)
                {
                    touchList1.Rows.Clear();
                }
            }
        }

        public void TopOfList()
        {
            this.touchList1.SelectedIndex = -1;
        }

        public void BottomOfList()
        {
            int numOfRow = -1;

            if (_itemList != null)
            {
                numOfRow = _itemList.Count;
            }

            this.touchList1.SelectedIndex = numOfRow;
        }

        /// <summary>
        /// Creates the touchlist rows from the item list
        /// Each of the touchlist rows will have 3 columns
        /// </summary>
        private void ReCreateTouchListRows()
        {
            ClearRows();
            EvenColumn();

            // Now make touchlist rows, if there is an item list
            if (_itemList != null)
            {

                // Define row types
                int RowType;
                int SelectedRowType;

                // Loop through the item list, creating touchlist rows
                foreach (VnaCalInfoItem item in _itemList)
                {
                    RowType = (int)item.RowType;
                    SelectedRowType = (int)item.SelectedRowType;
                    // A non-selectable row uses RowType for both normal and selected style, so
                    // SelectedRowType is ignored.
                    EvreRex.Row row = item.IsSelectable ? new EvreRex.Row(RowType, SelectedRowType) : new EvreRex.Row(RowType, RowType) { IsSelectable = false };
                    touchList1.Rows.Add(row);
                }
            }
            
            // Rebuilding always drops the selection and forces a redraw.
            touchList1.SelectedIndex = -1;
            touchList1.ForceRefresh();

        }

        /// <summary>
        /// Redirects function.
        /// </summary>
        private void TouchList1GatheringItemEvent(object sender, EvreRex.GatheringItemEventArgs args)
        {
            EvreRex.RowItem anItem;
            GatheringItem(out anItem, args.RowIndex, args.RowItemStyle, args.IsSelectedRow);
            args.Item = anItem;
        }

        /// <summary>
        /// Displays the info on the touchlist
        /// </summary>
        internal void GatheringItem(out EvreRex.RowItem anItem, int aRowIndex, EvreRex.ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            if (aRowItemStyle is EvreRex.ItemStyleText) 
            {
                EvreRex.RowItemText anItemText = new EvreRex.RowItemText();

                // Fill in based on itemstyle
                if (aRowItemStyle.Name.Equals("ItemStyleText1") && _itemList != null)
                {
                    // There is one row per item, so aRowIndex indexes _itemList directly.
                    anItemText.Text = _itemList[aRowIndex].Text1;
                }
                else if ( aRowItemStyle.Name.Equals("ItemStyleText2") && _itemList != null)
                {
                    anItemText.Text = _itemList[aRowIndex].Text2 != null ? _itemList[aRowIndex].Text2 : "";
                }
                else if ( aRowItemStyle.Name.Equals("ItemStyleText3") && _itemList != null)
                {
                    anItemText.Text = _itemList[aRowIndex].Text3 != null ? _itemList[aRowIndex].Text3 : "";
                }
                else
                {
                    anItemText.Text = "";
                }

                // Give the row item object
                anItem = anItemText;
                
            }
            else if (aRowItemStyle is EvreRex.ItemStyleRectangle)
            {
                // Rectangle styles get an empty rectangle item and draw no text.
                EvreRex.RowItemRectangle anItemRectangle = new EvreRex.RowItemRectangle();

                anItem = anItemRectangle;
            }
            else
            {
                
                anItem = new EvreRex.RowItem();
            }
        }
    }
}
