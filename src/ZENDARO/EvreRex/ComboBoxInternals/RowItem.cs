using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;


/// <summary>
/// Class RowItem
/// </summary>
internal class RowItem : IDisposable {
    private ItemChangedEventHandler _ItemChanged;

    public RowItem() {
    }

    /// <summary>
    /// Adds a handler that is called when the RowItem changes
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void AddItemChanged(ItemChangedEventHandler value) {
        _ItemChanged += value;
    }


    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void RemoveItemChanged(ItemChangedEventHandler value) {
        _ItemChanged -= value;
    }


    protected void OnItemChanged(ItemChangedEventArgs e) {
        if (_ItemChanged != null) {
            _ItemChanged(this, e);
        }
    }


    protected void RaiseContentChanged() {
        ItemChangedEventArgs e = new ItemChangedEventArgs(ItemChangeType.ContentChanged);
        if (_ItemChanged != null) {
            _ItemChanged(this, e);
        }
    }


    private HostLayout parent = null;
    internal void SetHost(HostLayout parent) {
        this.parent = parent;
    }


    internal void ClearHost() {
        this.parent = null;
    }


    /// <summary>
    /// Gets the bounds rectangle of this item.
    /// </summary>
    internal Rectangle GetBounds() {
        return CalculateContentBounds();
    }


    private void SetBounds(Rectangle value) {
        itemBounds = value;
    }


    /// <summary>
    /// Gets the Width of this item.
    /// </summary>
    internal int GetWidth() {
        return GetBounds().Width;
    }


    /// <summary>
    /// Gets the Height of this item.
    /// </summary>
    internal int GetHeight() {
        return GetBounds().Height;
    }


    private Color fillColor = Color.Transparent;

    /// <summary>
    /// Gets the background color of the item.
    /// </summary>
    public Color GetBackColor() {
        return fillColor;
    }

    public void SetBackColor(Color value) {
        fillColor = value;
    }


    /// <summary>
    /// Margins are stored in unscaled units and scaled by the display factor when read.
    /// </summary>
    private int borderWidth = 2;

    /// <summary>
    /// Gets a number that indicates the Left margin's width.
    /// </summary>
    public int GetMarginLeft() {
        // The stored margin times the scale, truncated; a margin of 6 at scale 1.5 reads as 9.
        return (int)(borderWidth * ListHost.DisplayScale.Width);
    }

    public void SetMarginLeft(int value) {
        borderWidth = value;
        RaiseContentChanged();
    }


    private int borderRight = 2;

    /// <summary>
    /// Gets a number that indicates the Right margin's width.
    /// </summary>
    public int GetMarginRight() {
        return (int)(borderRight * ListHost.DisplayScale.Width);
    }

    public void SetMarginRight(int value) {
        borderRight = value;
        RaiseContentChanged();
    }


    private int borderHeight = 2;

    /// <summary>
    /// Gets a number that indicates the Top margin's height.
    /// </summary>
    public int GetMarginTop() {
        return (int)(borderHeight * ListHost.DisplayScale.Height);
    }

    public void SetMarginTop(int value) {
        borderHeight = value;
        RaiseContentChanged();
    }


    private int borderHeightBottom = 2;

    /// <summary>
    /// Gets a number that indicates the Bottom margin's height.
    /// </summary>
    public int GetMarginBottom() {
        return (int)(borderHeightBottom * ListHost.DisplayScale.Height);
    }

    public void SetMarginBottom(int value) {
        borderHeightBottom = value;
        RaiseContentChanged();
    }


    private ItemKind kind;

    public ItemKind GetKind() {
        return kind;
    }

    public void SetKind(ItemKind value) {
        kind = value;
        RaiseContentChanged();
    }


    private string text;

    public string GetText() {
        return text;
    }

    /// <summary>
    /// Unlike the margin and kind setters, text changes raise no change notice, and the text is
    /// also the cell key in BuildRowSlot.
    /// </summary>
    public void SetText(string value) {
        text = value;
    }


    private RowItemType itemType;

    /// <summary>
    /// Gets a value indicating the type of the RowItem (an enumerated list).
    /// </summary>
    public RowItemType GetRowItemType() {
        return itemType;
    }

    public void SetRowItemType(RowItemType value) {
        itemType = value;
    }


    private Rectangle itemBounds;

    /// <summary>
    /// Hit tests use the stored bounds, which are separate from the computed bounds returned by
    /// GetBounds.
    /// </summary>
    internal bool HitTestXY(int x, int y) {
        return itemBounds.Contains(x, y);
    }


    internal bool HitTest(Point point) {
        return itemBounds.Contains(point);
    }

    #region Virtual functions

    public virtual void Dispose() {
    }


    /// <summary>
    /// This function to be implemented by derived classes.
    /// </summary>
    /// <param name="g"></param>
    internal virtual void OnPaintContent(Graphics g) {
    }


    internal virtual void NotifyContentChanged() {
        ItemChangedEventArgs e = new ItemChangedEventArgs(ItemChangeType.ContentChanged);
        OnItemChanged(e);
    }


    /// <summary>
    /// This function constructs the location and size of the item.
    /// </summary>
    /// <returns></returns>
    protected virtual Rectangle CalculateContentBounds() {
        // Requires SetHost to have been called; with no host this throws.
        Row row = parent.Owner;
        int rw = row.GetWidth() - GetMarginLeft() - GetMarginRight();
        int rh = row.GetHeight() - GetMarginTop() - GetMarginBottom();

        // Margins wider or taller than the row clamp the size to zero instead of going negative.
        if (rw < 0) {
            rw = 0;
        }
        if (rh < 0) {
            rh = 0;
        }
        return new Rectangle(GetMarginLeft(), GetMarginTop(), rw, rh);
    }


    /// <summary>
    /// Fills the bounds of the item with its background with the specified color
    /// </summary>
    /// <param name="g"></param>
    /// <param name="itemBounds"></param>
    protected void FillBackground(Graphics g, Rectangle itemBounds) {
        // Transparent is the default and means no fill is drawn.
        if (!GetBackColor().Equals(Color.Transparent)) {
            SolidBrush br = new SolidBrush(GetBackColor());
            try {
                g.FillRectangle(br, itemBounds);
            } finally {
                if (br != null) {
                    ((IDisposable)br).Dispose();
                }
            }
        }
    }


    /// <summary>
    /// Fills the bounds of the item with its background with the specified color
    /// from the y value specified.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="itemBounds"></param>
    /// <param name="height"></param>
    protected void FillBackgroundOffset(Graphics g, Rectangle itemBounds, int height) {
        // The rectangle is a copy, so shifting Y does not change the caller's rectangle.
        itemBounds.Y += height;
        this.FillBackground(g, itemBounds);
    }


    #endregion
}
