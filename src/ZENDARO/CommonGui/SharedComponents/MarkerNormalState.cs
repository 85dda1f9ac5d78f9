/*
 * Puts markers into a timed normal state on top of the shared marker logic. A countdown starts at
 * 60, and each Render takes one off it. Each mouse down or move resets it to 60. When the count
 * reaches zero, MarkStateChanged is raised with Locked. The count keeps falling after that, so
 * each later Render raises Locked again until a mouse event resets it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MarkerNormalState : MarkerState, IUIEventsHandler, ITransformable
    {
        private const int NormalTick = 60;
        private int _elapsedTicks;
        private ITrace _parentTrace;

        public MarkerNormalState(IScaling scaling)
        {
            Scaling = scaling;
            _elapsedTicks = NormalTick;
        }

        /// <summary>
        /// The add and remove accessors do nothing, so handlers attached through this type are
        /// dropped and never run.
        /// </summary>
        public override event EventHandler Touched
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Copies the trace onto each wrapper and onto its wrapped context, and casts both to
        /// Marker. A wrapper or context of another type makes the cast throw.
        /// </summary>
        public ITrace ParentTrace
        {
            set
            {
                _parentTrace = value;

                foreach (var marker in _markerCollectionWrapper)
                {
                    var m = (Marker)marker;
                    m.ParentTrace = value;

                    var mk = (Marker)m.MarkerContext;
                    mk.ParentTrace = value;
                }
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            _elapsedTicks = NormalTick;
            base.OnMouseDown(e);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            _elapsedTicks = NormalTick;
            base.OnMouseMove(e);
        }

        public override void Render(Graphics graphics)
        {
            base.Render(graphics);

            _elapsedTicks--;
            if (_elapsedTicks <= 0)
                RaiseEvent(MarkerStateEnum.Locked, EventArgs.Empty);
        }
    }
}
