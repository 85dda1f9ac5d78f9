namespace ZENDARO.Gui.Common.Menus
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using ZENDARO.Common.Events;
	using static ZENDARO.Gui.Common.Menus.Enumerations;
	using ZENDARO.Gui.Common.Menus.MenuItems;

	public class CollapsiblePanel : Panel, System.ComponentModel.ISupportInitialize
	{
		#region /// EVENTS ///

		public event EventHandler<TwoParamEventArgs<bool, ButtonEventArg>> PressAndHoldEvent;

		#endregion


		#region /// FIELDS ///

		private readonly CollapsibleMenuCollection _menus = new CollapsibleMenuCollection();

        /// <value>The _border.</value>
		private int _border = 16;
        /// <value>The _spacing.</value>
		private int _spacing = 2;
        /// <value>Whether initialization is in progress.</value>
		private bool _initialized;
        /// <value>Whether menus are currently being repositioned.</value>
		private bool _isPositioning;

		#endregion


		#region /// CONSTRUCTORS ///

        /// <summary>Initializes a new instance of the <see cref="CollapsiblePanel" /> class.</summary>
		public CollapsiblePanel()
		{
			InitializeComponent();
		}

        /// <summary>Initializes a new instance of the <see cref="CollapsiblePanel" /> class.</summary>
        /// <param name="keyname">The key name of Collapsiblemenus.xml setting file.</param>
		public CollapsiblePanel(string keyname)
			: this()
		{
            this.KeyName = keyname;
		}

		#endregion

        public bool HasPrevMenu { get; set; }

        /// <value>Gets the collapsible menu collection.</value>
		public CollapsibleMenuCollection CollapsibleMenuCollection
		{
			get { return _menus; }
		}

        /// <value>Gets or sets the name of the key.</value>
        public string KeyName { get; set; }

        /// <summary>Gets or sets the border.</summary>
        /// <value>The border.</value>
		public int Border
		{
			get { return _border; }
			
            set
			{
				_border = value;
				UpdatePosition(_menus.Count - 1);
			}
		}

        /// <summary>Gets or sets the space.</summary>
        /// <value>The space.</value>
		public int Space
		{
			get { return _spacing; }

			set
			{
				_spacing = value;
				UpdatePosition(_menus.Count - 1);
			}
		}

		#region /// IMPLEMENTED INTERFACES ///

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
		public void BeginInit()
		{
			_initialized = true;
		}

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
		public void CompleteInit()
		{
			_initialized = false;
		}

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
		public void EndInit()
		{
			// These run while _initialized is still true, so activation calls are skipped and
			// hidden menus still take space. The flag is cleared only afterwards.
			if (_menus.Count > 0)
				HandleStateChanged(_menus.Count - 1);
			UpdatePosition(_menus.Count - 1);
			CompleteInit();
		}

		#endregion

		#region /// PUBLIC METHODS ///

        /// <summary>Adds the collapsible menu.</summary>
        /// <param name="menu">The menu.</param>
        public void AddCollapsibleMenu(CollapsibleMenu menu)
		{
			// A menu already hosted by this panel is ignored, so it is never subscribed twice.
			if (Controls.Contains(menu)) return;

			Controls.Add(menu);

			menu.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			// New menus go in at index 0, so the highest index holds the first menu added, which
			// UpdatePosition places at the top.
			_menus.Insert(0, menu);

			_menus[0].MenuStateChanged += CollapsiblePanelMenuStateChanged;
			_menus[0].ButtonStateChangedToActive += CollapsiblePanelButtonStateChanged;
			_menus[0].PressAndHoldEvent += CollapsiblePanelPressAndHoldEvent;

			HandleStateChanged(_menus.Count - 1);
			UpdatePosition(_menus.Count - 1);
		}

        /// <summary>Removeds the collapsible menu.</summary>
        /// <param name="menu">The menu.</param>
		public void RemovedCollapsibleMenu(CollapsibleMenu menu)
		{
			if (_menus.Contains(menu))
			{
				int menuIndex = _menus.IndexOf(menu);
				// Handlers are detached before removal so a removed menu no longer drives this
				// panel's state.
				_menus[menuIndex].MenuStateChanged -= CollapsiblePanelMenuStateChanged;
				_menus[menuIndex].ButtonStateChangedToActive -= CollapsiblePanelButtonStateChanged;
				_menus[menuIndex].PressAndHoldEvent -= CollapsiblePanelPressAndHoldEvent;

				Controls.Remove(menu);
				_menus.Remove(menuIndex);

				UpdatePosition(_menus.Count - 1);
			}
		}

        /// <summary>Removeds the all menu.</summary>
        internal void RemovedAllMenu()
        {
            // Count is captured first because each pass removes index 0 and shrinks the
            // collection.
            int count = _menus.Count;
            for (int i = 0; i < count; i++)
            {
                _menus[0].MenuStateChanged -= CollapsiblePanelMenuStateChanged;
                _menus[0].ButtonStateChangedToActive -= CollapsiblePanelButtonStateChanged;
                _menus[0].PressAndHoldEvent -= CollapsiblePanelPressAndHoldEvent;

                Controls.Remove(_menus[0]);
                _menus.Remove(0);
            }
            UpdatePosition(_menus.Count - 1);
        }

        /// <summary>Updates the menus position.</summary>
        internal void UpdateMenusPosition()
        {
            UpdatePosition(_menus.Count - 1);
        }
		#endregion

		#region /// PRIVATE METHODS ///

        /// <summary>Updates the position.</summary>
        /// <param name="menuIndex">Index of the menu.</param>
		private void UpdatePosition(int menuIndex)
		{
			// Positions run from menuIndex down to 0, each menu placed below the next higher
			// index. A hidden menu takes no space: the one below takes its Top. During
			// initialization hidden menus are spaced as if visible. With an empty collection the
			// index is -1 and nothing moves. Example: border 16 and menus 40 high give Tops of 8
			// and 64.
			for (int i = menuIndex; i >= 0; i--)
			{
				if (i == _menus.Count - 1)
					_menus[i].Top = _border / 2;
				else
					if (!_initialized && !_menus[i + 1].Visible)
						_menus[i].Top = _menus[i + 1].Top;
					else
						_menus[i].Top = _menus[i + 1].Bottom + _border;
			}

			for (int i = 0; i < _menus.Count; i++)
			{
				_menus[i].Left = _spacing;
				// Example: panel width 130 and spacing 2 give Left 2 and Width 126.
				_menus[i].Width = Width - (2 * _spacing);
			}
		}

        /// <summary>Deactivates all panel buttons.</summary>
        /// <param name="index">The index.</param>
        internal void DeactivateAllPanelButtons(int index)
		{
            // This shares the flag with state handling, so a call made during a state change does
            // nothing. The menu at index keeps its buttons.
            if (!_isPositioning)
            {
                _isPositioning = true;

                for (int i = 0; i < _menus.Count; i++)
                {
                    if (i != index)
                    {
                        _menus[i].DeactivateAllButtons();
                    }
                }

                _isPositioning = false;
            }
		}

        /// <summary>Handles the state changed.</summary>
        /// <param name="index">The index.</param>
		private void HandleStateChanged(int index)
		{
            // Menus not parented to this panel are left alone.
            if (_menus[index].Parent != this)
                return;

			if (_menus[index].MenuState == MenuState.Expanded)
			{
				HandleMenuActivation(index);

				// Only one menu stays expanded: expanding one collapses every other expanded menu.
				for (int i = 0; i < _menus.Count; i++)
					if (i != index)
						if (_menus[i].MenuState == MenuState.Expanded)
						{
							HandleMenuDeActivation(i);
							_menus[i].MenuState = MenuState.Collapsed;
						}
			}
			else
			{
				HandleMenuDeActivation(index);
				bool standby = false;

				for (int i = 0; i < _menus.Count; i++)
					if (i != index)
						if (_menus[i].MenuState == MenuState.Expanded)
						{
							standby = true;
							break;
						}

				// When nothing else is expanded, the visible menu with the highest index is
				// expanded, so the panel is never all collapsed while a menu is visible.
				if (!standby)
				{
					for (int i = _menus.Count - 1; i >= 0; i--)
						if (_menus[i].Visible)
						{
							_menus[i].MenuState = MenuState.Expanded;
							break;
						}
				}
			}
		}

        /// <summary>Handles the MenuStateChanged event of the CollapsiblePanelMenuStateChanged control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ZENDARO.Gui.Common.Menus.MenuItems.MenuEventArgs"/> instance containing the event data.</param>
        private void CollapsiblePanelMenuStateChanged(object sender, MenuEventArgs e)
		{
			int index = _menus.IndexOf(e.CollapsibleMenu);

			// The flag stops a nested state change from running HandleStateChanged again while one
			// is already being handled.
			if (!_isPositioning && index != -1)
			{
				_isPositioning = true;

				HandleStateChanged(index);

				_isPositioning = false;
			}

			if (-1 != index)
				UpdatePosition(--index);

			Invalidate();
		}

        /// <summary>Called when [press and hold event].</summary>
        /// <param name="e">The <see cref="ZENDARO.Common.Events.TwoParamEventArgs{System.Boolean, ZENDARO.Gui.Common.Menus.MenuItems.ButtonEventArg}"/> instance containing the event data.</param>
		private void OnPressAndHoldEvent(TwoParamEventArgs<bool, ButtonEventArg> e)
		{
			// The local copy keeps the handler from turning null between the check and the call.
			EventHandler<TwoParamEventArgs<bool, ButtonEventArg>> eh = PressAndHoldEvent;
			if (eh != null)
			{
				eh(this, e);
			}
		}

        /// <summary>Collapsibles the panel press and hold event.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ZENDARO.Gui.Common.Menus.MenuItems.ButtonEventArg"/> instance containing the event data.</param>
		private void CollapsiblePanelPressAndHoldEvent(object sender, ButtonEventArg e)
		{
			// The sender is cast without a check; only CollapsibleMenu instances subscribe this
			// handler.
			bool systemMenu = ((CollapsibleMenu)sender).SystemMenu;

			OnPressAndHoldEvent(new TwoParamEventArgs<bool, ButtonEventArg>(systemMenu, e));
		}

        /// <summary>
        /// Collapsibles the panel button state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ZENDARO.Gui.Common.Menus.MenuItems.MenuEventArgs" /> instance containing the event data.</param>
		private void CollapsiblePanelButtonStateChanged(object sender, MenuEventArgs e)
		{
			int index = _menus.IndexOf(e.CollapsibleMenu);
            if (index != -1)
                DeactivateAllPanelButtons(index);
		}

        /// <summary>
        /// Handles the menu activation.
        /// </summary>
        /// <param name="index">The index.</param>
		private void HandleMenuActivation(int index)
		{
			// _initialized is true between BeginInit and CompleteInit, and menu activation is
			// skipped then.
			if (!_initialized)
				_menus[index].HandleMenuActivation();
		}

        /// <summary>
        /// Handles the menu activation.
        /// </summary>
		internal void HandleMenuActivation()
		{
			for (int i = 0; i < _menus.Count; i++)
			{
				CollapsibleMenu menu = _menus[i];
				if (menu.MenuState == MenuState.Expanded)
				{
					HandleMenuActivation(i);
				}
			}
		}

        /// <summary>
        /// Handles the menu de activation.
        /// </summary>
        /// <param name="index">The index.</param>
		private void HandleMenuDeActivation(int index)
		{
			if (!_initialized)
				_menus[index].HandleMenuDeActivation();
		}

        /// <summary>
        /// Handles the menu de activation.
        /// </summary>
		internal void HandleMenuDeActivation()
		{
			for (int i = 0; i < _menus.Count; i++)
			{
				CollapsibleMenu menu = _menus[i];
				if (menu.MenuState == MenuState.Expanded)
				{
					HandleMenuDeActivation(i);
				}
			}
		}

        /// <summary>Handles the Paint event of the CollapsiblePanel control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
		private void CollapsiblePanelPaint(object sender, PaintEventArgs e)
		{
			using (Pen pen = new Pen(Color.Black, 4))
			{
				Graphics graphics = e.Graphics;
				graphics.Clear(BackColor);

				for (int i = 0; i < _menus.Count; i++)
				{
					// Index 0 gets no separator. Each other visible menu gets a dark line at
					// Bottom + border/2 and a light line one pixel below. Example: Bottom 48 and
					// border 16 give y 56 and 57.
					if (_menus[i].Visible && i > 0)
					{
						int lineY;

						// Example: Top 64 and border 16 give a dark line at y 53 and a light line
						// at y 52.
						if (_menus[i].NonCollapsibleMenu)
						{
							pen.Color = Color.FromArgb(90, 90, 90);
							// The pen is created 4 wide but is set to 1 before every line drawn.
							pen.Width = 1;
							lineY = _menus[i].Top - ((_border / 2) + 3);
							graphics.DrawLine(pen, _menus[i].Left, lineY, _menus[i].Right, lineY);

							lineY = _menus[i].Top - ((_border / 2) + 4);
							pen.Color = Color.FromArgb(247, 247, 247);
							graphics.DrawLine(pen, _menus[i].Left, lineY, _menus[i].Right, lineY);
						}

						pen.Color = Color.FromArgb(90, 90, 90);
						pen.Width = 1;
						lineY = _menus[i].Bottom + (_border / 2);
						graphics.DrawLine(pen, _menus[i].Left, lineY, _menus[i].Right, lineY);

						lineY = _menus[i].Bottom + (_border / 2) + 1;
						pen.Color = Color.FromArgb(247, 247, 247);
						graphics.DrawLine(pen, _menus[i].Left, lineY, _menus[i].Right, lineY);
					}
				}

				pen.Color = Color.FromArgb(247, 247, 247);
				pen.Width = 1;
				graphics.DrawLine(pen, 0, 0, 0, Height);

				pen.Color = Color.FromArgb(0, 0, 0);
				graphics.DrawLine(pen, Width, 0, Width, Height);
			}
		}

		#endregion

		#region/// COMPONENT METHODS ///

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();

			Anchor = AnchorStyles.Left | AnchorStyles.Right;
			BackColor = Color.FromArgb(201, 201, 201);
			Size = new Size(130, 100);
			Paint += CollapsiblePanelPaint;

			ResumeLayout(false);
		}

		#endregion

		private System.ComponentModel.IContainer components;
	}
}
