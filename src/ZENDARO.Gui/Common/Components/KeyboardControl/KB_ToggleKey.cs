/*
 * A two-state on-screen key: a picture box fills the control and two transparent labels lie over
 * it, and all three feed the same mouse handlers. MouseDown puts the key in the pressed state, and
 * MouseUp flips IsRight and then raises Click. Every state change goes through OnButtonPressed,
 * which writes the chosen resource name to the picture box and takes the matching bitmap as
 * OffscreenImage. The three bitmaps sit in a static cache that is shared by all keys and
 * reference-counted by _instanceCount. The cache is built by the first key constructed and
 * disposed when the count falls to zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    /// <summary>
    /// Two-state key drawn from embedded images. Pressing shows the pressed image; releasing flips
    /// between right and left and raises Click.
    /// </summary>
    public class KB_ToggleKey : UserControl, IControlBackground, INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// The constructor already calls RefreshImage, so handlers attached afterwards miss the
        /// first notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constants
        /// <summary>
        /// Each name is the manifest resource key, the _imageDict key and the value written to
        /// tPictureBox1.ImageResx. A name that matches no embedded resource makes building the
        /// cache throw.
        /// </summary>
        private const string ImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_QM_Pressed.png";
        private const string ImageResxRight = "ZENDARO.Gui.Resources.KB_Key_Toggle_Right.png";
        private const string ImageResxLeft = "ZENDARO.Gui.Resources.KB_Key_Toggle_Left.png";
        #endregion

        #region Enum
        /// <summary>
        /// Pressed is set only by MouseDown. Right and Left mirror _isRight.
        /// </summary>
        private enum EnumToggleState
        {
            Pressed,
            Right,
            Left,
        }

        #endregion

        #region Variables
        /// <summary>
        /// MouseDown moves _state to Pressed without touching _isRight. The IsRight setter brings
        /// the two back in step.
        /// </summary>
        private EnumToggleState _state = EnumToggleState.Right;
        private bool _isRight = true;
        /// <summary>
        /// Refers to a bitmap owned by the static cache. This key only drops the reference and
        /// never disposes it.
        /// </summary>
        private Bitmap _bmpOffscreen;
        /// <summary>
        /// Stored as given and exposed through BackgroundImage. It is null when the parameterless
        /// constructor is used, and this class never disposes it.
        /// </summary>
        private readonly Bitmap _bmpBackground;
        /// <summary>
        /// Static, so the three bitmaps are loaded once and shared by every instance.
        /// </summary>
        private static Dictionary<string, Bitmap> _imageDict;
        /// <summary>
        /// Number of live keys using the cache. It goes up once per construction and down once per
        /// key in OnDisposed.
        /// </summary>
        private static int _instanceCount;
        /// <summary>
        /// Makes a repeated Dispose decrement the shared count only once.
        /// </summary>
        private bool _isReleased;
        #endregion

        #region Constructors
        public KB_ToggleKey()
            : this(null)
        {
        }

        public KB_ToggleKey(Bitmap bmpBackground)
        {
            _bmpBackground = bmpBackground;

            // Must run first, because the labels hooked below are created there.
            InitializeComponent();

            SuspendLayout();
            // Only the first instance, or the first one after OnDisposed clears the cache, reads
            // the resources.
            if (_imageDict == null)
            {
                // The dictionary is keyed by the same names later written to ImageResx, so
                // OnButtonPressed can look up the bitmap from tPictureBox1.ImageResx.
                _imageDict = new Dictionary<string, Bitmap>
                                 {
                                     {
                                         ImageResxPressed,
                                         new Bitmap(GetType().Assembly.GetManifestResourceStream(ImageResxPressed))
                                         },
                                     {
                                         ImageResxRight,
                                         new Bitmap(GetType().Assembly.GetManifestResourceStream(ImageResxRight))
                                         },
                                     {
                                         ImageResxLeft,
                                         new Bitmap(GetType().Assembly.GetManifestResourceStream(ImageResxLeft))
                                         }

                                 };


            }

            // Counted only once the cache exists, so the count matches the keys that read it.
            _instanceCount++;
            _bmpOffscreen = _imageDict[ImageResxRight];


            // The labels lie over the picture box. They get the same press handlers so that taps
            // on them also work the key.
            Label_Left.MouseUp += PictureBox1MouseUp;
            Label_Right.MouseUp += PictureBox1MouseUp;

            Label_Left.MouseDown += PictureBox1MouseDown;
            Label_Right.MouseDown += PictureBox1MouseDown;
            
            ResumeLayout();

            // Sets the starting image to the right-state picture.
            RefreshImage();
        }

        #endregion

        /// <summary>
        /// Text is drawn by the picture box near its top edge, separately from the two label
        /// captions.
        /// </summary>
        public override string Text
        {
            get { return tPictureBox1.Text; }
            set { tPictureBox1.Text = value; }
        }

        public string RightLabel
        {
            get { return Label_Right.Text; }
            set { Label_Right.Text = value; }
        }

        public string LeftLabel
        {
            get { return Label_Left.Text; }
            set { Label_Left.Text = value; }
        }

        /// <summary>
        /// Setting this from code raises PropertyChanged but not Click. Only MouseUp raises Click.
        /// </summary>
        public bool IsRight
        {
            get { return _isRight; }
            set
            {
                // The image and notification update only on a real change. The state follows the
                // new value.
                if (_isRight != value)
                {
                    _isRight = value;
                    _state = _isRight ? EnumToggleState.Right : EnumToggleState.Left;
                    // Draws from _state, so a change during a press replaces the pressed image. If
                    // _isRight is true and IsRight is set to false, _state becomes Left and the
                    // left image is shown. Setting the current value while pressed leaves the
                    // pressed image in place.
                    OnButtonPressed();
                }
            }
        }

        public bool StretchImage
        {
            get { return tPictureBox1.StretchImage; }
            set { tPictureBox1.StretchImage = value; }
        }
        
        #region Right/Left text Horozontal/Vertical alignment
        public StringAlignment RightTextAlignHorizontal
        {
            get
            {
                return Label_Right.TextAlignHorizontal;
            }
            set
            {
                Label_Right.TextAlignHorizontal = value;
            }
        }

        public StringAlignment RightTextAlignVertical
        {
            get
            {
                return Label_Right.TextAlignVertical;
            }
            set
            {
                Label_Right.TextAlignVertical = value;
            }
        }

        public StringAlignment LeftTextAlignHorizontal
        {
            get
            {
                return Label_Left.TextAlignHorizontal;
            }
            set
            {
                Label_Left.TextAlignHorizontal = value;
            }
        }

        public StringAlignment LeftTextAlignVertical
        {
            get
            {
                return Label_Left.TextAlignVertical;
            }
            set
            {
                Label_Left.TextAlignVertical = value;
            }
        }
        
        #endregion

        #region Private Methods
        /// <summary>
        /// Picks the image for the current state and points OffscreenImage at the shared bitmap. It
        /// then raises PropertyChanged with the resource name as the property name.
        /// </summary>
        private void OnButtonPressed()
        {
            // Pressed is handled by the final else branch.
            if (_state == EnumToggleState.Right)
            {
                tPictureBox1.ImageResx = ImageResxRight;
            }
            else if (_state == EnumToggleState.Left)
            {
                tPictureBox1.ImageResx = ImageResxLeft;
            }
            else
            {
                tPictureBox1.ImageResx = ImageResxPressed;
            }
            // Needs the shared cache, which exists from the first construction until the last key
            // is disposed.
            _bmpOffscreen = _imageDict[tPictureBox1.ImageResx];
            NotifyPropertyChanged(tPictureBox1.ImageResx);
        }

        /// <summary>
        /// Reapplies the current state's image and raises PropertyChanged again, even when nothing
        /// has changed.
        /// </summary>
        public void RefreshImage()
        {
            OnButtonPressed();
        }
        #endregion

        #region IControlBackground Members

        /// <summary>
        /// Together with OffscreenImage, this gives IControlBackground users the background
        /// supplied at construction and the bitmap for the current state.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get { return _bmpBackground; }
        }

        public Bitmap OffscreenImage
        {
            get { return _bmpOffscreen; }
        }

        #endregion

        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #region Overriden Method

        #region Events
        /// <summary>
        /// The sender may be the picture box or either label, because all three are wired to this
        /// handler.
        /// </summary>
        private void PictureBox1MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the pressed image until release. The toggle itself happens on MouseUp.
            _state = EnumToggleState.Pressed;
            OnButtonPressed();
        }

        /// <summary>
        /// Example: with IsRight true, a release sets it to false and shows the left image. Click
        /// is then raised, so Click handlers already read the new value.
        /// </summary>
        private void PictureBox1MouseUp(object sender, MouseEventArgs e)
        {
            // Negation always changes the value, so the right or left image replaces the pressed
            // one before Click is raised.
            IsRight = !_isRight;
            OnClick(e);
        }
        #endregion

        /// <summary>
        /// Called from Dispose whatever the value of disposing.
        /// </summary>
        private void OnDisposed()
        {
            Label_Left.MouseUp -= PictureBox1MouseUp;
            Label_Right.MouseUp -= PictureBox1MouseUp;

            Label_Left.MouseDown -= PictureBox1MouseDown;
            Label_Right.MouseDown -= PictureBox1MouseDown;


            // The cache is shared, so it is cleared only when the last key is disposed. The next key
            // constructed reloads the images.
            if (!_isReleased)
            {
                _isReleased = true;
                _instanceCount--;
            }

            // With two keys, the first disposal takes the count from 2 to 1 and keeps the cache.
            // The second takes it from 1 to 0, disposes the three bitmaps and sets the cache to
            // null, so a later key reloads them.
            if (_instanceCount <= 0 && _imageDict != null)
            {
                foreach (Bitmap bmp in _imageDict.Values)
                {
                    bmp.Dispose();
                }
                _imageDict.Clear();
                _imageDict = null;
            }

            // Only the reference is dropped, because the bitmap belongs to the shared cache.
            if (_bmpOffscreen != null)
            {
                _bmpOffscreen = null;
            }
        }

        /// <summary>
        /// Order is components, then the picture box handlers, then OnDisposed, then the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Picture box handlers were attached in InitializeComponent. Label handlers are
            // removed in OnDisposed.
            tPictureBox1.MouseDown -= PictureBox1MouseDown;
            tPictureBox1.MouseUp -= PictureBox1MouseUp;

            // Runs before base.Dispose, while the labels can still be reached for unhooking.
            OnDisposed();
            
            base.Dispose(disposing);
        }

        #endregion


        #region Component Designer generated code
        /// <summary>
        /// Docked to fill the control, so it catches presses anywhere the labels don't cover.
        /// </summary>
        private TPictureBox tPictureBox1;
        /// <summary>
        /// Label_Right is placed at x 5 and Label_Left at x 53, each 48 by 20, both at y 28 in the
        /// 106 by 56 key.
        /// </summary>
        private TLabel Label_Right;
        private TLabel Label_Left;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KB_ToggleKey));
            this.tPictureBox1 = new EvreRex.TransparentControls.TPictureBox();
            this.Label_Right = new EvreRex.TransparentControls.TLabel();
            this.Label_Left = new EvreRex.TransparentControls.TLabel();
            this.SuspendLayout();
            // 
            // tPictureBox1
            // 
            this.tPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.tPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tPictureBox1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.tPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new System.Drawing.Size(106, 56);
            this.tPictureBox1.StretchImage = true;
            this.tPictureBox1.ImageAlignment = EvreRex.Common.Layout.Alignment.Center;
            this.tPictureBox1.TextAlignVertical = StringAlignment.Near;
            this.tPictureBox1.TextMarginTop = 5;
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "Separator";

            
            this.tPictureBox1.MouseDown += PictureBox1MouseDown;
            this.tPictureBox1.MouseUp += PictureBox1MouseUp;

            // 
            // Label_Right
            // 

            this.Label_Right.BackColor = System.Drawing.Color.Transparent;
            this.Label_Right.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.Label_Right.Location = new System.Drawing.Point(5, 28);
            this.Label_Right.MarginLeftRight = 5;
            this.Label_Right.MarginTopBottom = 0;
            this.Label_Right.TextAlignHorizontal = StringAlignment.Center;
            this.Label_Right.TextAlignVertical = StringAlignment.Far;
            this.Label_Right.Name = "Label_Right";
            this.Label_Right.Size = new System.Drawing.Size(48, 20);
            this.Label_Right.TabIndex = 1;
            this.Label_Right.Text = "-";
            // 
            // Label_Left
            // 
            this.Label_Left.BackColor = System.Drawing.Color.Transparent;
            this.Label_Left.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.Label_Left.Location = new System.Drawing.Point(53, 28);
            this.Label_Left.MarginLeftRight = 0;
            this.Label_Left.MarginTopBottom = 0;
            this.Label_Left.TextAlignHorizontal = StringAlignment.Center;
            this.Label_Left.TextAlignVertical = StringAlignment.Far;
            this.Label_Left.Name = "Label_Left";
            this.Label_Left.Size = new System.Drawing.Size(48, 20);
            this.Label_Left.TabIndex = 2;
            this.Label_Left.Text = "_";
            // 
            // KB_ToggleKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (37)))), ((int) (((byte) (37)))),
                                                           ((int) (((byte) (37)))));
            this.Controls.Add(this.Label_Left);
            this.Controls.Add(this.Label_Right);
            this.Controls.Add(this.tPictureBox1);
            this.Name = "KB_ToggleKey";
            this.Size = new System.Drawing.Size(106, 56);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
