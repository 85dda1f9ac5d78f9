/*
 * A WinForms panel that paints a list of message strings and then a list of hint strings, each
 * word-wrapped to a width taken from a sample line. Changing the font or the sample line
 * re-measures the line height and the wrap width. UpdateMessage re-measures on its first call
 * only, then requests a repaint. The paint handler stacks the wrapped strings downward by line
 * count times line height, with a gap before the hints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components
{
    public class InfoPanel : Panel
    {
        /// <summary>
        /// Vertical step for one wrapped line of text, in pixels.
        /// </summary>
        private int _itemHeight = MinStringHeight;
        private Color _messageColor;
        private Font _messageFont;
        /// <summary>
        /// Sample line whose measurement, with the font and the panel Width, sets the wrap width
        /// used for every string.
        /// </summary>
        private string _defaultTestLine = "Connect SHORT to the RF Out Port or test port cable. This is a test for the string length.";
        private int _maxLenWidth;
        private List<string> _messageList;
        private List<string> _hintList;
        /// <summary>
        /// Set by the first UpdateMessage call so that later calls only invalidate.
        /// </summary>
        private bool _isCalculateWidth;

        private const int MinStringHeight = 12;

        public InfoPanel()
        {
            _messageColor = Color.Black;
            _messageFont = new Font("Arial", 11F, FontStyle.Regular);
            // Measured before InitializeComponent sets the 150x150 size, so the first
            // UpdateMessage call measures again.
            CalculateStringHeight();
            CalculateMaxWidthLength();
            InitializeComponent();
        }

        public Font MessageFont
        {
            get { return _messageFont; }
            set
            {
                if (_messageFont != value)
                {
                    _messageFont = value;
                    CalculateStringHeight();
                    CalculateMaxWidthLength();
                }
            }
        }

        public string TestString
        {
            set
            {
                _defaultTestLine = value;
                CalculateStringHeight();
                CalculateMaxWidthLength();
            }
        }

        public Color MessageColor
        {
            set { _messageColor = value; }
        }

        /// <summary>
        /// Setting Message or Hint does not repaint; callers need UpdateMessage afterwards.
        /// </summary>
        public List<string> Message
        {
            set { _messageList = value; }
        }

        public List<string> Hint
        {
            set { _hintList = value; }
        }

        /// <summary>
        /// The first call re-measures against the panel's current Width, after it has been sized or
        /// laid out.
        /// </summary>
        public void UpdateMessage()
        {
            if (!_isCalculateWidth)
            {
                CalculateStringHeight();
                CalculateMaxWidthLength();
                _isCalculateWidth = true; // This variable is called once to perform set max width.
            }
            Invalidate();
        }

        private void CalculateStringHeight()
        {
            using (Graphics g = CreateGraphics())
            {
                // Example: if "A" measures 17.6 px high, the cast gives 17, Max with 12 keeps 17,
                // and adding 2 gives 19. A small font measuring 9 px is raised to 12 and gives 14.
                _itemHeight = Math.Max((int)g.MeasureString("A", _messageFont).Height, MinStringHeight) + 2;
                g.Dispose();
            }
        }

        private void CalculateMaxWidthLength()
        {
            using (Graphics g = CreateGraphics())
            {
                // The result feeds WordWrap in the paint handler, so it controls where every line
                // breaks.
                _maxLenWidth = _defaultTestLine.FindMaxWidthLength(_messageFont, g, Width);
                g.Dispose();
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // InfoPanel
            // 
            BackColor = Color.FromArgb(201, 201, 201);
            Size = new Size(150, 150);
            Paint += InfoPanelPaint;
            ResumeLayout(false);

        }

        private void InfoPanelPaint(object sender, PaintEventArgs e)
        {
            // Get graphics from paint event args.
            Graphics g = e.Graphics;
            const int startX = 4;
            int startY = 4;

            g.Clear(BackColor);

            // This will store how many lines were created from the wrapped text
            // and we can use that number to shift the text drawn below the text
            // by multiplying by the height.
            if (_messageList != null)
                foreach (string txt in _messageList)
                {
                    if (txt == null) continue;
                    // Wrapped line count times _itemHeight moves startY so the next string starts
                    // below this one.
                    string stringToPrint = txt.WordWrap(_maxLenWidth);
                    int numberOfLines = (int)stringToPrint.GetNumberOfLinesInString();

                    // Draw the wrapped string.
                    g.DrawString(stringToPrint, _messageFont,
                                    new SolidBrush(_messageColor), 5.0f, startY);

                    // Shift rectangle down so the next string can be placed without overlapping.
                    startY += (_itemHeight * numberOfLines);
                }

            // Hint Message with gap
            if (_hintList != null)
            {
                // Hints start two line heights below the messages, or five from the top when there
                // is no message list. With _itemHeight 19 that is 38 or 95 px. An empty but
                // non-null message list still gets the two-line gap.
                if (_messageList != null)
                    startY += _itemHeight * 2;
                else
                    startY += _itemHeight * 5;

                foreach (string txt in _hintList)
                {
                    // Null entries are skipped and take no vertical space.
                    if (txt == null) continue;
                    string stringToPrint = txt.WordWrap(_maxLenWidth);
                    int numberOfLines = (int)stringToPrint.GetNumberOfLinesInString();

                    // Draw the wrapped string.
                    g.DrawString(stringToPrint, _messageFont,
                                    new SolidBrush(_messageColor), 5.0f, startY);

                    // Shift rectangle down so the next string can be placed without overlapping.
                    startY += (_itemHeight * numberOfLines);
                }
            }
        }
    }

}
