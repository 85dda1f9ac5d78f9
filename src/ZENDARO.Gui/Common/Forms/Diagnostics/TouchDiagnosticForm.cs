/*
 * Shows a borderless, maximized touch-test screen: rows of numbered buttons fill the four edge
 * panels, and an ESC button sits in the center panel. The first Activated event builds the buttons
 * from the size passed to the constructor. Each touch turns its button green and shows the pointer
 * position in labelXY. The Escape key or the ESC button closes the form, and Closing detaches the
 * handlers and empties the button list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Diagnostics
{
    /// <summary>
    /// This form is basically an exact copy of HtkTouchDiag, a Win32 application
    /// that is used to configure Hitachi Touch Screens.
    /// (HtkTouchDiag was used as the template and modified to the environment with
    /// .Net compact 3.5 and C#.)
    /// </summary>
    public partial class TouchDiagnosticForm : EvreRex.TransparentControls.TForm
    {
        #region --- Constants ---
        private const int BWidth = 40;
        private const int Space = 30;
        private const int BHeight = 40;

        #endregion

        #region --- Delegates ---

        public delegate void UpdateTextCallback(string text);

        #endregion

        #region --- Attributes ---

        private int _totalButton;
        private readonly int _myHeight;
        private readonly int _myWidth;
        private List<Button> _buttonList;
        readonly object _lockObj = new object();

        #endregion

        #region --- Constructor ---

        public TouchDiagnosticForm(Size mySize)
        {
            InitializeComponent();

            Size = mySize;
            _myHeight = mySize.Height;
            _myWidth = mySize.Width;
        }
        #endregion

        #region --- Methods ---

        private void CreateButtons()
        {
            // Start offsets with Space 30 are 10 and 5 for the top and bottom rows, 10 and 10 for
            // the left column, and 0 and 10 for the right column.
            PopulateButtons(North, Space/3, Space/6, false);
            PopulateButtons(South, Space/3, Space/6, false);
            PopulateButtons(West, Space/3, Space/3, true);
            PopulateButtons(East, 0, Space/3, true);

            // Coordinates are relative to Center, which begins after the left and top panels. With
            // 640x480 and 60-pixel panels this gives 260,180, near the middle of the screen.
            int x = (_myWidth/2) - West.Width;
            int y = (_myHeight/2) - North.Height;
            Button b = new Button
                           {
                               Location = new Point(x, y),
                               Name = "keys_" + _totalButton.ToString(),
                               Size = new Size(BWidth, BHeight),
                               TabIndex = _totalButton,
                               Text="ESC"
                           };
            b.Click += EscButtonClick;
            Center.Controls.Add(b);
            // The ESC button takes the next running number, so its name continues the keys_N
            // sequence of the edge buttons.
            _totalButton++;
            if (_buttonList == null)
            {
                _buttonList = new List<Button>();
            }
            _buttonList.Add(b);
        }

        /// <summary>
        /// Spreads as many 40-pixel buttons as fit along one panel, using the form size rather than
        /// the panel size. For a 640-wide form, 640/70 gives 9 buttons spaced 640/9 = 71 apart. For
        /// a 480-high form with a 60-pixel top panel, 360/70 gives 5 buttons spaced 72 apart.
        /// </summary>
        private void PopulateButtons(Panel panel, int x, int y, bool isVertical)
        {
            int numberOfButton;
            int space;
            // Removes the top and bottom strips from the vertical length, taking both as the
            // height of North.
            int offset = North.Height * 2;  // for non-button area.
            
            if (isVertical)
            {
                numberOfButton = (_myHeight-offset)/(Space +BHeight);
                space = (_myHeight-offset)/numberOfButton;

            }else
            {
                numberOfButton = _myWidth/(Space + BWidth);
                space = _myWidth/numberOfButton;
            }

            if (_buttonList == null)
            {
                _buttonList = new List<Button>();
            }
            for (int i = 0; i < numberOfButton; i++)
            {
                Button b = new Button{Location = new Point(x, y), Name = "keys_" + _totalButton.ToString(), Size = new Size(BWidth, BHeight), TabIndex = _totalButton, Text = _totalButton.ToString()};

                if (isVertical)
                {
                    y += space;
                }
                else
                {
                    x += space;
                }

                b.Click += b_Click;
                panel.Controls.Add(b);
                _buttonList.Add(b);
                _totalButton++;
            }
        }


        /// <summary>
        /// Control.MousePosition is in screen coordinates, so the label shows where the touch
        /// landed on the display, not within the button.
        /// </summary>
        private void b_Click(object sender, EventArgs e)
        {
            ((Button) sender).BackColor = Color.GreenYellow;
            Point mousePosition = MousePosition;
            labelXY.Invoke(new UpdateTextCallback(UpdateText), "X: " + mousePosition.X + "    Y: " + mousePosition.Y);
        }

        private void UpdateText(string text)
        {
            labelXY.Text = text;
        }

        /// <summary>
        /// KeyPreview is set on the form, so Escape reaches this handler even when a button has
        /// focus.
        /// </summary>
        private void TouchDiagnosticFormKeyDown(object sender, KeyEventArgs e)
        {
            bool hasKey = false;
            bool isEsc = false;
                lock (_lockObj)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Escape:
                            hasKey = true;
                            isEsc = true;
                            break;
                        default:
                            hasKey = false;
                            break;
                    }
                }

            if (hasKey)
            {
                // Marking the key handled stops it from also going on to the focused control.
                e.Handled = true;
            }

            if (isEsc)
            {
                Close();
            }
        }

        /// <summary>
        /// Buttons are built here and not in the constructor, so the docked panels already have
        /// their sizes. _totalButton is above zero after the first build, so later activations do
        /// not add duplicates.
        /// </summary>
        private void TouchDiagnosticFormActivated(object sender, EventArgs e)
        {
            if (_totalButton < 1)  // if buttons have already been created, no need to do that again
            {
                SuspendLayout();
                CreateButtons();
                ResumeLayout();
            }
        }

        private void EscButtonClick(object sender, EventArgs e)
        {
            b_Click(sender, e);
            Close();
        }

        /// <summary>
        /// Detaches the form handlers and the edge-button Click handlers, then empties the list so
        /// the buttons are no longer referenced from it.
        /// </summary>
        private void RemoveEventListener()
        {
            Closing -= TouchDiagnosticFormClosing;
            Activated -= TouchDiagnosticFormActivated;
            KeyDown -= TouchDiagnosticFormKeyDown;
            if (_buttonList != null)
            {
                foreach (Button button in _buttonList)
                {
                    button.Click -= b_Click;
                }
                _buttonList.Clear();
            }
        }

        private void TouchDiagnosticFormClosing(object sender, CancelEventArgs e)
        {
            RemoveEventListener();
        }

        #endregion

    }
}
