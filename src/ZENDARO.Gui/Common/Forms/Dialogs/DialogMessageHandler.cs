using System.Threading;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    internal class DialogMessageHandler
    {
        #region Instance

        private static DialogMessageHandler _instance;

        private DialogBaseControl _currentDialog;
        public static DialogMessageHandler Instance()
        {
            return _instance ?? (_instance = new DialogMessageHandler());
        }

        public void Dispose()
        {
            if (_currentDialog != null)
            {
                _currentDialog.EscapeKeyPressedEvent -= CurrentDialog_EscapeKeyPressedEvent;
            }
            _currentDialog = null;
        }

        #endregion
        #region Properties
        public DialogBaseControl CurrentDialog
        {
            get { return _currentDialog; }
            set 
            {
                // Unhook the previous dialog first, so its Escape key no longer resets the new
                // dialog's messages.
                if (_currentDialog != null)
                {
                    _currentDialog.EscapeKeyPressedEvent -= CurrentDialog_EscapeKeyPressedEvent;
                }

                _currentDialog = value; 

                if (_currentDialog != null)
                {
                    _currentDialog.EscapeKeyPressedEvent += CurrentDialog_EscapeKeyPressedEvent;
                }

            }
        }

        #endregion

        /// <summary>
        /// Escape shows the default at once but leaves any running countdown going, which shows it
        /// again when it ends.
        /// </summary>
        void CurrentDialog_EscapeKeyPressedEvent(object sender, System.EventArgs e)
        {
            SetDefaultMessage();
        }

        #region MsgCenter(s)

        public bool ShowMessage(MessageEventArg messageArg)
        {
            // With no dialog open, the message is dropped and false is returned.
            if (CurrentDialog == null) return false;
            ShowMessage(messageArg.ToString(true));

            if (messageArg.DisplayMode == DisplayModeEnum.Transient) // process counter
            {
                // Only one countdown runs at a time; later Transient messages only restart it.
                if (_defaultMessagePending) // autodisplay filtering
                {
                    _restartCounter = true;
                }
                else
                {
                    _defaultMessagePending = true;
                    RevertToDefaultMessage();
                }
            }
            return true;
        }

        private bool _defaultMessagePending;

        private bool _restartCounter;

        private int _counter;

        [Async]
        private void RevertToDefaultMessage()
        {
            // Counts whole quiet seconds. A restart request is seen after the next sleep and sets
            // the count back to zero, so the default returns three to four seconds after the last
            // Transient message. For example, with messages at 0 s and 2.5 s the flag is seen at 3 s
            // and the default shows at 6 s.
            _counter = 0;
            do
            {
                Thread.Sleep(1000);
                if (_restartCounter)
                {
                    _restartCounter = false;
                    _counter = 0;
                }
                else
                {
                    _counter++;
                }

            } while (_counter<3);
            SetDefaultMessage();
            // Cleared only after the default is shown, so the next Transient message starts a new
            // countdown.
            _defaultMessagePending = false;
        }

        [CrossThreadMethod]
        public bool ShowMessage(string message)
        {
            if (CurrentDialog == null) return false;

            CurrentDialog.ShowMessage(message);

            return true;
        }

        public bool ShowMessage(string message, DisplayModeEnum mode)
        {
            if (CurrentDialog == null) return false;
            ShowMessage(message);
            if (mode == DisplayModeEnum.Transient) // process counter
            {
                if (_defaultMessagePending) // autodisplay filtering
                {
                    _restartCounter = true;
                }
                else
                {
                    _defaultMessagePending = true;
                    RevertToDefaultMessage();
                }
            }
            return true;
        }

        [CrossThreadMethod]
        private void SetDefaultMessage()
        {
            if (CurrentDialog == null) return;
            CurrentDialog.ShowDefaultMessage();

        }

        #endregion

    }
}
