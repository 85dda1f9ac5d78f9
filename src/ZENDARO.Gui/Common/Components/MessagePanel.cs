/*
 * Paints a list of text messages from top to bottom, word-wrapped to fit the panel. The wrap width
 * in characters comes from how much of a fixed sample sentence fits in the panel's pixel width,
 * and the line height comes from measuring "A". Both are computed on the first UpdateMessage call
 * and again whenever MessageFont is set. Setting Message or MessageColor does not repaint the
 * panel, so UpdateMessage must be called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components
{
    public class MessagePanel : Panel
    {
        #region Constants

        /// <summary>
        /// Only measured, never drawn: the number of its characters that fit in Width becomes the
        /// wrap width.
        /// </summary>
        private const string DefaultTestLine = "Connect SHORT to the RF Out Port or test port cable. This is a test for the string length.";

        #endregion

        #region Variable

        private Color _messageColor;
        private Font _messageFont;
        /// <summary>
        /// Starts at 12 and is replaced by the measured line height once the measurements run.
        /// </summary>
        private int _itemHeight = 12;
        /// <summary>
        /// Stays 0 until measured. WordWrap returns text unchanged for widths below 1, so paints
        /// before the first UpdateMessage draw the messages unwrapped.
        /// </summary>
        private int _maxLenWidth;
        private List<string> _messageList;
        private bool _isCalculateWidth;

        #endregion

        #region Accessor

        public MessagePanel()
        {
            _messageColor = Color.Black;
            _messageFont = new Font("Arial", 11.0f, FontStyle.Regular);
            InitializeComponent();
        }

        public Font MessageFont
        {
            get { return _messageFont; }
            set
            {
                _messageFont = value;
                CalculateStringHeight();
                CalculateMaxWidthLength();
            }
        }

        public Color MessageColor
        {
            set { _messageColor = value; }
        }

        public List<string> Message
        {
            set { _messageList = value; }
        }

        #region InitializeComponent

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.FromArgb(201, 201, 201);
            Paint += DTFInfoPanelPaint;
            ResumeLayout(false);
        }

        private void DTFInfoPanelPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            var yPos = 4;

            g.Clear(BackColor);

            if (_messageList != null)
            {
                int numberOfLines;
                string newString;
                foreach (var tempString in _messageList)
                {
                    if (tempString != null)
                    {
                        newString = StringExtension.WordWrap(tempString, _maxLenWidth);
                        // Counts newline characters; because WordWrap ends every line with one,
                        // this equals the number of drawn lines. Example: a message wrapped into 3
                        // lines with an item height of 16 moves yPos down by 48.
                        numberOfLines = (int)StringExtension.GetNumberOfLinesInString(newString);
                        g.DrawString(newString, _messageFont, new SolidBrush(_messageColor), 5.0f, yPos);
                        yPos += _itemHeight * numberOfLines;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Public Method

        public void UpdateMessage()
        {
            // Measurements happen only once, so later calls just repaint, and a later resize keeps
            // the first wrap width unless MessageFont is set.
            if (!_isCalculateWidth)
            {
                CalculateStringHeight();
                CalculateMaxWidthLength();
                _isCalculateWidth = true;
            }

            Invalidate();
        }

        #endregion

        #region Calculate Method

        private void CalculateStringHeight()
        {
            using (var graphics = CreateGraphics())
            {
                // Uses the measured height plus 2 pixels of spacing.
                // Example: measured 14 gives 16.
                _itemHeight = (int)graphics.MeasureString("A", _messageFont).Height + 2;

                graphics.Dispose();
            }
        }

        private void CalculateMaxWidthLength()
        {
            using (var graphics = CreateGraphics())
            {
                _maxLenWidth = StringExtension.FindMaxWidthLength(DefaultTestLine, _messageFont, graphics, Width);

                graphics.Dispose();
            }
        }
        #endregion

    }
}
