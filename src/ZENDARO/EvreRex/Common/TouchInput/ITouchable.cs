using System;
using System.Drawing;

namespace EvreRex.Common.TouchInput
{
    /// <summary>
    /// TouchHandler reads dimensions and writes offsets only on the UI thread. During overdrag,
    /// offsets go below zero or past document minus view, by at most MaxOverdragDistance.
    /// </summary>
    public interface ITouchable
    {
        /// <summary>
        /// Performs required action based on the event.
        /// </summary>
        /// <param name="e">Type of event.</param>
        /// <param name="beginX">Begin X-coordinate of the mouse.</param>
        /// <param name="beginY">Begin Y-coordinate of the mouse.</param>
        /// <param name="endX">End X-coordinate of the mouse.</param>
        /// <param name="endY">End Y-coordinate of the mouse.</param>
        void TouchAction(TouchEventType e, int beginX, int beginY, int endX, int endY);

        /// <summary>
        /// Returns the size of the parent's viewable rectangle. Viewable rectangle is the area that can be
        /// rendered. Viewable rectangle doesn't need to match this object's actual size.
        /// </summary>
        Size ViewDimensions
        {
            get;
        }

        /// <summary>
        /// Returns document dimensions. Document dimension is the complete size of the elements that are included
        /// in this parent.
        /// </summary>
        Size DocumentDimensions
        {
            get;
        }

        /// <summary>
        /// Gets and sets the horizontal offset.
        /// This is being changed by the owner of this interface.
        /// </summary>
        int OffsetX
        {
            get;
            // Receives values within -MaxOverdragDistance..Document-View+MaxOverdragDistance.
            set;
        }

        /// <summary>
        /// Gets and sets the vertical offset.
        /// This is being changed by the owner of this interface.
        /// </summary>
        int OffsetY
        {
            get;
            set;
        }
    }
}
