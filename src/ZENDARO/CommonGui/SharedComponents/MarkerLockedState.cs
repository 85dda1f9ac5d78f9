/*
 * A marker state that ignores mouse movement. A mouse press picks the touched marker, and each
 * Render draws that marker's readout and counts one frame. After 16 renders the state raises a
 * switch to Normal with the press's event args and then clears itself. Releasing the mouse earlier
 * clears the marker and the counter, so no switch is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MarkerLockedState : MarkerState
    {
        private IMarker _targetMarker;
        private const int UnLockTick = 16;
        private MouseEventArgs _eventArgs;
        private int _elapsedTicks;

        public MarkerLockedState(IScaling scaling)
        {
            Scaling = scaling;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        void Reset()
        {
            _targetMarker = null;
            _elapsedTicks = 0;
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            _targetMarker = FindTouchedMarker(e);
            _eventArgs = e;
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            Reset();
        }

        public override void Render(Graphics graphics)
        {
            var marker = _targetMarker;
            if (marker != null)
            {
                Tuple<int, bool> symbolSet = Tuple.New<int, bool>(15, DrawableMarker.IsMarkerReadingBold);
                marker.DrawMarkerReadout(graphics, 15, symbolSet, false);
                // Counts Render calls, not elapsed time, so the unlock delay depends on how often
                // the view repaints.
                _elapsedTicks += 1;
                if (_elapsedTicks >= UnLockTick)
                {
                    RaiseEvent(MarkerStateEnum.Normal, _eventArgs);
                    Reset();
                }
            }
        }
    }
}
