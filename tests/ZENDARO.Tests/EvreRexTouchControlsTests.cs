using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;
using Xunit;
using RowStyle = EvreRex.RowStyle;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The touch controls the GUI's lists, entry boxes and tool bars are made of: a tap on a
    /// TouchList row selects it and flips its check box before the GUI hears of the click, a drag
    /// scrolls the list and taps then hit the rows under the finger, a numeric-only RoundTextBox
    /// drops non-digits, and a tap on a ToolBar tool selects it.
    /// </summary>
    public class EvreRexTouchControlsTests
    {
        private class TouchableList : TouchList
        {
            public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void MoveTo(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
            public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        private class TypableTextBox : EvreRex.RoundTextBox.RoundTextBox
        {
            public void Type(string keys)
            {
                foreach (char c in keys)
                    OnKeyPress(new KeyPressEventArgs(c));
            }
        }

        private class TappableToolBar : EvreRex.ToolBar.ToolBar
        {
            public void Tap(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        /// <summary>
        /// A list of 20 rows of 32 px, each a check box (left 40 px) and a text, shown in a form
        /// so that it has painted once and built its touch handler.
        /// </summary>
        private static TouchableList ShowCheckList(Form form)
        {
            var list = new TouchableList { Size = new Size(300, 160), UseGradientBackground = false, OverScrollingEnabled = false };
            list.TouchConfig.KineticDragEnabled = false;
            for (int s = 0; s < 2; s++)
            {
                var rowStyle = new RowStyle { RowHeight = 32 };
                rowStyle.ItemStyles.Add(new ItemStyleCheckBox { Name = "Check", MarginRight = 260, ImageList = BoxImages() });
                rowStyle.ItemStyles.Add(new ItemStyleText { Name = "Text", MarginLeft = 40 });
                list.RowStyles.Add(rowStyle);
            }
            list.GatheringItemEvent += (sender, e) =>
                e.Item = e.RowItemStyle is ItemStyleCheckBox
                    ? (RowItem)new RowItemCheckBox { Checked = true }
                    : new RowItemText { Text = "Row " + e.RowIndex };
            list.AllRowsCount = 20;
            form.Controls.Add(list);
            form.Show();
            list.Refresh();
            Application.DoEvents();
            return list;
        }

        /// <summary>
        /// Unchecked (index 0) and checked (index 1) box pictures.
        /// </summary>
        private static TImageList BoxImages()
        {
            var images = new TImageList();
            foreach (var color in new[] { Color.White, Color.Black })
            {
                var image = new TImage();
                using (var bitmap = new Bitmap(16, 16))
                using (var stream = new System.IO.MemoryStream())
                {
                    using (var g = Graphics.FromImage(bitmap))
                        g.Clear(color);
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    image.LoadImageFromArray(stream.ToArray());
                }
                images.Images.Add(image);
            }
            return images;
        }

        [Fact]
        public void TapOnCheckBoxRowSelectsItAndFlipsTheBoxBeforeTheClickIsReported()
        {
            using (var form = new Form { ClientSize = new Size(300, 160) })
            {
                var list = ShowCheckList(form);
                string clicked = null;
                bool? checkedWhenReported = null;
                list.RowItemClicked += (sender, e) =>
                {
                    clicked = e.Name + "@" + e.RowIndex;
                    checkedWhenReported = ((RowItemCheckBox)list.Rows[e.RowIndex].Items[e.Name]).Checked;
                };

                list.Press(20, 2 * 32 + 16);
                list.Release(20, 2 * 32 + 16);

                Assert.Equal(2, list.SelectedIndex);
                Assert.Equal("Check@2", clicked);
                Assert.False(checkedWhenReported);
            }
        }

        [Fact]
        public void DragScrollsTheListAndTapsHitTheRowsUnderTheFinger()
        {
            using (var form = new Form { ClientSize = new Size(300, 160) })
            {
                var list = ShowCheckList(form);

                list.Press(150, 150);
                for (int y = 145; y >= 50; y -= 5)
                    list.MoveTo(150, y);
                for (int i = 0; i < 5; i++)
                    list.MoveTo(150, 50);
                list.Release(150, 50);
                list.Press(150, 20);
                list.Release(150, 20);

                // The drag scrolls by the way the finger went after passing the drag threshold.
                Assert.InRange(list.OffsetY, 80, 100);
                Assert.Equal((20 + list.OffsetY) / 32, list.SelectedIndex);
            }
        }

        [Fact]
        public void NumericOnlyTextBoxDropsAllButDigits()
        {
            using (var box = new TypableTextBox { NumericInputOnly = true })
            {
                box.Type("1a2.-3");
                Assert.Equal("123", box.Text);
            }
        }

        [Fact]
        public void TapOnToolSelectsItAndTapAgainIsReportedAsPressedAgain()
        {
            using (var bar = new TappableToolBar { Size = new Size(300, 60), ToolsPerPage = 3 })
            {
                for (int i = 0; i < 3; i++)
                    bar.Tools.Add(new EvreRex.ToolBar.Tool { Text = "Tool " + i });
                int changed = 0, pressedAgain = 0;
                bar.SelectedToolIndexChanged += (s, e) => changed++;
                bar.SelectedToolPressedAgain += (s, e) => pressedAgain++;

                bar.Tap(250, 30);
                bar.Tap(250, 30);

                Assert.Equal(2, bar.SelectedToolIndex);
                Assert.Equal(1, changed);
                Assert.Equal(1, pressedAgain);
            }
        }
    }
}
