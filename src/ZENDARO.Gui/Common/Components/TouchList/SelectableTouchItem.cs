/*
 * Holds one row of a selectable touch list: its text, whether it can be chosen, and its normal and
 * selected row types.
 */
namespace ZENDARO.Gui.Common.Components.TouchList
{
    public class SelectableTouchItem
    {
        public SelectableTouchItem()
        {
            this.Text = " ";
            this.IsSelectable = true;
            this.RowType = SelectableTouchListRowTypes.Normal;
            this.SelectedRowType = SelectableTouchListRowTypes.Normal;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so only the text differs from the defaults.
        /// </summary>
        public SelectableTouchItem(string text) : this()
        {
            this.Text = text;
        }

        public string Text { get; set; }
        public bool IsSelectable { get; set; }
        public SelectableTouchListRowTypes RowType { get; set; }
        public SelectableTouchListRowTypes SelectedRowType { get; set; }
    }
}
