namespace ZENDARO.Gui.Common.Menus
{
    using ZENDARO.Common.Events;
    using ZENDARO.Core.CrossCutting;
    using ZENDARO.CommonGui.SharedComponents;
    using ZENDARO.Gui.Common.Menus.MenuItems;
    using EvreRex.TransparentControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

    /// <summary>
    /// A Menu control to hold general menu buttons such as cook refaration.
    /// </summary>
    public class CollapsibleMenu : Panel
    {
        private const Int32 Spacing = 5;

        private const Int32 DefaultExpandedHeight = 198;

        private const String PictureExpandedHeader = "ZENDARO.Gui.Resources.ExpandedHeader.png";

        private const String PictureCollapsedHeader = "ZENDARO.Gui.Resources.CollapsedHeader.png";

        /// <summary>
        /// The original height.
        /// </summary>
        private Int32 _originalHeight;

        /// <summary>
        /// Is non  collapcible or not
        /// </summary>
        private Boolean _isNonCollapsible;

        private Boolean _isHandlingStateChanged;

        private Enumerations.MenuState _state;

        private static Dictionary<String, Bitmap> _imageDict;

        private BaseMenuController _menuCtrl;

        private String _keyName;

        private IContainer components;

        private TPictureBox tPictureBox1;

        /// <summary>
        /// On menu State Changed Event
        /// </summary>
        public event MenuStateChangedEventHandler MenuStateChanged;

        public event MenuStateChangedEventHandler ButtonStateChangedToActive;

        public event EventHandler<ButtonEventArg> PressAndHoldEvent;

        /// <summary>
        /// The _visible.
        /// </summary>
        private Boolean _visible = true;

        private readonly MenuButtonCollection _buttonCollection = new MenuButtonCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsibleMenu"/> class. 
        /// CollapsibleMenu Constructor
        /// </summary>
        public CollapsibleMenu(Int32 expandedHeight)
        {
            this.InitializeComponent();
            this.Add(this.tPictureBox1);

            // set default height
            this._originalHeight = expandedHeight;

            // A lookup image dictionary as it is too expensive to load the images all over again at particular
            // times. A guidance is here:
            // http://msdn.microsoft.com/en-us/library/ms229604(v=vs.80).aspx#Guidelines_AvoidRedundantTypes_WithLargeIdentityState
            this.CreateImageDictionary();

            // Force to initialize all of the components
            this.Initialized();

            // Register the event to capture the culture changed event.
            ResourceManager.Instance.CultureChanged += this.InstanceCultureChanged;
        }

        private void CreateImageDictionary()
        {
            // The dictionary is static and shared by all instances, so the bitmaps are loaded
            // once. It is filled in a local and assigned only when complete. Images are read from
            // the assembly of the runtime type, so a subclass in another assembly must embed both
            // resources under these names, or the Bitmap constructor throws.
            if (_imageDict == null)
            {
                var tmpImgDict = new Dictionary<String, Bitmap>
                    {
                        { PictureExpandedHeader, new Bitmap(GetType().Assembly.GetManifestResourceStream(PictureExpandedHeader)) },
                        { PictureCollapsedHeader, new Bitmap(GetType().Assembly.GetManifestResourceStream(PictureCollapsedHeader)) }
                    };
                _imageDict = tmpImgDict;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsibleMenu"/> class. 
        /// Default Constructor
        /// </summary>
        public CollapsibleMenu()
            : this(DefaultExpandedHeight)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsibleMenu"/> class. 
        /// CollapsibleMenu with menu controller Constructor
        /// </summary>
        /// <param name="ctrl"></param>
        /// 
        public CollapsibleMenu(BaseMenuController ctrl)
            : this(DefaultExpandedHeight)
        {
            this.MenuCtrl = ctrl;
        }

        /// <summary>
        /// Gets or sets a value indicating whether SystemMenu.
        /// </summary>
        public Boolean SystemMenu { get; set; }

        public WindowsFormsSynchronizationContext SyncContext { get; set; }

        /// <summary>
        /// Gets or sets KeyName.
        /// </summary>
        public String KeyName
        {
            get
            {
                return this._keyName;
            }

            set
            {
                // The value must not be null, since Equals is called on it. A changed key renames
                // every button as key#MenuKeyName#index, the index being its place in the button
                // collection. Example: "Main", "Bake" and 2 give "Main#Bake#2".
                if (!value.Equals(this._keyName))
                {
                    this._keyName = value;
                    for (var i = 0; i < this._buttonCollection.Count; i++)
                    {
                        var button = this._buttonCollection.Item(i);
                        button.KeyName = this.KeyName + "#" + button.MenuKeyName + "#" + i;
                    }
                }
            }
        }

        public Enumerations.MenuState MenuState
        {
            get
            {
                return this._state;
            }

            set
            {
                var oldState = this._state;
                this._state = value;
                if (this._state != oldState)
                {
                    // The new value is already stored, so a refused collapse writes Expanded back.
                    // In that case nothing is laid out and MenuStateChanged is not raised.
                    if (this._isNonCollapsible
                        && this._state == Enumerations.MenuState.Collapsed)
                    {
                        this._state = Enumerations.MenuState.Expanded;
                        return;
                    }

                    this.CollapsedOrExpand();
                }
            }
        }

        public Int32 ExpandedHeight
        {
            get
            {
                return this._originalHeight;
            }

            set
            {
                this._originalHeight = value;
            }
        }

        public new Size Size
        {
            get
            {
                return base.Size;
            }

            set
            {
                base.Size = value;
                // Any Size assignment, including those made by LayoutControl, becomes the height
                // restored on expand.
                this.ExpandedHeight = value.Height;
            }
        }

        public String HeaderKeyName { get; set; }

        public string Header
        {
            get
            {
                return this.tPictureBox1.Text;
            }

            set
            {
                this.tPictureBox1.Text = value;
            }
        }

        public bool NonCollapsibleMenu
        {
            get
            {
                return this._isNonCollapsible;
            }

            set
            {
                this._isNonCollapsible = value;
                if (this._isNonCollapsible)
                {
                    // While collapsed, only the header is hidden at height 1 and the panel relaid
                    // out, and MenuState stays Collapsed. Otherwise the state is forced to
                    // Expanded and CollapsedOrExpand runs, which raises MenuStateChanged.
                    if (this.MenuState == Enumerations.MenuState.Collapsed)
                    {
                        tPictureBox1.Visible = false;
                        tPictureBox1.Size = new Size(_imageDict[PictureLocation].Width, 1);
                        this.Size = new Size(this.Width, this.UpdatePosition());
                    }
                    else
                    {
                        this._state = Enumerations.MenuState.Expanded;
                        this.CollapsedOrExpand();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CollapsibleMenu visibility. 
        /// </summary>
        public new Boolean Visible
        {
            get
            {
                return this._visible;
            }

            set
            {
                this._visible = value;
                base.Visible = this._visible;

                // Hiding always leaves the menu collapsed, so showing it again does not re-expand
                // it. Collapsing through MenuState raises MenuStateChanged by itself. A
                // non-collapsible menu stays expanded and raises nothing.
                if (!this._visible)
                {
                    // only fire this if it's changing state
                    if (this._state == Enumerations.MenuState.Collapsed)
                    {
                        // This would not force a re-draw being invoked in this class but it shall
                        // ask the another widow/WM to handle.
                        this.Refresh();
                        this.OnMenuStateChanged(new MenuEventArgs(this));
                    }
                    else
                    {
                        this.MenuState = Enumerations.MenuState.Collapsed;
                    }
                }
                else
                {
                    // Showing raises MenuStateChanged even though the state is unchanged.
                    this.Refresh();
                    this.OnMenuStateChanged(new MenuEventArgs(this));
                }
            }
        }

        /// <summary>
        /// Gets or sets MenuCtrol.
        /// </summary>
        public BaseMenuController MenuCtrl
        {
            get
            {
                return this._menuCtrl;
            }

            set
            {
                this._menuCtrl = value;
            }
        }

        /// <summary>
        /// Gets and sets the resource name of the header image.
        /// </summary>
        private String PictureLocation
        {
            get
            {
                return this.tPictureBox1.ImageResx;
            }

            set
            {
                this.tPictureBox1.ImageResx = value;
            }
        }

        public IButton GetMenuButton(string controlKeyname)
        {
            IButton iB = null;
            int index = this._buttonCollection.IndexOf(controlKeyname);
            if (index != -1)
            {
                iB = this._buttonCollection.Item(index);
            }

            return iB;
        }
        
        public Boolean Contains(IButton button)
        {
            return this._buttonCollection.Contains(button);
        }

        public void AddControl(Control menuButton)
        {
            // menuButton must implement IButton. It is placed and laid out before the casts below,
            // so a failing cast leaves it in Controls.
            this.Add(menuButton);

            // Add the button collection
            this._buttonCollection.Insert((IButton)menuButton);

            // Dynamically bind the keyname, it is doesn't hardcode in 
            // each of the extended classes
            var menuKey = ((IButton)menuButton).MenuKeyName;
            ((IButton)menuButton).KeyName = this.KeyName + "#" + menuKey + "#" + (this._buttonCollection.Count - 1);

            // We need to subscribe the event.
            ((IButton)menuButton).ValueChangedEvent += this.menuButton_ValueChangedEvent;
            ((IButton)menuButton).StateChangedEvent += menuButton_StateChangedEvent;
            ((IButton)menuButton).PressAndHoldEvent += MenuButtonPressAndHoldEvent;
        }

        public void UpdateLayout()
        {
            this.LayoutControl();
        }

        /// <summary>
        /// Remove a button from the CollapsibleMenu
        /// </summary>
        /// <param name="menuButton"></param>
        public void RemoveControl(Control menuButton)
        {
            // The index is read before anything is removed, since the collection removes by index.
            if (this._buttonCollection.Contains((IButton)menuButton))
            {
                var ctrlIndex = this._buttonCollection.IndexOf((IButton)menuButton);

                // We need to unhook the event handler otherwise the object will never be disposed.
                ((IButton)menuButton).ValueChangedEvent -= this.menuButton_ValueChangedEvent;
                ((IButton)menuButton).StateChangedEvent -= menuButton_StateChangedEvent;
                ((IButton)menuButton).PressAndHoldEvent -= MenuButtonPressAndHoldEvent;

                this.Controls.Remove(menuButton);
                // Remove it from the button collection
                this._buttonCollection.Remove(ctrlIndex);

                // Update the layout
                this.LayoutControl();
            }
        }

        internal void DeactivateAllButtons()
        {
            if (!this._isHandlingStateChanged)
            {
                this._isHandlingStateChanged = true;
                for (var i = 0; i < this._buttonCollection.Count; i++)
                {
                    if (this._buttonCollection.Item(i).State == Enumerations.ButtonState.Active)
                    {
                        this._buttonCollection.Item(i).State = Enumerations.ButtonState.Inactive;
                    }
                }

                // Runs even when no button was active. MenuCtrl must be set by now, otherwise this
                // throws NullReferenceException.
                this._menuCtrl.DeActivateParameterEntryBox();

                this._isHandlingStateChanged = false;
            }
        }

        /// <summary>
        /// On button state changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnButtonStateChanged(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (!this._isHandlingStateChanged)
            {
                // Re-entry guard. Switching other buttons off below may raise their
                // StateChangedEvent and land here again. While the flag is set, such nested calls
                // and DeactivateAllButtons do nothing.
                this._isHandlingStateChanged = true;
                if (e.Arg2 == Enumerations.ButtonState.Active)
                {
                    var index = this._buttonCollection.IndexOf((IButton)sender);

                    for (var i = 0; i < this._buttonCollection.Count; i++)
                    {
                        // This keeps at most one button active. DeActivateParameterEntryBox runs
                        // once per button switched off, so it may run several times or not at all.
                        // If sender is not in the collection, index is -1 and every active button
                        // is switched off.
                        if (i != index && this._buttonCollection.Item(i).State == Enumerations.ButtonState.Active)
                        {
                            this._buttonCollection.Item(i).State = Enumerations.ButtonState.Inactive;
                            this._menuCtrl.DeActivateParameterEntryBox();
                        }
                    }

                    // Raised for every activation, even when no other button was active.
                    this.OnMenuButtonStateChangedToActive(new MenuEventArgs(this));
                }

                this._isHandlingStateChanged = false;
            }
        }

        /// <summary>
        /// This function would elimiate all of the face errors which cause the form is not able to repaint thru the background issues.
        /// Now, all of the GUI initialization is carry out here only.
        /// </summary>
        private void Initialized()
        {
            // Bind the button from the derived classes
            this.InitializeMenus();

            // Make sure it has the correct font factory before layout all elements.
            this.UpdateLanguages();
        }

        /// <summary>
        /// Updates the selected language for the menu.
        /// </summary>
        protected virtual void UpdateLanguages()
        {
            this.UpdateButtonFont();
        }

        protected virtual void InitializeMenus()
        {
        }

        internal virtual void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            SyncContext = syncContext;
        }

        internal virtual void UnbindingButtons()
        {
        }

        protected virtual void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            this.OnButtonStateChanged(sender, e);
        }

        internal virtual void HandleMenuActivation()
        {
        }

        internal virtual void HandleMenuDeActivation()
        {
        }

        /// <summary>
        /// Update all font if we have selected a new language.
        /// </summary>
        private void UpdateButtonFont()
        {
            // This walks the collection rather than Controls, so hidden buttons get the new font
            // too.
            for (var i = 0; i < this._buttonCollection.Count; i++)
            {
                this._buttonCollection.Item(i).ButtonFont = FontFactoryController.Instance.FontList;
            }

            this.tPictureBox1.Font = FontFactoryController.Instance.NormalFont;
            this.Refresh();
        }

        private void menuButton_ValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
        }

        /// <summary>
        /// On Press and Hold Event
        /// </summary>
        /// <param name="e"></param>
        private void OnPressAndHoldEvent(ButtonEventArg e)
        {
            this.PressAndHoldEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Menu Button Press And Hold Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuButtonPressAndHoldEvent(object sender, ButtonEventArg e)
        {
            // Buttons are deactivated before the event is raised, so subscribers see them already
            // inactive.
            this.DeactivateAllButtons();
            this.OnPressAndHoldEvent(e);
        }

        /// <summary>
        /// It would force redraw itself once the system is switching the culture
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            this.UpdateLanguages();
        }

        /// <summary>
        /// Add the controls and handle any resize events so we know
        /// when we need to update the layout
        /// </summary>
        /// <param name="c">Control to add</param>
        private void Add(Control c)
        {
            c.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.Controls.Add(c);
            this.LayoutControl();
        }

        /// <summary>
        /// To temporarily hide a button from being displayed
        /// </summary>
        /// <param name="menuButton"></param>
        /// <param name="visible"></param>
        [CrossThreadMethod]
        public void MenuButtonVisibility(Control menuButton, bool visible)
        {
            // Buttons not in the collection are ignored. The cast requires IButton.
            if (this._buttonCollection.Contains((IButton)menuButton))
            {
                if (visible)
                {
                    if (!this.Controls.Contains(menuButton))
                    {
                        ((IButton)menuButton).ButtonFont = FontFactoryController.Instance.FontList;
                        this.Add(menuButton);

                    }
                }
                else
                {
                    if (this.Controls.Contains(menuButton))
                    {
                        this.Controls.Remove(menuButton);
                        this.LayoutControl();
                    }
                }
            }
        }

        // Helper Function for menu visibilities
        public void MenuButtonVisibility(List<Control> buttonList, bool visible)
        {
            foreach (var btn in buttonList)
            {
                if (this._buttonCollection.Contains((IButton)btn))
                {
                    if (visible)
                    {
                        if (!this.Controls.Contains(btn))
                        {
                            ((IButton)btn).ButtonFont = FontFactoryController.Instance.FontList;
                            this.Add(btn);
                        }
                    }
                    else
                    {
                        if (this.Controls.Contains(btn))
                        {
                            this.Controls.Remove(btn);
                        }
                    }
                }
            }

            // One layout after the whole list instead of one per button.
            this.LayoutControl();
        }

        public void MenuButtonVisibility(List<MenuButtonItem> buttonList)
        {
            Control menuCtrl;
            foreach (var item in buttonList)
            {
                menuCtrl = item.Item;
                if (this._buttonCollection.Contains((IButton)menuCtrl))
                {
                    if (item.IsVisible)
                    {
                        if (!this.Controls.Contains(menuCtrl))
                        {
                            ((IButton)menuCtrl).ButtonFont = FontFactoryController.Instance.FontList;
                            menuCtrl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                            // Controls.Add is called directly rather than Add, to skip a layout
                            // per item. The anchor is set here to match Add, and layout runs once
                            // below.
                            this.Controls.Add(menuCtrl);
                        }
                    }
                    else
                    {
                        if (this.Controls.Contains(menuCtrl))
                        {
                            this.Controls.Remove(menuCtrl);
                        }
                    }
                }
            }

            this.LayoutControl();
        }

        public void ClearButtons()
        {
            // Only Controls is cleared. The buttons stay in the collection with their handlers
            // attached, so MenuButtonVisibility can show them again.
            this.Controls.Clear();
            this.Add(this.tPictureBox1);
        }

        /// <summary>
        /// Centers each button horizontally within the white area.
        /// And rearanges them to be evenly spaced.
        /// </summary>
        private void LayoutControl()
        {
            // Update the menu position
            var newHeight = this.UpdatePosition();

            // Reset the autoscroll position
            this.AutoScrollPosition = new Point(0, 0);

            // Inside this class Size resolves to the new property, so every layout also overwrites
            // ExpandedHeight with the laid-out content height.
            this.Size = new Size(this.Width, newHeight);
        }

        private Int32 UpdatePosition()
        {
            var top = 0;
            var maxWidth = 0;

            var clientWidth = this.Width;
            Int32 itemHeight, itemWidth;

            // Compute new position.
            foreach (Control control in this.Controls)
            {
                // Every control, the header included, is re-anchored to Top only, replacing the
                // Left|Right|Top set by Add, so widening the panel does not stretch the buttons
                // and leaves them centred on the width of the last layout.
                control.Anchor = AnchorStyles.Top;

                control.Top = top;

                // We need to keep recording the max width of buttons which would be the same as parents' 
                if (control.Width > maxWidth)
                {
                    maxWidth = control.Width;
                }

                // Spacing is added after every control, the last one too, so the returned height
                // carries a trailing 5. Example: a 24-high header and two 40-high buttons give
                // tops 0, 29 and 74 and a height of 119.
                itemHeight = control.Height + Spacing;

                top += itemHeight;

                // Integer division, so a control wider than the panel gets a negative Left.
                // Example: panel 126 and button 120 give Left 3.
                itemWidth = (clientWidth - control.Width) / 2;

                control.Left = itemWidth;
            }

            return top;
        }

        /// <summary>
        /// If collapsed, set expanded, if expanded, collapse
        /// </summary>
        private void CollapsedOrExpand()
        {
            Size pictureBoxSize;
            Bitmap backgroundBitmap;
            switch (this._state)
            {
                case Enumerations.MenuState.Collapsed:
                    // setting the collapsed state
                    {
                        // Remember the current height so that expanding can restore it. Height is
                        // set directly, not through the new Size, so ExpandedHeight's setter is
                        // bypassed.
                        this._originalHeight = this.Height;
                        this.PictureLocation = PictureCollapsedHeader;
                        backgroundBitmap = _imageDict[PictureLocation];
                        pictureBoxSize = new Size(backgroundBitmap.Width, backgroundBitmap.Height);
                        this.tPictureBox1.Size = pictureBoxSize;
                        // The panel shrinks to the header bitmap's height, so only the header
                        // shows.
                        this.Height = this.tPictureBox1.Size.Height;
                    }

                    break;
                case Enumerations.MenuState.Expanded:
                    // setting the expanded state
                    {
                        // Restores the height saved on collapse or the last ExpandedHeight.
                        // UpdatePosition below only moves controls and does not resize the panel.
                        this.Height = this._originalHeight;
                        this.PictureLocation = PictureExpandedHeader;
                        backgroundBitmap = _imageDict[PictureLocation];
                        pictureBoxSize = new Size(backgroundBitmap.Width, backgroundBitmap.Height);
                        // A non-collapsible menu keeps a hidden 1-pixel header, so the first
                        // button starts at top 6 (1 plus Spacing).
                        if (this._isNonCollapsible)
                        {
                            this.tPictureBox1.Visible = false;
                            pictureBoxSize = new Size(backgroundBitmap.Width, 1);
                        }

                        this.tPictureBox1.Size = pictureBoxSize;
                        this.UpdatePosition();
                    }

                    break;
            }

            this.Refresh();
            // Raised on every real state change, after the repaint.
            this.OnMenuStateChanged(new MenuEventArgs(this));
        }

        /// <summary>
        /// Set the state to Expanded if it is collapsed
        /// </summary>
        /// <param name="sender">Header</param>
        /// <param name="e">Arguments</param>
        private void HeaderClick(object sender, EventArgs e)
        {
            // The header only expands. Clicking it while expanded does nothing.
            if (this._state == Enumerations.MenuState.Collapsed)
            {
                this.MenuState = Enumerations.MenuState.Expanded;
            }
        }

        /// <summary>
        /// On Resize Event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // This only repaints. Controls keep the Left computed at the last layout.
            this.Refresh();
        }

        protected virtual void OnMenuStateChanged(MenuEventArgs menuEventArgs)
        {
            this.MenuStateChanged?.Invoke(this, menuEventArgs);
        }

        protected virtual void OnMenuButtonStateChangedToActive(MenuEventArgs menuEventArgs)
        {
            this.ButtonStateChangedToActive?.Invoke(this, menuEventArgs);
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Runs whatever the disposing flag, so the singleton's CultureChanged no longer holds
            // this menu. Overrides must call base.OnDisposing to keep this.
            this.OnDisposing();

            base.Dispose(disposing);
        }

        protected virtual void OnDisposing()
        {
            // Unregister the event handler.
            ResourceManager.Instance.CultureChanged -= this.InstanceCultureChanged;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CollapsibleMenu));
            this.tPictureBox1 = new TPictureBox();
            this.SuspendLayout();

            // 
            // tPictureBox1
            // 
            this.tPictureBox1.ImageResx = PictureExpandedHeader;
            this.tPictureBox1.TextAlignHorizontal = StringAlignment.Near;
            this.tPictureBox1.TextMarginRight = 1;
            this.tPictureBox1.TextMarginLeft = 20;
            this.tPictureBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.tPictureBox1.BackColor = Color.Transparent;
            this.tPictureBox1.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.tPictureBox1.Location = new Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new Size(120, 24);
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "Title";
            this.tPictureBox1.Click += this.HeaderClick;

            // 
            // BackColor
            //
            BackColor = Color.FromArgb(0xC9, 0xC9, 0xC9);
            // 
            // CollapsibleMenu
            // 
            this.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

            Size = new Size(126, 390);
            this.ResumeLayout(false);
        }
    }
}
