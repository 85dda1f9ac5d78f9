using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common.Events;
using ZENDARO.Builder;

namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
    /// <summary>
    /// Shortcut button.
    /// </summary>
    public class ShortcutButton : EvreRex.TransparentControls.TPictureBox
    {
        #region Fields

        /// <summary>
        /// X at MouseDown, compared with the X at MouseUp to tell a swipe from a tap.
        /// </summary>
        private int _mouseDownX;
        /// <summary>
        /// True while a hold is being timed. Clearing it is the only way the wait in StartTimer is
        /// cancelled.
        /// </summary>
        private bool _isTimerStarted;
        /// <summary>
        /// Set when a hold fired, so the release that follows produces no click or swipe.
        /// </summary>
        private bool _pressAndHoldActivated;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when the menu button clicked event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> ButtonClickedEvent;

        /// <summary>
        /// Occurs when the menu button press and hold event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> ButtonPressHoldEvent;

        /// <summary>
        /// Occurs when the menu button moved foward event.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> ButtonMovedFowardEvent;

        /// <summary>
        /// Occurs when the menu button moved backward event.
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> ButtonMovedBackwardEvent;

        #endregion Events

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public ShortcutButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start timer.
        /// </summary>
        private void TimerStart()
        {
            // A second MouseDown before release does not start another wait.
            if (_isTimerStarted)
            {
                return;
            }

            _isTimerStarted = true;
            StartTimer(TimerTick);
        }

        /// <summary>
        /// Stop timer.
        /// </summary>
        private void TimerStop()
        {
            if (!_isTimerStarted)
            {
                return;
            }

            // Does not stop the waiting loop directly. StartTimer sees the cleared flag at its
            // next 30 ms check and exits without calling doWork.
            _isTimerStarted = false;
        }

        /// <summary>
        /// Start the timer.
        /// </summary>
        /// <param name="doWork">Work to do.</param>
        [Async]
        void StartTimer(Action doWork)
        {
            // Polls every 30 ms for up to 40 steps, so a hold fires after about 1.2 seconds.
            // Releasing sooner ends the loop within one step, and the do-while always sleeps at
            // least once.
            int hold = 0;
            do
            {
                Thread.Sleep(30);
                hold++;
            } while (_isTimerStarted && hold < 40);

            if (_isTimerStarted && hold >= 40)
            {
                doWork();
            }
        }

        [CrossThreadMethod]
        void TimerTick()
        {
            // The wait can end after the button is disposed; no event is raised then.
            if (IsDisposed)
            {
                return;
            }
            // Rechecked because a release between the end of the wait and this call clears the
            // flag, and then no hold is reported.
            if (_isTimerStarted)
            {
                TimerStop();
                OnButtonPressHoldEvent(new TwoParamEventArgs<int, int>(Row, Column));
            }
        }

        #endregion Methods
        #region Event Handling

        /// <summary>
        /// Occurs when the shortcut button press and hold event
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonPressHoldEvent(TwoParamEventArgs<int, int> e)
        {
            // Set before the handlers run, so the coming MouseUp is swallowed.
            _pressAndHoldActivated = true;
            EventHandler<TwoParamEventArgs<int, int>> buttonPressHoldEvent = ButtonPressHoldEvent;
            if (buttonPressHoldEvent != null)
            {
                buttonPressHoldEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when the shortcut button click event
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonClickedEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> buttonClickedEvent = ButtonClickedEvent;
            if (buttonClickedEvent != null)
            {
                buttonClickedEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when the shortcut button moved foward event
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonMovedFowardEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> buttonMovedFowardEvent = ButtonMovedFowardEvent;
            if (buttonMovedFowardEvent != null)
            {
                buttonMovedFowardEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when the shortcut button moved backward event
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        public void OnButtonMovedBackwardEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> buttonMovedBackwardEvent = ButtonMovedBackwardEvent;
            if (buttonMovedBackwardEvent != null)
            {
                buttonMovedBackwardEvent(this, e);
            }
        }

        /// <summary>
        /// Shortcut button mouse down event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
        private void ShortcutButtonMouseDown(object sender, MouseEventArgs e)
        {
            TimerStart();
            _mouseDownX = e.X;
        }

        /// <summary>
        /// Shortcut button mouse up event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs" /> instance containing the event data.</param>
        private void ShortcutButtonMouseUp(object sender, MouseEventArgs e)
        {
            // Stopped first so a hold cannot fire after the finger is lifted.
            TimerStop();

            int x = e.X;
            // Only horizontal travel counts, and it must exceed 20 pixels. Down at 100 and up at
            // 70 is a backward swipe; up at 85, or travel of exactly 20, is a click.
            bool swipe = Math.Abs(_mouseDownX - x) > 20;

            // After a hold, this release only clears the flag and reports nothing.
            if (_pressAndHoldActivated)
            {
                _pressAndHoldActivated = false;
                return;
            }

            if (swipe)
            {
                // Leftward movement is backward, rightward is forward.
                if (_mouseDownX > x)
                {
                    OnButtonMovedBackwardEvent(new TwoParamEventArgs<int, int>(Row, Column));
                }
                else
                {
                    OnButtonMovedFowardEvent(new TwoParamEventArgs<int, int>(Row, Column));
                }
            }
            else
            {
                OnButtonClickedEvent(new TwoParamEventArgs<int, int>(Row, Column));
            }
        }

        #endregion Event Handling

        protected override void Dispose(bool disposing)
        {
            // Clearing the flag ends any pending hold wait without raising an event.
            TimerStop();

            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the row location.
        /// </summary>
        /// <value>The row number.</value>
        public int Row { get; set; }

        /// <summary>
        /// Gets or sets the column location.
        /// </summary>
        /// <value>The column number.</value>
        public int Column { get; set; }

        #endregion Properties
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "ShortcutButton";
            MouseDown += ShortcutButtonMouseDown;
            MouseUp += ShortcutButtonMouseUp;
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
