/*
 * Two data holders for limit-line segments. LimitViewItem holds the numeric start and stop points
 * and axis terminator types of one segment. LimitListViewItem holds the same segment as text
 * fields plus row state for a touch list view. Each class has a copy constructor. LimitViewItem
 * builds its own key from type and id, while LimitListViewItem is given its key by the caller.
 */
using ZENDARO.Common;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.VnaApp;

namespace ZENDARO.Gui.VnaGui.SegmentLimit
{
    public class LimitViewItem
    {
        public string KeyId { get; set; }
        public int Id { get; set; }
        public VnaEnum.LimitTestType Type { get; set; }
        public double StartX { get; set; }
        public float StartY { get; set; }
        public double StopX { get; set; }
        public float StopY { get; set; }
        public Terminator.TerminatorType XTerminatorType { get; set; }
        public Terminator.TerminatorType YTerminatorType { get; set; }

        /// <summary>
        /// KeyId joins a type prefix and the id. Upper with id 3 gives "U-3", and every other type
        /// with id 3 gives "L-3". Ids unique within a type therefore give unique keys across both
        /// types.
        /// </summary>
        public LimitViewItem(int id, VnaEnum.LimitTestType type)
        {
            Id = id;
            Type = type;

            if (type == VnaEnum.LimitTestType.Upper)
            {
                KeyId = "U-" + id;
            }
            else
            {
                KeyId = "L-" + id;
            }
        }

        /// <summary>
        /// Copies all nine properties. They are strings, numbers and enums, so the copy shares no
        /// mutable state with the source.
        /// </summary>
        public LimitViewItem(LimitViewItem item)
        {
            KeyId = item.KeyId;
            Type = item.Type;
            Id = item.Id;
            StartX = item.StartX;
            StartY = item.StartY;
            StopX = item.StopX;
            StopY = item.StopY;
            XTerminatorType = item.XTerminatorType;
            YTerminatorType = item.YTerminatorType;
        }
    }

    public class LimitListViewItem
    {
        public string ViewKeyId { get; set; }
        public string KeyId { get; set; }
        public int Id { get; set; }
        public int RowId { get; set; }
        public VnaEnum.LimitTestType Type { get; set; }
        public string StartXText { get; set; }
        public string StartYText { get; set; }
        public string StopXText { get; set; }
        public string StopYText { get; set; }
        public TouchListViewRowTypes RowType { get; set; }
        public TouchListViewRowTypes SelectedRowType { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsChecked { get; set; }

        /// <summary>
        /// A new row starts unchecked and selectable, with both row types Normal. The four text
        /// fields stay null until they are assigned.
        /// </summary>
        public LimitListViewItem(int id, string keyid, VnaEnum.LimitTestType type, int rowId, string viewId)
        {
            KeyId = keyid;
            Id = id;
            Type = type;
            IsChecked = false;
            IsSelectable = true;
            RowType = TouchListViewRowTypes.Normal;
            SelectedRowType = TouchListViewRowTypes.Normal;
            RowId = rowId;
            ViewKeyId = viewId;
        }

        /// <summary>
        /// Copies key, id, type, texts, row id and view key. RowType, SelectedRowType, IsSelectable
        /// and IsChecked are not copied and keep their type defaults, so both booleans are false.
        /// </summary>
        public LimitListViewItem(LimitListViewItem item)
        {
            KeyId = item.KeyId;
            Id = item.Id;
            Type = item.Type;
            StartXText = item.StartXText;
            StartYText = item.StartYText;
            StopXText = item.StopXText;
            StopYText = item.StopYText;
            RowId = item.RowId;
            ViewKeyId = item.ViewKeyId;
        }
    }
}
