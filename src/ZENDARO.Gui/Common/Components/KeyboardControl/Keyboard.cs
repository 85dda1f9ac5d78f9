/*
 * Provides an on-screen touch keyboard control with two swappable key grids, a standard letter and
 * number grid and a two-page quick-matrix grid of EZ Name keys, above a bottom row of function
 * keys. The constructor's first Size assignment runs CalculateSize, which builds the panels,
 * grids, function keys and rename controls; later resizes only rescale them. Function-key clicks
 * go through the KeyboardType setter, which updates the key highlights and then calls
 * UpdateKeyboardType to swap grids by the previous type and load labels from the shared
 * KeyboardSettings. Key presses from both grids are funneled into KeyBoardKeyPressedEvent, which
 * either raises KeyBoardEvent or, during an EZ Name rename, edits the rename text box. A rename
 * moves the quick matrix's RenameState from RenameInitiate to Rename to Inactive, growing the
 * control so the top strip can show the text box, Done button and painted prompts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EvreRex;
using EvreRex.TransparentControls;

using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.LayoutManager;

namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
	/// <summary>
	/// Rename flow: the quick matrix's rename key raises RenameKeyClickedEvent(true), putting it in
	/// RenameInitiate; the next quick-matrix key touched becomes the target and the state moves to
	/// Rename; Done commits the text into the settings and returns to Inactive.
	/// </summary>
	public sealed class Keyboard : UserControl, IKeyboard
	{
		/// <summary>
		/// Order matters here: the settings and the function-key panel must exist before Size is
		/// assigned, because that assignment runs CalculateSize, which reads key labels from the
		/// settings and fills the panel.
		/// </summary>
		public Keyboard(Size sz, KeyboardSettings settings)
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			_myBrush = new SolidBrush(Color.FromArgb(201, 201, 201));
			_myPen = new Pen(Color.FromArgb(37, 37, 37));
			// Font for the prompts painted in TopPanel during a rename.
			_myFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold14); 

			_myBrush = new SolidBrush (Color.FromArgb(201, 201, 201));
			_myPen = new Pen (Color.FromArgb(37, 37, 37));

			
			// Seeds the current type so the KeyboardType assignment below does nothing when the
			// default is AlphaLower; the key highlights then keep the values given when
			// CalculateSize created the keys.
			_kbType = KeyBoardTypeEnum.AlphaLower;

			_panelFunctionKey = new LayoutManager.FlowLayoutPanel
				{
					BackColor = BackColor,
				};
			

			_kbSettings = settings;
			
			// Goes through the hiding Size property, so with _isInitialized still true this first
			// call builds all child controls.
			Size = sz;
	
			// Set on the field, not the KeyBoardFunction property, so the alpha and EZ Name keys
			// stay enabled.
			_function = KeyBoardFunction.Standard;
			KeyboardType = _kbSettings.DefaultKeyboard;

			HasEZRename = false;

		}

		#region Private Methods

        /// <summary>
        /// Splits the height into MaxPanel equal rows after one BorderGap, and the width into
        /// MaxButtonPanel button widths after two border gaps and ten button gaps. For a 1052 x 406
        /// control: row height (406-6)/4 = 100, button width (1052-12-40)/10 = 100, button height
        /// 100-4 = 96, and the key panel is 1052 x 300.
        /// </summary>
        private void CalculateSize()
        {
            int width = Width;
            int height = (Height - BorderGap) / MaxPanel;

            _sizePanel = new Size(width, height);

            width = (width - (BorderGap * 2) - (ButtonGap * MaxButtonPanel)) / MaxButtonPanel;
			height -= ButtonGap;
			
			_sizeButton = new Size(width, height);

            SuspendLayout();
            _panelFunctionKey.BeginUpdate();

            // Only the first call creates controls; the flag is cleared below so later resizes
            // take the else branch.
            if (_isInitialized)
            {
                // Holds three of the four rows; the fourth is the function-key row.
                _panelKey = new Panel { Size = new Size(_sizePanel.Width, _sizePanel.Height * (MaxPanel - 1)), BackColor = BackColor, Dock = DockStyle.Bottom };

                // Starts with lowercase labels, and its presses go straight to the shared
                // key-press funnel.
                _kbStandard = new StandardKeyboard(_panelKey.Size, _sizePanel, _sizeButton, BorderGap, ButtonGap);
                _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.AlphaLower).KeyList);
                _kbStandard.BackColor = BackColor;
                _kbStandard.KeyBoardEvent += KeyBoardKeyPressedEvent;

                _panelKey.Controls.Add(_kbStandard);

                _panelFunctionKey.Size = _sizePanel;
                _panelFunctionKey.Dock = DockStyle.Bottom;

                // Specify border and gap around controls.
                _panelFunctionKey.ControlGap = ButtonGap;
                _panelFunctionKey.LeftMargin = BorderGap;

                // Shift is a picture box: its pressed look is set by MouseDown and then kept or
                // undone in ShiftKeyClick.
                _keyShift = new TPictureBox { ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter, StretchImage = _stretchImage, Name = "ShiftKey", Size = _sizeButton, Text = " " };
                _keyShift.MouseDown += KeyShiftMouseDown;
                _keyShift.Click += ShiftKeyClick;
                _keyShift.ImageResx = ShiftImageResxNormal;
                _shiftImageResx = _keyShift.ImageResx;
                _shiftDown = false;

                // Starts on (IsOff false) to match the initial AlphaLower type.
                _keyAlpha = new KB_FunctionKey { Font = Font, Size = _sizeButton, ForeColor = ForeColor, Name = "AlphaKey", Text = "abc", StretchImage = _stretchImage, IsOff = false };
                _keyAlpha.Click += AlphaKeyClick;
                
                _keyNumeric = new KB_FunctionKey { Size = _sizeButton, Font = Font, ForeColor = ForeColor, Name = "NumericKey", Text = "123@", StretchImage = _stretchImage};
                _keyNumeric.Click += NumericKeyClick;

				// No size is given here; it is sized after the if/else as four buttons wide.
				_keySpace = new TImageButton { Font = Font, ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter, ImageResxNormal = SpaceImageResxNormal,
					ImageResxPressed = SpaceImageResxPressed, StretchImage = _stretchImage, Name = "SpaceKey", Text = "Space" };
				_keySpace.Click += SpaceKeyClick;

				_keyEasyname1 = new KB_FunctionKey { Size = _sizeButton, Font = Font, ForeColor = ForeColor, Name = "EasyName1Key", StretchImage = _stretchImage, Text = "EZ Name Page 1" };
                _keyEasyname1.Click += EasyName1KeyClick;

                _keyEasyname2 = new KB_FunctionKey { Size = _sizeButton, Font = Font, ForeColor = ForeColor, Name = "EasyName2Key", StretchImage = _stretchImage, Text = "EZ Name Page 2" };
                _keyEasyname2.Click += EasyName2KeyClick;

                _keyDelete = new TImageButton { Size = _sizeButton, ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter, ImageResxNormal = DeleteImageResxNormal,
					ImageResxPressed = DeleteImageResxPressed, StretchImage = _stretchImage };
				_keyDelete.Click += DeleteKeyClick;
				_keyDelete.Name = "DeleteKey";
                _keyDelete.Text = " ";
                
                // Added in display order across the row: the six single-width keys plus the
                // four-wide space key fill the MaxButtonPanel widths.
                _panelFunctionKey.Add(_keyShift);
                _panelFunctionKey.Add(_keyAlpha);
				_panelFunctionKey.Add(_keyNumeric);
				_panelFunctionKey.Add(_keySpace);
                _panelFunctionKey.Add(_keyEasyname1);
                _panelFunctionKey.Add(_keyEasyname2);
                _panelFunctionKey.Add(_keyDelete);

                // Starts hidden; UpdateKeyboardType shows it for quick-matrix types. Its presses
                // go through KbQuickMatrixKeyBoardEvent so a press can first be taken as the
                // rename target.
                _kbQuickMatrix = new QuickMatrixKeyboard(_panelKey.Size);
                _kbQuickMatrix.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.QuickMatrix1).KeyList);
                _kbQuickMatrix.BackColor = BackColor;
                _kbQuickMatrix.KeyBoardEvent += KbQuickMatrixKeyBoardEvent;
                _kbQuickMatrix.RenameKeyClickedEvent += QuickMatrixKbRenameKeyClickedEvent;

                _panelKey.Controls.Add(_kbQuickMatrix);
                _kbQuickMatrix.Visible = false;

                // WinForms docks the last-added control first, so the function-key row takes the
                // very bottom, the key panel sits above it, and the fill-docked TopPanel gets the
                // strip left at the top.
                Controls.Add(_panelKey);
                Controls.Add(_panelFunctionKey);

                // Lives in TopPanel and stays hidden until TopPanelPaint sees the Rename state.
                _ezNameDoneButton = new TImageButton
                    {
                        Font = new Font("Arial", 12, FontStyle.Bold),
                        ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter,
                        ImageResxNormal = "ZENDARO.Gui.Resources.KB_Key_QM.png",
                        ImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_QM_Pressed.png",
                        StretchImage = _stretchImage,
                        Name = "DoneKey",
                        Text = "Done",
                        Visible = false,
                    };
                _ezNameDoneButton.Click += EzNameDoneButtonClick;
                TopPanel.Controls.Add(_ezNameDoneButton);

                // Edit box for the EZ Name being renamed; its visibility is also driven by
                // TopPanelPaint.
                _ezNameRenameText = new RoundTextBoxControl
                                        {
                                            Font = new Font("Arial", 12, FontStyle.Bold),
                                            Text = "System",
                                            Visible = false,
                                            BackColor = Color.FromArgb(37, 37, 37),
                                            Radius = 15,
                                            ShadowText = " ",
                                        };
                TopPanel.Controls.Add(_ezNameRenameText);
            }
            else
            {
                // Later resizes only rescale the existing panels and grids.
                _panelFunctionKey.Size = _sizePanel;
                _panelKey.Size = new Size(_sizePanel.Width, _sizePanel.Height * (MaxPanel - 1));

                _kbStandard.UpdateKeyboardSize(_panelKey.Size, _sizePanel, _sizeButton);
                _kbQuickMatrix.UpdateKeyboardSize(_panelKey.Size);
            }

            _isInitialized = false;

            // Quick-matrix button size drives the rename controls, with Done pinned to TopPanel's
            // top-right corner; RenameStateActive also uses this height to grow the control.
            _sizeQmButton = _kbQuickMatrix.ButtonSize;
            _ezNameDoneButton.Location = new Point(TopPanel.Width - BorderGap - _sizeQmButton.Width, BorderGap);
            _ezNameDoneButton.Size = _sizeQmButton;

            _ezNameRenameText.Location = new Point(5, BorderGap);
            _ezNameRenameText.Size = _sizeQmButton;

            _keyShift.Size = _sizeButton;
            _keyAlpha.Size = _sizeButton;
            _keyNumeric.Size = _sizeButton;
            _keyEasyname1.Size = _sizeButton;
            _keyEasyname2.Size = _sizeButton;
            _keyDelete.Size = _sizeButton;


            // Spans four button widths and the three gaps between them, e.g. 4*100 + 3*4 = 412.
            _keySpace.Size = new Size(_sizeButton.Width * 4 + (ButtonGap * 3), _sizeButton.Height);

            ResumeLayout();
            _panelFunctionKey.EndUpdate();
        }

        /// <summary>
        /// Detaches the handlers attached in CalculateSize; it relies on the constructor's first
        /// Size assignment having created these controls.
        /// </summary>
        private void OnDisposed()
        {
            _keyShift.MouseDown -= KeyShiftMouseDown;
            _keyShift.Click -= ShiftKeyClick;
            _keyAlpha.Click -= AlphaKeyClick;
            _keyNumeric.Click -= NumericKeyClick;
			_keySpace.Click -= SpaceKeyClick;
            _keyEasyname1.Click -= EasyName1KeyClick;
            _keyEasyname2.Click -= EasyName2KeyClick;
			_keyDelete.Click -= DeleteKeyClick;
            _kbStandard.KeyBoardEvent -= KeyBoardKeyPressedEvent;
            _kbQuickMatrix.KeyBoardEvent -= KbQuickMatrixKeyBoardEvent;
            _kbQuickMatrix.RenameKeyClickedEvent -= QuickMatrixKbRenameKeyClickedEvent;

            _ezNameDoneButton.Click -= EzNameDoneButtonClick;
        }
        #endregion

        #region Internal Methods
		
		/// <summary>
		/// The rename text box takes the Bold12 font from FontFactoryController, and both grids
		/// refresh their own button fonts.
		/// </summary>
		internal void UpdateKeyboardFont()
        {
            _ezNameRenameText.Font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12); 

            _kbStandard.UpdateButtonFont();
            _kbQuickMatrix.UpdateButtonFont();
        }

        /// <summary>
        /// Swaps grid visibility and reloads labels for type, treating _kbType as the previous
        /// type, so the KeyboardType setter must call it before storing the new value. Moving
        /// within the standard family or between the two quick-matrix pages only changes labels;
        /// crossing families also hides one grid and shows the other. Called with the current type,
        /// it just reloads labels.
        /// </summary>
        private void UpdateKeyboardType(KeyBoardTypeEnum type)
        {
            if (_kbType == KeyBoardTypeEnum.AlphaLower || _kbType == KeyBoardTypeEnum.AlphaUpper || _kbType == KeyBoardTypeEnum.Numeric)
            {
                switch (type)
                {
                    case KeyBoardTypeEnum.AlphaUpper:
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.AlphaUpper).KeyList);
                        break;

                    case KeyBoardTypeEnum.AlphaLower:
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.AlphaLower).KeyList);
                        break;

                    case KeyBoardTypeEnum.Numeric:
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.Numeric).KeyList);
                        break;

                    case KeyBoardTypeEnum.QuickMatrix1:
                        _kbStandard.Visible = false;
                        _kbQuickMatrix.Visible = true;
                        _kbQuickMatrix.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.QuickMatrix1).KeyList);
                        break;

                    case KeyBoardTypeEnum.QuickMatrix2:
                        _kbStandard.Visible = false;
                        _kbQuickMatrix.Visible = true;
                        _kbQuickMatrix.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.QuickMatrix2).KeyList);
                        break;
                }
            }
            else
            {
                switch (type)
                {
                    case KeyBoardTypeEnum.AlphaUpper:
                        _kbQuickMatrix.Visible = false;
                        _kbStandard.Visible = true;
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.AlphaUpper).KeyList);
                        break;

                    case KeyBoardTypeEnum.AlphaLower:
                        _kbQuickMatrix.Visible = false;
                        _kbStandard.Visible = true;
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.AlphaLower).KeyList);
                        break;

                    case KeyBoardTypeEnum.Numeric:
                        _kbQuickMatrix.Visible = false;
                        _kbStandard.Visible = true;
                        _kbStandard.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.Numeric).KeyList);
                        break;

                    case KeyBoardTypeEnum.QuickMatrix1:
                        _kbQuickMatrix.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.QuickMatrix1).KeyList);
                        break;
                    case KeyBoardTypeEnum.QuickMatrix2:
                        _kbQuickMatrix.UpdateButtonText(_kbSettings.GetKeys(KeyBoardTypeEnum.QuickMatrix2).KeyList);
                        break;
                }
            }
        }

        /// <summary>
        /// Commits a rename: shrinks the control back, ends the rename state, stores the typed text
        /// and returns to the edited quick-matrix page.
        /// </summary>
        private void EzNameDoneButtonClick(object sender, EventArgs e)
        {
            RenameStateActive = false;
            _kbQuickMatrix.RenameState = QmRenameStateEnum.Inactive;

            // Written through the settings, which is where UpdateKeyboardType reads labels from.
            _kbSettings.GetKeys(_ezKbType).UpdateKey(_ezKbIdx, _ezNameRenameText.Text);

            _keyNumeric.IsOff = true;
        
            // Switches back to the page being edited; typing happened on the alpha grid selected
            // when the target key was chosen.
            if(_ezKbType == KeyBoardTypeEnum.QuickMatrix1)
            {
                EasyName1KeyClick(sender, e);
            }
            else
            {
                EasyName2KeyClick(sender, e);
            }

            // When the edited page is now shown, labels are reloaded here, because the
            // KeyboardType setter does nothing if the type was unchanged.
            if(_kbType == _ezKbType)
            {
                UpdateKeyboardType(_ezKbType);
            }

            // Reported through HasEZRename until ResetKeyboard clears it.
            HasEZRename = true;
        }

        /// <summary>
        /// True starts a rename by growing the control and waiting for a key to be touched, with an
        /// empty text box; false cancels it, shrinking back without saving.
        /// </summary>
        private void QuickMatrixKbRenameKeyClickedEvent(bool state)
        {
            // Enable rename on click.
            if(state)	
            {
                RenameStateActive = true;
                _kbQuickMatrix.RenameState = QmRenameStateEnum.RenameInitiate;
                _ezNameRenameText.Text = "";
            }
            else
            {
                RenameStateActive = false;
                _kbQuickMatrix.RenameState = QmRenameStateEnum.Inactive;
            }
        }

        /// <summary>
        /// Funnel for presses from the standard grid, space and delete keys and non-target
        /// quick-matrix keys. While the quick matrix is Inactive the press is raised as
        /// KeyBoardEvent with this control as sender; in Rename it edits the rename text box; in
        /// RenameInitiate it is dropped.
        /// </summary>
        private void KeyBoardKeyPressedEvent(object sender, KeyboardEventArgs e)
        {
            if(KeyBoardEvent != null && _kbQuickMatrix.RenameState == QmRenameStateEnum.Inactive)
            {
                KeyBoardEvent(this, e);
                return;
            }

            if(_kbQuickMatrix.RenameState == QmRenameStateEnum.Rename)
                UpdateEzNameText(e);
        }

        /// <summary>
        /// In RenameInitiate the touched key becomes the target: its page and index are captured
        /// and its label loaded and selected. The state becomes Rename before AlphaKeyClick, which
        /// ignores clicks in RenameInitiate, so the alpha grid appears for typing. Refresh repaints
        /// TopPanel, where the rename controls are made visible.
        /// </summary>
        private void KbQuickMatrixKeyBoardEvent(object sender, KeyboardEventArgs e)
        {
            if (_kbQuickMatrix.RenameState == QmRenameStateEnum.RenameInitiate)
            {
                _kbQuickMatrix.RenameState = QmRenameStateEnum.Rename;
                _ezKbIdx = _kbQuickMatrix.ActiveRenameButton;
                _ezKbType = _kbType;
                _ezNameRenameText.Text = _kbSettings.GetKeys(_ezKbType).KeyList[_ezKbIdx];

                _ezNameRenameText.SelectAll();

                AlphaKeyClick(this, new EventArgs());
                TopPanel.Refresh();
               
            }
            else
            {
                KeyBoardKeyPressedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Space and Delete use the text box's own editing methods; Enter falls into the default
        /// case, so it appends its key text rather than committing the rename.
        /// </summary>
        private void UpdateEzNameText(KeyboardEventArgs e)
        {
            switch (e.KeyPressedActionType)  
            {
                case KeyPressedActionTypeEnum.Space:
                    _ezNameRenameText.Space();
                    break;
                
				case KeyPressedActionTypeEnum.Delete:
					_ezNameRenameText.Delete();
                    break;
                
				case KeyPressedActionTypeEnum.Enter:
				default:

                    _ezNameRenameText.AppendText(e.KeyboardKeyPressed);
                    break;
            }
        }
        #endregion

        #region Control Events
		/// <summary>
		/// Space and Delete build their own event args and go through the same funnel, so they obey
		/// the same rename gating.
		/// </summary>
		private void SpaceKeyClick(object sender, EventArgs e)
		{
			KeyBoardKeyPressedEvent(sender, new KeyboardEventArgs(KeyPressedActionTypeEnum.Space, " "));
		}
		
		private void DeleteKeyClick(object sender, EventArgs e)
		{
			KeyBoardKeyPressedEvent(sender, new KeyboardEventArgs(KeyPressedActionTypeEnum.Delete, " "));
		}
        /// <summary>
        /// The EZ Name page keys only set the type; the setter handles highlights and grid
        /// swapping.
        /// </summary>
        private void EasyName2KeyClick(object sender, EventArgs e)
        {
			KeyboardType = KeyBoardTypeEnum.QuickMatrix2;
        }

        private void EasyName1KeyClick(object sender, EventArgs e)
        {
			KeyboardType = KeyBoardTypeEnum.QuickMatrix1;
        }

        /// <summary>
        /// Ignored while waiting for a rename target, setting the key back to off so the quick
        /// matrix stays shown.
        /// </summary>
        private void NumericKeyClick(object sender, EventArgs e)
        {
            if(_kbQuickMatrix.RenameState == QmRenameStateEnum.RenameInitiate)
            {
                _keyNumeric.IsOff = true;
                return;
            }

			KeyboardType = KeyBoardTypeEnum.Numeric;
        }

		/// <summary>
		/// Toggles case only on the alpha grid, where the KeyboardType setter sets the shift image.
		/// On other grids the image set by KeyShiftMouseDown is undone by restoring the one saved
		/// after the previous click. Either way the current image is saved for the next click.
		/// </summary>
		private void ShiftKeyClick(object sender, EventArgs e)
		{
			if (_kbType == KeyBoardTypeEnum.AlphaLower)
			{
				KeyboardType = KeyBoardTypeEnum.AlphaUpper;
			}
			else if (_kbType == KeyBoardTypeEnum.AlphaUpper)
			{
				KeyboardType = KeyBoardTypeEnum.AlphaLower;
			}
            else
            {
                _keyShift.ImageResx = _shiftImageResx;
            }

			_shiftImageResx = _keyShift.ImageResx;
		}

		/// <summary>
		/// Gives pressed feedback at once; ShiftKeyClick decides whether it stays.
		/// </summary>
		private void KeyShiftMouseDown(object sender, MouseEventArgs e)
		{
            _keyShift.ImageResx = ShiftImageResxPressed;
		}

        /// <summary>
        /// Ignored while waiting for a rename target. Otherwise returns to the alpha grid in the
        /// case last used, since _shiftDown survives switches to the numeric or quick-matrix grids.
        /// </summary>
        private void AlphaKeyClick(object sender, EventArgs e)
        {
			if(_kbQuickMatrix.RenameState == QmRenameStateEnum.RenameInitiate)
			{
				_keyAlpha.IsOff = true;
				return;
			}
	
			KeyboardType = _shiftDown ? KeyBoardTypeEnum.AlphaUpper : KeyBoardTypeEnum.AlphaLower;
        }

		/// <summary>
		/// Draws a separator across the top of TopPanel and, by rename state, shows or hides the
		/// rename controls and paints a prompt to the right of the text box, so a repaint is needed
		/// after each state change.
		/// </summary>
		private void TopPanelPaint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;

			// Reset first because the RenameInitiate case below lightens the brush, and the band
			// and Rename prompt use this grey.
			_myBrush.Color = Color.FromArgb(201, 201, 201);
			// Rows 0, 1 and 4 get lines and rows 2-3 a 2-pixel band.
			graphics.DrawLine(_myPen, 0, 0, TopPanel.Width, 0);
			_myPen.Color = Color.FromArgb(254, 254, 254);
			graphics.DrawLine(_myPen, 0, 1, TopPanel.Width, 1);
			graphics.FillRectangle(_myBrush, new Rectangle(0, 2, TopPanel.Width, 2));
			_myPen.Color = Color.FromArgb(88, 88, 88);
			graphics.DrawLine(_myPen, 0, 4, TopPanel.Width, 4);

			int textX;
			int textY;

			switch (_kbQuickMatrix.RenameState)
			{
				case QmRenameStateEnum.Rename:
					_ezNameRenameText.Visible = true;
					_ezNameDoneButton.Visible = true;
					textX = _ezNameRenameText.Location.X + _ezNameRenameText.Size.Width + BorderGap;
					// With a 50-pixel-high text box at y 6 this gives 25 - 6 = 19.
					textY = _ezNameRenameText.Height / 2 - _ezNameRenameText.Location.Y;
					graphics.DrawString("Type an EZ Name.  Press Done to accept or ESC to cancel.", _myFont, _myBrush, textX, textY);
					break;

				// Done stays hidden here because no target key has been chosen yet.
				case QmRenameStateEnum.RenameInitiate:
					_ezNameRenameText.Visible = true;
					_myBrush.Color = Color.FromArgb(254, 254, 254);
					textX = _ezNameRenameText.Location.X + _ezNameRenameText.Size.Width + BorderGap;
					textY = _ezNameRenameText.Height / 2 - _ezNameRenameText.Location.Y;
					graphics.DrawString("Touch an EZ Name Key you would like to rename.", _myFont, _myBrush, textX, textY);
					break;

				// Inactive: both rename controls are hidden.
				default:
					_ezNameRenameText.Visible = false;
					_ezNameDoneButton.Visible = false;
					break;
			}
		}
        #endregion

		#region Public Methods

		/// <summary>
		/// Cancels any active rename without saving, returns to the settings' default keyboard and
		/// clears HasEZRename.
		/// </summary>
		internal void ResetKeyboard()
		{
			// Checks the size flag rather than the quick-matrix state, so the shrink runs only if
			// the control was grown.
			if (_renamingStateActive)
			{
				RenameStateActive = false;
				_kbQuickMatrix.RenameState = QmRenameStateEnum.Inactive;
			}
			
			KeyboardType = _kbSettings.DefaultKeyboard;
			HasEZRename = false;
		}

		/// <summary>
		/// Programmatic shift; ShiftKeyClick does not read its arguments, so null is passed.
		/// </summary>
		internal void ShiftKeyPress()
		{
			ShiftKeyClick(this, null);
		}

		internal bool HasEZRename { get; private set; }

		#endregion

		#region Properties

		#region Overriden properties

			/// <summary>
			/// Hides Control.Size: assignments through a Keyboard reference also re-layout the
			/// children via CalculateSize, except while renaming, when the extra height should only
			/// enlarge TopPanel. Assigning Size through a Control reference reaches only the base
			/// property.
			/// </summary>
			public new Size Size
			{
				get { return base.Size; }
				set
				{
					base.Size = value;
					if (!_renamingStateActive)
					{
						CalculateSize();
					}
				}
			}

		#endregion
		
		/// <summary>
		/// Grows or shrinks the height by one quick-matrix button height plus two border gaps, e.g.
		/// 50 + 12 = 62 pixels. The flag is set before growing and cleared after shrinking, so both
		/// Size assignments skip CalculateSize; the grids keep their size and the fill-docked
		/// TopPanel absorbs the change.
		/// </summary>
		public bool RenameStateActive
		{
			get { return _renamingStateActive; }
			private set 
			{ 
				int addHeight = _sizeQmButton.Height + (BorderGap * 2); 
				if (value)
				{
					_renamingStateActive = true;
					Size = new Size(Width, Height + addHeight);

				}
				else
				{
					Size = new Size(Width, Height - addHeight);
					_renamingStateActive = false;
				}

			}
				
		}

        /// <summary>
        /// Numeric forces the numeric grid and disables the alpha and EZ Name page keys; any other
        /// value returns to the default type and re-enables them.
        /// </summary>
        public KeyBoardFunction KeyBoardFunction
        {
            get { return _function; }
            set
            {
                _function = value;
                if (_function == KeyBoardFunction.Numeric)
                {
                    KeyboardType = KeyBoardTypeEnum.Numeric;
                    _keyAlpha.Enabled = false;
                    _keyEasyname1.Enabled = false;
                    _keyEasyname2.Enabled = false;
                }
                else
                {
                    KeyboardType = _kbSettings.DefaultKeyboard;
                    _keyAlpha.Enabled = true;
                    _keyEasyname1.Enabled = true;
                    _keyEasyname2.Enabled = true;
                }
            }
        }

		/// <summary>
		/// Acts only when the type changes. It turns the matching function key on and the others
		/// off, sets the shift image and _shiftDown for the alpha types, calls UpdateKeyboardType
		/// while _kbType still holds the old type, and only then stores the new one.
		/// </summary>
		public KeyBoardTypeEnum KeyboardType
		{
			get { return _kbType; }
			set 
			{
                if (_kbType != value)
                {
                    switch(value)
                    {
                        case KeyBoardTypeEnum.AlphaLower:
                            _keyAlpha.IsOff = false;
                            _keyNumeric.IsOff = true;
                            _keyEasyname1.IsOff = true;
                            _keyEasyname2.IsOff = true;
                            _keyShift.ImageResx = ShiftImageResxNormal;
                            _shiftDown = false;
                            break;

                        case KeyBoardTypeEnum.AlphaUpper:
                            _keyAlpha.IsOff = false;
                            _keyNumeric.IsOff = true;
                            _keyEasyname1.IsOff = true;
                            _keyEasyname2.IsOff = true;
                            _keyShift.ImageResx = ShiftImageResxPressed;
							_shiftDown = true;
                            break;

                        // Numeric and quick-matrix types leave _shiftDown alone so AlphaKeyClick
                        // can restore the earlier case.
                        case KeyBoardTypeEnum.Numeric:
                            _keyEasyname1.IsOff = true;
                            _keyEasyname2.IsOff = true;
                            _keyAlpha.IsOff = true;
                            _keyNumeric.IsOff = false;
                            break;

                        case KeyBoardTypeEnum.QuickMatrix1:
                            _keyNumeric.IsOff = true;
                            _keyEasyname2.IsOff = true;
                            _keyEasyname1.IsOff = false;
                            _keyAlpha.IsOff = true;
                            break;

                        case KeyBoardTypeEnum.QuickMatrix2:
                            _keyNumeric.IsOff = true;
                            _keyEasyname1.IsOff = true;
                            _keyEasyname2.IsOff = false;
                            _keyAlpha.IsOff = true;
                            break;
                    }

                    UpdateKeyboardType(value);

                    _kbType = value;

                    // While renaming, passes whether the page now shown is the page being edited.
                    if (_kbType == KeyBoardTypeEnum.QuickMatrix1 || _kbType == KeyBoardTypeEnum.QuickMatrix2)
                    {
                        if (_kbQuickMatrix.RenameState == QmRenameStateEnum.Rename)
                            _kbQuickMatrix.HighlightActiveRenameButton(_kbType == _ezKbType);
                    }
                }
			}
		}

		/// <summary>
		/// Switches to the new default type, then reloads labels regardless, because the setter
		/// does nothing when the default equals the current type.
		/// </summary>
		public KeyboardSettings KeyboardSettings
		{
			get { return _kbSettings; }
			set {
				_kbSettings = value;
				KeyboardType = _kbSettings.DefaultKeyboard;
				UpdateKeyboardType(_kbSettings.DefaultKeyboard);
			}
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// OnDisposed detaches the child handlers before the base class disposes the child
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			OnDisposed();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates TopPanel docked to fill, with double buffering and the paint handler; the Font
		/// and ForeColor set here are copied onto the function keys in CalculateSize.
		/// </summary>
		private void InitializeComponent()
		{
			TopPanel = new TPanel();
			SuspendLayout();
			// 
			// TopPanel
			// 
			TopPanel.BackColor = Color.FromArgb(37, 37, 37);
			TopPanel.Dock = DockStyle.Fill;
			TopPanel.EnableDoubleBuffering = true;
			TopPanel.Location = new Point(0, 0);
			TopPanel.Name = "TopPanel";
			TopPanel.Size = new Size(150, 150);
			TopPanel.Paint += TopPanelPaint;
			// 
			// Keyboard
			// 
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = Color.FromArgb(37, 37, 37);
			Controls.Add(TopPanel);
			Font = new Font("Arial", 11F, FontStyle.Bold);
			ForeColor = Color.White;
			Name = "Keyboard";
			ResumeLayout(false);
		}

		#endregion

		#region Constants

		/// <summary>
		/// Three go to the key grids in _panelKey and one to the function keys.
		/// </summary>
		private const int MaxPanel = 4;   // Number of panel rows
		/// <summary>
		/// Matches the function row: six single keys plus a four-wide space key.
		/// </summary>
		private const int MaxButtonPanel = 10;  // Maximum button row
		/// <summary>
		/// Pixels between neighbouring keys.
		/// </summary>
		private const int ButtonGap = 4;
		/// <summary>
		/// Pixels of outer margin; also the top offset of the rename controls.
		/// </summary>
		private const int BorderGap = 6;

		#endregion

		#region Screen layout variables
		private Size _sizePanel;      // Size of panel height
        private Size _sizeButton;     // Size of button
        /// <summary>
        /// Read from the quick matrix after each layout; sizes the rename controls and the height
        /// added while renaming.
        /// </summary>
        private Size _sizeQmButton;   // Size of buttons in quick matrix mode

        private bool _stretchImage;
		#endregion

        private const string ShiftImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_Shift_Pressed.png";
		private const string ShiftImageResxNormal = "ZENDARO.Gui.Resources.KB_Key_Shift.png";

		private const string SpaceImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_Space_Pressed.png";
		private const string SpaceImageResxNormal = "ZENDARO.Gui.Resources.KB_Key_Space.png";

		private const string DeleteImageResxPressed = "ZENDARO.Gui.Resources.KB_Key_Delete_Pressed.png";
		private const string DeleteImageResxNormal = "ZENDARO.Gui.Resources.KB_Key_Delete.png";
		
		#region Controls
		
		/// <summary>
		/// Readonly and created in the constructor, so it exists before CalculateSize fills it.
		/// </summary>
		private readonly LayoutManager.FlowLayoutPanel _panelFunctionKey;      // Buttons flow layout panel

        private Panel _panelKey;                 // Keyboard panel

        private StandardKeyboard _kbStandard;           // Standard keyboard
        private QuickMatrixKeyboard _kbQuickMatrix;     // Quick matrix keyboard

        private TPictureBox _keyShift;                  // Shift key
        private KB_FunctionKey _keyAlpha;               // Alpha Key
        private KB_FunctionKey _keyNumeric;             // Numeric Key
		private TImageButton _keySpace;                 // Space Key
        private KB_FunctionKey _keyEasyname1;           // Easyname1 Key
        private KB_FunctionKey _keyEasyname2;           // Easyname2 Key
        private TImageButton _keyDelete;                    // Delete key

        private string _shiftImageResx;	        // Keep the previous shift key image to reset it when shift key is not off.

		private KeyBoardTypeEnum _kbType; // Current keyboard type

        RoundTextBoxControl _ezNameRenameText;
        TImageButton _ezNameDoneButton;
        /// <summary>
        /// Page and key index of the EZ Name being renamed, captured when the target key is touched
        /// and used by Done.
        /// </summary>
        KeyBoardTypeEnum _ezKbType;
        int _ezKbIdx;
        /// <summary>
        /// True while the control is grown for a rename; suppresses CalculateSize in the Size
        /// setter.
        /// </summary>
        bool _renamingStateActive;
        /// <summary>
        /// Last alpha case chosen; AlphaKeyClick uses it to pick upper or lower case.
        /// </summary>
        bool _shiftDown;

        private IContainer components;
        private TPanel TopPanel;

        #endregion

		#region Drawing Variables

		/// <summary>
		/// Brush and pen colours are changed during painting.
		/// </summary>
		private readonly SolidBrush _myBrush;
		private readonly Pen _myPen;
		private readonly Font _myFont;

		#endregion

        #region Events

        /// <summary>
        /// Raised only while no rename is in progress, with this control as sender.
        /// </summary>
        public event EventHandler<KeyboardEventArgs> KeyBoardEvent;

        #endregion

		/// <summary>
		///  Keyboard function (Standard/Numeric)
		/// </summary>
		private KeyBoardFunction _function;
		/// <summary>
		/// Source of the default type and of every grid's labels; Done writes renamed EZ Names back
		/// into it.
		/// </summary>
		private KeyboardSettings _kbSettings;

		// True until the keys and panels have been created by the first size calculation.
		private bool _isInitialized = true;

	}

}
