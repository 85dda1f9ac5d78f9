/*
 * Arranges the child controls of a panel into grid layouts chosen by WindowLayoutEnum, and applies
 * the last layout again whenever the panel is resized. FormatHelper maps each layout to a row and
 * column count. Tile sends the four mixed layouts to their own formatters and every other layout
 * to the Formater property, which is StandardFormat by default, then remembers the layout. Each
 * formatter hides the children, derives cell width and height from the client area, and places
 * children in Controls order. It does this through RePositionWindows, whose index is passed by
 * ref, so a second block of cells continues where the first stopped. The order of AddWindows calls
 * therefore decides which window lands in which cell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace GuiFramework.Interfaces
{
   /// <summary>
   /// Grid size of one layout. TotalItems is computed only in the constructor, so a 2 by 3 grid
   /// gives 6, and changing Row or Col afterwards leaves it as it was.
   /// </summary>
   public class RowColClass
   {
       int row;
       int col;
       int totalItems;

       public int Row
       {
           get { return row; }
           set { row = value; }
       }

       public int Col
       {
           get { return col; }
           set { col = value; }
       }

       public int TotalItems
       {
           get { return totalItems; }
           set { totalItems = value; }
       }

       public RowColClass(int row, int col)
       {
           Row = row;
           Col = col;
           TotalItems = Row * Col;
       }
   }

    /*
     * description: this class provides a way to layout multiple visual windows in a panel
     * grid like appearance.Insures a generic way to layout the windows and to allow for
     * any resolutions to be used. 
    */
    public class WindowTiler : Panel, IWindowTiler
    {
        WindowFormater formater;
        WindowLayoutEnum lastLayout;

        public WindowFormater Formater
        {
            get { return formater; }
            set { formater = value; }
        }

        #region helper classes

        /*  Class FormatHelper
         *  
         * description: This class encapsulates the rows and columns
         * of each window layout. A Dictionary based look up is done
         * for the parameters we then use to build the windows
         * bounding environment.
         */
        class FormatHelper
        {
            private Dictionary<WindowLayoutEnum, RowColClass> layoutList = new Dictionary<WindowLayoutEnum, RowColClass>();


            public FormatHelper()
            {
                // The four mixed layouts are stored as 1 by 1. Tile gives them their own
                // formatters, which look up only Min, R1C2 and R2C1. If a formatter placed in
                // Formater were handed one of them, it would fill the whole area with the first
                // window.
                layoutList.Add(WindowLayoutEnum.Min, new RowColClass(1, 1));   // 1 channel
                layoutList.Add(WindowLayoutEnum.R1C2, new RowColClass(1, 2));   // 2 channels side by side
                layoutList.Add(WindowLayoutEnum.R2C1, new RowColClass(2, 1));    // 2 channels ontop of eachother
                layoutList.Add(WindowLayoutEnum.R1C3, new RowColClass(1, 3));   // 3 channels 
                layoutList.Add(WindowLayoutEnum.R3C1, new RowColClass(3, 1));   // 3 channels

                layoutList.Add(WindowLayoutEnum.R2C2C1, new RowColClass(1, 1));   // 3 channels
                layoutList.Add(WindowLayoutEnum.R2C1C2, new RowColClass(1, 1));   // 3 channels
                layoutList.Add(WindowLayoutEnum.C2R2R1, new RowColClass(1, 1));   // 3 channels
                layoutList.Add(WindowLayoutEnum.C2R1R2, new RowColClass(1, 1));   // 3 channels

                layoutList.Add(WindowLayoutEnum.R1C4, new RowColClass(1, 4));   // 4 channels side by side or ontop of each un 
                layoutList.Add(WindowLayoutEnum.R4C1, new RowColClass(4, 1));   // 4 channels

                layoutList.Add(WindowLayoutEnum.R2C2, new RowColClass(2, 2));   // 4 channels
                layoutList.Add(WindowLayoutEnum.R2C3, new RowColClass(2, 3));
                layoutList.Add(WindowLayoutEnum.R3C2, new RowColClass(3, 2));
                layoutList.Add(WindowLayoutEnum.R2C4, new RowColClass(2, 4));

                layoutList.Add(WindowLayoutEnum.R4C2, new RowColClass(4, 2));
                layoutList.Add(WindowLayoutEnum.R3C3, new RowColClass(3, 3));
                layoutList.Add(WindowLayoutEnum.R5C2, new RowColClass(5, 2));
                layoutList.Add(WindowLayoutEnum.R2C5, new RowColClass(2, 5));
                layoutList.Add(WindowLayoutEnum.R4C3, new RowColClass(4, 3));
                layoutList.Add(WindowLayoutEnum.R3C4, new RowColClass(3, 4));
                layoutList.Add(WindowLayoutEnum.R4C4, new RowColClass(4, 4));
            }
            public RowColClass GetRowCol(WindowLayoutEnum layOut)
            {
                // A layout missing from this table makes the indexer throw KeyNotFoundException,
                // which Tile prints and swallows.
                return layoutList[layOut];
            }
        }
        #endregion

        #region helper classes

        public abstract class WindowFormater : IDisposable
        {
            /// <summary>
            /// The field holds the placement strategy and can be swapped by WindowMax and
            /// WindowlNormal. Only the four-argument RePositionWindows goes through it; the
            /// six-argument overload always uses the normal grid placement.
            /// </summary>
            private delegate void RePositionWindowDelegate(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index);
            private RePositionWindowDelegate RePositionWindowDel;
            protected WindowTiler windowTiler;

            public abstract void FormatWindows(WindowLayoutEnum layOut);

            public WindowFormater(WindowTiler windowsTiler)
            {
                RePositionWindowDelegate myDel = null;
                windowTiler = windowsTiler;
                // myDel is always null here, so every formatter starts with normal placement.
                this.RePositionWindowDel = myDel ?? new RePositionWindowDelegate(RePositionWindowsMethod);
            }
            /// <summary>
            /// Every visible child is hidden first, so windows beyond the cells of the new layout
            /// stay hidden.
            /// </summary>
            protected void HideWindows()
            {
                foreach (Control c in windowTiler.Controls)
                {
                    if (c.Visible)
                    {
                        c.Hide();
                    }
                }
            }
            #region IDisposable Members

            /// <summary>
            /// Only finalization is suppressed and nothing is released, so the using blocks in Tile
            /// just scope the formatter.
            /// </summary>
            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            #endregion
            protected void RePositionWindows(RowColClass rowCol, int cx, int cy, ref int index)
            {
                RePositionWindowDel(rowCol, cx, 0, cy, 0, ref index);
            }

            /// <summary>
            /// Fills rows top to bottom and columns left to right, starting at Controls[index].
            /// With a 2 by 2 grid, cx 200, cy 150, no offsets and index 0, windows 0 to 3 go to
            /// (0,0), (200,0), (0,150) and (200,150), and index ends at 4. Fewer children than
            /// cells makes the Controls indexer throw; windows placed before that keep their new
            /// bounds, and the exception is printed and rethrown.
            /// </summary>
            protected void RePositionWindows(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index)
            {
                try
                {
                    int rowsWithColumnsRemaining = rowCol.TotalItems;
                    for (int rowCount = 0; rowCount < rowCol.Row; rowCount++)
                    {
                        for (int colCount = 0; colCount < rowCol.Col; colCount++)
                        {
                            int xPos = cx * colCount;
                            int yPos = cy * rowCount;

                            Control window = (Control)windowTiler.Controls[index];

                            window.Location = new Point(xPos + xOffset, yPos + yOffset);
                            window.Size = new Size(cx, cy);
                            if (window.Visible == false)
                            {
                                window.Show();
                            }
                            index++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
            }

            /// <summary>
            /// Later four-argument calls go to RePositionMaxWindow instead of the normal grid
            /// placement.
            /// </summary>
            public void WindowMax()
            {
                RePositionWindowDel = new RePositionWindowDelegate(RepositionMaxWindowMethod);
            }
            /// <summary>
            /// Restores the normal grid placement for four-argument calls.
            /// </summary>
            public void WindowlNormal()
            {
                RePositionWindowDel = new RePositionWindowDelegate(RePositionWindowsMethod);
            }

            UserControl GetActiveWindow()
            {
                throw new NotImplementedException("Not implmented");
            }

            protected void RePositionMaxWindow(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index)
            {
                try
                {
                    UserControl window = GetActiveWindow();
                    int rowsWithColumnsRemaining = rowCol.TotalItems;
                    for (int rowCount = 0; rowCount < rowCol.Row; rowCount++)
                    {
                        for (int colCount = 0; colCount < rowCol.Col; colCount++)
                        {
                            int xPos = cx * colCount;
                            int yPos = cy * rowCount;

                            window.Location = new Point(xPos + xOffset, yPos + yOffset);
                            window.Size = new Size(cx, cy);
                            if (window.Visible == false)
                            {
                                window.Show();
                            }
                            index++;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw;
                }
            }
            private void RePositionWindowsMethod(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index)
            {
                RePositionWindows(rowCol, cx, xOffset, cy, yOffset, ref index);
            }

            private void RepositionMaxWindowMethod(RowColClass rowCol, int cx, int xOffset, int cy, int yOffset, ref int index)
            {
                RePositionMaxWindow(rowCol, cx, xOffset, cy, yOffset, ref index);
            }

        }

        class StandardFormat : WindowFormater
        {
            public StandardFormat(WindowTiler WindowTiler) : base(WindowTiler) { }
            /// <summary>
            /// With an 800 by 600 client area and R2C3, cx = 800 / 3 = 266 and cy = 300. Integer
            /// division leaves 2 pixels unused at the right edge.
            /// </summary>
            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                HideWindows();
                RowColClass rowCol = windowTiler.formatHelper.GetRowCol(layOut);
                int cx, cy;
                cx = windowTiler.ClientRectangle.Width / rowCol.Col;
                cy = windowTiler.ClientRectangle.Height / rowCol.Row;
                int index = 0;
                RePositionWindows(rowCol, cx, cy, ref index);

            }
        }

        private class R2C2C1Formator : WindowFormater
        {
            public R2C2C1Formator(WindowTiler WindowTiler) : base(WindowTiler) { }
            /// <summary>
            /// On an 800 by 600 area, windows 0 and 1 take the top half at (0,0) and (400,0), each
            /// 400 by 300. Window 2 takes the full-width bottom half at (0,300), 800 by 300. The
            /// top call goes through the swappable delegate, while the bottom call uses the normal
            /// placement directly.
            /// </summary>
            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                HideWindows();
                // top
                int index = 0;
                RowColClass rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.R1C2);
                int cx, cy;
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col;
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row / 2; //half height
                RePositionWindows(rowColClass, cx, cy, ref index);

                //bottom
                rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.Min); // 1 channel
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col;//full width
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row / 2; //half height
                RePositionWindows(rowColClass, cx, 0, cy, cy, ref index);
            }
        }

        private class R2C1C2Formator : WindowFormater
        {
            public R2C1C2Formator(WindowTiler WindowTiler) : base(WindowTiler) { }
            /// <summary>
            /// On an 800 by 600 area, window 0 is 800 by 300 at (0,0). Windows 1 and 2 are 400 by
            /// 300 at (0,300) and (400,300).
            /// </summary>
            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                HideWindows();
                // top
                int index = 0;

                RowColClass rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.Min);
                int cx, cy;
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col;
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row / 2; //half height
                RePositionWindows(rowColClass, cx, 0, cy, 0, ref index);
                //bottom
                rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.R1C2);
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col;//half width
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row / 2; //half height
                RePositionWindows(rowColClass, cx, 0, cy, cy, ref index);
            }


        }

        private class C2R2R1Formator : WindowFormater
        {
            public C2R2R1Formator(WindowTiler WindowTiler) : base(WindowTiler) { }
            /// <summary>
            /// On an 800 by 600 area, windows 0 and 1 form the left column: 400 by 300 at (0,0) and
            /// (0,300). Window 2 fills the right half, 400 by 600, because the cell width doubles
            /// as its x offset.
            /// </summary>
            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                HideWindows();
                // left
                int index = 0;

                RowColClass rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.R2C1);
                int cx, cy;
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col / 2;
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row; //half height
                RePositionWindows(rowColClass, cx, 0, cy, 0, ref index);
                //right
                rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.Min);
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col / 2;//half width
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row;//full 
                RePositionWindows(rowColClass, cx, cx, cy, 0, ref index);
            }
        }

        private class C2R1R2Formator : WindowFormater
        {
            public C2R1R2Formator(WindowTiler WindowTiler) : base(WindowTiler) { }
            /// <summary>
            /// On an 800 by 600 area, window 0 fills the left half at (0,0), 400 by 600. Windows 1
            /// and 2 stack on the right at (400,0) and (400,300), each 400 by 300.
            /// </summary>
            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                HideWindows();
                int index = 0;

                RowColClass rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.Min);
                int cx, cy;
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col / 2;
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row; //full height
                RePositionWindows(rowColClass, cx, 0, cy, 0, ref index);
                //right
                rowColClass = windowTiler.formatHelper.GetRowCol(WindowLayoutEnum.R2C1);
                cx = windowTiler.ClientRectangle.Width / rowColClass.Col / 2;//half width
                cy = windowTiler.ClientRectangle.Height / rowColClass.Row; //half height
                RePositionWindows(rowColClass, cx, cx, cy, 0, ref index);
            }
        }
        #endregion

        /// <summary>
        /// The nested formatters read this private field through their windowTiler reference. Field
        /// initializers run before the constructor body, so the table exists before StandardFormat
        /// is created.
        /// </summary>
        private FormatHelper formatHelper = new FormatHelper();

        #region constructors

        public WindowTiler()
        {
            // The handler is attached before any layout is chosen. Until Tile is first called, a
            // resize with children present tiles with lastLayout's default enum value.
            this.Resize += new EventHandler(hostPanel_Resize);
            Formater = new StandardFormat(this); // default
        }

        #endregion

        private Color CreateRandomColor()
        {
            // rnd.Next(255) yields 0 to 254 for each channel.
            Random rnd = new Random();
            Color randColorElement = Color.FromArgb(rnd.Next(255), rnd.Next(255), rnd.Next(255));
            return randColorElement;
        }


        protected void hostPanel_Resize(object sender, EventArgs e)
        {
            // An empty panel is not tiled; otherwise the last layout is applied again so the
            // windows follow the new client size.
            if (Controls.Count == 0) return;
            Tile(lastLayout);
        }

        #region IWindowTiler Members

        /// <summary>
        /// The window is appended to Controls, so its layout position is its add order; i is used
        /// only in the control's name.
        /// </summary>
        public void AddWindows<T>(int i, T item) where T : Control, new ()
        {
            Controls.Add(item);
            Configitem(i, item);
        }

        private void Configitem<T>( int i, T ControlElement) where T : Control, new ()
        {
            // These bounds hold only until the next Tile call, when the formatter replaces
            // location and size.
            ControlElement.Location = new System.Drawing.Point(53, 61);
            ControlElement.Name = "WindowControl" + i.ToString();
            ControlElement.Size = new System.Drawing.Size(10, 20);
            ControlElement.TabIndex = 0;
            ControlElement.BackColor = Color.Yellow;
            // The control ends up with a random background colour.
            ControlElement.BackColor = CreateRandomColor();
        }

        /// <summary>
        /// Exceptions from any formatter are printed and swallowed. lastLayout is still updated
        /// afterwards, so a failing layout is tried again on every resize.
        /// </summary>
        public void Tile(WindowLayoutEnum layOut)
        {
            try
            {
                // each layout tiler method has its own checking. All the code 
                // contained in this class have their own way of doing things.
                switch (layOut)
                {
                    case (WindowLayoutEnum.R2C2C1):
                        // Each mixed layout gets a new formatter on every call. Formater is not
                        // used for these, so calling WindowMax on it does not affect them.
                        using (WindowFormater window = new R2C2C1Formator(this))
                        {
                            window.FormatWindows(layOut);
                        }
                        break;
                    case (WindowLayoutEnum.R2C1C2):
                        using (WindowFormater window = new R2C1C2Formator(this))
                        {
                            window.FormatWindows(layOut);
                        }
                        break;
                    case (WindowLayoutEnum.C2R2R1):
                        using (WindowFormater window = new C2R2R1Formator(this))
                        {
                            window.FormatWindows(layOut);
                        }
                        break;
                    case (WindowLayoutEnum.C2R1R2):
                        using (WindowFormater window = new C2R1R2Formator(this))
                        {
                            window.FormatWindows(layOut);
                        }
                        break;
                    default:
                        // All other layouts use Formater, which is StandardFormat unless replaced.
                        Formater.FormatWindows(layOut);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            lastLayout = layOut;
        }


        #endregion

        #region IWindowTiler Members


        /// <summary>
        /// Counts every child control, including windows that the current layout left hidden.
        /// </summary>
        public int NumberOfWindow
        {
            get
            {
                return Controls.Count;
            }
        }

        #endregion
    }
}
