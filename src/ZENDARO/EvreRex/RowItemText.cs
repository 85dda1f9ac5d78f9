namespace EvreRex
{
    /// <summary>
    /// The row item of an ItemStyleText: its Text is the Data the style draws.
    /// </summary>
    public class RowItemText : RowItem
    {
        public string Text
        {
            get { return this.Data as string; }
            set { this.Data = value; }
        }
    }
}
