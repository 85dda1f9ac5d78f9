using EvreRex.Common;

namespace EvreRex
{
    /// <summary>
    /// The row item of an ItemStyleImage: ImageIndex is the numeric Data the style draws, taken
    /// from this item's TImageList when it has one, else from the style's ImageList. A new item
    /// has index -1 and shows no image.
    /// </summary>
    public class RowItemImage : RowItem
    {
        public RowItemImage()
        {
            this.ImageIndex = -1;
        }

        public PngImageList TImageList { get; set; }

        public int ImageIndex
        {
            get { return this.Data is int ? (int)this.Data : -1; }
            set { this.Data = value; }
        }
    }
}
