using System;
using System.Drawing;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Data of the AnimationCycleCompleted event: the text has gone once over the label.
    /// </summary>
    public class AnimationCycleArgs : EventArgs
    {
    }

    /// <summary>
    /// Moves the text of a TLabelAnimated one pixel to the right per tick. Once it has left the
    /// text bounds on the right it starts again just outside the left edge, and a cycle ends.
    /// </summary>
    public class LeftToRigthAnimator : IAnimator
    {
        public event AnimationCycleCompletedHandler AnimationCycleCompleted;

        public Point ChangeTextLocation(TLabelAnimated tLabelAnimated)
        {
            Point location = tLabelAnimated.TextLocation;
            location.X++;
            if (location.X > tLabelAnimated.TextBounds.Width)
            {
                location.X = -tLabelAnimated.TextSize.Width;
                if (AnimationCycleCompleted != null)
                    AnimationCycleCompleted(this, new AnimationCycleArgs());
            }
            return location;
        }
    }

    /// <summary>
    /// Moves the text of a TLabelAnimated one pixel to the left per tick. Once it has left the text
    /// bounds on the left it starts again just outside the right edge, and a cycle ends.
    /// </summary>
    public class RightToLeftAnimator : IAnimator
    {
        public event AnimationCycleCompletedHandler AnimationCycleCompleted;

        public Point ChangeTextLocation(TLabelAnimated tLabelAnimated)
        {
            Point location = tLabelAnimated.TextLocation;
            location.X--;
            if (location.X < -tLabelAnimated.TextSize.Width)
            {
                location.X = tLabelAnimated.TextBounds.Width;
                if (AnimationCycleCompleted != null)
                    AnimationCycleCompleted(this, new AnimationCycleArgs());
            }
            return location;
        }
    }

    /// <summary>
    /// Moves the text of a TLabelAnimated one pixel per tick from its aligned place until its other
    /// end meets the other edge of the text bounds, then back. A cycle ends when the text is back.
    /// </summary>
    public class BackAndForthAnimator : IAnimator
    {
        private bool returning;

        public event AnimationCycleCompletedHandler AnimationCycleCompleted;

        public Point ChangeTextLocation(TLabelAnimated tLabelAnimated)
        {
            Point location = tLabelAnimated.TextLocation;
            // The far end: positive when the text is narrower than the bounds, negative when wider.
            int travel = tLabelAnimated.TextBounds.Width - tLabelAnimated.TextSize.Width;
            if (travel == 0)
                return location;
            location.X += Math.Sign(returning ? -travel : travel);
            if (!returning && (travel > 0 ? location.X >= travel : location.X <= travel))
            {
                location.X = travel;
                returning = true;
            }
            else if (returning && (travel > 0 ? location.X <= 0 : location.X >= 0))
            {
                location.X = 0;
                returning = false;
                if (AnimationCycleCompleted != null)
                    AnimationCycleCompleted(this, new AnimationCycleArgs());
            }
            return location;
        }
    }
}
