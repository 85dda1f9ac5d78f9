/*
 * A small fixed dialog form that paints a remote-mode notice. On Escape, or when CloseRemoteDialog
 * is called, it closes itself, switches the system control view out of remote and sets the main
 * GUI back to normal view mode. IsRemote follows form focus: Activated sets it true and Deactivate
 * sets it false. Every key that reaches the dialog is marked handled, so only Escape has an
 * effect.
 */
using System.ComponentModel;
using OpenNETCF.Windows.Forms;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    public class RemoteModeDialog : BaseDialogs
    {
        #region private
        private bool _remoteState;

        /// <summary>
        /// reference of the main form
        /// </summary>
        private readonly Main_Gui _gui;
        #endregion 
        #region  constructor
        public RemoteModeDialog(Main_Gui form)
        {
            InitializeComponent();
            // Kept so the main GUI's view mode can be switched back when remote mode ends.
            _gui = form;
        }
        #endregion
        #region attributes

        private System.ComponentModel.IContainer components;

        private readonly object _lockObj = new object();

        private ZENDARO.VnaGui.View.ISystemControl SystemControlView
        {
            get
            {
                // Looked up from the service factory on every access rather than cached.
                return ZENDARO.Builder.ServiceFactory.GetInstance().GetView();
            }
        }

        public bool IsRemote
        {
            get { return _remoteState; }
        }

        #endregion

        #region Code Implementation

        #region Event

        private void RemoteModeDialogPaint(object sender,
                                       PaintEventArgs e)
        {
            System.Drawing.Graphics graphics = e.Graphics;
            // Drawn in black with the form's Arial 20 font at (30, 2) on each paint.
            graphics.DrawString("Remote (press ESC for Local)", Font,
                                new System.Drawing.SolidBrush(
                                    System.Drawing.Color.Black),
                                30, 2);
        }

        #endregion

        #region response to Key Pressed

        private void RemoteModeDialogDeactivate(object sender, System.EventArgs e)
        {
            _remoteState = false;
        }

        private void RemoteModeDialogActivated(object sender, System.EventArgs e)
        {
            _remoteState = true;
        }

        protected override void BaseDialogsKeyDown(object sender,
                                                   KeyEventArgs e)
        {
            lock (_lockObj)
            {
                //Response to  key press
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        CloseRemoteDialog();

                        break;
                    default:
                        break;
                }
            }
            // Set for every key, not only Escape, so no key press leaves the dialog unhandled.
            e.Handled = true;
        }

        #endregion
        internal void CloseRemoteDialog()
        {
            // Close runs first, then the view and the GUI are switched back, and the two steps
            // always run together.
            Close();
            ExitRemoteMode();

        }
        private void ExitRemoteMode()
        {
            // Both arguments are false, and the view leaves remote before the GUI's view mode is
            // reset to Normal.
            SystemControlView.Remote(false, false);
            _gui.UpdateViewMode(ViewMode.Normal);
        }

        #region  overrides
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Compact Framework

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(510, 39);
            Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Location = new System.Drawing.Point(0, 0);
            Name = "RemoteModeDialog";
            Deactivate += new System.EventHandler(RemoteModeDialogDeactivate);
            Paint += new System.Windows.Forms.PaintEventHandler(RemoteModeDialogPaint);
            Activated += new System.EventHandler(RemoteModeDialogActivated);
            ResumeLayout(false);
        }
        #endregion
        #endregion

    }
}
