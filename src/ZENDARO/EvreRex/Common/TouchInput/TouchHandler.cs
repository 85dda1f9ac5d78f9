/*
 * Turns left-button mouse events from a host control into scrolling of an ITouchable's OffsetX and
 * OffsetY, with tap detection, dragging within an overdrag margin, a kinetic glide and an elastic
 * return. The host calls MouseDown, MouseMove and MouseUp in that order. MouseMove smooths each
 * point through a moving average and a direction filter, starts a drag once the smoothed point
 * passes the threshold, and shifts the offsets by each step. On release, a drag ends either in a
 * glide whose speed comes from the raw move history or, with gliding off, in a return from past an
 * edge. Three threading timers drive average catch-up, glide and return, and each runs its work on
 * the control's thread through Invoke.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Timer = System.Threading.Timer;

#endregion Using directives

namespace EvreRex.Common.TouchInput
{
    /// <summary>
    /// Owns three timers. Dispose releases them, and after that the mouse methods must not be
    /// called, because the timer fields are null.
    /// </summary>
    public class TouchHandler:IDisposable
    {
        #region Fields

        /// <summary>
        /// Steps smaller than this in both axes, in pixels from the last accepted point, go through
        /// the direction vote in Filter. Larger steps are taken at once.
        /// </summary>
        private int _fakeMovingTreshold = 3;
        private int _dragTreshold = 5;
        /// <summary>
        /// Frame period in milliseconds used when a timer is started with Change. Velocities are in
        /// pixels per millisecond, so one frame's step is velocity times this value.
        /// </summary>
        private int _kineticAnimationInterval = 40;
        /// <summary>
        /// Taken off the glide speed per millisecond of frame. At 40 ms frames that is 0.2 px/ms
        /// per frame, split between the axes.
        /// </summary>
        private float _brakingSpeed = 0.005f;
        /// <summary>
        /// Cap on the glide speed in pixels per millisecond, applied to each axis separately.
        /// </summary>
        private float _maxKineticVelocity = 1.5f;
        /// <summary>
        /// Time in milliseconds the elastic return aims to take. CalculateReturnVelocity divides
        /// the overdrag by it.
        /// </summary>
        private int _boundElasticReturnTime = 200;
        private bool _kineticDragEnabled = true;
        /// <summary>
        /// Pixels the offset may go past either end of the document while dragging or gliding.
        /// </summary>
        private int _maxOverdragDistance = 50;

        /// <summary>
        /// Set between a left MouseDown and MouseUp. MouseMove does nothing without it, and that
        /// includes the re-feed from the catch-up timer.
        /// </summary>
        private bool _mouseButtonDown;
        /// <summary>
        /// True from MouseDown to MouseUp. A MouseDown while it is still set keeps the first press
        /// point and the filters.
        /// </summary>
        private bool _dragging;
        /// <summary>
        /// Set once the smoothed point passes the drag threshold. Until then a release counts as a
        /// tap.
        /// </summary>
        private bool _startDeltaComputation;
        /// <summary>
        /// True while the glide timer runs. It is cleared by MouseDown or when the glide comes to
        /// rest.
        /// </summary>
        private bool _kineticMoving;

        /// <summary>
        /// Press point, used for the drag threshold and as the start of the Tap event.
        /// </summary>
        private int _mouseDownX;
        private int _mouseDownY;
        /// <summary>
        /// Last smoothed point used for a drag step. The next step moves the offset by the
        /// difference from it.
        /// </summary>
        private int _dragLastX;
        private int _dragLastY;
        /// <summary>
        /// Last raw pointer point, which the catch-up timer feeds back in. After release it is
        /// advanced by each frame's offset step to give the coordinates of KineticMove and
        /// KineticComplete.
        /// </summary>
        private int _timerLastX;
        private int _timerLastY;
        /// <summary>
        /// Raw move samples with their TickCount times, newest last, dragHistoryLength + 1 entries
        /// each. The glide speed is newest minus oldest over that span.
        /// </summary>
        private int[] _mouseMoveHistoryX;
        private int[] _mouseMoveHistoryY;
        private long[] _mouseMoveHistoryTime;
        /// <summary>
        /// Windows of the last raw coordinates for the moving average. When all entries are equal,
        /// the average has caught up with the pointer.
        /// </summary>
        private int[] _movingAverageFilterX;
        private int[] _movingAverageFilterY;
        private float _kineticVelocityX;
        private float _kineticVelocityY;
        private Timer _kineticAnimationTimer;
        /// <summary>
        /// Public delegate fields that the timer callbacks read at each tick and run on the
        /// control's thread. Assigning another method changes what that timer does.
        /// </summary>
        public TimerCalculation animationCalc;
        private Timer _elasticAnimationTimer;
        public TimerCalculation elasticCalc;
        private Timer _moveAnimationTimer;
        public TimerCalculation moveCalc;
        /// <summary>
        /// Pixels per millisecond that pull an overdragged offset back inside the document. The
        /// value is zero on an axis that is in bounds.
        /// </summary>
        private float _returnVelocityX;
        private float _returnVelocityY;
        /// <summary>
        /// Fraction of a pixel left over by rounding in ElasticCalculation, carried into the next
        /// frame.
        /// </summary>
        private float _kineticVelocityOffsetX;
        private float _kineticVelocityOffsetY;
        /// <summary>
        /// Ring buffers of step signs for small moves. Filter accepts a small step on an axis only
        /// when that axis's buffer holds a single sign throughout.
        /// </summary>
        private MovingDirection[] _xMovingDirectionFilter;
        private MovingDirection[] _yMovingDirectionFilter;
        /// <summary>
        /// One write position shared by both buffers, which the constructor gives the same length.
        /// </summary>
        private int _xMovingDirectionFilterPos;
        /// <summary>
        /// Last accepted point, the base against which Filter measures the next step.
        /// </summary>
        private int _lastXPos;
        private int _lastYPos;
        private ITouchable _targetParent;
        /// <summary>
        /// Control whose Invoke runs the timer work on its thread. It also supplies the DPI for the
        /// drag threshold.
        /// </summary>
        private Control _invokingParent;
        private bool _disposed;
        #endregion Fields

        #region Constructor

        /// <summary>
        /// Uses an average window of 3, a drag history of 5 (6 samples) and direction buffers of 5.
        /// </summary>
        public TouchHandler(ITouchable targetParent, Control invokingParent)
            : this(targetParent, invokingParent, 3, 5, 5)
        {

        }

        /// <summary>
        /// A specialized touch event handler for window-like mobile controls.
        /// </summary>
        public TouchHandler(ITouchable targetParent, Control invokingParent, int avgFilterLength, int dragHistoryLength, int movingHistoryLength)
        {
            _movingAverageFilterX = new int[avgFilterLength];
            _movingAverageFilterY = new int[avgFilterLength];
            // One extra slot so the velocity spans dragHistoryLength intervals between samples.
            _mouseMoveHistoryX = new int[dragHistoryLength + 1];
            _mouseMoveHistoryY = new int[dragHistoryLength + 1];
            _mouseMoveHistoryTime = new long[dragHistoryLength + 1];
            _xMovingDirectionFilter = new MovingDirection[movingHistoryLength];
            _yMovingDirectionFilter = new MovingDirection[movingHistoryLength];

            Parent = targetParent;
            InvokingParent = invokingParent;
            AnimationInterval = 40;
            // Timers start stopped (due time Infinite) and only run after a Change call. Each
            // callback runs on a thread-pool thread, hands its work to Invoke and drops any
            // exception, so a failed frame is skipped.
            _kineticAnimationTimer = new Timer(e =>
            {
                try
                {
                    (e as TouchHandler).InvokingParent.Invoke(animationCalc);
                }
                catch (Exception)
                { }
            }, this, Timeout.Infinite, AnimationInterval);
            _elasticAnimationTimer = new Timer(e =>
            {
                try
                {
                    (e as TouchHandler).InvokingParent.Invoke(elasticCalc);
                }
                catch(Exception)
                { }
            }, this, Timeout.Infinite, AnimationInterval);
            _moveAnimationTimer = new Timer(CallNextAnimationStep, this, Timeout.Infinite, AnimationInterval);
            // Setting the delegates after creating the timers works because no timer fires before
            // a Change call.
            animationCalc = AnimationCalculation;
            elasticCalc = ElasticCalculation;
            moveCalc = MoveCalculation;
            // Math.Round(DpiX / 96) * 5 replaces the default: 96 DPI gives 5 px, 192 DPI gives 10
            // px, and 144 DPI gives Math.Round(1.5) = 2, so 10 px. invokingParent must not be null
            // here.
            _dragTreshold = (int)Math.Round(invokingParent.CreateGraphics().DpiX / 96) * 5;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the target parent.
        /// </summary>
        public ITouchable Parent
        {
            get
            {
                return _targetParent;
            }
            set
            {
                // Every branch stores the value, null included, so the setter acts as a plain
                // assignment.
                if (value != null && value is ITouchable)
                {
                    _targetParent = value as ITouchable;
                }
                else
                {
                    if (value == null || value != _targetParent)
                    {
                        _targetParent = value as ITouchable;
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets the connected windows form handle.
        /// </summary>
        public Control InvokingParent
        {
            get
            {
                return _invokingParent;
            }
            set
            {
                if (value != _invokingParent)
                {
                    // A null value is ignored and the previous control stays.
                    if (value != null)
                    {
                        _invokingParent = value as Control;
                    }
                }
            }
        }

        public int DragTreshold
        {
            get
            {
                return _dragTreshold;
            }
            set
            {
                _dragTreshold = value;
            }
        }

        public int AnimationInterval
        {
            get
            {
                return _kineticAnimationInterval;
            }
            set
            {
                // Frame steps use the new value at once. A running timer keeps its old period
                // until a later Change restarts it.
                _kineticAnimationInterval = value;
            }
        }

        public float BrakingSpeed
        {
            get
            {
                return _brakingSpeed;
            }
            set
            {
                _brakingSpeed = value;
            }
        }

        public float MaxKineticVelocity
        {
            get
            {
                return _maxKineticVelocity;
            }
            set
            {
                _maxKineticVelocity = value;
            }
        }

        public int ElasticBoundReturnTime
        {
            get
            {
                return _boundElasticReturnTime;
            }
            set
            {
                // Clamped to at least the frame interval in effect now; for example, 10 with 40 ms
                // frames stores 40. Changing AnimationInterval later does not re-clamp it.
                if (value < _kineticAnimationInterval)
                {
                    _boundElasticReturnTime = _kineticAnimationInterval;
                }
                else
                {
                    _boundElasticReturnTime = value;
                }
            }
        }

        public bool KineticDragEnabled
        {
            get
            {
                return _kineticDragEnabled;
            }
            set
            {
                _kineticDragEnabled = value;
            }
        }

        public int MaxOverdragDistance
        {
            get
            {
                return _maxOverdragDistance;
            }
            set
            {
                _maxOverdragDistance = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Handles mouse down event.
        /// </summary>
        /// <param name="e">Status information of a mouse down event.</param>
        public void MouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            } //Fire only for left button interactions

            _mouseButtonDown = true;
            _kineticMoving = false;

            // Stops a running glide, so the press catches the content where it is.
            _kineticAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite);

            Parent.TouchAction(TouchEventType.TouchDown, e.X, e.Y, e.X, e.Y); //Trigger touch down event handling
            // Only a fresh gesture resets the press point and the direction buffers. The average
            // window is filled with the press point so it starts there instead of blending in
            // older points.
            if (!_dragging)
            {
                _mouseDownX = e.X;
                _mouseDownY = e.Y;
                ClearArray(_xMovingDirectionFilter);
                ClearArray(_yMovingDirectionFilter);
                FillArray(e);
            }

            _dragging = true;
            // The press point becomes the previous raw point for the first drag step.
            _timerLastX = e.X;
            _timerLastY = e.Y;
            //Start listen to mouse move events and to decide, whether it is a drag, or not.
        }

        /// <summary>
        /// Handles mouse move event.
        /// </summary>
        /// <param name="e">Status information of a mouse move event.</param>
        public void MouseMove(MouseEventArgs e)
        {
            // Only moves during a left press count. Hover moves and re-feeds after release are
            // ignored.
            if (!_mouseButtonDown)
            {
                return;
            }

            // The catch-up timer is stopped here and restarted at the end only if the average
            // still lags.
            _moveAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite);

            int _tmpX = e.X;
            int _tmpY = e.Y;

            Point smoothPoint;

            // While gliding the filters are bypassed, and the average window is filled with the
            // raw point.
            if (_kineticMoving)
            {
                FillArray(e);
                smoothPoint = new Point(e.X, e.Y);
            }
            else
            {
                // With window [10,10,10], a raw X of 19 gives [10,10,19] and average 13. Filter
                // may then hold the coordinate if the step's direction has not settled.
                e = GetAverage(e);
                smoothPoint = Filter(e); //Apply filters to throw away jiggering caused by too sensitive tounch sensor.
            }
            //Calculate delta if were dragging
            if (_dragging && !_startDeltaComputation)
            {
                // A drag starts only when the document is larger than the view on some axis.
                // Otherwise every press ends as a Tap on release, however far it moved.
                if (Parent.DocumentDimensions.Height > Parent.ViewDimensions.Height ||
                    Parent.DocumentDimensions.Width > Parent.ViewDimensions.Width)
                {
                    // Compared with the smoothed point, strictly greater than the threshold, on
                    // either axis alone.
                    if (Math.Abs(smoothPoint.X - _mouseDownX) > this.DragTreshold ||
                        Math.Abs(smoothPoint.Y - _mouseDownY) > this.DragTreshold)
                    {
                        _startDeltaComputation = true;
                        // The first step is measured from the previous raw point. The velocity
                        // history restarts from the current raw point and time, so samples from
                        // before the drag do not count.
                        _dragLastX = _timerLastX;
                        _dragLastY = _timerLastY;
                        ResetHistories(_tmpX, _tmpY, System.Environment.TickCount);
                    }
                }
            }

            if (_startDeltaComputation)
            {
                // The offset moves opposite to the finger: moving the finger right by 10 lowers
                // OffsetX by 10.
                int _horizontalDelta = Parent.OffsetX - (smoothPoint.X - _dragLastX);
                int _verticalDelta = Parent.OffsetY - (smoothPoint.Y - _dragLastY);

                //Don't let window to offset out from the bounds + overdrag constant.
                if (_horizontalDelta >= -this.MaxOverdragDistance && 
                    (_horizontalDelta + Parent.ViewDimensions.Width) <= Parent.DocumentDimensions.Width + this.MaxOverdragDistance)
                {
                    Parent.OffsetX = _horizontalDelta;
                }
                else
                {
                    // Otherwise the offset is pinned to the nearest limit of
                    // [-MaxOverdragDistance, document - view + MaxOverdragDistance]. For a 1000 px
                    // document, a 300 px view and 50 px of overdrag that range is [-50, 750], so
                    // 760 becomes 750.
                    if (_horizontalDelta < -this.MaxOverdragDistance)
                    {
                        Parent.OffsetX = -this.MaxOverdragDistance;
                    }
                    if (_horizontalDelta + Parent.ViewDimensions.Width > Parent.DocumentDimensions.Width + this.MaxOverdragDistance)
                    {
                        Parent.OffsetX = Parent.DocumentDimensions.Width - Parent.ViewDimensions.Width + this.MaxOverdragDistance;
                    }
                }

                if (_verticalDelta >= -this.MaxOverdragDistance && 
                    _verticalDelta + Parent.ViewDimensions.Height <= Parent.DocumentDimensions.Height + this.MaxOverdragDistance)
                {
                    Parent.OffsetY = _verticalDelta;
                }
                else
                {
                    if (_verticalDelta < -this.MaxOverdragDistance)
                    {
                        Parent.OffsetY = -this.MaxOverdragDistance;
                    }
                    if (_verticalDelta + Parent.ViewDimensions.Height > Parent.DocumentDimensions.Height + this.MaxOverdragDistance)
                    {
                        Parent.OffsetY = Parent.DocumentDimensions.Height - Parent.ViewDimensions.Height + this.MaxOverdragDistance;
                    }
                }

                // Reports the step from the previous to the current smoothed point, after the
                // offsets have changed.
                Parent.TouchAction(TouchEventType.Drag, _dragLastX, _dragLastY, smoothPoint.X, smoothPoint.Y); //Trigger dragging event handling

                _dragLastX = smoothPoint.X;
                _dragLastY = smoothPoint.Y;

                //Save last mouse move status for delta calculation.
                if (!_kineticMoving && this.KineticDragEnabled == true)
                {
                    // The history keeps raw, not smoothed, coordinates with their TickCount, so
                    // the glide speed follows the finger's actual motion.
                    PutIntoArray(_tmpX, _mouseMoveHistoryX, _mouseMoveHistoryX.Length);
                    PutIntoArray(_tmpY, _mouseMoveHistoryY, _mouseMoveHistoryY.Length);
                    PutIntoArray<long>(System.Environment.TickCount, _mouseMoveHistoryTime, _mouseMoveHistoryTime.Length);
                }
            }
            // Saved after the drag step, so a later drag start uses it as the previous raw point
            // and the catch-up timer re-feeds it.
            _timerLastX = _tmpX;
            _timerLastY = _tmpY;
            // While the window entries differ, the timer keeps re-feeding the last raw point:
            // [10,10,19] gives 13, then [10,19,19] gives 16, then [19,19,19] gives 19 and the
            // timer stops.
            if (!(IArrayEquals(_movingAverageFilterX) && IArrayEquals(_movingAverageFilterY)))
            {
                if (!_kineticMoving)
                {
                    _moveAnimationTimer.Change(0, AnimationInterval);
                }
            }
            
        }

        /// <summary>
        /// Calculates the estimated Velocity and performs kinetic inertial movement animation.
        /// </summary>
        /// <param name="e">Status information of a mouse up event.</param>
        public void MouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            } //Fire only for left button interactions

            // Filling the window with the release point marks the average as settled, so a running
            // catch-up timer stops on its next tick.
            FillArray(e);
            _mouseButtonDown = false;
            Parent.TouchAction(TouchEventType.TouchUp, e.X, e.Y, e.X, e.Y); //Trigger touch up event handling

            // No drag started, so the gesture is a tap from the press point to the release point.
            if (_dragging && !_startDeltaComputation)
            {
                Parent.TouchAction(TouchEventType.Tap, _mouseDownX, _mouseDownY, e.X, e.Y); //Trigger tap event handling
            }
            else if (_dragging && _startDeltaComputation)
            { //Compute the Velocity of inertial movement
                Parent.TouchAction(TouchEventType.DragComplete, _dragLastX, _dragLastY, e.X, e.Y); //Trigger dragComplete event handling
                if (this.KineticDragEnabled == true)
                {
                    // The velocity comes from the move history, and the glide timer then drives
                    // the offsets until the content comes to rest or a new press arrives.
                    ComputeKineticVelocity(out _kineticVelocityX, out _kineticVelocityY);
                    _kineticMoving = true;
                    _kineticAnimationTimer.Change(0, AnimationInterval);
                }
                else
                {
                    // Without gliding, an overdragged view springs back, but only if some axis has
                    // a nonzero return velocity.
                    if (ViewPortRequiresDrag())
                    {
                        CalculateReturnVelocity();
                        if (_returnVelocityX != 0 || _returnVelocityY != 0)
                        {
                            _elasticAnimationTimer.Change(0, AnimationInterval);
                        }
                    }
                }
            }
            // Reset here so the next MouseDown starts a fresh gesture.
            _startDeltaComputation = false;
            _dragging = false;
        }

        private bool ViewPortRequiresDrag()
        {
            // The view counts as in bounds when both offsets are 0 or more and, on each axis, the
            // document fits in the view or the view's far edge stays within the document. True
            // means the view is past an edge.
            if (Parent.OffsetX >= 0 && Parent.OffsetY >= 0 && 
               (Parent.DocumentDimensions.Width <= Parent.ViewDimensions.Width || 
                Parent.OffsetX + Parent.ViewDimensions.Width <= Parent.DocumentDimensions.Width) &&
               (Parent.DocumentDimensions.Height <= Parent.ViewDimensions.Height ||
                Parent.OffsetY + Parent.ViewDimensions.Height <= Parent.DocumentDimensions.Height))
            {
                return false;
            }
            return true;
        }

        private void ComputeKineticVelocity(out float x, out float y)
        {
            int _deltaX = 0;
            int _deltaY = 0;

            // Newest minus oldest sample over their time span, negated to follow the offset's
            // direction. X moving from 100 to 40 in 60 ms gives 60 / 60 = 1.0 px/ms.
            _deltaX = _mouseMoveHistoryX[_mouseMoveHistoryX.Length-1] - _mouseMoveHistoryX[0]; //Calculate the last and the cooresponding first of the coordinate deque
            _deltaY = _mouseMoveHistoryY[_mouseMoveHistoryY.Length - 1] - _mouseMoveHistoryY[0];
            long _deltaTime = _mouseMoveHistoryTime[_mouseMoveHistoryTime.Length - 1] - _mouseMoveHistoryTime[0];

            // Float division by a zero time span gives infinity, which the clamp turns into the
            // limit. If the distance is also zero it gives NaN, which passes the clamp and makes
            // AnimationCalculation stop.
            x = -(float)_deltaX / _deltaTime;
            if (x > MaxKineticVelocity)
            {
                x = MaxKineticVelocity;
            }
            else if (x < -MaxKineticVelocity)
            {
                x = -MaxKineticVelocity;
            }

            y = -(float)_deltaY / _deltaTime;
            if (y > MaxKineticVelocity)
            {
                y = MaxKineticVelocity;
            }
            else if (y < -MaxKineticVelocity)
            {
                y = -MaxKineticVelocity;
            }
        }

        private void PutIntoArray<T>(T x, T[] array, int length)
        {
            // Shifts every entry left and puts x last, dropping the oldest: [1,2,3] with 4 becomes
            // [2,3,4].
            for (int i = 0; i < length-1; i++)
            {
                array[i] = array[i + 1];
            }
            array[length-1] = x;
        }

        private void ClearArray(MovingDirection[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = MovingDirection.Zero;
            }
        }

        private void ResetHistories(int x, int y, long time)
        {
            // All slots get the same sample, so until enough new moves arrive the oldest entry is
            // the drag start.
            for (int i = 0; i < _mouseMoveHistoryX.Length; i++)
            {
                _mouseMoveHistoryX[i] = x;
                _mouseMoveHistoryY[i] = y;
                _mouseMoveHistoryTime[i] = time;
            }
        }

        private void FillArray(MouseEventArgs e)
        {
            for (int i = 0; i < this._movingAverageFilterX.Length; i++)
            {
                this._movingAverageFilterX[i] = e.X;
                this._movingAverageFilterY[i] = e.Y;
            }
        }

        private void CalculateReturnVelocity()
        {
            // Speed needed to cover the overdrag in ElasticBoundReturnTime ms. An OffsetX of -40
            // with 200 ms gives 0.2 px/ms, which is 8 px per 40 ms frame.
            if (Parent.OffsetX < 0)
            {
                _returnVelocityX = (float)(-Parent.OffsetX) / ElasticBoundReturnTime;
            }
            else if(Parent.DocumentDimensions.Width > Parent.ViewDimensions.Width && Parent.OffsetX+Parent.ViewDimensions.Width > Parent.DocumentDimensions.Width)
            {
                // A negative value that pulls the offset back to document width minus view width.
                _returnVelocityX = (float)(Parent.DocumentDimensions.Width - Parent.OffsetX - Parent.ViewDimensions.Width) / ElasticBoundReturnTime;
            }
            else
            {
                _returnVelocityX = 0f;
            }

            if (Parent.OffsetY < 0)
            {
                _returnVelocityY = (float)(-Parent.OffsetY) / ElasticBoundReturnTime;
            }
            else if(Parent.OffsetY+Parent.ViewDimensions.Height > Parent.DocumentDimensions.Height)
            {
                _returnVelocityY = (float)(Parent.DocumentDimensions.Height - Parent.OffsetY - Parent.ViewDimensions.Height) / ElasticBoundReturnTime;
            }
            else
            {
                _returnVelocityY = 0f;
            }

            // Clears the carried rounding remainders so a new return starts from whole pixels.
            _kineticVelocityOffsetX = 0f;
            _kineticVelocityOffsetY = 0f;
        }

        private MouseEventArgs GetAverage(MouseEventArgs e)
        {
            // With an empty window the point passes through unfiltered.
            if (_movingAverageFilterX != null && _movingAverageFilterY != null && _movingAverageFilterX.Length > 0 && _movingAverageFilterY.Length > 0)
            {
                PutIntoArray(e.X, _movingAverageFilterX, _movingAverageFilterX.Length);
                PutIntoArray(e.Y, _movingAverageFilterY, _movingAverageFilterY.Length);
                return new MouseEventArgs(e.Button, e.Clicks, GetAverage(_movingAverageFilterX), GetAverage(_movingAverageFilterY), e.Delta);
            }
            else
            {
                return e;
            }
            
        }

        private int GetAverage(int[] array)
        {
            int _average = 0;
            for (int i = 0; i < array.Length; i++)
            {
                _average += array[i];
            }
            // Integer division truncates: [10,10,19] sums to 39 and gives 13.
            return _average / array.Length;
        }

        private Point Filter(MouseEventArgs e)
        {
            bool _nothingIsMoving = true;
            bool _xDirectionSame = true;
            bool _yDirectionSame = true;
            int _deltaLastX = Math.Abs(_lastXPos - e.X);
            int _deltaLastY = Math.Abs(_lastYPos - e.Y);
            // Steps under _fakeMovingTreshold on both axes are treated as possible jitter. The
            // step's sign is written at the shared ring position, and an axis is accepted only if
            // its whole buffer holds one sign.
            if (_deltaLastX < _fakeMovingTreshold && _deltaLastY < _fakeMovingTreshold)
            {
                if (e.X > _lastXPos)
                {
                    _xMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Positive;
                }
                else if (e.X < _lastXPos)
                {
                    _xMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Negative;
                }
                else
                {
                    _xMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Zero;
                }

                if (e.Y > _lastYPos)
                {
                    _yMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Positive;
                }
                else if (e.Y < _lastYPos)
                {
                    _yMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Negative;
                }
                else
                {
                    _yMovingDirectionFilter[_xMovingDirectionFilterPos] = MovingDirection.Zero;
                }
                // If the buffer holds 5 Positive entries, a small step back writes one Negative,
                // the buffer no longer agrees, and X stays at its last accepted value until the
                // buffer agrees again. Zero counts as a sign too.
                for (int i = 0; i < _xMovingDirectionFilter.Length - 1; i++)
                {
                    if (_xDirectionSame == true)
                    {
                        if (_xMovingDirectionFilter[i] != _xMovingDirectionFilter[i + 1])
                        {
                            _xDirectionSame = false;
                        }
                    }

                    if (_yDirectionSame == true)
                    {
                        if (_yMovingDirectionFilter[i] != _yMovingDirectionFilter[i + 1])
                        {
                            _yDirectionSame = false;
                        }
                    }
                }
                // The Y buffer is written at the X position, so both buffers advance together.
                _xMovingDirectionFilterPos = (_xMovingDirectionFilterPos + 1) % _xMovingDirectionFilter.Length; //Move the circular buffer by one element
            }
            else
            {
                // A larger step on either axis is taken at once on both axes. Each buffer is
                // filled with that step's sign, so following small steps in the same direction
                // pass.
                if (e.X > _lastXPos)
                {
                    for (int i = 0; i < _xMovingDirectionFilter.Length; i++)
                    {
                        _xMovingDirectionFilter[i] = MovingDirection.Positive;
                    }
                }
                else if (e.X < _lastXPos)
                {
                    for (int i = 0; i < _xMovingDirectionFilter.Length; i++)
                    {
                        _xMovingDirectionFilter[i] = MovingDirection.Negative;
                    }
                }
                else
                {
                    for (int i = 0; i < _xMovingDirectionFilter.Length; i++)
                    {
                        _xMovingDirectionFilter[i] = MovingDirection.Zero;
                    }
                }
                if (e.Y > _lastYPos)
                {
                    for (int i = 0; i < _yMovingDirectionFilter.Length; i++)
                    {
                        _yMovingDirectionFilter[i] = MovingDirection.Positive;
                    }
                }
                else if (e.Y < _lastYPos)
                {
                    for (int i = 0; i < _yMovingDirectionFilter.Length; i++)
                    {
                        _yMovingDirectionFilter[i] = MovingDirection.Negative;
                    }
                }
                else
                {
                    for (int i = 0; i < _yMovingDirectionFilter.Length; i++)
                    {
                        _yMovingDirectionFilter[i] = MovingDirection.Zero;
                    }
                }
            }

            if (_xDirectionSame)
            {
                _lastXPos = e.X;
            }
            if (_yDirectionSame)
            {
                _lastYPos = e.Y;
            }
            // Returns the last accepted point, which keeps a held axis at its old value.
            return new Point(_lastXPos, _lastYPos);
        }

        private bool IArrayEquals(int[] array)
        {
            // True when every entry equals its neighbour, and also for a length of 0 or 1.
            for (int i = 0; i < array.Length-1; i++)
            {
                if (array[i] != array[i + 1])
                {
                    return false;
                }
            }
            return true;
        }

        //Performs the kinetic inertial movement
        private void AnimationCalculation()
        {
            // A NaN velocity, for example from a zero-length history span, ends the glide without
            // raising any event.
            if (Single.IsNaN(_kineticVelocityX) || Single.IsNaN(_kineticVelocityY))
            {
                _kineticMoving = false;
                _kineticAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }

            // Recomputed each frame from the current offsets, so the pull is zero while in bounds
            // and starts once the glide passes an edge.
            CalculateReturnVelocity();

            // Braking per frame: 0.005 × 40 = 0.2 px/ms with the defaults.
            float _brakingSpeed = this.BrakingSpeed * AnimationInterval;
            int _offsetX = 0;
            int _offsetY = 0;
            // The X share of the braking is b·|vx|/|v|, so both axes slow in proportion and the
            // glide keeps its direction. With vx 0.6, vy 0.8 and b 0.2, X loses 0.12 and Y loses
            // 0.16.
            float overdragAngle = (float)Math.Sqrt(_brakingSpeed * _brakingSpeed / (_kineticVelocityX * _kineticVelocityX + _kineticVelocityY*_kineticVelocityY) * (_kineticVelocityX * _kineticVelocityX));
            // The step is velocity plus return pull, times the frame, truncated. At 1.0 px/ms with
            // no pull and no Y motion, the steps run about 40, 32, 24, 16 and 8 px before the
            // glide stops.
            _offsetX = (int)((_kineticVelocityX + _returnVelocityX) * AnimationInterval);

            // Braking brings the speed toward zero without crossing it, and the return pull is
            // added in both branches.
            if (_kineticVelocityX > 0)
            {
                _kineticVelocityX -= overdragAngle - _returnVelocityX;
                if (_kineticVelocityX < 0)
                {
                    _kineticVelocityX = 0;
                }
            }
            else if (_kineticVelocityX < 0)
            {
                _kineticVelocityX += overdragAngle + _returnVelocityX;
                if (_kineticVelocityX > 0)
                {
                    _kineticVelocityX = 0;
                }
            }

            int horDelta = Parent.OffsetX + _offsetX;

            //Don't let window to scroll out from the bounds + overdrag constant.
            if (horDelta >= -this.MaxOverdragDistance && (horDelta + Parent.ViewDimensions.Width) <= Parent.DocumentDimensions.Width + this.MaxOverdragDistance)
            {
                Parent.OffsetX = horDelta;
            }
            else
            {
                // Reaching either limit pins the offset there and ends the glide on this axis.
                if (horDelta < -this.MaxOverdragDistance)
                {
                    Parent.OffsetX = -this.MaxOverdragDistance;
                }
                if (horDelta + Parent.ViewDimensions.Width > Parent.DocumentDimensions.Width + this.MaxOverdragDistance)
                {
                    Parent.OffsetX = Parent.DocumentDimensions.Width - Parent.ViewDimensions.Width + this.MaxOverdragDistance;
                }
                _kineticVelocityX = 0;
            }

            // Computed after vx has been updated, so once X has stopped, Y takes the whole
            // braking.
            float overdragOpp = (float)Math.Sqrt(_brakingSpeed * _brakingSpeed / (_kineticVelocityX * _kineticVelocityX + _kineticVelocityY*_kineticVelocityY) * (_kineticVelocityY * _kineticVelocityY));
            _offsetY = (int)((_kineticVelocityY + _returnVelocityY) * AnimationInterval);
            if (_kineticVelocityY > 0)
            {
                _kineticVelocityY -= overdragOpp - _returnVelocityY;
                if (_kineticVelocityY < 0)
                {
                    _kineticVelocityY = 0;
                }
            }
            else if (_kineticVelocityY < 0)
            {
                _kineticVelocityY += overdragOpp + _returnVelocityY;
                if (_kineticVelocityY > 0)
                {
                    _kineticVelocityY = 0;
                }
            }

            int verDelta = Parent.OffsetY + _offsetY;

            //Don't let window to scroll out from the bounds + overdrag constant.
            if (verDelta >= -this.MaxOverdragDistance && (verDelta + Parent.ViewDimensions.Height) <= Parent.DocumentDimensions.Height + this.MaxOverdragDistance)
            {
                Parent.OffsetY = verDelta;
            }
            else
            {
                if (verDelta < -this.MaxOverdragDistance)
                {
                    Parent.OffsetY = -this.MaxOverdragDistance;
                }
                if (verDelta + Parent.ViewDimensions.Height > Parent.DocumentDimensions.Height + this.MaxOverdragDistance)
                {
                    Parent.OffsetY = Parent.DocumentDimensions.Height - Parent.ViewDimensions.Height + this.MaxOverdragDistance;
                }
                _kineticVelocityY = 0;
            }

            // Both axes at rest: the glide stops and hands over to the elastic timer if the view
            // ended past an edge. Otherwise the end of the move is reported.
            if (_kineticVelocityX == 0 && _kineticVelocityY == 0) //If no velocity left
            {
                _kineticMoving = false;
                _kineticAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite); //Stop the timer
                if (ElasticBoundReturnTime > 0)
                {
                    CalculateReturnVelocity();
                    if (_returnVelocityX != 0 || _returnVelocityY != 0)
                    {
                        _elasticAnimationTimer.Change(0, AnimationInterval);
                    }
                    else
                    {
                        Parent.TouchAction(TouchEventType.KineticComplete, _timerLastX, _timerLastY, _timerLastX + _offsetX, _timerLastY + _offsetY); //Trigger KineticComplete event handling
                    }
                }
                else
                {
                    Parent.TouchAction(TouchEventType.KineticComplete, _timerLastX, _timerLastY, _timerLastX + _offsetX, _timerLastY + _offsetY); //Trigger KineticComplete event handling
                }
            }
            else //If still moving by inertia
            {
                Parent.TouchAction(TouchEventType.KineticMove, _timerLastX, _timerLastY, _timerLastX + _offsetX, _timerLastY + _offsetY); //Trigger KineticMove event handling
            }
            // The event coordinates are a virtual point that starts at the last raw pointer
            // position and advances by each frame's offset step.
            _timerLastX += _offsetX;
            _timerLastY += _offsetY;
        }

        //Restores gliding controls to its previous state.
        private void ElasticCalculation()
        {
            int _offsetX = 0;
            // Moves only an axis that is out of bounds, at the velocity fixed when the return
            // began.
            if (Parent.OffsetX < 0 || Parent.OffsetX+Parent.ViewDimensions.Width > Parent.DocumentDimensions.Width)
            {
                // Rounds the step and carries the remainder. An overdrag of -7 with 200 ms and 40
                // ms frames is 1.4 px per frame, giving steps 1, 2, 1, 2, 1.
                float cacheF = _returnVelocityX * AnimationInterval + _kineticVelocityOffsetX;
                _offsetX = (int)Math.Round(cacheF);
                _kineticVelocityOffsetX = cacheF - _offsetX;

                // A step that would cross the edge snaps the offset exactly onto it: 0 on the
                // left, document minus view on the right.
                if (_offsetX > 0 && (Parent.OffsetX + _offsetX) > 0)
                {
                    Parent.OffsetX = 0;
                }
                else if (_offsetX < 0 && (Parent.OffsetX + Parent.ViewDimensions.Width + _offsetX) < Parent.DocumentDimensions.Width)
                {
                    Parent.OffsetX = Parent.DocumentDimensions.Width - Parent.ViewDimensions.Width;
                }
                else
                {
                    Parent.OffsetX += _offsetX;
                }
            }

            int _offsetY = 0;
            if (Parent.OffsetY < 0 || Parent.OffsetY+Parent.ViewDimensions.Height > Parent.DocumentDimensions.Height)
            {
                float cacheF = _returnVelocityY * AnimationInterval + _kineticVelocityOffsetY;
                _offsetY = (int)Math.Round(cacheF);
                _kineticVelocityOffsetY = cacheF - _offsetY;

                if (_offsetY > 0 && (Parent.OffsetY + _offsetY) > 0)
                {
                    Parent.OffsetY = 0;
                }
                else if (_offsetY < 0 && (Parent.OffsetY + Parent.ViewDimensions.Height + _offsetY) < Parent.DocumentDimensions.Height)
                {
                    Parent.OffsetY = Parent.DocumentDimensions.Height - Parent.ViewDimensions.Height;
                }
                else
                {
                    Parent.OffsetY += _offsetY;
                }
            }

            // Once every axis is in bounds the timer stops and KineticComplete is raised. Until
            // then each frame raises KineticMove.
            if (!ViewPortRequiresDrag())
            {
                _elasticAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite);
                Parent.TouchAction(TouchEventType.KineticComplete, _timerLastX, _timerLastY, _timerLastX + _offsetX, _timerLastY + _offsetY);
            }
            else
            {
                Parent.TouchAction(TouchEventType.KineticMove, _timerLastX, _timerLastY, _timerLastX + _offsetX, _timerLastY + _offsetY);
            }
            _timerLastX += _offsetX;
            _timerLastY += _offsetY;
        }

        private void MoveCalculation()
        {
            // Catch-up tick: stops once the average window is settled. Otherwise it feeds the last
            // raw point back through MouseMove, which moves the smoothed point one window step
            // closer.
            if (IArrayEquals(_movingAverageFilterX) && IArrayEquals(_movingAverageFilterY))
            {
                _moveAnimationTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else
            {
                MouseMove(new MouseEventArgs(MouseButtons.Left, 0, _timerLastX, _timerLastY, 0));
            }
        }

        private void CallNextAnimationStep(Object state)
        {
            // Runs on a thread-pool thread and marshals the work onto the control's thread. Any
            // exception is dropped.
            try
            {
                (state as TouchHandler).InvokingParent.Invoke(moveCalc);
            }
            catch (Exception)
            { }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once. Only an explicit Dispose releases the timers; the finalizer just marks
            // the object disposed.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_kineticAnimationTimer != null)
                    {
                        _kineticAnimationTimer.Dispose();
                        _kineticAnimationTimer = null;
                    }
                    if (_elasticAnimationTimer != null)
                    {
                        _elasticAnimationTimer.Dispose();
                        _elasticAnimationTimer = null;
                    }
                    if (_moveAnimationTimer != null)
                    {
                        _moveAnimationTimer.Dispose();
                        _moveAnimationTimer = null;
                    }
                }

                _disposed = true;
            }
        }

        ~TouchHandler()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Parameterless delegate type for the timer work passed to Control.Invoke.
        /// </summary>
        public delegate void TimerCalculation();
    }
}
