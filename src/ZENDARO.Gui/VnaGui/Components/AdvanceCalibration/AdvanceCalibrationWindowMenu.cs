/*
 * Extends the calibration window menu with an optional action button and a toggle button for the
 * reflection device, both built after the base buttons in InitializeMenus. Clicks on the optional
 * button are raised as OptionalButtonClickedEvent, and the toggle's value changes are raised as
 * ReflectionDeviceValueChangedEvent. Visibility of all four buttons is rebuilt from the button
 * names and the toggle value, where a null name or the value -1 hides the button. The name and
 * calibration-method setters touch the buttons directly, so they need InitializeMenus to have run
 * first.
 */
namespace ZENDARO.Gui.VnaGui.Components.AdvanceCalibration
{
    using System;
    using ZENDARO.Gui.Common.Menus;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using ZENDARO.Gui.VnaGui.VnaCalibration;
    using static ZENDARO.VnaApp.VnaEnum;
    using System.Runtime.CompilerServices;
    using ZENDARO.Common.Events;
    using ZENDARO.Gui.Common;

    /// <summary>
    /// The advance calibration window menu.
    /// </summary>
    public class AdvanceCalibrationWindowMenu : VnaCalibrationWindowMenu
    {
        #region Fields
        private string _optionalButtoName;

        /// <summary>
        /// -1 marks the toggle as unused: it hides the toggle in UpdateMenuButtonVisibility and
        /// leaves its change handler detached.
        /// </summary>
        private int _reflectionDeviceValue = -1;

        private CalMethod _calMethod;
        #endregion

        #region Constructors and destructors
        #endregion

        #region Public Events
        public event EventHandler<OneParamEventArg<ButtonState>> OptionalButtonClickedEvent;

        public event EventHandler<OneParamEventArg<int>> ReflectionDeviceValueChangedEvent;

        public void OnOptionalButtonClickedEvent(OneParamEventArg<ButtonState> e)
        {
            EventHandler<OneParamEventArg<ButtonState>> handler = this.OptionalButtonClickedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Public Properties
        public MenuButton OptionalButton { get; private set; }

        /// <summary>
        /// Gets or sets the Optional button name.
        /// </summary>
        public string OptionalButtonName
        {
            get
            {
                return this._optionalButtoName;
            }

            // The font is applied before the name is stored, and OptionalButton is used without a
            // null check, unlike in UpdateButtonHeader.
            set
            {
                this.OptionalButton.ButtonFont = FontFactoryController.Instance.FontList;
                this._optionalButtoName = value;
                this.UpdateButtonHeader();
            }
        }

        public ToggleButton ReflectionDevice { get; private set; }

        public int ReflectionDeviceValue
        {
            get
            {
                return this._reflectionDeviceValue;
            }

            set
            {
                this._reflectionDeviceValue = value;

                // At -1 the handler is only detached and the toggle keeps its last IValue, so it
                // stops forwarding changes while it is hidden.
                if (value == -1)
                {
                    this.ReflectionDevice.ValueChangedEvent -= ReflDeviceValueChangedEvent;
                    return;
                }

                // The handler is detached while IValue is assigned, so a ValueChangedEvent raised
                // by this programmatic assignment is not forwarded to subscribers. Removing it
                // before adding it again also keeps exactly one subscription across repeated sets.
                this.ReflectionDevice.ValueChangedEvent -= ReflDeviceValueChangedEvent;
                this.ReflectionDevice.IValue = this._reflectionDeviceValue;
                this.ReflectionDevice.ValueChangedEvent += ReflDeviceValueChangedEvent;
            }
        }

        public CalMethod CalMethod
        {
            get
            {
                return this._calMethod;
            }

            // Relabels the toggle right away, so ReflectionDevice must already exist when this is
            // set.
            set
            {
                this._calMethod = value;
                this.UpdateReflectionDeviceOptionStr();
            }
        }
        #endregion

        #region Others

        protected override void InitializeMenus()
        {
            base.InitializeMenus();

            OptionalButton = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, ShortcutAllowed = false };
            AddControl(OptionalButton);

            ReflectionDevice = new ToggleButton { ImageResx = ToggleButtonImageResx, MenuKeyName = "ReflectionDevice" };

            AddControl(ReflectionDevice);
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // The base handler runs first for the action and back buttons; here only a Click
            // coming from the optional button is forwarded.
            if (e.Arg2 == ButtonState.Click && sender == this.OptionalButton)
            {
                this.OnOptionalButtonClickedEvent(new OneParamEventArg<ButtonState>(e.Arg2));
            }
        }
        private void OnReflectionDeviceValueChangedEvent(OneParamEventArg<int> e)
        {
            EventHandler<OneParamEventArg<int>> handler = this.ReflectionDeviceValueChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Wraps the toggle's integer in a new argument object so that subscribers see this menu as
        /// the sender.
        /// </summary>
        private void ReflDeviceValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            this.OnReflectionDeviceValueChangedEvent(new OneParamEventArg<int>(e.Arg1));
        }

        /// <summary>
        /// The resource key is the stored button name; before InitializeMenus has run, the header
        /// is left alone.
        /// </summary>
        private void UpdateButtonHeader()
        {
            if (OptionalButton != null)
            {
                OptionalButton.Header = ResourceManager.Instance.GetString(this._optionalButtoName);
            }
        }

        /// <summary>
        /// SSLT labels the two toggle states as two shorts. Every other method gets
        /// open/short.
        /// </summary>
        private void UpdateReflectionDeviceOptionStr()
        {
            if (this.CalMethod == CalMethod.SSLT)
            {
                this.ReflectionDevice.Name1 = "SHORT1";
                this.ReflectionDevice.Name2 = "SHORT2";
            }
            else
            {
                this.ReflectionDevice.Name1 = "OPEN";
                this.ReflectionDevice.Name2 = "SHORT";
            }
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            this.UpdateButtonHeader();

            // Guarded because the toggle only exists after InitializeMenus; the option labels are
            // reapplied along with the header.
            if (this.ReflectionDevice != null)
            {
                this.ReflectionDevice.Header = ResourceManager.Instance.GetString("ReflectionDevice");
                this.UpdateReflectionDeviceOptionStr();
            }
        }

        /// <summary>
        /// Adds the optional and reflection buttons after the base's action and back entries,
        /// keeping that order. For example, with ActionButtonName "X", BackButtonName null,
        /// OptionalButtonName null and ReflectionDeviceValue 0, the list is visible, hidden,
        /// hidden, visible.
        /// </summary>
        internal override void UpdateMenuButtonVisibility()
        {
            this.ClearButtons();

            this.MenuButtonItemList.Clear();
            this.MenuButtonItemList.Add(this.ActionButtonName == null ? new MenuButtonItem { IsVisible = false, Item = this.ActionButton } : new MenuButtonItem { IsVisible = true, Item = this.ActionButton });
            this.MenuButtonItemList.Add(this.BackButtonName == null ? new MenuButtonItem { IsVisible = false, Item = this.BackButton } : new MenuButtonItem { IsVisible = true, Item = this.BackButton });
            this.MenuButtonItemList.Add(this.OptionalButtonName == null ? new MenuButtonItem { IsVisible = false, Item = this.OptionalButton } : new MenuButtonItem { IsVisible = true, Item = this.OptionalButton });
            this.MenuButtonItemList.Add(this.ReflectionDeviceValue == -1 ? new MenuButtonItem { IsVisible = false, Item = this.ReflectionDevice } : new MenuButtonItem { IsVisible = true, Item = this.ReflectionDevice });

            this.MenuButtonVisibility(this.MenuButtonItemList);

            // MenuActiveKeyName must name an entry in MenuCtrl before this runs.
            this.MenuCtrl[this.MenuActiveKeyName].UpdateMenusPosition();
        }
        #endregion
    }
}
