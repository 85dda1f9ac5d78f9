/*
 * Paints a two-colour gradient into a rectangle in one of two ways. The native path calls
 * GradientNative.GradientFill on the Graphics device context; the managed path draws one solid
 * line per pixel row or column. Fill takes the managed path when forceManaged or either of two
 * external settings asks for it, and otherwise the native path. It returns true whichever path
 * ran.
 */
using System;
using System.Drawing;
using EvreRex.OpenSaveDialog;


/// <summary>
/// Helper for drawing gradients
/// </summary>
internal sealed partial class GradientPainter
{
    #region Static fields
    /// <summary>
    /// Set to true to send every Fill call through the line-by-line path.
    /// </summary>
    internal static bool forceManaged = false;

    #endregion Static fields

    /// <summary>
    /// Draws a GDI gradient
    /// </summary>
    public static bool FillNative(Graphics g, Rectangle fillArea, Color top, Color bottom, GradientMode mode)
    {
        // Two vertices mark opposite corners: top-left gets the first colour and bottom-right the
        // second.
        GradientNative.NativeVertex[] vert = new GradientNative.NativeVertex[2];
        vert[0] = new GradientNative.NativeVertex(fillArea.X, fillArea.Y, top);
        vert[1] = new GradientNative.NativeVertex(fillArea.Right, fillArea.Bottom, bottom);
        GradientNative.NativeTriangle[] gRect;
        gRect = new GradientNative.NativeTriangle[1];
        // One rectangle joining vertices 0 and 1 covers the whole fill area.
        gRect[0] = new GradientNative.NativeTriangle(0, 1);
        // GetHdc locks the Graphics until ReleaseHdc, so the native call sits between the two.
        IntPtr hdc = g.GetHdc();
        bool ret = GradientNative.GradientFill(hdc, vert, (uint)vert.Length, gRect, (uint)gRect.Length, (uint)mode);
        g.ReleaseHdc(hdc);
        return ret;
    }

    /// <summary>
    /// Draws a gradient line by line
    /// </summary>
    public static bool FillManaged(Graphics g, Rectangle fillArea, Color top, Color bottom, GradientMode mode)
    {
        int height = fillArea.Height;
        int width = fillArea.Width;

        double dblHeight = height;
        double dblWidth = width;

        if (mode == GradientMode.Vertical)
        {

            // Uses less-than-or-equal, so height plus one lines are drawn and the last one reaches
            // the bottom edge. A height of 0 uses a ratio of 0, so one line in the top colour
            // is drawn.
            for (int index = 0; index <= height; index++)
            {
                double ratio = dblHeight == 0 ? 0 : index / dblHeight;
                // Linear interpolation per channel: with top.R=0, bottom.R=200 and height 4, index
                // 1 gives ratio 0.25 and red 50. Alpha is not interpolated, so every line is
                // opaque.
                int nRed = (int)(top.R + (bottom.R - top.R) * ratio);
                int nGreen = (int)(top.G + (bottom.G - top.G) * ratio);
                int nBlue = (int)(top.B + (bottom.B - top.B) * ratio);

                Color color = Color.FromArgb(nRed, nGreen, nBlue);

                using (Pen pen = new Pen(color))
                {
                    g.DrawLine(pen, fillArea.X, fillArea.Y + index, fillArea.X + fillArea.Width, fillArea.Y + index);
                }
            }
        }
        else
        {

            // Any mode other than Vertical draws width plus one vertical lines from left to right,
            // with the top colour at the left edge.
            for (int index = 0; index <= width; index++)
            {
                double ratio = dblWidth == 0 ? 0 : index / dblWidth;
                int nRed = (int)(top.R + (bottom.R - top.R) * ratio);
                int nGreen = (int)(top.G + (bottom.G - top.G) * ratio);
                int nBlue = (int)(top.B + (bottom.B - top.B) * ratio);

                Color color = Color.FromArgb(nRed, nGreen, nBlue);

                using (Pen pen = new Pen(color))
                {
                    g.DrawLine(pen, fillArea.X + index, fillArea.Y, fillArea.X + index, fillArea.Y +fillArea.Height);
                }
            }
        }

        return true;
    }


    /// <summary>
    /// Draws a gradient, managed or native
    /// </summary>
    public static bool Fill(Graphics g, Rectangle fillArea, Color top, Color bottom, GradientMode mode)
    {
        if (forceManaged || RenderSettings.ForceManagedGDIGradients || OpenSaveDialogForm.UseManagedGradient)
        {
            FillManaged(g, fillArea, top, bottom, mode);
        }
        else
        {
            FillNative(g, fillArea, top, bottom, mode);
        }
        return true;
    }
}
