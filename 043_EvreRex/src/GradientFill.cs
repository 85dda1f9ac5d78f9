using System.Drawing;

namespace EvreRex
{
    public sealed class GradientFill
    {
        public enum FillDirection
        {
            LeftToRight = 0,
            TopToBottom = 1
        } ;

        public GradientFill()
        {
        }

        internal static bool Fill(Graphics gr, Rectangle r, Color c1, Color c2,
            FillDirection Direction)
        {
            var vertices = new[]
                   {
                       new Win32Helper.TRIVERTEX(r.X, r.Y, c1), new Win32Helper.TRIVERTEX(r.Right, r.Bottom, c2)
                   };
            var gRect = new[] { new Win32Helper.GRADIENT_RECT(0, 1) };

            nint hdc = gr.GetHdc();
            bool res = Win32Helper.GradientFill(hdc, vertices, (uint)vertices.Length, gRect, (uint)gRect.Length,
                (uint)Direction);
            gr.ReleaseHdc(hdc);
            return res;
        }
    }
}
