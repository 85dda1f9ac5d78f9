/*
 * Shows a checklist of DeletionItem entries in a touch list, with a Select All box above it and
 * title and notes labels around it. Rows hold only style indices; the list asks for each cell's
 * content through GatheringItemEvent, which reads Text and IsChecked from the shared _itemList.
 * Row clicks and the Select All box both write IsChecked back into that list and rebuild the rows,
 * and _processingSelectAll keeps the two handlers from triggering each other.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using EvreRex;

namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    public partial class DeletionControl : UserControl
    {
        private List<DeletionItem> _itemList;
        private string _fontName;
        private string _header;
        private string _notes;
        /// <summary>
        /// True while code rather than the user is changing the Select All box, so
        /// SelectAllCheckBoxCheckStateChanged ignores that change.
        /// </summary>
        bool _processingSelectAll;

        public DeletionControl()
        {
            // Set before InitializeComponent and the first row build, so rows default to style 0,
            // the "Normal" row style the designer adds first.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 0;

            _fontName = "Arial"; 
            InitializeComponent();
            ReCreateTouchListRows();
            this.touchList1.SelectedIndex = -1;
        }
        public void UpdateItemStyleFont(string familyName)
        {
            // Skips the work when the family is unchanged; the comparison is case-sensitive.
            if (_fontName.Equals(familyName))
                return;
            _fontName = familyName;
            // Create Font object
            Font font = new Font(familyName, 11, FontStyle.Regular);

            // One 11 pt regular Font instance is shared by every text item style in every row
            // style and by the two labels and the Select All box.
            int rsCount = touchList1.RowStyles.Count;

            for (int i = 0; i < rsCount; i++)
            {
                EvreRex.ItemStyles itemStyles = this.touchList1.RowStyles[i]
                    .ItemStyles;

                foreach (EvreRex.ItemStyle r in itemStyles)
                {
                    if (r is EvreRex.ItemStyleText)
                    {
                        ((EvreRex.ItemStyleText)r).Font = font;
                    }
                }
            }
            this.TitleLabel.Font = font;
            this.NotesLabel.Font = font;
            this.SelectAllCheckBox.Font = font;
        }

        public bool SelectAllCheckState
        {
            get { return SelectAllCheckBox.Checked; }
            set { SelectAllCheckBox.Checked = value; }
        }

        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                this.TitleLabel.Text = value;
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
                this.NotesLabel.Text = value;
            }
        }

        public List<DeletionItem> ItemList
        {
            get { return _itemList; }
            set 
            { 
                // The list is kept by reference, so IsChecked changes made by clicks are visible
                // to whoever assigned it; assigning null leaves the list empty.
                _itemList = value;
                ReCreateTouchListRows();
            }
        }

        private void ReCreateTouchListRows()
        {
            ReCreateTouchListRows(-1);
        }

        /// <summary>
        /// Rebuilds every row from _itemList, then selects index (-1 for none). Rows carry only
        /// style indices cast from the item's enum values; cell content is gathered later through
        /// GatheringItemEvent, so ForceRefresh is what shows new IsChecked values.
        /// </summary>
        private void ReCreateTouchListRows(int index)
        {
            ClearRows();
            if (_itemList != null)
            {
                int rowType;
                int rowTypeSelected;

                foreach (DeletionItem item in _itemList)
                {
                    rowType = (int)item.RowType;
                    rowTypeSelected = (int)item.SelectedRowType;
                    Row row = null;
                    // Non-selectable items use the normal style for both states, so selection
                    // would not change their look.
                    if (item.IsSelectable)
                        row = new Row(rowType, rowTypeSelected);
                    else
                        row = new Row(rowType, rowType) { IsSelectable = false };
                    this.touchList1.Rows.Add(row);
                }
            }
            touchList1.SelectedIndex = index;
            touchList1.ForceRefresh();
        }

        private void ClearRows()
        {
            if (this.touchList1!=null && this.touchList1.Rows!=null)
                this.touchList1.Rows.Clear();
        }

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem anItem;
            GatheringItem(out anItem, args.RowIndex, args.RowItemStyle, args.IsSelectedRow);
            args.Item = anItem;
        }

        /// <summary>
        /// Only the text style named "Name" gets the item's Text; other text styles get an empty
        /// string. For example, row 2 with the check box style yields Checked equal to
        /// _itemList[2].IsChecked.
        /// </summary>
        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            if (aRowItemStyle is EvreRex.ItemStyleText)
            {
                string text = "";
                RowItemText rit = new RowItemText();
                if (aRowItemStyle.Name.Equals("Name") && _itemList != null)
                {
                    text = _itemList[aRowIndex].Text;
                }
                rit.Text = text;
                anItem = rit;
            }
            else if (aRowItemStyle is EvreRex.ItemStyleRectangle)
            {
                anItem = new RowItemRectangle();
            }
            else if (aRowItemStyle is EvreRex.ItemStyleCheckBox)
            {
                anItem = new RowItemCheckBox() { Checked = _itemList[aRowIndex].IsChecked };
            }
            else
            {
                anItem = new RowItem();
            }
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            int index = args.RowIndex;
            string itemName = args.Name;
            RowItem item = this.touchList1.Rows[index].Items[itemName];
            if (item is RowItemCheckBox)
            {
                var cb = item as RowItemCheckBox;
                // A click on the check box cell copies its current Checked value into the item, so
                // no rebuild is needed.
                _itemList[args.RowIndex].IsChecked = cb.Checked;
            }
            else
            {
                // A click elsewhere in the row flips IsChecked, and the rows are rebuilt keeping
                // this row selected so the check box is gathered again.
                if (_itemList[args.RowIndex].IsChecked)
                {
                    _itemList[args.RowIndex].IsChecked = false;
                }
                else
                {
                    _itemList[args.RowIndex].IsChecked = true;
                }
                ReCreateTouchListRows(index);
            }
            // Any unchecked item clears Select All, with the guard set so that handler does not
            // uncheck every item; checking the last item does not set Select All.
            if (!_itemList[args.RowIndex].IsChecked)
            {
                _processingSelectAll = true;
                SelectAllCheckState = false;
                _processingSelectAll = false;
            }
        }

        private void SelectAllCheckBoxCheckStateChanged(object sender, EventArgs e)
        {
            if (!_processingSelectAll)
            {
                // Copies the box state to every item and rebuilds with no row selected; without a
                // list only the box changes.
                if (_itemList != null)
                {
                    _processingSelectAll = true;
                    foreach (DeletionItem item in _itemList)
                    {
                        item.IsChecked = SelectAllCheckBox.Checked;
                    }
                    ReCreateTouchListRows();
                    _processingSelectAll = false;
                }
            }
        }

        private void Panel1Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            {
                // Paints a bevel: dark lines top, right and bottom, then white lines top, left and
                // bottom. With the designer height of 46, the dark bottom line is at y = 44 and
                // the white one at y = 45.
                g.Clear(panel1.BackColor);
                using (SolidBrush brush = new SolidBrush(panel1.BackColor))
                {

                    g.FillRectangle(brush, this.ClientRectangle);

                    brush.Color = Color.FromArgb(96, 96, 96);
                    g.FillRectangle(brush, 0, 0, this.Width, 1); //top (3d effect)
                    g.FillRectangle(brush, this.Width - 1, 0, 1, panel1.Height - 1); //right
                    g.FillRectangle(brush, 0, panel1.Height - 2, this.Width, 1); //bottom

                    brush.Color = Color.FromArgb(255, 255, 255);
                    int outerOffset = 0;
                    g.FillRectangle(brush, outerOffset, 1, this.Width - (2 + (outerOffset * 2)), 1); // top
                    g.FillRectangle(brush, outerOffset, 1, 1, panel1.Height - 3); // left
                    g.FillRectangle(brush, 0, panel1.Height - 1, this.Width, 1); // bottom
                    brush.Dispose();
                }
            }
        }
    }
    public class DeletionItem
    {
        public int Id { get; set; }
        public DeletionRowTypes RowType { get; set; }
        public DeletionRowTypes SelectedRowType { get; set; }
        public string Text { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsChecked { get; set; }

        public DeletionItem(string name, int id)
        {
            this.Text = name;
            // IsSelectable stays false unless the caller sets it, which makes the row
            // non-selectable.
            this.IsChecked = false;
            this.Id = id;
        }
    }
}
