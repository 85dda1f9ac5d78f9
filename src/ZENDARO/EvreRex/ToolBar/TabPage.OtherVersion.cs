using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Class defining a TabPage object. Is contained in the TabControl's TabPageCollection
    /// </summary>
    [DesignTimeVisibleAttribute(false)]
    public class TabPage : Panel, IControlBackground, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every TabButton property below forwards to this Tool, so replacing it through SetTool
        /// swaps all button styling at once. The field starts non-null, and only SetTool can make
        /// it null.
        /// </summary>
        private Tool mTool = new Tool();
        /// <summary>
        /// Source rectangle, in pixels, of the background image. It is set from the page's own
        /// image or, while drawing, from the shared image.
        /// </summary>
        private Rectangle mBackgroundImageLocation;
        /// <summary>
        /// Destination rectangle covering the whole page. It is refreshed only in OnResize, so it
        /// is empty until the first resize.
        /// </summary>
        private Rectangle mTabPageLocation;

        /// <summary>
        /// Constructor 
        /// </summary>
        public TabPage()
        {
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <remarks>
		/// This method is vitual so that inheriting classes can new implementations.
		/// </remarks>
		/// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is invoked only when someone has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Suppresses finalization of the TabPage
        /// </summary>
        public void Dispose()
        {
            // Releases the offscreen bitmap and its Graphics, then lets the base control dispose.
            ReInit();
            base.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gives the owning control the Tool that holds this page's button state.
        /// </summary>
        internal Tool GetTool()
        {
            return mTool;
        }

        /// <summary>
        /// Replaces the Tool wholesale. No handler is moved from the old Tool to the new one, and
        /// only ImageMargins guards against null.
        /// </summary>
        internal void SetTool(Tool value)
        {
            mTool = value;
        }

        /// <summary>
        /// When false, the TabButton wont receive any mouse clicks
        /// </summary>
        public bool Enabled
        {
            set { mTool.Enabled = value; }
            get { return mTool.Enabled; }
        }

        /// <summary>
        /// Index pointing to an image in the TabControl's ImageList, to be used as the TabButton's normal image
        /// </summary>
        public int ImageIndex
        {
            set { mTool.ImageIndex = value; }
            get { return mTool.ImageIndex; }
        }

        /// <summary>
        /// Index pointing to an image in the TabControl's ImageList, to be used as the TabButton's image when selected/pressed
        /// </summary>
        public int ImageSelectedIndex
        {
            set
            {
                mTool.ImageSelectedIndex = value;
            }
            get
            {
                return mTool.ImageSelectedIndex;
            }
        }

        /// <summary>
        /// If true, the TabButton's image will be stretch to fit the margins except if the image is larger than the available space.
        /// If false, the TabButton's image will remain the same size. And if it exceeds the margins, it will be shrinked.
        /// </summary>
        public bool StretchImage
        {
            get { return mTool.StretchImage; }
            set { mTool.StretchImage = value; }
        }

        /// <summary>
        /// Represents the space right and left of the title (TabButton's text). Default value is 3.
        /// </summary>
        public Margins TitleMargins
        {
            get { return mTool.TextMargins; }
            set { mTool.TextMargins = value; }
        }

       /// <summary>
        /// Resets TitleMargins to the default value.
        /// </summary>
        protected virtual void ResetTitleMargins()
        {
            mTool.ResetTextMarginsInternal();
        }
        
        /// <summary>
        /// String associated with the TabPage that usually appears below the TabButton's image.
        /// Is synonymous with Title
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return mTool.Text; }
            set
            {
                mTool.Text = value;
                // Text and Title share one Tool field, but each raises its own property name, so a
                // listener watching one name misses changes made through the other.
                this.OnPropertyChanged(new PropertyChangedEventArgs("Text"));
            }
        }

        /// <summary>
        /// String associated with the TabPage that usually appears below the TabButton's image.
        /// Is synonymous with Text
        /// </summary>
        public string Title
        {
            get { return mTool.Text; }
            set
            {
                mTool.Text = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Title"));
            }
        }

        /// <summary>
        /// Placement of the TabButton's image
        /// </summary>
        public Alignment ImageAlignment
        {
            get { return mTool.ImageAlignment; }
            set { mTool.ImageAlignment = value; }
        }

        /// <summary>
        /// Represents the space of the borders of the image allowed for the TabButton
        /// </summary>
        public Margins ImageMargins
        {
            get
            {
                // Recreates the Tool on demand so the getter never returns from a null Tool. The
                // other properties do no such check.
                if (mTool == null) mTool = new Tool();
                return mTool.ImageMargins;
            }
            set
            {
                // Assigning while the Tool is null is silently ignored.
                if (mTool != null) mTool.ImageMargins = value;
            }
        }

        /// <summary>
        /// Resets ImageMargins to the default value.
        /// </summary>
        protected virtual void ResetImageMargins()
        {
            mTool.ResetImageMarginsInternal();
        }

        /// <summary>
        /// Placement of the TabButton's title
        /// </summary>
        public Alignment TitleAlignment
        {
            get { return mTool.TextAlignment; }
            set { mTool.TextAlignment = value; }
        }

        /// <summary>
        /// Font used to draw the TabButton's title
        /// </summary>
        public override Font Font
        {
            get
            {
                return mTool.Font;
            }
            set
            {
                // Tool.Font ignores null, so setting null keeps the previous font. Base
                // Control.Font is bypassed, so the panel's own font never changes.
                mTool.Font = value;
            }
        }

        /// <summary>
        /// Font used to draw the TabButton's title
        /// </summary>
        public Font TitleFont
        {
            get { return mTool.Font; }
            set { mTool.Font = value; }
        }

        /// <summary>
        /// Font used to draw the TabButton's title when it is selected
        /// </summary>
        public Font TitleFontSelected
        {
            get { return mTool.FontSelected; }
            set { mTool.FontSelected = value; }
        }

        /// <summary>
        /// Color used to draw the TabButton's title text
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return mTool.ForeColor;
            }
            set
            {
                // Changes only the button title colour. Base ForeColor is untouched.
                mTool.ForeColor = value;
            }
        }
 
        /// <summary>
        /// Color used to draw the TabButton's title text
        /// </summary>
        public Color TitleColor
        {
            get { return mTool.ForeColor; }
            set { mTool.ForeColor = value; }
        }

       
        /// <summary>
        /// Color used to draw the TabButton's title text when it is selected
        /// </summary>
        public Color TitleColorSelected
        {
            get { return mTool.ForeColorSelected; }
            set { mTool.ForeColorSelected = value; }
        }


        /// <summary>
        /// The background image can either be stretched to fill the whole TabPage, or be repeatedly drawn to fill the
        /// whole TabPage
        /// </summary>
        private bool mStretchBackground = true;
        /// <summary>
        /// When true, the backgroud image is stretched to fill the whole page. When false, the background image is repeatedly 
        /// drawn to fill the whole page
        /// </summary>
        public bool StretchBackground
        {
            get
            {
                return mStretchBackground;
            }
            set
            {
                // Acts only on a real change, so no redundant repaint or event fires.
                if (mStretchBackground != value)
                {
                    mStretchBackground = value;
                    // The cached offscreen bitmap was drawn with the old mode, so it must be
                    // dropped before Invalidate, or the stale image would be reused.
                    ReInit();
                    Invalidate();
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
                }
            }
        }
        
        /// <summary>
        /// Indicates whether StretchBackground differs from its default value.
        /// </summary>
        protected virtual bool ShouldSerializeStretchBackground()
        {
            // The default is true, so only false needs to be written by the designer.
            return mStretchBackground==false;
        }


        /// <summary>
        /// Gets or sets the background color for the TabPage
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set 
            { 
                base.BackColor = value;
                // The cached bitmap was cleared with the old colour. Dropping it makes the next
                // paint redraw it.
                ReInit();
                Invalidate();
            }
        }

        private bool mEnableDoubleBuffering = true;
        /// <summary>
        /// When true, enables bitmap double buffering to increase speed of drawing.
        /// </summary>
        public bool EnableDoubleBuffering
        {
            get
            {
                return mEnableDoubleBuffering;
            }
            set
            {
                // Toggling does not drop a cached bitmap. If buffering is turned back on, a bitmap
                // built earlier may be shown until the next ReInit.
                if (mEnableDoubleBuffering != value)
                {
                    mEnableDoubleBuffering = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EnableDoubleBuffering"));
                }
            }
        }

        private Bitmap mBackgroundImage;
        /// <summary>
        /// Bitmap containing the background image to be used for this TabPage
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return mBackgroundImage;
            }
            set
            {
                // A null image keeps the previous source rectangle, and drawing then falls back to
                // the shared image.
                mBackgroundImage = value ;
                UpdateBackgroundRect();
                this.OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
            }
        }

        /// <summary>
        /// Method to reinitialize the Backgroud image in the tabcontrol's tabpages
        /// </summary>
        internal void UpdateBackgroundRect()
        {
            if (mBackgroundImage != null)
            {
                // Both the stretch and tile modes use the image's full size as the source. For
                // example, a 240x80 image gives (0,0,240,80).
                mBackgroundImageLocation = new Rectangle(0, 0, mBackgroundImage.Width, mBackgroundImage.Height);
            }
            // Throws away the cached background so the next paint uses the new image.
            ReInit();
            Invalidate();
        }


        private Bitmap mOffscreenImage;
        private Graphics mOffscreenImageGraphics;
        /// <summary>
        /// Used when double buffering. Represents the offscreen image drawn when double buffering is enabled.
        /// </summary>
        public Bitmap OffscreenImage
        {
            get
            {
                // Lazily creates and draws the buffer so callers never see null while the page has
                // a non-zero size.
                if (mOffscreenImage == null)
                {
                    GenerateOffscreenImage();
                }
                return mOffscreenImage;
            }
        }

        /// <summary>
        /// Background painting override that uses Double buffering by default
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (mEnableDoubleBuffering)
            {
                // Builds the bitmap only when none is cached. Afterwards each paint is a single
                // blit of the cached background.
                this.GenerateOffscreenImage();
                e.Graphics.DrawImage(mOffscreenImage,0,0);
            }
            else
            {
                DrawBackground(e.Graphics);
            }
        }

        /// <summary>
        /// If double buffering is enabled, this method will create an offscreen bitmap and then draw the tabpage background. It will also fire an OffscreenImageCreated PropertyChanged event
        /// </summary>
        private void GenerateOffscreenImage()
        {
            if (mOffscreenImage == null)
            {
                // Sized to the page at creation time. A resize calls ReInit, which forces a new
                // bitmap at the new size.
                mOffscreenImage = new Bitmap(Width, Height);
                mOffscreenImageGraphics = Graphics.FromImage(mOffscreenImage);
                DrawBackground(mOffscreenImageGraphics);
                // Notifies listeners that a fresh background is ready. This reaches the
                // collection, which reports it as a "TabPage" change.
                this.OnPropertyChanged(new PropertyChangedEventArgs("OffscreenImageCreated"));
            }
        }

        /// <summary>
        /// Draws the background image and color of the TabPage
        /// </summary>
        /// <param name="e"></param>
        private void DrawBackground(Graphics e)
        {
            // Fills with BackColor first, so the colour shows wherever the image does not cover
            // the page.
            e.Clear(this.BackColor);
            if (mBackgroundImage != null && e != null)
            {
                if (mStretchBackground == true)
                {
                    // Stretch mode scales the whole image onto the page rectangle. For example, a
                    // 240x80 source on a 240x268 page is scaled vertically about 3.35 times.
                    e.DrawImage(mBackgroundImage, mTabPageLocation, mBackgroundImageLocation, GraphicsUnit.Pixel);
                }
                else
                {
                    // Tile mode repeats the image at its natural size to fill the page.
                    using (TextureBrush brush = new TextureBrush(mBackgroundImage))
                    {
                        e.FillRectangle(brush, mTabPageLocation);
                    }
                }
            }
            else if (TabControl.sharedBackgroundImage != null)
            {
                // The shared image is drawn only when this page has no image of its own. Its size
                // is recomputed on every draw because it may change between paints.
                mBackgroundImageLocation = new Rectangle(0, 0, TabControl.sharedBackgroundImage.Width, TabControl.sharedBackgroundImage.Height);
                if (mStretchBackground == true)
                {
                    e.DrawImage(TabControl.sharedBackgroundImage, mTabPageLocation, mBackgroundImageLocation, GraphicsUnit.Pixel);
                }
                else
                {
                    using (TextureBrush brush = new TextureBrush(TabControl.sharedBackgroundImage))
                    {
                        e.FillRectangle(brush, mTabPageLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Redefines the OnResize event for the TabPage
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Drops the bitmap sized for the old dimensions before the new destination rectangle
            // is recorded.
            ReInit();
            mTabPageLocation = new Rectangle(0, 0, Width, Height);
            base.OnResize(e);
        }

        /// <summary>
        /// Deletes the offscreen image
        /// </summary>
        private void ReInit()
        {
            // Releases both GDI objects and nulls them, so the next paint or the OffscreenImage
            // getter rebuilds them.
            if (mOffscreenImage != null)
            {
                mOffscreenImage.Dispose();
                mOffscreenImage = null;
            }
            if (mOffscreenImageGraphics != null)
            {
                mOffscreenImageGraphics.Dispose();
                mOffscreenImageGraphics = null;
            }
        }
    }
}
