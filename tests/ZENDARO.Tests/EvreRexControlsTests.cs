/*
 * Exercises the EvreRex touch controls by calling their protected mouse handlers directly, through
 * small subclasses or reflection, so no real input or message loop is needed for taps. Each test
 * builds a control, often on a shown Form so handles and layout exist, sets its size, items or
 * month, taps at coordinates worked out from that geometry, and checks the value, item, date or
 * pixels that result. The page-turn test alone pumps messages, waiting for the menu's animated
 * change. Culture is set to invariant and restored where the calendar's first weekday matters.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.iMenu;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The EvreRex touch controls the GUI is built of: a tap on a track bar sets its value from the
    /// position, a tap on an iMenu picks the item under it on the page shown, and a png image named
    /// by its short resource name is loaded from the assembly and drawn. A tap on a month
    /// calendar picks the day of the grid cell under it (the grid starts on the culture's first
    /// weekday, a whole week early when the month does) and its header arrow turns the month; a
    /// tap on a row of a round combo box's open list picks that item and closes the list.
    /// </summary>
    public class EvreRexControlsTests
    {
        /// <summary>
        /// Exposes the protected mouse handlers so a tap is a down followed by an up at the same
        /// point.
        /// </summary>
        private class TappableTrackBar : EvreRex.TrackBar.TrackBar
        {
            public void Tap(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        private class TappableMenu : iMenu
        {
            public void Tap(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }

            public void Wheel(int x, int y, int delta)
            {
                // A delta of −120 is one wheel notch toward the user.
                OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta));
            }
        }

        [Fact]
        public void TapOnTrackBarSetsValueFromPosition()
        {
            using (var trackBar = new TappableTrackBar { Width = 150, Height = 18 })
            {
                trackBar.Tap(75, 9);
                // x = 75 is half of the 150-pixel width, and the expected value is 50.
                Assert.Equal(50, trackBar.Value);
            }
        }

        [Fact]
        public void TapOnMenuPicksItemOfShownPage()
        {
            // Dimension 3×1 gives three columns of 100 pixels in one row per page.
            using (var menu = new TappableMenu { Size = new Size(300, 100), Dimension = new Size(3, 1) })
            {
                for (int p = 0; p < 2; p++)
                {
                    var page = new iMenuPage();
                    for (int i = 0; i < 3; i++)
                        page.Items.Add(new iMenuItem { Name = "page" + p + "item" + i });
                    menu.Pages.Add(page);
                }
                iMenuItem clicked = null;
                menu.ItemClicked += item => clicked = item;

                menu.ActivePageIndex = 1;
                // x = 150 falls in column 1 (100–199), so page 1's item 1 is expected.
                menu.Tap(150, 50);

                // The tap must pick an item without moving the shown page.
                Assert.Equal(1, menu.ActivePageIndex);
                Assert.Equal("page1item1", clicked?.Name);
            }
        }

        [Fact]
        public void TapRightOfTheLastColumnOfTheSecondRowPicksNoItem()
        {
            // Three columns of 100 pixels in a menu 302 wide: the last two pixels of a row lie
            // in no column.
            using (var menu = new TappableMenu { Size = new Size(302, 100), Dimension = new Size(3, 2) })
            {
                var page = new iMenuPage();
                for (int i = 0; i < 6; i++)
                    page.Items.Add(new iMenuItem { Name = "item" + i });
                menu.Pages.Add(page);
                iMenuItem clicked = null;
                menu.ItemClicked += item => clicked = item;

                // x = 301 lies past the third column's end at 300; y = 75 is in row 1 of two
                // 50-pixel rows.
                menu.Tap(301, 75);
                Assert.Null(clicked);

                // Column 2, row 1 gives index 1×3 + 2 = 5.
                menu.Tap(250, 75);
                Assert.Equal("item5", clicked?.Name);
            }
        }

        [Fact]
        public void WheelOnTheFirstPageTurnsToTheNextPage()
        {
            using (var menu = new TappableMenu { Size = new Size(300, 100), Dimension = new Size(3, 1), ScrollingMode = ScrollModes.LeftAndRight, AnimationStepCount = 2 })
            {
                for (int p = 0; p < 2; p++)
                {
                    var page = new iMenuPage();
                    for (int i = 0; i < 3; i++)
                        page.Items.Add(new iMenuItem { Name = "page" + p + "item" + i });
                    menu.Pages.Add(page);
                }

                menu.Wheel(150, 50, -120);
                // The page turns over animation steps, so the queue is pumped for up to five
                // seconds until the index changes.
                for (var until = DateTime.Now.AddSeconds(5); menu.ActivePageIndex != 1 && DateTime.Now < until; Thread.Sleep(10))
                    Application.DoEvents();

                Assert.Equal(1, menu.ActivePageIndex);
            }
        }

        [Fact]
        public void PngImageLoadsFromResourceByShortNameAndDraws()
        {
            using (var png = new PngImage())
            using (var target = new Bitmap(7, 5))
            {
                // The resource is named by its file name only, not the assembly's full resource
                // name.
                png.SetImageFromResx(typeof(EvreRexControlsTests).Assembly, "dot.png");
                using (var g = Graphics.FromImage(target))
                    png.Draw(g, new Rectangle(0, 0, 7, 5));

                Assert.Equal(new Size(7, 5), png.Size);
                // The centre pixel red and the corner white are what the drawn resource is checked
                // by.
                Assert.Equal(Color.Red.ToArgb(), target.GetPixel(3, 2).ToArgb());
                Assert.Equal(Color.White.ToArgb(), target.GetPixel(0, 0).ToArgb());
            }
        }

        [Fact]
        public void ImageStyleDrawsNoImageForARowWithoutDataAfterARowWithAnImageIndex()
        {
            using (var list = new PngImageList())
            using (var target = new Bitmap(7, 5))
            {
                var png = new PngImage();
                png.SetImageFromResx(typeof(EvreRexControlsTests).Assembly, "dot.png");
                list.Images.Add(png);
                var style = new EvreRex.ItemStyleImage { ImageList = list, Bounds = new Rectangle(0, 0, 7, 5) };
                using (var g = Graphics.FromImage(target))
                {
                    // The first row's Data 0 selects image 0; the bitmap is then cleared so only
                    // the second draw can leave red.
                    style.Draw(g, new EvreRex.RowItem { Data = 0 }, Point.Empty, false);
                    g.Clear(Color.Transparent);
                    style.Draw(g, new EvreRex.RowItem(), Point.Empty, false);
                }

                // A red centre would mean the row without Data was drawn with the previous row's
                // image.
                Assert.NotEqual(Color.Red.ToArgb(), target.GetPixel(3, 2).ToArgb());
            }
        }

        private class TappableCalendar : EvreRex.MonthCalendar.MonthCalendar
        {
            public void Tap(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }

            // Centre of the grid cell in the given row and column (six rows below the header).
            public void TapCell(int row, int column)
            {
                // The header takes 0.1964 of the height. For 280 pixels: top ≈ 55, cells (280 −
                // 55) / 6 = 37.5 high and 40 wide, so TapCell(1, 3) taps (140, 111).
                float top = Height * 0.1964f;
                float cellHeight = (Height - top) / 6f;
                Tap((int)((column + 0.5f) * Width / 7f), (int)(top + (row + 0.5f) * cellHeight));
            }
        }

        private static TappableCalendar NewCalendar(Form form)
        {
            // The form is shown so the calendar has a handle and its laid-out size before taps.
            var calendar = new TappableCalendar { Size = new Size(280, 280) };
            form.Controls.Add(calendar);
            form.Show();
            return calendar;
        }

        [Fact]
        public void TapOnCellSelectsItsDayAndFirstRowStartsAWeekEarlyForAMonthStartingOnTheFirstWeekday()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture starts weeks on Sunday, which the cell arithmetic below relies
            // on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                using (var form = new Form())
                {
                    TappableCalendar calendar = NewCalendar(form);
                    DateTime clicked = DateTime.MinValue;
                    calendar.DateClicked += (sender, e) => clicked = e.Date;

                    // 1 March 2024 is a Friday: the grid starts on Sunday 25 February.
                    calendar.CurrentMonth = new DateTime(2024, 3, 17, 14, 30, 0);
                    // Setting CurrentMonth keeps only the month's first day, dropping day and
                    // time.
                    Assert.Equal(new DateTime(2024, 3, 1), calendar.CurrentMonth);
                    // Cell 1×7 + 3 = 10; the grid starts five days before the month's first day (a
                    // Friday), so cell 10 is the sixth.
                    calendar.TapCell(1, 3);
                    Assert.Equal(new DateTime(2024, 3, 6), calendar.SelectedDate);
                    Assert.Equal(new DateTime(2024, 3, 6), clicked);

                    // 1 September 2024 is a Sunday: the first row is the last week of August,
                    // and picking a day of another month turns the calendar to that month.
                    calendar.CurrentMonth = new DateTime(2024, 9, 1);
                    // The month starts on Sunday, so the grid starts seven days earlier and cell 0
                    // is the previous month's 25th.
                    calendar.TapCell(0, 0);
                    Assert.Equal(new DateTime(2024, 8, 25), calendar.SelectedDate);
                    // Picking a day outside the shown month turns CurrentMonth to that day's
                    // month.
                    Assert.Equal(new DateTime(2024, 8, 1), calendar.CurrentMonth);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TapOnRightHeaderArrowTurnsToNextMonth()
        {
            using (var form = new Form())
            {
                TappableCalendar calendar = NewCalendar(form);
                calendar.CurrentMonth = new DateTime(2023, 12, 1);
                int changes = 0;
                calendar.CurrentMonthChanged += (sender, e) => changes++;

                // x = width − 5 near the top is the header's right arrow; it must cross the year
                // boundary and raise CurrentMonthChanged once.
                calendar.Tap(calendar.Width - 5, 10);

                Assert.Equal(new DateTime(2024, 1, 1), calendar.CurrentMonth);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void ColourChangeOfAnAssignedGradientRepaintsThePanelAndANullGradientPaintsAndDisposes()
        {
            using (var form = new Form { ClientSize = new Size(100, 100) })
            {
                var panel = new EvreRex.TransparentControls.TPanelVista { Size = new Size(40, 40) };
                form.Controls.Add(panel);
                form.Show();
                // Colour1 and Colour4 set the gradient's ends; here both are one colour so any
                // pixel can be checked.
                var ink = new EvreRex.Common.Drawing.InkColor { Color1 = Color.Red, Color4 = Color.Red };
                panel.GradientBackground = ink;
                panel.Refresh();

                // The same gradient object is changed, not replaced, so the panel must notice the
                // change for its cached background to turn blue.
                ink.Color1 = ink.Color4 = Color.Blue;
                panel.Refresh();
                Assert.Equal(Color.Blue.ToArgb(), panel.BackgroundImage.GetPixel(20, 20).ToArgb());

                panel.GradientBackground = null;
                // A child asks for the panel's pixels, which paints it without a gradient.
                using (var shot = new Bitmap(40, 40))
                using (var g = Graphics.FromImage(shot))
                    panel.GetMyBackground(g, new Rectangle(0, 0, 40, 40));
                panel.Dispose();
            }
        }

        [Fact]
        public void APanelDisposedDirectlyOrByItsFormIsDisposedAndDropsItsCachedBackground()
        {
            // Not in a using block, since the form's own Dispose is what is being tested.
            var form = new Form { ClientSize = new Size(100, 100) };
            var panel = new EvreRex.TransparentControls.TPanelVista { Size = new Size(40, 40) };
            var other = new EvreRex.TransparentControls.TPanelVista();
            form.Controls.Add(panel);
            form.Controls.Add(other);
            form.Show();
            panel.Refresh();
            // The refresh has cached a background image, which disposal must drop.
            Assert.NotNull(panel.BackgroundImage);
            other.Dispose();
            Assert.True(other.IsDisposed);

            // Disposing the form disposes its child panels, and the panel's cached image is then
            // null.
            form.Dispose();
            Assert.True(panel.IsDisposed);
            Assert.Null(panel.BackgroundImage);
        }

        /// <summary>
        /// Reflection reaches Control's protected handlers on the combo's inner list, which is of a
        /// type the test cannot subclass; down and up share one event.
        /// </summary>
        private static void TapControl(Control control, int x, int y)
        {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            down.Invoke(control, new object[] { e });
            up.Invoke(control, new object[] { e });
        }

        [Fact]
        public void TapOnRowOfOpenListPicksItsItemAndClosesTheList()
        {
            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                var combo = new EvreRex.ComboBox.RoundComboBox { Location = new Point(10, 10), Size = new Size(187, 30) };
                form.Controls.Add(combo);
                form.Show();
                combo.Items = new[] { "Red", "Green", "Blue" };
                // Items are set after showing and rows made 30 pixels high, which the tap's row
                // arithmetic uses.
                combo.RowHeight = 30;

                combo.IsExpanded = true;
                // Expanding adds the drop-down to the form as the combo's sibling; its first child
                // is the list.
                Control dropDown = form.Controls.Cast<Control>().Single(c => c != combo);
                Control list = dropDown.Controls[0];
                form.Refresh();
                // y = 75 lies in row 75 / 30 = 2, so the third item, "Blue", is expected.
                TapControl(list, 20, 75);

                Assert.Equal(2, combo.SelectedItemIndex);
                Assert.Equal("Blue", combo.SelectedValue);
                // Picking an item must collapse the combo and hide its drop-down.
                Assert.False(combo.IsExpanded);
                Assert.False(dropDown.Visible);
            }
        }
    }
}
