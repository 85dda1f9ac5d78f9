namespace ZENDARO.Gui.Common.Components.WaitingBar
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a WaitingBar
    /// </summary>
    public class WaitingBarEx
    {        
        /// <summary>
        /// Remembered so End can detach the bar from this control and re-enable it.
        /// </summary>
        private Control _parent;
        /// <summary>
        /// One bar instance is reused for every Show call.
        /// </summary>
        private readonly WaitingBarControl _waitingBar;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitingBarEx" /> class.
        /// </summary>
        public WaitingBarEx()
        {
            _waitingBar = new WaitingBarControl();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="WaitingBarEx" /> is actived.
        /// </summary>
        /// <value>
        /// <c>true</c> if actived; otherwise, <c>false</c>.
        /// </value>
        public bool Actived { get; private set; }

        /// <summary>
        /// Shows the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public void Show(Control parent)
        {
            // A null parent is ignored, and Actived is left unchanged.
            if (parent == null)
            {
                return;
            }
            // Showing again while active first ends on the old parent, so the old parent is
            // re-enabled before the bar moves to the new one.
            if (this.Actived)
            {
                this.End();
            }

            // The bar is centred in the parent. At design size 291x84 on a 480x640 parent, it
            // lands at (95, 278), because of integer halving.
            _parent = parent;

            // セットの前面中央に配置
            _waitingBar.Location = new Point(parent.Width / 2 - _waitingBar.Width / 2, parent.Height / 2 - _waitingBar.Height / 2);

            _parent.Controls.Add(_waitingBar);
            _waitingBar.Start();
            _waitingBar.BringToFront();

            // Disabling the parent blocks input while busy. Refresh paints at once instead of
            // waiting for a queued paint.
            _parent.Enabled = false;
            _parent.Refresh();

            this.Actived = true;
        }

        /// <summary>
        /// Updates the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void UpdateMessage(string message)
        {
            _waitingBar.UpdateMessage(message);
        }

        /// <summary>
        /// Ends the waiting bar.
        /// </summary>
        public void End()
        {
            if (this.Actived)
            {
                _waitingBar.Stop();
                // The parent is re-enabled and focused only while the bar is still among its
                // children.
                if (_parent != null && _parent.Controls.Contains(_waitingBar))
                {
                    _parent.Controls.Remove(_waitingBar);
                    _parent.Enabled = true;
                    _parent.Refresh();
                    _parent.Focus();
                }
                // Cleared whether or not the parent was restored.
                this.Actived = false;
            }
        }
    }
}
