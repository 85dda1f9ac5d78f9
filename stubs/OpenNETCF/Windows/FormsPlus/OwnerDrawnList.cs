// Stand-in for OpenNETCF.Windows.FormsPlus.OwnerDrawnList (Smart Device Framework): a list control
// whose subclasses paint each row in OnDrawItem. It keeps the items, the selected row and the
// first row shown; a tap selects the row under it, and a vertical scroll bar (when ShowScrollbar
// is set and the rows do not fit) moves the first row. Between BeginUpdate and EndUpdate it does
// not repaint.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DrawItemState = OpenNETCF.Windows.Forms.DrawItemState;

namespace OpenNETCF.Windows.FormsPlus
{
    public class OwnerDrawnList : Control
    {
        private readonly VScrollBar _scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false, Width = SystemInformation.VerticalScrollBarWidth };
        private readonly ItemCollection _items;
        private int _itemHeight;
        private bool _showScrollbar;
        private int _selectedIndex = -1;
        private int _topIndex;
        private int _updateCount;

        public OwnerDrawnList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            _items = new ItemCollection(this);
            _itemHeight = Font.Height;
            _scrollBar.ValueChanged += (sender, e) => { _topIndex = _scrollBar.Value; Invalidate(); };
            Controls.Add(_scrollBar);
        }

        public event DrawItemEventHandler DrawItem;

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = Math.Max(1, value); UpdateView(true); }
        }

        public bool ShowScrollbar
        {
            get { return _showScrollbar; }
            set { _showScrollbar = value; UpdateView(true); }
        }

        public int ScrollbarWidth
        {
            get { return _scrollBar.Width; }
            set { _scrollBar.Width = value; UpdateView(true); }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                int index = Math.Max(-1, Math.Min(value, _items.Count - 1));
                if (index == _selectedIndex) return;
                _selectedIndex = index;
                UpdateView(false);
            }
        }

        protected IList BaseItems
        {
            get { return _items; }
        }

        private int VisibleRows
        {
            get { return Math.Max(1, ClientSize.Height / _itemHeight); }
        }

        public void EnsureVisible(int index)
        {
            index = Math.Max(0, Math.Min(index, _items.Count - 1));
            if (index < _topIndex)
                ScrollTo(index);
            else if (index >= _topIndex + VisibleRows)
                ScrollTo(index - VisibleRows + 1);
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
                UpdateView(true);
        }

        protected virtual void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            var handler = DrawItem;
            if (handler != null) handler(sender, e);
        }

        protected virtual object BuildItemForRow(object row)
        {
            return row;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
            using (var back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, 0, 0, width, ClientSize.Height);
            for (int i = _topIndex, y = 0; i < _items.Count && y < ClientSize.Height; i++, y += _itemHeight)
            {
                var state = i == _selectedIndex ? DrawItemState.Selected : DrawItemState.None;
                OnDrawItem(this, new DrawItemEventArgs(e.Graphics, Font, new Rectangle(0, y, width, _itemHeight), i, state));
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            SelectedIndex = _topIndex + e.Y / _itemHeight;
            base.OnMouseDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            UpdateView(true);
            base.OnResize(e);
        }

        private void ScrollTo(int topIndex)
        {
            _topIndex = Math.Max(0, Math.Min(topIndex, _items.Count - VisibleRows));
            if (_scrollBar.Visible) _scrollBar.Value = _topIndex;
            UpdateView(false);
        }

        // Fits the selection, the first row and the scroll bar to the rows there are when layout
        // changed, and repaints, unless an update is under way
        // (Control's constructor may resize before this constructor has run.)
        private void UpdateView(bool layout)
        {
            if (_updateCount > 0 || _items == null) return;
            if (layout)
            {
                bool scroll = _showScrollbar && _items.Count > VisibleRows;
                _selectedIndex = Math.Min(_selectedIndex, _items.Count - 1);
                _topIndex = Math.Max(0, Math.Min(_topIndex, _items.Count - VisibleRows));
                _scrollBar.Maximum = Math.Max(0, _items.Count - 1);
                _scrollBar.LargeChange = VisibleRows;
                _scrollBar.Value = _topIndex;
                _scrollBar.Visible = scroll;
            }
            Invalidate();
        }

        private sealed class ItemCollection : Collection<object>
        {
            private readonly OwnerDrawnList _owner;

            public ItemCollection(OwnerDrawnList owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, object item)
            {
                base.InsertItem(index, item);
                _owner.UpdateView(true);
            }

            // Writing the value a row already holds changes nothing, so it does not repaint.
            protected override void SetItem(int index, object item)
            {
                bool same = Equals(this[index], item);
                base.SetItem(index, item);
                if (!same) _owner.UpdateView(false);
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.UpdateView(true);
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                _owner.UpdateView(true);
            }
        }
    }
}
