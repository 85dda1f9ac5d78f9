using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.Common.Layout;


    namespace EvreRex.iMenu
{
    public partial class iMenu
    {
        /// <summary>
        /// Indicates whether the Zoom whole page animation is running.
        /// </summary>
        private bool IsZoomWholePage;

        /// <summary>
        /// Image used as buffer for the Zoom whole page animation.
        /// </summary>
        private Bitmap CachedGraphicsImage;

        /// <summary>
        /// Graphics context drawing into CachedGraphicsImage.
        /// </summary>
        private Graphics WholePageGraphics;

        /// <summary>
        /// Draws an pointer which indicates the actual page.
        /// </summary>
        /// <param name="gxOff">Parameter represents an buffer used for refreshing.</param>
        private void DrawPageIndicator(Graphics gxOff)
        {
            SmoothingMode smooth;
            smooth = gxOff.SmoothingMode;
            gxOff.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            int Offset = 5;

            // The dots and their 5 pixel gaps are centered. Example: 3 pages with 8 pixel dots
            // take 3*8 + 2*5 = 34 pixels.
            int totalWidth = Pages.Count * CalculateBulletWidth() + (Pages.Count - 1) * Offset;

            Point leftUpperCorner = new Point((this.Width - totalWidth) / 2, CalculateBulletTopPoint());
            Rectangle scrollRectangle = new Rectangle(leftUpperCorner.X, 
                leftUpperCorner.Y, 
                CalculateBulletWidth(), 
                CalculateBulletWidth());

            Pen penBorder = new Pen(this.BulletColorBorder);
            SolidBrush brushActive = new SolidBrush(this.BulletColorSelected);
            SolidBrush brushInactive = new SolidBrush(this.BulletColorUnselected);

            for (int i = 0; i < Pages.Count; i++)
            {
                scrollRectangle.X = leftUpperCorner.X;
                gxOff.DrawEllipse(penBorder, scrollRectangle);
                // On Windows CE the fill is shrunk by one pixel so it stays inside the drawn
                // border.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                    scrollRectangle.Inflate(-1,-1);
                if (i == ActivePageIndex)
                { 
                    gxOff.FillEllipse(brushActive, scrollRectangle); 
                }
                else
                {
                    gxOff.FillEllipse(brushInactive, scrollRectangle); 
                }
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                    scrollRectangle.Inflate(1, 1);
                leftUpperCorner.X = leftUpperCorner.X + (CalculateBulletWidth() + Offset);
            }

            // Pens and brushes hold GDI handles, so they are disposed after each paint.
            if (penBorder != null) { penBorder.Dispose(); penBorder = null; }
            if (brushActive != null) { brushActive.Dispose(); brushActive = null; }
            if (brushInactive != null) { brushInactive.Dispose(); brushInactive = null; }

            gxOff.SmoothingMode = smooth;
        }

        /// <summary>
        /// Method to reset Zoom whold page bitmap and graphics.
        /// </summary>
        private void ReleaseZoomWholePageImages()
        {
            if (WholePageGraphics != null)
            {
                WholePageGraphics.Dispose();
                WholePageGraphics = null;
            }
            if (CachedGraphicsImage != null)
            {
                CachedGraphicsImage.Dispose();
                CachedGraphicsImage = null;
            }
        }

        /// <summary>
        /// Method to reset ZoomWholePage graphics and cached image. Old images are disposed of first.
        /// </summary>
        private void ResetZoomWholePageGraphics()
        {
            //create again
            ReleaseZoomWholePageImages();

            // A zero-sized control makes this Bitmap constructor throw.
            CachedGraphicsImage = new Bitmap(this.Width, this.Height);
            WholePageGraphics = Graphics.FromImage(CachedGraphicsImage);
        }

        /// <summary>
        /// Communicates whether ZoomWholePageImage are valid or not.
        /// </summary>
        /// <returns>True if images are valid, false otherwise</returns>
        private bool AreZoomWholePageImagesValid()
        {
            // A buffer of the wrong size counts as invalid, so a resize forces it to be rebuilt.
            return ( CachedGraphicsImage != null && CachedGraphicsImage.Width == this.Width && CachedGraphicsImage.Height == this.Height && WholePageGraphics != null);
        }

        /// <summary>
        /// Sets the zoom rectangle to the whole client area.
        /// </summary>
        private void ResetZoomRectangle()
        {
            lZoomRectangle = this.ClientRectangle;
        }

        /// <summary>
        /// Helper method for calculating drawning region that will draws the visual resource.
        /// </summary>
        /// <param name="put">Upper-left corner of drawning region.</param>
        /// <param name="size">Size of drawning region</param>
        /// <returns>Rectangle centering the image sent by Size attribute about Point put</returns>
        private Rectangle CalculateCenteredUniformRectangle(Rectangle put, Size size)
        {
            // An image larger than the cell gets a negative offset and overflows the cell evenly
            // on both sides.
            return new Rectangle(put.X + ( put.Width - size.Width) / 2, put.Y + (put.Height - size.Height) / 2, size.Width, size.Height);
        }
    }
}
