/*
 * Hosts a volume control in a dialog without a menu and turns key presses into volume changes or
 * closing. Each activation records the current volume and binds the control's view, and
 * deactivation unbinds it. Up or F4 raises the volume by one step, and Down or F5 lowers it by
 * one. Enter closes and keeps the new volume. Escape first writes the recorded volume back, so
 * leaving with Escape undoes every change made since the dialog opened.
 */
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.Systems;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    public class AudioControl : DialogBaseControl
    {
        #region attributes

        #region private

        /// <summary>
        /// Docked to the top and added once in the constructor, so it lives as long as the dialog
        /// and is only bound and unbound on each activation.
        /// </summary>
        private readonly VolumeControl _volumeCtrl;
        private readonly object _lockObj = new object();
        /// <summary>
        /// Volume read at activation and assigned back on Escape. Example: opened at 5, raised
        /// twice to 7, then Escape sets it back to 5.
        /// </summary>
        private int _savedVolume;

        #endregion

        #endregion

        #region construct

        public AudioControl()
        {
            InitializeComponent();

            //update language
            Title = ResourceManager.Instance.GetString("Audio");

            //encapsulate the volume control
            _volumeCtrl = new VolumeControl
                              {
                                  Dock = DockStyle.Top
                              };
            AddControl(_volumeCtrl);

            DefaultMessage = "DefaultDialogEnterESCMessage";

            //no menu control
            MenuVisible = false;
        }

        #endregion

        #region code implementation

        #region init

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "AudioControl";
            Size = new System.Drawing.Size(500, 450);
            ResumeLayout(false);
        }

        #endregion

        #region response to M&S

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Only the default branch clears this, so any key not listed leaves Handled unchanged
            // and can still reach other handlers.
            bool keyHandled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        {
                            OnEscapeKeyPressed();
                            break;
                        }
                    case Keys.Escape:
                        {
                            _volumeCtrl.Volume = _savedVolume;
                            OnEscapeKeyPressed();
                            break;
                        }
                    case Keys.Up:
                    case Keys.F4:
                        {
                            _volumeCtrl.Volume += 1;
                            break;
                        }

                    case Keys.Down:
                    case Keys.F5:
                        {
                            _volumeCtrl.Volume -= 1;
                            break;
                        }

                    default:
                        keyHandled = false;
                        break;
                }
            }
            if (keyHandled)
            {
                e.Handled = true;
            }
        }

        #endregion

        #region active and deactive

        internal override void OnActivation()
        {
            base.OnActivation();

            //Update language
            Title = ResourceManager.Instance.GetString("Audio");

            DefaultMessage = "DefaultDialogEnterESCMessage";

            // Read before BindView, so Escape restores the value the control reported just before
            // binding.
            _savedVolume = _volumeCtrl.Volume;
            _volumeCtrl.BindView();
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();

            _volumeCtrl.UnBindView();
        }

        #endregion

        #endregion
    }
}
