/*
 * Holds the display settings of one tool or tab button: its text, enabled state, normal and
 * selected image indices, image and text alignment and margins, normal and selected fonts and
 * colors, and a tag. Every setter stores the value and raises PropertyChanged named after the
 * property, even when the value is unchanged, so listeners see each assignment. Edits made inside
 * either Margins object are forwarded as one "Margins" notification through
 * Margins_PropertyChanged, which stays subscribed to whichever instances the fields currently
 * hold. The ShouldSerialize methods compare against the default fields so that only values
 * differing from them count as set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.ToolBar
{
    public class Tool : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// These defaults are read both by the constructor and by the ShouldSerialize methods, so
        /// changing one here moves the starting value and the point at which a value counts as
        /// non-default together.
        /// </summary>
        private Alignment mDefaultTextAlignment = Alignment.BottomCenter;
        private Alignment mDefaultImageAlignment = Alignment.TopCenter;
        private Margins mImageMargins;
        private Margins mTextMargins;

        private Font mFontSelected;
        private Color mForeColor;
        private Color mForeColorSelected;
        private Alignment mTextAlignment;
        private Alignment mImageAlignment;

        /// <summary>
        /// One Font instance is the starting value of both Font and FontSelected and the reference
        /// for their ShouldSerialize methods, which compare name, size and style rather than
        /// identity.
        /// </summary>
        private Font myFont = new Font("Tahoma", 9, FontStyle.Regular);
        
        private Color myForeColor = Color.Black;
        
        private bool mDefaultStretchImage = true;
        private bool mDefaultEnabled = true;

        private string mText;
        private bool mEnabled;          
        private int mImageIndex;
        private int mImageSelectedIndex;
        private bool mStretchImage;
        /// <summary>
        /// Starts as a new object rather than null, so ShouldSerializeTag stays true until Tag is
        /// set to null.
        /// </summary>
        private object mTag = new object();
        private Font mFont;

        /// <summary>
        /// Values go through the public setters, so each raises PropertyChanged, though nothing can
        /// be subscribed yet. Margins are assigned to the fields directly and hooked afterwards
        /// through the getters; both start at 3 on every side, the same value the Reset methods
        /// restore.
        /// </summary>
        public Tool()
        {
            Enabled = mDefaultEnabled;
            Font = myFont;
            FontSelected = myFont;
            ForeColor = myForeColor;
            ForeColorSelected = myForeColor;
            TextAlignment = mDefaultTextAlignment;
            ImageAlignment = mDefaultImageAlignment;
            mImageMargins = new Margins(3, 3, 3, 3);
            mTextMargins = new Margins(3, 3, 3, 3);
            StretchImage = mDefaultStretchImage;
            ImageMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);
            TextMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);

        }

        /// <summary>
        /// There is no equality check, so assigning the current value still raises Enabled.
        /// </summary>
        public bool Enabled { get { return mEnabled; } set { mEnabled = value; OnPropertyChanged(new PropertyChangedEventArgs("Enabled")); } }

        public int ImageIndex
        {
            get { return mImageIndex; }
            set
            {
                mImageIndex = value;
                // Raises "ImageIndex", so listeners filtering by name will
                // see image index changes.
                OnPropertyChanged(new PropertyChangedEventArgs("ImageIndex"));
            }
        }

        public int ImageSelectedIndex
        {
            get { return mImageSelectedIndex; }
            set
            {
                mImageSelectedIndex = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageSelectedIndex"));
            }
        }

        public bool StretchImage
        {
            get { return mStretchImage; }
            set
            {
                mStretchImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StretchImage"));
            }

        }

        public Margins TextMargins
        {
            get { return mTextMargins; }
            set
            {
                // Unhooks the old instance before replacing it so edits to a discarded Margins no
                // longer raise notifications here. A null value is stored and still announced, and
                // no margin edits are forwarded until a non-null one is set.
                if (mTextMargins != null) mTextMargins.PropertyChanged -= new PropertyChangedEventHandler(Margins_PropertyChanged);
                mTextMargins = value;
                if (value != null) mTextMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);
                OnPropertyChanged(new PropertyChangedEventArgs("TextMargins"));
            }
        }

        /// <summary>
        /// Lets TabPage.ResetTitleMargins reach the protected reset from inside the assembly.
        /// </summary>
        internal void ResetTextMarginsInternal()
        { 
            ResetTextMargins();
        }

        /// <summary>
        /// Resets TextMargins to the default value.
        /// </summary>
        protected virtual void ResetTextMargins()
        {
            // Builds a fresh Margins(3,3,3,3) instead of editing the current one, so any other
            // holder of the old instance keeps its values and is no longer forwarded from here.
            if (mTextMargins != null) mTextMargins.PropertyChanged -= new PropertyChangedEventHandler(Margins_PropertyChanged);
            mTextMargins = new Margins(3, 3, 3, 3);
            mTextMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);
            OnPropertyChanged(new PropertyChangedEventArgs("TextMargins"));
        }
        
        public string Text { get { return mText; } set { mText = value; OnPropertyChanged(new PropertyChangedEventArgs("Text")); } }

        public Alignment ImageAlignment
        {
            get
            {
                return mImageAlignment;
            }
            set
            {
                mImageAlignment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ImageAlignment"));
            }
        }

        public Margins ImageMargins
        {
            get
            {
                return mImageMargins;
            }
            set
            {
                // Same unhook, replace and rehook order as TextMargins, so only the current
                // ImageMargins instance feeds Margins_PropertyChanged.
                if (mImageMargins != null) mImageMargins.PropertyChanged -= new PropertyChangedEventHandler(Margins_PropertyChanged);
                mImageMargins = value;
                if (value != null) mImageMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);
                OnPropertyChanged(new PropertyChangedEventArgs("ImageMargins"));

            }
        }

        /// <summary>
        /// Lets TabPage.ResetImageMargins reach the protected reset from inside the assembly.
        /// </summary>
        internal void ResetImageMarginsInternal()
        {
            ResetImageMargins();
        }

        /// <summary>
        /// Resets ImageMargins to the default value.
        /// </summary>
        protected virtual void ResetImageMargins()
        {
            // Replaces the instance with a new one at 3 on every side rather than editing the
            // existing margins in place.
            if (mImageMargins != null) mImageMargins.PropertyChanged -= new PropertyChangedEventHandler(Margins_PropertyChanged);
            mImageMargins = new Margins(3, 3, 3, 3);
            mImageMargins.PropertyChanged += new PropertyChangedEventHandler(Margins_PropertyChanged);
            OnPropertyChanged(new PropertyChangedEventArgs("ImageMargins"));
        }

        public Alignment TextAlignment
        {
            get
            {
                return mTextAlignment;
            }
            set
            {
                mTextAlignment = value;
                OnPropertyChanged(new PropertyChangedEventArgs("TextAlignment"));
            }
        }

        public Font Font
        {
            get
            {
                return mFont;
            }
            set
            {
                // A null font is ignored with no notification, so Font is never null after
                // construction; ShouldSerializeFont relies on that when it reads Font.Name.
                if (value != null)
                {
                    mFont = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Font"));

                }
            }
        }

        public Font FontSelected
        {
            get
            {
                return mFontSelected;
            }
            set
            {
                // Null is ignored here too, which keeps ShouldSerializeFontSelected from reading a
                // null font.
                if (value != null)
                {
                    mFontSelected = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FontSelected"));
                }
            }
        }

        public Color ForeColor
        {
            get
            {
                return mForeColor;
            }
            set
            {
                mForeColor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
            }
        }

        public Color ForeColorSelected
        {
            get
            {
                return mForeColorSelected;
            }
            set
            {
                mForeColorSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ForeColorSelected"));
            }
        }


        /// <summary>
        /// Arbitary object that is tagged to the Tool
        /// </summary>
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>
        /// Releases nothing itself; it only tells the garbage collector to skip finalization and
        /// leaves the fonts and margins as they are.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public override string ToString()
        {
            // Returns null when Text has never been set, since the constructor does not assign it.
            return Text;
        }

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
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Every edit inside either margins object is reported under the single name "Margins", so
        /// a listener cannot tell text margins from image margins.
        /// </summary>
        private void Margins_PropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Margins"));
        }

        protected virtual bool ShouldSerializeEnabled()
        {
            return Enabled != (mDefaultEnabled);
        }

        protected virtual bool ShouldSerializeFont()
        {
            // Example: setting Font to a new Tahoma 9 regular returns false, because name, size
            // and style all match myFont; Tahoma 10 regular returns true.
            if ((this.Font.Name != myFont.Name) || (this.Font.Size != myFont.Size) || (this.Font.Style != myFont.Style))
                return true;
            return false;
        }

        protected virtual bool ShouldSerializeFontSelected()
        {
            // Compared with the same myFont as Font, so both fonts share one default.
            if ((this.FontSelected.Name != myFont.Name) || (this.FontSelected.Size != myFont.Size) || (this.FontSelected.Style != myFont.Style))
                return true;

            return false;
        }

        protected virtual bool ShouldSerializeForeColor()
        {
            return ForeColor != myForeColor;
        }

        protected virtual bool ShouldSerializeForeColorSelected()
        {
            // The selected color is measured against the same black default as ForeColor, not
            // against a separate selected default.
            return ForeColorSelected != myForeColor;
        }

        protected virtual bool ShouldSerializeImageAlignment()
        {
            return ImageAlignment != (mDefaultImageAlignment);
        }

        protected virtual bool ShouldSerializeTextAlignment()
        {
            return TextAlignment != (mDefaultTextAlignment);
        }

        protected virtual bool ShouldSerializeStretchImage()
        {
            return StretchImage != (mDefaultStretchImage);
        }

        protected virtual bool ShouldSerializeTag()
        {
            // True for the object created at construction, so only an explicit null Tag counts as
            // default.
            return Tag != null;
        }
    }
}
