// Replaces the missing vendor control library EvreRex.MessageBox with the members the GUI calls:
// the touch message box that shows a title, a text and a row of buttons and tells which button
// was tapped.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.MessageBox
{
    /// <summary>
    /// A touch message box. Set Title, Text and Buttons, call ShowDialog, then read
    /// ClickedButtonIndex: the index in Buttons of the button tapped. DefaultButton is the button
    /// selected when the box opens (Enter taps it) and the one taken when AutoCloseDelay seconds
    /// pass without a tap; an AutoCloseDelay of 0 waits for a tap.
    /// </summary>
    public class MessageBox : Component
    {
        private readonly ThemeColors _themeColors = new ThemeColors();
        private Theme _theme;

        public MessageBox()
        {
            Title = string.Empty;
            Text = string.Empty;
            Buttons = new[] { "OK" };
            ClickedButtonIndex = -1;
            Opacity = 100;
            TextAlignment = StringAlignment.Center;
            Font = new Font("Arial", 10f, FontStyle.Regular);
            FontButtons = new Font("Arial", 10f, FontStyle.Bold);
            TitleFont = new Font("Arial", 11f, FontStyle.Bold);
            Theme = Theme.Metal_Cool;
        }

        public string Title { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// The captions of the buttons, left to right.
        /// </summary>
        public string[] Buttons { get; set; }

        /// <summary>
        /// Index of the button selected when the box opens and taken on auto close.
        /// </summary>
        public int DefaultButton { get; set; }

        /// <summary>
        /// Seconds after which the box closes by itself with DefaultButton; 0 waits for a tap.
        /// </summary>
        public int AutoCloseDelay { get; set; }

        /// <summary>
        /// Index in Buttons of the button that closed the last ShowDialog; -1 before the first.
        /// </summary>
        public int ClickedButtonIndex { get; internal set; }

        /// <summary>
        /// Loads the colour preset of the theme into ThemeColors (Custom keeps them).
        /// </summary>
        public Theme Theme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                _themeColors.Apply(value);
            }
        }

        public ThemeColors ThemeColors
        {
            get { return _themeColors; }
        }

        public Font Font { get; set; }

        public Font FontButtons { get; set; }

        public Font TitleFont { get; set; }

        /// <summary>
        /// Opacity of the box in percent.
        /// </summary>
        public int Opacity { get; set; }

        /// <summary>
        /// When set, the box is as high as its title and text need (up to the screen height);
        /// otherwise it keeps a fixed height and the text is cut.
        /// </summary>
        public bool AutoSize { get; set; }

        /// <summary>
        /// Horizontal alignment of the text.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }

        /// <summary>
        /// Shows the box modal over owner's form and returns when a button is tapped or the auto
        /// close delay has passed: OK for a tap, Cancel for an auto close.
        /// </summary>
        public DialogResult ShowDialog(Control owner)
        {
            return MessageBoxModal.Show(this, owner);
        }
    }
}
