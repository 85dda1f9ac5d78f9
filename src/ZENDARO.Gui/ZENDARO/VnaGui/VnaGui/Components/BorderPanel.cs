/*
 * Draws a bevelled one-pixel border on a WinForms panel, on the side or sides chosen by Level.
 * Each side is a dark gray (90,90,90) line followed by a light (247,247,247) line lying on or one
 * pixel outside it, so wherever they overlap the light line wins. Setting Level repaints the panel
 * at once, and a level matching no branch draws no border.
 */
using System.Drawing;
using EvreRex.ProgressBar;
using EvreRex.WaitingBar;

namespace ZENDARO.VnaGui.VnaGui.Components
{
    public class BorderPanel : System.Windows.Forms.Panel
    {
        private BorderLevel level;
        public BorderPanel()
        {
        }

        /// <summary>
        /// Write-only; Invalidate queues a repaint so the border follows the new level.
        /// </summary>
        public BorderLevel Level
        {
            set
            {
                level = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            Pen pen = new System.Drawing.Pen(Color.Black);
            int x1;
            int y1;
            int x2;
            int y2;

            Graphics g = e.Graphics;

            // Both rectangles start at the origin. For a 100 by 40 panel the dark one reaches x 98
            // and y 38 and the light one x 99 and y 39, and the light rectangle also covers the
            // dark top and left edges at row and column 0.
            if (level == BorderLevel.ALL)
            {
                pen.Color = Color.FromArgb(90, 90, 90);
                pen.Width = 1.0f;
                x1 = this.Width - 2;
                y2 = this.Height - 2;
                g.DrawRectangle(pen, 0, 0, x1, y2);

                pen.Color = Color.FromArgb(247, 247, 247);
                x1 = this.Width - 1;
                y2 = this.Height - 1;
                g.DrawRectangle(pen, 0, 0, x1, y2);

            }
            else if (level == BorderLevel.BOTTOM)
            {
                pen.Color = Color.FromArgb(90, 90, 90);
                pen.Width = 1.0f;
                x1 = 0;
                y2 = this.Height - 2;
                x2 = this.Width - 2;
                y1 = y2;
                // Lines run from (x1, y2) to (x2, y1), so y2 holds the start row and y1 the end
                // row; both are equal here, giving a horizontal line at Height-2.
                g.DrawLine(pen, x1, y2, x2, y1);

                pen.Color = Color.FromArgb(247, 247, 247);
                pen.Width = 1.0f;
                x1 = 0;
                y2 = this.Height - 1;
                x2 = this.Width - 1;
                y1 = y2;
                g.DrawLine(pen, x1, y2, x2, y1);
            }
            else if (level == BorderLevel.TOP)
            {
                pen.Color = Color.FromArgb(90, 90, 90);
                pen.Width = 1.0f;
                x1 = 0;
                y2 = 0;
                x2 = this.Width - 2;
                y1 = y2;
                // Both lines lie on row 0; the light one, drawn second, covers the dark one and
                // runs one pixel further.
                g.DrawLine(pen, x1, y2, x2, y1);

                pen.Color = Color.FromArgb(247, 247, 247);
                pen.Width = 1.0f;
                x1 = 0;
                y2 = 0;
                x2 = this.Width - 1;
                y1 = y2;
                g.DrawLine(pen, x1, y2, x2, y1);                
            }
            else if (level == BorderLevel.LEFT)
            {
                pen.Color = Color.FromArgb(90, 90, 90);
                pen.Width = 1.0f;
                // The dark line sits at column 2 from row 2 and the light one at column 1 from row
                // 1, each running down to Height.
                x1 = 2;
                y2 = 2;
                x2 = 2;
                y1 = this.Height;
                g.DrawLine(pen, x1, y2, x2, y1);

                pen.Color = Color.FromArgb(247, 247, 247);
                pen.Width = 1.0f;
                x1 = 1;
                y2 = 1;
                x2 = 1;
                y1 = this.Height;
                g.DrawLine(pen, x1, y2, x2, y1);                
            }
            else if (level == BorderLevel.RIGHT)
            {
                pen.Color = Color.FromArgb(90, 90, 90);
                pen.Width = 1.0f;
                // Dark at column Width-2 and light at the last column Width-1, both spanning the
                // full height.
                x1 = this.Width - 2;
                y2 = 0;
                x2 = x1;
                y1 = this.Height;
                g.DrawLine(pen, x1, y2, x2, y1);

                pen.Color = Color.FromArgb(247, 247, 247);
                pen.Width = 1.0f;
                x1 = this.Width - 1;
                y2 = 0;
                x2 = x1;
                y1 = this.Height;
                g.DrawLine(pen, x1, y2, x2, y1);
            }

            // A new pen is created on each paint and released here.
            pen.Dispose();
        }
    }
}
