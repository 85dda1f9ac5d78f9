/*
 * Draws one image for a row item inside the rectangle returned by hq(). AlignRect places the image
 * according to the alignment from ie(), or stretches it when fillBounds is set. PaintIcon draws
 * one of two built-in bitmaps. PaintItemImage draws the model entry at the selected index.
 * PaintItemEntry draws the entry at the selected or the hover index, depending on the checkbox
 * state, and can instead draw a PNG file from disk. Each paint method first calls ip with the
 * rectangle and offset, then shifts the image down by offset.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EvreRex.OpenSaveDialog;

sealed class ItemRenderer : ItemBase {
    /// <summary>
    /// Supplies the model whose entries are fetched with gm(index). HasItemSource is true only when
    /// a source is set and its model has at least one entry.
    /// </summary>
    private BoundComponent itemSource;

    public BoundComponent GetItemSource() => this.itemSource;

    public void SetItemSource(BoundComponent source) => this.itemSource = source;

    protected bool HasItemSource() => this.itemSource != null && this.itemSource.GetModel().Count > 0;

    /// <summary>
    /// HasHoverIndex treats 0 as unset. The paint code treats -1 as "draw nothing".
    /// </summary>
    private int hoverIndex;

    public int GetHoverIndex() => this.hoverIndex;

    public void SetHoverIndex(int index) => this.hoverIndex = index;

    protected bool HasHoverIndex() => this.hoverIndex != 0;

    /// <summary>
    /// Starts at 1, which HasSelection treats as the default. PaintItemImage draws nothing only for
    /// -1.
    /// </summary>
    private int selectedIndex = 1;

    public int GetSelectedIndex() => this.selectedIndex;

    public void SetSelectedIndex(int index) => this.selectedIndex = index;

    protected bool HasSelection() => this.selectedIndex != 1;

    private bool fillBounds;

    public ItemRenderer() => this.ik(RowItemKind.RowItemCheckBox);

    public bool GetFillBounds() => this.fillBounds;

    public void SetFillBounds(bool fill)
    {
      this.fillBounds = fill;
      // Unlike the other setters, this one calls an inherited member after storing the flag.
      this.__n4adc8431c24ae9ee11e314e8();
    }

    public string GetCaption() => this.gz;

    public void SetCaption(string caption) => this.gz = caption;

    /// <summary>
    /// True only for a non-null, non-empty caption stored in the inherited gz field.
    /// </summary>
    protected bool HasCaption() => this.gz != null && this.gz.Length > 0;

    /// <summary>
    /// The result's Width and Height fields hold the right and bottom edges, not sizes. Example:
    /// bounds (10,20,100,40), a 16x16 image and MiddleCenter give x=(100-16)/2=42 and
    /// y=(40-16)/2=12, so the result is (52,32,68,48); callers subtract X and Y to get back 16x16.
    /// TopLeft has no case, so it keeps x=y=0. An image larger than bounds gives negative offsets.
    /// </summary>
    internal Rectangle AlignRect(Rectangle bounds, int width, int height)
    {
      Rectangle rectangle;
      if (this.fillBounds)
      {
        // Fill mode returns the whole bounds in the same right/bottom form.
        rectangle = new Rectangle(bounds.X, bounds.Y, bounds.X + bounds.Width, bounds.Y + bounds.Height);
        return rectangle;
      }
      int x = 0;
      int y = 0;
      switch (this.ie())
      {
        case Alignment.TopCenter:
          x = (bounds.Width - width) / 2;
          break;
        case Alignment.TopRight:
          x = bounds.Width - width;
          break;
        case Alignment.MiddleLeft:
          y = (bounds.Height - height) / 2;
          break;
        case Alignment.MiddleCenter:
          x = (bounds.Width - width) / 2;
          y = (bounds.Height - height) / 2;
          break;
        case Alignment.MiddleRight:
          x = bounds.Width - width;
          y = (bounds.Height - height) / 2;
          break;
        case Alignment.BottomLeft:
          y = bounds.Height - height;
          break;
        case Alignment.BottomCenter:
          x = (bounds.Width - width) / 2;
          y = bounds.Height - height;
          break;
        case Alignment.BottomRight:
          x = bounds.Width - width;
          y = bounds.Height - height;
          break;
      }
      rectangle = new Rectangle(bounds.X + x, bounds.Y + y, bounds.X + x + width, bounds.Y + y + height);
      return rectangle;
    }

    public void PaintIcon(Graphics graphics, int offset)
    {
      Rectangle rectangle1 = this.hq();
      this.ip(graphics, rectangle1, offset);
      // Rectangles at least 32 pixels wide get the second bitmap resource; narrower ones get the
      // first.
      Bitmap bitmap = rectangle1.Width >= 32 ? ImageResources.GetBitmapResourceSecond() : ImageResources.GetBitmapResourceFirst();
      int width = ((Image) bitmap).Size.Width;
      int height = ((Image) bitmap).Size.Height;
      Rectangle rectangle2 = this.AlignRect(rectangle1, width, height);
      // Converts the right/bottom values back to a width and height; offset shifts only Y.
      rectangle2.Width -= rectangle2.X;
      rectangle2.Height -= rectangle2.Y;
      rectangle2.Y += offset;
      Rectangle srcRect = new Rectangle(0, 0, ((Image) bitmap).Width, ((Image) bitmap).Height);
      graphics.DrawImage((Image) bitmap, rectangle2, srcRect, GraphicsUnit.Pixel);
    }

    public void PaintItemImage(Graphics graphics, int offset)
    {
      int num = this.GetSelectedIndex();
      if (num == -1)
        return;
      // ip runs before the source and range checks, so it still runs when the index has no entry.
      this.ip(graphics, this.hq(), offset);
      if (this.GetItemSource() == null || num >= this.GetItemSource().GetModel().Count)
        return;
      // A wrapper image takes precedence; the entry's plain bitmap is used only when the wrapper
      // is null.
      ImageWrapper wrapper = this.GetItemSource().GetModel().gm(num).__n10709715a0d89dec9cac038b();
      if (wrapper == null)
      {
        Bitmap bitmap = this.GetItemSource().GetModel().gm(num).__n89c33dde9482817deebc68b6();
        if (bitmap != null)
        {
          Size size1 = ((Image) bitmap).Size;
          int width = size1.Width;
          Size size2 = ((Image) bitmap).Size;
          int height = size2.Height;
          Rectangle rectangle1 = this.AlignRect(this.hq(), width, height);
          rectangle1.Width -= rectangle1.X;
          rectangle1.Height -= rectangle1.Y;
          rectangle1.Y += offset;
          Rectangle srcRect = new Rectangle(0, 0, ((Image) bitmap).Width, ((Image) bitmap).Height);
          // When apw() is false the bitmap is drawn as is. Otherwise its top-left pixel color
          // becomes a transparent color key.
          if (!this.GetItemSource().GetModel().gm(num).apw())
          {
            graphics.DrawImage((Image) bitmap, rectangle1, srcRect, GraphicsUnit.Pixel);
            return;
          }
          ImageAttributes imgAttr = new ImageAttributes();
          Color keyColor = this.GetKeyColor(bitmap);
          imgAttr.SetColorKey(keyColor, keyColor);
          graphics.DrawImage((Image) bitmap, rectangle1, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imgAttr);
        }
      }
      else
      {
        Rectangle hq = this.hq();
        Size size3 = wrapper.GetSize();
        int width = size3.Width;
        int height = wrapper.GetSize().Height;
        Rectangle rectangle = this.AlignRect(hq, width, height);
        // This path keeps the right/bottom form: Y and the bottom value held in Height both move
        // by offset before the rectangle is handed to Draw.
        rectangle.Y += offset;
        rectangle.Height += offset;
        wrapper.Draw(graphics, rectangle);
      }
    }

    public void PaintItemEntry(Graphics graphics, CheckBoxRowItem item, int offset)
    {
      // A checked item shows the image at the selected index; an unchecked one shows the image at
      // the hover index.
      int index = item.GetIsChecked() ? this.GetSelectedIndex() : this.GetHoverIndex();
      if (index == -1)
        return;
      this.ip(graphics, this.hq(), offset);
      if (this.GetItemSource() == null || index >= this.GetItemSource().GetModel().Count)
        return;
      ImageWrapper wrapper = this.GetItemSource().GetModel().gm(index).__n10709715a0d89dec9cac038b();
      string str = this.GetItemSource().GetModel().gm(index).__n80a87102b2efcc22f2f1166f();
      // The file path is AppPaths.ir() plus a fixed string plus the entry's name. It is used only
      // when UsePngLibrary is on, the name is non-empty and the file exists.
      if (WinCESettings.UsePngLibrary && str != null && !(str == string.Empty) && File.Exists(AppPaths.ir() + Strings.gw(1870719714) + str))
      {
        string filename = AppPaths.ir() + Strings.gw(1870719714) + str;
        Rectangle rectangle;
        // The alignment size comes from the entry's bitmap when it has one. Otherwise the file
        // itself is loaded just to measure it, and the using block disposes it straight away.
        Bitmap bitmap1 = this.GetItemSource().GetModel().gm(index).__n89c33dde9482817deebc68b6();
        if (bitmap1 != null)
        {
          rectangle = this.AlignRect(this.hq(), ((Image) bitmap1).Width, ((Image) bitmap1).Height);
        }
        else
        {
          using (Bitmap bitmap2 = new Bitmap(filename))
            rectangle = this.AlignRect(this.hq(), ((Image) bitmap2).Width, ((Image) bitmap2).Height);
        }
        rectangle.Width -= rectangle.X;
        rectangle.Height -= rectangle.Y;
        rectangle.Y += offset;
        // bjk receives only the file name and the aligned top-left corner.
        ImageDrawer2.bjk(graphics, filename, rectangle.X, rectangle.Y);
      }
      else
      {
        // Without a usable PNG file, drawing follows the same wrapper-or-bitmap logic as
        // PaintItemImage.
        if (wrapper == null)
        {
          Bitmap bitmap = this.GetItemSource().GetModel().gm(index).__n89c33dde9482817deebc68b6();
          if (bitmap != null)
          {
            Size size1 = ((Image) bitmap).Size;
            int width = size1.Width;
            Size size2 = ((Image) bitmap).Size;
            int height = size2.Height;
            Rectangle rectangle1 = this.AlignRect(this.hq(), width, height);
            rectangle1.Width -= rectangle1.X;
            rectangle1.Height -= rectangle1.Y;
            rectangle1.Y += offset;
            Rectangle srcRect = new Rectangle(0, 0, ((Image) bitmap).Width, ((Image) bitmap).Height);
            if (!this.GetItemSource().GetModel().gm(index).apw())
            {
              graphics.DrawImage((Image) bitmap, rectangle1, srcRect, GraphicsUnit.Pixel);
              return;
            }
            ImageAttributes imgAttr = new ImageAttributes();
            Color keyColor = this.GetKeyColor(bitmap);
            imgAttr.SetColorKey(keyColor, keyColor);
            graphics.DrawImage((Image) bitmap, rectangle1, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel, imgAttr);
            return;
          }
        }
        else
        {
          Rectangle hq = this.hq();
          Size size3 = wrapper.GetSize();
          int width = size3.Width;
          int height = wrapper.GetSize().Height;
          Rectangle rectangle = this.AlignRect(hq, width, height);
          rectangle.Y += offset;
          rectangle.Height += offset;
          wrapper.Draw(graphics, rectangle);
        }
      }
    }

    /// <summary>
    /// The pixel at (0,0) decides which color is drawn as transparent.
    /// </summary>
    private Color GetKeyColor(Bitmap bitmap) => bitmap.GetPixel(0, 0);
  }
