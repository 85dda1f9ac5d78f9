/*
 * Presents a set of tests as rows of a touch list with a check box, a name and a date column, and
 * tracks which ones the user checks. Assigning ItemList rebuilds the rows, which hold only row
 * types; the list then asks for each cell through GatheringItemEvent, and GatheringItem fills it
 * from the matching TestRowItem by item style. Taps write IsChecked back into those items, and
 * CheckedItemList hands out copies of the checked ones. Key navigation turns a twiddler factor
 * into a step and moves the selection past unselectable rows; the twiddler exists only after
 * OnActivation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Twiddler;
using EvreRex;

namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    /// <summary>
    /// Checkable list of the tests of a test set.
    /// </summary>
    public partial class TestSetControl : UserControl, ZENDARO.Gui.Common.Interfaces.IInitControl
    {
        /// <summary>
        /// Created once by OnActivation and kept afterwards; while it is null, HandleKeyTwiddle
        /// uses a factor of 1.
        /// </summary>
        private ZENDARO.Common.Twiddler.Twiddle _twiddler;

        #region Fields

        /// <summary>
        /// Reused buffer returned by CheckedItemList; it is cleared and refilled on every read, so
        /// a list obtained earlier changes on the next read.
        /// </summary>
        private List<TestRowItem> _checkedItemList;
        /// <summary>
        /// Holds the very list the owner assigned, not a copy: IsChecked changes made here are
        /// visible to the owner, and replacing or clearing it empties the owner's list too.
        /// </summary>
        private List<TestRowItem> _itemList;

        /// <summary>
        /// Lock object used to prevent multiple access of rowscreation
        /// </summary>
        private readonly object _rowUpdateLock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TestSetControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Get checked item list
        /// </summary>
        public List<TestRowItem> CheckedItemList
        {
            get
            {
                if (_checkedItemList == null)
                {
                    _checkedItemList = new List<TestRowItem>();
                }
                else
                {
                    _checkedItemList.Clear();
                }

                // Each checked item is copied, so callers can change the results without touching
                // the rows; RowIndex survives the copy and is how the owner maps a result back to
                // its source test.
                if (_itemList != null)
                    foreach (TestRowItem item in _itemList.Where(item => item.IsChecked))
                        _checkedItemList.Add(new TestRowItem(item));

                return _checkedItemList;
            }
        }

        /// <summary>
        /// Datasource for the test rows shown in the touchlist.
        /// </summary>
        public List<TestRowItem> ItemList
        {
            set
            {
                // A different list replaces the old one only after the old one is emptied;
                // assigning the same list again skips the clear and just rebuilds the rows, and
                // assigning null empties the old list.
                if (_itemList != null && !ReferenceEquals(_itemList, value))
                {
                    _itemList.Clear();
                    _itemList = null;
                }
                _itemList = value;
                ReCreateTouchListRows();
            }
            get
            {
                return _itemList;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clear the rows of the touchlist, if present
        /// </summary>
        private void ClearRows()
        {
            if ((touchList1 != null) && (touchList1.Rows != null))
                touchList1.Rows.Clear();
        }

        private void ReCreateTouchListRows()
        {
            // The -1 is passed straight to SelectedIndex, so a first forward step in MoveSelection
            // goes from -1 to row 0.
            ReCreateTouchListRows(-1);
        }

        /// <summary>
        /// Update the rowlist
        /// </summary>
        private void ReCreateTouchListRows(int index)
        {
            // Rows are cleared and re-added as one step under the lock, so two rebuilds cannot
            // interleave their rows.
            lock (_rowUpdateLock)
            {
                ClearRows();

                if (_itemList != null)
                {
                    foreach (var item in _itemList)
                    {
                        int rowtypetest = (int)item.RowType;
                        int selectedtyperow = (int)item.SelectedRowType;

                        // Unselectable rows get the plain row type for both states, and
                        // GetSelectableRow skips them during key navigation.
                        EvreRex.Row tmpRow = item.IsSelectable
                                                   ? new EvreRex.Row(rowtypetest, selectedtyperow)
                                                   : new EvreRex.Row(rowtypetest, rowtypetest) { IsSelectable = false };

                        touchList1.Rows.Add(tmpRow);
                    }
                }

                touchList1.SelectedIndex = index;
                RefreshList();
            }
        }

        private void TouchList1GatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            using (Graphics gxoff = CreateGraphics())
            {
                RowItem anItem;
                // Indexes at or past the end of _itemList get an empty RowItem instead of failing.
                if (_itemList != null && args.RowIndex < _itemList.Count)
                    GatheringItem(out anItem, args.RowIndex, args.RowItemStyle, gxoff);
                else
                    anItem = new RowItem();

                args.Item = anItem;
                gxoff.Dispose();
            }
        }

        /// <summary>
        /// Builds the cell for one row and item style; out-of-range rows and unknown styles yield
        /// an empty RowItem. Text cells are told apart only by style name, so renaming
        /// ItemStyleText1 or ItemStyleText2 in InitializeComponent leaves those cells blank.
        /// </summary>
        internal void GatheringItem(out RowItem anItem, int aRowIndex, ItemStyle aRowItemStyle, Graphics gxoff)
        {

            if (_itemList == null || aRowIndex < 0 || aRowIndex >= _itemList.Count)
            {
                anItem = new RowItem();
                return;
            }

            if (aRowItemStyle is ItemStyleText)
            {
                String text = "";
                // ItemStyleText1 is the name column and ItemStyleText2 the date column, matching
                // the names set on nameStyle and dateStyle.
                if (aRowItemStyle.Name.Equals("ItemStyleText1") && _itemList != null)
                {
                    text = _itemList[aRowIndex].Name;
                }
                else if (aRowItemStyle.Name.Equals("ItemStyleText2") && _itemList != null)
                {
                    text = _itemList[aRowIndex].TimeStamp;
                }
                else
                {
                    text = "";
                }

                RowItemText item = new RowItemText();
                item.Text = text;
                anItem = item;
            }
            else if (aRowItemStyle is ItemStyleRectangle)
            {
                RowItemRectangle item = new RowItemRectangle();
                anItem = item;
            }
            else if (aRowItemStyle is ItemStyleCheckBox)
            {
                RowItemCheckBox item = new RowItemCheckBox();
                item.Checked = _itemList[aRowIndex].IsChecked;
                anItem = item;
            }
            else
            {
                anItem = new RowItem();
            }
        }

        /// <summary>
        /// Copies the checkbox state back into the item, or toggles it on a tap elsewhere in the
        /// row. This is the only place IsChecked changes, and CheckedItemList reads it.
        /// </summary>
        private void TouchList1RowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            int IndexClicked = args.RowIndex;
            String NameClicked = args.Name;

            RowItem rowItem = touchList1.Rows[IndexClicked].Items[NameClicked];
            if (rowItem is RowItemCheckBox)
            {
                RowItemCheckBox checkBox = (rowItem as RowItemCheckBox);
                // The check box state is taken as is rather than toggled, so the item matches what
                // the box shows.
                _itemList[args.RowIndex].IsChecked = checkBox.Checked;
            }
            else
            {
                // Rebuilt so the check box is gathered again, keeping the tapped row selected.
                _itemList[args.RowIndex].IsChecked = !_itemList[args.RowIndex].IsChecked;
                ReCreateTouchListRows(IndexClicked);
            }
        }

        /// <summary>
        /// Maps the twiddle level to the selection step size.
        /// </summary>
        private static double RangeLevelAlgorithm(double level)
        {
            // Values outside (1, 30] fall through to 10. Example: 10.5 is above 9 and at most 12,
            // so the step size is 3.
            if (level > 1 && level <= 3) return 1;
            if (level > 3 && level <= 9) return 2;
            if (level > 9 && level <= 12) return 3;
            if (level > 12 && level <= 15) return 4;
            if (level > 15 && level <= 18) return 5;
            if (level > 18 && level <= 21) return 6;
            if (level > 21 && level <= 24) return 7;
            if (level > 24 && level <= 27) return 8;
            if (level > 27 && level <= 30) return 9;
            return 10;
        }

        #endregion

        #region Delegate Bindings

        /// <summary>
        /// OnActivation procedure.
        /// Creates and starts the twiddler used for key navigation
        /// </summary>
        public void OnActivation()
        {
            // Guarded so repeated activations reuse the same twiddler and start its decelerate
            // thread only once; OnDeactivation does not stop it.
            if (_twiddler == null)
            {
                _twiddler = new Twiddle
                {
                    AcceleratorProc = RangeLevelAlgorithm,
                    SleepTime = 350,
                    UpperLimit = 600
                };
                _twiddler.StartDecelerateThread();
            }
        }

        /// <summary>
        /// OnDeactivation
        /// Clears the item list and the rows
        /// </summary>
        public void OnDeactivation()
        {
            ItemList = null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// HandleKeyTwiddle
        /// </summary>
        /// <param name="isUp">bool</param>
        public void HandleKeyTwiddle(bool isUp)
        {
            int result = 0;
            var factor = 1.0;
            try
            {
                if (isUp)
                {
                    // TwiddleForWard returns a delegate that is invoked at once to get the current
                    // factor.
                    if (_twiddler != null) factor = _twiddler.TwiddleForWard()();
                }
                else
                {
                    // The backward factor is negated so the step moves toward lower indexes.
                    if (_twiddler != null) factor = -_twiddler.TwiddleBackward()();
                }

                // Convert.ToInt32 rounds to the nearest integer, halves to even: 2.5 becomes 2.
                result = Convert.ToInt32(factor);
            }
            catch (Exception)
            {
                // On any failure the step falls back to one row forward.
                result = 1;
            }
            finally
            {
                // In finally, so the selection moves once per key press whether or not the factor
                // was read.
                MoveSelection(result);
            }
        }

        #endregion MyRegion

        #region myRegion

        internal void MoveSelection(int step)
        {
            int index = touchList1.SelectedIndex;
            // Direction for skipping unselectable rows: +1 for a forward step, -1 for a backward
            // or zero step.
            int IncrementValue = -1;

            if (_itemList != null)
            {
                index = index + step;
                if (step > 0) IncrementValue = 1;

                // Example: selection 2 and step -1 give 1; if row 1 is unselectable,
                // GetSelectableRow tries 0 and returns it if that row is selectable.
                index = GetSelectableRow(index, IncrementValue);

                // GetSelectableRow may run past either end while skipping, so the result is
                // clamped into 0..Count-1.
                if (index < 0)
                    index = 0;
                else if (index >= _itemList.Count)
                {
                    index = _itemList.Count - 1;
                }
                touchList1.SelectedIndex = index;
                touchList1.ForceRefresh();
            }
        }

        /// <summary>
        /// Recurses one row at a time in incrementValue's direction until it reaches a selectable
        /// row or leaves the row range, and returns that index; an index outside the range comes
        /// back unchanged for MoveSelection to clamp.
        /// </summary>
        private int GetSelectableRow(int rowIdx, int incrementValue)
        {
            int origRowIdx = rowIdx;
            if (rowIdx < touchList1.Rows.Count && rowIdx >= 0)
            {
                var row = touchList1.Rows[rowIdx];
                if (row.IsSelectable == false)
                {
                    rowIdx += incrementValue;
                    origRowIdx = GetSelectableRow(rowIdx, incrementValue);
                }
            }
            return origRowIdx;
        }

        private void RefreshList()
        {
            touchList1.ForceRefresh();
        }

        #endregion
    }
    #region Inner Class Definitions

    #region TestRowItem

    /// <summary>
    /// TestRowItem
    /// </summary>
    public class TestRowItem
    {
        /// <summary>
        /// Copies every property, so the copy keeps RowIndex and can be mapped back to its source
        /// test.
        /// </summary>
        public TestRowItem(TestRowItem item)
        {
            RowType = item.RowType;
            IsSelectable = item.IsSelectable;
            IsChecked = item.IsChecked;
            IsCompleted = item.IsCompleted;
            SelectedRowType = item.SelectedRowType;
            RowIndex = item.RowIndex;
            Name = item.Name;
            TimeStamp = item.TimeStamp;
            IsCompleted = item.IsCompleted;
        }

        public TestRowItem()
        {
            RowType = TesRowTypes.NormalRow;
            IsChecked = false;
            IsSelectable = true;
            IsCompleted = false;
            SelectedRowType = TesRowTypes.NormalRow;
            Name = "";
            TimeStamp = "";
        }

        public TesRowTypes RowType
        {
            set;
            get;
        }

        public bool IsSelectable
        {
            set;
            get;
        }

        public TesRowTypes SelectedRowType
        {
            set;
            get;
        }

        /// <summary>
        /// Set by the owner to the test's position in its source list; copies keep it.
        /// </summary>
        public int RowIndex
        {
            set;
            get;
        }

        public bool IsChecked
        {
            set;
            get;
        }

        public string Name
        {
            set;
            get;
        }

        public string TimeStamp
        {
            set;
            get;
        }

        public bool IsCompleted
        {
            set;
            get;
        }
    }

    #endregion TestRowItem

    #endregion
}
