/*
 * Draws one image from a PngImageList inside an item's Bounds. The image index comes from the
 * row's numeric data or, failing that, from the style's ImageIndex. Draw prefers the image list of
 * a RowItemImage row over the style's own list. It places the image with GetImageDestRect by
 * Alignment or stretches it, then lets the base draw the border. DrawInDesigner shows the
 * configured image, or a placeholder bitmap chosen by the item's width. An index of -1 means no
 * image.
 */
namespace EvreRex {
    using EvreRex.Common;
    using EvreRex.Common.Layout;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using Properties;
    
    
    public class ItemStyleImage : ItemStyle {
        
        private bool stretchImage;
        
        private PngImageList imageList;
        
        private int imageIndex;
        
        public ItemStyleImage() {
            // -1 is the no-image value: Draw returns before painting anything, and
            // ShouldSerializeImageIndex treats -1 as the default.
            this.imageIndex = -1;
            this.imageList = null;
        }
        
        public ItemStyleImage(ItemStyleImage original) : 
                base(original) {
            // The copy shares the same image list object with the original.
            this.DisplayMember = original.DisplayMember;
            this.ImageIndex = original.ImageIndex;
            this.ImageList = original.ImageList;
            this.StretchImage = original.StretchImage;
        }
        
        [System.ComponentModel.Description("Reference to a PngImageList, from which the images can be set.")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        public PngImageList ImageList {
            get {
                return this.imageList;
            }
            set {
                // Compares references, so assigning a different list that holds the same images
                // still counts as a change.
                if ((object.ReferenceEquals(this.imageList, value) == false)) {
                    this.imageList = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893912)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeImageList() {
            // Any non-null list is serialized, even an empty one.
            return (this.ImageList != null);
        }
        
        protected virtual void ResetImageList() {
            this.ImageList = null;
        }
        
        [System.ComponentModel.Description("Index to the Image in the PngImageList, which should be displayed.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        public int ImageIndex {
            get {
                return this.imageIndex;
            }
            // Raises no PropertyChanged, unlike the other setters.
            set {
                if ((this.imageIndex != value)) {
                    this.imageIndex = value;
                }
            }
        }
        
        protected virtual bool ShouldSerializeImageIndex() {
            return (this.ImageIndex != -1);
        }
        
        protected virtual void ResetImageIndex() {
            this.ImageIndex = -1;
        }
        
        [System.ComponentModel.Description("Enables or disables stretching image.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool StretchImage {
            get {
                return this.stretchImage;
            }
            set {
                if ((this.stretchImage != value)) {
                    this.stretchImage = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893850)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeStretchImage() {
            return this.StretchImage;
        }
        
        protected virtual void ResetStretchImage() {
            this.StretchImage = false;
        }
        
        /// <summary>
        /// Same placement rules as ItemStyleCheckBox.GetImageDestRect. For example, bounds (10, 10,
        /// 50, 30) with a 20 x 20 image at BottomRight give (40, 20, 20, 20), while StretchImage
        /// returns the bounds unchanged.
        /// </summary>
        internal virtual System.Drawing.Rectangle GetImageDestRect(System.Drawing.Rectangle imageBounds, int imgWidth, int ImgHeight) {
            System.Drawing.Rectangle imageRect;
            int horzOffset = 0;
            int vertOffset = 0;
            if (this.StretchImage) {
                imageRect = new System.Drawing.Rectangle(imageBounds.X, imageBounds.Y, imageBounds.Width, imageBounds.Height);
                return imageRect;
            }
            switch (this.Alignment) {
                case EvreRex.Common.Layout.Alignment.TopCenter:
                    horzOffset = ((imageBounds.Width - imgWidth) 
                                / 2);
                    break;
                case EvreRex.Common.Layout.Alignment.TopRight:
                    horzOffset = (imageBounds.Width - imgWidth);
                    break;
                case EvreRex.Common.Layout.Alignment.MiddleLeft:
                    vertOffset = ((imageBounds.Height - ImgHeight) 
                                / 2);
                    break;
                case EvreRex.Common.Layout.Alignment.MiddleCenter:
                    horzOffset = ((imageBounds.Width - imgWidth) 
                                / 2);
                    vertOffset = ((imageBounds.Height - ImgHeight) 
                                / 2);
                    break;
                case EvreRex.Common.Layout.Alignment.MiddleRight:
                    horzOffset = (imageBounds.Width - imgWidth);
                    vertOffset = ((imageBounds.Height - ImgHeight) 
                                / 2);
                    break;
                case EvreRex.Common.Layout.Alignment.BottomLeft:
                    vertOffset = (imageBounds.Height - ImgHeight);
                    break;
                case EvreRex.Common.Layout.Alignment.BottomCenter:
                    horzOffset = ((imageBounds.Width - imgWidth) 
                                / 2);
                    vertOffset = (imageBounds.Height - ImgHeight);
                    break;
                case EvreRex.Common.Layout.Alignment.BottomRight:
                    horzOffset = (imageBounds.Width - imgWidth);
                    vertOffset = (imageBounds.Height - ImgHeight);
                    break;
                case EvreRex.Common.Layout.Alignment.TopLeft:
                    break;
            }
            imageRect = new System.Drawing.Rectangle((imageBounds.X + horzOffset), (imageBounds.Y + vertOffset), imgWidth, ImgHeight);
            return imageRect;
        }
        
        public override void DrawInDesigner(System.Drawing.Graphics gr, System.Drawing.Point anOffset) {
            // The designer preview paints the border and background first, then the configured
            // image when ImageIndex lies inside the list.
            base.DrawInDesigner(gr, anOffset);
            this.FillItemBackground(gr, anOffset);
            if (((this.ImageList != null) 
                        && ((this.ImageIndex >= 0) 
                        && (this.ImageIndex < this.ImageList.Images.Count)))) {
                System.Drawing.Rectangle destRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + anOffset.X), (this.Bounds.Y + anOffset.Y), this.Bounds.Width, this.Bounds.Height), this.ImageList.Images[this.ImageIndex].Size.Width, this.ImageList.Images[this.ImageIndex].Size.Height);
                this.ImageList.Images[this.ImageIndex].Draw(gr, destRect);
            }
            else {
                Bitmap image;
                // Chooses the placeholder by width: an item 31 pixels wide gets picture16, and one
                // 32 or wider gets picture32. Either is aligned like a real image.
                if ((this.Bounds.Width < 32)) {
                    image = Resources.picture16;
                }
                else {
                    image = Resources.picture32;
                }
                if ((image != null)) {
                    int width = image.Size.Width;
                    int height = image.Size.Height;
                    System.Drawing.Rectangle imageRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + anOffset.X), (this.Bounds.Y + anOffset.Y), this.Bounds.Width, this.Bounds.Height), width, height);
                    System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
                    gr.DrawImage(image, imageRect, destRect, System.Drawing.GraphicsUnit.Pixel);
                }
            }
        }
        
        public override void Draw(System.Drawing.Graphics gr, RowItem rowItem, System.Drawing.Point anOffset, bool pressed) {
            // Numeric data chooses the image for this row only. A row with null or non-numeric
            // data draws with the style's own ImageIndex.
            // Convert.ToInt32 rounds to even, so 2.5 gives 2 and 3.5 gives 4, and a value outside
            // the int range throws OverflowException. A null rowItem throws
            // NullReferenceException.
            int imageIndex = this.ImageIndex;
            if (((rowItem.Data != null) 
                        && this.IsNumeric(rowItem.Data))) {
                imageIndex = System.Convert.ToInt32(rowItem.Data);
            }
            // -1 returns before the background fill, so the row shows nothing for this item, not
            // even its border.
            if ((imageIndex == -1)) {
                return;
            }
            // A RowItemImage with its own image list is drawn from that list.
            PngImageList imageList = (rowItem is RowItemImage && ((RowItemImage)rowItem).TImageList != null) ? ((RowItemImage)rowItem).TImageList : this.ImageList;
            this.FillItemBackground(gr, anOffset);
            // With no list, an index at or past Count, or a null entry, the background is already
            // painted, but the image and border are skipped.
            if (((imageList == null) 
                        || ((imageIndex >= imageList.Images.Count) 
                        || (imageList.Images[imageIndex] == null)))) {
                return;
            }
            System.Drawing.Rectangle destRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + anOffset.X), (this.Bounds.Y + anOffset.Y), this.Bounds.Width, this.Bounds.Height), imageList.Images[imageIndex].Size.Width, imageList.Images[imageIndex].Size.Height);
            imageList.Images[imageIndex].Draw(gr, destRect);
            base.Draw(gr, rowItem, anOffset, pressed);
        }
        
        /// <summary>
        /// True only for the eleven built-in numeric types listed. char, bool and numeric strings
        /// such as "3" do not count, so such rows use ImageIndex.
        /// </summary>
        private bool IsNumeric(object value) {
            return ((((((((((((value is sbyte) 
                        || (value is byte)) 
                        || (value is short)) 
                        || (value is ushort)) 
                        || (value is int)) 
                        || (value is uint)) 
                        || (value is long)) 
                        || (value is ulong)) 
                        || (value is float)) 
                        || (value is double)) 
                        || (value is decimal)));
        }
        
        protected bool IsDesignMode {
            get {
                // Checks whether the file path of the assembly holding this class contains a
                // looked-up string; the result depends only on where that assembly was loaded
                // from.
                return Assembly.GetExecutingAssembly().Location.Contains(StringResources.LookupString(146893973));
            }
        }
        
        public override object Clone() {
            // Copies through the copy constructor, so the clone shares this style's image list.
            return new ItemStyleImage(this);
        }
    }
}
