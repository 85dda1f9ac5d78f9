using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EvreRex.TransparentControls;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.Properties;
using ZENDARO.Builder;

namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
    /// <summary>
    /// Grid of _row by _column ShortcutButtons filling the panel. Buttons are kept in row-major
    /// order, so a button's list index is row * _column + column. The panel's events report that
    /// index with PageNumber, not the button's own Row and Column.
    /// </summary>
    public class ButtonPanel : Panel
    {
        #region Fields

        private int _row;
        private int _column;

        /// <summary>
        /// Created by LayoutControl and afterwards only emptied, never set back to null. Null means
        /// Dimension has not yet run with a positive row and column count.
        /// </summary>
        private List<ShortcutButton> _buttonList;
        private int _buttonWidth;
        private int _buttonHeight;

        private Font _buttonFont;
        /// <summary>
        /// Measured size of a fixed sample string in the current font. Callers read only its
        /// Height, which is the one-line reference for deciding whether a label gets a trailing
        /// newline.
        /// </summary>
        private SizeF _textSize;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the menu button press and hold event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> MenuPressAndHoldEvent;

        /// <summary>
        /// Occurs when the menu button click event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> MenuClickedEvent;

        /// <summary>
        /// Occurs when the menu button moved foward event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> MenuMovedFowardEvent;

        /// <summary>
        /// Occurs when the menu button moved backward event
        /// </summary>
        public event EventHandler<TwoParamEventArgs<int, int>> MenuMovedBackwardEvent;

        #endregion

        # region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public ButtonPanel()
        {
            InitializeComponent();

            // The normal color matches the panel's own BackColor set in InitializeComponent.
            MenuButtonHighlightColor = Color.FromArgb(102, 204, 51);
            MenuButtonColor = Color.FromArgb(201, 201, 201);
            _buttonFont = new Font("Arial", 9f, FontStyle.Regular);
        }

        #endregion Methods
        #region Properties

        /// <summary>
        /// Gets or sets the color of the highlight menu button color.
        /// </summary>
        /// <value>The color of the highlight menu button.</value>
        public Color MenuButtonHighlightColor { private get; set; }

        /// <summary>
        /// Gets or sets the color of the menu button color.
        /// </summary>
        /// <value>The color of the menu button.</value>
        public Color MenuButtonColor { private get; set; }

        /// <summary>
        /// Gets or sets the page number.
        /// </summary>
        /// <value>The page number.</value>
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the menu font.
        /// </summary>
        /// <value>The menu font.</value>
        public Font MenuFont
        {
            get
            {
                return _buttonFont;
            }
            set
            {
                _buttonFont = value;
                // Before the first layout there are no buttons to restyle or measure.
                // LayoutControl applies this font and measures it when it builds them.
                if (_buttonList == null)
                {
                    return;
                }
                foreach (ShortcutButton b in _buttonList)
                {
                    b.Font = _buttonFont;
                }
                // All buttons share the font, so measuring on the first one refreshes the
                // reference for every label.
                using (Graphics g = _buttonList[0].CreateGraphics())
                {
                    _textSize = CalculateTextSize(g);
                }
            }
        }

        #endregion Properties
        #region Events Handling

        /// <summary>
        /// Occurs when the shortcut button move backward event.
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonMovedBackwardEvent(TwoParamEventArgs<int, int> e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation. The other raisers follow the same pattern.
            EventHandler<TwoParamEventArgs<int, int>> menuMovedBackwardEvent = MenuMovedBackwardEvent;
            if (menuMovedBackwardEvent != null)
            {
                menuMovedBackwardEvent(this, e);
            }
        }


        /// <summary>
        /// Occurs when the shortcut button moved foward event.
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonMovedFowardEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> menuMovedFowardEvent = MenuMovedFowardEvent;
            if (menuMovedFowardEvent != null)
            {
                menuMovedFowardEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when the shortcut button press and hold event.
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonPressAndHoldEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> menuPressAndHoldEvent = MenuPressAndHoldEvent;
            if (menuPressAndHoldEvent != null)
            {
                menuPressAndHoldEvent(this, e);
            }
        }

        /// <summary>
        /// Occurs when the shortcut button clicked event
        /// </summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void OnButtonClickedEvent(TwoParamEventArgs<int, int> e)
        {
            EventHandler<TwoParamEventArgs<int, int>> menuClickedEvent = MenuClickedEvent;
            if (menuClickedEvent != null)
            {
                menuClickedEvent(this, e);
            }
        }

        /// <summary>
        /// Handles the Shortcut button press and hole event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void ButtonPressHoldEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            var button = (ShortcutButton)sender;
            // Row-major position of the sender: row 1, column 2 in a 4-column grid gives 6. The
            // button's (Row, Column) arguments are dropped in favor of (PageNumber, index).
            int index = _buttonList.IndexOf(button);

            OnButtonPressAndHoldEvent(new TwoParamEventArgs<int, int>(PageNumber, index));
        }

        /// <summary>
        /// Handles the ShortcutButton click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void ButtonClickedEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            var button = (ShortcutButton)sender;
            int index = _buttonList.IndexOf(button);

            OnButtonClickedEvent(new TwoParamEventArgs<int, int>(PageNumber, index));
        }

        /// <summary>
        /// Handles the ShortcutButton moved foward event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void ButtonMovedFowardEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            var button = (ShortcutButton)sender;
            int index = _buttonList.IndexOf(button);

            OnButtonMovedFowardEvent(new TwoParamEventArgs<int, int>(PageNumber, index));
        }

        /// <summary>
        /// Handles the ShortcutButton moved backward event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs&lt;int,int&gt;" /> instance containing the event data.</param>
        private void ButtonMovedBackwardEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            var button = (ShortcutButton)sender;
            int index = _buttonList.IndexOf(button);

            OnButtonMovedBackwardEvent(new TwoParamEventArgs<int, int>(PageNumber, index));
        }

        /// <summary>
        /// Handle the panel resize event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void ButtonPanelResize(object sender, EventArgs e)
        {
            UpdateButtonLocation();
        }

        #endregion Events Handling

        #region Public methods

        /// <summary>
        /// Dimensions the space of button panel by specifying the number of row and the number of column.
        /// </summary>
        /// <param name="row">The row size.</param>
        /// <param name="colm">The column size.</param>
        public void Dimension(int row, int colm)
        {
            // Every button is rebuilt even when the size is unchanged, so text, images and
            // highlights set earlier are lost. A row or column below 1 still updates the fields
            // but leaves the existing buttons in place.
            _row = row;
            _column = colm;

            LayoutControl();
        }

        /// <summary>
        /// Updates the menu information.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="imageResx">The image resx.</param>
        /// <param name="text">The text.</param>
        public void UpdateMenuInfo(int index, string imageResx, string text)
        {
            // An index outside 0..Count-1 throws here, before any check. A null or empty image or
            // text leaves the button wholly unchanged, image included.
            ShortcutButton clickedControl = _buttonList[index];

            if (clickedControl == null || string.IsNullOrEmpty(imageResx) || string.IsNullOrEmpty(text))
            {
                return;
            }

            clickedControl.ImageResx = imageResx;
            string formatText;

            // Labels of 19 or more characters are cut to their first 16 plus "...", giving 19
            // characters. A 25-character label shows characters 1 to 16 then "...", and shorter
            // labels are kept whole.
            if (text.Length >= 19)//Best fit text.
            {
                formatText = text.Substring(0, 16) + "...";
            }
            else
            {
                // A label whose measured height in the button's client area stays under the
                // one-line reference plus 1 gets a trailing newline. This lets it take as many
                // lines as the placeholder "-- --\n".
                var size = clickedControl.MeasureStringEx(text, clickedControl.ClientRectangle);
                if (size.Height < _textSize.Height + 1)
                {
                    formatText = text + "\n";
                }
                else
                {
                    formatText = text;
                }
            }

            clickedControl.Text = formatText;
        }

        private string BestFitText(string oldText, string delim, Font font, Control button)
        {
            string text;
            using (Graphics graph = button.CreateGraphics())
            {
                var textSize = graph.MeasureString(oldText, font);
                float width = textSize.Width;
                float height = textSize.Height;
                float newWidth = (button.Width * 2) - 10;

                if (width > newWidth)
                {
                    text = oldText;
                    int totalCharFit = (int)(text.Length * newWidth / width);
                    text = text.Substring(0, totalCharFit - delim.Length) + delim;
                    while (graph.MeasureString(text, font).Width > newWidth)
                    {
                        text = text.Substring(0, (totalCharFit--) - delim.Length) + delim;
                    }
                }
                else if (height < _textSize.Height)
                {
                    text = oldText + "\n";
                }
                else
                {
                    text = oldText;
                }
            }

            return text ?? oldText;
        }

        /// <summary>
        /// Updates the menu text.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        public void UpdateMenuText(int index, string text)
        {
            ShortcutButton clickedControl = _buttonList[index];

            if (clickedControl == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            string formatText;

            // Same 19-character cut as UpdateMenuInfo.
            if (text.Length >= 19)//Best fit text.
            {
                formatText = text.Substring(0, 16) + "...";
            }
            else
            {
                // Same padding rule as UpdateMenuInfo, but without the +1 margin: a label
                // measuring exactly the reference height is not padded here.
                var size = clickedControl.MeasureStringEx(text, clickedControl.ClientRectangle);
                if (size.Height < _textSize.Height)
                {
                    formatText = text + "\n";
                }
                else
                {
                    formatText = text;
                }
            }

            clickedControl.Text = formatText;
        }

        /// <summary>
        /// Updates the menu image.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        public void UpdateMenuImage(int index, string text)
        {
            // An out-of-range index throws; a null or empty resource name is ignored. Only the
            // image changes and the label stays as it was.
            ShortcutButton clickedControl = _buttonList[index];

            if (clickedControl == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            clickedControl.ImageResx = text;
        }

        /// <summary>
        /// Highlights the button.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="highlight">if set to <c>true</c> [highlight].</param>
        public void HighlightButton(int index, bool highlight)
        {
            ShortcutButton clickedControl = _buttonList[index];

            if (clickedControl == null)
            {
                return;
            }

            // The color is read at call time, so changing MenuButtonColor later does not recolor
            // buttons already shown.
            clickedControl.BackColor = highlight ? MenuButtonHighlightColor : MenuButtonColor;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Updates the location of the button.
        /// </summary>
        private void UpdateButtonLocation()
        {
            // Runs on every Resize; until the list holds a full grid there is nothing to place.
            // Returning before SuspendLayout keeps suspend and resume paired.
            if (_buttonList == null || _row <= 0 || _column <= 0 || _buttonList.Count < (_row * _column))
            {
                return;
            }

            SuspendLayout();

            // Integer division drops the remainder: a 480x320 panel with 3 rows and 4 columns
            // gives 120x106 cells and leaves 2 pixels unused at the bottom.
            int buttonWidth = Width / _column;
            int buttonHeight = Height / _row;
            // Buttons only move when the cell size changes, so a resize that gives the same
            // quotients does no work.
            if (buttonWidth != _buttonWidth || buttonHeight != _buttonHeight)
            {
                _buttonHeight = buttonHeight;
                _buttonWidth = buttonWidth;

                var size = new Size(_buttonWidth, _buttonHeight);

                int startHeightLocation = 0;
                int buttonItemCount = 0;
                for (int r = 0; r < _row; r++)
                {
                    int startWidthLocation = 0;
                    for (int c = 0; c < _column; c++)
                    {
                        var button = _buttonList[buttonItemCount];
                        if (button != null)
                        {
                            button.Size = size;
                            button.Location = new Point(startWidthLocation, startHeightLocation);
                        }
                        startWidthLocation = startWidthLocation + _buttonWidth;
                        buttonItemCount++;
                    }
                    startHeightLocation = startHeightLocation + _buttonHeight;
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Calculate the size of the text.
        /// </summary>
        /// <param name="g">The Graphics.</param>
        /// <returns>
        /// An instance of <see cref="System.Drawing.SizeF" />.
        /// </returns>
        private SizeF CalculateTextSize(Graphics g)
        {
            return g.MeasureString("S33LDTFVSWR", MenuFont);
        }

        /// <summary>
        /// Clears the button.
        /// </summary>
        private void ClearButton()
        {
            // Handlers are detached before the list is emptied, since afterwards the panel no
            // longer holds the buttons to unsubscribe from. Buttons are not removed from Controls
            // here.
            if (_buttonList == null)
            {
                return;
            }
            foreach (var button in _buttonList)
            {
                button.ButtonMovedBackwardEvent -= ButtonMovedBackwardEvent;
                button.ButtonMovedFowardEvent -= ButtonMovedFowardEvent;
                button.ButtonClickedEvent -= ButtonClickedEvent;
                button.ButtonPressHoldEvent -= ButtonPressHoldEvent;
            }

            _buttonList.Clear();
        }

        /// <summary>
        /// Lays out the control.
        /// </summary>
        private void LayoutControl()
        {
            // Checked before anything is torn down, so a non-positive size keeps the current
            // buttons.
            if (_column <= 0 ||
                _row <= 0)
            {
                return;
            }

            SuspendLayout();
            _buttonWidth = Width / _column;
            _buttonHeight = Height / _row;

            var size = new Size(_buttonWidth, _buttonHeight);

            if (_buttonList == null)
            {
                _buttonList = new List<ShortcutButton>();
            }
            else
            {
                // Old buttons lose their handlers and leave the panel before the new set is added,
                // so no earlier button can raise panel events.
                ClearButton();
                Controls.Clear();
            }

            int startHeightLocation = 0;
            int buttonItemCount = 0;
            for (int r = 0; r < _row; r++)
            {
                int startWidthLocation = 0;
                for (int c = 0; c < _column; c++)
                {
                    // TabIndex follows the same row-major count as the list index. TextMarginTop
                    // starts the text 18 pixels above the blank icon's height. The placeholder
                    // ends in a newline like a padded label.
                    var button = new ShortcutButton
                                     {
                                         Location = new Point(startWidthLocation, startHeightLocation),
                                         Size = size,
                                         ImageAlignment = EvreRex.Common.Layout.Alignment.Bottom,
                                         BackColor = MenuButtonColor,
                                         ImageResx = "ZENDARO.Gui.Resources.44px-Grey_Blank.png",
                                         TextAlignHorizontal = StringAlignment.Center,
                                         TextMarginTop = Resources._44px_Grey_Blank.Height - 18,
                                         AutoScale = false,
                                         Row = r,
                                         Column = c,
                                         Font = MenuFont,
                                         Text = "-- --\n",
                                         TabIndex = buttonItemCount,
                                     };

                    int iconHeight = Resources._44px_Grey_Blank.Height;
                    // Text aligns to the top only when the cell is taller than the icon.
                    if (size.Height > iconHeight)
                    {
                        button.TextAlignVertical = StringAlignment.Near;
                    }

                    // All buttons share MenuFont, so measuring on the first one covers the whole
                    // grid.
                    if (r == 0 && c == 0)
                    {
                        //Only calculate once.
                        using (Graphics g = button.CreateGraphics())
                        {
                            _textSize = CalculateTextSize(g);
                        }
                    }

                    button.ButtonMovedBackwardEvent += ButtonMovedBackwardEvent;
                    button.ButtonMovedFowardEvent += ButtonMovedFowardEvent;
                    button.ButtonClickedEvent += ButtonClickedEvent;
                    button.ButtonPressHoldEvent += ButtonPressHoldEvent;

                    // Adding in loop order keeps the list row-major, which gives the index the
                    // events report.
                    _buttonList.Add(button);
                    Controls.Add(button);

                    startWidthLocation = startWidthLocation + _buttonWidth;
                    buttonItemCount++;
                }
                startHeightLocation = startHeightLocation + _buttonHeight;
            }

            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            // Only detaches handlers. The buttons stay in Controls, so base.Dispose still disposes
            // them.
            ClearButton();

            base.Dispose(disposing);
        }

        #endregion Private Methods
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Color.FromArgb(201, 201, 201);
            Dock = DockStyle.Fill;
            Size = new Size(500, 500);
            Resize += ButtonPanelResize;
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
