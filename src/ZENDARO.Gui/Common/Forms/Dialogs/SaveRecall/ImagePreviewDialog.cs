/*
 * Shows a fixed-size dialog that previews an image, with an optional title label above it and a
 * beveled message bar below. Callers pass encoded image bytes through ImageArray; each paint of
 * the image panel decodes them, scales the result to the panel size and draws it below the title
 * label, while UpdateImage instead sets a ready bitmap as the panel background. PreviewType
 * chooses the message text and whether the title label is shown, and Escape closes the dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.ImageHelper;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Image preview dialog.
    /// </summary>
    public partial class ImagePreviewDialog : EvreRex.TransparentControls.TForm
    {
        #region Member
        /// <summary>
        /// Message font + color
        /// </summary>
        private Color _messageColor;
        /// <summary>
        /// Font for the message text; created in the constructor and replaceable through
        /// MessageFont.
        /// </summary>
        private Font _messageFont;
        /// <summary>
        /// Messages to display
        /// </summary>
        private string _strMessage = "";
        /// <summary>
        /// Synchronization object
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Image buffer.
        /// </summary>
        private Byte[] _imageBytes;
        /// <summary>
        /// Current type
        /// </summary>
        private PreviewTypeEnum _type;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ImagePreviewDialog()
        {
            _messageColor = Color.Black;
            _messageFont = new Font("Arial", 12.0F, FontStyle.Regular);
            InitializeComponent();
        }
        #endregion

        #region Properties
        public Byte[] ImageArray
        {
            set
            {
                _imageBytes = value;
                // Stores the bytes without decoding them; Panel1Paint decodes them each time it
                // paints.
                Invalidate();
            }
        }

        /// <summary>
        /// Force Graphics Update
        /// </summary>
        public void UpdateImage(Bitmap image)
        {
            // Independent of ImageArray: the bitmap becomes the panel background, and any bytes
            // set through ImageArray are drawn over it by Panel1Paint.
            tPanel1.BackgroundImage = image;
        }

        /// <summary>
        /// Message Title Font
        /// </summary>
        public Font MessageFont
        {
            get { return _messageFont; }
            set
            {
                _messageFont = value;
                MessagePanel.Invalidate();
            }
        }
        /// <summary>
        /// Preview type
        /// </summary>
        public PreviewTypeEnum PreviewType
        {
            set
            {
                _type = value;
                // Measurement previews show the title label and a measurement-specific message;
                // every other type hides the label and shows the default Escape hint.
                if (_type == PreviewTypeEnum.Measurement)
                {
                    Message = ResourceManager.Instance.GetString("DialogMsgRecallPreviewMeasurement");
                    tLabel1.Visible = true;
                }
                else
                {
                    Message = ResourceManager.Instance.GetString("DefaultDialogESCMessage");
                    tLabel1.Visible = false;
                }
            }
        }

        public string Title
        {
            set { tLabel1.Text = value; }
        }

        /// <summary>
        /// Message Title Font Color
        /// </summary>
        public Color MessageColor
        {
            set
            {
                // Only stores the color; it takes effect the next time MessagePanel is painted.
                _messageColor = value;
            }
        }
        /// <summary>
        /// Get/Set Message to display to user.
        /// </summary>
        public string Message
        {
            set
            {
                _strMessage = value;
                MessagePanel.Invalidate();
            }
        }

        #endregion

        #region EventHandler Method
        /// <summary>
        /// Form processes key down pressed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImagePreviewDialogKeyDown(object sender, KeyEventArgs e)
        {
            var handled = false;
            lock (_lockObj)
            {
                // KeyPreview is set in the designer, so the form sees keys before its child
                // controls; only Escape is consumed, other keys keep Handled false.
                switch (e.KeyCode)
                {
                    case Keys.Escape: // close
                        handled = true;
                        Close();
                        break;
                }
            }
            if (handled)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Paint message on Message panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MessagePanelPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            // Draws a two-pixel bevel: black then white lines along the top and left edges, light
            // gray (167) then dark gray (96) along the bottom and right. For a 725 by 30 bar the
            // outer bottom line runs from x 1 to 724 at y 29 and the inner one from x 1 to 723 at
            // y 28.
            using (var solidBrush = new SolidBrush(Color.FromArgb(0, 0, 0)))
            {
                g.FillRectangle(solidBrush, 0, 0, MessagePanel.Width, 1);
                g.FillRectangle(solidBrush, 0, 0, 1, MessagePanel.Height);
                solidBrush.Color = Color.FromArgb(255, 255, 255);
                g.FillRectangle(solidBrush, 1, 1, MessagePanel.Width - 3, 1);
                g.FillRectangle(solidBrush, 1, 1, 1, MessagePanel.Height - 3);
                solidBrush.Color = Color.FromArgb(167, 167, 167);
                g.FillRectangle(solidBrush, 1, MessagePanel.Height - 1, MessagePanel.Width - 1, 1);
                g.FillRectangle(solidBrush, MessagePanel.Width - 1, 1, 1, MessagePanel.Height - 1);
                solidBrush.Color = Color.FromArgb(96, 96, 96);
                g.FillRectangle(solidBrush, 1, MessagePanel.Height - 2, MessagePanel.Width - 2, 1);
                g.FillRectangle(solidBrush, MessagePanel.Width - 2, 1, 1, MessagePanel.Height - 2);
            }
            // Text starts at 5,4 from the panel corner, inside the bevel.
            g.DrawString(_strMessage, 
                MessageFont, 
                new SolidBrush(_messageColor), 5.0F, 4F);
        }
        /// <summary>
        /// Paint the image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Panel1Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn while no bytes or an empty array is set.
            if (_imageBytes == null || _imageBytes.Count() <= 0)
            {
                return;
            }

            using (var image = _imageBytes.ByteArrayToImage())
            {
                using (var imageResized = image.Resize(tPanel1.Size))
                {
                    // The image is scaled to the whole panel size but drawn starting below the
                    // title label, offset by the label's height.
                    e.Graphics.DrawImage(imageResized, 0, tLabel1.Height);
                    imageResized.Dispose();
                }
                image.Dispose();
            }
        }
        #endregion
    }
}
