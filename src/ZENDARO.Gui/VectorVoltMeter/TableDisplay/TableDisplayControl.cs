/*
 * Shows a list of TableRowTouchItem objects as a five-column touch table with a lock image column,
 * and turns touches, taps on the image and up/down key twiddles into row events and selection
 * moves. Assigning ItemList rebuilds every visual row from the items, UpdateRow swaps a single
 * row, and the list's gathering callback pulls cell text and images from the items on demand.
 * Column margins are scaled to the control width on activation and on resize. A Twiddle object,
 * created in OnActivation and dropped in OnDeactivation, turns repeated key presses into larger
 * selection steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common.Events;
using ZENDARO.Common.Twiddler;
using EvreRex;
using RowStyle = EvreRex.RowStyle;

namespace ZENDARO.Gui.VectorVoltMeter.TableDisplay
{
    public partial class TableDisplayControl : UserControl
    {
        #region members
        /// <summary>
        /// Data source behind the visual rows; row i of touchList1 is drawn from element i, so both
        /// must keep the same count and order.
        /// </summary>
        private List<TableRowTouchItem> _itemList;
        /// <summary>
        /// Null while the control is inactive; HandleKeyTwiddle then falls back to a step of 1.
        /// </summary>
        private Twiddle _twiddler;                   // twiddle controller
        #endregion

        #region Ctor
        public TableDisplayControl()
        {
            // These defaults are set before InitializeComponent so that rows created from here on
            // pick up the Stored and Actived styles.
            Row.DefaultNormalRowStyle = (int)VVMTableRowTypes.Stored;
            Row.DefaultSelectedRowStyle = (int)VVMTableRowTypes.Actived;
            InitializeComponent();
            // With no items yet this only clears the rows and leaves nothing selected.
            ReCreateTouchListRows();
            touchList1.SelectedIndex = -1;
        }
        #endregion

        #region Properties
        public List<TableRowTouchItem> ItemList
        {
            get { return _itemList; }
            set 
            {
                // The old list is cleared in place, so any other holder of that list object sees
                // it emptied; assigning the same list again skips this step.
                if ((_itemList != null) && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;

                }

                _itemList = value;
                // Every assignment rebuilds all rows and resets the selection to none.
                ReCreateTouchListRows();
            }
        }

        /// <summary>
        /// Reads and writes the list's selected index directly; -1 means no selection.
        /// </summary>
        public int SelectedRow
        {
            get { return touchList1.SelectedIndex; } 
            set { touchList1.SelectedIndex = value; }
        }
        #endregion

        #region Events
        public event EventHandler<OneParamEventArg<int>> RowDoubleClickedEvent;
        public event EventHandler<OneParamEventArg<int>> RowClickedEvent;
        public event EventHandler<OneParamEventArg<int>> ImageClickedEvent; 
        #endregion
        #region Operations
        /// <summary>
        /// Margins are realigned first, and the twiddler is built only once, so calling this again
        /// while active does not start a second thread.
        /// </summary>
        public void OnActivation()
        {
            AllignRows();

            if (_twiddler == null)
            {
                // AcceleratorProc maps a level to a step size: above 1 up to 3 gives 1, up to 9
                // gives 2, then one more for each band of 3, up to 9 for levels 28 to 30; any
                // other level gives 10. For example, level 10 falls in the band above 9 up to 12
                // and gives 3.
                _twiddler = new Twiddle
                     {
                         AcceleratorProc = (level) => // Below logic is based on empirical calculations
                                               ((level > 1) && (level <= 3))
                                                   ? 1
                                                   : ((level > 3) && (level <= 9))
                                                         ? 2
                                                         : ((level > 9) && (level <= 12))
                                                               ? 3
                                                               : ((level > 12) && (level <= 15))
                                                                     ? 4
                                                                     : ((level > 15) && (level <= 18))
                                                                           ? 5
                                                                           : ((level > 18) && (level <= 21))
                                                                                 ? 6
                                                                                 : ((level > 21) && (level <= 24))
                                                                                       ? 7
                                                                                       : ((level > 24) &&
                                                                                          (level <= 27))
                                                                                             ? 8
                                                                                             : ((level > 27) &&
                                                                                                (level <= 30))
                                                                                                   ? 9
                                                                                                   : 10,
                         SleepTime = 350,
                         UpperLimit = 600
                     };
                _twiddler.StartDecelerateThread();
            }
        }

        /// <summary>
        /// Stops the background thread and drops the twiddler so that the next OnActivation builds
        /// a new one.
        /// </summary>
        public void OnDeactivation()
        {
            if (_twiddler != null)
            {
                _twiddler.StopDecelerateThread();
                _twiddler = null;
            }
            
        }

        /// <summary>
        /// Copies the display fields of item into the stored item at index (Measurement is not
        /// among them), then replaces the visual row so that its style follows the new RowType and
        /// SelectedRowType. An index outside the list throws from the list indexer.
        /// </summary>
        public void UpdateRow(TableRowTouchItem item, int index)
        {
            if (_itemList == null)
            {
                return;
            }

            // Takes the same lock as ReCreateTouchListRows, so a row swap never interleaves with a
            // full rebuild.
            lock (_rowUpdateLock)
            {
                _itemList[index].Absolute1 = item.Absolute1;
                _itemList[index].Absolute2 = item.Absolute2;
                _itemList[index].Relative1 = item.Relative1;
                _itemList[index].Relative2 = item.Relative2;
                _itemList[index].ImageIndex = item.ImageIndex;
                _itemList[index].IsLived = item.IsLived;
                _itemList[index].RowIndex = item.RowIndex;
                _itemList[index].IsSelectable = item.IsSelectable;
                _itemList[index].RowType = item.RowType;
                _itemList[index].SelectedRowType = item.SelectedRowType;

                // The row is removed and reinserted rather than restyled, because its styles are
                // fixed when the Row is constructed.
                touchList1.Rows.RemoveAt(index);

                int normalRowstyle    = (int)item.RowType;
                int selectedRowStyle = (int) item.SelectedRowType;

                // A row that cannot be selected uses its normal style for both states, so it never
                // shows the selected look.
                Row newRow = item.IsSelectable?
                             new Row(normalRowstyle, selectedRowStyle):
                             new Row(normalRowstyle, normalRowstyle) {IsSelectable = false };
                             
                touchList1.Rows.Insert(index, newRow);

                touchList1.ForceRefresh();
            }
        }

        /// <summary>
        /// Turns one key press into a signed step for MoveSelection: up is negative, down positive.
        /// TwiddleForWard returns a delegate that is invoked at once to get the accelerated amount.
        /// </summary>
        public void HandleKeyTwiddle(bool isUp)
        {
            int selection = 0;
            // With no twiddler this stays 1, so the step is 1 for either key.
            double twiddleSelection = 1;
            try
            {
                if (isUp)
                {
                    if (_twiddler != null)
                    {
                        twiddleSelection = -_twiddler.TwiddleForWard()();
                    }

                }
                else
                {
                    if (_twiddler != null)
                    {
                        twiddleSelection = _twiddler.TwiddleForWard()();
                    }

                }

                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // value, so 2.5 becomes 2.
                selection = Convert.ToInt32(twiddleSelection);
            }
            catch (Exception)
            {
                selection = 1;
            }
            finally
            {
                // Runs on success and on failure, so every key press moves the selection; after an
                // exception the step is 1.
                MoveSelection(selection);            
            }

        } 
        #endregion
        #region Helper functions

        /// <summary>
        /// _currentWidth starts at 0, so the first call always computes margins; later calls do
        /// nothing until the width changes.
        /// </summary>
        private void AllignRows()
        {
            if (_currentWidth == Width)
            {
                return;
            }
            _currentWidth = Width;
            
            if (touchList1.RowStyles.Count >= 4)
            {
                // VVMTableRowTypes values are used as indices into RowStyles, so they must follow the
                // order the styles are added in InitializeComponent.
                RowStyle rs = touchList1.RowStyles[(int) VVMTableRowTypes.Title];
                UpdateRowItemMargin(rs);

                rs = touchList1.RowStyles[(int) VVMTableRowTypes.Stored];
                UpdateRowItemMargin(rs);

                rs = touchList1.RowStyles[(int) VVMTableRowTypes.Actived];
                UpdateRowItemMargin(rs);

                rs = touchList1.RowStyles[(int)VVMTableRowTypes.Lived];
                UpdateRowItemMargin(rs);

                Refresh();
            }
        }

        /// <summary>
        /// Splits the width into five equal integer columns and overrides the fixed margins set in
        /// the designer. For Width 480 the column width is 96: Measurement gets 1 or 33 on the left
        /// and 384 on the right, Absolute1 94/288, Absolute2 190/192, Relative1 286/96, Relative2
        /// 382/1, and the image 1/417.
        /// </summary>
        private void UpdateRowItemMargin(RowStyle rs)
        {
            int margin = Width/5;

            foreach (ItemStyle style in rs.ItemStyles)
            {
                var itemStyleText = style as ItemStyleText;
                if (itemStyleText != null)
                {
                    string name = itemStyleText.DisplayMember;

                    switch (name)
                    {
                        // Only the Title row starts the text at 1; the other rows leave the first
                        // 33 pixels for the lock image.
                        case "Measurement":
                            (style as ItemStyleText).MarginLeft = rs.Name.Equals("Title") ? 1 : 33;
                            (style as ItemStyleText).MarginRight = (4 * margin);

                            break;

                        case "Absolute1":

                            (style as ItemStyleText).MarginLeft = ((margin) - (2));
                            (style as ItemStyleText).MarginRight = (3 * margin);

                            break;

                        case "Absolute2":

                            (style as ItemStyleText).MarginLeft = ((2 * margin) - (2));
                            (style as ItemStyleText).MarginRight = (2 * margin);

                            break;

                        case "Relative1":

                            (style as ItemStyleText).MarginLeft = ((3 * margin) - (2));
                            (style as ItemStyleText).MarginRight = (margin);

                            break;

                        case "Relative2":

                            (style as ItemStyleText).MarginLeft = ((4 * margin) - (2));
                            (style as ItemStyleText).MarginRight = 1;

                            break;
                    }
                }
                else if (style is ItemStyleImage)
                {
                    (style as ItemStyleImage).MarginLeft = 1;
                    (style as ItemStyleImage).MarginRight = (4 * margin + 33);
                }
            }
        }

        private void ReCreateTouchListRows()
        {
            ReCreateTouchListRows(-1);
        }

        /// <summary>
        /// Rebuilds every row from _itemList under the row lock and then selects index; the
        /// parameterless overload passes -1 for no selection.
        /// </summary>
        private void ReCreateTouchListRows(int index)
        {
            lock (_rowUpdateLock)
            {
                // Rows are cleared even when _itemList is null, so setting ItemList to null
                // empties the table.
                ClearRows();

                if (_itemList != null)
                {
                    foreach (TableRowTouchItem item in _itemList)
                    {
                        int normalRowstyle   = (int) item.RowType;
                        int selectedRowStyle = (int) item.SelectedRowType;

                        Row row = item.IsSelectable ? 
                                  new Row(normalRowstyle, selectedRowStyle) : 
                                  new Row(normalRowstyle, normalRowstyle){IsSelectable = false};
                        touchList1.Rows.Add(row);
                    }
                }

                touchList1.SelectedIndex = index;
                touchList1.ForceRefresh();
            }
        }

        private void ClearRows()
        {
            if ((touchList1 != null) && (touchList1.Rows != null))
            {
                touchList1.Rows.Clear();
            }
        }

        /// <summary>
        /// Answers the list's request for one cell. The cell is picked by the style's Name, and the
        /// designer reuses ItemStyleText1 to ItemStyleText5 in each row style, so a given column
        /// reads the same field in every row type. A row index outside _itemList yields an empty
        /// RowItem.
        /// </summary>
        private void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle)
        {
            if ((_itemList == null) || (aRowIndex < 0) || (aRowIndex >= _itemList.Count))
            {
                anItem = new RowItem();
                return;
            }

            if (aRowItemStyle is ItemStyleText)
            {
                string text = "";

                switch (aRowItemStyle.Name)
                {
                    case "ItemStyleText1":
                        text = _itemList[aRowIndex].Measurement;
                        break;

                    case "ItemStyleText2":
                        text = _itemList[aRowIndex].Absolute1;
                        break;

                    case "ItemStyleText3":
                        text = _itemList[aRowIndex].Absolute2;
                        break;

                    case "ItemStyleText4":
                        text = _itemList[aRowIndex].Relative1;
                        break;

                    case "ItemStyleText5":
                        text = _itemList[aRowIndex].Relative2;
                        break;

                    default:
                        text = "";
                        break;
                }

                anItem = new RowItemText {Text = text};
            }
            else if (aRowItemStyle is ItemStyleRectangle)
            {
                anItem = new RowItemRectangle();
            }
            else if (aRowItemStyle is ItemStyleImage)
            {
                // tImageList1 holds tImage2 at index 0 and tImage1 at index 1; an ImageIndex not
                // below the image count yields an image cell with no image.
                anItem = ((_itemList != null) && (_itemList[aRowIndex].ImageIndex < tImageList1.Images.Count))
                    ? new RowItemImage { TImageList = tImageList1, ImageIndex = _itemList[aRowIndex].ImageIndex }
                    : new RowItemImage();
            }
            else
            {
                anItem = new RowItem();
            }
        }

        /// <summary>
        /// Walks from rowIdx in the incrementValue direction until it reaches a selectable row,
        /// recursing once per skipped row. If the walk leaves the row range, the out-of-range index
        /// is returned and MoveSelection clamps it. For example, moving down from row 1 when row 2
        /// cannot be selected lands on row 3.
        /// </summary>
        private int GetSelectableRow(int rowIdx, int incrementValue)
        {
            int result = rowIdx;
            if (rowIdx < touchList1.Rows.Count && rowIdx >= 0)
            {
                Row row = touchList1.Rows[rowIdx];
                if (!row.IsSelectable)
                {
                    rowIdx += incrementValue;
                    result = GetSelectableRow(rowIdx, incrementValue);
                }
            }
            return result;
        }

        internal void MoveSelection(int amountMoved)
        {
            // With no selection this is -1, so a step of 1 selects row 0.
            int selectedRow = touchList1.SelectedIndex;
            // A step of 0 keeps this default, so an unselectable row is skipped upwards.
            int movement = -1; //default is to move up

            if (touchList1.Rows.Count > 0)
            {
                selectedRow += amountMoved;

                if (amountMoved > 0)
                {
                    movement = 1; //but we moved down
                }

                //if this goes below the first row, select the first row.
                //if this goes above the last row, select the last row.
                if (selectedRow < 0)
                {
                    selectedRow = 0;
                    movement = 1;
                }
                else if (selectedRow >= touchList1.Rows.Count)
                {
                    selectedRow = touchList1.Rows.Count - 1;
                    movement = -1;
                }

                // The direction is forced back into range after clamping, so a search that starts
                // at row 0 goes down and one that starts at the last row goes up.
                selectedRow = GetSelectableRow(selectedRow, movement);

                // Clamps again because GetSelectableRow can step past either end.
                if (selectedRow < 0)
                {
                    selectedRow = 0;
                }
                else if (selectedRow >= touchList1.Rows.Count)
                {
                    selectedRow = touchList1.Rows.Count - 1;
                }

                touchList1.SelectedIndex = selectedRow;
                touchList1.ForceRefresh();
            }
        }
        #endregion
        #region EventHandling

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem item;
            GatheringItem(out item, args.RowIndex, args.RowItemStyle);
            args.Item = item;
        }

        private void OnImageClickedEvent(OneParamEventArg<int> e)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<OneParamEventArg<int>> handler = ImageClickedEvent;
            if (handler != null) handler(this, e);
        }

        private void OnRowClickedEvent( OneParamEventArg<int> e )
        {
            EventHandler<OneParamEventArg<int>> handler = RowClickedEvent;
            if (handler != null) handler(this, e);
        }

        private void OnRowDoubleClickedEvent(OneParamEventArg<int> e)
        {
            EventHandler<OneParamEventArg<int>> handler = RowDoubleClickedEvent;
            if (handler != null) handler(this, e);
        } 
        #endregion
        #region UserControlEvents

        private void TouchList1Resize(object sender, EventArgs e)
        {
            AllignRows();
        }
        #endregion
        #region TouchlistEvents

        int _previousClick = SystemInformation.DoubleClickTime;

        private readonly object _rowUpdateLock = new object();

        /// <summary>
        /// Counts a press as a double click when it comes within the system double-click time of
        /// the previous press or of a selection change, since TouchList1SelectedIndexChanged also
        /// stamps _previousClick.
        /// </summary>
        private void TouchList1SelectedItemPressed(object sender, EventArgs e)
        {
            int now = Environment.TickCount;

            if ( ( (now - _previousClick) <= SystemInformation.DoubleClickTime) && (_itemList != null) )
            {
                OnRowDoubleClickedEvent( new OneParamEventArg<int>( touchList1.SelectedIndex ) );
            }

            _previousClick = now;
        }

        private void TouchList1SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs args)
        {
            _previousClick = Environment.TickCount;

            // Only indices inside the item list raise RowClickedEvent, so clearing the selection
            // to -1 raises nothing.
            if ((touchList1.SelectedIndex >= 0) && (touchList1.SelectedIndex < _itemList.Count))
                OnRowClickedEvent(new OneParamEventArg<int>(touchList1.SelectedIndex));
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            string itemName = args.Name;
            int row         = args.RowIndex;

            // Looks up the tapped cell by its item name in the tapped row; only image cells raise
            // ImageClickedEvent, carrying the row index.
            RowItem item = touchList1.Rows[row].Items[itemName];

            if (item is RowItemImage)
            {
                OnImageClickedEvent(new OneParamEventArg<int>(row));
            }
        }
        #endregion
        #region Attributes

        /// <summary>
        /// Width that the column margins were last computed for; AllignRows compares against it to
        /// skip needless work.
        /// </summary>
        private int _currentWidth;
        #endregion
    }
}
