namespace EvreRex.ToolBar
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Hosts a tool bar docked at the top or bottom as the tab bar and one docked TabPage per tool;
	/// selecting a tool brings the matching page to the front.
	/// </summary>
	public class TabControl : System.Windows.Forms.UserControl
	{
		#region Fields

		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Static, so one image is shared by every TabControl in the process.
		/// </summary>
		internal static Bitmap sharedBackgroundImage;
		
		int m_TabBarHeight = 40;

		ToolBar m_toolBar;
		TabPageCollection m_TabPages;
		TabBarPositions m_TabBarPosition;

		/// <summary>
		/// Occurs when the user clicks on a tab on the control
		/// </summary>
		EventHandler SelectedTabIndexChangedEvent;

		#endregion

		#region Initialization and Constructors

		/// <summary>
		/// Initializes a new instance of the TabControl class
		/// </summary>
		public TabControl()
		{
			InitializeComponent();
			Initialize();
			// Created after Initialize, so SelectionIndexChanged checks m_TabPages for null while
			// the tool bar is being set up.
			m_TabPages = new TabPageCollection( this );
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			// Required by the Win Form Designer
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
		#endregion
		#endregion
		
		#region Properties

		public override Color BackColor
		{
			set
			{
				// The tool bar value is the one compared, and the control's own BackColor is set
				// only when it differs.
				if( m_toolBar.BackColor != value )
				{
					m_toolBar.BackColor = value;
					base.BackColor = value;
				}
			}
			get
			{
				return base.BackColor;
			}
		}

		/// <summary>
		/// Gets or sets where tabs are on the tab control(top or bottom)
		/// </summary>
		public TabBarPositions TabBarPosition
		{
			get
			{
				return m_TabBarPosition;
			}
			set
			{
				if( m_TabBarPosition != value )
				{
					m_TabBarPosition = value;
					SetTabBar();
				}
			}
		}
		protected virtual bool ShouldSerializeTabBarPosition()
		{
			// The field starts at its enum default; Bottom is treated as the designer default
			// here.
			return m_TabBarPosition != TabBarPositions.Bottom;
		}
		protected virtual void ResetTabBarPosition()
		{
			TabBarPosition = TabBarPositions.Bottom;
		}  

		/// <summary>
		/// Gets or sets the background image shared by all tab pages
		/// </summary>
		public Bitmap StaticBackgroundImage
		{
			get
			{
				return TabControl.sharedBackgroundImage;
			}
			set
			{
				sharedBackgroundImage = value;
				// Every page recomputes its background area, including pages of other controls
				// sharing the static image only when they are next updated.
				for( int pageIndex = 0; pageIndex < m_TabPages.Count; pageIndex++ )
					m_TabPages[ pageIndex ].UpdateBackgroundRect();
			}
		}

		/// <summary>
		/// Gets or sets how many mouse moves that trigger moving the scroll bar
		/// </summary>
		public int MinMouseMove
		{
			get
			{
				return m_toolBar.MinMouseMove;
			}
			set
			{
				m_toolBar.MinMouseMove = value;
			}
		}

		/// <summary>
		/// Gets the properties to control the rendering of the cursor
		/// </summary>
		internal CursorSettings GetCursor()
		{
			return m_toolBar.Cursor;
		}

		/// <summary>
		/// Sets the properties to control the rendering of the cursor
		/// </summary>
		internal void SetCursor( CursorSettings cursor )
		{
			m_toolBar.Cursor = cursor;
		}

		/// <summary>
		/// Gets or sets if there should be indicators between tabs
		/// </summary>
		public bool ShowSeparators
		{
			get
			{
				return m_toolBar.ShowToolsSeparators;
			}
			set
			{
				m_toolBar.ShowToolsSeparators = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the separators.
		/// </summary>
		public Color SeparatorColor
		{
			get
			{
				return m_toolBar.ToolsSeparatorColor;
			}
			set
			{
				m_toolBar.ToolsSeparatorColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the speific tab index that the tab control should display
		/// </summary>
		public int ActiveTabBarPage
		{
			get
			{
				return m_toolBar.ActivePage;
			}
			set
			{
				m_toolBar.ActivePage = value;
			}
		}


		/// <summary>
		/// Gets or sets height, in pixels, of tab control
		/// </summary>
		public int TabBarHeight
		{
			get
			{
				return m_TabBarHeight;
			}
			set
			{
				// The stored height goes straight to the tool bar with no check for zero or
				// negative values.
				m_TabBarHeight = value;
				m_toolBar.Height = value;
				m_toolBar.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets to automatically shrink the picture on each tab to fit in tab
		/// </summary>
		public bool AutoScaleImages
		{
			get
			{
				return m_toolBar.AutoScaleImages;
			}
			set
			{
				m_toolBar.AutoScaleImages = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether there is a gradient background in the tab bar control
		/// </summary>
		public bool UseGradientBackground
		{
			get
			{
				return m_toolBar.UseGradientBackground;
			}
			set
			{
				m_toolBar.UseGradientBackground = value;
			}
		}

		/// <summary>
		/// Gets whether a cursor is drawn on the active tab
		/// </summary>
		internal bool GetDisplayCursor()
		{
			return m_toolBar.DisplayCursor;
		}

		/// <summary>
		/// Sets whether a cursor is drawn on the active tab
		/// </summary>
		internal void SetDisplayCursor( bool displayCursor )
		{
			m_toolBar.DisplayCursor = displayCursor;
		}

		/// <summary>
		/// Gets the TabPage objects that belong to the TabControl
		/// </summary>
		public TabPageCollection TabPages
		{
			get
			{
				return m_TabPages;
			}
		}

		internal byte GetOpacity()
		{
			return m_toolBar.Opacity;
		}

		internal void SetOpacity( byte opacity )
		{
			m_toolBar.Opacity = opacity;
		}

		/// <summary>
		/// Gets or sets the colors of the tab's borders
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return m_toolBar.BorderColor;
			}
			set
			{
				// One colour is applied to the normal border, the focused border and the cursor
				// border together.
				m_toolBar.BorderColor = value;
				m_toolBar.BorderColorFocused = value;
				m_toolBar.Cursor.BorderColor = value;
			}
		}


		/// <summary>
		/// Gets the colors to gradinet the tab bar control's background
		/// </summary>
		public InkColor GradientBackground
		{
			get
			{
				return m_toolBar.GradientBackground;
			}
		}


		/// <summary>
		/// Gets the colors of the active tab
		/// </summary>
		public InkColor ActiveTabColors
		{
			get
			{
				return m_toolBar.Cursor.CursorBackground;
			}
		}

		/// <summary>
		/// Gets the direction in which the background gradues
		/// </summary>
		internal GradientFillDirection GetBackgroundFillDirection()
		{
			return m_toolBar.BackgroundFillDirection;
		}

		/// <summary>
		/// Sets the direction in which the background gradues
		/// </summary>
		internal void SetBackgroundFillDirection( GradientFillDirection direction )
		{
			m_toolBar.BackgroundFillDirection = direction;
		}

		/// <summary>
		/// Gets or sets the tab index of the tab that is displayed
		/// </summary>
		public int SelectedTabIndex
		{
			get
			{
				return m_toolBar.SelectedToolIndex;
			}
			set
			{
				if( m_toolBar.SelectedToolIndex != value )
				{
					// The handler is detached while setting the index so the change is handled
					// once below, not again through the tool bar event.
					m_toolBar.SelectedToolIndexChanged -= new System.EventHandler( ToolBar_SelectedToolIndexChanged );
					m_toolBar.SelectedToolIndex = value;
					m_toolBar.SelectedToolIndexChanged += new System.EventHandler( ToolBar_SelectedToolIndexChanged );

					// The index is read back from the tool bar, which may differ from the value
					// assigned.
					SelectionIndexChanged( m_toolBar.SelectedToolIndex );

					OnSelectedTabIndexChanged();
				}
			}
		}

		internal Orientation GetOrientation()
		{
			return m_toolBar.Orientation;
		}

		internal void SetOrientation( Orientation orientation )
		{
			m_toolBar.Orientation = orientation;
		}

		/// <summary>
		/// Gets or sets how many tabs can appear on one page
		/// </summary>
		public int TabsPerPage
		{
			get
			{
				return m_toolBar.ToolsPerPage;
			}
			set
			{
				m_toolBar.ToolsPerPage = value;
			}
		}

		/// <summary>
		/// Gets the colors of the tab's borders when focused (always active)
		/// </summary>
		internal Color GetBorderColorFocused()
		{
			return m_toolBar.BorderColorFocused;
		}

		/// <summary>
		/// Sets the colors of the tab's borders when focused (always active)
		/// </summary>
		internal void SetBorderColorFocused( Color color )
		{
			m_toolBar.BorderColorFocused = color;
		}

		/// <summary>
		/// Gets the colors to gradient the tab control background when focused (always active)
		/// </summary>
		internal InkColor GetGradientBackgroundFocused()
		{
			return m_toolBar.GradientBackgroundFocused;
		}

		/// <summary>
		/// Gets the object of TImages type
		/// </summary>
		public TImageCollection Images
		{
			get
			{
				return m_toolBar.Images;
			}
		}

		/// <summary>
		/// Gets a rounded edge radius
		/// </summary>
		internal int GetRadius()
		{
			return m_toolBar.Radius;
		}

		/// <summary>
		/// Sets a rounded edge radius
		/// </summary>
		internal void SetRadius( int radius )
		{
			m_toolBar.Radius = radius;
		}

		/// <summary>
		/// Gets or sets whether there is a scroll bar
		/// </summary>
		public bool ContinuousScroll
		{
			get
			{
				return m_toolBar.ContinuousScroll;
			}
			set
			{
				m_toolBar.ContinuousScroll = value;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the user clicks on a tab on the control
		/// </summary>
		public event EventHandler SelectedTabIndexChanged
		{
			add
			{
				SelectedTabIndexChangedEvent += value;
			}
			remove
			{
				SelectedTabIndexChangedEvent -= value;
			}
		}

		/// <summary>
		/// Raises the event
		/// </summary>
		protected virtual void OnSelectedTabIndexChanged()
		{
			if( SelectedTabIndexChangedEvent != null )
			{
				SelectedTabIndexChangedEvent( this, EventArgs.Empty );
			}
		}

		#endregion

		#region Private methods

		private void Initialize()
		{
			m_toolBar = new ToolBar();

			// Docking is set from the current position, Bottom unless Top was chosen.
			SetTabBar();

			m_toolBar.Opacity = 100;

			// Replaces the cursor defaults of radius 5 and margin 3 with zero.
			m_toolBar.Cursor.CursorRadius = 0;
			m_toolBar.Cursor.Margins = new Margins( 0, 0, 0, 0 );

			//Border Highlight
			m_toolBar.Cursor.BorderColor = Color.DimGray;
			m_toolBar.BorderColor = Color.DimGray;
			m_toolBar.BorderColorFocused = Color.DimGray;

			// SetColors also makes these the defaults, so they are not serialized.
			m_toolBar.Cursor.CursorBackground.SetColors( Color.LightGray, Color.Empty, Color.Empty, Color.DimGray );

			//Toolbar Background
            m_toolBar.GradientBackground.SetColors(m_toolBar.GradientBackground.Color1, Color.Empty, Color.Empty, m_toolBar.GradientBackground.Color4);
			
			// The focused background starts as a copy of the normal one and the handler below
			// keeps it in step.
			m_toolBar.GradientBackgroundFocused.Color1 = m_toolBar.GradientBackground.Color1;
			m_toolBar.GradientBackgroundFocused.Color2 = m_toolBar.GradientBackground.Color2;
			m_toolBar.GradientBackgroundFocused.Color3 = m_toolBar.GradientBackground.Color3;
			m_toolBar.GradientBackgroundFocused.Color4 = m_toolBar.GradientBackground.Color4;
			//set colors up for update

			m_toolBar.GradientBackground.PropertyChanged += new PropertyChangedEventHandler( GradientBackground_PropertyChanged );
			// Tool bar clicks reach this handler, which brings the page forward and raises
			// SelectedTabIndexChanged.
			m_toolBar.SelectedToolIndexChanged += new EventHandler( ToolBar_SelectedToolIndexChanged );

			//Add ToolBar to Control
			Controls.Add( m_toolBar );
		}
		/// <summary>
		/// Set where tabs are on the tab control(top or bottom)
		/// </summary>
		private void SetTabBar()
		{
			switch( m_TabBarPosition )
			{
				case TabBarPositions.Top:
					m_toolBar.Dock = DockStyle.Top;
					break;
				default:
					m_toolBar.Dock = DockStyle.Bottom;
					break;
			}
		}
 
		/// <summary>
		/// We cache gradient Colors
		/// </summary>
		private void GradientBackground_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			m_toolBar.GradientBackgroundFocused.Color1 = m_toolBar.GradientBackground.Color1;
			m_toolBar.GradientBackgroundFocused.Color2 = m_toolBar.GradientBackground.Color2;
			m_toolBar.GradientBackgroundFocused.Color3 = m_toolBar.GradientBackground.Color3;
			m_toolBar.GradientBackgroundFocused.Color4 = m_toolBar.GradientBackground.Color4;
		}

		/// <summary>
		/// Updates the TabControl when a tab is selected on the tab bar control
		/// </summary>
		private void ToolBar_SelectedToolIndexChanged( object sender, EventArgs e )
		{
			SelectionIndexChanged( m_toolBar.SelectedToolIndex );

			OnSelectedTabIndexChanged();
		}

		/// <summary>
		/// Brings the TabPage on top of other TabPage objects in the TabControl
		/// </summary>
		private void SelectionIndexChanged( int selectedIndex )
		{
			// Out-of-range indexes, including -1 for no selection, do nothing.
			if( m_TabPages != null && selectedIndex >= 0 && selectedIndex < m_TabPages.Count )
				m_TabPages[ selectedIndex ].BringToFront();
		}

		#endregion

		#region Private Methods for internal use

		internal void AddTab( TabPage page )
		{
			// The tool is added first so Tools.Count - 1 below is this page's index.
			m_toolBar.Tools.Add( page.GetTool() );

			page.Dock = DockStyle.Fill;

			// A page goes to the front only when it is the selected one; others go behind.
			if( m_toolBar.SelectedToolIndex == m_toolBar.Tools.Count - 1 )
			{
				page.BringToFront();
			}
			else
			{
				page.SendToBack();
			}

			Controls.Add( page );
			
			// Called again after the page is in Controls so the selected page stays on top.
			SelectionIndexChanged( m_toolBar.SelectedToolIndex );
		}

		internal void RemoveTab( TabPage page )
		{
			// Removing does not change the selection or bring another page forward.
			m_toolBar.Tools.Remove( page.GetTool() );
			Controls.Remove( page );
		}


		#endregion

	}

}
