/*
 * A user control that shows a background bitmap behind a centered image and a hint text placed at
 * the bottom-left, through a transparent panel and picture box. Its three write-only properties
 * pass each value straight to one of those two controls.
 */
namespace ZENDARO.Gui.Common.Components
{
    using System.Windows.Forms;

    /// <summary>
    /// The background image panel.
    /// </summary>
    public partial class BackgroundImagePanel : UserControl
    {
        #region Constructors and Destructors

        public BackgroundImagePanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passed to the picture box's ImageResx; the picture box itself decides how the name is
        /// resolved to an image.
        /// </summary>
        public string ImageResx
        {
            set
            {
                this.tPictureBox1.ImageResx = value;
            }
        }

        public string HintMessage
        {
            set
            {
                this.tPictureBox1.Text = value;
            }
        }

        #endregion

        #region Public Properties

        public System.Drawing.Bitmap BackgroundImg
        {
            set
            {
                this.BackgroundPanel.BackgroundImage = value;
            }
        }
        #endregion
    }
}
