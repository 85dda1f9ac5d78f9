using System;

namespace ZENDARO.Gui.VectorVoltMeter.TableDisplay
{
    /// <summary>
    /// Table row's content
    /// </summary>
    public class TableRowTouchItem
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public TableRowTouchItem()
        {
            // New rows accept selection until a caller clears this flag.
            IsSelectable = true;
            RowType = VVMTableRowTypes.Stored;
            // A new row uses Stored as its normal type and Actived as its type when selected;
            // callers may change either one.
            SelectedRowType = VVMTableRowTypes.Actived;
            // Every text field starts as "--" rather than null, so a row can be drawn before any
            // value is assigned to it.
            Measurement = "--";
            Absolute1 = "--";
            Absolute2 = "--";
            Relative2 = "--";
            Relative1 = "--";
            IsLived = false;
            IsLocked = false;
            // RowIndex and ImageIndex both start at 0.
            RowIndex = 0;

            ImageIndex = 0;
        }

        public bool IsLived { get; set; }

        /// <summary>
        /// Gets or sets the measurement
        /// </summary>
        public String Measurement { get; set; }

        /// <summary>
        /// Gets or sets the absolute first data
        /// </summary>
        public String Absolute1 { get; set; }
        /// <summary>
        /// Gets or sets the absolute second data
        /// </summary>
        public String Absolute2 { get; set; }

        /// <summary>
        /// Gets or sets the relative first data
        /// </summary>
        public String Relative1 { get; set; }
        /// <summary>
        /// Gets or sets the Relative second data
        /// </summary>
        public String Relative2 { get; set; }

        /// <summary>
        /// Row type
        /// </summary>
        public VVMTableRowTypes RowType { get; set; }

        /// <summary>
        /// Get or set the ability of selection for current row
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Selection type of the current row
        /// </summary>
        public VVMTableRowTypes SelectedRowType { get; set; }

        /// <summary>
        /// Gets or sets the row index
        /// </summary>
        public Int32 RowIndex { get; set; }

        /// <summary>
        /// Gets or sets the locked state
        /// </summary>
        public Boolean IsLocked { get; set; }

        /// <summary>
        /// Image index
        /// </summary>
        public Int32 ImageIndex { get; set; }
    }
}
