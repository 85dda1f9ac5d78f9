using System;
using System.ComponentModel;

using EvreRex.Common;

namespace EvreRex.Common.Layout
{
    /// <summary>
    /// An enumerated type used for control layout
    /// </summary>
    [Editor("EvreRex.Common.AlignmentEditor, EvreRex.Common.Designer.NET35,\r\n        Version=3.5.0.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing,\r\n        Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public enum Alignment
    {
        /// <summary>
        /// Aligns elemnet to top-left
        /// </summary>
        TopLeft,

        /// <summary>
        /// Aligns element to top-center
        /// </summary>
        TopCenter,

        /// <summary>
        /// Aligns element to top-right
        /// </summary>
        TopRight,

        /// <summary>
        /// Aligns element to middle-left
        /// </summary>
        MiddleLeft,

        /// <summary>
        /// Aligns element to middle-center
        /// </summary>
        MiddleCenter,

        /// <summary>
        /// Aligns element to middle-right
        /// </summary>
        MiddleRight,

        /// <summary>
        /// Aligns element to bottom-left
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Aligns element to bottom-center
        /// </summary>
        BottomCenter,

        /// <summary>
        /// Aligns element to bottom-right
        /// </summary>
        BottomRight,

        /// <summary>
        /// No alignment given: the element stays at the top-left corner
        /// </summary>
        None,

        /// <summary>
        /// Other names of the middle alignments
        /// </summary>
        CenterLeft = MiddleLeft,
        Center = MiddleCenter,
        CenterCenter = MiddleCenter,
        CenterRight = MiddleRight,
        Left = MiddleLeft,
        Right = MiddleRight,
        Top = TopCenter,
        Bottom = BottomCenter
    }
}
