namespace ZENDARO.Gui.Common.Components.WaitingBar
{
    using System.Windows.Forms;

    /// <summary>
    /// Represents a Waiting Bar Control
    /// </summary>
    public partial class WaitingBarControl : UserControl
    {        
        /// <summary>
        /// Initializes a new instance of the <see cref="WaitingBarControl" /> class.
        /// </summary>
        public WaitingBarControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        public void Start()
        {
            // The animation runs until Stop is called. WaitingBarEx starts it after adding the
            // control to the parent.
            this.waitingBar1.AnimationStart();
        }

        /// <summary>
        /// Stop this instance.
        /// </summary>
        public void Stop()
        {
            this.waitingBar1.AnimationStop();
        }

        /// <summary>
        /// Updates the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void UpdateMessage(string message)
        {
            this.waitingBar1.Text = message;
            // Repaints immediately so the new text appears without waiting for a queued paint.
            this.waitingBar1.Refresh();
        }
    }
}
