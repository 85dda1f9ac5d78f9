/*
 * Builds an on-screen quick-entry keyboard of 18 image buttons, set out in three bordered panels
 * of three rows by two columns. A narrow function panel beside them holds a Rename Keys button and
 * two separator toggles. The constructor sizes the control, then CreateKeyboardLayout gets button
 * and panel sizes from CalculateSize and creates every control; UpdateKeyboardSize reruns that
 * sizing on the controls already built. A key click raises KeyBoardEvent with the button's
 * caption, plus the current separator when it is switched on. The public RenameState property
 * drives rename mode: it recolours the panel borders, relabels the rename button and highlights
 * the key picked during RenameInitiate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.LayoutManager;
using EvreRex.TransparentControls;
using FlowLayoutPanel = ZENDARO.Gui.Common.Components.LayoutManager.FlowLayoutPanel;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
    public class QuickMatrixKeyboard : UserControl, IKeyboard
    {
        #region Member Variables
        /// <summary>
        /// _sizePanel and _sizeButton are set only by CalculateSize.
        /// </summary>
        private Size _sizePanel;
        private Size _sizeButton;
        /// <summary>
        /// Used as each panel's left margin, top margin and the gap between its buttons.
        /// </summary>
        private const int ButtonGap = 5;
        private const int MaxRow = 3;
        private const int MaxButtonPerRow = 7;
        private FlowLayoutPanel _functionKeyPanel;
        private readonly List<FlowLayoutPanel> _listFlowLayoutPanel;
        /// <summary>
        /// All 18 quick-entry buttons in creation order: panel 0's six, then panel 1's, then panel
        /// 2's. _activeRenameButtonIdx and UpdateButtonText both index this list.
        /// </summary>
        private readonly List<ImageButton> _listImageButton;
        private const int MaxPanel = 3;
        private const int NumRowPerPanel = 3;
        private const int NumColmPerPanel = 2;
        /// <summary>
        /// Value passed with RenameKeyClickedEvent: true while RenameState is Inactive and the
        /// button reads Rename Keys, false in any other state, when it reads Cancel.
        /// </summary>
        private bool _isRenameKey = true;
        private KB_ToggleKey _keySeparatorState;
        private KB_ToggleKey _keySeparatorType;
        private TImageButton _keyRenameKeys;
        /// <summary>
        /// Starts true, matching the state toggle starting on its right side.
        /// </summary>
        private bool _separatorOn;
        private string _separator;
        private QmRenameStateEnum _renameState;
        const string ButtonImageResxNormal = "ZENDARO.Gui.Resources.KB_Key_QM.png";
        const string ButtonImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_QM_Pressed.png";
        public delegate void RenameKeyClickedEventHandler(bool isRenameKey);
        public event RenameKeyClickedEventHandler RenameKeyClickedEvent;
        /// <summary>
        /// Position in _listImageButton of the key picked during RenameInitiate, or -1 after a
        /// return to Inactive.
        /// </summary>
        private int _activeRenameButtonIdx;
        private bool _stretchImage;
        private IContainer components;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for QuickMatrixKeyboard
        /// </summary>
        /// <param name="size"></param>
        public QuickMatrixKeyboard(Size size)
        {
            InitializeComponent();

            KeyboardType = KeyBoardTypeEnum.QuickMatrix1;
            _renameState = QmRenameStateEnum.Inactive;

            // The control is made 2 pixels shorter than the requested size; UpdateKeyboardSize
            // applies the same reduction.
            Size = new Size(size.Width, size.Height - 2);

            _listFlowLayoutPanel = new List<FlowLayoutPanel>();
            _listImageButton = new List<ImageButton>();
            CreateKeyboardLayout();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Method for calculate button size
        /// </summary>
        private void CalculateSize()
        {
            // Divides the control into seven button columns (two in each of three panels plus one
            // in the function panel) and three rows. For a 505 x 150 control, buttons are
            // (150-20)/3 = 43 high and (505-55)/7 = 64 wide, with integer division dropping the
            // remainder. A panel is then 64*2+15 = 143 by 43*3+20 = 149 and the function panel 71
            // wide, so 3*143+71 = 500 fits in 505.
            int buttonHeight = (Size.Height - 20) / 3;
            int buttonWidth = (Size.Width - 55) / 7;
            _sizeButton = new Size(buttonWidth, buttonHeight);
            buttonWidth = (_sizeButton.Width * 2) + 15; // 2* BW + BG
            buttonHeight = (_sizeButton.Height * 3) + 20; // 3* BH + BG + 2*ControlGap
            _sizePanel = new Size(buttonWidth, buttonHeight);
        }

        /// <summary>
        /// To update size of the keyboard forms
        /// </summary>
        /// <param name="newSize"></param>
        public void UpdateKeyboardSize(Size newSize)
        {
            // Resizes the existing panels and buttons in place instead of rebuilding them, so
            // captions, handlers and rename state are kept; each panel's changes are bracketed by
            // BeginUpdate and EndUpdate.
            Size = new Size(newSize.Width, newSize.Height - 2);
            CalculateSize();
            foreach (FlowLayoutPanel t in _listFlowLayoutPanel)
            {
                t.BeginUpdate();
                t.Size = _sizePanel;
                for (int j = 0; j < t.Controls.Count; j++)
                {
                    t.Controls[j].Size = _sizeButton;
                }
                t.EndUpdate();
            }
            _functionKeyPanel.BeginUpdate();
            _functionKeyPanel.Size = new Size(_sizePanel.Width / 2, _sizePanel.Height);
            _keyRenameKeys.Size = _sizeButton;
            _keySeparatorState.Size = _sizeButton;
            _keySeparatorType.Size = _sizeButton;
            _functionKeyPanel.EndUpdate();
        }

        /// <summary>
        /// RenameState property
        /// </summary>
        public QmRenameStateEnum RenameState
        {
            get { return _renameState; }
            set
            {
                // Does nothing when the value is unchanged, so assigning the same state again
                // leaves borders, caption and highlight as they are.
                if (_renameState != value)
                {
                    string buttonText = "Rename Keys";
                    Color borderColor = Color.White;

                    _renameState = value;
                    if (_renameState == QmRenameStateEnum.Inactive)
                    {
                        _isRenameKey = true;
                        // Has to run before the index is reset to -1; in the other order it would
                        // find no active key, and the key picked earlier would keep its
                        // GreenYellow text.
                        HighlightActiveRenameButton(false);
                        _activeRenameButtonIdx = -1;
                    }
                    else
                    {
                        borderColor = Color.GreenYellow;
                        buttonText = "Cancel";
                        _isRenameKey = false;

                        // Only Rename highlights the picked key; RenameInitiate shows the Cancel
                        // caption and green borders but leaves key colours as they are.
                        if (_renameState == QmRenameStateEnum.Rename)
                        {
                            HighlightActiveRenameButton(true);
                        }
                    }

                    foreach (FlowLayoutPanel ctrl in _listFlowLayoutPanel)
                    {
                        ctrl.BeginUpdate();
                        ctrl.BorderColor = borderColor;
                        ctrl.EndUpdate();
                    }
                    _keyRenameKeys.Text = buttonText;
                }
            }
        }
        /// <summary>
        /// Method to Get Button size
        /// </summary>
        public Size ButtonSize { get { return _sizeButton; } }

        /// <summary>
        /// Method to Create Keyboard layout
        /// </summary>
        private void CreateKeyboardLayout()
        {
            // Has to run first, because every control created below takes its size from
            // _sizeButton and _sizePanel.
            CalculateSize();
            const int maxButton = NumRowPerPanel * NumColmPerPanel;
            for (int i = 0; i < MaxPanel; i++)
            {
                FlowLayoutPanel ctrl = new FlowLayoutPanel();
                ctrl.BeginUpdate();
                ctrl.BorderColor = Color.White;
                ctrl.LeftMargin = ButtonGap;
                ctrl.TopMargin = ButtonGap;
                ctrl.ControlGap = ButtonGap;
                ctrl.Radius = 10;

                ctrl.Size = _sizePanel;
                ctrl.Dock = DockStyle.Left;
                ctrl.BackColor = BackColor;



                _listFlowLayoutPanel.Add(ctrl);
                // NumRowPerPanel * NumColmPerPanel gives 6 buttons per panel, 18 in all, each
                // wired to ButtonClick.
                for (int j = 0; j < maxButton; j++)
                {

                    ImageButton buttonTest = new ImageButton
                    {
                        Size = _sizeButton,
                        ImageResxNormal = ButtonImageResxNormal,
                        ImageResxPressed = ButtonImageResxPressed,
                        StretchImage = _stretchImage

                    };
                    buttonTest.Click += ButtonClick;
                    buttonTest.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
                    _listImageButton.Add(buttonTest);
                    ctrl.Add(buttonTest);
                }
                ctrl.EndUpdate();
            }


            _functionKeyPanel = new FlowLayoutPanel();
            _functionKeyPanel.BeginUpdate();


            _functionKeyPanel.BorderColor = Color.Transparent;
            _functionKeyPanel.BackColor = BackColor;
            _functionKeyPanel.LeftMargin = ButtonGap;
            _functionKeyPanel.TopMargin = ButtonGap;
            _functionKeyPanel.ControlGap = ButtonGap;
            _functionKeyPanel.Radius = 10;
            _functionKeyPanel.Size = new Size(_sizePanel.Width / 2, _sizePanel.Height);
            _functionKeyPanel.Dock = DockStyle.Left;

            Controls.Add(_functionKeyPanel);


            _keyRenameKeys = new TImageButton
            {
                Size = _sizeButton,
                Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12),
                ImageResxNormal = ButtonImageResxNormal,
                ImageResxPressed = ButtonImageResxPressed,
                StretchImage = _stretchImage
            };
            _isRenameKey = true;

            _keyRenameKeys.Click += RenameKeyClick;
            _keyRenameKeys.Text = "Rename Keys";
            _functionKeyPanel.Add(_keyRenameKeys);
            _renameState = QmRenameStateEnum.Inactive;

            _keySeparatorState = new KB_ToggleKey
            {
                Size = _sizeButton,
                Text = @"Separator",
                RightLabel = "On",
                LeftLabel = "Off",
                StretchImage = _stretchImage,
                IsRight = true
            };
            // Kept in step with IsRight = true above, so the first key press already appends a
            // separator.
            _separatorOn = true;
            _keySeparatorState.Click += KeySeparatorStateClick;
            _functionKeyPanel.Add(_keySeparatorState);

            _keySeparatorType = new KB_ToggleKey
            {
                Size = _sizeButton,
                Text = @"Separator",
                RightLabel = "-",
                LeftLabel = "_",
                StretchImage = _stretchImage,
                RightTextAlignVertical = StringAlignment.Near,
                LeftTextAlignVertical = StringAlignment.Far,
                IsRight = true
            };

            // Starts as "-" because the type toggle begins on its right side.
            _separator = _keySeparatorType.RightLabel;
            _keySeparatorType.Click += KeySeparatorTypeClick;
            _functionKeyPanel.Add(_keySeparatorType);
            _functionKeyPanel.EndUpdate();
            // The function panel was added first. WinForms lays out docked controls from the end
            // of the Controls collection, so adding the key panels in reverse puts panel 0
            // leftmost, then panels 1 and 2, with the function panel on the right.
            for (int i = _listFlowLayoutPanel.Count - 1; i >= 0; i--)
            {
                Controls.Add(_listFlowLayoutPanel[i]);

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detaches the click handlers on every Dispose call, whether or not disposing is true.
            OnDisposed();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(37, 37, 37);
            Name = "QuickMatrixKeyboard";
            Size = new Size(505, 150);
            ResumeLayout(false);
        }

        private void OnDisposed()
        {

            foreach (ImageButton button in _listImageButton)
            {
                button.Click -= ButtonClick;
            }

            _keyRenameKeys.Click -= RenameKeyClick;
            _keySeparatorState.Click -= KeySeparatorStateClick;
            _keySeparatorType.Click -= KeySeparatorTypeClick;
        }



        private void KeySeparatorTypeClick(object sender, EventArgs e)
        {
            // Takes the label of whichever side the type toggle shows: "-" on the right, "_" on
            // the left.
            _separator = _keySeparatorType.IsRight ? _keySeparatorType.RightLabel : _keySeparatorType.LeftLabel;
        }

        private void KeySeparatorStateClick(object sender, EventArgs e)
        {
            // The right side means on.
            _separatorOn = _keySeparatorState.IsRight;
        }

        /// <summary>
        /// Reports the current mode to listeners. The control does not change RenameState here, so
        /// the flag changes only when something assigns RenameState.
        /// </summary>
        private void RenameKeyClick(object sender, EventArgs e)
        {
            if (RenameKeyClickedEvent != null)
            {
                RenameKeyClickedEvent(_isRenameKey);
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            // Nothing is sent and no rename index is recorded when KeyBoardEvent has no
            // subscribers. For example, caption "AB" with the separator on and set to "_" sends
            // "AB_" as a String action.
            if (KeyBoardEvent != null)
            {
                var ctrl = (ImageButton)sender;
                string tempText = ctrl.Text;
                if (_separatorOn)
                {
                    tempText += _separator;
                }
                // During RenameInitiate the pressed key's position is stored, so a later switch to
                // Rename can highlight that key.
                if (_renameState == QmRenameStateEnum.RenameInitiate)
                {
                    _activeRenameButtonIdx = _listImageButton.IndexOf(ctrl);
                }
                KeyBoardEvent(sender, new KeyboardEventArgs(KeyPressedActionTypeEnum.String, tempText));
            }
        }

        public void HighlightActiveRenameButton(bool isActive)
        {
            // Colours the stored key GreenYellow or back to Black, and does nothing when the index
            // is -1.
            if (_activeRenameButtonIdx != -1)
            {
                ImageButton btn = _listImageButton[_activeRenameButtonIdx];
                btn.ForeColor = isActive ? Color.GreenYellow : Color.Black;
            }
        }

        public int ActiveRenameButton
        {
            get { return _activeRenameButtonIdx; }
        }

        /// <summary>
        /// Update keyboard text
        /// </summary>
        /// <param name="labels"></param>
        public void UpdateButtonText(string[] labels)
        {
            // Assigns captions in order from button 0. Labels after the 18th are ignored, and
            // buttons after the last label keep their current text.
            int count = 0;
            foreach (string label in labels)
            {
                if (count > _listImageButton.Count - 1)
                    return;
                _listImageButton[count].Text = label;
                count++;
            }
        }
        /// <summary>
        /// Fetches the Bold12 font again for the 18 keys and the rename button; the two separator
        /// toggles are left unchanged.
        /// </summary>
        public void UpdateButtonFont()
        {
            foreach (ImageButton button in _listImageButton)
            {
                button.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
            }
            _keyRenameKeys.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
        }
        /// <summary>
        /// Update keyboard text
        /// </summary>
        /// <param name="list"></param>
        public void UpdateButtonText(List<string> list)
        {
            // Same mapping as the array overload: list order to button order, with extra entries
            // ignored.
            int count = 0;
            foreach (string i in list)
            {
                if (count > _listImageButton.Count - 1)
                    break;
                _listImageButton[count].Text = i;
                count++;
            }
        }
        #endregion

        #region IKeyboard Implementation
        /// <summary>
        /// Set to QuickMatrix1 by the constructor; nothing else in this control reads it.
        /// </summary>
        public KeyBoardTypeEnum KeyboardType { get; set; }

        /// <summary>
        /// Raised only by ButtonClick, always with KeyPressedActionTypeEnum.String and the caption
        /// text.
        /// </summary>
        public event EventHandler<KeyboardEventArgs> KeyBoardEvent;
        #endregion
    }
}
