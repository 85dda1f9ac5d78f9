/*
 * Paints the form with a bitmap from the resources. On each paint the whole image is stretched
 * over the client rectangle, and OnPaint does not call the base handler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WELRETIX.Launcher
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
            BackgroundImg = Properties.Resources.rendalor;
        }
        public Bitmap BackgroundImg { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(BackgroundImg, ClientRectangle, new Rectangle(0, 0, BackgroundImg.Width, BackgroundImg.Height), GraphicsUnit.Pixel);
        }
    }
}
