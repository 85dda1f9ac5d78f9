using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The GUI's message box and start-screen progress bar: the GUI reads which button of a
    /// message box was tapped (and gets the default button when the box closes by itself), and
    /// the progress bar fills the share of its width that the loading progress gives.
    /// </summary>
    public class EvreRexGuiControlsTests
    {
        [Fact]
        public void MessageBoxTellsTheButtonTappedOrTheDefaultOnAutoClose()
        {
            var box = new EvreRex.MessageBox.MessageBox
            {
                Title = "CALIBRATION",
                Text = "Connect Short and click Measure to continue",
                Buttons = new[] { "Measure", "Abort", "Open" }
            };
            EvreRex.MessageBox.MessageBoxModal.Init();
            using (var owner = new Form())
            using (var finger = new Timer { Interval = 300 })
            {
                owner.Show();
                finger.Tick += (sender, e) =>
                {
                    finger.Stop();
                    Application.OpenForms.Cast<Form>().Single(form => form.Owner == owner).Controls.OfType<IButtonControl>().ElementAt(2).PerformClick();
                };
                finger.Start();
                Assert.Equal(DialogResult.OK, box.ShowDialog(owner));
                Assert.Equal(2, box.ClickedButtonIndex);

                box.AutoCloseDelay = 1;
                box.DefaultButton = 1;
                Assert.Equal(DialogResult.Cancel, box.ShowDialog(owner));
                Assert.Equal(1, box.ClickedButtonIndex);
            }
        }

        [Fact]
        public void ProgressBarFillsThePercentOfItsWidth()
        {
            using (var form = new Form { ClientSize = new Size(300, 100) })
            using (var bar = new EvreRex.ProgressBar.ProgressBar { Size = new Size(200, 30), BackColor = Color.White, BorderColor = Color.Red, Opacity = 100 })
            using (var picture = new Bitmap(200, 30))
            {
                form.Controls.Add(bar);
                bar.Value = 40;
                bar.DrawToBitmap(picture, new Rectangle(0, 0, 200, 30));

                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(75, 15).ToArgb());
                Assert.Equal(Color.White.ToArgb(), picture.GetPixel(85, 15).ToArgb());
            }
        }
    }
}
