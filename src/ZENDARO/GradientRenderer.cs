/*
 * Fills a rectangle with a two-color gradient through a device context: the start color sits at
 * the top-left vertex, the end color at the bottom-right, and one rectangle entry refers to
 * vertices 0 and 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed partial class GradientRenderer {
    internal static bool FillGradient(Graphics graphics, Rectangle bounds, Color startColor, Color endColor, GradientRenderer.GradientMode mode) {
      GradientFiller.GradientVertex[] vertices = new GradientFiller.GradientVertex[2];
      vertices[0] = new GradientFiller.GradientVertex(bounds.X, bounds.Y, startColor);
      vertices[1] = new GradientFiller.GradientVertex(bounds.Right, bounds.Bottom, endColor);

      GradientFiller.GradientRect[] rects;
      GradientFiller.GradientRect[] rectArray = new GradientFiller.GradientRect[1];
      rectArray[0] = new GradientFiller.GradientRect(0, 1);
      rects = rectArray;

      // The HDC is released right after the fill, since the Graphics cannot be drawn on while it
      // is held.
      IntPtr hdc = graphics.GetHdc();
      bool result = GradientFiller.Fill(hdc, vertices, (uint)vertices.Length, rects, (uint)rects.Length, (uint)mode);
      graphics.ReleaseHdc(hdc);
      return result;
    }
}
