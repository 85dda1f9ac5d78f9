using System;
using System.Drawing.Imaging;
using EvreRex.TextViewer;

namespace ZENDARO.Gui.Common.Components.TextViewer
{
    #region class TouchTextViewerItem

    /// <summary>
    /// Row data for the text viewer. By default Text is a single space and Text2 is null, and the
    /// row is selectable, drawn NormalSmall and NormalMedium when selected.
    /// </summary>
    public class TouchTextViewerItem
    {
        /// <summary>
        /// Initializes a new instance of the TouchTextViewerItem class.
        /// </summary>
        public TouchTextViewerItem()
        {
            Text = " ";
            Text2 = null;
            RowType = TouchTextViewerRowTypes.NormalSmall;
            SelectedRowType = TouchTextViewerRowTypes.NormalMedium;
            IsSelectable = true;
        }

        /// <summary>
        /// Initializes a new instance of the TouchTextViewerItem class.
        /// </summary>
        public TouchTextViewerItem(string text)
            : this()
        {
            // The text replaces the default space as given, including null.
            Text = text;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Text.
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// Gets or sets the Text2.
        /// </summary>
        public String Text2 { get; set; }

        /// <summary>
        /// Gets or sets the font style of the item.
        /// </summary>
        public TouchTextViewerRowTypes RowType { get; set; }

        /// <summary>
        ///  Gets or sets the selectable flag
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Gets or sets the font style of the item when selected.
        /// </summary>
        public TouchTextViewerRowTypes SelectedRowType { get; set; }

        #endregion // Properties
    }

    #endregion // class TouchTextViewerItem

    #region class TouchTextViewerItemWithImage

    /// <summary>
    /// Row with an image index. The parameterless constructor sets it to -1.
    /// </summary>
    public class TouchTextViewerItemWithImage : TouchTextViewerItem
    {
        /// <summary>
        /// Initializes a new instance of the TouchTextViewerItemWithImage class.
        /// </summary>
        public TouchTextViewerItemWithImage()
        {
            ImageIndex = -1;
        }

        /// <summary>
        /// Initializes a new instance of the TouchTextViewerItemWithImage class.
        /// </summary>
        public TouchTextViewerItemWithImage(string text)
            : base(text)
        {
            // ImageIndex is not set on this path, so it stays 0 rather than -1.
            Text = text;
        }

        /// <summary>
        /// Gets or sets the image index.
        /// </summary>
        public int ImageIndex { get; set; }
    }

    #endregion // class TouchTextViewerItemWithImage
}
