using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Events;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Amplitude Menu.
    /// Provide Manual Scale Setup function.
    /// </summary>
    public class AmplitudeMenu : CollapsibleMenu
    {
        #region Private Class Memebers
        /// <summary>
        /// Handle the Top Menu Button.
        /// </summary>
        private MenuButton _menuTop;
        /// <summary>
        /// Handle the Bottom Menu Button.
        /// </summary>
        private MenuButton _menuBottom;
        /// <summary>
        /// Handle the Auto scale Menu Button.
        /// </summary>
        private MenuButton _menuAutoscale;
        /// <summary>
        /// Handle the Full Menu Button.
        /// </summary>
        private MenuButton _menuFullscale;
        /// <summary>
        /// Handle the Amplitude view interface.
        /// </summary>
        private IAmplitudeCollection _amplitudeCollectionView;
        /// <summary>
        /// Line Graph Type
        /// </summary>
        private IGraphType _graphTypeView;
        /// <summary>
        /// The Presetscale button is created only for PNA and stays null on other instruments, so
        /// every use must check for null.
        /// </summary>
        private MenuButton _menuPresetscale;
        private InstrumentEnum _instrumentType;
        /// <summary>
        /// Tell if it's inside menu creation now.
        /// To avoid the display issue while updating language,if there is no menu object created before.
        /// </summary>
        private readonly bool _menuCreation = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        #region Public Class Constructor and Finalizer

        /// <summary>
        /// Construct amplitude menu.
        /// Call the function to create menu and sub-menu.
        /// </summary>
        public AmplitudeMenu(InstrumentEnum instrumentType)
        {
            // These buttons are created in the constructor, not in InitializeMenus.
            // UpdateLanguages must therefore not touch them until _menuCreation is set.
            _menuTop = new MenuButton(ButtonType.ParameterEntry)
                       {
                           ImageResx = ActionButtonImageResx,
                           MenuKeyName = "Top",
                       };
            AddControl(_menuTop);

            _menuBottom = new MenuButton(ButtonType.ParameterEntry)
                          {
                              ImageResx = ActionButtonImageResx,
                              MenuKeyName = "Bottom",
                          };
            AddControl(_menuBottom);

            _menuAutoscale = new MenuButton(ButtonType.Action)
                             {
                                 ImageResx = ActionButtonImageResx,
                                 MenuKeyName = "Autoscale",
                             };
            AddControl(_menuAutoscale);

            _menuFullscale = new MenuButton(ButtonType.Action)
                             {
                                 ImageResx = ActionButtonImageResx,
                                 MenuKeyName = "Fullscale",
                             };
            AddControl(_menuFullscale);

            if (instrumentType == InstrumentEnum.PNA)
            {
                _menuPresetscale = new MenuButton(ButtonType.Action)
                {
                    ImageResx = ActionButtonImageResx,
                    MenuKeyName = "Presetscale",
                };
                AddControl(_menuPresetscale);
            }

            // The flag is set only after all buttons exist, so earlier UpdateLanguages calls
            // return early instead of dereferencing null buttons.
            _menuCreation = true;

            // Assigning the property rather than the field runs UpdateLanguages, which fills the
            // headers now that the buttons exist.
            InstrumentType = instrumentType;
        }

        public InstrumentEnum InstrumentType
        {
            get
            {
                return _instrumentType;
            }
            set
            {
                // Setting the type later only refreshes headers. Whether the Presetscale button
                // exists is decided by the constructor argument alone.
                _instrumentType = value;
                UpdateLanguages();
            }
        }
        #endregion

        #region Base Class Abstract Method Implementation

        /// <summary>
        /// Initialize the menu.
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "AmplitudeMenu";
        }
        #endregion

        #region Language Update

        /// <summary>
        /// Update the language.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // This guards calls made before the constructor has created the buttons.
            if (!_menuCreation)
            {
                return;
            }

            Header = ResourceManager.Instance.GetString("Amplitude");

            _menuTop.Header = ResourceManager.Instance.GetString(_menuTop.MenuKeyName);
            _menuBottom.Header = ResourceManager.Instance.GetString(_menuBottom.MenuKeyName);
            _menuAutoscale.Header = ResourceManager.Instance.GetString(_menuAutoscale.MenuKeyName);
            _menuFullscale.Header = ResourceManager.Instance.GetString(_menuFullscale.MenuKeyName);
            if (_menuPresetscale != null)
                _menuPresetscale.Header = ResourceManager.Instance.GetString(_menuPresetscale.MenuKeyName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Init the interface handling the Amplitude view.
        /// </summary>
        public IAmplitudeCollection AmplitudeCollectionView
        {
            set { _amplitudeCollectionView = value; }

        }

        /// <summary>
        /// Get the active amplitude view.
        /// </summary>
        public IAmplitude ActiveAmplitudeView
        {
            // This throws NullReferenceException if AmplitudeCollectionView was never set. It is
            // read on every press, so actions go to whichever amplitude is active at that time.
            get { return _amplitudeCollectionView.ActiveAmplitude; }
        }

        /// <summary>
        /// Graph type view.
        /// </summary>
        public IGraphType GraphTypeView
        {
            set { _graphTypeView = value; }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// This method will be called whenever menu button's receive StateChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // On instruments other than PNA, _menuPresetscale is null and sender never equals
            // null, so the preset branch is never taken.
            if (sender == _menuTop)
            {
                MenuTopStateChangedEvent(e);
            }
            else if (sender == _menuBottom)
            {
                MenuBottomStateChangedEvent(e);
            }
            else if (sender == _menuAutoscale)
            {
                MenuAutoscaleChangedEvent(e);
            }
            else if (sender == _menuFullscale)
            {
                MenuFullscaleChangedEvent(e);
            }
            else if (sender == _menuPresetscale)
            {
                MenuPresetscaleChangedEvent(e);
            }
        }

        /// <summary>
        /// Call the view function to get full scale.
        /// </summary>
        /// <param name="e"></param>
        private void MenuFullscaleChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Actions fire only on button release; other states are ignored.
            if (e.Arg2 == ButtonState.Release)
            {
               ActiveAmplitudeView.FullScale();
            }
        }

        /// <summary>
        /// Start Auto Scale
        /// </summary>
        /// <param name="e"></param>
        private void MenuAutoscaleChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                ActiveAmplitudeView.AutoScale();
            }
        }

        /// <summary>
        /// Start  Preset Scale
        /// </summary>
        /// <param name="e"></param>
        private void MenuPresetscaleChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                ActiveAmplitudeView.PresetScale();
            }
        }

        /// <summary>
        /// Activate the manual entry menu to adjust the Top.
        /// </summary>
        /// <param name="e"></param>
        private void MenuTopStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                // A new binding is made on each press so it targets the scale of the amplitude
                // active at that moment. GraphTypeView must be set beforehand, because it supplies
                // the Y-axis unit.
                _menuTop.BindingData = new Binding("DataValue", ActiveAmplitudeView.SiteMasterScale, "Top");
                MenuCtrl.ActivateParameterEntryBox(_menuTop.Header, _menuTop.BindingData, _graphTypeView.YAxisUnit);
            }
        }

        /// <summary>
        /// Activate the manual entry menu to adjust the bottom.
        /// </summary>
        /// <param name="e"></param>
        private void MenuBottomStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Release)
            {
                _menuBottom.BindingData = new Binding("DataValue", ActiveAmplitudeView.SiteMasterScale, "Bottom");
                MenuCtrl.ActivateParameterEntryBox(_menuBottom.Header, _menuBottom.BindingData, _graphTypeView.YAxisUnit);
            }
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AmplitudeMenu
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.ResumeLayout(false);

        }

        #endregion


    }
}
