/*
 * Routes marker mouse input to one of two states, normal or locked. It switches between them when
 * touch enabling changes or when a state asks for a change. Both states are drawn on each render,
 * locked first, so the normal state appears on top.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using ZENDARO.VnaGui.View;

    public class MarkerController : IMarkerState
    {
        private readonly MarkerState _lockedState;
        private readonly MarkerState _normalState;
        private readonly ITouchControl _touchControl;
        /// <summary>
        /// While set, state-change requests from the marker states are dropped. It is set when
        /// touch editing is enabled.
        /// </summary>
        private bool _ignore;
        /// <summary>
        /// State that currently receives mouse events. It starts as the normal state.
        /// </summary>
        private MarkerState _nextState;

        public MarkerController(MarkerState normal, MarkerState locked, ITouchControl touchControl)
        {
            _normalState = normal;
            _lockedState = locked;
            _nextState = _normalState;
            _touchControl = touchControl;

            _normalState.MarkStateChanged += MarkStateChanged;
            _lockedState.MarkStateChanged += MarkStateChanged;
            _touchControl.TouchEnablingChangedEvent += TouchControlTouchEnablingChangedEvent;
        }

        #region Implementation of IMarkerState

        public event EventHandler Touched
        {
            add
            {
            }
            remove
            {
            }
        }

        public IScaling Scaling { get; set; }

        public void OnMouseMove(MouseEventArgs e)
        {
            _nextState.OnMouseMove(e);
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            _nextState.OnMouseUp(e);
        }

        public void Render(Graphics graphics)
        {
            _lockedState.Render(graphics);
            _normalState.Render(graphics);
        }

        public void Resize(Size size)
        {
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            _nextState.OnMouseDown(e);
        }

        public bool IsTouchLocked { get; set; }

        #endregion

        private void TouchControlTouchEnablingChangedEvent(object sender, EventArgs e)
        {
            // sender carries the new enabled flag as a bool. True selects the normal state and
            // unlocks it; false selects the locked state and locks the normal one.
            _nextState = (bool)sender ? _normalState : _lockedState;
            if ((bool)sender)    //if  user enabled marker editting
            {
                _ignore = true;
                _normalState.IsTouchLocked = false;
            }
            else
            {
                _ignore = false; // otherwise don't ignore
                _normalState.IsTouchLocked = true;
            }
        }

        private void MarkStateChanged(object sender, EventArgs e)
        {
            if (_ignore)
            {
                return; // ignore the request
            }

            // sender must be a MarkerStateEnum. For Normal, e must be MouseEventArgs, because the
            // triggering mouse-down is replayed to the normal state.
            var state = (MarkerStateEnum)sender;
            switch (state)
            {
                case MarkerStateEnum.Normal:
                    _nextState = _normalState; // then normal state can handle it
                    _nextState.OnMouseDown((MouseEventArgs)e);
                    _normalState.IsTouchLocked = false;
                    break;
                case MarkerStateEnum.Locked:
                    _nextState = _lockedState; // locked state does actions if user touches any markers
                    _normalState.IsTouchLocked = true;
                    break;
                default:
                    break;
            }
        }


        public void OnMouseDoubleClicked(MouseEventArgs e)
        {
            // Double clicks reach the current state only while the normal state is not touch
            // locked.
            if(!_normalState.IsTouchLocked)
                _nextState.OnMouseDoubleClicked(e);
        }
    }
}
