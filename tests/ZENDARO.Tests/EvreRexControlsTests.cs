using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.iMenu;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The EvreRex touch controls the GUI is built of: a tap on a track bar sets its value from the
    /// position, a tap on an iMenu picks the item under it on the page shown, and a png image named
    /// by its short resource name is loaded from the assembly and drawn.
    /// </summary>
    public class EvreRexControlsTests
    {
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
        }

        [Fact]
        public void TapOnTrackBarSetsValueFromPosition()
        {
            using (var trackBar = new TappableTrackBar { Width = 150, Height = 18 })
            {
                trackBar.Tap(75, 9);
                Assert.Equal(50, trackBar.Value);
            }
        }

        [Fact]
        public void TapOnMenuPicksItemOfShownPage()
        {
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
                menu.Tap(150, 50);

                Assert.Equal(1, menu.ActivePageIndex);
                Assert.Equal("page1item1", clicked?.Name);
            }
        }

        [Fact]
        public void PngImageLoadsFromResourceByShortNameAndDraws()
        {
            using (var png = new PngImage())
            using (var target = new Bitmap(7, 5))
            {
                png.SetImageFromResx(typeof(EvreRexControlsTests).Assembly, "dot.png");
                using (var g = Graphics.FromImage(target))
                    png.Draw(g, new Rectangle(0, 0, 7, 5));

                Assert.Equal(new Size(7, 5), png.Size);
                Assert.Equal(Color.Red.ToArgb(), target.GetPixel(3, 2).ToArgb());
                Assert.Equal(Color.White.ToArgb(), target.GetPixel(0, 0).ToArgb());
            }
        }
    }
}
