using System;
using System.Windows.Forms;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// Touchlist item to be used in the cal info control
    /// </summary>
    public class VnaCalInfoItem
    {
        // Fields
        private VnaCalInfoRowTypes rowType;
        /// <summary>
        /// RowType and SelectedRowType are cast to int and used as TouchList row style indices.
        /// </summary>
        private VnaCalInfoRowTypes selectedRowType;
        private string text1;
        private string text2;
        private string text3;
        private bool isSelectable;

        /// <summary>
        /// Defaults to a normal white row with "--" text and is selectable
        /// Selectable means you can highlight the row on the touch list
        /// </summary>
        public VnaCalInfoItem()
        {
            // Defaults
            this.isSelectable = true;
            // Both styles default to NORMAL, so a default row looks the same when selected unless
            // SelectedRowType is changed.
            rowType = VnaCalInfoRowTypes.NORMAL;
            selectedRowType = VnaCalInfoRowTypes.NORMAL;
            text1 = "--";
            text2 = "--";
            text3 = "--";
        }

        #region Properties

        /// <summary>
        /// String of the first column
        /// </summary>
        public string Text1
        {
            get { return text1; }
            set { text1 = value; }
        }

        /// <summary>
        /// String of the second column
        /// </summary>
        public string Text2
        {
            // Text2 and Text3 may be null. The info control shows them as empty text.
            get { return text2; }
            set { text2 = value; }
        }

        /// <summary>
        /// String of the third column
        /// </summary>
        public string Text3
        {
            get { return text3; }
            set { text3 = value; }
        }

        /// <summary>
        /// Click highlighted row behavior. Use one of the enums in the Type
        /// </summary>
        public VnaCalInfoRowTypes RowType
        {
            get { return rowType; }
            set { rowType = value; }
        }

        /// <summary>
        /// Allows the user to select and highlight the row
        /// </summary>
        public bool IsSelectable
        {
            // When false, the row is built with RowType for both states and cannot be highlighted.
            get { return isSelectable; }
            set { isSelectable = value; }
        }

        /// <summary>
        /// Click highlighted row behavior
        /// </summary>
        public VnaCalInfoRowTypes SelectedRowType
        {
            get { return selectedRowType; }
            set { selectedRowType = value; }
        }

     

        #endregion Properties
    }
}
