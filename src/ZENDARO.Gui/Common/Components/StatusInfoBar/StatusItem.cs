/*
 * Draws a panel as a vertical stack of text rows, one per visible entry in its
 * StatusItemProperties list, with an optional frame per row and an optional outer border. The add,
 * remove and update methods change the list or its entries without requesting a repaint; only
 * assigning ItemList invalidates, so callers must refresh the panel to see other changes. A click
 * raises ItemClickedEvent with this panel as the item. KeyId is the index given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common;
using ZENDARO.Gui.Common.Utilities;
using OpenNETCF.Drawing;

namespace ZENDARO.Gui.Common.Components.StatusInfoBar
{
    public class StatusItem : Panel, IStatusInfoItem, IStatusItem
    {
        private List<StatusItemProperties> _itemList;
        private System.ComponentModel.IContainer components;
        public event EventHandler<StatusBarInfoItemEventArg> ItemClickedEvent;

        /// <summary>
        /// HardKeyId starts at -1. BorderType is set after InitializeComponent, while HasBorder
        /// keeps its default of false, so no outer border is drawn until it is enabled.
        /// </summary>
        public StatusItem(int itemIndex)
        {
            BackColor = Color.Black; ;            
            
            KeyId = itemIndex;
            HardKeyId = -1;
           
            InitializeComponent();
            BorderType = BorderTypeStyle.Full;
        }

        #region Properties

        public BorderTypeStyle BorderType
        {
            get;
            set;
        }

        public bool HasBorder
        {
            get;
            set;
        }

        public string ItemName
        {
            get;
            set;
        }

        public string MenuKeyName
        {
            get;
            set;
        }

        /// <summary>
        /// Hides the inherited BackColor with a plain pass-through to the base value; the paint
        /// handler clears the surface with this colour.
        /// </summary>
        public new Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        public Color BorderColor
        {
            get;
            set;
        }

        public List<StatusItemProperties> ItemList
        {
            get
            {
                return _itemList;
            }
            // The old list object is emptied rather than just dropped, so a caller still holding
            // it sees no items. Passing the current list back in therefore leaves the panel with
            // an empty list.
            set
            {
                // In order to reset the StatusItems.ItemList and not reset the Items UI Control.
                if (_itemList != null)
                {
                    _itemList.Clear();
                    _itemList = null;
                }
                _itemList = value;
                Invalidate();
            }
        }

        public int HardKeyId
        {
            get; set;
        }

        public int KeyId
        {
            get; private set;
        }
        #endregion


        #region Item List Interface

        #region Add and Remove Methods


        public void AddItem(StatusItemProperties item)
        {
            if (_itemList == null)
            {
                _itemList = new List<StatusItemProperties>();
            }
            _itemList.Add(item);
        }

        /// <summary>
        /// A missing list makes this a silent no-op, while an index outside 0..Count-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void RemoveItem(int index)
        {
            if (_itemList == null)
            {
                return;
            }
            if (index >= _itemList.Count || index < 0)
            {
                throw new IndexOutOfRangeException("Supplied index is out of range.");
            }
            _itemList.RemoveAt(index);
        }

        #endregion

        /// <summary>
        /// Returns null when no list exists yet but throws on an out-of-range index. The indexed
        /// Update methods inherit both behaviours: they do nothing before the first AddItem and
        /// throw on a bad index.
        /// </summary>
        public StatusItemProperties Item(int index)
        {
            if (_itemList == null)
            {
                return null;
            }
            if (index >= _itemList.Count || index < 0)
            {
                throw new IndexOutOfRangeException("Supplied index is out of range.");
            }

            return _itemList[index];
        }

        /// <summary>
        /// Returns -1 when there is no list or the entry is absent. The lookup uses the list's
        /// equality, which for these entries is reference equality because StatusItemProperties
        /// does not override Equals.
        /// </summary>
        public int IndexOf(StatusItemProperties item)
        {
            var retval = -1;

            if (_itemList != null)
            {
                if (_itemList.Contains(item))
                {
                    retval = _itemList.IndexOf(item);
                }
            }

            return retval;
        }

        /// <summary>
        /// Returns the index of the first entry whose KeyId equals keyId, or -1 when nothing
        /// matches or there is no list.
        /// </summary>
        public int IndexOf(string keyId)
        {
            var retval = -1;

            for (var i = 0; _itemList != null && i < _itemList.Count; i++)
            {
                var buffer = Item(i);
                if (buffer.KeyId.Equals(keyId))
                {
                    retval = i;
                    break;
                }
            }
            return retval;
        }

        public void UpdateContent(int index, string content)
        {
            var item = Item(index);

            if (item != null)
            {
                item.Content = content;
            }
        }


        public void UpdateColor(int index, Color color)
        {
            var item = Item(index);

            if (item != null)
            {
                item.ColorType = color;
            }
        }

        /// <summary>
        /// The whole-list overloads skip silently when there is no list.
        /// </summary>
        public void UpdateColor(Color color)
        {
            if (_itemList != null)
            {
                foreach (var buffer in _itemList)
                {
                    buffer.ColorType = color;
                }
            }
        }

        public void UpdateFont(int index, Font font)
        {
            var item = Item(index);

            if (item != null)
            {
                item.FontType = font;
            }
        }

        public void UpdateFont(Font font)
        {
            if (_itemList != null)
            {
                foreach (var buffer in _itemList)
                {
                    buffer.FontType = font;
                }
            }
        }


        public void UpdateVisibility(int index, bool isVisible)
        {
            var item = Item(index);

            if (item != null)
            {
                item.IsVisible = isVisible;             
            
            }
        }


        public void UpdateVisibility(bool isVisible)
        {
            if (_itemList != null)
            {
                foreach (var buffer in _itemList)
                {
                    buffer.IsVisible = isVisible;                    
                             
                }
            }
        }

        public void UpdateHasBorder(int index, bool hasBorder)
        {
            var item = Item(index);

            if (item != null)
            {
                item.HasBorder = hasBorder;
            }
        }


        public void UpdateHasBorder(bool hasBorder)
        {
            if (_itemList != null)
            {
                foreach (var buffer in _itemList)
                {
                    buffer.HasBorder = hasBorder;

                }
            }
        }

        public void UpdateBorderColor(int index, Color color)
        {
            var item = Item(index);

            if (item != null)
            {
                item.BorderColor = color;
            }
        }

        public void UpdateBorderColor(Color color)
        {
            if (_itemList != null)
            {
                foreach (var buffer in _itemList)
                {
                    buffer.BorderColor = color;

                }
            }
        }

        #endregion

        #region Methods

        private void StatusItemClick(object sender, EventArgs e)
        {
            if (ItemClickedEvent != null)
            {
                ItemClickedEvent(sender, new StatusBarInfoItemEventArg(this));
            }
        }


        /// <summary>
        /// Rows start at (5,5). Each visible row is as tall as the measured height of "A" in its
        /// own font, and hidden rows take no space. For a 14-pixel font, the first row's text goes
        /// in (5,5,Width-2,14), its frame in (3,2,Width-4,14), and the next row starts at y = 19.
        /// </summary>
        private void StatusItemPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);
            var xStart = 5f;
            var yStart = 5f;

            var stringFormat = new StringFormat
                                   {
                                        Alignment = StringAlignment.Near,
                                        LineAlignment = StringAlignment.Near,
                                   };

            if (_itemList != null)
            {
                foreach (var item in _itemList)
                {

                    if (item.IsVisible)
                    {
                        var sizef = g.MeasureString("A", item.FontType);
                        var size = (int)sizef.Height;

                        var stringArea = new Rectangle((int)xStart, (int)yStart, Width - 2, size);
                        // With CheckBestFit set, the content goes through BestFitText with a "..."
                        // argument, the row font, the graphics and the row width before drawing;
                        // otherwise it is drawn unchanged.
                        string newName = item.CheckBestFit ? item.Content.BestFitText("...", item.FontType, g, stringArea.Width) : item.Content;
                        g.DrawString(newName, item.FontType, new SolidBrush(item.ColorType), stringArea, stringFormat);


                        if (item.HasBorder)
                        {
                            stringArea.Width = Width - 4;
                            stringArea.Height = size;
                            stringArea.X = (int)xStart - 2;
                            stringArea.Y = (int)yStart - 3;
                            var pen = new Pen(item.BorderColor, 2);
                            g.DrawRectangle(pen, stringArea);
                            pen.Dispose();
                        }


                        yStart += size;
                    }

                }
            }

            if (HasBorder)
            {
                // The initializer replaces the constructor's black 4-pixel settings, so the border
                // is drawn 1 pixel wide in BorderColor. Full outlines the panel one pixel in from
                // the edge, while Line draws only a bottom line from x = 4 to Width - 4 at Height
                // - 2.
                var pen = new Pen(Color.Black, 4) { Color = BorderColor, Width = 1 };
                switch (BorderType)
                {
                    case BorderTypeStyle.Full:
                        g.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);
                        break;
                    case BorderTypeStyle.Line:
                        g.DrawLine(pen, 4, Height - 2, Width - 4, Height - 2);
                        break;
                    default:
                        break;
                }

                pen.Dispose();
            }
        }

        #endregion

        #region Implementation of IStatusItem

        public bool IsHorizontal { get; set; }

        #endregion

        #region "Constructor / Destructor"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Designer generated code

        /// <summary>
        /// Sets the default 100 by 100 size and wires the paint and click handlers the panel
        /// depends on for drawing and for raising ItemClickedEvent.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // StatusItem
            // 
            Size = new System.Drawing.Size(100, 100);
            Paint += StatusItemPaint;
            Click += StatusItemClick;
            ResumeLayout(false);

        }

        #endregion
    }
}
