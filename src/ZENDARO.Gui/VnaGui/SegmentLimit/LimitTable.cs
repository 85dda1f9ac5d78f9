/*
 * Builds a TouchList whose single row style has a check box cell and six text cells laid out from
 * ColumnWidths, with a header panel of bold labels at the same x offsets above it. Setting
 * ItemList only creates empty rows; each cell's content is supplied on demand through
 * GatheringItemEvent, which reads the item at that row and the cell's style name. Row clicks
 * either copy a check box state back into the item or are timed against the previous click to
 * detect a double-tap. OnActivation creates the twiddler that HandleKeyTwiddle uses to size its
 * steps, and OnDeactivation or Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvreRex;
using ZENDARO.Common.Events;
using ZENDARO.Common.Twiddler;
using ZENDARO.VnaApp;
using Alignment = EvreRex.Common.Layout.Alignment;
using RowStyle = EvreRex.RowStyle;

namespace ZENDARO.Gui.VnaGui.SegmentLimit
{
    /// <summary>
    /// Table of the segments of a segmented limit line, one row per segment: a check box, the row
    /// number, the line (upper or lower) and the start and stop points. Rows are checked for
    /// deletion with the check box; a double-tap on a row raises TableDoubleClickedEvent with the
    /// row's key.
    /// </summary>
    public class LimitTable : UserControl
    {
        /// <summary>
        /// Parallel to ColumnWidths: index i gives both a header label and a text column, so the
        /// two arrays must keep the same length.
        /// </summary>
        private static readonly string[] ColumnNames = { "#", "Type", "Start X", "Start Y", "Stop X", "Stop Y" };
        /// <summary>
        /// Pixel widths summing to 450, which with the 36-pixel check box column gives 486 of the
        /// table's 503 width.
        /// </summary>
        private static readonly int[] ColumnWidths = { 30, 60, 95, 85, 95, 85 };
        private const int CheckBoxWidth = 36;

        private readonly TouchList _touchList;
        private readonly TImageList _checkBoxImageList;
        private List<LimitListViewItem> _itemList;
        private Twiddle _twiddler;
        /// <summary>
        /// With _previousRow at -1, the first click can never count as a double-tap, since only row
        /// indexes of 0 or more reach the timing test.
        /// </summary>
        private int _previousClick = SystemInformation.DoubleClickTime;
        private int _previousRow = -1;

        public LimitTable()
        {
            SuspendLayout();
            var rowStyle = new RowStyle { Name = "Normal", RowHeight = 32 };
            var font = new Font("Arial", 10F, FontStyle.Regular);

            _checkBoxImageList = new TImageList();
            _checkBoxImageList.Images.Add(new TImage { ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png" });
            _checkBoxImageList.Images.Add(new TImage { ImageFromResx = "ZENDARO.Gui.Resources.checked.png" });
            rowStyle.ItemStyles.Add(new ItemStyleCheckBox
            {
                Name = "CheckBox",
                Alignment = Alignment.MiddleCenter,
                TImageList = _checkBoxImageList,
                Bounds = new Rectangle(0, 0, CheckBoxWidth, rowStyle.RowHeight)
            });

            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 26, BackColor = Color.FromArgb(201, 201, 201) };
            // Text columns start right of the check box, so column 0 sits at 36, column 1 at 66
            // and column 2 at 126, the same x for cell and label.
            var x = CheckBoxWidth;
            for (var i = 0; i < ColumnNames.Length; i++)
            {
                // The "Column" + i name is the key GetColumnText switches on to choose the cell's
                // text.
                rowStyle.ItemStyles.Add(new ItemStyleText
                {
                    Name = "Column" + i,
                    Font = font,
                    Alignment = Alignment.MiddleLeft,
                    Bounds = new Rectangle(x, 0, ColumnWidths[i], rowStyle.RowHeight)
                });
                headerPanel.Controls.Add(new Label
                {
                    Text = ColumnNames[i],
                    Font = new Font("Arial", 10F, FontStyle.Bold),
                    Location = new Point(x, 4),
                    Size = new Size(ColumnWidths[i], 20)
                });
                x += ColumnWidths[i];
            }

            _touchList = new TouchList
            {
                Dock = DockStyle.Fill,
                ShowCursorOnFirstTouch = false,
                BackColor = Color.FromArgb(251, 251, 251),
                BackgroundEndColor = Color.FromArgb(251, 251, 251),
                Name = "LimitTouchList"
            };
            _touchList.RowStyles.Add(rowStyle);
            _touchList.GatheringItemEvent += TouchListGatheringItemEvent;
            _touchList.RowItemClicked += TouchListRowItemClicked;

            // The header is added after the fill-docked list so that WinForms docks it first along
            // the top and the list takes the remaining space.
            Controls.Add(_touchList);
            Controls.Add(headerPanel);
            BackColor = SystemColors.ControlDark;
            Name = "LimitTable";
            Size = new Size(503, 257);
            ResumeLayout(false);
        }

        /// <summary>
        /// Raised on a double-tap on a row, with the row's KeyId.
        /// </summary>
        public event EventHandler<OneParamEventArg<string>> TableDoubleClickedEvent;

        /// <summary>
        /// The rows of the table. Setting it rebuilds the table with no row selected.
        /// </summary>
        public List<LimitListViewItem> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                ReCreateRows();
            }
        }

        /// <summary>
        /// The selected row, or null when no row is selected.
        /// </summary>
        public LimitListViewItem SelectedItem
        {
            get
            {
                var index = _touchList.SelectedIndex;
                // Also null while ItemList is unset or the touch list's index is -1 after a
                // rebuild.
                return (_itemList != null && index >= 0 && index < _itemList.Count) ? _itemList[index] : null;
            }
        }

        /// <summary>
        /// Copies of the checked rows (empty when none is checked).
        /// </summary>
        public List<LimitListViewItem> CheckedItemList
        {
            get
            {
                // Returns an empty list rather than null when ItemList was never set.
                return _itemList == null
                           ? new List<LimitListViewItem>()
                           : _itemList.Where(item => item.IsChecked).Select(item => new LimitListViewItem(item)).ToList();
            }
        }

        /// <summary>
        /// Starts the twiddler that steps the selection.
        /// </summary>
        public void OnActivation()
        {
            // The null check keeps repeated activations from starting a second decelerate thread.
            if (_twiddler == null)
            {
                _twiddler = new Twiddle();
                _twiddler.StartDecelerateThread();
            }
        }

        /// <summary>
        /// Stops the twiddler.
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
        /// Moves the selection forward (isUp) or back by the twiddler's step.
        /// </summary>
        public void HandleKeyTwiddle(bool isUp)
        {
            var step = 1.0;
            if (_twiddler != null)
            {
                // Each Twiddle call returns a delegate that is invoked for the step size; the
                // backward step is negated so it moves the index down.
                step = isUp ? _twiddler.TwiddleForWard()() : -_twiddler.TwiddleBackward()();
            }
            else if (!isUp)
            {
                // Without a twiddler the step is a single row either way.
                step = -1.0;
            }

            if (_itemList == null || _itemList.Count == 0) return;
            var index = _touchList.SelectedIndex + (int)Math.Round(step);
            // Rounded step clamped to the rows: with 5 rows, index 3 and a step of 4 gives 7,
            // clamped to 4; from -1 a step of 1 lands on row 0.
            _touchList.SelectedIndex = Math.Max(0, Math.Min(_itemList.Count - 1, index));
            _touchList.ForceRefresh();
        }

        private void ReCreateRows()
        {
            _touchList.Rows.Clear();
            if (_itemList != null)
            {
                foreach (var item in _itemList)
                {
                    // A non-selectable row uses its RowType for both states so that it looks the
                    // same when the cursor reaches it.
                    _touchList.Rows.Add(item.IsSelectable
                                            ? new Row((int)item.RowType, (int)item.SelectedRowType)
                                            : new Row((int)item.RowType, (int)item.RowType) { IsSelectable = false });
                }
            }
            // Selection is cleared because the old index may point at a different or missing row
            // after the rebuild.
            _touchList.SelectedIndex = -1;
            _touchList.ForceRefresh();
        }

        private void TouchListGatheringItemEvent(object sender, GatheringItemEventArgs args)
        {
            // An empty item is returned for rows outside the list or for any style other than
            // check box or text.
            RowItem rowItem = new RowItem();
            if (_itemList != null && args.RowIndex >= 0 && args.RowIndex < _itemList.Count)
            {
                var item = _itemList[args.RowIndex];
                if (args.RowItemStyle is ItemStyleCheckBox)
                {
                    rowItem = new RowItemCheckBox { Checked = item.IsChecked };
                }
                else if (args.RowItemStyle is ItemStyleText)
                {
                    rowItem = new RowItemText { Text = GetColumnText(item, args.RowItemStyle.Name) };
                }
            }
            args.Item = rowItem;
        }

        private static string GetColumnText(LimitListViewItem item, string column)
        {
            switch (column)
            {
                case "Column0": return item.RowId.ToString();
                // Any type other than Upper is shown as "Lower".
                case "Column1": return item.Type == VnaEnum.LimitTestType.Upper ? "Upper" : "Lower";
                case "Column2": return item.StartXText;
                case "Column3": return item.StartYText;
                case "Column4": return item.StopXText;
                case "Column5": return item.StopYText;
                default: return string.Empty;
            }
        }

        private void TouchListRowItemClicked(object sender, RowItemClickedEventArgs args)
        {
            if (_itemList == null || args.RowIndex < 0 || args.RowIndex >= _itemList.Count) return;

            // The cast is null for text cells, so only taps on the check box take this branch.
            var rowItem = _touchList.Rows[args.RowIndex].Items[args.Name] as RowItemCheckBox;
            if (rowItem != null)
            {
                // The item keeps the tapped state so that CheckedItemList reflects it; returning
                // here keeps check box taps out of the double-tap timing.
                _itemList[args.RowIndex].IsChecked = rowItem.Checked;
                return;
            }

            var now = Environment.TickCount;
            // A double-tap is two clicks on the same row no more than DoubleClickTime milliseconds
            // apart.
            if (now - _previousClick <= SystemInformation.DoubleClickTime && _previousRow == args.RowIndex)
            {
                var handler = TableDoubleClickedEvent;
                if (handler != null)
                {
                    handler(this, new OneParamEventArg<string>(_itemList[args.RowIndex].KeyId));
                }
            }
            // Every non-check-box click is recorded, so a third quick tap on the same row raises
            // the event again.
            _previousClick = now;
            _previousRow = args.RowIndex;
        }

        protected override void Dispose(bool disposing)
        {
            // Stops the twiddler's thread and unhooks both touch list handlers before the controls
            // are disposed.
            OnDeactivation();
            _touchList.GatheringItemEvent -= TouchListGatheringItemEvent;
            _touchList.RowItemClicked -= TouchListRowItemClicked;
            base.Dispose(disposing);
        }
    }
}
