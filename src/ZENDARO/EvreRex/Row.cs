/*
 * Describes one list row: the indexes of its normal and selected styles, its items keyed by name,
 * and a caller-owned Tag. The parameterless constructor copies the static defaults 0 and 1 at
 * construction time, so changing those defaults later affects only rows made afterwards.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel;

namespace EvreRex
{
    public class Row
    {
        #region Properties
        public static int DefaultNormalRowStyle = 0;
        public static int DefaultSelectedRowStyle = 1;

        public int NormalRowStyle;

        public int SelectedRowStyle;

        public Dictionary<string, RowItem> Items = new Dictionary<string, RowItem>();
       
        /// <summary>
        /// Starts true. Rows.Add and Rows.Insert set it to false, while the filler rows they create
        /// to pad the list stay empty.
        /// </summary>
        internal bool IsEmpty = true;

        public bool IsSelectable = true;
       
        /// <summary>
        /// This property is intended for Designer. It bound programmer's objects to Row Items.
        /// </summary>
        public object Tag;
        #endregion Properties

        #region Methods
        public Row()
        {
            NormalRowStyle = Row.DefaultNormalRowStyle;
            SelectedRowStyle = Row.DefaultSelectedRowStyle;
        }

        public Row(int aNormalRowStyle, int aSelectedRowStyle)
        {
            NormalRowStyle = aNormalRowStyle;
            SelectedRowStyle = aSelectedRowStyle;
        }
        #endregion Methods
    }
}
