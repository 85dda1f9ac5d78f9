/*
 * Drives one MessageBoxControl as an overlay that blocks its parent control. Show copies Title,
 * Text, PlayAlert and the level colour into it, sizes and centres it, adds it on top of the parent
 * and disables the parent. End waits until at least five seconds have passed since Show, then
 * removes the box and re-enables the parent. While the box is shown, setting Text or MessageLevel
 * updates it at once, whereas Title is read only at Show.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.MessageBox;
using System;

namespace ZENDARO.Gui.Common.Components.MessageBox
{
    public class MessageBoxEx
    {
        private DateTime _showTime;
        private readonly MessageBoxControl _msgBox;
        private bool _actived;
        private string _message;
        private Control _parent;
        private MessageLevel _level;

        public MessageBoxEx()
        {
            _msgBox = new MessageBoxControl();
            _level = MessageLevel.Level3;
        }


        public string Title
        {
            get;
            set;
        }

        public string Text
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
                if (_actived)
                {
                    _msgBox.Message = value;
                }
            }
        }

        public bool PlayAlert
        {
            get;
            set;
        }

        public bool Actived
        {
            get
            {
                return _actived;
            }
        }

        public MessageLevel MessageLevel
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                if (_actived)
                {
                    UpdateBackColorByLevel();
                }
            }
        }

        /// <summary>
        /// A null parent returns without touching any state. The box is sized and positioned before
        /// it is added. The parent is disabled and refreshed so it takes no input and repaints with
        /// the box immediately. _showTime starts the minimum display period that End enforces.
        /// </summary>
        public void Show(Control parent)
        {
            if (parent == null)
            {
                return;
            }

            _msgBox.Title = Title;
            _msgBox.Message = Text;
            _msgBox.PlayAlertSound = PlayAlert;
            UpdateBackColorByLevel();
            _parent = parent;
            _msgBox.BeginShow();
            _parent.Controls.Add(_msgBox);
            _msgBox.BringToFront();
            _parent.Enabled = false;
            _parent.Refresh();
            _actived = true;
            _showTime = DateTime.Now;
        }

        /// <summary>
        /// Blocks the calling thread in 500 ms sleeps until 5000 ms have passed since Show. Called
        /// 1.2 s after Show, it sleeps eight times and returns at about 5.2 s. The parent is
        /// re-enabled only if it still contains the box, but the inactive state is set either way.
        /// </summary>
        public void End()
        {
            if (_actived)
            {
                PlayAlert = false;
                TimeSpan diff = DateTime.Now.Subtract(_showTime);
                while (diff.TotalMilliseconds < 5000)
                {
                    Thread.Sleep(500);
                    diff = DateTime.Now.Subtract(_showTime);
                }

                if (_parent != null)
                {
                    if (_parent.Controls.Contains(_msgBox))
                    {
                        _parent.Controls.Remove(_msgBox);
                        _parent.Enabled = true;
                        _parent.Refresh();
                        _parent.Focus();
                    }
                }

                _actived = false;
            }
            
        }

        #region Auxiliar Methods

        /// <summary>
        /// Level1 gives red, Level2 goldenrod, and every other level, including the constructor's
        /// Level3, the same grey the designer gives the panel.
        /// </summary>
        private void UpdateBackColorByLevel()
        {
            switch (MessageLevel)
            {
                case MessageLevel.Level1:
                    _msgBox.ControlColor = Color.Red;
                    break;
                case MessageLevel.Level2:
                    _msgBox.ControlColor = Color.Goldenrod;
                    break;
                default:
                    _msgBox.ControlColor = Color.FromArgb(201,201,201);
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Because an active box is ended first, disposing it can block for the rest of End's
        /// five-second wait.
        /// </summary>
        internal void Dispose()
        {
            if (_msgBox != null)
            {
                if (_actived)
                {
                    End();
                }
                _msgBox.Dispose();
            }
        }
    }
}
