using System;
using System.Drawing;
using EvreRex.Common;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Contains helper methods for iMenu.
    /// </summary>
    /// <remarks>
    /// Separated from rest of code because there are some instances
    /// that can be confusing bacause of magical number occurances. Basically, it is needed
    /// to move such code here.
    /// </remarks>
    public partial class iMenu
    {
        /// <summary>
        /// Gets point offset of selceted page on screen.
        /// </summary>
        /// <param name="pageIndex">Index of page in Pages property.</param>
        /// <returns>Point value representing coordinates where page's top left point should be
        /// on screen.</returns>
        private Point CalculateOffset(int pageIndex)
        {
            Point offset = Point.Empty;

            // The offset is a page's start on the scroll strip, on the axis of the current mode
            // only.
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                offset.X = this.Width * pageIndex;
            }
            else if (ScrollingMode == ScrollModes.UpAndDown)
            {
                offset.Y = this.Height * pageIndex;
            }
            return offset;
        }

        /// <summary>
        /// Calculates relative offset of page's source point judging on scroll manager's 
        /// X and Y coordinates and whether the art of infinity scrolling occured or not.
        /// </summary>
        /// <param name="pageIndex">Index of page in Pages array.</param>
        /// <returns>Point structure containing vertical and horiontal relative offset 
        /// value distance of page at index pageIndex.</returns>
        private Point CalculateRelativeOffset(int pageIndex)
        {
            Point offset = Point.Empty;
            if (lScroll != null)
            {
                if (this.ScrollingMode == ScrollModes.LeftAndRight)
                {
                    //if special case, drag another item only if it is the first one
                    if (lScroll.X > lScroll.XMax - this.Width && lScroll.X <= lScroll.XMax && pageIndex == MinimumValidPageIndex())
                    {
                        // Example: Width 240, 3 pages, XMax 720, X 600 draws page 0 at 120 pixels
                        // from the left edge.
                        offset.X = lScroll.XMax - lScroll.X;
                    }
                    else
                    {
                        Point point = CalculateOffset(pageIndex);
                        offset.X = point.X - lScroll.X;
                    }
                }
                else if (ScrollingMode == ScrollModes.UpAndDown)
                {
                    //assumed width of last item is iMenu width
                    if (lScroll.Y > lScroll.YMax - this.Height && lScroll.Y <= lScroll.YMax 
                        && pageIndex == MinimumValidPageIndex())
                    {
                        offset.Y = lScroll.YMax - lScroll.Y;
                    }
                    else
                    {
                        offset.Y = CalculateOffset(pageIndex).Y - lScroll.Y;
                    }
                }
            }
            return offset;
        }

        /// <summary>
        /// Calculates rectangle for iMenu item located at index in iMenu's grid.
        /// The grid consists of Dimension.Width x Dimension.Height cells.
        /// </summary>
        /// <param name="index">Index of iMenu item among Width x Height cells of iMenu's grid.</param>
        /// <param name="image">Png image that will be rendered.</param>
        /// <returns>drawining point</returns>
        private Rectangle CalculateMenuItemDrawingRectangle(int index, PngImage image)
        {
            if (image != null)
            {
                // The image keeps its own size and is centered in the cell without scaling.
                return CalculateCenteredUniformRectangle(CalculateCell(index), image.Size);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Calculates rectagle for iMenu item located at index in iMenu's grid. Also offsets it
        /// from reference rectangle.
        /// </summary>
        /// <param name="index">Index of iMenu item among Width x Height cells of iMenu's grid.</param>
        /// <param name="image">Png image that will be rendered</param>
        /// <param name="rectangle">Represents region that will be set as point of reference when 
        /// calculating drawning point.</param>
        /// <returns>Rectangle where the image is drawn.</returns>
        private Rectangle CalculateMenuItemDrawingRectangle(int index, PngImage image, 
            Rectangle rectangle)
        {
            if (image != null)
            {
                return CalculateCenteredUniformRectangle(CalculateRelativeCell(index, rectangle),
                    image.Size);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Calculates upper-left corner of cell placed at index of iMenu's grid.
        /// The grid consists of Dimension.Width x Dimension.Height cells.
        /// </summary>
        /// <param name="index">Index of iMenu item among Width x Height cells of iMenu's grid.</param>
        /// <returns>Rectangle of the index-th iMenu grid's cell.</returns>
        /// <remarks>
        /// In case that <code>Dimension</code> is 4 x 4, CalculateCell(7) will result in point (x,y).
        /// y = (7 / 4) * this.Height / Dimension.Height
        /// x = (7 % 4) * this.Width / Dimension.Width
        /// </remarks>
        private Rectangle CalculateCell(int index)
        {
            // The row spacing uses the full height, but the cell height subtracts the space below
            // the items, which the helper already scales by the DPI factor.
            // Example: 4 x 4 grid, 240 x 320 at 96 DPI, index 7 gives column 3, row 1, x 180, y
            // 80, width 60, height 76.
            return new Rectangle(
                index % Dimension.Width // index of column, first is ZERO - (index % Dimension.Width)
                * (int)Math.Round(Math.Floor((double)(this.Width / (double)this.Dimension.Width)), 0), // calculate width of a column
                index / Dimension.Width // index of row
                * this.Height / Dimension.Height,
                (int)Math.Round(Math.Floor((double)(this.Width / (double)this.Dimension.Width)), 0),
                (int)Math.Round(Math.Floor((double)((this.Height - this.CalculateOffsetBelowMenuItemItem()) / this.Dimension.Height)), 0));
        }

        /// <summary>
        /// Calculates rectangle of grid cell at index of relativeBounds.
        /// </summary>
        /// <param name="index">Index of iMenu item among Width x Height cells of iMenu's grid.</param>
        /// <param name="relativeBounds">Reference rectangle for calculating grid's cell rectangle.</param>
        /// <returns>Rectnagle containing point and dimensions of drawning area for iMenu item on Screen.</returns>
        private Rectangle CalculateRelativeCell(int index, Rectangle relativeBounds)
        {
            // This is the same layout as CalculateCell, but sized from the bounds and shifted by
            // their origin, so scrolling and page margins move the cells.
            return new Rectangle(
                index % Dimension.Width // index of column, first is ZERO - (index % Dimension.Width)
                * (int)Math.Round(Math.Floor((double)(relativeBounds.Width / (double)this.Dimension.Width)), 0) 
                // calculate width of a column
                + relativeBounds.X,
                index / Dimension.Width // index of row
                * relativeBounds.Height / Dimension.Height
                + relativeBounds.Y,
                (int)Math.Round(Math.Floor((double)(relativeBounds.Width / (double)this.Dimension.Width)), 0),
                (int)Math.Round(Math.Floor((double)((relativeBounds.Height - this.CalculateOffsetBelowMenuItemItem()) / this.Dimension.Height)), 0));
        }

        /// <summary>
        /// Calculates text rectagle for iMenu item located at index in iMenu's grid.
        /// Applies user settable TextMargins property.
        /// </summary>
        /// <param name="index">Index of iMenu item among Width x Height cells of iMenu's grid.</param>
        /// <param name="rectangle">Referent rectangle for calculating text drawing point.</param>
        /// <returns>Rectangle for drawing text for an item at index of iMenuPage.</returns>
        private Rectangle CalculateMenuItemTextRectangle(int index, Rectangle rectangle)
        {
            Rectangle reference = CalculateRelativeCell(index, rectangle);

            // A margin larger than the cell gives a negative width or height.
            return new Rectangle(reference.X + this.TextMargins.Left, 
                reference.Y + this.TextMargins.Top,
                reference.Width - +this.TextMargins.Left - this.TextMargins.Right,
                reference.Height - this.TextMargins.Top - this.TextMargins.Bottom);
        }

        /// <summary>
        /// Utility method to check if customizer has defined inliner attributes to draw animation steps
        /// that have image but not pressed image.
        /// </summary>
        /// <param name="currentItem">Item to check</param>
        /// <param name="imageIndex">Index for image that has to be drawn.</param>
        /// <returns>True if item has valid images.</returns>
        private bool IsValidImageIndex(iMenuItem currentItem, int imageIndex)
        {
            // Index -1 or any index past the image list counts as having no image, so items may
            // leave either image unset.
            return (currentItem != null && imageIndex >= 0 
                && currentItem.iMenuImages != null && currentItem.iMenuImages.Images != null
                && imageIndex < currentItem.iMenuImages.Images.Count);
        }

        /// <summary>
        /// Renders iMenu items in the control's Client area, at relativeBounds offset.
        /// Loads knowledge about metadata from this.Pages collection.
        /// </summary>
        /// <param name="gx">Graphics context where iMenu items will be rendered.</param>
        /// <param name="relativeBounds">Client rectangle that represents control's canvas
        /// after some metrics transformations.</param>
        /// <param name="pageIndex">Index of page that has to get rendered iMenu items.</param>
        private void DrawPage(Graphics gx, Rectangle relativeBounds, int pageIndex)
        {
            int imageCount;

            // Items past the grid's capacity are not drawn and cannot be clicked.
            imageCount = (Dimension.Height * Dimension.Width);

            if (!HasValidPages() || !IsValidPageIndex(pageIndex))
            {
                return;
            }

            if (pageIndex < Pages.Count)
            {
                for (int itemIndex = 0; itemIndex < Pages[pageIndex].Items.Count; itemIndex++)
                {
                    //render max that is allowed in current settings
                    if (itemIndex >= imageCount)
                    {
                        return;
                    }

                    iMenuItem menuItem = Pages[pageIndex].Items[itemIndex];

                    PngImage currentPngImage = null;

                    //get the current image
                    if (menuItem == lClickedMenuItemInfo && IsValidImageIndex(menuItem, menuItem.ImageIndexPressed))
                    {
                        currentPngImage = menuItem.iMenuImages.Images[menuItem.ImageIndexPressed];
                    }

                    if (currentPngImage == null 
                        && IsValidImageIndex(menuItem, menuItem.ImageIndex))
                    {
                        currentPngImage = menuItem.iMenuImages.Images[menuItem.ImageIndex];
                    
                    }

                    //render it if it exists
                    if (currentPngImage != null)
                    {
                        Rectangle pngRect = CalculateMenuItemDrawingRectangle(itemIndex, 
                            currentPngImage, relativeBounds);
                        
                        if (menuItem == lClickedMenuItemInfo)
                        {
                            if (AnimationOnClick == AnimationTypesOnClick.ZoomOut)
                            {
                                // The pressed item shrinks or grows by 20% of its size on each
                                // side. Example: a 48 pixel icon shrinks by 9 pixels per side to
                                // 30.
                                pngRect.Inflate((int)(pngRect.Width * -(0.2)), 
                                    (int)(pngRect.Height * -(0.2)));
                            }
                            else if (AnimationOnClick == AnimationTypesOnClick.ZoomIn)
                            {
                                pngRect.Inflate((int)(pngRect.Width * (0.2)), 
                                    (int)(pngRect.Height * (0.2)));
                            }
                        }

                        currentPngImage.Draw(gx, pngRect);
                    }

                    //TITLE
                    if (!string.IsNullOrEmpty(this.Pages[pageIndex].Items[itemIndex].Text))
                    {
                        // Text is drawn even when the item has no image.
                        TextWrapper.DrawText(gx, 
                            CalculateMenuItemTextRectangle(itemIndex, relativeBounds), 
                            this.Pages[pageIndex].Items[itemIndex].Text, this.Font, this.ForeColor, TextAlignment);
                    }
                }
            }
        }

        /// <summary>
        /// Utility method for rendering about message when
        /// no data is presend in Pages array.
        /// </summary>
        /// <param name="gx">Graphics context where to render.</param>
        private void DrawAboutMessage(Graphics gx)
        {
            TextWrapper.DrawText(gx, this.ClientRectangle, 
                "iMenu " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),this.Font, this.ForeColor, Alignment.TopCenter);
            
            TextWrapper.DrawText(gx, this.ClientRectangle,
                 "http://www.evrerex.net/imenu/",
                 this.Font, this.ForeColor, Alignment.BottomRight);
        }

        /// <summary>
        /// Overiden method for rendering background motif.
        /// </summary>
        /// <param name="gxBack">Graphics context where background is drawn.</param>
        protected override void DrawBackGround(Graphics gxBack)
        {
            if (this.BackgroundImage != null)
            {
                // The image is drawn at its own size from the top-left corner, without stretching.
                gxBack.DrawImage(this.BackgroundImage, 0, 0);
            }
            else
            {
                // With a transparent BackColor nothing is cleared, so the parent shows through.
                if (this.BackColor != Color.Transparent)
                {
                    gxBack.Clear(this.BackColor);
                }
            }
        }

        /// <summary>
        /// Overiden method for rendering foreground components.
        /// </summary>
        /// <param name="gxOff">Graphics context where foreground components are drawn.</param>
        protected override void Draw(Graphics gxOff)
        {
            if (!HasValidPages())
            {
                DrawAboutMessage(gxOff);
                return;
            }

            if (!this.IsValidPageIndex(this.ActivePageIndex))
            {
                return;
            }
            
            //actualy drawing part
            for (int pageIndex = 0; pageIndex < this.Pages.Count; pageIndex++)
            {
                //if should be drawn by logic, and if page is in range
                if (IsPageDrawVisible(pageIndex))
                {
                    //Now we have at least one page that has to be drawn
                    Rectangle relativeDrawBounds;

                    //initial rectangle to draw: drawBounds, with relative offset of Point(lScroll.X, lScroll.Y)
                    relativeDrawBounds = CalculateMenuBounds();
                    Point relativeOffset = CalculateRelativeOffset(pageIndex);

                    //assumed width of last item is iMenu width
                    //if special case, drag another item only if it is the first one
                    relativeDrawBounds.Offset(relativeOffset.X, relativeOffset.Y);

                    if (IsZoomWholePage)
                    {
                        if (!AreZoomWholePageImagesValid())
                        {
                            // The buffer is rebuilt if it is missing or no longer matches the
                            // control size.
                            ResetZoomWholePageGraphics();
                        }
                        if (AreZoomWholePageImagesValid())
                        {
                            // The current foreground buffer is copied into the zoom buffer, the
                            // page is drawn on top, then the zoomed rectangle is stretched back
                            // over the whole client area.
                            WholePageGraphics.DrawImage(
                                m_BmpForeground,
                                new Rectangle(0, 0, CachedGraphicsImage.Width, CachedGraphicsImage.Height),
                                lZoomRectangle,
                                GraphicsUnit.Pixel);
                            DrawPage(WholePageGraphics,
                                relativeDrawBounds,
                                pageIndex);
                            gxOff.DrawImage(CachedGraphicsImage,
                                lZoomRectangle, this.ClientRectangle, GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        DrawPage(gxOff,
                                relativeDrawBounds,
                                pageIndex);
                    }
                }
            }

            // The page dots are drawn after the pages, so they stay unzoomed and above the items.
            DrawPageIndicator(gxOff);
        }

        /// <summary>
        /// Determines whether page at index has to be drawn.
        /// </summary>
        /// <param name="pageIndex">Index of page</param>
        /// <returns>True if page is in the client bounds determined by current relative offset.</returns>
        private bool IsPageDrawVisible(int pageIndex)
        {
            bool valueX = false, valueY = false;

            if (lScroll != null)
            {
                if (this.ScrollingMode == ScrollModes.LeftAndRight)
                {
                    int iDrawLeft = this.CalculateOffset(pageIndex).X;
                    int iDrawRight = iDrawLeft + this.Width;

                    //if no part of item from Pages is into scrolling region we should not render it.
                    if ((iDrawLeft > lScroll.X && iDrawLeft < lScroll.X + Width)
                        || (iDrawRight > lScroll.X && iDrawRight < lScroll.X + Width)
                        || (iDrawLeft == lScroll.X)
                        || (lScroll.X + Width > lScroll.XMax && pageIndex == MinimumValidPageIndex()))
                    {
                        valueX = true;
                    }
                }
                else if (ScrollingMode == ScrollModes.UpAndDown)
                {

                    Int32 top = CalculateOffset(pageIndex).Y;
                    Int32 bottom = top + this.Height;

                    //if no part of item from Pages is into scrolling region we should not render it.
                    if ((top > lScroll.Y && top < lScroll.Y + Height)
                        || (bottom > lScroll.Y && bottom < lScroll.Y + Height)
                        || (top == lScroll.Y)
                        || (lScroll.Y + Height > lScroll.YMax && pageIndex == MinimumValidPageIndex()))
                    {
                        valueY = true;
                    }
                }
            }

            // Only the current mode's axis is tested, so any other scroll mode draws no page.
            if (valueX == false)
                return valueY;
            return true;
        }

        /// <summary>
        /// Rectangle of available space where iMenu pages are drawn.
        /// </summary>
        /// <returns>Client rectangle shrunk for iMenu's displace margins. 
        /// It is user's responsibility to instantiate margins with zeros and 
        /// iMenu items with appropriate images.</returns>
        private Rectangle CalculateMenuBounds()
        {
            Rectangle moMenuBounds = this.ClientRectangle;
            return new Rectangle(
                moMenuBounds.X + this.PageMargins.Left, 
                this.ClientRectangle.Y + this.PageMargins.Top,
                this.ClientRectangle.Width - this.PageMargins.Left - this.PageMargins.Right,
                this.ClientRectangle.Height - this.PageMargins.Top - this.PageMargins.Bottom);
        }
    }
}
