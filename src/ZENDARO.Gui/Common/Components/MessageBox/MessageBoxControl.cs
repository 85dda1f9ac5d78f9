/*
 * Lays out and positions a message box overlay: a border-coloured outer control holding an inset
 * panel, with a bold title label above a filled message label. The properties forward straight to
 * those child controls, so whatever is set before showing is what gets measured. BeginShow always
 * runs the same sequence: grow to the maximum size, shrink the height to fit the measured title
 * and message, centre within the dialog manager's client area, then call PlayAlert. The maximum
 * size is taken from the primary screen when the control is constructed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.MessageBox;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components.MessageBox
{
    public partial class MessageBoxControl : UserControl
    {

        private const int TopPadding = 25;
        private const int BottomPadding = 25;
        private const int TitlePadding = 10;
        private const int SidePadding = 12;
        private const int BorderGap = 2;

        /// <summary>
        /// Upper bounds are set once in the constructor to half the primary screen's width and 90
        /// percent of its height; a 1920x1080 screen gives 960 and 972.
        /// </summary>
        private int _maxWidth;
        private int _maxHeigth;

        public MessageBoxControl()
        {
            InitializeComponent();
            _maxWidth = (int)(Screen.PrimaryScreen.Bounds.Width * 0.5);
            _maxHeigth = (int)(Screen.PrimaryScreen.Bounds.Height * 0.9);
        }

        #region "Properties"

        public String Title
        {
            get
            {
                return TitleLabel.Text;
            }
            set
            {
                TitleLabel.Text = value;
            }
        }

        public String Message
        {
            get
            {
                return TextLabel.Text;
            }
            set
            {
                TextLabel.Text = value;
            }
        }

        /// <summary>
        /// The outer control's background shows only as the 2-pixel frame around the inset
        /// DisplayPanel, so it serves as the border colour.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return BackColor;
            }
            set
            {
                BackColor = value;
            }
        }

        public Color ControlColor
        {
            get
            {
                return DisplayPanel.BackColor;
            }
            set
            {
                DisplayPanel.BackColor = value;
                Invalidate();
            }
        }

        public Font TitleFont
        {
            get
            {
                return TitleLabel.Font;
            }
            set
            {
                TitleLabel.Font = value;
            }
        }

        public Color TitleForeColor
        {
            get
            {
                return TitleLabel.ForeColor;
            }
            set
            {
                TitleLabel.ForeColor = value;
            }
        }

        public Font MessageFont
        {
            get
            {
                return TextLabel.Font;
            }
            set
            {
                TextLabel.Font = value;
            }
        }

        public Color MessageForeColor
        {
            get
            {
                return TextLabel.ForeColor;
            }
            set
            {
                TextLabel.ForeColor = value;
            }
        }

        public bool PlayAlertSound { get; set; }

        #endregion

        public void BeginShow()
        {
            // Assuming the optimal size is the maximum allowed size. We nedd this to iterate over the controls to find the optimal size.
            Size = new Size(_maxWidth, _maxHeigth);

            // This must run after the resize so that the label client rectangles passed to
            // MeasureStringEx are those of the maximum size. CenterControl comes next because it
            // reads the final Width and Height.
            SetOptimalSize();

            CenterControl();

            PlayAlert();
        }

        private void PlayAlert()
        {
        }

        #region Auxiliar Methods

        /// <summary>
        /// The height is the measured title and message heights, plus twice the message label's
        /// top/bottom margin, plus 60 pixels of padding, capped at the maximum. For example, title
        /// 22, message 60 and margin 10 give 22+60+20+60 = 162, so the control becomes
        /// (maxWidth+12) by 166, the title label 32 high and the panel 160 high. The width is
        /// always the maximum plus SidePadding, whatever the text length.
        /// </summary>
        private void SetOptimalSize()
        {
            //sizes we can use for out height calculation
            var titleStringSize = TitleLabel.MeasureStringEx(Title, TitleLabel.ClientRectangle);
            var textStringSize = TextLabel.MeasureStringEx(Message, TextLabel.ClientRectangle);

            var bottomAndTopPadding = (TopPadding + BottomPadding) + TitlePadding; //Top + Bottom + Title padding

            //the possible final height
            int possibleFinalHeight = (titleStringSize.Height + textStringSize.Height) + TextLabel.MarginTopBottom * 2 //Sum of all text paddings
                                          + bottomAndTopPadding; //Sum of all container paddings

            //the best possible height according to the total height space available for the control            
            var finalHeight = Math.Min(possibleFinalHeight, _maxHeigth);
          
            //the size we calculated                       
            Size = new Size(_maxWidth + SidePadding, finalHeight + BorderGap * 2);

            //force the height for the internal containers
            TitleLabel.Height = titleStringSize.Height + TitlePadding;
            DisplayPanel.Height = finalHeight - (BorderGap);
            
        }

        /// <summary>
        /// Centres the control in the dialog manager's client rectangle using integer halving. On
        /// any axis where that area is not larger than the control, the coordinate stays 0. A
        /// 1024-wide area and a 972-wide control give x = 26.
        /// </summary>
        private void CenterControl()
        {
            int xPosition = 0, yPosition = 0;
            Rectangle clientSize = GuiManagerFactory.Instance.GetDialogManager().ClientRectangle;
            var parentWidth = clientSize.Width;
            var parentHeight = clientSize.Height;
            var controlWidth = Width;
            var controlHeigth = Height;

            if (parentWidth > controlWidth)
            {
                xPosition = (parentWidth - controlWidth) / 2;
            }

            if (parentHeight > controlHeigth)
            {
                yPosition = (parentHeight - controlHeigth) / 2;
            }

            Location = new Point(xPosition, yPosition);
        }


        #endregion
    }
}
