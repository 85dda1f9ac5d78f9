/*
 * Shows a one-line status message next to a warning icon, with colours taken from
 * ColorSchemeAttributes. The colours depend on the ColorScheme and on whether a message is
 * present. Setting Message under a lock updates _hasMessage, recomputes the colours through
 * UpdateLayoutColor and forces a repaint. WarningPanelPaint then draws the border and the text.
 * The text is bold 10-point while a message is shown and uses the Font property otherwise.
 */
using static ZENDARO.VnaGui.View.GuiEnum;
using EvreRex.TransparentControls;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Gui.Common.Components
{
    internal class StatusMessagePanel : Panel
    {
        private Color _borderColor;
        private Color _fontColor;
        private TPictureBox _warningImage;

        private Font _font;
        private ColorScheme _colorScheme;
        /// <summary>
        /// True when the message is neither null nor empty. It selects both the colour set and the
        /// font used for the text.
        /// </summary>
        private bool _hasMessage;
        private string _strMessage = "";

        /// <summary>
        /// Guards the message text and the recolour-and-refresh sequence run by the Message setter,
        /// so two setters cannot interleave between the text and the colours.
        /// </summary>
        private readonly object StatusMessageLock = new object(); 
        
        public StatusMessagePanel()
        {
            InitializeComponent();
            Controls.Add(_warningImage);
            _borderColor = Color.FromArgb(90, 90, 90);
            _fontColor = Color.FromArgb(254, 254, 254);
            _font = new Font("Arial", 10.0F, FontStyle.Regular);
        }

        public ColorScheme ColorScheme
        {
            get
            {
                return _colorScheme;
            }
            set
            {
                // Assigning the same scheme again does nothing, which avoids an extra recolour and
                // repaint.
                if (value == _colorScheme) return;
                _colorScheme = value;
                UpdateLayoutColor();
            }
        }

        /// <summary>
        /// Each scheme table holds two triples of background, font and border colour: indices 0–2
        /// apply with no message, 3–5 with a message. For example, Nighttime with a message shown
        /// reads NightTimeColor[3], [4] and [5]. The Daytime scheme uses the white warning icon,
        /// and every other scheme uses the black one.
        /// </summary>
        [CrossThreadMethod(true)]
        private void UpdateLayoutColor()
        {
            Color backColor, fontColor, borderColor;
            string warnImageRes = @"ZENDARO.Gui.Resources.Warn-Black-22-21.png";

            // If No message - Normal color
            int position0, position1, position2;
            if (_hasMessage)
            {
                position0 = 3;
                position1 = 4;
                position2 = 5;
            }
            else
            {
                position0 = 0;
                position1 = 1;
                position2 = 2;
            }
            switch (_colorScheme)
            {
                case ColorScheme.Daytime: 
                    backColor = ColorSchemeAttributes.DayTimeColor[position0];
                    fontColor = ColorSchemeAttributes.DayTimeColor[position1];
                    borderColor = ColorSchemeAttributes.DayTimeColor[position2];
                    warnImageRes = @"ZENDARO.Gui.Resources.Warn-White-22-21.png";
                    break;
                case ColorScheme.Nighttime:
                    backColor = ColorSchemeAttributes.NightTimeColor[position0];
                    fontColor = ColorSchemeAttributes.NightTimeColor[position1];
                    borderColor = ColorSchemeAttributes.NightTimeColor[position2];                    
                    break;
                default: 
                    backColor = ColorSchemeAttributes.DefaultColor[position0];
                    fontColor = ColorSchemeAttributes.DefaultColor[position1];
                    borderColor = ColorSchemeAttributes.DefaultColor[position2];
                    break;
            }
            // FontColor and BorderColor each call Invalidate in their setters. The final
            // Invalidate also covers the BackColor and icon changes.
            BackColor = backColor;
            FontColor = fontColor;
            BorderColor = borderColor;
            _warningImage.ImageResx = warnImageRes;
            Invalidate();
        }

        public Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        public Color FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
                Invalidate();
            }
        }

        public String Message
        {
            get {
                lock (StatusMessageLock)
                {
                    return _strMessage;
                }
            }
            set
            {
                lock (StatusMessageLock)
                {
                    // An unchanged message returns early, so repeated identical status updates
                    // cause no recolour or repaint.
                    if (_strMessage == value) return;
                    _strMessage = value;
                    // Null and empty both count as "no message", which switches the panel back to
                    // the normal colour triple at indices 0–2.
                    _hasMessage = !string.IsNullOrEmpty(_strMessage);
                    UpdateLayoutColor();
                    RefreshPanel();
                }
            }
        }

        [CrossThreadMethod(true)]
        private void RefreshPanel()
        {
            Refresh();
        }

        public Font Font
        {
            get { return _font; }
            set
            {
                _font = value;
                Invalidate();
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusMessagePanel));

            _warningImage = new TPictureBox();

            SuspendLayout();


            // 
            // _warningImage
            // 
            _warningImage.BackColor = Color.Transparent;
            _warningImage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            _warningImage.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            _warningImage.ImageResx = @"ZENDARO.Gui.Resources.Warn-Black-22-21.png";
            _warningImage.Location = new Point(2, 2);
            _warningImage.Name = "_warningImage";
            _warningImage.Size = new Size(24, 24);
            _warningImage.TabIndex = 0;
            _warningImage.Text = "";
            // 
            // StatusMessagePanel
            // 
            Size = new Size(100, 25);

            // Register event
            Paint += WarningPanelPaint;
            // 
            ResumeLayout(false);
        }

        /// <summary>
        /// Clears the panel to BackColor and draws a one-pixel border in _borderColor. It then
        /// draws the message to the right of the icon: with the 24-pixel-wide icon, the text starts
        /// at x = 24 + 10 = 34, y = 4.
        /// </summary>
        private void WarningPanelPaint(object sender, PaintEventArgs e)
        {
            using (var myPen = new Pen(Color.Black, 4))
            {
                Graphics g = e.Graphics;
                {
                    g.Clear(BackColor);
                    myPen.Width = 1;
                    myPen.Color = _borderColor;
                    g.DrawRectangle(myPen, 0, 0, Width, Height);

                    float xStringAdwance = _warningImage.Width + 10,
                          yStringAdwance = 4;

                    // The bold font comes from FontFactoryController only while a message is
                    // present. With no message, the panel's own Font property (Arial 10 regular by
                    // default) is used.
                    Font f = _hasMessage ? FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold10) : Font;
                    g.DrawString(_strMessage, f, new SolidBrush(_fontColor), xStringAdwance, yStringAdwance);                    
                }
                myPen.Dispose();
            }
        }
    }
}
