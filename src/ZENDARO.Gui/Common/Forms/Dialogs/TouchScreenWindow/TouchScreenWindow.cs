/*
 * A touch screen control dialog: a white info panel that paints help text for the Calibrate,
 * Cursor and Lock functions, next to a TouchScreenMenuController that carries them out. The owner
 * sets TouchScreenView before activation. OnActivation hands it to the menu controller, which
 * syncs the menu, and OnDeactivation tells the controller to detach. Keypad characters 1, 4 and 7
 * map to lock, cursor and calibrate, and Enter or Escape close through the escape path. Font line
 * heights and the wrap length are measured once in the constructor and reused on every paint.
 */
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.TouchScreenWindow
{
    public class TouchScreenWindow : DialogBaseControl
    {
        /// <summary>
        /// Also the sample line that CalculateMaxWidthLength measures, so changing this text
        /// changes the wrap length for every paragraph.
        /// </summary>
        private const string DefaultTestLine =
            @"Press the Calibrate button (or 7 on the keypad) to perform a touchscreen calibration, if required.";

        private readonly Panel _infoPanel;
        private readonly TouchScreenMenuController _menuCtrl;
        private readonly Font _headerFont;
        private readonly Font _messageFont;
        private readonly int _headerHeight;
        private readonly int _messageHeight;
        private readonly int _messageMaxLen;
        /// <summary>
        /// Both key handlers hold this lock while they act on a key.
        /// </summary>
        private readonly object _lockObj = new object();

        private IHidController _touchScreenView;

        public TouchScreenWindow()
        {
            InitializeComponent();
            _infoPanel = new Panel { BackColor = Color.FromArgb(255, 255, 255), Dock = DockStyle.Fill };
            _infoPanel.Paint += InfoPanelPaint;
            AddControl(_infoPanel);
            _menuCtrl = new TouchScreenMenuController { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
            _headerFont = new Font("Arial", 12, FontStyle.Bold);
            _messageFont = new Font("Arial", 12, FontStyle.Regular);
            // These measurements must come after _infoPanel is created, since
            // CalculateMaxWidthLength reads its width. That width is taken once here and does not
            // follow later resizes.
            _headerHeight = CalculateStringHeight(_headerFont);
            _messageHeight = CalculateStringHeight(_messageFont);
            _messageMaxLen = CalculateMaxWidthLength(_messageFont);
            HasNumericEntry = true;
            DefaultMessage = "DialogTouchScreenMsg";
        }

        public IHidController TouchScreenView
        {
            set { _touchScreenView = value; }
        }

        /// <summary>
        /// Lays out three sections top to bottom, starting at y = 4; each section is a bold header
        /// followed by a wrapped paragraph. After each of the first two paragraphs, y advances by
        /// its line count plus two blank lines. For example, with a message height of 20 and a
        /// 3-line paragraph, the next header starts 100 pixels below the paragraph's top.
        /// </summary>
        private void InfoPanelPaint(object sender, PaintEventArgs e)
        {
            const int x = 4;
            int y = x;
            var graphics = e.Graphics;
            graphics.Clear(_infoPanel.BackColor);
            var blackBrush = new SolidBrush(Color.Black);

            graphics.DrawString("Calibrate (7):", _headerFont, blackBrush, 5, y);
            y += _headerHeight;

            var drawString = DefaultTestLine;
            var wordWrappedString = drawString.WordWrap(_messageMaxLen);
            // The number of wrapped lines, used only to advance y.
            var stringLines = (int)wordWrappedString.GetNumberOfLinesInString();
            graphics.DrawString(wordWrappedString, _messageFont, blackBrush, 5, y);
            y += _messageHeight * (stringLines + 2);

            graphics.DrawString("Cursor (4):", _headerFont, blackBrush, 5, y);
            y += _headerHeight;

            drawString = "Press the Cursor button (or 4 on the kepad) to turn the cursor on or off.  " +
                         "When on, use the up/down/left/right arrow keys along with the Enter " +
                         "button to control the cursor.  Alternatively, plug in a USB mouse to " +
                         "enable the cursor and control the instrument (no need to toggle this button).";
            wordWrappedString = drawString.WordWrap(_messageMaxLen);
            stringLines = (int)wordWrappedString.GetNumberOfLinesInString();
            graphics.DrawString(wordWrappedString, _messageFont, blackBrush, 5, y);
            y += _messageHeight * (stringLines + 2);

            graphics.DrawString("Lock (1):", _headerFont, blackBrush, 5, y);
            y += _headerHeight;

            drawString = "Press the Lock button (or 1 on the keypad) to lock the touchscreen interface. " +
                         "To unlock the interface, press 1 on the keypad.";
            wordWrappedString = drawString.WordWrap(_messageMaxLen);
            // This is the last section, so y is not advanced.
            graphics.DrawString(wordWrappedString, _messageFont, blackBrush, 5, y);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TouchScreenWindow
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "TouchScreenWindow";
            this.Size = new Size(741, 440);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Height of one line in the font, measured from a single capital letter, truncated to
        /// whole pixels and padded by 2 pixels of spacing.
        /// </summary>
        private int CalculateStringHeight(Font font)
        {
            int height;
            using (var g = CreateGraphics())
            {
                height = (int)g.MeasureString("A", font).Height + 2;
                g.Dispose();
            }

            return height;
        }

        /// <summary>
        /// The wrap length for all paragraphs, derived by FindMaxWidthLength from DefaultTestLine
        /// in this font against the info panel's width at this moment.
        /// </summary>
        private int CalculateMaxWidthLength(Font font)
        {
            int maxWidth;
            using (var g = CreateGraphics())
            {
                maxWidth = DefaultTestLine.FindMaxWidthLength(font, g, _infoPanel.Width);
                g.Dispose();
            }

            return maxWidth;
        }

        /// <summary>
        /// The title is re-read from resources on each activation. Passing the view also triggers
        /// the menu's activation sync, so TouchScreenView should be set before this runs.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            Title = ResourceManager.Instance.GetString("TouchScreenControl");
            _menuCtrl.TouchScreenView = _touchScreenView;
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            _menuCtrl.OnDeactivation();
        }

        /// <summary>
        /// Enter and Escape both go through OnEscapeKeyPressed; for any other key, Handled is left
        /// unchanged.
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            var eventHandled = true;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                    case Keys.Escape:
                        OnEscapeKeyPressed();
                        break;
                    default:
                        eventHandled = false;
                        break;
                }

                if (eventHandled)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Base handling runs first, outside the lock. The digits match the shortcuts painted in
        /// the info panel.
        /// </summary>
        protected override void DialogBaseControlKeyPress(object sender, KeyPressEventArgs e)
        {
            base.DialogBaseControlKeyPress(sender, e);

            var eventHandled = true;
            lock (_lockObj)
            {
                switch (e.KeyChar)
                {
                    case '1':
                        _menuCtrl.ToggleLockMode();
                        break;
                    case '4':
                        _menuCtrl.ToggleCursor();
                        break;
                    case '7':
                        _menuCtrl.Calibrate();
                        break;
                    default:
                        eventHandled = false;
                        break;
                }

                if (eventHandled)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
