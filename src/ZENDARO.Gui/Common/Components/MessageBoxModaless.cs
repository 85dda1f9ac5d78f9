/*
 * A rounded, read-only text box that shows a bold title and a message in two labels. It is placed
 * inside a parent control's Controls rather than opened as its own window. Show attaches it to the
 * parent, brings it to the front and stamps the show time. Close relies on that time: it blocks
 * the calling thread until at least three seconds have passed since Show, then detaches the box.
 * The hiding BackColor and ForeColor properties copy colors into both labels, so the two labels
 * always match the box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvreRex.TransparentControls;
using System.Windows.Forms;
using System.Threading;
using EvreRex.RoundTextBox;

namespace ZENDARO.Gui.Common.Components
{
    public class MessageBoxModaless : EvreRex.RoundTextBox.RoundTextBox
    {
        #region Constructors
        public MessageBoxModaless()
        {
            InitializeComponent();

            //Title
            _titleLabel = new TLabel
                              {
                                  Font = new Font("Arial", 16, FontStyle.Bold),
                                  Location = new Point(20, 20),
                                  Size = new Size(300, 60),
                                  BackColorOpacity = 255,
                                  TextAlignHorizontal = StringAlignment.Near,
                                  TextAlignVertical = StringAlignment.Near
                              };
            //Message
            _messageLabel = new TLabel
                                {
                                    Font = new Font("Arial", 12, FontStyle.Regular),
                                    Location = new Point(20, 80),
                                    Size = new Size(300, 60),
                                    BackColorOpacity = 255,
                                    TextAlignHorizontal = StringAlignment.Center,
                                    TextAlignVertical = StringAlignment.Center
                                };

            Opacity = 100;

            Controls.Add(_titleLabel);
            Controls.Add(_messageLabel);
            Radius = 15;

            Text = "No text";
            ReadOnly = true;

            Size = new Size(400, 200);

            BorderColor = Color.White;
            BorderColorFocused = Color.White;

            // These assignments go through the hiding setters below, so the labels get the colors
            // too. BackColor also sets the base ForeColor to the background color. ForeColor
            // afterwards only touches the labels, so the base ForeColor stays equal to the
            // background.
            BackColor = Color.FromArgb(88, 88, 88);
            ForeColor = Color.White;
            //put the message box in the middle of the screen.
            int x;
            int y;
            {
                System.Drawing.Rectangle bounds = global::System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                // This uses the 400x200 size set above. On a 1920x1080 primary screen it gives
                // (1920-400)/2 = 760 and (1080-200)/2 = 440. Once the box is added to a parent,
                // Location is measured in that parent's client area.
                x = (bounds.Width - Width) / 2;
                y = (global::System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - Height) / 2;
                Location = new Point(x, y);
            }
        }
        #endregion

        #region Public Properties
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                _titleLabel.Text = _title;
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                _messageLabel.Text = _message;
            }
        }

        /// <summary>
        /// This hides Control.BackColor, so code holding the box through a Control reference
        /// reaches the base property and skips the labels.
        /// </summary>
        public new Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;

                base.BackColor = _backColor;
                base.ForeColor = _backColor;
                _titleLabel.BackColor = _backColor;
                _messageLabel.BackColor = _backColor;
            }
        }

        public new Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                _titleLabel.ForeColor = _foreColor;
                _messageLabel.ForeColor = _foreColor;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// parent must not be null, because its Controls collection is used directly. The recorded
        /// time is what Close waits against.
        /// </summary>
        public void Show(Control parent)
        {
            _parent = parent;
            parent.Controls.Add(this);

            BringToFront();
            _parent.Refresh();

            _showTime = DateTime.Now;
        }

        public void Close()
        {
            // If the box was never shown, or was already removed, Close returns at once without
            // waiting, so calling it a second time does nothing.
            if (null == _parent || !_parent.Controls.Contains(this))
                return;

            // display the message for at least 3 seconds
            TimeSpan delta;
            DateTime dtNow = DateTime.Now;
            delta = dtNow.Subtract(_showTime);
            // For example, if Close is called 1.2 s after Show, the loop sleeps four times
            // (elapsed 1.7, 2.2, 2.7, 3.2 s) and exits. That blocks this thread for about 2 s.
            while (delta.TotalMilliseconds < 3000)
            {
                // Sleep for a little bit, so the message has chance to be displayed.
                Thread.Sleep(500);

                delta = DateTime.Now.Subtract(_showTime);
            }

            // Refresh repaints the parent so the area the box covered is redrawn.
            _parent.Controls.Remove(this);
            _parent.Refresh();
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// The labels are built once in the constructor, and the Title and Message setters write
        /// into them. _parent and _showTime are set by Show and read by Close.
        /// </summary>
        private readonly TLabel _titleLabel;
        private readonly TLabel _messageLabel;
        private Control _parent;
        private DateTime _showTime;
        private string _title;
        private string _message;
        private Color _backColor;
        private Color _foreColor;

        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        #endregion

        #endregion
    }
}
