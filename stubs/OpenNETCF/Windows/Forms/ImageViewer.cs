// Stand-in for OpenNETCF.Windows.Forms.ImageViewer (Smart Device Framework): a control that
// paints its Image scaled by a whole zoom factor (1 = the image's own size), centred when Center
// is set, and moved by the pan steps (a tenth of the control per step). Back at zoom 1 the pan is
// undone, so the whole image shows again.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    public class ImageViewer : Control
    {
        private const int PanSteps = 10;
        private Image _image;
        private bool _center;
        private int _zoom = 1;
        private int _panX;
        private int _panY;

        public ImageViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        public bool Center
        {
            get { return _center; }
            set { _center = value; Invalidate(); }
        }

        public void Zoom(int factor)
        {
            _zoom = Math.Max(1, factor);
            if (_zoom == 1) _panX = _panY = 0;
            Invalidate();
        }

        public void ZoomIn()
        {
            Zoom(_zoom + 1);
        }

        public void ZoomOut()
        {
            Zoom(_zoom - 1);
        }

        // A pan moves the view, so the image moves the other way.
        public void PanUp()
        {
            Pan(0, Height / PanSteps);
        }

        public void PanDown()
        {
            Pan(0, -Height / PanSteps);
        }

        public void PanLeft()
        {
            Pan(Width / PanSteps, 0);
        }

        public void PanRight()
        {
            Pan(-Width / PanSteps, 0);
        }

        private void Pan(int dx, int dy)
        {
            _panX += dx;
            _panY += dy;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (_image != null)
            {
                int width = _image.Width * _zoom;
                int height = _image.Height * _zoom;
                int x = _center ? (ClientSize.Width - width) / 2 : 0;
                int y = _center ? (ClientSize.Height - height) / 2 : 0;
                e.Graphics.DrawImage(_image, new Rectangle(x + _panX, y + _panY, width, height));
            }
            base.OnPaint(e);
        }
    }
}
