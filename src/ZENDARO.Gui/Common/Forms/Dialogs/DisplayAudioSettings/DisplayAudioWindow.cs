/*
 * Hosts the display and audio settings dialog: a menu controller plus four setting panels docked
 * to fill, of which SettingType keeps one visible. OnActivation binds each panel and snapshots its
 * values, and OnDeactivation unbinds the panels again. Key presses are routed by the current
 * setting type. Up and Down adjust the visible panel, and Enter either closes an open drop-down
 * list or commits. Escape restores every snapshot and then calls OnEscapeKeyPressed. Committing
 * through Enter or the menu's Enter button reaches the same OnEscapeKeyPressed via HandleUpdates
 * but skips the restore, so the edited values stay.
 */
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.Systems;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    public class DisplayAudioWindow : DialogBaseControl
    {
        private readonly DisplayAudioMenuController _menuCtrl;
        private readonly VolumeControl _volumeCtrl;
        private readonly LCDBrightnessControl _brightnessCtrl;
        private readonly ColorSchemesControl _colorSchemeCtrl;
        private readonly ScreenShotSettings _screenShotSettingCtrl;
        /// <summary>
        /// The current page. DisplayAudioMenu sets it through SettingType when its selection
        /// changes.
        /// </summary>
        private SettingTypeEnum _settingType;
        /// <summary>
        /// These fields, down to _savedColorScheme, are set only in OnActivation, after each
        /// panel's BindView. They are written back into the panels only when Escape is pressed.
        /// </summary>
        private int _savedVolume;
        private int _savedBrightness;
        private int _imageLabelLocation;
        private int _imageColorMode;
        private int _imageSize;
        private AutoDimmingLevel _savedAutoDimmingLevel;
        private ColorSchemesEnum _savedColorScheme;
        /// <summary>
        /// Handed to the color scheme and screenshot panels on every activation. It must be set
        /// before the dialog is activated, or those panels neither read nor write the scheme.
        /// </summary>
        private ISystemControl _systemCtrlView;
        /// <summary>
        /// Serializes DialogBaseControlKeyDown, which also runs the child panels' key handlers
        /// while the lock is held.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public DisplayAudioWindow()
        {
            InitializeComponent();

            // Passing this lets the menus reach the window through AppCtrl to change SettingType
            // and to call HandleUpdates.
            _menuCtrl = new DisplayAudioMenuController(this) { Dock = DockStyle.Fill };
            _volumeCtrl = new VolumeControl() { Dock = DockStyle.Fill, Visible = false };
            // Only the brightness panel starts visible; every later change of visibility goes
            // through SetControlVisibility.
            _brightnessCtrl = new LCDBrightnessControl() { Dock = DockStyle.Fill, Visible = true };
            _colorSchemeCtrl = new ColorSchemesControl() { Dock = DockStyle.Fill, Visible = false };
            _screenShotSettingCtrl = new ScreenShotSettings() { Dock = DockStyle.Fill, Visible = false };
            DefaultMessage = "DefaultDialogEnterESCMessage";

            AddMenu(_menuCtrl);
			if (_volumeCtrl != null)
			{
				AddControl(_volumeCtrl);
			}

            if (_brightnessCtrl != null)
            {
                AddControl(_brightnessCtrl);
            }
			
			AddControl(_colorSchemeCtrl);
			AddControl(_screenShotSettingCtrl);
        }

        public ISystemControl SystemCtrlView
        {
            set { _systemCtrlView = value; }
        }
        /// <summary>
        /// Commits without restoring the snapshots. The menu's Enter button, the combo box's Enter
        /// key-up and the Enter key below all end in this call.
        /// </summary>
        internal void HandleUpdates()
        {
            OnEscapeKeyPressed();
        }

        internal SettingTypeEnum SettingType
        {
            get { return _settingType; }
            set
            {
                // Hides the old page only when the page changes, then always shows the requested
                // one. Assigning the current value again, as OnActivation does, just shows that
                // page once more. Example: going from Brightness to Volume hides the brightness
                // panel and shows the volume panel.
                if (value != _settingType)
                {
                    //Hide the current setting
                    SetControlVisibility(_settingType, false);
                }

                //Show the new display
                SetControlVisibility(value, true);
                // Stored last, so that SetControlVisibility above still saw the previous page.
                _settingType = value;
            }
        }

        /// <summary>
        /// A setting type outside the four cases changes nothing. Visible on _colorSchemeCtrl
        /// resolves to ColorSchemesControl's own property, which collapses its open list when
        /// hiding.
        /// </summary>
        private void SetControlVisibility(SettingTypeEnum settingType, bool visible)
        {
            switch (settingType)
            {
                case SettingTypeEnum.Volume:
					if (_volumeCtrl != null)
					{
						_volumeCtrl.Visible = visible;
					}
                    break;

                case SettingTypeEnum.Brightness:
                    if (_brightnessCtrl != null)
                    {
                        _brightnessCtrl.Visible = visible;
                    }
                    break;

                case SettingTypeEnum.ColorSchemes:
                    _colorSchemeCtrl.Visible = visible;
                    break;

                case SettingTypeEnum.ScreenshotSettings:
                    _screenShotSettingCtrl.Visible = visible;
                    break;
            }
        }

        /// <summary>
        /// Key down
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Set to false only for keys this switch does not list, so those keys keep e.Handled
            // as it was.
            bool handle = true;

            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        if (_volumeCtrl != null)
					    {
                            // Escape puts back every value captured at activation, for all panels
                            // and not only the visible one, and only then calls
                            // OnEscapeKeyPressed.
                            _volumeCtrl.Volume = _savedVolume;
					    }

                        _colorSchemeCtrl.ActiveColorScheme = _savedColorScheme;
                        _screenShotSettingCtrl.ColorMode = _imageColorMode;
                        _screenShotSettingCtrl.LabelLocation = _imageLabelLocation;
                        _screenShotSettingCtrl.CaptureSize = _imageSize;
                        if (_brightnessCtrl != null)
                        {
                            _brightnessCtrl.BrightnessLevel = _savedBrightness;
                            _brightnessCtrl.AutoDimming = _savedAutoDimmingLevel;
                        }
                        OnEscapeKeyPressed();
                        break;

                    case Keys.Up:
                    case Keys.F4:
                        // Volume is stepped up by one here, with no bounds applied by this code.
                        // The other panels receive the same event args and choose their action
                        // from e.KeyCode themselves.
                        switch (_settingType)
                        {
                            case SettingTypeEnum.Volume:
                                if (_volumeCtrl != null)
                                {
                                    _volumeCtrl.Volume += 1;
                                }
                                break;

                            case SettingTypeEnum.Brightness:
                                if (_brightnessCtrl != null)
                                {
                                    _brightnessCtrl.LCDBrightnessControlKeyDown(sender, e);
                                }
                                break;

                            case SettingTypeEnum.ColorSchemes:
                                _colorSchemeCtrl.ColorSchemesControlKeyDown(sender, e);
                                break;

                            case SettingTypeEnum.ScreenshotSettings:
                                _screenShotSettingCtrl.ScreenShotSettingsKeyDown(sender, e);
                                break;
                        }

                        break;

                    case Keys.Down:
                    case Keys.F5:
                        // Mirrors the Up case: Volume is stepped down by one, again with no bounds
                        // applied here.
                        switch (_settingType)
                        {
                            case SettingTypeEnum.Volume:
                                if (_volumeCtrl != null)
                                {
                                    _volumeCtrl.Volume -= 1;
                                }
                                break;

                            case SettingTypeEnum.Brightness:
                                if (_brightnessCtrl != null)
                                {
                                    _brightnessCtrl.LCDBrightnessControlKeyDown(sender, e);
                                }
                                break;

                            case SettingTypeEnum.ColorSchemes:
                                _colorSchemeCtrl.ColorSchemesControlKeyDown(sender, e);
                                break;

                            case SettingTypeEnum.ScreenshotSettings:
                                _screenShotSettingCtrl.ScreenShotSettingsKeyDown(sender, e);
                                break;
                        }
                        break;

                    case Keys.Enter:
                        switch (_settingType)
                        {
                            // With the list open, Enter goes to the panel; ColorSchemesControl
                            // then closes the list, because Keys.Enter equals Keys.Return. With
                            // the list closed, Enter commits the dialog.
                            case SettingTypeEnum.ColorSchemes:
                                //handling drop down selection
                                if (_colorSchemeCtrl.IsDropDown)
                                {
                                    _colorSchemeCtrl.ColorSchemesControlKeyDown(sender, e);
                                }
                                else
                                {
                                    HandleUpdates();
                                }

                                break;

                            case SettingTypeEnum.ScreenshotSettings:
                                //handling drop down selection
                                if (_screenShotSettingCtrl.IsDropDown)
                                {
                                    _screenShotSettingCtrl.ScreenShotSettingsKeyDown(sender, e);
                                }
                                else
                                {
                                    HandleUpdates();
                                }

                                break;

                            case SettingTypeEnum.Brightness:
                                // When there is no brightness panel, Enter on this page does
                                // nothing but is still marked handled.
                                if (_brightnessCtrl != null)
                                {
                                    //handling drop down selection
                                    if (_brightnessCtrl.IsDropDown)
                                    {
                                        _brightnessCtrl.LCDBrightnessControlKeyDown(sender, e);
                                    }
                                    else
                                    {
                                        HandleUpdates();
                                    }
                                }
                                break;

                            // Pages without a drop-down list, such as Volume, commit at once.
                            default:
                                HandleUpdates();
                                break;
                        }

                        break;

                    default:
                        handle = false;
                        break;
                }

                if (handle)
                {
                    e.Handled = true;
                }
            }
        }

        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("DispAudioSettings");
			
			if (_volumeCtrl != null)
			{
				// Each BindView runs before its snapshot is taken, so the saved values are the
				// ones the panel has just bound, not leftovers from an earlier activation.
				_volumeCtrl.BindView();
        	    _savedVolume = _volumeCtrl.Volume;
			}
			
            if (_brightnessCtrl != null)
            {
                _brightnessCtrl.BindView();
                _savedBrightness = _brightnessCtrl.BrightnessLevel;
                _savedAutoDimmingLevel = _brightnessCtrl.AutoDimming;
            }
			
        	// The system control must be assigned before BindView, which returns without reading
        	// anything while it is null.
        	_colorSchemeCtrl.SystemCtrlView = _systemCtrlView;
        	_colorSchemeCtrl.BindView();
        	// The scheme shown after binding; Escape restores it through ActiveColorScheme.
        	_savedColorScheme = _colorSchemeCtrl.ActiveColorScheme;
			_screenShotSettingCtrl.SystemCtrlView = _systemCtrlView;
        	_screenShotSettingCtrl.BindView();
            _imageColorMode = _screenShotSettingCtrl.ColorMode;
            _imageLabelLocation = _screenShotSettingCtrl.LabelLocation;
            _imageSize = _screenShotSettingCtrl.CaptureSize;

            // Re-applies the current page through the setter so that its panel is visible when the
            // dialog opens.
            SettingType = _settingType;
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            if (_volumeCtrl != null) 
            {			
            	_volumeCtrl.UnBindView();
            }
			
            if (_brightnessCtrl != null)
            {
                _brightnessCtrl.UnBindView();
            }
			
        	// For ColorSchemesControl, unbinding hides the panel and writes the currently selected
        	// scheme to the system control, so the selection showing at deactivation is the one
        	// kept.
        	_colorSchemeCtrl.UnBindView();
        	_screenShotSettingCtrl.UnBindView();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "SettingsWindow";
            Size = new Size(638, 439);
            ResumeLayout(false);
        }
    }
}
