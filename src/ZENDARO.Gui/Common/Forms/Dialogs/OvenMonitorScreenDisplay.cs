using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// The oven monitor screen: the user ID of an oven control request in large text on a field
    /// coloured by the request's state (DialogsManager passes green for oven control successful,
    /// red for failed, dark gray for oven not controlled). DialogsManager opens it on a request
    /// and calls UpdateDisplay again while it is shown.
    /// </summary>
    public class OvenMonitorScreenDisplay : DialogBaseControl
    {
        private readonly Label _userIdLabel;

        public OvenMonitorScreenDisplay()
        {
            SuspendLayout();
            _userIdLabel = new Label
                           {
                               Name = "UserIdLabel",
                               Dock = DockStyle.Fill,
                               TextAlign = ContentAlignment.MiddleCenter,
                               Font = new Font("Arial", 36F, FontStyle.Bold),
                               ForeColor = Color.White,
                               BackColor = Color.DarkGray
                           };
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "OvenMonitorScreenDisplay";
            Size = new Size(600, 360);
            MenuVisible = false;
            ResumeLayout(false);
        }

        /// <summary>
        /// Shows the user ID on the given colour.
        /// </summary>
        public void UpdateDisplay(string userId, Color color)
        {
            _userIdLabel.Text = userId;
            _userIdLabel.BackColor = color;
        }

        internal override void OnActivation()
        {
            base.OnActivation();
            Title = ResourceManager.Instance.GetString("OvenMonitor");
            AddControl(_userIdLabel);
        }

        internal override void OnDeactivation()
        {
            RemoveControl(_userIdLabel);
            base.OnDeactivation();
        }
    }
}
