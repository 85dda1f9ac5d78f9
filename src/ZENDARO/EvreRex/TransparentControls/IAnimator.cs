/*
 * Contract for objects that return a TLabelAnimated's next text position and signal finished
 * animation cycles.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.TransparentControls
{
    // Methods and properties for animation
    public interface IAnimator
    {
        Point ChangeTextLocation(TLabelAnimated tLabelAnimated);
        event AnimationCycleCompletedHandler AnimationCycleCompleted;
    }
}
