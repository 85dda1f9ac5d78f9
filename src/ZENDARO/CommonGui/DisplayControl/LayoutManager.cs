/*
 * Divides a panel's client area among its child controls according to a WindowLayoutEnum value. A
 * layout notification passes its sender and LayoutArgs through NotifyLayoutChanged. The handler
 * trims visible text strips, takes the sender's controls, stores the remaining area in
 * ClientRectangle and calls Tile. Tile uses the current Formater for plain grids and for zooming
 * one window, and a short-lived composite formatter for four layouts that join one large window
 * with a two-cell grid. Every formatter hides all children, then places controls in collection
 * order using grid sizes from a shared FormatHelper table, and Tile records the layout for
 * LayoutToWinNum.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using ZENDARO.CommonGui.SharedComponents;

    public class LayoutManager
    {
        #region Properties

        /// <summary>
        /// Handles plain grids and zooming; it defaults to StandardFormat and a subclass may
        /// replace it.
        /// </summary>
        public WindowFormater Formater { get; set; }

        /// <summary>
        /// Children of the last sender, reassigned on each notification; grid formatters read it
        /// from index 0, so the first control takes the first cell.
        /// </summary>
        internal Control.ControlCollection Controls { get; set; }

        /// <summary>
        /// The area every formatter divides; it must be set before Tile is called.
        /// </summary>
        internal Rectangle ClientRectangle { get; set; }

        /// <summary>
        /// Reads Controls, so it throws NullReferenceException until Controls has been assigned.
        /// </summary>
        public int NumberOfWindow
        {
            get
            {
                return this.Controls.Count;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Recorded by Tile after every attempt, failed ones included, and read by the
        /// parameterless LayoutToWinNum.
        /// </summary>
        protected WindowLayoutEnum _lastLayout;

        /// <summary>
        /// Reached by the nested formatters through their LayoutManager reference.
        /// </summary>
        private readonly FormatHelper _formatHelper = new FormatHelper();


        #endregion

        #region Constructors and Destructors

        public LayoutManager()
        {
            this.Formater = new StandardFormat(this);
            // Default handler: strips are removed before the client rectangle is built, and the
            // window index is fixed at 0, which only matters for the zoom layout.
            this.NotifyLayoutChanged =
                (s, e) =>
                    {
                        this.RemoveTextStrips(ref e);

                        this.UpdateControls(s);

                        this.LayoutWindow(e, 0);
                    };
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A plain delegate property, so assigning it replaces the handler instead of adding one,
        /// as ChannelLayoutManager does.
        /// </summary>
        public EventHandler<LayoutArgs> NotifyLayoutChanged { get; set; }

        #endregion

        #region Methods

        protected void Configitem<T>(T controlElement, string name) where T : Control, new()
        {
            // The fixed location and size hold only until a layout positions the control, and the
            // yellow back color is overwritten by a random one.
            controlElement.Location = new Point(53, 61);
            controlElement.Name = "WindowControl" + name;
            controlElement.Size = new Size(10, 20);
            controlElement.TabIndex = 0;
            controlElement.BackColor = Color.Yellow;
            controlElement.BackColor = this.CreateRandomColor();
        }

        private Color CreateRandomColor()
        {
            // Next's upper bound is exclusive, so each color channel ranges from 0 to 254.
            var random = new Random();
            return Color.FromArgb(random.Next(255), random.Next(255), random.Next(255));
        }

        protected virtual void UpdateControls(object s)
        {
            // The sender must be a Panel; any other sender makes the cast throw
            // InvalidCastException.
            this.Controls = ((Panel)s).Controls;
        }

        protected void RemoveTextStrips(ref LayoutArgs e)
        {
            // get strip widths
            float topTextSize = e.TopText.Size;
            float bottomTextSize = e.BottomText.Size;

            // Resize graph window
            float resizeHeight = e.TopText.Visible ? e.Size.Height - topTextSize : e.Size.Height;
            // Example: height 300 at Y 10, with a visible top strip of 20 and a visible bottom
            // strip of 15, gives height 265 and Y 30; hidden strips subtract nothing.
            resizeHeight = e.BottomText.Visible ? resizeHeight - bottomTextSize : resizeHeight;
            // The int cast truncates fractional strip sizes, so 300 minus 20.6 becomes 279.
            e.Size = new Size(e.Size.Width, (int)resizeHeight);

            // Resize and reposition graph
            e.Location = new Point(e.Location.X, e.TopText.Visible ? e.Location.Y + (int)topTextSize : e.Location.Y);
        }

        protected void LayoutWindow(LayoutArgs e, int windowIndex)
        {
            this.ClientRectangle = new Rectangle(e.Location.X, e.Location.Y, e.Size.Width, e.Size.Height);
            // ClientRectangle has to be assigned first because every formatter divides it.
            this.Tile(e.GraphLayout, windowIndex);
        }

        public void Tile(WindowLayoutEnum layOut, int windowIndex)
        {
            try
            {
                // StepGO23 zooms the window at windowIndex, and StepGO6 to StepGO9 each get a
                // composite formatter created and disposed per call. Any other value goes through
                // Formater to the grid table, where a layout without an entry throws
                // KeyNotFoundException.
                switch (layOut)
                {
                    case WindowLayoutEnum.StepGO23:
                        this.Formater.ZoomWindow(windowIndex);
                        break;

                    case WindowLayoutEnum.StepGO6:
                        {
                            using (var formater = new R2C2C1Formator(this))
                            {
                                formater.FormatWindows(layOut);
                            }
                        }

                        break;
                    case WindowLayoutEnum.StepGO7:
                        {
                            using (var formater = new R2C1C2Formator(this))
                            {
                                formater.FormatWindows(layOut);
                            }
                        }

                        break;
                    case WindowLayoutEnum.StepGO8:
                        {
                            using (var formater = new C2R2R1Formator(this))
                            {
                                formater.FormatWindows(layOut);
                            }
                        }

                        break;
                    case WindowLayoutEnum.StepGO9:
                        {
                            using (var formater = new C2R1R2Formator(this))
                            {
                                formater.FormatWindows(layOut);
                            }
                        }

                        break;
                    default:
                        this.Formater.FormatWindows(layOut);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure during tiling, such as more cells than children, is written to the
                // console and swallowed: windows placed before it stay visible and the rest stay
                // hidden.
                Console.WriteLine(ex.Message);
            }

            this._lastLayout = layOut;
        }

        public int LayoutToWinNum()
        {
            // Reports the window count of the layout last passed to Tile.
            return this.LayoutToWinNum(this._lastLayout);
        }

        /// <summary>
        /// Counts equal the cell counts in the grid table, and StepGO6 to StepGO9 give 3 because
        /// each composite places one window plus a two-cell grid. StepGO23 has no case, so it
        /// throws like any other unlisted value.
        /// </summary>
        public int LayoutToWinNum(WindowLayoutEnum layout)
        {
            switch (layout)
            {
                case WindowLayoutEnum.StepGO1:
                    {
                        return 1;
                    }

                case WindowLayoutEnum.StepGO2:
                case WindowLayoutEnum.StepGO3:
                    {
                        return 2;
                    }

                case WindowLayoutEnum.StepGO4:
                case WindowLayoutEnum.StepGO5:
                case WindowLayoutEnum.StepGO6:
                case WindowLayoutEnum.StepGO7:
                case WindowLayoutEnum.StepGO8:
                case WindowLayoutEnum.StepGO9:
                    {
                        return 3;
                    }

                case WindowLayoutEnum.StepGO10:
                case WindowLayoutEnum.StepGO11:
                case WindowLayoutEnum.StepGO12:
                    {
                        return 4;
                    }

                case WindowLayoutEnum.StepGO13:
                case WindowLayoutEnum.StepGO14:
                    {
                        return 6;
                    }

                case WindowLayoutEnum.StepGO15:
                case WindowLayoutEnum.StepGO16:
                    {
                        return 8;
                    }

                case WindowLayoutEnum.StepGO17:
                    {
                        return 9;
                    }

                case WindowLayoutEnum.StepGO18:
                case WindowLayoutEnum.StepGO19:
                    {
                        return 10;
                    }

                case WindowLayoutEnum.StepGO20:
                case WindowLayoutEnum.StepGO21:
                    {
                        return 12;
                    }

                case WindowLayoutEnum.StepGO22:
                    {
                        return 16;
                    }

                default:
                    throw new Exception("Enum value not found");
            }
        }

        #endregion

        /// <summary>
        /// Base for the objects that place LayoutManager's controls; each placement consumes
        /// controls through a running index passed by ref.
        /// </summary>
        public abstract class WindowFormater : IDisposable
        {
            #region Fields

            /// <summary>
            /// Bound in the constructor to RePositionWindowsCallback, so the four-argument
            /// RePositionWindows reaches the six-argument overload with zero offsets.
            /// </summary>
            private RePositionWindowDelegate RePositionWindowDel;

            protected LayoutManager LayoutManager;

            /// <summary>
            /// Written only by StandardFormat.
            /// </summary>
            protected WindowLayoutEnum LastLayout;

            protected Action<int> ZoomOrRestoreWindow;

            #endregion

            #region Constructors and Destructors

            public WindowFormater(LayoutManager layoutManager)
            {
                this.LayoutManager = layoutManager;

                this.RePositionWindowDel = this.RePositionWindowsCallback;
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Holds no resources; disposal only suppresses finalization, which is what lets Tile
            /// wrap composite formatters in using blocks.
            /// </summary>
            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }

            public void ZoomWindow(int windowIndex)
            {
                // Hides everything, then uses the one-cell StepGO1 grid so that cx and cy are the
                // full width and height and only the window at windowIndex is shown. An index
                // beyond the child count throws from the collection indexer.
                this.HideWindows();
                RowColClass rowCol = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO1);

                var cx = this.LayoutManager.ClientRectangle.Width / rowCol.Col;
                var cy = this.LayoutManager.ClientRectangle.Height / rowCol.Row;
                var index = windowIndex;
                this.RePositionWindows(
                    rowCol,
                    cx,
                    this.LayoutManager.ClientRectangle.X,
                    cy,
                    this.LayoutManager.ClientRectangle.Y,
                    ref index);
            }

            #endregion

            #region Methods

            public abstract void FormatWindows(WindowLayoutEnum layOut);

            /// <summary>
            /// Hiding comes first so that any control the following placement does not reach stays
            /// hidden.
            /// </summary>
            protected void HideWindows()
            {
                foreach (Control window in this.LayoutManager.Controls)
                {
                    if (window.Visible)
                    {
                        window.Hide();
                    }
                }
            }

            protected void RePositionMaxWindow(
                RowColClass rowCol,
                int cx,
                int xOffset,
                int cy,
                int yOffset,
                ref int index)
            {
                try
                {
                    var userControl = this.GetActiveWindow();

                    for (var j = 0; j < rowCol.Row; j++)
                    {
                        for (var i = 0; i < rowCol.Col; i++)
                        {
                            var x = (cx * i);
                            var y = (cy * j);
                            
                            userControl.Location = new Point(x + xOffset, y + yOffset);
                            userControl.Size = new Size(cx, cy);

                            if (!userControl.Visible)
                            {
                                userControl.Show();
                            }

                            index = index + 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }

            /// <summary>
            /// Cells start at (0,0) rather than at ClientRectangle's position.
            /// </summary>
            protected void RePositionWindows(RowColClass rowCol, int cx, int cy, ref int index)
            {
                this.RePositionWindowDel(rowCol, cx, 0, cy, 0, ref index);
            }

            /// <summary>
            /// Fills cells row by row, left to right, one control per cell. Example: a 2x2 grid of
            /// 200x150 cells at offset (0,0) puts index 0 at (0,0), 1 at (200,0), 2 at (0,150) and
            /// 3 at (200,150); index ends at 4, so a following call carries on with the next
            /// control.
            /// </summary>
            protected void RePositionWindows(
                RowColClass rowCol,
                int cx,
                int xOffset,
                int cy,
                int yOffset,
                ref int index)
            {
                try
                {
                    for (var j = 0; j < rowCol.Row; j++)
                    {
                        for (var i = 0; i < rowCol.Col; i++)
                        {
                            var x = (cx * i);
                            var y = (cy * j);
                            // Throws ArgumentOutOfRangeException when there are fewer controls
                            // than cells; the catch below logs and rethrows it, and Tile then
                            // swallows it.
                            var window = this.LayoutManager.Controls[index];

                            window.Location = new Point(x + xOffset, y + yOffset);
                            window.Size = new Size(cx, cy);

                            if (!window.Visible)
                            {
                                window.Show();
                            }

                            index = index + 1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }

            private UserControl GetActiveWindow()
            {
                throw new NotImplementedException("Not implmented");
            }

            private void RePositionWindowsCallback(
                RowColClass rowCol,
                int cx,
                int xOffset,
                int cy,
                int yOffset,
                ref int index)
            {
                this.RePositionWindows(rowCol, cx, xOffset, cy, yOffset, ref index);
            }

            #endregion
        }

        private class FormatHelper
        {
            #region Fields

            /// <summary>
            /// Maps each grid layout to the counts read back as RowColClass.Row and Col; StepGO6 to
            /// StepGO9 hold a single cell here, and StepGO23 has no entry.
            /// </summary>
            private readonly Dictionary<WindowLayoutEnum, RowColClass> layoutList =
                new Dictionary<WindowLayoutEnum, RowColClass>();

            #endregion

            #region Constructors and Destructors

            public FormatHelper()
            {
                this.layoutList.Add(WindowLayoutEnum.StepGO1, new RowColClass(1, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO2, new RowColClass(1, 2));
                this.layoutList.Add(WindowLayoutEnum.StepGO3, new RowColClass(2, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO4, new RowColClass(1, 3));
                this.layoutList.Add(WindowLayoutEnum.StepGO5, new RowColClass(3, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO6, new RowColClass(1, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO7, new RowColClass(1, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO8, new RowColClass(1, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO9, new RowColClass(1, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO10, new RowColClass(1, 4));
                this.layoutList.Add(WindowLayoutEnum.StepGO11, new RowColClass(4, 1));
                this.layoutList.Add(WindowLayoutEnum.StepGO12, new RowColClass(2, 2));
                this.layoutList.Add(WindowLayoutEnum.StepGO13, new RowColClass(2, 3));
                this.layoutList.Add(WindowLayoutEnum.StepGO14, new RowColClass(3, 2));
                this.layoutList.Add(WindowLayoutEnum.StepGO15, new RowColClass(2, 4));
                this.layoutList.Add(WindowLayoutEnum.StepGO16, new RowColClass(4, 2));
                this.layoutList.Add(WindowLayoutEnum.StepGO17, new RowColClass(3, 3));
                this.layoutList.Add(WindowLayoutEnum.StepGO18, new RowColClass(5, 2));
                this.layoutList.Add(WindowLayoutEnum.StepGO19, new RowColClass(2, 5));
                this.layoutList.Add(WindowLayoutEnum.StepGO20, new RowColClass(4, 3));
                this.layoutList.Add(WindowLayoutEnum.StepGO21, new RowColClass(3, 4));
                this.layoutList.Add(WindowLayoutEnum.StepGO22, new RowColClass(4, 4));
            }

            #endregion

            #region Public Methods and Operators

            public RowColClass GetRowCol(WindowLayoutEnum layOut)
            {
                // The dictionary indexer throws KeyNotFoundException for a layout missing from the
                // table.
                return this.layoutList[layOut];
            }

            #endregion
        }

        /// <summary>
        /// Used for StepGO9: one window fills the left half, then the two-cell StepGO3 grid fills
        /// the right half.
        /// </summary>
        private class C2R1R2Formator : WindowFormater
        {
            #region Constructors and Destructors

            public C2R1R2Formator(LayoutManager layoutManager)
                : base(layoutManager)
            {
            }

            #endregion

            #region Methods

            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                this.HideWindows();
                var index = 0;
                var startX = this.LayoutManager.ClientRectangle.X;
                var startY = this.LayoutManager.ClientRectangle.Y;

                RowColClass rowColR2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO1);
                // Dividing by 2 confines this part to the left half: a 400x300 area at (0,0) gives
                // control 0 a 200x300 cell at (0,0).
                var cx = this.LayoutManager.ClientRectangle.Width / rowColR2.Col / 2;
                var cy = this.LayoutManager.ClientRectangle.Height / rowColR2.Row;
                this.RePositionWindows(rowColR2, cx, startX, cy, startY, ref index);


                RowColClass rowColC2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO3);
                cx = this.LayoutManager.ClientRectangle.Width / rowColC2.Col / 2;
                cy = this.LayoutManager.ClientRectangle.Height / rowColC2.Row;
                // index is 1 here, so the grid takes controls 1 and 2, shifted right by its own
                // cell width.
                this.RePositionWindows(rowColC2, cx, cx + startX, cy, startY, ref index);
            }

            #endregion
        }

        /// <summary>
        /// Used for StepGO8: the two-cell StepGO3 grid in the left half takes controls 0 and 1,
        /// then control 2 fills the right half.
        /// </summary>
        private class C2R2R1Formator : WindowFormater
        {
            #region Constructors and Destructors

            public C2R2R1Formator(LayoutManager layoutManager)
                : base(layoutManager)
            {
            }

            #endregion

            #region Methods

            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                this.HideWindows();
                var index = 0;
                var startX = this.LayoutManager.ClientRectangle.X;
                var startY = this.LayoutManager.ClientRectangle.Y;

                RowColClass rowColC2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO3);
                var cx = this.LayoutManager.ClientRectangle.Width / rowColC2.Col / 2;
                var cy = this.LayoutManager.ClientRectangle.Height / rowColC2.Row;
                this.RePositionWindows(rowColC2, cx, startX, cy, startY, ref index);

                RowColClass rowColR2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO1);
                cx = this.LayoutManager.ClientRectangle.Width / rowColR2.Col / 2;
                cy = this.LayoutManager.ClientRectangle.Height / rowColR2.Row;
                // The offset is the single window's width, which is half the area because StepGO1
                // has one column.
                this.RePositionWindows(rowColR2, cx, cx + startX, cy, startY, ref index);
            }

            #endregion
        }

        /// <summary>
        /// Used for StepGO7: one window spans the top half, then the two-cell StepGO2 grid spans
        /// the bottom half.
        /// </summary>
        private class R2C1C2Formator : WindowFormater
        {
            #region Constructors and Destructors

            public R2C1C2Formator(LayoutManager layoutManager)
                : base(layoutManager)
            {
            }

            #endregion

            #region Methods

            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                this.HideWindows();
                var index = 0;
                var startX = this.LayoutManager.ClientRectangle.X;
                var startY = this.LayoutManager.ClientRectangle.Y;

                RowColClass rowColR1 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO1);
                var cx = this.LayoutManager.ClientRectangle.Width / rowColR1.Col;
                // Halving the height: a 400x300 area gives control 0 a 400x150 cell, and the
                // second grid starts 150 pixels below the area's top.
                var cy = this.LayoutManager.ClientRectangle.Height / rowColR1.Row / 2;
                this.RePositionWindows(rowColR1, cx, startX, cy, startY, ref index);

                RowColClass rowColR2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO2);
                cx = this.LayoutManager.ClientRectangle.Width / rowColR2.Col;
                cy = this.LayoutManager.ClientRectangle.Height / rowColR2.Row / 2;
                this.RePositionWindows(rowColR2, cx, startX, cy, cy + startY, ref index);
            }

            #endregion
        }

        /// <summary>
        /// Used for StepGO6: the two-cell StepGO2 grid in the top half takes controls 0 and 1, then
        /// control 2 spans the bottom half.
        /// </summary>
        private class R2C2C1Formator : WindowFormater
        {
            #region Constructors and Destructors

            public R2C2C1Formator(LayoutManager layoutManager)
                : base(layoutManager)
            {
            }

            #endregion

            #region Methods

            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                this.HideWindows();
                var index = 0;
                var startX = this.LayoutManager.ClientRectangle.X;
                var startY = this.LayoutManager.ClientRectangle.Y;

                RowColClass rowColC1 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO2);
                var cx = this.LayoutManager.ClientRectangle.Width / rowColC1.Col;
                var cy = this.LayoutManager.ClientRectangle.Height / rowColC1.Row / 2;
                this.RePositionWindows(rowColC1, cx, startX, cy, startY, ref index);

                RowColClass rowColR2 = this.LayoutManager._formatHelper.GetRowCol(WindowLayoutEnum.StepGO1);
                cx = this.LayoutManager.ClientRectangle.Width / rowColR2.Col;
                cy = this.LayoutManager.ClientRectangle.Height / rowColR2.Row / 2;
                this.RePositionWindows(rowColR2, cx, startX, cy, cy + startY, ref index);
            }

            #endregion
        }

        internal class StandardFormat : WindowFormater
        {
            #region Public Methods and Operators

            public StandardFormat(LayoutManager layoutManager)
                : base(layoutManager)
            {
            }

            public override void FormatWindows(WindowLayoutEnum layOut)
            {
                this.LastLayout = layOut;
                this.HideWindows();
                RowColClass rowCol = this.LayoutManager._formatHelper.GetRowCol(layOut);
                // Integer division leaves remainder pixels unused at the right and bottom: width
                // 401 over 2 columns gives 200-pixel cells.
                var cx = this.LayoutManager.ClientRectangle.Width / rowCol.Col;
                var cy = this.LayoutManager.ClientRectangle.Height / rowCol.Row;
                var index = 0;
                this.RePositionWindows(
                    rowCol,
                    cx,
                    this.LayoutManager.ClientRectangle.X,
                    cy,
                    this.LayoutManager.ClientRectangle.Y,
                    ref index);
            }

            #endregion
        }
    }
}
