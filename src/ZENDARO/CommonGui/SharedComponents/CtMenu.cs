/*
 * Owner-drawn popup list whose items are semicolon-separated strings drawn in fixed columns. The
 * first item drawn sets the column positions, which every later item reuses. Show places the list,
 * makes it visible and captures the mouse. Moving the mouse selects the row under the pointer, and
 * releasing the button frees capture and raises IndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using OpenNETCF.Windows.Forms;
using OpenNETCF.Windows.FormsPlus;
using DrawItemEventArgs = OpenNETCF.Windows.FormsPlus.DrawItemEventArgs;
using DrawItemState = OpenNETCF.Windows.Forms.DrawItemState;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Horizontal start of one drawn column in pixels.
    /// </summary>
    class Colum { public int xPosition; }

    public class CtMenu : OwnerDrawnList
    {
        /// <summary>
        /// offset of drawn items from start
        /// </summary>
        private const int DRAW_OFFSET = 4;
        private readonly int ItemWidth;
        private List<Colum> _columnList;

        /// <summary>
        /// create the menu list
        /// </summary>
        public CtMenu()
      {
          // Row height is 1.2 times the height of "A" in the bold 12-point font unless the current
          // ItemHeight is larger, for example 20 becomes 24. ItemWidth works the same way but has
          // a minimum of 10.
          Font = new Font("Arial", 12, FontStyle.Bold);
            using (Graphics g = this.CreateGraphics())
            {
                this.ItemHeight = Math.Max((int)(g.MeasureString("A", this.Font).Height * 1.2), this.ItemHeight);
                this.ItemWidth = Math.Max((int)(g.MeasureString("A", this.Font).Width * 1.2), 10);
                this.ShowScrollbar = false;
                this.Visible = false;
            }
        }

        /// <summary>
        /// Set until the first OnDrawItem, which then builds the column table.
        /// </summary>
        bool first = true;


        /// <summary>
        /// raised, if the selected index is changed
        /// </summary>
        private EventHandler _indexChanged;

        

        /// <summary>
        /// raised, if the selected index is changed
        /// </summary>
        public event EventHandler IndexChanged
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._indexChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._indexChanged -= value;
            }
        }


        public int CurrentIndex { get; set; }

        /// <summary>
        /// get the items of the list
        /// </summary>
        public System.Collections.IList Items
        {
            get
            {
                return this.BaseItems;
            }
        }


        /// <summary>
        /// show the list onto a specific position
        /// </summary>
        /// <param name="pt">position of the list</param>
        public void Show(Point pt)
        {
            this.Location = pt;
            this.SelectedIndex = 0;
            this.Visible = true;
            this.BringToFront();
            // Capturing the mouse sends the following move and up events to this list even when
            // the pointer is outside it.
            this.Capture = true;
        }

      protected virtual void DrawSymbol(DrawItemEventArgs e, ref Rectangle rc, SolidBrush textBrush, ref int index)
      {
      }

        /// <summary>
        /// draw onto
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguemnts</param>
        protected override void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // The column table is built from whichever item is drawn first.
            if (first || _columnList== null)
            {
                this.BackColor = Color.White;

                first = false;

                BuildColumList(e);
            }

            Trace.Assert(_columnList != null, "marker table list equal to null");
          



            Rectangle rc = e.Bounds;
            rc.X += DRAW_OFFSET;

            // The selected row gets a light green background, and its text is shifted one pixel
            // right and down.
            if (e.State == DrawItemState.Selected)
            {
                e.DrawBackground( Color.FromArgb(202, 226, 176));
                rc.X += 1;
                rc.Y += 1;
            }

            using (SolidBrush textBrush = new SolidBrush(SystemColors.ControlText))
            {
                var item = this.BaseItems[e.Index];
                if (item == null) return;

                var str = item.ToString();
                
                if (str == null) return;
                 
               // Empty segments are skipped without using up a column, so "a;;b" puts b in the
               // second column. Segments past the last column are dropped.
               var strList = str.Split(";".ToCharArray());
                int i = 0;
                foreach (var s in strList)
                {
                    if (i >= _columnList.Count) break;

                    if (s == string.Empty) continue;
                    
                    e.Graphics.DrawString(s, e.Font, textBrush, _columnList[i++].xPosition, rc.Y);

                }

                int ind = e.Index;
                DrawSymbol(e, ref rc, textBrush, ref ind);
              }


              // A white line just above a gray one at the bottom of each row gives a beveled
              // separator.
              using (Pen light = new Pen(Color.White), dark = new Pen(Color.Gray))
              {
                  e.Graphics.DrawLine(light, 0, e.Bounds.Bottom - 1, e.Bounds.Width, e.Bounds.Bottom - 1);
                  e.Graphics.DrawLine(dark, 0, e.Bounds.Bottom, e.Bounds.Width, e.Bounds.Bottom);
              }

           


               base.OnDrawItem(sender, e);

        }

        /// <summary>
        /// on a mouse move event
        /// </summary>
        /// <param name="e">Arugemtns</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Integer division maps the pointer to a row, for example Y = 50 with ItemHeight 24
            // selects index 2.
            this.SelectedIndex = e.Y / this.ItemHeight;
            this.Invalidate();
            base.OnMouseDown(e);
        }


        /// <summary>
        /// on a mouse up event
        /// </summary>
        /// <param name="e">Arugemtns</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Capture is released before IndexChanged is raised.
            this.Capture = false;
            base.OnMouseUp(e);

            if (this._indexChanged != null)
            {
                this._indexChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each ';' segment of the sample item adds six columns. Starting at rc.X + 4 = 4, they sit
        /// at 4, 47, 283, 391, 499 and 607. The sixth position is not advanced, so a second
        /// segment's first column repeats it.
        /// </summary>
        private  void BuildColumList(DrawItemEventArgs e)
        {
          Rectangle rc = e.Bounds;
          rc.X += DRAW_OFFSET;
          int x = rc.X;

          if (BaseItems[e.Index] == null)
          {
            // If the sample entry is null, it is replaced with an empty string so the split below
            // has something to work on.
            BaseItems[e.Index] = "";
          }

          var str = BaseItems[e.Index].ToString();

          var strList = str.Split(";".ToCharArray());

          _columnList = new List<Colum>();

          foreach (var s in strList)
          {

            _columnList.Add(
           new Colum() {xPosition = x});
             x += 43;

            _columnList.Add(
           new Colum(){ xPosition = x});
             x += 236;

            _columnList.Add(
            new Colum()
              {
                xPosition = x
              });
              x += 108;

            _columnList.Add(
            new Colum()
              {
                xPosition = x
              });
              x += 108;
            _columnList.Add(
            new Colum()
              {
                xPosition = x
              });
              x += 108;
            _columnList.Add(
            new Colum()
              {
                xPosition =x
              });
          }

        }
    }
}
