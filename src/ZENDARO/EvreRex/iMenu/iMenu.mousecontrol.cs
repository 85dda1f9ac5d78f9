using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.iMenu
{
    public partial class iMenu
    {
        /// <summary>
        /// Last mouse position while the mouse button is held down.
        /// </summary>
        private Point Start = new Point(0, 0);
        
        /// <summary>
        /// Mouse position where the current press started.
        /// </summary>
        private Point StartCatch = new Point(0, 0);

        /// <summary>
        /// iMenu item under the pressed mouse button.
        /// </summary>
        private iMenuItem lClickedMenuItemInfo;

        /// <summary>
        /// Indicates whether the left mouse button is held down on the control.
        /// </summary>
        private bool IsMouseDown;

        /// <summary>
        /// Tick count at the moment the mouse button was pressed.
        /// </summary>
        private int StartStopWatch;

        #region Utility methods
        /// <summary>
        /// Finds the iMenu item located at the given point.
        /// </summary>
        /// <param name="Point">Point in client coordinates.</param>
        /// <returns>The item at the point, or null if there is none.</returns>
        private iMenuItem CalculateClickedMenuItem(Point Point)
        {
            int iPage = -1, iItem = -1;
            int xRelative = -1, yRelative = -1;

            // Every visible page is hit-tested with the same offsets used for drawing, so a press
            // on the wrapped first page maps to page 0.
            for (int i = 0; i < this.Pages.Count; i++)
            {
                if (IsPageDrawVisible(i))
                {
                    Point offset = this.CalculateRelativeOffset(i);
                    Rectangle client = CalculateMenuBounds();
                    client.Offset(offset.X, offset.Y);

                    if (client.Contains(Point))
                    {
                        iPage = i;

                        for (int j = 1; j <= Dimension.Width; j++)
                        {
                            // Columns are sized from the control width while the left edge comes
                            // from the margin bounds, so this matches the drawn cells only when
                            // the side margins are zero. A point exactly on a column boundary or
                            // on the left edge matches nothing.
                            if (Point.X < client.Left + j * (this.Width / this.Dimension.Width) && Point.X > client.Left)
                            {
                                xRelative = j;
                                break;
                            }
                        }

                        for (int j = 1; j <= Dimension.Height; j++)
                        {
                            if (Point.Y < client.Top + j * (this.Height / this.Dimension.Height) && Point.Y > client.Top)
                            {
                                yRelative = j;
                                break;
                            }
                        }

                        // A miss on either axis leaves its index at -1, which makes iItem negative
                        // and returns no item. Example: column 2, row 2 in a 4-wide grid gives
                        // item 5.
                        iItem = (xRelative < 0 || yRelative < 0) ? -1 : (yRelative - 1)
                            * this.Dimension.Width
                            + xRelative - 1;

                        // Cells past the page's item count return no item, so empty grid slots
                        // cannot be clicked.
                        if (iItem >= 0 && iPage < this.Pages.Count && 
                            iPage >= 0 && iItem < this.Pages[iPage].Items.Count)
                            return this.Pages[iPage].Items[iItem];
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
