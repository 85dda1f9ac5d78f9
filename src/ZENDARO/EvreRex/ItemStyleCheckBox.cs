/*
 * Draws a row's bool value as one of two images and flips that value when the item is clicked.
 * Draw picks ImageIndexChecked or ImageIndexUnChecked from the row data and looks it up in the
 * shared PngImageList. When the index or list gives no image, it falls back to a PngImage named
 * from string resources. GetImageDestRect places the image inside Bounds by Alignment unless
 * StretchImage is set. The designer view always shows the checked image or a built-in bitmap.
 * After disposal, reading ImageList throws, which also stops drawing, serializing and cloning.
 */
namespace EvreRex {
    using EvreRex.Common;
    using EvreRex.Common.Layout;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using Properties;
    
    
    public class ItemStyleCheckBox : ItemStyle {
        
        private PngImageList imageList;
        
        private int imageIndexUnChecked;
        
        private bool stretchImage;
        
        /// <summary>
        /// Separate from the base class's private flag; the Dispose override sets it and only the
        /// ImageList getter checks it.
        /// </summary>
        private bool disposed;
        
        private int imageIndexChecked = 1;
        
        public ItemStyleCheckBox() {
            // Repeats the field initializer: true data shows image 1 and false data shows image 0.
            // These are the values that the ShouldSerialize and Reset methods for both indexes
            // treat as defaults.
            this.imageIndexChecked = 1;
            this.imageIndexUnChecked = 0;
        }
        
        public ItemStyleCheckBox(ItemStyleCheckBox original) : 
                base(original) {
            this.DisplayMember = original.DisplayMember;
            this.ImageIndexChecked = original.ImageIndexChecked;
            this.ImageIndexUnChecked = original.ImageIndexUnChecked;
            this.StretchImage = original.StretchImage;
            this.ImageList = original.ImageList;
        }
        
        [System.ComponentModel.Description("Associate the transparent Image list with the TouchListLite.")]
        [System.ComponentModel.Category("Images")]
        [System.ComponentModel.Browsable(true)]
        public PngImageList ImageList {
            get {
                if (this.disposed) {
                    throw new System.ObjectDisposedException(StringResources.LookupString(146893941));
                }
                return this.imageList;
            }
            set {
                if ((object.ReferenceEquals(this.imageList, value) == false)) {
                    this.imageList = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893912)));
                }
            }
        }
        
        /// <summary>
        /// The GUI designer files' name of ImageList, for a TImageList: the same list.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TImageList TImageList {
            get {
                // Returns null when the list is a plain PngImageList rather than a TImageList,
                // even though ImageList is set.
                return this.ImageList as TImageList;
            }
            set {
                this.ImageList = value;
            }
        }
        
        protected virtual bool ShouldSerializeImageList() {
            // An empty list counts as unset and is not serialized, unlike in ItemStyleImage.
            return ((this.ImageList != null) 
                        && (this.ImageList.Images.Count > 0));
        }
        
        protected virtual void ResetImageList() {
            this.ImageList = null;
        }
        
        [System.ComponentModel.Description("Gets or sets the index for unchecked image.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Images")]
        public int ImageIndexUnChecked {
            get {
                return this.imageIndexUnChecked;
            }
            set {
                if ((this.imageIndexUnChecked != value)) {
                    this.imageIndexUnChecked = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893896)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeImageIndexUnChecked() {
            return (this.imageIndexUnChecked != 0);
        }
        
        protected virtual void ResetImageIndexUnChecked() {
            this.ImageIndexUnChecked = 0;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gets or sets the index for checked image.")]
        [System.ComponentModel.Category("Images")]
        public int ImageIndexChecked {
            get {
                return this.imageIndexChecked;
            }
            set {
                if ((this.imageIndexChecked != value)) {
                    this.imageIndexChecked = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893858)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeImageIndexChecked() {
            return (this.imageIndexChecked != 1);
        }
        
        protected virtual void ResetImageIndexChecked() {
            this.ImageIndexChecked = 1;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Enables or disables stretching image.")]
        public bool StretchImage {
            get {
                return this.stretchImage;
            }
            set {
                // Raises PropertyChanged on every set, unlike the index setters, which check for a
                // change first.
                this.stretchImage = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146893850)));
            }
        }
        
        protected virtual bool ShouldSerializeStretchImage() {
            return this.StretchImage;
        }
        
        protected virtual void ResetStretchImage() {
            this.StretchImage = false;
        }
        
        /// <summary>
        /// With StretchImage set, the image fills all of imageBounds. Otherwise it keeps its size
        /// and is offset by alignment, with halves truncated by integer division: bounds (0, 0, 41,
        /// 20) and a 16 x 16 image at MiddleCenter give offsets 12 and 2, so (12, 2, 16, 16). An
        /// image larger than the bounds gets negative offsets and spills past the left or top edge.
        /// TopLeft and any alignment value not listed leave both offsets at 0.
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
            base.DrawInDesigner(gr, anOffset);
            // The designer preview always uses the checked index; -1 leaves only the border drawn
            // above.
            int tShowIndex = this.ImageIndexChecked;
            if ((tShowIndex == -1)) {
                return;
            }
            this.FillItemBackground(gr, anOffset);
            Bitmap tImage;
            System.Drawing.Rectangle destRect;
            // Any other negative or out-of-range index, a missing list or a null entry falls back
            // to the built-in bitmap. It is drawn from its full source rectangle into the aligned
            // destination.
            if (((tShowIndex < 0) 
                        || ((this.ImageList == null) 
                        || ((tShowIndex >= this.ImageList.Images.Count) 
                        || (this.ImageList.Images[tShowIndex] == null))))) {
                // Image not found in ImageList, so the built-in image
                // is displayed in the Designer
                tImage = Resources._02checked;
                destRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + anOffset.X), (this.Bounds.Y + anOffset.Y), this.Bounds.Width, this.Bounds.Height), tImage.Size.Width, tImage.Size.Height);
                gr.DrawImage(tImage, destRect, new System.Drawing.Rectangle(0, 0, tImage.Width, tImage.Height), System.Drawing.GraphicsUnit.Pixel);
            }
            else {
                destRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + anOffset.X), (this.Bounds.Y + anOffset.Y), this.Bounds.Width, this.Bounds.Height), this.ImageList.Images[tShowIndex].Size.Width, this.ImageList.Images[tShowIndex].Size.Height);
                this.ImageList.Images[tShowIndex].Draw(gr, destRect);
            }
        }
        
        public override void Draw(System.Drawing.Graphics gr, RowItem rowItem, System.Drawing.Point offset, bool pressed) {
            int tShowIndex;
            // A row without data draws nothing for this item, not even the background or border.
            if (rowItem == null
                        || rowItem.Data == null) {
                return;
            }
            // Unboxes Data as bool, so non-null data of any other type throws
            // InvalidCastException.
            tShowIndex = ((bool)(rowItem.Data) ? this.ImageIndexChecked : this.ImageIndexUnChecked);
            this.FillItemBackground(gr, offset);
            PngImage image;
            
            // Unlike DrawInDesigner, -1 is not special here: any negative index takes the fallback
            // below.
            if ((tShowIndex < 0) 
                        || ((this.ImageList == null) 
                        || ((tShowIndex >= this.ImageList.Images.Count) 
                        || (this.ImageList.Images[tShowIndex] == null)))) 
            {
                // A new PngImage is created on every draw and given a resource name that depends
                // on the row's state.
                image = new PngImage();
                if ((bool)(rowItem.Data))
                {
                    image.ImageFromResx = StringResources.LookupString(146893839);
                } 
                else 
                {
                    image.ImageFromResx = StringResources.LookupString(146894017);
                }
            }
            else 
            {
                image = this.ImageList.Images[tShowIndex];
            }
            System.Drawing.Rectangle destRect = this.GetImageDestRect(new System.Drawing.Rectangle((this.Bounds.X + offset.X), (this.Bounds.Y + offset.Y), this.Bounds.Width, this.Bounds.Height), image.Size.Width, image.Size.Height);
            image.Draw(gr, destRect);
            // The border is drawn last, over the image, and only when BorderVisible is set.
            base.Draw(gr, rowItem, offset, pressed);
        }
        
        public override bool OnClick(RowItem rowItem) {
            // Only bool data is flipped; null or other data is left alone, yet the click is still
            // reported as handled by returning true. A null rowItem throws NullReferenceException.
            if ((rowItem.Data is bool)) {
                rowItem.Data = !((bool)(rowItem.Data));
            }
            return true;
        }
        
        public override object Clone() {
            // Copies through the copy constructor, so the clone shares this style's image list.
            return new ItemStyleCheckBox(this);
        }
        
        protected override void Dispose(bool bDisposing) {
            // Sets the flag before the base call, so ImageList throws from here on.
            this.disposed = true;
            base.Dispose(bDisposing);
        }
    }
}
