/*
 * Holds the state of a vertical scroll bar (its range, position, step sizes and screen bounds) and
 * draws it. Value is clamped into Minimum..Maximum when set, and Visible raises PropertyChanged
 * under the name "CanScroll" only when it actually changes; the other setters raise nothing.
 * OnScrollDraw combines Location and Size with the range to draw the thumb placed by
 * OnScrollRectangle, then outlines the whole bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;

internal sealed class ScrollState : INotifyPropertyChanged, IScrollBar
{
    public Color BorderColor = Color.DarkGray;
    public Color BackColor = Color.DarkGray;
    private int _Scroll = 0;
    private Point _offset;
    private Size _size;
    private bool _CanScroll = false;
    private int _MaximumValue = 0;
    private int _MinimumValue = 0;
    private int _LargeChange = 0;
    private int _SmallChange = 0;
    private EventHandler _Changed;

    public ScrollState()
    {
    }

    public Point Location
    {
        set { _offset = value; }
        get { return _offset; }
    }
    public Size Size
    {
        set { _size = value; }
        get { return _size; }
    }

    public bool Visible
    {
        set {
            if (_CanScroll != value) {
                _CanScroll = value;
                this.RaisePropertyChanged(this, new PropertyChangedEventArgs("CanScroll"));
            }
        }
        get {  return _CanScroll; }
    }
    public int Value
    {
        // The Minimum check runs first, then the Maximum check; for example, with a range of
        // 0..100, setting 150 stores 100. Changing Minimum or Maximum later does not re-clamp the
        // stored value.
        set {
            if (value < _MinimumValue)
            {
                _Scroll = _MinimumValue;
                return;
            }
            if (value > _MaximumValue)
            {
                _Scroll = _MaximumValue;
                return;
            }
            _Scroll = value;
        }
        get { return _Scroll; }
    }
    public int Minimum
    {
        set { _MinimumValue = value; }
        get { return _MinimumValue; }
    }
    public int Maximum
    {
        set { _MaximumValue = value; }
        get { return _MaximumValue; }
    }
    public int LargeChange
    {
        set { _LargeChange = value; }
        get { return _LargeChange; }
    }
    public int SmallChange
    {
        set { _SmallChange = value; }
        get { return _SmallChange; }
    }

    public event EventHandler Scroll
    {
        add { _Changed += value; }
        remove { _Changed -= value; }
    }

    public void OnScrollDraw(Graphics g)
    {
        if (_CanScroll)
        {
            Rectangle ScrollRectangle = this.OnScrollRectangle();
            // A new brush and pen are created and disposed on every draw.
            using (SolidBrush brush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(brush, ScrollRectangle);
            }
            // The outline covers the whole bar; one is subtracted from each dimension because
            // DrawRectangle covers Width + 1 by Height + 1 pixels.
            Rectangle r = new Rectangle(_offset.X, _offset.Y, _size.Width - 1, _size.Height - 1);
            using (Pen p = new Pen(this.BorderColor))
            {
                g.DrawRectangle(p, r);
            }
        }
    }

    /// <summary>
    /// The thumb length is Height scaled by LargeChange over the range, capped at Height and then
    /// raised to at least Width. Its offset is Height scaled by Value over the range, kept between
    /// 0 and Height minus the length. Example: Height 200, Width 15, range 0..100 and LargeChange
    /// 20 give a length of 40; Value 50 gives an offset of 100, and Value 100 gives 200, which is
    /// cut to 160.
    /// </summary>
    private Rectangle OnScrollRectangle()
    {
        int Size;
        int Width = _size.Width;
        int Height = _size.Height;

        int ScrollSize = _LargeChange;
        int ScrollMax = _MaximumValue - _MinimumValue;
        Size = (int)(_size.Height * ((float)ScrollSize / (float)ScrollMax));
        if (Size > Height)
        {
            Size = Height;
        }
        // This check runs last, so when Width exceeds Height the thumb is Width long, longer than
        // the bar, and the offset clamp below then pins it at 0.
        if (Size < Width)
        {
            Size = Width;
        }
        int Scroll = _Scroll;
        int ScrollSetSize = (int)(_size.Height *((float)Scroll / (float)ScrollMax));
        if (ScrollSetSize > (this._size.Height - Size))
        {
            ScrollSetSize = _size.Height - Size;
        }
        if (ScrollSetSize < 0)
        {
            ScrollSetSize = 0;
        }

        return new Rectangle(_offset.X,_offset.Y + ScrollSetSize, _size.Width, Size);
    }

    protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(sender, e);
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;
}
