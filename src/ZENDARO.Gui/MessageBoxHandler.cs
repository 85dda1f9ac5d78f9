/*
 * Wraps one themed message box. Callers set Text, Title, Buttons, AutoCloseDelay and
 * DefaultButton, then call ShowDialog. The constructor sets the fonts and colours once and calls
 * MessageBoxModal.Init. Show copies the properties onto the box on every call, so values carry
 * over between calls until changed. Show returns true after the box closes, and false when a show
 * is already in progress or the box throws NotSupportedException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui;
using EvreRex.MessageBox;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using MessageBox = EvreRex.MessageBox.MessageBox;

namespace ZENDARO.Gui
{
    public class MessageBoxHandler
    {
        private MessageBox _messageBox;
        private static object _msgBoxLock;

        public MessageBoxHandler()
        {
            _messageBox = new MessageBox
            {
                Theme = EvreRex.MessageBox.Theme.Transparent,
                FontButtons = new Font("Arial", 11, FontStyle.Bold),
                Font = new Font("Arial", 11, FontStyle.Regular),
                Opacity = 100,
                AutoSize = true,
                TextAlignment = StringAlignment.Center,
                TitleFont = new Font("Arial", 12, FontStyle.Bold)
            };
            _messageBox.ThemeColors.BackColor = Color.FromArgb(88, 88, 88);
            _messageBox.ThemeColors.ButtonColorNormal.Color1 = Color.FromArgb(210, 250, 226);
            _messageBox.ThemeColors.ButtonColorNormal.Color2 = Color.FromArgb(118, 149, 100);
            _messageBox.ThemeColors.ButtonColorNormal.Color3 = Color.FromArgb(118, 149, 100);
            _messageBox.ThemeColors.ButtonColorNormal.Color4 = Color.FromArgb(118, 149, 100);

            _messageBox.ThemeColors.ButtonColorSelected.Color1 = Color.FromArgb(250, 250, 250);
            _messageBox.ThemeColors.ButtonColorSelected.Color2 = Color.FromArgb(129, 128, 123);
            _messageBox.ThemeColors.ButtonColorSelected.Color3 = Color.FromArgb(129, 128, 123);
            _messageBox.ThemeColors.ButtonColorSelected.Color4 = Color.FromArgb(129, 128, 123);
            _messageBox.ThemeColors.GradientFillFromColor = Color.FromArgb(88, 88, 88);
            _messageBox.ThemeColors.GradientFillToColor = Color.FromArgb(88, 88, 88);
            MessageBoxModal.Init();
            _msgBoxLock = new object();
        }

        public string Text { get; set; }
        public string Title { get; set; }
        public string[] Buttons { get; set; }
        public int AutoCloseDelay { get; set; }
        public int DefaultButton { get; set; }

        /// <summary>
        /// Reads from the underlying box, so it holds the result of the last completed show.
        /// </summary>
        public int ClickedButtonIndex { get{ return _messageBox.ClickedButtonIndex;} }

        public bool ShowDialog(Control ctrl)
        {
            // Monitor locks are re-entrant, so a nested call on the same thread gets past this
            // lock and is turned away by the _counter check in Show.
            lock (_msgBoxLock)
            {
                return Show(ctrl);
            }
        }

        private int _counter;

        [CrossThreadMethod]
        private bool Show(Control ctrl)
        {
            // A nonzero counter means a box is already showing, so the call returns false without
            // showing anything.
            if (_counter != 0)
                return false;
            // The saved value, 0 at this point, is restored if the box throws
            // NotSupportedException, so later calls are not blocked.
            var stayCount = _counter;
            try
            {
                _counter++;
                _messageBox.Text = Text;
                _messageBox.Title = Title;
                _messageBox.Buttons = Buttons;
                _messageBox.AutoCloseDelay = AutoCloseDelay;
                _messageBox.DefaultButton = DefaultButton;
                // Blocks until the box closes; the counter is lowered only after this returns.
                _messageBox.ShowDialog(ctrl);
                _counter--;


                // The owner control is repainted after the box closes, except in the MenuVIP
                // application mode.
                if (Main_Gui.AppMode != ApplicationMenus.MenuVIP)
                {
                    ctrl.Refresh();
                }
                return true;
            }
            catch (NotSupportedException)
            {
                _counter = stayCount;
                return false;
            }
        }
    }
}
