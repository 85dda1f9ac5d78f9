namespace EvreRex
{
    /// <summary>
    /// The row item of an ItemStyleCheckBox: Checked is the bool Data the style draws and flips on
    /// a click. A new item is unchecked.
    /// </summary>
    public class RowItemCheckBox : RowItem
    {
        public RowItemCheckBox()
        {
            this.Checked = false;
        }

        public bool Checked
        {
            get { return this.Data is bool && (bool)this.Data; }
            set { this.Data = value; }
        }
    }
}
