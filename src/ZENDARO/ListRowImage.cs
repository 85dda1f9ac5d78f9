/*
 * Draws an image into a list row: either a built-in icon chosen by row width, or the entry
 * selected by an ImageRowItem's image index. CalculateImageBounds places an image inside the row
 * by the base class alignment, or fills the row when the stretch flag is set. Its result stores
 * right and bottom in Width and Height, so callers subtract X and Y to get sizes back. DrawItem
 * tries a PNG file from the images folder, then the entry's Bitmap, then its ImageWrapper, and
 * groupY shifts the result down.
 */
using System;
using System.Drawing;
using System.IO;
using EvreRex.OpenSaveDialog;

internal sealed class ListRowImage : ItemBase
{
    #region Private members

    /// <summary>
    /// When true, CalculateImageBounds ignores alignment and returns the whole row rectangle.
    /// </summary>
    private bool fAutoCenter;

    #endregion

    /// <summary>
    /// This method initializes a new instance of this class. 
    /// </summary>
    public ListRowImage()
        : base()
    {
        // sets RowItem base class infos
        this.SetRowItemClassType(RowItemKind.RowItemImage);
    }

    public bool GetStretch()
    {
        return this.fAutoCenter;
    }

    public void SetStretch(bool value)
    {
        this.fAutoCenter = value;
        this.FireRepaint();
    }

    internal string GetLabel()
    {
        // fImagePath is a base class field, which GetLabel and SetLabel read and write directly.
        return this.fImagePath;
    }

    internal void SetLabel(string value)
    {
        this.fImagePath = value;
    }

    protected bool HasLabel()
    {
        return this.fImagePath != null && this.fImagePath.Length > 0;
    }
    internal Rectangle CalculateImageBounds(Rectangle p, int width, int height)
    {
        Rectangle result;
        int left = 0;
        int top = 0;
        if (this.fAutoCenter)
        {
            // Uses the right/bottom convention, so Width here holds p.X + p.Width.
            result = new Rectangle(p.X, p.Y, p.X + p.Width, p.Y + p.Height);
            return result;
        }
        switch (this.GetAlignment())
        {
            case Alignment.TopCenter:
                // Row width 100 and image width 32 give left 34. An image wider than the row gives
                // a negative offset.
                left = (p.Width - width) / 2;
                break;
            case Alignment.TopRight:
                left = p.Width - width;
                break;
            case Alignment.MiddleLeft:
                top = (p.Height - height) / 2;
                break;
            case Alignment.MiddleCenter:
                left = (p.Width - width) / 2;
                top = (p.Height - height) / 2;
                break;
            case Alignment.MiddleRight:
                left = p.Width - width;
                top = (p.Height - height) / 2;
                break;
            case Alignment.BottomLeft:
                top = p.Height - height;
                break;
            case Alignment.BottomCenter:
                left = (p.Width - width) / 2;
                top = p.Height - height;
                break;
            case Alignment.BottomRight:
                left = p.Width - width;
                top = p.Height - height;
                break;
            case Alignment.TopLeft:
                break;
        }
        // With p=(10,20,100,40), a 32 by 16 image and MiddleCenter, left 34 and top 12 give
        // (44,32,76,48), where 76 and 48 are right and bottom.
        result = new Rectangle(p.X + left, p.Y + top, p.X + left + width, p.Y + top + height);
        return result;
    }
    public void DrawIcon(Graphics graphics, int groupY)
    {
        Rectangle r = this.GetRect();
        this.DrawBackground(graphics, r, groupY);
        Bitmap image;
        // Rows narrower than 32 pixels use the first bitmap resource, and wider rows use the
        // second.
        if (r.Width < 32)
        {
            image = ImageResources.GetBitmapResourceFirst();
        }
        else
        {
            image = ImageResources.GetBitmapResourceSecond();
        }
        int width = image.Size.Width;
        int height = image.Size.Height;
        Rectangle r2 = this.CalculateImageBounds(r, width, height);
        // Converts right/bottom back to width/height before the shift by groupY.
        r2.Width -= r2.X;
        r2.Height -= r2.Y;
        r2.Y += groupY;
        Rectangle source = new Rectangle(0, 0, image.Width, image.Height);
        graphics.DrawImage(image, r2, source, GraphicsUnit.Pixel);
    }
    public void DrawItem(Graphics graphics, ImageRowItem folder, int groupY)
    {
        // An index of -1 means no image, so even the background is skipped.
        if (folder.GetImageIndex() == -1)
        {
            return;
        }
        this.DrawBackground(graphics, this.GetRect(), groupY);
        // The background is already drawn, so a missing list or an out-of-range index leaves only
        // the background.
        if (folder.GetImage() == null || folder.GetImageIndex() >= folder.GetImage().GetItems().Count)
        {
            return;
        }
        ImageWrapper image = folder.GetImage().GetItems().GetItem(folder.GetImageIndex()).GetImageWrapper();
        string text = folder.GetImage().GetItems().GetItem(folder.GetImageIndex()).GetImageFileName();
        // This path runs only when the setting is on and the named file exists under the images
        // folder. Otherwise drawing falls through to the bitmap or wrapper path.
        if (WinCESettings.UsePngLibrary && text != null && text != string.Empty)
        {
            if (File.Exists(AppPaths.GetBaseDirectory() + "\\images\\" + text))
            {
                string text2 = AppPaths.GetBaseDirectory() + "\\images\\" + text;
                Rectangle r;
                Bitmap bitmap = folder.GetImage().GetItems().GetItem(folder.GetImageIndex()).GetBitmap();
                // The entry's bitmap supplies the size when present. Otherwise the file is opened
                // just to measure it.
                if (bitmap != null)
                {
                    r = this.CalculateImageBounds(this.GetRect(), bitmap.Width, bitmap.Height);
                }
                else
                {
                    using (Bitmap bitmap2 = new Bitmap(text2))
                    {
                        r = this.CalculateImageBounds(this.GetRect(), bitmap2.Width, bitmap2.Height);
                    }
                }
                r.Width -= r.X;
                r.Height -= r.Y;
                r.Y += groupY;
                // Only the position is passed, so the image is drawn at its own size.
                ImageDrawer2.DrawImageTransparent(graphics, text2, r.X, r.Y);

                return;
            }
        }
        if (image == null)
        {
            Bitmap bitmap3 = folder.GetImage().GetItems().GetItem(folder.GetImageIndex()).GetBitmap();
            if (bitmap3 != null)
            {
                Rectangle r2 = this.CalculateImageBounds(this.GetRect(), bitmap3.Size.Width, bitmap3.Size.Height);
                r2.Width -= r2.X;
                r2.Height -= r2.Y;
                r2.Y += groupY;
                Rectangle source = new Rectangle(0, 0, bitmap3.Width, bitmap3.Height);
                // Colour keying uses the top-left pixel's colour, so every pixel of exactly that
                // colour is left undrawn.
                if (folder.GetImage().GetItems().GetItem(folder.GetImageIndex()).IsTransparent())
                {

                    System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
                    Color color1 = GetImageColor(bitmap3);
                    imageAttr.SetColorKey(color1, color1);
                    graphics.DrawImage(bitmap3, r2, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel, imageAttr);
                }
                else
                {
                    graphics.DrawImage(bitmap3, r2, source, GraphicsUnit.Pixel);
                }
            }
        }
        else
        {
            Rectangle r3 = this.GetRect();
            int width = image.GetSize().Width;
            int height = image.GetSize().Height;
            Rectangle r4 = this.CalculateImageBounds(r3, width, height);
            // IImage Draw takes a left/top/right/bottom rectangle, so the right/bottom form is
            // kept, and both Y and the bottom held in Height move by groupY.
            r4.Y += groupY;
            r4.Height += groupY;
            image.Draw(graphics, r4);
        }
    }

    private Color GetImageColor(Bitmap image)
    {
        return image.GetPixel(0, 0);
    }

}
