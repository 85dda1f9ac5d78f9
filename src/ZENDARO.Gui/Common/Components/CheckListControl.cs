/*
 * A user control that shows a title, a bevelled panel holding a Select All check box, a touch list
 * with one check-box row per CheckListItem, and a notes label. Assigning ItemList rebuilds the
 * rows. The touch list then pulls each row's check box and text through GatheringItem, reading
 * IsChecked and Text from _itemList by row index. A row click updates that item, clears Select All
 * if the item ends unchecked, then raises ItemCheckChangedEvent. Toggling Select All writes its
 * state to every item and rebuilds the rows. _processingSelectAll keeps these two paths from
 * triggering each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvreRex;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Components
{
    /// <summary>
    /// Behaves similiarly to a ListBox or some sort, but uses a list of check boxes for the 
    /// selected item feedback
    /// </summary>
    public class CheckListControl : UserControl
    {
        #region Data Members

        /// <summary>
        /// Row i of touchList1 always shows item i of this list. It stays null until ItemList is
        /// assigned.
        /// </summary>
        private List<CheckListItem> _itemList; 
        /// <summary>
        /// Holds the last family applied by UpdateItemStyleFont and is read only to skip repeat
        /// calls.
        /// </summary>
        private string _fontName;
        
        /// <summary>
        /// The getters return these copies, not the label text.
        /// </summary>
        private string _header;
        private string _notes;

        /// <summary>
        /// Guards against re-entry. Clearing Select All from a row click raises CheckStateChanged,
        /// and without this flag that handler would uncheck every item.
        /// </summary>
        private bool _processingSelectAll = false;

        #endregion

        #region Events

        /// <summary>
        /// Raised once per row click, after the item's IsChecked has been updated. Assigning
        /// ItemList raises nothing.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int,bool>> ItemCheckChangedEvent;
        private void OnItemCheckChangedEvent(TwoParamEventArgs<int,bool> e)
        {
            // A local copy is taken so that a handler removed between the null test and the call
            // cannot cause a null call.
            EventHandler<TwoParamEventArgs<int, bool>> handler = this.ItemCheckChangedEvent;
            if (handler != null) handler(this, e);
        }

        #endregion
        
        #region Constructor

        public CheckListControl()
        {
            // Style index 0 is the single "Normal" row style added in InitializeComponent.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 0;
            _fontName = "Arial";

            // Must run before any row work, because touchList1 and its row styles are created
            // here.
            InitializeComponent();

            // _itemList is still null here, so the list starts with no rows.
            this.ReCreateTouchListRows();
            
            //for some reason, a row gets selected by default, this will unselect it
            touchList1.SelectedIndex = -1;
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Only ItemStyleText entries change; the check box style keeps its images. No refresh or
        /// row rebuild is requested here.
        /// </summary>
        public void UpdateItemStyleFont(string familyName)
        {
            // The comparison is case-sensitive. _fontName starts as "Arial", matching the designer
            // fonts, so passing "Arial" first changes nothing.
            if (_fontName.Equals(familyName))
            {
                return;
            }
            _fontName = familyName;

            // One 11pt regular Font is shared by every text style and all three labels, matching
            // the designer size.
            Font f = new Font(familyName, 11f, FontStyle.Regular);
            for (int i = 0; i < touchList1.RowStyles.Count; ++i)
            {
                ItemStyles styles = touchList1.RowStyles[i].ItemStyles;
                
                foreach (ItemStyleText ts in styles.OfType<ItemStyleText>())
                {
                    ts.Font = f;
                }
            }
            this.TitleLabel.Font = f;
            this.NotesLabel.Font = f;
            this.SelectAllCheckBox.Font = f;
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Setting this raises CheckStateChanged, so the Select All handler sets every item to the
        /// value and rebuilds the rows, unless _processingSelectAll is already set.
        /// </summary>
        public bool SelectAllCheckState
        {
            get
            {
                return SelectAllCheckBox.Checked;
            }
            set
            {
                SelectAllCheckBox.Checked = value;
            }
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

        public List<CheckListItem> ItemList
        {
            get
            {
                return _itemList;
            }
            // The list is kept by reference. Items added or removed later show only after the rows
            // are rebuilt, and assigning the list clears the selection.
            set
            {
                _itemList = value;
                this.ReCreateTouchListRows();
            }
        }

        /// <summary>
        /// Hides only the box. panel1 stays visible, and no item state changes.
        /// </summary>
        public bool SelectAllEnabled
        {
            get 
            {
                return this.SelectAllCheckBox.Visible;
            }
            set 
            {
                this.SelectAllCheckBox.Visible = value;
            }
        }
        #endregion
        
        #region TouchList Methods

        /// <summary>
        /// Used by the constructor, the ItemList setter and the Select All handler.
        /// </summary>
        private void ReCreateTouchListRows()
        {
            this.ReCreateTouchListRows(-1);
        }

        /// <summary>
        /// Rows hold only style indexes. Their check box and text are gathered later, so the number
        /// of rows equals the number of list items and their content always comes from the list.
        /// index is the row to select afterwards.
        /// </summary>
        private void ReCreateTouchListRows(int index)
        {
            this.ClearRows();
            if (_itemList != null)
            {
                foreach (CheckListItem item in _itemList)
                {
                    // These enum values are used as indexes into touchList1.RowStyles. The
                    // designer adds only one style, at index 0.
                    int rowType = ((int)item.RowType);
                    int selectedRowType = ((int)item.SelectedRowType);

                    Row tempRow;
                    if (item.IsSelectable)
                    {
                        // The first argument is the style used normally, the second the style used
                        // while the row is selected.
                        tempRow = new Row(rowType, selectedRowType);
                    }
                    else
                    {
                        // A non-selectable row uses its normal style when selected, so selecting
                        // it changes nothing visible.
                        tempRow = new Row(rowType, rowType);
                        tempRow.IsSelectable = false;
                    }
                    
                    touchList1.Rows.Add(tempRow);
                }
            }
            // Passing -1 leaves no row selected.
            touchList1.SelectedIndex = index;
            // Makes the list gather its items again, so changed IsChecked values are drawn.
            touchList1.ForceRefresh();
        }

        private void ClearRows()
        {
            if (touchList1 != null && touchList1.Rows != null)
            {
                touchList1.Rows.Clear();
            }
        }

        /// <summary>
        /// Adapts the touch list event to GatheringItem and hands the built item back through
        /// args.Item.
        /// </summary>
        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem item;
            GatheringItem(out item, args.RowIndex, args.RowItemStyle , args.IsSelectedRow);
            args.Item = item;
        }

        /// <summary>
        /// Called for each item style of each row. Styles are matched by type in order: text,
        /// rectangle, check box, anything else. For example, row 2 under the "Normal" style gathers
        /// a check box set from item 2's IsChecked, then a text item holding item 2's Text. The
        /// name test is case-sensitive.
        /// </summary>
        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, bool anIsSelectedRow)
        {
            if (aRowItemStyle is ItemStyleText)
            {
                string text = " ";

                RowItemText textitem = new RowItemText();
                // Only the text style named "Name" shows the item text. Any other text style gets
                // an empty string.
                if (aRowItemStyle.Name.Equals("Name") && _itemList != null)
                {
                    text = _itemList[aRowIndex].Text;
                }
                else
                {
                    text = "";
                }

                textitem.Text = text;

                anItem = textitem;

                return;
            }

            if (aRowItemStyle is ItemStyleRectangle)
            {
                // Rectangle styles get a blank item with no data from the list.
                anItem = new RowItemRectangle();
                return;
            }

            if (aRowItemStyle is ItemStyleCheckBox)
            {
                RowItemCheckBox checkBoxRowItem = new RowItemCheckBox();
                // Rows exist only for items in _itemList, one per item, so the row index is in
                // range here.
                checkBoxRowItem.Checked = _itemList[aRowIndex].IsChecked;
                anItem = checkBoxRowItem;
                return;
            }

            // A style of any other type gets a plain RowItem.
            anItem = new RowItem();
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            int rowIndex = args.RowIndex;
            string name = args.Name;

            // The clicked item is found by its style name within the row.
            RowItem row = touchList1.Rows[rowIndex].Items[name];

            //set based on what was clicked
            if (row is RowItemCheckBox)
            {
                RowItemCheckBox checkbox = row as RowItemCheckBox;
                // The model takes the state shown by the row's check box, so no rebuild is needed
                // on this path.
                _itemList[args.RowIndex].IsChecked = checkbox.Checked;
            }
            else 
            {
                // A click on any item other than the check box toggles the state itself. Rows are
                // rebuilt so the check box is gathered again, and the clicked row stays selected.
                _itemList[args.RowIndex].IsChecked = !_itemList[args.RowIndex].IsChecked;
                //remake to refressh checkboxes
                this.ReCreateTouchListRows(rowIndex);
            }

            //unselect select all because these are already checked
            if (!_itemList[args.RowIndex].IsChecked)
            {
                // The flag must be set before changing the box. The handler then returns without
                // resetting the other items.
                _processingSelectAll = true;
                // Example: with three items checked and Select All on, clicking item 1 unchecks it
                // and turns Select All off, while items 0 and 2 stay checked. Checking item 1
                // again does not turn Select All back on.
                this.SelectAllCheckState = false;
                _processingSelectAll = false;
            }

            // Raised after Select All is updated. Its arguments are the row index and the new
            // state.
            OnItemCheckChangedEvent(new TwoParamEventArgs<int, bool>(args.RowIndex, _itemList[args.RowIndex].IsChecked));
        }
        #endregion

        #region Select All Methods

        //Changes the check state of all the items in the list based on the check box
        private void SelectAllCheckBoxCheckStateChanged(object sender, EventArgs e)
        {

            // A bulk change raises no ItemCheckChangedEvent for the individual items.
            if (!_processingSelectAll && _itemList != null)
            {
                // The flag is held through the loop and the rebuild, so a CheckStateChanged raised
                // in that time is ignored.
                _processingSelectAll = true;
                foreach (CheckListItem item in _itemList)
                {
                    // Non-selectable rows are included, because IsSelectable is not checked here.
                    item.IsChecked = this.SelectAllCheckBox.Checked;
                }
                // The rebuild leaves no row selected.
                this.ReCreateTouchListRows();
                _processingSelectAll = false;
            }
        }

        #endregion
        
        #region Paint Methods
        private void Panel1Paint(object sender, PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            {
                // The panel is painted fully in its own colour before the bevel lines go on top.
                gfx.Clear(this.panel1.BackColor);

                using (SolidBrush sBrush = new SolidBrush(this.panel1.BackColor))
                {
                    gfx.FillRectangle(sBrush, this.ClientRectangle);

                    // Dark lines on the top, right and bottom edges and white lines inside them
                    // give the panel a one-pixel bevel.
                    sBrush.Color = Color.FromArgb(96, 96, 96);
                    // With the designer size of 300 by 46, the dark lines are row y=0, column
                    // x=299 for 45 pixels, and row y=44.
                    gfx.FillRectangle(sBrush, 0, 0, this.Width, 1);
                    gfx.FillRectangle(sBrush, this.Width - 1, 0, 1, this.panel1.Height - 1);
                    gfx.FillRectangle(sBrush, 0, this.panel1.Height - 2, this.Width, 1);

                    // The white lines are row y=1 for 298 pixels, column x=0 from y=1 for 43
                    // pixels, and row y=45. Widths use the control's width, and heights use the
                    // panel's height.
                    sBrush.Color = Color.FromArgb(255, 255, 255);
                    gfx.FillRectangle(sBrush, 0, 1, this.Width - 2, 1);
                    gfx.FillRectangle(sBrush, 0, 1, 1, this.panel1.Height - 3);
                    gfx.FillRectangle(sBrush, 0, this.panel1.Height - 1, this.Width, 1);
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// The designer container is disposed only when disposing; the base class then disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private IContainer components;
        private EvreRex.TransparentControls.TLabel TitleLabel;
        private EvreRex.TransparentControls.TLabel NotesLabel;
        /// <summary>
        /// Holds the unchecked image, then the checked image, in that order. The row check box
        /// style draws from it.
        /// </summary>
        private TImageList CheckBoxImageList;
        private EvreRex.TouchList touchList1;
        private EvreRex.TransparentControls.TCheckBox SelectAllCheckBox;
        private Panel panel1;
        private TImage tImage1;
        private TImage tImage2;

        /// <summary>
        /// WinForms docks children in reverse order of addition, so TitleLabel takes the top (0 to
        /// 66), panel1 sits below it (66 to 112), NotesLabel takes the bottom (262 to 346) and
        /// touchList1 fills the 150 pixels between.
        /// </summary>
        private void InitializeComponent()
        {
            EvreRex.RowStyle rowStyle1 = new EvreRex.RowStyle();
            ItemStyleCheckBox itemStyleCheckBox1 = new ItemStyleCheckBox();
            ItemStyleText itemStyleText1 = new ItemStyleText();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CheckListControl));
            this.tImage1 = new TImage();
            this.tImage2 = new TImage();
            this.CheckBoxImageList = new TImageList();
            this.TitleLabel = new EvreRex.TransparentControls.TLabel();
            this.NotesLabel = new EvreRex.TransparentControls.TLabel();
            this.touchList1 = new EvreRex.TouchList();
            this.SelectAllCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tImage1
            // 
            this.tImage1.ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png";
            this.tImage1.Name = "unchecked";
            // 
            // tImage2
            // 
            this.tImage2.ImageFromResx = "ZENDARO.Gui.Resources.checked.png";
            this.tImage2.Name = "checked";
            // 
            // CheckBoxImageList
            // 
            this.CheckBoxImageList.Images.Add(this.tImage1);
            this.CheckBoxImageList.Images.Add(this.tImage2);
            // 
            // TitleLabel
            // 
            this.TitleLabel.BackColor = Color.Transparent;
            this.TitleLabel.Dock = DockStyle.Top;
            this.TitleLabel.Font = new Font("Arial", 11f, FontStyle.Regular);
            this.TitleLabel.Location = new Point(0, 0);
            this.TitleLabel.MarginLeftRight = 3;
            this.TitleLabel.MarginTopBottom = 0;
            this.TitleLabel.TextAlignVertical = StringAlignment.Center;
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new Size(300, 66);
            this.TitleLabel.Text = "Delete all the custom files selected below:";
            // 
            // NotesLabel
            // 
            this.NotesLabel.BackColor = Color.Transparent;
            this.NotesLabel.Dock = DockStyle.Bottom;
            this.NotesLabel.Font = new Font("Arial", 11f, FontStyle.Regular);
            this.NotesLabel.Location = new Point(0, 262);
            this.NotesLabel.MarginLeftRight = 3;
            this.NotesLabel.MarginTopBottom = 0;
            this.NotesLabel.TextAlignVertical = StringAlignment.Center;
            this.NotesLabel.Name = "NotesLabel";
            this.NotesLabel.Size = new Size(300, 84);
            this.NotesLabel.Text = "";
            // 
            // touchList1
            // 
            this.touchList1.AllRowsCount = 4;
            this.touchList1.BackColor = Color.White;
            this.touchList1.BackgroundEndColor = Color.FromArgb(201, 201, 201);
            this.touchList1.BackgroundStartColor = Color.FromArgb(201, 201, 201);
            this.touchList1.CursorGradientBackground.Color1 = Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color2 = Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color3 = Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color4 = Color.FromArgb(202, 226, 176);
            this.touchList1.Dock = DockStyle.Fill;
            this.touchList1.Location = new Point(0, 112);
            this.touchList1.Name = "touchList1";
            this.touchList1.OverScrollingEnabled = false;
            itemStyleCheckBox1.Name = "ItemStyleCheckBox1";
            itemStyleText1.Font = new Font("Arial", 11f, FontStyle.Regular);
            itemStyleCheckBox1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            itemStyleCheckBox1.TImageList = this.CheckBoxImageList;
            itemStyleText1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            itemStyleText1.MarginLeft = 40;
            itemStyleText1.Name = "Name";
            rowStyle1.ItemStyles.Add(itemStyleCheckBox1);
            rowStyle1.ItemStyles.Add(itemStyleText1);
            rowStyle1.Name = "Normal";
            rowStyle1.RowHeight = 40;
            this.touchList1.RowStyles.Add(rowStyle1);
            this.touchList1.SeparatorEnabled = false;
            this.touchList1.Size = new Size(300, 150);
            this.touchList1.TabIndex = 6;
            this.touchList1.UseGradientBackground = false;
            this.touchList1.GatheringItemEvent += new GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.RowItemClicked += new RowItemClickedEventHandler(this.TouchList1RowItemClicked);
            // 
            // SelectAllCheckBox
            // 
            this.SelectAllCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.SelectAllCheckBox.Font = new Font("Arial", 11f, FontStyle.Regular);
            this.SelectAllCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.SelectAllCheckBox.TextAlignHorizontal = StringAlignment.Near;
            this.SelectAllCheckBox.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("SelectAllCheckBox.ImageCheckedDesignerOnly");
            this.SelectAllCheckBox.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("SelectAllCheckBox.ImageUncheckedDesignerOnly");
            this.SelectAllCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.SelectAllCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.SelectAllCheckBox.Location = new Point(2, 2);
            this.SelectAllCheckBox.Name = "SelectAllCheckBox";
            this.SelectAllCheckBox.Size = new Size(297, 40);
            this.SelectAllCheckBox.TabIndex = 9;
            this.SelectAllCheckBox.Text = "Select All";
            this.SelectAllCheckBox.TextMarginLeft = 40;
            this.SelectAllCheckBox.CheckStateChanged += new EventHandler(this.SelectAllCheckBoxCheckStateChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(201, 201, 201);
            this.panel1.Controls.Add(this.SelectAllCheckBox);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(300, 46);
            this.panel1.Paint += new PaintEventHandler(this.Panel1Paint);
            // 
            // CheckListControl
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.touchList1);
            this.Controls.Add(this.NotesLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TitleLabel);
            this.Name = "CheckListControl";
            this.Size = new Size(300, 346);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
