/*
 * Shows an LCD brightness control filling a dialog without a menu, and decides for each key
 * whether to close, undo or pass the key on. Activation binds the control and then records its
 * brightness level. Enter closes with the current level. Escape writes the recorded level back
 * before closing. Up, Down, F4 and F5 are not interpreted here: they go unchanged to the
 * brightness control's own key handler and are then marked handled.
 */
using System.Text;
using ZENDARO.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Menus;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.Systems;
using ZENDARO.Common.Events;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Common.Exceptions;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// encapsulate the brightness control 
    /// is used as the brightness dialog
    /// </summary>
    public class BrightnessWindow : DialogBaseControl
    {
        #region private

        private readonly LCDBrightnessControl _brightnessCtrl;
        /// <summary>
        /// Level read right after binding on each activation. Escape assigns it back, so any
        /// adjustment made while the dialog was open is discarded.
        /// </summary>
        private int _savedBrightness;

        #endregion

        #region attributes


        private readonly object _lockObj = new object();

        #endregion

        #region constract

        public BrightnessWindow()
        {
            InitializeComponent();

            //update language
            Title = ResourceManager.Instance.GetString("Brightness");


            //add the brightness control to this window
            _brightnessCtrl = new LCDBrightnessControl
                                  {
                                      Dock = DockStyle.Fill
                                  };
            AddControl(_brightnessCtrl);

            MenuVisible = false;
            //set the default message
            DefaultMessage = "DefaultDialogEnterESCMessage";
        }

        #endregion

        #region code implementation

        #region init

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "BrightnessWindow";
            Size = new System.Drawing.Size(500, 450);
            ResumeLayout(false);

        }

        #endregion

        #region Active and deActive

        internal override void OnActivation()
        {
            // The base activation runs first, then the control is bound, and only then is the
            // level read, so the saved value is the one the bound control reports.
            base.OnActivation();

            //bind brightness control
            _brightnessCtrl.BindView();

            //_savedBrightness is needed to check if there is any change
            //in the brightness level when this dialog opens
            _savedBrightness = _brightnessCtrl.BrightnessLevel;

        }

        #endregion

        #region response to the key pressed

        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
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
                            _brightnessCtrl.BrightnessLevel = _savedBrightness;
                            OnEscapeKeyPressed();
              
                            break;
                        }
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.F4:
                    case Keys.F5:
                        {
                            // The same sender and event args are passed on, so the brightness
                            // control sees the original key. Handled is still set to true below,
                            // whatever the control does with it.
                            _brightnessCtrl.LCDBrightnessControlKeyDown(sender, e);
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

        #endregion
    }
}
