/*
 * Hosts a TouchList that shows one row per SelectableTouchItem and fills each row's content on
 * demand through the GatheringItemEvent callback. Assigning ItemList rebuilds every row and clears
 * the selection. Keyboard-style navigation (page, top/bottom, twiddle steps) moves the selection
 * while skipping rows marked not selectable. Row clicks are timed here, so a repeat click on the
 * same row within the system double-click time is raised as RowItemDoubleClickedEvent instead of
 * RowItemClickedEvent. The accelerated step size from HandleKeyTwiddle applies only between
 * OnActivation and OnDeactivation; outside that window each step is one row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EvreRex;

using ZENDARO.Common.Events;
using ZENDARO.Common.Twiddler;

namespace ZENDARO.Gui.Common.Components.TouchList
{
    public partial class SelectableTouchList : UserControl
    {
        public event EventHandler<OneParamEventArg<int>> RowItemClickedEvent;
        public event EventHandler<OneParamEventArg<int>> RowItemDoubleClickedEvent;
        public event EventHandler SelectedIndexChangedEvent;

        /// <summary>
        /// Internal copy of the caller's items; row index N in the TouchList maps to _itemList[N].
        /// </summary>
        private List<SelectableTouchItem> _itemList;
        /// <summary>
        /// Row of the last click, used only for double-click detection and independent of the
        /// TouchList's own selection.
        /// </summary>
        private int _selectedIdx = -1;
        private int _previousClick = SystemInformation.DoubleClickTime;
        private int _maxRow;
        private bool _initializeList;
        private Twiddle _twiddler;

        public SelectableTouchList()
        {
            // These are set on the Row type itself, not on this instance, and they are set before
            // InitializeComponent creates the list.
            Row.DefaultNormalRowStyle = 0;
            Row.DefaultSelectedRowStyle = 0;
            // Matches the Arial font the designer assigns, so UpdateItemStyleFont("Arial") returns
            // early.
            _fontName = "Arial";
            InitializeComponent();

            touchList1.DoubleClick += (sender, e) =>
            {                
                // Forwards the inner list's double-click so subscribers to this UserControl's
                // DoubleClick are notified.
                OnDoubleClick(e);
            };

            ReCreateTouchListRows();

            touchList1.SelectedIndex = -1;
        }

        private void TouchList1EnterKeyPressed(object sender, EventArgs e)
        {            
            // Enter counts as a double click on the current selection, which may be -1 when
            // nothing is selected.
            OnRowItemDoubleClickedEvent(new OneParamEventArg<int>(touchList1.SelectedIndex));
        }

        public List<SelectableTouchItem> ItemList
        {
            get
            {
                return _itemList;
            }
            set
            {
                // The same-reference check matters: clearing first would empty the source before
                // it is copied and leave an empty list.
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }

                // Copies the items, so later changes to the caller's list are not seen until
                // ItemList is assigned again.
                _itemList = new List<SelectableTouchItem>(value);

                ReCreateTouchListRows();
            }
        }

        public int SelectedIndex
        {
            get
            {
                return touchList1.SelectedIndex;
            }
            set
            {
                // Only indices above AllRowsCount are reset to 0; with 5 rows, 7 becomes 0, while
                // 5 and negative values pass through unchanged.
                if (value > touchList1.AllRowsCount)
                {
                    value = 0;
                }
                UpdateSelectIndex(value);
                RefreshList();
            }
        }

        public void ReloadList()
        {            
            touchList1.ReloadData();
        }

        string _fontName;
        public void UpdateItemStyleFont(string familyName)
        {
            if (_fontName.Equals(familyName))
            {
                return;
            }
            _fontName = familyName;
            // Sizes mirror the designer values: 11pt for the Normal style and 12pt for the Title
            // style.
            itemStyleText1.Font = new System.Drawing.Font(familyName, 11, System.Drawing.FontStyle.Bold);
            itemStyleText2.Font = new System.Drawing.Font(familyName, 12, System.Drawing.FontStyle.Bold);
        }

        public void TopOfList()
        {
            // Sets the index directly, so unlike MoveSelection it does not skip non-selectable
            // rows.
            UpdateSelectIndex(0);
            RefreshList();
        }

        public void BottomOfList()
        {
            // With no item list the selection becomes -1, meaning none.
            int idx = -1;
            if (_itemList != null)
            {
                idx = _itemList.Count - 1;
            }            
            UpdateSelectIndex(idx);
            RefreshList();
        }

        public void PageDown()
        {
            UpdatePageRow();
            MoveSelection(_maxRow);
        }

        public void PageUp()
        {
            UpdatePageRow();
            MoveSelection(-_maxRow);
        }

        void UpdatePageRow()
        {
            // Computed once and cached until ReCreateTouchListRows resets it; a 323-pixel client
            // height with 35-pixel rows gives 323 / 35 = 9 rows per page.
            if (_maxRow == 0)
            {
                _maxRow = this.touchList1.ClientRectangle.Height / this.touchList1.RowStyles[0].RowHeight;
            }            
        }

        #region Twiddle
        public void OnActivation()
        {
            if (_twiddler == null)
            {
                _twiddler = new Twiddle();
                // Maps the twiddle level to a value from 1 to 10, for example level 12 gives 3,
                // level 33 gives 6, and any level above 55 gives 10.
                _twiddler.AcceleratorProc = (level) =>
                {
                    return (level > 1 && level <= 5) ? 1 :
                        (level > 5 && level <= 10) ? 2 :
                        (level > 10 && level <= 15) ? 3 :
                        (level > 15 && level <= 20) ? 4 :
                        (level > 20 && level <= 30) ? 5 :
                        (level > 30 && level <= 35) ? 6 :
                        (level > 35 && level <= 40) ? 7 :
                        (level > 40 && level <= 45) ? 8 :
                        (level > 45 && level <= 55) ? 9 : 10;
                };
                _twiddler.StartDecelerateThread();
            }
        }

        public void OnDeactivation()
        {
            if (_twiddler != null)
            {
                // Dropping the instance means the next OnActivation builds a new Twiddle with its
                // own decelerate thread.
                _twiddler.StopDecelerateThread();
                _twiddler = null;
            }
        }

        public void HandleKeyTwiddle(bool isUp)
        {
            int line = 0;
            double kLineCount = 1;
            
            if (isUp)
            {
                if (_twiddler != null)
                {
                    // TwiddleForWard returns a function that is invoked at once for the step
                    // count; the up direction increases the index.
                    kLineCount = _twiddler.TwiddleForWard()();
                }
            }
            else
            {
                if (_twiddler != null)
                {
                    kLineCount = -_twiddler.TwiddleBackward()();
                }
            }

            try
            {
                // Convert.ToInt32 rounds the double and throws on NaN or out-of-range values, in
                // which case the step falls back to 1.
                line = Convert.ToInt32(kLineCount);
            }
            catch (Exception)
            {
                line = 1;
            }
            finally
            {
                MoveSelection(line);
            }
        }

        #endregion

        /// <summary>
        /// Recursively walks in the incrementValue direction past non-selectable rows. Rows 3 and 4
        /// non-selectable, start 3, increment +1: result is 5. An index outside the rows is
        /// returned unchanged for the caller to clamp.
        /// </summary>
        private int GetSelectableRow(int rowIdx, int incrementValue)
        {
            int result = rowIdx;
            if (rowIdx < touchList1.Rows.Count && rowIdx >= 0)
            {
                Row row = touchList1.Rows[rowIdx];
                if (!row.IsSelectable)
                {
                    rowIdx = rowIdx + incrementValue;
                    result = GetSelectableRow(rowIdx, incrementValue);
                }
            }

            return result;
        }

        private void MoveSelection(int step)
        {                        
            int idx = touchList1.SelectedIndex;
            // A zero step searches backwards, like a negative one.
            int increment = -1;
            if (_itemList == null)
            {
                return;
            }

            idx = idx + step;
            if (step > 0)
            {
                increment = 1;
            }
                        
            idx = GetSelectableRow(idx, increment);
            // Clamps to the item range; with 5 items, selection 2 and step 9, the index 11 becomes
            // 4.
            if (idx < 0)
            {
                idx = 0;
            }
            else if (idx >= _itemList.Count)
            {
                idx = _itemList.Count - 1;
            }

            UpdateSelectIndex(idx);
            RefreshList();
        }
        
        private void ReCreateTouchListRows()
        {
            // While set, GatheringItem records the highest gathered row index plus one in _maxRow.
            _initializeList = true;
            _maxRow = 0;            
            ClearRows();
            if (_itemList != null)
            {
                foreach (SelectableTouchItem item in _itemList)
                {
                    int rowType = (int)item.RowType;
                    int selectRowType = (int)item.SelectedRowType;
                    // Non-selectable rows use the normal style for both states, so their
                    // appearance does not change when selected.
                    Row row = (item.IsSelectable) ? new Row(rowType, selectRowType) : new Row(rowType, rowType) { IsSelectable = false };
                    touchList1.Rows.Add(row);
                }
            }
            UpdateSelectIndex(-1);
            RefreshList();
            _initializeList = false;
        }

        private void ClearRows()
        {
            if (this.touchList1 != null && this.touchList1.Rows != null)
            {
                this.touchList1.Rows.Clear();
            }            
        }

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            RowItem item;            
            // Rows beyond the item list get a blank RowItem.
            if(args.RowIndex < _itemList.Count)
            {                
                GatheringItem(out item, args.RowIndex, args.RowItemStyle);
            }
            else
            {
                item = new RowItem();
            }
            args.Item = item;
        }

        private void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle)
        {
            if (_initializeList)            
            {
                _maxRow = aRowIndex + 1;
            }

            if (aRowItemStyle is ItemStyleText)
            {
                string line = " ";
                RowItemText item = new RowItemText();
                // A null Text is shown as a single space.
                if(_itemList != null && _itemList[aRowIndex].Text != null)
                {
                    line = _itemList[aRowIndex].Text;                    
                }
                else
                {
                    line = " ";
                }
                item.Text = line;
                anItem = item;
            }
            else if (aRowItemStyle is ItemStyleLabel)
            {
                RowItemLabel item = new RowItemLabel();
                anItem = item;
            }
            else if (aRowItemStyle is ItemStyleCheckBox)
            {
                RowItemCheckBox item = new RowItemCheckBox();
                anItem = item;
            }
            else if (aRowItemStyle is ItemStyleRectangle)
            {
                anItem = new RowItemRectangle();
            }
            else
            {
                anItem = new RowItem();
            }
        }

        void OnRowItemClickedEvent(OneParamEventArg<int> e)
        {
            if (RowItemClickedEvent != null)
            {
                RowItemClickedEvent(this, e);
            }
        }

        void OnRowItemDoubleClickedEvent(OneParamEventArg<int> e)
        {
            if (RowItemDoubleClickedEvent != null)
            {
                RowItemDoubleClickedEvent(this, e);
            }
        }

        void OnSelectedIndexChangedEvent(EventArgs e)
        {
            if (SelectedIndexChangedEvent != null)
            {
                SelectedIndexChangedEvent(this, e);
            }
        }

        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            int current = Environment.TickCount;
            // Integer subtraction stays correct when Environment.TickCount wraps. Example: clicks
            // at 1000 and 1300 ms on the same row with a 500 ms double-click time give delta 300,
            // so a double click is raised.
            int delta = current - _previousClick;
            if (delta <= SystemInformation.DoubleClickTime && (_selectedIdx == args.RowIndex))
            {
                OnRowItemDoubleClickedEvent(new OneParamEventArg<int>(args.RowIndex));
            }
            else
            {
                OnRowItemClickedEvent(new OneParamEventArg<int>(args.RowIndex));
            }
            
            // Updated after every click, so a third quick click on the same row raises another
            // double click.
            _previousClick = current;
            _selectedIdx = args.RowIndex;
            
        }

        private void TouchList1SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs args)
        {
            // Subscribers receive null as the EventArgs.
            OnSelectedIndexChangedEvent(null);
        }

        private void RefreshList()
        {            
            touchList1.ForceRefresh();            
        }

        private void UpdateSelectIndex(int index)
        {
            touchList1.SelectedIndex = index;
        }
    }
}
