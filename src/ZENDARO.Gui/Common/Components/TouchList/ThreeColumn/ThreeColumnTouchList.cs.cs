namespace ZENDARO.Gui.Common.Components.TouchList.ThreeColumn
{
    using System.Windows.Forms;
    using EvreRex;
    using ZENDARO.Common.Events;

    /// <summary>
    /// ThreeColumnTouchList
    /// </summary>
    public partial class ThreeColumnTouchList : UserControl
    {
    }

    /// <summary>
    /// ThreeColumnTouchItem
    /// </summary>
    public class ThreeColumnTouchItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ThreeColumnTouchItem"/> class.
        /// </summary>
        public ThreeColumnTouchItem()
        {
            // Each row is built selectable by default. If IsSelectable is false, the row uses
            // RowType for both states.
            this.IsSelectable = true;
            // Both row types are cast to int and used as row style indexes when rows are built, so
            // their values must match the order of the list's row styles.
            this.RowType = ThreeColumnRowTypes.NORMAL;
            this.SelectedRowType = ThreeColumnRowTypes.NORMAL;

            // "--" shows when the caller sets no text. If set to null, Text2 and Text3 display as
            // empty, while Text1 is passed through unchanged.
            this.Text1 = "--";
            this.Text2 = "--";
            this.Text3 = "--";
        }

        /// <summary>
        /// Gets or sets the text1.
        /// </summary>
        /// <value>
        /// The text1.
        /// </value>
        /// TouchListの1列目に表示される文字列
        public string Text1 { get; set; }

        /// <summary>
        /// Gets or sets the text2.
        /// </summary>
        /// <value>
        /// The text2.
        /// </value>
        /// TouchListの2列目に表示される文字列
        public string Text2{ get; set; }

        /// <summary>
        /// Gets or sets the text3.
        /// </summary>
        /// <value>
        /// The text3.
        /// </value>
        /// TouchListの3列目に表示される文字列
        public string Text3 { get; set; }

        /// <summary>
        /// Gets or sets the type of the row.
        /// </summary>
        /// <value>
        /// The type of the row.
        /// </value>
        /// TouchListのRowTypeのIndex値
        public ThreeColumnRowTypes RowType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value>
        /// True means the element is selectable by user.  False means it isn't.
        /// </value>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Gets or sets the type of the selected row.
        /// </summary>
        /// <value>
        /// The type of the selected row.
        /// </value>        
        public ThreeColumnRowTypes SelectedRowType { get; set; }
    }
}
