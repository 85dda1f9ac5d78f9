using static ZENDARO.VnaGui.View.GuiEnum;
using System.Drawing;
using ZENDARO.Core.CrossCutting;
using System.Runtime.CompilerServices;

namespace ZENDARO.Gui.Common.Utilities
{
    /// <summary>
    /// Stores edges rather than size, in the order Left, Top, Right, Bottom. For example,
    /// Rectangle(10, 20, 30, 40) becomes 10, 20, 40, 60.
    /// </summary>
    internal struct Rect
    {
      public int Left;        // x position of upper-left corner

      public int Top;         // y position of upper-left corner

      public int Right;       // x position of lower-right corner

      public int Bottom;      // y position of lower-right corner
      public Rect(Rectangle r)
      {
          Left = r.Left;
          Top = r.Top;
          Bottom = r.Bottom;
          Right = r.Right;
      }
    }

    internal static class RectangleExtension
    {
        /// <summary>
        /// Rebuilds from edges, so Right and Bottom keep Rectangle's meaning of one past the last
        /// pixel.
        /// </summary>
        public static Rectangle ToRectangle(this Rect rectangle)
        {
            return Rectangle.FromLTRB(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        public static RectangleF ToRectangleF(this Rect rectangle)
        {
            return RectangleF.FromLTRB(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }
    }
}
