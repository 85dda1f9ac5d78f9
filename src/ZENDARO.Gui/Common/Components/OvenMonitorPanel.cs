/*
 * Draws one message string in large white bold text over the panel's background colour. Each
 * property setter stores its value and calls Invalidate so the next paint uses it. BeginUpdate and
 * EndUpdate bracket a batch of changes: painting is skipped between them, and EndUpdate repaints
 * at once with everything changed so far.
 */
using static ZENDARO.VnaGui.View.GuiEnum;
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components
{
    public class OvenMonitorPanel : Panel
    {
        private Color _borderColor;
        private Color _fontColor;
        private Font _font;
        /// <summary>
        /// While true, OnPaint returns without drawing anything. BeginUpdate sets it and EndUpdate
        /// clears it.
        /// </summary>
        private bool _bStopDrawing = false;
        private string _strMessage = "";
        
        public OvenMonitorPanel()
        {
            InitializeComponent();
            _borderColor = Color.FromArgb(90, 90, 90);
            _fontColor = Color.FromArgb(254, 254, 254);
            _font = new Font("Arial", 24.0f, FontStyle.Bold);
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
            get { return _strMessage; }
            set
            {
                _strMessage = value;
                Invalidate();
            }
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
            SuspendLayout();
            ResumeLayout(false);
        }

        public void BeginUpdate()
        {
            _bStopDrawing = true;
        }

        /// <summary>
        /// Refresh repaints at once rather than waiting, so the changes made while drawing was
        /// suspended appear as soon as the batch ends.
        /// </summary>
        public void EndUpdate()
        {
            _bStopDrawing = false;
            Refresh();
        }
        
        /// <summary>
        /// Fills the client area with BackColor, then draws the message at (10, 20). One brush is
        /// reused for both steps by switching its colour from the background to the text colour.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_bStopDrawing)
                return;

            using (SolidBrush backGround = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(backGround, ClientRectangle);

                // avoid gdi memory leak...
                backGround.Color = _fontColor;
                // Font here is this class's own Font property, which hides the base control's
                // Font. Setting Font through a Control reference therefore does not change the
                // drawn text.
                e.Graphics.DrawString(_strMessage, Font, backGround, 10, 20);                 
                backGround.Dispose();
            }
        }
    }
}
