/*
 * An on-screen keyboard made of three stacked FlowLayoutPanel rows of ImageButtons whose captions
 * are supplied from outside; clicking or double-clicking a button raises KeyBoardEvent with that
 * button's text. The constructor stores the sizes and builds the rows once; UpdateKeyboardSize,
 * UpdateButtonFont and UpdateButtonText later resize, restyle or relabel the same buttons without
 * rebuilding. _listImageButton holds the buttons row by row, top row first, and the
 * UpdateButtonText overloads fill them in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.LayoutManager;
using FlowLayoutPanel = ZENDARO.Gui.Common.Components.LayoutManager.FlowLayoutPanel;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
	public class StandardKeyboard : UserControl, IKeyboard
	{
        private const int MaxPanel = 3;
        private const int MaxButtonPerPanel = 10;
        /// <summary>
        /// These defaults are replaced by the constructor arguments before any layout is built.
        /// </summary>
        private readonly int _myBorder = 8;
        private readonly int _myButtonGap = 5;
	    private Size _sizePanel;
        private Size _sizeButton;
        private int _totalButton;
	    private readonly List<ImageButton> _listImageButton;
        private readonly List<FlowLayoutPanel> _listFlowLayoutPanel;
        /// <summary>
        /// Nothing here assigns it, so every key is created with StretchImage false and draws its
        /// image at natural size, centered.
        /// </summary>
        private bool _stretchImage;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// The sizes, gaps and both lists must be set before CreateKeyBoardLayout, which reads all
        /// of them.
        /// </summary>
        public StandardKeyboard(Size mySize, Size panelSize, Size buttonSize, int border, int buttonGap)
		{
			InitializeComponent();
            SuspendLayout();
            KeyboardType = KeyBoardTypeEnum.AlphaLower;
            Size = mySize;
            _sizePanel = panelSize;
            _sizeButton = buttonSize;
            _myBorder = border;
            _myButtonGap = buttonGap;
            _listFlowLayoutPanel = new List<FlowLayoutPanel>();
            _listImageButton = new List<ImageButton>();
            CreateKeyBoardLayout();
            ResumeLayout();
		}

        /// <summary>
        /// Each row is resized inside BeginUpdate/EndUpdate so it is laid out once; row LeftMargin
        /// values are not recomputed, so the stagger stays based on the original button width.
        /// </summary>
        public void UpdateKeyboardSize(Size mySize, Size panelSize, Size buttonSize)
        {
            Size = mySize;
            _sizePanel = panelSize;
            _sizeButton = buttonSize;
            
            foreach (var layout in _listFlowLayoutPanel)
            {
                layout.BeginUpdate();
                layout.Size = panelSize;
                for (var i = 0; i < layout.Controls.Count; i++)
                {
                    layout.Controls[i].Size = buttonSize;
                }
                layout.EndUpdate();
            }
        }

        private void CreateKeyBoardLayout()
        {
            for (var i = 0; i < MaxPanel; i++)
            {
                // Rows get 10, 9 and 8 buttons, 27 in total.
                var numberButton =  MaxButtonPerPanel - i;
                // Each lower row is shifted right by half a button plus half a gap: border 8,
                // button width 50, gap 5 give row 1 = 8 + 25 + 2 = 35 and row 2 = 8 + 50 + 5 = 63
                // (integer division).
                var leftMargin = _myBorder + (i * (_sizeButton.Width/2) + i * _myButtonGap/2);

               var panel = new FlowLayoutPanel();
                panel.BeginUpdate();
                panel.Size = _sizePanel;
                panel.Dock = DockStyle.Top;
                panel.BackColor = BackColor;
                panel.LeftMargin = leftMargin;
                panel.ControlGap = _myButtonGap;
                _listFlowLayoutPanel.Add(panel);

                for (var j = 0; j < numberButton; j++)
                {
                    var btn = new ImageButton
                              {
                                  Size = _sizeButton,
                                  ImageResxNormal = "ZENDARO.Gui.Resources.KB_Key.png",
                                  ImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_Pressed.png",
                                  StretchImage = _stretchImage
                              };
                    btn.Click += ButtonClick;
                    // A double click is forwarded to ButtonClick, so fast repeated taps still each
                    // emit a key.
                    btn.DoubleClick += ButtonDoubleClick;
                    btn.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold14);
                    _listImageButton.Add(btn);
                    panel.Add(btn);
                }
                panel.EndUpdate();
            }

            // Rows are added in reverse because top-docked controls later in the collection are
            // docked first; this puts the 10-button row at the top.
            for (var i = _listFlowLayoutPanel.Count - 1; i >= 0; i--)
            {
                Controls.Add(_listFlowLayoutPanel[i]);
            }
            // Caps how many labels UpdateButtonText assigns.
            _totalButton = _listImageButton.Count;
        }

        /// <summary>
        /// Detaches the Click handlers; Dispose calls it whether or not disposing is true.
        /// </summary>
        private void OnDisposed()
        {
            foreach (var btn in _listImageButton)
            {
                btn.Click -= ButtonClick;
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            if (KeyBoardEvent == null)
            {
                return;
            }
            // The cast reads ImageButton.Text, the caption shown on the key, rather than the
            // hidden Control.Text.
            KeyBoardEvent(sender, new KeyboardEventArgs(KeyPressedActionTypeEnum.String, ((ImageButton) sender).Text));
        }

        private void ButtonDoubleClick(object sender, EventArgs e)
        {
            ButtonClick(sender, e);
        }
	    public void UpdateButtonFont()
        {
            foreach (var btn in _listImageButton)
            {
                btn.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold14);
            }
            
        }
        /// <summary>
        /// Labels past the 27th are ignored; a shorter list leaves the remaining buttons' captions
        /// as they were.
        /// </summary>
        public void UpdateButtonText(List<string> list)
		{
			var i = 0;	
			foreach (var item in list)
			{
                if (i >= _totalButton)
                {
                    break;
                }
                _listImageButton[i].Text = item;
                i++;
            }
		}

        /// <summary>
        /// Same rules as the list overload; the lambda runs at once on the calling thread, and its
        /// return only ends the loop early.
        /// </summary>
        public void UpdateButtonText(string[] labels)
        {
            Action action = (() =>
                                 {
                                     var i = 0;
                                     foreach (var item in labels)
                                     {
                                         if (i >= _totalButton)
                                         {
                                             return;
                                         }
                                         _listImageButton[i].Text = item;
                                         i++;
                                     }
                                 });
            action.Invoke();
        }

        /// <summary>
        /// Set to AlphaLower by the constructor and not read elsewhere in this class.
        /// </summary>
        public KeyBoardTypeEnum KeyboardType { get; set; }

        public event EventHandler<KeyboardEventArgs> KeyBoardEvent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            OnDisposed();
            base.Dispose(disposing);
        }
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// StandardKeyboard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.Font = new Font("Arial", 11F, FontStyle.Bold);
			this.Name = "StandardKeyboard";
			this.Size = new System.Drawing.Size(555, 291);
			this.ResumeLayout(false);

		}
    }
}
