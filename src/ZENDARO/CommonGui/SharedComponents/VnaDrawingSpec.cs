using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Margins are a fraction of the target size. For an 800x480 target, left and right are 12.5
    /// each, top adds 7.5 and bottom adds 3.75 to the given margins.
    /// </summary>
    class VnaDrawingSpec : PlatformSpecificOffset
    {
        public VnaDrawingSpec(UIElement target, float topMargin, float bottomMargin)
        {
            TopMargin = topMargin;
            BottomMargin = bottomMargin;

            ApplyPlatformSpec(target);
        }

        protected override void ApplyPlatformSpec(UIElement target)
        {
            // Raster device have margin so that they can replicate the calibration physical kits (not as close as the new VNA touch Window PCAP)
            LeftMargin = target.Width / 64f;
            RightMargin = LeftMargin;

            // The top and bottom margins passed to the constructor are added to, not replaced.
            TopMargin = TopMargin + target.Height / 64f;
            BottomMargin = BottomMargin + target.Height / 128f;

            // Margins are truncated to int before subtracting, so the client rectangle matches the
            // integer offsets used for its position.
            Height = target.Height - (int)TopMargin - (int)BottomMargin;
            Width = target.Width - 2 * (int)LeftMargin;

            ClientRect = new Rectangle((int) LeftMargin, (int) TopMargin, Width, Height);
        }
    }
}
