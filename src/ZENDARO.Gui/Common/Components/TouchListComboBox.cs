/*
 * Works a drop-down made of a field button, an arrow picture and a touch list. Pressing the arrow
 * shows its pressed image. Releasing it switches the list between shown and hidden and sets the
 * arrow to point up while the list is open and down while it is closed. Both image arrays use
 * index 0 for the down arrow and 1 for the up arrow.
 */
using System;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components
{
    public partial class TouchListComboBox : UserControl
    {
        private bool _isFilenameTouchListVisible;
        /// <summary>
        /// Tracks the open state and picks index 1 (up) or 0 (down) in both image arrays.
        /// </summary>
        private bool _isArrowUp;

        public TouchListComboBox()
        {
            InitializeComponent();
        }

        private readonly String[] _arrowPressedImageResx = 
        {
            "ZENDARO.Gui.Resources.ArrowDownButtonGreen.png", 
            "ZENDARO.Gui.Resources.ArrowUpButtonGreen.png"
        };
        private readonly String[] _arrowImageResx = 
        {
            "ZENDARO.Gui.Resources.ArrowDownButton.png", 
            "ZENDARO.Gui.Resources.ArrowUpButton.png"
        };

        #region EVENTS

        private void tPictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            // Change image to over when mouse is down
            SelectionPictureBox.ImageResx = _isArrowUp ? _arrowPressedImageResx[1] : _arrowPressedImageResx[0];
        }

        private void tPictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Change image back to normal when mouse is over
            ToggleArrowButton();
        }

        #endregion EVENTS

        private void ToggleArrowButton()
        {
            // The field starts false, so the first release opens the list.
            IsFilenameTouchListVisible = !_isFilenameTouchListVisible;
        }

        private bool IsFilenameTouchListVisible
        {
            set
            {
                _isFilenameTouchListVisible = value;
                if (value)
                {
                    _isArrowUp = true;
                    SelectionList.Visible = true;
                    // Bringing the list to the front draws it over the button and arrow. Sending
                    // it back when closed puts it behind them.
                    SelectionList.BringToFront();
                }
                else
                {
                    _isArrowUp = false;
                    SelectionList.Visible = false;
                    SelectionList.SendToBack();
                }
                SelectionPictureBox.ImageResx = _isArrowUp ? _arrowImageResx[1] : _arrowImageResx[0];
            }
        }
    }


}
