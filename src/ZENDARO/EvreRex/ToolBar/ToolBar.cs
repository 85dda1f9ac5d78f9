/*
 * Implements a paged toolbar control that lays out a fixed number of tool slots per page on a
 * double-buffered surface. The user picks a tool by clicking it, or by moving a highlight with the
 * arrow keys and pressing Return, and changes page with a horizontal or vertical swipe. Property
 * setters store state and call RedrawForeground or RedrawBackground. Draw then clamps ActivePage
 * and passes m_pointerX to DrawToolsHoriz or DrawToolsVert, which size each slot and pick a
 * normal, selected, highlighted or first-touch style for each tool through a ToolBarPainter.
 * OnMouseDown, OnMouseMove and OnMouseUp share m_pointerDown, m_mouseIsMoving and
 * m_lastFocusedTool and expect to run in that order. A long enough swipe runs NextPage or
 * PreviousPage, which animate by stepping m_pointerX and refreshing.
 */
namespace EvreRex.ToolBar
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
		
	using EvreRex.Common;
	using EvreRex.Common.Layout;

	using EvreRex.Common.Drawing;

	/// <summary>
	///	A control which works like a toolbar.
	/// </summary>
	[DefaultProperty("Tools"), DefaultEvent("SelectedToolIndexChanged"), DesignTimeVisible(true), Designer("EvreRex.ToolBar.ToolbarDesigner,  EvreRex.ToolBar.Designer.NET35, Version=3.5.0.8, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
	public class ToolBar : DoubleBufferingControl
	{
		#region Private fields
		/// <summary>
		///	Radius of the edges of the ToolBar.
		/// </summary>
		private int m_radiusEdges;

        /// <summary>
        /// Client position of the last mouse-down. OnMouseUp measures the swipe distance from it,
        /// and OnMouseMove measures from it how far the pointer has drifted when deciding whether
        /// to cancel the first-touch cursor.
        /// </summary>
        private Point m_pointerDown;

		/// <summary>
		///	The collection which holds the tools.
		/// </summary>
		private ToolCollection m_toolCollection;

		/// <summary>
		///	The Index of the selected tool. "-1" means no tool is selected.
		/// </summary>
		private int m_selectedToolIndex;

		/// <summary>
		///	Decides how many tools are visible on one page.
		/// </summary>
		private int m_toolsPerPage;

		/// <summary>
		///	Number of the active page.
		/// </summary>
		private int m_activePage;

        /// <summary>
        /// Scroll offset in pixels that Draw passes to the slot methods as scrollTo. NextPage steps
        /// it upward and PreviousPage steps it downward while they animate, and both set it back to
        /// 0, so at rest the page is drawn unshifted.
        /// </summary>
        private int m_pointerX;

		/// <summary>
		///	True when the ToolBar has been disposed.
		/// </summary>
		private bool m_isDisposed;

		/// <summary>
		///	Defines if the images will be scaled to the current dpi.
		/// </summary>
		private bool m_autoScaleImages;

		/// <summary>
		/// Backing field for UseGradientBackground; when it is false DrawBackGround only clears to
		/// BackColor and draws no border.
		/// </summary>
		private bool m_useGradientBackground;

        /// <summary>
        /// Backing field for DisplayCursor. It gates only the Cursor drawn behind the selected
        /// tool; the key highlight and the first-touch cursor are drawn without checking it.
        /// </summary>
        private bool m_displayCursor;

		/// <summary>
		///	Minimum length of mouse move.
		/// </summary>
		private int m_minPxMove;

		/// <summary>
		///	The collection that holds the images for the ToolBar.
		/// </summary>
		private PngImageCollection m_imageList;

		/// <summary>
		/// Settings object exposed through the Cursor property, which hides Control.Cursor. Its
		/// PropertyChanged is wired in the constructor to redraw the foreground.
		/// </summary>
		private CursorSettings m_cursor;
		
		/// <summary>
		/// Gradient colors that DrawBackGround passes to FillBackground while the control has
		/// focus; GradientBackground is used otherwise.
		/// </summary>
		private InkColor  m_gradFillBackgroundFocused;

		/// <summary>
		///	Defines if the separator lines between should be drawn.
		/// </summary>
		private bool	m_showToolsSeparators;

		/// <summary>
		///	Defines the orientation of the ToolBar.
		/// </summary>
		private Orientation m_orientation;

		/// <summary>
		///	Color of the separator lines between the tools.
		/// </summary>
		private Color m_toolSepColor;

		
		/// <summary>
		///	Color of the Border when ToolBar is focused.
		/// </summary>
		private Color m_borderColorFocused;

		/// <summary>
		///	Color of the Border.
		/// </summary>
		private Color m_borderColor;

		/// <summary>
		/// Unfocused background gradient. Changes to either gradient redraw the background through
		/// OnGradientBackgroundPropertyChanged.
		/// </summary>
		private InkColor m_gradFillBackground;
		/// <summary>
		/// Backing field for BackgroundFillDirection. The Orientation setter also writes it, so
		/// whichever of the two is set last wins.
		/// </summary>
		private GradientFillDirection m_backFillDir;

        /// <summary>
        /// When true, Draw wraps ActivePage past either end, and the slot methods fill slots
        /// outside the tool range with tools taken from the other end.
        /// </summary>
        private bool continuousScroll;

        /// <summary>
        /// When true, a mouse-down records the tool under the pointer in m_lastFocusedTool and
        /// shows that tool with the cursor before the button is released.
        /// </summary>
        private bool showCursorOnFirstTouch;

        /// <summary>
        /// True between OnMouseDown and OnMouseUp. While it is false, OnMouseMove ignores input and
        /// OnMouseUp skips swipe and click handling.
        /// </summary>
        private bool m_mouseIsMoving;
		#endregion
		#region Events
		/// <summary>Event handler for selecting an tool.</summary>
		[Description("Raised when SelectedToolIndex has been changed."), Category("Property Changed")]
		public event System.EventHandler SelectedToolIndexChanged;
		/// <summary>
		/// Raised from OnMouseUp when a click lands on the tool that is already selected. In that
		/// case SelectedToolIndex does not change, so SelectedToolIndexChanged would not fire.
		/// </summary>
		[Description("Raised when the user clicked once again on the selected tool."), Category("Property Changed")]
		public event System.EventHandler SelectedToolPressedAgain;
		#endregion

		#region Constructor
		/// <summary>
		///	Constructor for ToolBarControl.
		/// </summary>
		public ToolBar() : base()
		{
			// The sub-objects are created and their PropertyChanged handlers attached before any
			// property setter below runs, so a redraw started by those setters finds Cursor,
			// Tools, Images and KeyNavigation already in place.
			m_cursor = new CursorSettings();
			this.Cursor.PropertyChanged += new PropertyChangedEventHandler(this.OnCollectionPropertyChanged);

			m_toolCollection = new ToolCollection();
			this.Tools.PropertyChanged += new PropertyChangedEventHandler(this.OnCollectionPropertyChanged);

			// Create a new collection for storing the images.

			m_imageList = new PngImageCollection();
			m_imageList.PropertyChanged += new PropertyChangedEventHandler(this.OnCollectionPropertyChanged);
			
			// KeyNavigation changes go to OnHighlightingCursorPropertyChanged instead of the plain
			// redraw handler, which lets OnMouseUp suppress one redraw through
			// m_internalProperyChange.
			m_keyNavigation = new KeyNavigationSettings(this);
			this.KeyNavigation.PropertyChanged += new PropertyChangedEventHandler(this.OnHighlightingCursorPropertyChanged);
			// Supplies the defaults for the highlighting cursor and then calls ResetCursorSettings
			// on it, the same call that ResetCursor uses for the main cursor.
			this.KeyNavigation.HighlightingCursor.SetDefaultValues(
				Color.LightSteelBlue, 
				new InkColor(	Color.White, Color.Empty, Color.Empty, Color.Gray), Color.Transparent, 5, new EvreRex.Common.Layout.Margins(5, 5, 5, 5), false);
            this.KeyNavigation.HighlightingCursor.ResetCursorSettings();                

			// Both gradients start from the same four default colors, which
			// ResetGradientBackground and ResetGradientBackgroundFocused restore one color at a
			// time.
			m_gradFillBackground = new InkColor();
            this.GradientBackground.SetDefaultValues(DefaultGradientColor1, DefaultGradientColor2, DefaultGradientColor3, DefaultGradientColor4);
			this.GradientBackground.PropertyChanged += new PropertyChangedEventHandler(this.OnGradientBackgroundPropertyChanged);

			m_gradFillBackgroundFocused = new InkColor();
            this.GradientBackgroundFocused.SetDefaultValues(DefaultGradientColor1, DefaultGradientColor2, DefaultGradientColor3, DefaultGradientColor4);
			this.GradientBackgroundFocused.PropertyChanged += new PropertyChangedEventHandler(this.OnGradientBackgroundPropertyChanged);

			m_radiusEdges			= 0;				// no radius at the beginning

			this.ContinuousScroll =  false;
			// Margins.ScaleFactor is static, so the value computed here is shared with every other
			// reader of it. OnMouseUp, GetCornerPoints, the separator code, NextPage and
			// PreviousPage all scale by it.
			EvreRex.Common.Layout.Margins.ScaleFactor	=  this.GetScaleFactor();
			this.DisplayCursor		= true;				// cursor will be displayed
			// Written to the field directly, so it bypasses the setter's minimum of 10. OnMouseUp
			// multiplies it by the height scale factor before comparing.
			m_minPxMove				= 50;				// user has to move mouse at least 50 Pixels to force display of next(previous) tools
			this.ShowToolsSeparators = true;
			this.ToolsSeparatorColor = Color.Black;
			// The field starts at 0, so the setter sees a change and stores 4. From then on the
			// setter never stores less than 1, which Draw and the slot methods rely on when they
			// divide by ToolsPerPage.
			this.ToolsPerPage		= 4;				// four tools are displayed per page
			// The field starts at 0, so this assignment passes the setter's change check, stores
			// -1 and raises SelectedToolIndexChanged, which has no handlers attached yet.
			this.SelectedToolIndex	= -1;				// no tool is selected
			// The field already holds 0, so the setter's change check stores nothing and skips the
			// redraw.
			this.ActivePage			= 0;				// first page is active
			m_isDisposed			= false;
			this.UseGradientBackground = true;			// background is gradient-filled
			this.BorderColor 		= Color.White;		// color of border
			this.BorderColorFocused = Color.White;		// color of border when toolbar is focused
			this.Width				= 150;				// default width is 150
			this.Height				= 40;				// default heigth is 40
			this.BackgroundFillDirection		= GradientFillDirection.Horizontal;	// horizontal gradient is default
			// The Orientation setter also sets BackgroundFillDirection, so the direction chosen on
			// the line above is replaced by the one matching the orientation.
			this.Orientation		= Orientation.Horizontal;	// horizontal orientation is default
            // Assigned to the field directly; the ShowCursorOnFirstTouch setter would only store
            // the same value.
            this.showCursorOnFirstTouch = false;
            m_autoScaleImages = true;
            // Starts false, so KeyNavigation changes redraw the foreground except during the short
            // window in which OnMouseUp sets the flag.
            this.m_internalProperyChange = false;
        }
		#endregion

		#region Fonts and Colors
		/// <summary>
		/// Default gradient stops, running from lighter to darker gray. Both gradients and their
		/// reset methods share them.
		/// </summary>
		private static Color DefaultGradientColor1 = Color.FromArgb(149, 149, 149);
		private static Color DefaultGradientColor2 = Color.FromArgb(90, 90, 90);
		private static Color DefaultGradientColor3 = Color.FromArgb(72, 72, 72);
		private static Color DefaultGradientColor4 = Color.FromArgb(36, 36, 36);
		private static Color Black = Color.Black;
		#endregion
		
		#region Public properties

        public static bool UseManagedGradient = false;

        /// <summary>
        /// Defines the minimum move length necessary to bring another set of tabs into the
        /// view.
        /// </summary>
        [Category("Behavior"), Description("Defines the minimum move length necessary to bring another set of tabs into the view.")]
        public int MinMouseMove
        {
            get
            {
                return m_minPxMove;
            }
            set
            {
                // Values below 10 are stored as 10, so the swipe threshold never drops below 10
                // before scaling. For example, 5 is stored as 10 and 60 is stored as 60.
                if (value<10)
                {
                    this.m_minPxMove = 10;
                }
                else
                {
                    this.m_minPxMove = value;
                }
            }
        }

        /// <summary>
        /// ResetX and ShouldSerializeX follow the designer naming pattern.
        /// ShouldSerializeMinMouseMove returns true only when the value differs from the default of
        /// 50, and ResetMinMouseMove restores that default. The pairs below follow the same shape
        /// with their own defaults.
        /// </summary>
        protected virtual void ResetMinMouseMove()
        {
            this.MinMouseMove = 50;
        }

        protected virtual bool ShouldSerializeMinMouseMove()
        {           
            return MinMouseMove != 50;
        }

		/// <summary>
		/// Created in the constructor with this control passed in. The property has only a getter,
		/// so the instance is never replaced.
		/// </summary>
		private KeyNavigationSettings m_keyNavigation;

		/// <summary>
		/// 	Contains settings for hardware keyboard navigation.
		/// </summary>
        [Category("Behavior")]
        [Description("Contains settings for hardware keyboard navigation.")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		public KeyNavigationSettings KeyNavigation
		{
			get
			{
				return m_keyNavigation;
			}
		}

        /// <summary>
        /// Delegates to KeyNavigationSettings.ResetToDefault. There is no
        /// ShouldSerializeKeyNavigation; the Content visibility on the property makes the designer
        /// write out the members of the object.
        /// </summary>
        protected virtual void ResetKeyNavigation()
        {
            this.KeyNavigation.ResetToDefault();
        }
		
		/// <summary>
		/// 	Defines values for drawing cursor.
		/// </summary>
        [Category("Cursor"), Browsable(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Defines values for drawing cursor.")]
        public new CursorSettings Cursor
        {
            // Declared with new, so code that holds the control as a Control still reaches the
            // mouse-pointer Cursor, while code typed as ToolBar gets these drawing settings.
            get
            {
                return m_cursor;            
            }

        }

        protected virtual void ResetCursor()
        {
            this.Cursor.ResetCursorSettings();
        }

        /// <summary>
        /// Always returns true, so the designer writes out the cursor settings even when they hold
        /// their defaults.
        /// </summary>
        protected virtual bool ShouldSerializeCursor()
        {
            return true;
        }

		/// <summary>
		///	Defines if separators between tools are displayed.
		/// </summary>
		[Category("Tools"), Description("Defines if separators between tools are displayed.")]
		public bool ShowToolsSeparators
		{
			get
			{
				return m_showToolsSeparators;
			}
			set
			{
				// Stores the value and redraws even when it is unchanged. DrawLineSeparator
				// returns early when this is false.
				m_showToolsSeparators = value;
				this.RedrawForeground();
			}
		}

        protected virtual void ResetShowToolsSeparators()
        {
            this.ShowToolsSeparators = true;
        }

        protected virtual bool ShouldSerializeShowToolsSeparators()
        {
            return !this.ShowToolsSeparators;
        }
		/// <summary>
		///	Defines color for separators.
		/// </summary>
		[Category("Tools"), Browsable(true), Description("Defines color for separators.")]
		public Color ToolsSeparatorColor
		{
			get
			{
				return m_toolSepColor;
			}
			set
			{
				// Skips the redraw when the same color is assigned again.
				if (m_toolSepColor != value)
				{
					m_toolSepColor = value;
					this.RedrawForeground();
				}
			}
		}

        protected virtual void ResetToolsSeparatorColor()
        {
            this.ToolsSeparatorColor = Black;
        }

        protected virtual bool ShouldSerializeToolsSeparatorColor()
        {
            return ToolsSeparatorColor != Black;
        }
		/// <summary>
		///	Page which is currently displayed.
		/// </summary>
		[Category("Tools"), Browsable(true), Description("Page which is currently displayed.")]
		public int ActivePage
		{
			get
			{
				return m_activePage;
			}
			set
			{
				// Stores any integer without a range check. Draw wraps or clamps an out-of-range
				// value on the next paint, depending on ContinuousScroll, which lets NextPage and
				// PreviousPage simply add or subtract one.
				if (m_activePage != value)
				{
					m_activePage = value;
					
					this.RedrawForeground();
				}
			}
		}

        protected virtual void ResetActivePage()
        {
            this.ActivePage = 0;
        }

        protected virtual bool ShouldSerializeActivePage()
        {
            return this.ActivePage != 0;
        }
		/// <summary>
		///	Enables or disables the auto-scaling of images.
		/// </summary>
		[Category("Appearance"), Description("Enables or disables the auto-scaling of images.")]
		public bool AutoScaleImages
		{
			get
			{
				return m_autoScaleImages;
			}
			set
			{
				// The value is passed to the ToolBarPainter that each slot method creates, so a
				// change takes effect when the foreground is redrawn.
				if (m_autoScaleImages != value)
				{
					m_autoScaleImages = value;
					this.RedrawForeground();
				}
			}
		}

        protected virtual void ResetAutoScaleImages()
        {
            this.AutoScaleImages = true;
        }

        protected virtual bool ShouldSerializeAutoScaleImages()
        {
            return !this.AutoScaleImages;
        }

		/// <summary>
		///	If true, background is gradient-filled, else it's solid-filled.
		/// </summary>
		[Category("Appearance"), Description("If true, background is gradient-filled, else it's solid-filled.")]
		public bool UseGradientBackground
		{
			get
			{
				return m_useGradientBackground;
			}
			set
			{
				// Redraws the background rather than the foreground, because DrawBackGround
				// decides from this flag whether to clear the surface or fill it with the
				// gradient.
				m_useGradientBackground = value;
				this.RedrawBackground();
			}
		}

        protected virtual void ResetUseGradientBackground()
        {
            this.UseGradientBackground = true;
        }

        protected virtual bool ShouldSerializeUseGradientBackground()
        {
            return !this.UseGradientBackground;
        }
		
		/// <summary>
		///	Specifies if cursor should be displayed if a tool is selected.
		/// </summary>
		[Category("Cursor"), Browsable(true), Description("Specifies if cursor should be displayed if a tool is selected.")]
		public bool DisplayCursor
		{
			get
			{
				return m_displayCursor;
			}
			set
			{
				// Stores the value and redraws even when it is unchanged. The slot methods test it
				// only in the selected tool's slot.
				m_displayCursor = value;
				this.RedrawForeground();
			}
		}

        protected virtual void ResetDisplayCursor()
        {
            this.DisplayCursor = true;
        }

        protected virtual bool ShouldSerializeDisplayCursor()
        {
            return !this.DisplayCursor;
        }

		/// <summary>
		///	Collection of tools.
		/// </summary>
		[Category("Tools"), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), Browsable(true), Description("Collection of tools.")]
		public ToolCollection Tools
		{
			get
			{
				return m_toolCollection;
			}
		}
        /// <summary>
        /// Clears the existing collection in place, so the object and the PropertyChanged handler
        /// attached in the constructor stay in place. There is no ShouldSerializeTools.
        /// </summary>
        protected virtual void ResetTools()
        {
            this.Tools.Clear();
        }

		/// <summary>
		///	Overrides properties from DoubleBufferingControl.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				// Only a real change redraws the background. When UseGradientBackground is false,
				// DrawBackGround clears the surface with this color.
				if (base.BackColor != value)
				{
					base.BackColor = value;
					this.RedrawBackground();
				}
			}
		}


		/// <summary>
		///	Defines color for border.
		/// </summary>
		[Category("Border"), Browsable(true), Description("Defines color for border.")]
		public Color BorderColor
		{
			get
			{
				return this.m_borderColor;
			}

			set
			{
				// Stores the value and redraws even when it is unchanged. It is the border color
				// used while unfocused, and FillBackground checks it when deciding on the
				// one-pixel inset.
				m_borderColor = value;
				this.RedrawBackground();
			}
		}

        protected virtual void ResetBorderColor()
        {
            this.BorderColor = Color.White;
        }

        protected virtual bool ShouldSerializeBorderColor()
        {
            return this.BorderColor != Color.White;
        }


		/// <summary>
		///	Defines colors which are used to paint the background of ToolBar.
		/// </summary>
		[Category("Appearance"), Browsable(true), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), Description("Defines colors which are used to paint the background of ToolBar.")]
		public InkColor GradientBackground
		{
			get
			{
				return m_gradFillBackground;
			}
		}
        /// <summary>
        /// Restores the four stops one by one instead of replacing the InkColor. The property has
        /// no setter, and this way the PropertyChanged handler attached in the constructor stays
        /// connected.
        /// </summary>
        protected virtual void ResetGradientBackground()
        {
            this.GradientBackground.Color1 = DefaultGradientColor1;
            this.GradientBackground.Color2 = DefaultGradientColor2;
            this.GradientBackground.Color3 = DefaultGradientColor3;
            this.GradientBackground.Color4 = DefaultGradientColor4;
        }

		/// <summary>
		///	Specifies the direction in which the gradient should be drawn.
		/// </summary>
        [Category("Appearance"), Browsable(true), Description("Specifies the direction in which the gradient should be drawn.")]
		public GradientFillDirection BackgroundFillDirection
		{
			get
			{
				return m_backFillDir;
			}
			set
			{
				// Stored without a change check; the Orientation setter also assigns it.
				m_backFillDir = value;
				this.RedrawBackground();
			}
		}
        protected virtual void ResetBackgroundFillDirection()
        {
            this.BackgroundFillDirection = GradientFillDirection.Horizontal;
        }

        protected virtual bool ShouldSerializeBackgroundFillDirection()
        {
            return this.BackgroundFillDirection != GradientFillDirection.Horizontal;
        }

		/// <summary>
		///	Defines which tool is currently selected.
		/// </summary>
		[Category("Tools"), Browsable(true), Description("Defines which tool is currently selected.")]
		public int SelectedToolIndex
		{
			get
			{
				return m_selectedToolIndex;
			}

			set
			{
				// Accepts the value only if it differs from the current one and is either -1 or
				// less, or an index inside Tools whose tool is Enabled; anything else is ignored
				// silently. With three tools where tool 2 is disabled, assigning 2 or 5 leaves the
				// selection as it was, while -1 or 1 is stored. The Tools null check covers the
				// time after Dispose, which nulls the collection.
				if (value != m_selectedToolIndex && // Selected tool index is different
					(value <= -1 || // No tool selected
					(this.Tools != null && this.Tools.Count - 1 >= value && this.Tools[value].Enabled))) // Tool has been selected, so we check if this is a tool or if the new selected index is smaller than the number of tools and if it's an enabled tool
				{
					// The foreground is redrawn before handlers run, and the event fires only for
					// an accepted change.
					m_selectedToolIndex = value;

					this.RedrawForeground();
					this.OnSelectedToolIndexChanged(EventArgs.Empty);
				}
			}
		}
        protected virtual void ResetSelectedToolIndex()
        {
            this.SelectedToolIndex = -1;
        }

        protected virtual bool ShouldSerializeSelectedToolIndex()
        {
            return this.SelectedToolIndex != -1;
        }

		/// <summary>
		///	Defines orientation for ToolBar.
		/// </summary>
		[Category("Tools"), Browsable(true), Description("Defines orientation for ToolBar.")]
		public Orientation Orientation
		{
			get
			{
				return m_orientation;
			}
			set
			{
				// Ties the gradient direction to the orientation: horizontal gives a horizontal
				// fill and vertical gives a vertical fill. To keep a different direction, set
				// BackgroundFillDirection after Orientation.
				m_orientation = value;
				// Set the background fill direction
				if (m_orientation == Orientation.Horizontal)
					this.BackgroundFillDirection = GradientFillDirection.Horizontal;
				else
					this.BackgroundFillDirection = GradientFillDirection.Vertical;

				this.RedrawBackground();
			}
		}
        protected virtual void ResetOrientation()
        {
            this.Orientation = Orientation.Horizontal;
        }

        protected virtual bool ShouldSerializeOrientation()
        {
            return this.Orientation != Orientation.Horizontal;
        }

		/// <summary>
		///	Defines amount of tools displayed on a page.
		/// </summary>
		[Category("Tools"), Browsable(true), Description("Defines amount of tools displayed on a page.")]
		public int ToolsPerPage
		{
			get
			{
				return m_toolsPerPage;
			}
			set
			{
				// Values below 1 are stored as 1, so the divisions by ToolsPerPage in Draw, the
				// slot methods and GetClickedToolIndex never get a zero divisor from this
				// property.
				if (m_toolsPerPage != value)
				{
					if (value < 1)
						m_toolsPerPage = 1;
					else
						m_toolsPerPage = value;

					this.RedrawForeground();
				}
			}
		}
        protected virtual void ResetToolsPerPage()
        {
            this.ToolsPerPage = 4;
        }

        protected virtual bool ShouldSerializeToolsPerPage()
        {
            return this.ToolsPerPage != 4;
        }

		/// <summary>
		///	Defines color for border when Toolbar is focused.
		/// </summary>
        [Category("Border"), Browsable(true), Description("Defines color for border when Toolbar is focused.")]
		public Color BorderColorFocused
		{
			get
			{
				return m_borderColorFocused;
			}

			set
			{
				// Unlike BorderColor, this setter does not request a redraw; the new color appears
				// the next time the background is drawn while the control has focus.
				m_borderColorFocused = value;
			}
		}

        protected virtual void ResetBorderColorFocused()
        {
            this.BorderColorFocused = Color.White;
        }

        protected virtual bool ShouldSerializeBorderColorFocused()
        {
            return this.BorderColorFocused != Color.White;
        }

		/// <summary>
		///	Defines colors which are used to paint the background of ToolBar if it has input focus.
		/// </summary>
		[Category("Appearance"), Browsable(true), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), Description("Defines colors which are used to paint the background of ToolBar if it has input focus.")]
		public InkColor GradientBackgroundFocused
		{
			get
			{
				return m_gradFillBackgroundFocused;
			}
		}
        /// <summary>
        /// Same color-by-color reset as ResetGradientBackground, applied to the focused gradient.
        /// </summary>
        protected virtual void ResetGradientBackgroundFocused()
        {
            this.GradientBackgroundFocused.Color1 = DefaultGradientColor1;
            this.GradientBackgroundFocused.Color2 = DefaultGradientColor2;
            this.GradientBackgroundFocused.Color3 = DefaultGradientColor3;
            this.GradientBackgroundFocused.Color4 = DefaultGradientColor4;
        }

		/// <summary>
		///	Collection of images.
		/// </summary>
		[Category("Tools"), DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), Browsable(true), Description("Collection of images.")]
		public PngImageCollection Images
		{
			get
			{
				return m_imageList;
			}
		}

        /// <summary>
        /// The cast shows that PngImageCollection derives from CollectionBase; Clear is called
        /// through that base type.
        /// </summary>
        protected virtual void ResetImages()
        {
            ((CollectionBase)this.Images).Clear();
        }

		/// <summary>
		///	Defined radius for edges of background.
		/// </summary>
		[Category("Appearance"), Description("Specifies the radius of round corners for the background of ToolBar.")]
		public int Radius
		{
			get
			{
				return m_radiusEdges;
			}
			set
			{
				// Radius affects both the background outline and the slot area that DrawToolsHoriz
				// and DrawToolsVert compute, but only a background redraw is requested here.
				if (m_radiusEdges != value)
				{
					m_radiusEdges = value;
					this.RedrawBackground();
				}
			}
		}

        protected virtual void ResetRadius()
        {
            this.Radius = 0;
        }

        protected virtual bool ShouldSerializeRadius()
        {
            return this.Radius != 0;
        }

		/// <summary>
		///	If set, ToolBar will scroll to the first page from the last one and vice-versa.
		/// </summary>
		[Category("Tools"), Description("If set, ToolBar will scroll to the first page from the last one and vice-versa.")]
		public bool ContinuousScroll
        {
            get
            {
                return this.continuousScroll;
            }
            set
            {
                // Only the flag changes here. It takes effect on the next Draw, which reads it
                // when fixing ActivePage and when filling slots that lie outside the tool range.
                if (this.continuousScroll != value)
                {
                    this.continuousScroll = value;
                }
            }
        }

        protected virtual void ResetContinuousScroll()
        {
            this.ContinuousScroll = false;
        }

        protected virtual bool ShouldSerializeContinuousScroll()
        {
            return this.ContinuousScroll;
        }

		/// <summary>
		///	Defines if it should be redrawn on mouse down or when user release mouse button.
		/// </summary>
		[Category("Behavior"), Browsable(true), Description("Defines if the cursor should appear on mouse down or later on mouse click.")]
		public bool ShowCursorOnFirstTouch
        {
            get
            {
                return this.showCursorOnFirstTouch;
            }
            set
            {
                // Read by OnMouseDown, OnMouseMove and the slot methods; no redraw is requested on
                // change.
                if (this.showCursorOnFirstTouch != value)
                {
                    this.showCursorOnFirstTouch = value;
                }
            }
        }

        protected virtual void ResetShowCursorOnFirstTouch()
        {
            this.ShowCursorOnFirstTouch = false;
        }

        protected virtual bool ShouldSerializeShowCursorOnFirstTouch()
        {
            return this.ShowCursorOnFirstTouch;
        }
		#endregion

		#region Private methods
		/// <summary>
		/// Returns a one-pixel edge scaled by DPI: the height factor for the top and bottom edges,
		/// the width factor for the left and right edges, and 0 for any other Border value. At 144
		/// DPI both factors are 1.5, which the callers round to 2.
		/// </summary>
		private float GetEdgeSizeBy(Border edge)
		{
			SizeF size = this.GetScaleFactor();
			switch (edge)
			{
				case Border.Bottom:
                    return 1.0f * size.Height;

				case Border.Left:
                    return 1.0f * size.Width;				

                case Border.Right:
                    return 1.0f * size.Width;

				case Border.Top:
                    return 1.0f * size.Height;
			}

			return 0;			
		}

		/// <summary>
		/// Divides CurrentAutoScaleDimensions by 96 on each axis, so 96 gives 1.0 and 192 gives
		/// 2.0. Edge widths, border widths and the static Margins.ScaleFactor come from this value.
		/// </summary>
		SizeF GetScaleFactor()
		{
			SizeF factor;
			
			factor = this.CurrentAutoScaleDimensions;
			factor.Width /= 96;
			factor.Height /= 96;
			
			return factor;
			
		}

		/// <summary>
		///	Redraws the ToolBar after a property of a subproperty has been changed.
		/// </summary>
		private void OnCollectionPropertyChanged(object sender, EventArgs e)
		{
			// Shared handler for Cursor, Tools and Images; a change to any of them redraws only
			// the foreground.
			this.RedrawForeground();
		}

		private void OnGradientBackgroundPropertyChanged(object sender, EventArgs e)
		{
			// Shared by both gradients; the gradient belongs to the background, so the foreground
			// is not redrawn here.
			this.RedrawBackground();
		}

        /// <summary>
        /// Set by OnMouseUp only while it assigns HighlightedToolIndex, so the redraw that
        /// assignment could trigger is skipped.
        /// </summary>
        private bool m_internalProperyChange;

        private void OnHighlightingCursorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Skips the redraw while OnMouseUp sets HighlightedToolIndex, because the
            // SelectedToolIndex assignment that follows redraws anyway.
            if (this.m_internalProperyChange == false)
            {
                this.RedrawForeground();
            }
        }

		#endregion

		#region Drawing and disposing methods

            /// <summary>
            /// True after an arrow key moves the highlight. Return, Escape and loss of focus set it
            /// back to false, and the slot methods draw the highlight style only while it is true.
            /// </summary>
            private bool m_keyCursor;

        /// <summary>
        /// Runs before OnKeyDown and does nothing unless keyboard navigation is on. Arrow keys that
        /// match the orientation move the highlight and return true, which consumes them. Return
        /// and Escape act here but then go on to base.ProcessCmdKey, so they can also reach
        /// OnKeyDown, where the same steps run again.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            #region nav
            if (this.KeyNavigation.KeyNavigation == true)
            {
                // A highlight of -1 means none is shown yet, so navigation starts from the
                // selected tool. With no selection both values stay -1, and the first arrow press
                // steps from -1.
                if (this.KeyNavigation.HighlightedToolIndex == -1)
                {
                    this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
                }

                // horizontal
                if (this.Orientation != Orientation.Vertical)
                {
                    #region Horizontal
                    // move
                    if (keyData == System.Windows.Forms.Keys.Left)
                    {
                        this.m_keyCursor = true;
                        // Only the highlight moves here; SelectedToolIndex changes on Return. This
                        // method makes no range check on the new index.
                        this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex - 1;
                        return true;
                    }
                    else if (keyData == System.Windows.Forms.Keys.Right)
                    {
                        this.m_keyCursor = true;
                        this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex + 1;
                        return true;
                    }
                        // select
                    else if (keyData == System.Windows.Forms.Keys.Return)
                    {
                        this.m_keyCursor = false;
                        // The setter ignores a disabled or out-of-range index, so Return on such a
                        // highlight leaves the selection as it was. m_keyCursor is cleared so the
                        // highlight style is not drawn afterwards.
                        this.SelectedToolIndex = this.KeyNavigation.HighlightedToolIndex;
                    }
                        // cancel
                    else if (keyData == System.Windows.Forms.Keys.Escape)
                    {
                        this.m_keyCursor = false;
                        // Escape moves the highlight back onto the selected tool, hides the key
                        // cursor and redraws so the highlight style disappears.
                        this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
                        this.RedrawForeground();
                    }
                    #endregion
                }
                else if (this.Orientation == Orientation.Vertical)
                {                    
                    #region Vertical
                    // move
                    if (keyData == System.Windows.Forms.Keys.Up)
                    {
                        // Same as the horizontal block, with Up and Down in place of Left and
                        // Right; in vertical orientation Left and Right are not handled here.
                        this.m_keyCursor = true;
                        this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex - 1;
                        return true;
                    }
                    else if (keyData == System.Windows.Forms.Keys.Down)
                    {
                        this.m_keyCursor = true;
                        this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex + 1;
                        return true;
                    }
                        // select
                    else if (keyData == System.Windows.Forms.Keys.Return)
                    {
                        this.m_keyCursor = false;
                        this.SelectedToolIndex = this.KeyNavigation.HighlightedToolIndex;
                    }
                        // cancel
                    else if (keyData == System.Windows.Forms.Keys.Escape)
                    {
                        this.m_keyCursor = false;
                        this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
                        this.RedrawForeground();
                    }
                    #endregion
                }
            }
            #endregion
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handles the same keys as ProcessCmdKey for the key events that reach it. Arrow keys
        /// consumed there never arrive here. A Return that does arrive assigns the same index
        /// again, and the SelectedToolIndex setter then sees either an unchanged value or one it
        /// has already rejected.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (this.KeyNavigation.KeyNavigation == true)
            {
                if (this.KeyNavigation.HighlightedToolIndex == -1)
                {
                    this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
                }

                // horizontal
                if ((this.Orientation != Orientation.Vertical && e.KeyCode == System.Windows.Forms.Keys.Right)
                    || (this.Orientation == Orientation.Vertical && e.KeyCode == System.Windows.Forms.Keys.Down))
                {
                    // Any orientation other than Vertical uses Right and Left, matching
                    // ProcessCmdKey.
                    this.m_keyCursor = true;
                    this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex + 1;
                    return;
                }
                else if ((this.Orientation != Orientation.Vertical && e.KeyCode == System.Windows.Forms.Keys.Left)
                    || (this.Orientation == Orientation.Vertical && e.KeyCode == System.Windows.Forms.Keys.Up))
                {
                    this.m_keyCursor = true;
                    this.KeyNavigation.HighlightedToolIndex = this.KeyNavigation.HighlightedToolIndex - 1;
                    return;
                }
                else
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    this.m_keyCursor = false;
                    this.SelectedToolIndex = this.KeyNavigation.HighlightedToolIndex;
                    return;
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    this.m_keyCursor = false;
                    this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
                    this.RedrawForeground();
                }
            }
        }

		/// <summary>
		///	Raises the "SelectedToolIndexChanged" event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedToolIndexChanged(EventArgs e)
		{
			// Calls the handlers only when at least one is attached; a subclass can override this
			// method to react to selection changes.
			if (this.SelectedToolIndexChanged != null)
				this.SelectedToolIndexChanged(this, e);
		}

		protected virtual void OnSelectedToolPressedAgain(EventArgs e)
		{
			if (this.SelectedToolPressedAgain != null)
				this.SelectedToolPressedAgain(this, e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// Starts keyboard navigation from the current selection, then redraws the background
			// because the fill and border switch to their focused colors.
			if (this.KeyNavigation != null)
			{
                this.KeyNavigation.HighlightedToolIndex = this.SelectedToolIndex;
			}
			this.RedrawBackground();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			
			if (this.KeyNavigation != null)
			{
                // Losing focus hides the key cursor and clears the highlight, so the next focus or
                // key press starts again from SelectedToolIndex.
                this.m_keyCursor = false;
				this.KeyNavigation.HighlightedToolIndex = -1;
			}
			this.RedrawBackground();
		}

		/// <summary>
		///	Draws the background of the ToolBar.
		/// </summary>
		/// <param name="gxOff"></param>
		protected override void DrawBackGround(Graphics gxOff)
		{
			// If background should not be gradient-filled, paint a normal background only
			if (this.UseGradientBackground == false)
			{
				// Solid mode clears the whole surface and returns before any border is drawn.
				gxOff.Clear(this.BackColor);
				return;
			}

			// This sets Default smoothing, but FillBackground then switches to None for the fill
			// itself. The border is drawn with AntiAlias on Windows CE and with Default elsewhere.
			DrawingHelper.SetSmoothingMode(SmoothingMode.Default);
			if (this.Focused == true)
				this.FillBackground(gxOff, this.GradientBackgroundFocused);
			else
				this.FillBackground(gxOff, this.GradientBackground);
			if (Environment.OSVersion.Platform == PlatformID.WinCE)
			    DrawingHelper.SetSmoothingMode(SmoothingMode.AntiAlias);
			else
			    DrawingHelper.SetSmoothingMode(SmoothingMode.Default);
				
			// The border uses the focused color while the control has focus. Radius is passed on,
			// and BorderBackground uses it for the rounded outline of an undocked toolbar and for
			// the corner arcs of a docked one.
			if (this.Focused == true)
				this.BorderBackground(gxOff, this.BorderColorFocused, this.Radius);
			else
				this.BorderBackground(gxOff, this.BorderColor, this.Radius);


		}

		/// <summary>
		///	Draws the content on ToolBar.
		/// </summary>
		/// <param name="gxOff"></param>
		protected override void Draw(Graphics gxOff)
		{

			#region Initializing
			// numOfPages holds the zero-based index of the last page: 8 tools at 4 per page give
			// 1, 10 tools give 2, and an empty collection gives -1.
			int numOfPages;
			if (Tools.Count == Tools.Count / ToolsPerPage * ToolsPerPage)
			{
				numOfPages = Tools.Count / ToolsPerPage - 1;
			}
			else
			{
				numOfPages = Tools.Count / ToolsPerPage;
			}
			
			
			// A page below 0 wraps to the last page when ContinuousScroll is on and otherwise
			// stops at 0; PreviousPage from page 0 ends up here.
			if (this.m_activePage < 0)
			{
				if (this.ContinuousScroll)
				{
					this.m_activePage = numOfPages;
				}
				else
				{
					this.m_activePage = 0;
				}
			}

			// A page beyond the last either wraps to 0 or is clamped. The clamp uses Tools.Count /
			// ToolsPerPage, which is the last index when the count leaves a remainder (10 tools at
			// 4 per page give 2). When the count divides evenly (8 tools give 2) it is one past
			// the last page, and the next block moves it back to 1.
			if (this.m_activePage > numOfPages)
			{
				if (this.ContinuousScroll)
				{
					m_activePage = 0;
				}
				else
				{
					m_activePage = Tools.Count / ToolsPerPage;
				}
			}
			// When the count is an exact multiple of ToolsPerPage, page Count / ToolsPerPage would
			// be empty, so it moves back one. Page 0 is kept as it is, so an empty toolbar still
			// shows page 0.
			if (Tools.Count % ToolsPerPage == 0)
			{
				if (Tools.Count / ToolsPerPage == m_activePage)
				{
					if (m_activePage != 0)
					{
						m_activePage--;
					}
				}
			}
			#endregion

			// m_pointerX is 0 except while NextPage or PreviousPage animate, when it shifts the
			// slots.
			if (this.Orientation == Orientation.Vertical)
				this.DrawToolsVert(gxOff, this.m_pointerX);
			else
				this.DrawToolsHoriz(gxOff, this.m_pointerX);
		}

		/// <summary>
		///	Releases all of the unmanaged resources used by ToolBar.
		/// </summary>
		/// <param name="disposing">
		///	True if the object is about to be disposed explicitly.
		///	False if the object is about to take a shot from inside.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The base class is disposed first. m_isDisposed makes the collection disposal run
			// only once even if Dispose is called again; afterwards Tools and Images return null.
			base.Dispose(disposing);
			
			if (this.m_isDisposed == false)
			{
				// Dispose images
				if (this.m_imageList != null)
				{
					this.m_imageList.Dispose();
					this.m_imageList	= null;
				}

				// Dispose tool collection
				if (this.m_toolCollection != null)
				{
					this.m_toolCollection.Dispose();
					this.m_toolCollection	= null;
				}
			}

			this.m_isDisposed = true;
		}

		#endregion

		#region Mouse handling methods
		/// <summary>
		/// Index of the tool pressed while ShowCursorOnFirstTouch is on, or -1. The slot methods
		/// draw that tool with the cursor and the selected style until the mouse is released or the
		/// pointer drifts away.
		/// </summary>
		private int m_lastFocusedTool = -1;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Records the start point and arms the mouse-move and mouse-up handling.
			this.m_pointerDown	= new Point(e.X, e.Y);
			this.m_mouseIsMoving = true;
            if (this.showCursorOnFirstTouch == true) 
            {
                // GetClickedToolIndex returns -1 past the last tool, so pressing an empty slot
                // does not refresh. Refresh paints at once, so the press feedback appears before
                // the button is released.
                this.m_lastFocusedTool = this.GetClickedToolIndex(new Point(e.X, e.Y));
                if (this.m_lastFocusedTool > -1)
                {
                    DirtyForeground = true;
                    this.Refresh();
                }
            }
            // Taking focus here lets the arrow keys and Return reach ProcessCmdKey after a tap.
            if (this.KeyNavigation.KeyNavigation == true)
            {
                this.Focus();
            }            
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
            base.OnMouseMove(e);

            if (this.m_mouseIsMoving == false)
                return;

            if (this.showCursorOnFirstTouch == true)
            {
                // The cancel distance of 30 pixels per axis is not scaled by DPI. Moving 31 pixels
                // in any direction from the press point clears m_lastFocusedTool and redraws
                // without the press cursor.
                int lastSpace = 30;
                if (this.m_lastFocusedTool != -1)
                {
                    if (Math.Abs(this.m_pointerDown.Y - e.Y) > lastSpace || Math.Abs(this.m_pointerDown.X - e.X) > lastSpace)
                    {
                        this.m_lastFocusedTool = -1;
                        DirtyForeground = true;
                        this.Refresh();
                    }
                }
            }
		}
		
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// difference between pointer_down and this point
			int diff;

            bool needRefresh = false;
            // Mouse-up always ends the first-touch press; the refresh for it is dropped further
            // down when a page scroll redraws anyway.
            if (this.m_lastFocusedTool != -1)
            {
                this.m_lastFocusedTool = -1;
                needRefresh = true;
            }

            // diff is the press position minus the release position along the orientation axis,
            // divided by the scale factor; a positive value means the pointer moved left or up. At
            // scale 1, pressing at X 200 and releasing at X 120 gives 80.
            if (Orientation == Orientation.Horizontal)
            {
                diff = (int)((m_pointerDown.X - e.X) / Margins.ScaleFactor.Width);
            }
            else
            {
                diff = (int)((m_pointerDown.Y - e.Y) / Margins.ScaleFactor.Height);
            }
			int scrollTo;
			if (this.m_mouseIsMoving == true)
			{
				// The threshold is m_minPxMove multiplied by the height factor. With the default
				// of 50 at scale 1, a diff of 80 goes to the next page, -60 goes to the previous
				// page, and 30 counts as a click.
				if (Math.Abs(diff) > this.m_minPxMove * Margins.ScaleFactor.Height)
				{
					// scroll to next/previous page

					if (Orientation == Orientation.Horizontal)
					{
						// scroll horizontally
						scrollTo = this.Width;
					}
					else
					{
						// scroll vertically
						scrollTo = this.Height;
					}

					if (diff > 0)
					{
						// Animates across the full width or height in 10 steps; NextPage then
						// increments ActivePage, and Draw wraps or clamps it.
						this.NextPage(10, scrollTo);
					}
					else
					{
						this.PreviousPage(10, scrollTo);
					}
					needRefresh = false;
				}
				else
				{
					// It's a click!
					int ID = this.GetClickedToolIndex(new Point(e.X, e.Y));
					// A click on the selected tool raises SelectedToolPressedAgain instead of
					// selecting it again; a click past the last tool does nothing.
					if (ID != -1)
					{
						if (this.SelectedToolIndex == ID)
						{
							this.OnSelectedToolPressedAgain(EventArgs.Empty);
						}
						else
						{
                            // The flag stops OnHighlightingCursorPropertyChanged from redrawing
                            // for the highlight change, because the SelectedToolIndex assignment
                            // right after it redraws. The highlight follows the click even when
                            // the setter then rejects a disabled tool.
                            this.m_internalProperyChange = true;
                            if (this.KeyNavigation.KeyNavigation == true)
							{
								this.KeyNavigation.HighlightedToolIndex = ID;
							}
                            this.m_internalProperyChange = false;
							this.SelectedToolIndex = ID;
						}
					}
				}
				// Cleared after a swipe as well as after a click, so OnMouseMove stops tracking
				// until the next press.
				this.m_mouseIsMoving = false;
			}

            if (needRefresh)
            {
                base.DirtyForeground = true;
                this.Refresh();
            }
		}		

		/// <summary>
		///	Gets the ID of the currently clicked tool.
		/// </summary>
		/// <param name="e">The point in which the user clicked on the ToolBar.</param>
		/// <returns></returns>
		private int GetClickedToolIndex(Point e)
		{
			// Divides the full width, or the full height when vertical, evenly into ToolsPerPage
			// slots and adds the first index of the active page. With width 150 and 4 per page,
			// each slot is 37 pixels wide, so X 80 falls in slot 2; on page 1 that is tool 6, and
			// if only 6 tools exist the result is -1.
			int oneToolSizePx;
			int indexOnPage;
			if (Orientation == Orientation.Horizontal)
			{
				oneToolSizePx = this.Width / this.ToolsPerPage;
				indexOnPage = e.X / oneToolSizePx;
			}
			else
			{
				oneToolSizePx = (int)this.Height / this.ToolsPerPage;
				indexOnPage = e.Y / oneToolSizePx;
			}
			if ((indexOnPage + (this.m_activePage * this.ToolsPerPage)) >= this.Tools.Count)
				return -1;
			else
				return indexOnPage + (this.m_activePage * this.ToolsPerPage);
		}		
		#endregion

		private void FillBackground(Graphics gxOff, InkColor fill)
		{
            // borderWidth becomes 1 only when the border color in effect, focused or not, is
            // neither Transparent nor Empty and Radius is above 0. It then trims one pixel from
            // the right and bottom of the filled shape for the None, Top and Left docks, and from
            // the right only for Bottom.
            int borderWidth = 0;
			if (this.Focused == true && 
                this.BorderColorFocused != Color.Transparent && 
                this.BorderColorFocused != Color.Empty && 
                this.Radius > 0)
            {
                borderWidth = 1;
            }
			else 
				if (this.Focused == false && 
                this.BorderColor != Color.Transparent && 
                this.BorderColor != Color.Empty && 
                this.Radius > 0)
            {
                borderWidth = 1;
            }

            DrawingHelper.SetSmoothingMode(SmoothingMode.None);
            // Each dock uses the DrawingHelper fill variant named for the side away from the
            // docked edge, so Bottom uses Upper and Right uses Left. Fill gets a plain rectangle
            // with radius 0.
            switch (this.Dock)
            {
                case DockStyle.None:
                    DrawingHelper.FillRoundedRect(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width - borderWidth, this.Height - borderWidth),	// dimension of rectangle to be rounded
                       this.Radius, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,					// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
                case DockStyle.Fill:
                    DrawingHelper.FillRoundedRect(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width, this.Height),	// dimension of rectangle to be rounded
                       0, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,					// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
                case DockStyle.Bottom:
                    DrawingHelper.FillRoundedRectangleUpper(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width - borderWidth, this.Height),	// dimension of rectangle to be rounded
                       this.Radius, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,					// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
                case DockStyle.Top:
                    DrawingHelper.FillRoundedRectangleLower(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width - borderWidth, this.Height - borderWidth),	// dimension of rectangle to be rounded
                       this.Radius, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,					// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
                case DockStyle.Right:
                    DrawingHelper.FillRoundedRectangleLeft(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width, this.Height),	// dimension of rectangle to be rounded
                       this.Radius, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,			// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
                case DockStyle.Left:
                    DrawingHelper.FillRoundedRectangleRight(
                       gxOff, 							// Canvas
                       new Rectangle(0, 0, this.Width - borderWidth, this.Height - borderWidth),	// dimension of rectangle to be rounded
                       this.Radius, 					// radius
                       fill, 							// colors for gradient fill
                       Color.Transparent,			// two clrs for border
                       1f,										// width of border
                       this.BackgroundFillDirection);	// direction of gradient
                    break;
            }
		}

		private void BorderBackground(Graphics gxOff, Color border, int radius)
		{			
			
			// The border is one pixel scaled by the height factor and truncated to an integer. The
			// outline rectangle is inset by half of that, rounded down; at scale 1 the inset is 0
			// and the rectangle is one pixel smaller than the control.
			int borderWidth = (int)(GetScaleFactor().Height * 1f);
			Rectangle oLoc;
			Point[] locations;
			switch(this.Dock)
			{
				case DockStyle.None:
					oLoc = new Rectangle((int)Math.Floor(borderWidth / 2f), (int)Math.Floor(borderWidth / 2f), this.Width - borderWidth, this.Height - borderWidth);
					DrawingHelper.DrawRoundedRect(gxOff, oLoc, radius, border, borderWidth);
					break;

				// A toolbar docked with Fill gets no border at all.
				case DockStyle.Fill:				
					
					break;

				case DockStyle.Bottom:
					oLoc = new Rectangle((int)Math.Floor(borderWidth / 2f), (int)Math.Floor(borderWidth / 2f), this.Width - borderWidth, this.Height - borderWidth);
					// The radius is capped at half the height so the two arcs cannot overlap;
					// radius 30 on a toolbar 40 pixels high is drawn as 20.
					if (radius*2 > Height)
						locations = GetCornerPoints(oLoc, this.Dock, Height/2);
					else
						locations = GetCornerPoints(oLoc, this.Dock, radius);
					DrawingHelper.DrawLines(gxOff, locations, border, borderWidth);
					break;
				
				case DockStyle.Top:
					// For Top the rectangle starts at y 0 and is shortened by half the border
					// width, rounded up, because the open edge is at the top.
					oLoc = new Rectangle((int)Math.Floor(borderWidth / 2f), 0, this.Width - (int)Math.Ceiling(borderWidth / 2f), this.Height - (int)Math.Ceiling(borderWidth / 2f));
					if (radius*2 > Height)
						locations = GetCornerPoints(oLoc, this.Dock, Height/2);
					else
						locations = GetCornerPoints(oLoc, this.Dock, radius);

					DrawingHelper.DrawLines(gxOff, locations, border, borderWidth);
					break;

				case DockStyle.Right:
					oLoc = new Rectangle((int)Math.Floor(borderWidth / 2f), (int)Math.Floor(borderWidth / 2f), this.Width, this.Height - borderWidth);
					// Left and Right docks cap the radius at half the width instead of half the
					// height.
					if (radius*2 > Width)
						locations = GetCornerPoints(oLoc, this.Dock, Width/2);
					else
						locations = GetCornerPoints(oLoc, this.Dock, radius);
					DrawingHelper.DrawLines(gxOff, locations, border, borderWidth);
					break;

				case DockStyle.Left:
					oLoc = new Rectangle(0, (int)Math.Floor(borderWidth / 2f), this.Width - borderWidth, this.Height - borderWidth);
					if (radius*2 > Width)
						locations = GetCornerPoints(oLoc, this.Dock, Width/2);
					else
						locations = GetCornerPoints(oLoc, this.Dock, radius);
					DrawingHelper.DrawLines(gxOff, locations, border, borderWidth);
					break;				
			}

		}

		/// <summary>
		///	Gets the points for the left and right border.
		/// </summary>
		/// <param name="loc">The rectangle which the curvre shall adhere to.</param>
		/// <param name="alignment"></param>
		/// <param name="radius"></param>
		/// <returns></returns>
		private Point[] GetCornerPoints(Rectangle loc, DockStyle alignment, int radius)
		{
			// Builds an open polyline along the three sides that do not touch the docked edge,
			// with quarter-circle arcs at the two far corners. Each x step gives an arc point from
			// the circle equation, with y equal to rad minus the rounded square root of rad
			// squared minus x squared, measured from the corner. The switch reads this.Dock, and
			// callers pass the same value as alignment. Docks other than Top, Bottom, Left and
			// Right return null, and BorderBackground never asks for those.
			System.Collections.Generic.List<Point> locations = new System.Collections.Generic.List<Point>();
			int rad = radius;
			int px, py;
			switch (this.Dock)
			{
				#region Bottom
				case DockStyle.Bottom:
					if(rad > 0)
					{
						// Starts at the bottom-left, goes up the left side, arcs over the top-left
						// corner, runs along the top, then arcs down on the right and follows the
						// right side, leaving the bottom edge open. With rad 3 and the rectangle
						// at 0,0, the left arc gives the points (0,3), (1,1), (2,0) and (3,0).
						locations.Add(new Point(loc.Left, loc.Bottom));
						locations.Add(new Point(loc.Left, loc.Top + rad));
						for (int x = -rad; x <= 0; x++)
						{
							px = (loc.X + x) + rad;
							py = loc.Y + rad - (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
					}
				    // These two points form the top edge; with rad 0 they are the only points, so
				    // the result is a single straight line.
				    locations.Add(new Point(loc.Left + rad, loc.Top));
				    locations.Add(new Point(loc.Right - rad, loc.Top));

					if (rad > 0)
					{
						// Mirrors the left arc: x runs from 0 up to rad, so y moves back down from
						// loc.Top to loc.Top + rad.
						for (int x = 0; x <= rad; x++)
						{
							px = (loc.Right - rad) + x;
							py = loc.Y + rad - (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
						locations.Add(new Point(loc.Right, loc.Top + rad));
						locations.Add(new Point(loc.Right, loc.Bottom));
					}
					break;
					
				#endregion

				#region Top
				// The Bottom shape flipped vertically: arcs at the two bottom corners and an open
				// top edge, with y measured down from loc.Bottom - rad.
				case DockStyle.Top:
					if (rad > 0)
					{
						locations.Add(new Point(loc.Left, loc.Top));
						locations.Add(new Point(loc.Left, loc.Bottom - rad));
						for (int x = -rad; x <= 0; x++)
						{
							px = (loc.X + x) + rad;
							py = (loc.Bottom - rad) + (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
					}
					locations.Add(new Point(loc.Left + rad, loc.Bottom));
					locations.Add(new Point(loc.Right - rad, loc.Bottom));

					if (rad > 0)
					{
						for (int x = 0; x <= rad; x++)
						{
							px = (loc.Right - rad) + x;
							py = (loc.Bottom - rad) + (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
						locations.Add(new Point(loc.Right, loc.Bottom - rad));
						locations.Add(new Point(loc.Right, loc.Top));				
					}
					break;
					
				#endregion

				#region Left
				// Open along the left edge, with arcs at the top-right and bottom-right corners.
				// The right edge is shifted by the truncated height factor divided by 2 using
				// integer division, so the shift is 0 at scale 1 and 1 at scale 2.
				case DockStyle.Left:
					if (rad > 0)
					{
						locations.Add(new Point(loc.Left, loc.Top));
						locations.Add(new Point(loc.Right - rad, loc.Top));

						for (int x = 0; x <= rad; x++)
						{
							px = (loc.Right - rad) + x;
							py = loc.Y + rad - (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
					}
					locations.Add(new Point(loc.Right + (int)(1.0f * Margins.ScaleFactor.Height) / 2, loc.Top + rad));
					locations.Add(new Point(loc.Right + (int)(1.0f * Margins.ScaleFactor.Height) / 2, loc.Bottom - rad));

					if (rad > 0)
					{
						// x runs from rad down to 0, so the bottom-right arc continues from the
						// right edge toward the bottom edge and the points stay in drawing order.
						for (int x = rad; x >= 0; x--)
						{
							px = (loc.Right - rad) + x;
							py = (loc.Bottom - rad) + (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
						
						locations.Add(new Point(loc.Right - rad, loc.Bottom));
						locations.Add(new Point(loc.Left, loc.Bottom));
					}
					break;
									
				#endregion
				
				#region Right
				// Mirror of Left: open along the right edge, with arcs at the top-left and
				// bottom-left corners.
				case DockStyle.Right:
					if (rad > 0)
					{
						locations.Add(new Point(loc.Right, loc.Top));
						locations.Add(new Point(loc.Left + rad, loc.Top));
						for (int x = 0; x >= -rad; x--)
						{
							px = (loc.X + x) + rad;
							py = loc.Y + rad - (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
					}
					locations.Add(new Point(loc.Left, loc.Top + rad));
					locations.Add(new Point(loc.Left, loc.Bottom - rad));

					if (rad > 0)
					{
						for (int x = -rad; x <= 0; x++)
						{
							px = (loc.X + x) + rad;
							py = (loc.Bottom - rad) + (int)Math.Round(Math.Sqrt(rad * rad - x * x));
							locations.Add(new Point(px, py));
						}
						locations.Add(new Point(loc.Left + rad, loc.Bottom));
						locations.Add(new Point(loc.Right, loc.Bottom));
					}
					break;

				default:
					return null;			
				#endregion
			}
			return locations.ToArray();
		}

		#region Drawing and moving methods

		/// <summary>
		///	Draw the tools horizontally.
		/// </summary>
		/// <param name="e">The graphics delivered from OnPaintBackground event.</param>
		/// <param name="scrollTo">Value by which to scroll the pointer.pointer to it's left.</param>
		private void DrawToolsHoriz(Graphics e, int scrollTo)
		{
		    // Lays out slots from left to right, starting scrollTo pixels to the left, and draws
		    // each tool in the style its state calls for, with a separator on the left edge of
		    // each slot after the first. The loop keeps adding slots while the next one starts
		    // before toolsWidth, so during animation part of an extra slot can show.
		    int widthByTools;
		    int toolsWidth;
		    int remainder;
		    int startTool;
		    int border;
		    Rectangle loc = new Rectangle();
           
			#region Calculation of basic distances
			
			// border is the scaled one-pixel left edge. toolsWidth subtracts it along with the
			// rounded corners: one radius when docked left or right, none when filling, and two
			// otherwise.
			border = (int)Math.Round(this.GetEdgeSizeBy(Border.Left));
		    	
			if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right)
		    {
                toolsWidth = this.Width - border - this.Radius;
		    }
		    else if (this.Dock == DockStyle.Fill)
			{
                toolsWidth = this.Width - border;
			}
			else
			{
                toolsWidth = this.Width - border - 2 * this.Radius;
			}
		    
		    // Example: width 150, border 1 and radius 0 give a toolsWidth of 149, which splits
		    // into slots of 38, 37, 37 and 37.
		    widthByTools = toolsWidth / ToolsPerPage; // width of one tool
		    remainder = toolsWidth % ToolsPerPage; // remainder by division; the first tools get one pixel more
		    // startTool is the index of the first tool on the active page; with 4 per page, page 2
		    // starts at tool 8.
		    startTool = ActivePage * ToolsPerPage;

            #endregion

            // isPDA is true only when not running on Windows CE and the parent measures exactly
            // 480 by 588 or 640 by 428 pixels; the value is passed to ToolBarPainter.
            bool isPDA = (((Environment.OSVersion.Platform != PlatformID.WinCE && 
                        base.Parent.Width == 480 && base.Parent.Height == 588) ||
                      (Environment.OSVersion.Platform != PlatformID.WinCE && 
                      base.Parent.Width == 640 && base.Parent.Height == 428)) ? true : false);

            // A new painter is created on every draw and given the current Images collection.
            ToolBarPainter imgProvider = new ToolBarPainter(GetScaleFactor(), AutoScaleImages, isPDA);
            imgProvider.SetPngImages(this.Images);
		    #region Draw tools
			// The first slot starts at -scrollTo, moved right by Radius unless the toolbar is
			// docked left or filling.
			int j = -scrollTo;
			if (this.Dock != DockStyle.Left && this.Dock != DockStyle.Fill)
			{
				j += Radius;	
			}
			// For a negative scrollTo, as when PreviousPage animates, earlier tools are laid out
			// further left so the page appears shifted right. With even 37-pixel slots and
			// scrollTo -45, -45 / 37 truncates to -1, so startTool moves back two tools and j
			// starts at 45 - 74 = -29. j is reassigned here, so the Radius shift above does not
			// apply.
			if (scrollTo < 0)
		    {
                #region Template
                startTool = startTool + ((scrollTo / widthByTools) - 1);
		        j = -scrollTo + widthByTools * ((scrollTo / widthByTools) - 1);				

				#endregion
			}			

		    // Each slot spans the full height minus the scaled border.
		    loc.Height = this.Height - border;
		    // firstTool keeps the starting index so that the first slot drawn gets no separator on
		    // its left.
		    int firstTool = startTool;
		    while (j < toolsWidth)
		    {
		        loc.Y = 0;
		        loc.X = j;
				if (remainder > 0)
				{	//if there should be a remainder in the dimensions - add 1px to the width
                    loc.Width = widthByTools + 1;
					j += widthByTools + 1;
				}
				else
				{
                    loc.Width = widthByTools;
					j += widthByTools;
				}				
				// After the extra pixels are used up, remainder goes negative, which keeps every
				// later slot at the base width.
				remainder--;
                // For a tool inside the range, the first-touch press takes priority. The selected
                // tool gets the Cursor when DisplayCursor is on, then either the highlight style
                // or the selected style. Any other tool gets the highlight style or its normal
                // style. The highlight style (highlight cursor with the highlighted image, font
                // and color) is used only when keyboard navigation is on, m_keyCursor is set and
                // the tool is the highlighted one.
                if (startTool < Tools.Count && startTool >= 0)
                {

                    #region Draw tool

                    #region Normal
                    if (this.showCursorOnFirstTouch == true && this.m_lastFocusedTool > -1 && this.m_lastFocusedTool == startTool)
                    {
                        this.DrawCursorWithToolAt(e, loc, imgProvider, startTool);
                    }
                    else
                        if (startTool == SelectedToolIndex)
                        {
                            if (DisplayCursor)
                                imgProvider.DrawCursor(e, loc, this.Cursor, this.BackgroundFillDirection);
                            if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                            {                                
                                imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                imgProvider.DrawTool(e, loc, 
                                                          Tools[startTool].ImageHighlightedIndex,
                                                          Tools[startTool].FontHighlighted,
                                                          Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                            }
                            else
                            {
                                imgProvider.DrawTool(e, loc,
                                                          Tools[startTool].ImageSelectedIndex,
                                                          Tools[startTool].FontSelected,
                                                          Tools[startTool].ForeColorSelected, Tools[startTool]);
                            }
                        }
                        else
                        {
                            if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                            {
                                imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                imgProvider.DrawTool(e, loc, 
                                                          Tools[startTool].ImageHighlightedIndex,
                                                          Tools[startTool].FontHighlighted,
                                                          Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                            }
                            else
                            {
                                imgProvider.DrawTool(e, loc, Tools[startTool].ImageIndex, 
                                                          Tools[startTool].Font, 
                                                          Tools[startTool].ForeColor, Tools[startTool]);
                            }
                        }
                    #endregion

                    #endregion
                }
		        else 
		        if (this.ContinuousScroll && Tools.Count != 0)
		        {
                    #region Draw first or last page if selected page is not there
		            // Outside the tool range with ContinuousScroll on, startTool wraps over a
		            // count padded to whole pages. For example, 10 tools at 4 per page give
		            // toolAmount 12, so index -1 becomes 11, a padding slot that is left blank,
		            // and -3 becomes 9. An index of 12 or more restarts at 0. Because startTool
		            // itself is reassigned, the following slots continue from the wrapped index.
		            int toolAmount;
		            if (Tools.Count == Tools.Count/ToolsPerPage*ToolsPerPage)
		            {
		                toolAmount = Tools.Count/ToolsPerPage*ToolsPerPage;
		            }
		            else
		            {
		                toolAmount = (Tools.Count/ToolsPerPage + 1)*ToolsPerPage;
		            }
		            if (startTool < 0)
		            {
		                startTool = toolAmount + startTool;
		            }
		            if (startTool >= toolAmount)
		            {
		                startTool = 0;
		            }

                    #region Template
                    // Uses the same choice of style as for tools inside the range.
                    if (startTool < Tools.Count && startTool >= 0)
                    {

                        #region Draw tool

                        #region Normal
                        if (this.showCursorOnFirstTouch == true && this.m_lastFocusedTool > -1 && this.m_lastFocusedTool == startTool)
                        {
                            this.DrawCursorWithToolAt(e, loc, imgProvider, startTool);
                        }
                        else
                            if (startTool == SelectedToolIndex)
                            {
                                if (DisplayCursor)
                                    imgProvider.DrawCursor(e, loc, this.Cursor, this.BackgroundFillDirection);
                                if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                                {                                    
                                    imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                    imgProvider.DrawTool(e, loc,
                                                              Tools[startTool].ImageHighlightedIndex,
                                                              Tools[startTool].FontHighlighted,
                                                              Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                                }
                                else
                                {
                                    imgProvider.DrawTool(e, loc,
                                                              Tools[startTool].ImageSelectedIndex,
                                                              Tools[startTool].FontSelected,
                                                              Tools[startTool].ForeColorSelected, Tools[startTool]);
                                }
                            }
                            else
                            {
                                if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                                {
                                    imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                    imgProvider.DrawTool(e, loc,
                                                              Tools[startTool].ImageHighlightedIndex,
                                                              Tools[startTool].FontHighlighted,
                                                              Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                                }
                                else
                                {
                                    imgProvider.DrawTool(e, loc, Tools[startTool].ImageIndex, 
                                                              Tools[startTool].Font, 
                                                              Tools[startTool].ForeColor, Tools[startTool]);
                                }
                            }
                        #endregion

                        #endregion
                    }
                    #endregion
		            #endregion
		        }
				// Separators sit on the left edge of each slot after the first, inset vertically
				// by the scaled one-pixel margin at the top and by twice that at the bottom; a
				// slot that starts at or left of the border gets none.
				if (loc.X > border && startTool != firstTool)
				{
					#region Drawing seperators
					this.DrawLineSeparator(e, new Point(loc.X, loc.Y + (int)Math.Round(Margins.ScaleFactor.Height)), 
						new Point(loc.X, loc.Y + this.Height - 2 * (int)Math.Round(Margins.ScaleFactor.Height)));
					#endregion
				}
		        startTool++;
		    }
		    #endregion

		}

        /// <summary>
        /// Draws the press feedback for ShowCursorOnFirstTouch: the main Cursor, regardless of
        /// DisplayCursor, and then the tool with its selected image, font and color.
        /// </summary>
        private void DrawCursorWithToolAt(Graphics e, Rectangle r, ToolBarPainter p, int tool)
        {
            p.DrawCursor(e, r, this.Cursor, this.BackgroundFillDirection);
            p.DrawTool(e, r, Tools[tool].ImageSelectedIndex,
                                                       Tools[tool].FontSelected, 
                                                       Tools[tool].ForeColorSelected, Tools[tool]);
        }

		/// <summary>
		///	Draw the tools vertically.
		/// </summary>
		/// <param name="e">The graphics delivered from OnPaintBackground event.</param>
		/// <param name="scrollTo">Value by which to scroll the pointer to it's left.</param>
		private void DrawToolsVert(Graphics e, int scrollTo)
		{
			#region Declaration of variables
		    int heightByTools;
		    int toolsHeight;
		    int remainder;
		    int startTool;
            int border;
		    Rectangle loc = new Rectangle();
			#endregion

			#region Calculation of basic distances
			#region Base
			// Vertical counterpart of DrawToolsHoriz, in which slots run from top to bottom and
			// heights take the place of widths. toolsHeight subtracts one radius when docked top
			// or bottom, none when filling, and two otherwise.
			border = (int)Math.Round(this.GetEdgeSizeBy(Border.Top));

			toolsHeight = this.Height - border;
			#endregion
		    if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom)
		    {
                toolsHeight = this.Height - border - this.Radius;
		    }
			else if (this.Dock == DockStyle.Fill)
			{
                toolsHeight = this.Height - border;
			}
			else
		    {
                toolsHeight = this.Height - border - 2 * this.Radius;
		    }

		    // The extra pixels go to the first slots: a height of 120, border 1, radius 0 and 4
		    // per page give 119, which splits into 30, 30, 30 and 29.
		    heightByTools = toolsHeight / ToolsPerPage;
		    remainder = toolsHeight % ToolsPerPage;
		    startTool = ActivePage * ToolsPerPage;
			#endregion

			#region Init image managers

            bool isPDA = (((Environment.OSVersion.Platform != PlatformID.WinCE &&
                        base.Parent.Width == 480 && base.Parent.Height == 588) ||
                      (Environment.OSVersion.Platform != PlatformID.WinCE &&
                      base.Parent.Width == 640 && base.Parent.Height == 428)) ? true : false);

            ToolBarPainter imgProvider = new ToolBarPainter(GetScaleFactor(), AutoScaleImages, isPDA);
            imgProvider.SetPngImages(Images);
		    #endregion

		    #region Draw tools
			int j = -scrollTo;
			// Unlike the horizontal case, only Fill skips the Radius shift.
			if (Dock != DockStyle.Fill)
			{
				j += Radius;
			}
			// Same backward shift as in DrawToolsHoriz for a negative scrollTo, using slot
			// heights.
			if (scrollTo < 0)
		    {
                #region pages
				startTool = startTool + ((scrollTo / heightByTools) - 1);
				j = -scrollTo + heightByTools * ((scrollTo / heightByTools) - 1);
			    #endregion
			}
			// Each slot spans the full width minus the scaled border.
			loc.Width = this.Width - border;
		    int firstTool = startTool;
		    while (j < toolsHeight)
		    {
		        loc.X = 0;
		        loc.Y = j;
				if (remainder > 0)
				{	//if there should be a remainder in the dimensions - add 1px to the height
                    loc.Height = heightByTools + 1;
					j += heightByTools + 1;
				}
				else
				{
                    loc.Height = heightByTools;
					j += heightByTools;
				}
				remainder--;
				
		        if (startTool < Tools.Count && startTool >= 0)
		        {

                    #region Draw tool

                    #region Normal
                    if (this.showCursorOnFirstTouch == true && this.m_lastFocusedTool > -1 && this.m_lastFocusedTool == startTool)
                    {
                        this.DrawCursorWithToolAt(e, loc, imgProvider, startTool);
                    }
                    else
                        if (startTool == SelectedToolIndex)
                        {
                            if (DisplayCursor)
                                imgProvider.DrawCursor(e, loc, this.Cursor, this.BackgroundFillDirection);
                            if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                            {                                
                                imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                imgProvider.DrawTool(e, loc,
                                                          Tools[startTool].ImageHighlightedIndex,
                                                          Tools[startTool].FontHighlighted,
                                                          Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                            }
                            else
                            {
                                imgProvider.DrawTool(e, loc,
                                                          Tools[startTool].ImageSelectedIndex,
                                                          Tools[startTool].FontSelected,
                                                          Tools[startTool].ForeColorSelected, Tools[startTool]);
                            }
                        }
                        else
                        {
                            if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                            {
                                imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                imgProvider.DrawTool(e, loc,
                                                          Tools[startTool].ImageHighlightedIndex,
                                                          Tools[startTool].FontHighlighted,
                                                          Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                            }
                            else
                            {
                                imgProvider.DrawTool(e, loc, Tools[startTool].ImageIndex, 
                                                          Tools[startTool].Font, 
                                                          Tools[startTool].ForeColor, Tools[startTool]);
                            }
                        }
                    #endregion

                    #endregion
                }
		        else if (this.ContinuousScroll)
		        {
                    #region Draw first or last page if selected page is not there

		            // Wraps out-of-range indexes the same way as DrawToolsHoriz. With no tools,
		            // toolAmount is 0, startTool never falls inside the range and nothing is
		            // drawn.
		            int toolAmount;
		            if (Tools.Count == Tools.Count/ToolsPerPage*ToolsPerPage)
		            {
		                toolAmount = Tools.Count/ToolsPerPage*ToolsPerPage;
		            }
		            else
		            {
		                toolAmount = (Tools.Count/ToolsPerPage + 1)*ToolsPerPage;
		            }
		            if (startTool < 0)
		            {
		                startTool = toolAmount + startTool;
		            }
		            if (startTool >= toolAmount)
		            {
		                startTool = 0;
		            }

                    #region Template
                    if (startTool < Tools.Count && startTool >= 0)
                    {

                        #region Draw tool

                        #region Normal
                        if (this.showCursorOnFirstTouch == true && this.m_lastFocusedTool > -1 && this.m_lastFocusedTool == startTool)
                        {
                            this.DrawCursorWithToolAt(e, loc, imgProvider, startTool);
                        }
                        else
                            if (startTool == SelectedToolIndex)
                            {
                                if (DisplayCursor)
                                    imgProvider.DrawCursor(e, loc, this.Cursor, this.BackgroundFillDirection);
                                if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                                {                                    
                                    imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                    imgProvider.DrawTool(e, loc,
                                                              Tools[startTool].ImageHighlightedIndex,
                                                              Tools[startTool].FontHighlighted,
                                                              Tools[startTool].ForeColorHighlighted, Tools[startTool]);
                                }
                                else
                                {
                                    imgProvider.DrawTool(e, loc,
                                                              Tools[startTool].ImageSelectedIndex,
                                                              Tools[startTool].FontSelected,
                                                              Tools[startTool].ForeColorSelected, Tools[startTool]);
                                }
                            }
                            else
                            {
                                if (this.KeyNavigation.KeyNavigation == true && startTool == this.KeyNavigation.HighlightedToolIndex && this.m_keyCursor)
                                {
                                    imgProvider.DrawCursor(e, loc, this.KeyNavigation.HighlightingCursor, this.BackgroundFillDirection);
                                }
                                else
                                {
                                    imgProvider.DrawTool(e, loc, Tools[startTool].ImageIndex, 
                                                              Tools[startTool].Font,
                                                              Tools[startTool].ForeColor, Tools[startTool]);
                                }
                            }
                        #endregion

                        #endregion
                    }
                    #endregion
		            #endregion
		        }
				// Separators run along the top edge of each slot after the first, inset
				// horizontally by the scaled margin on the left and by twice that on the right.
				if (loc.Y > border && startTool != firstTool)
				{

					#region Drawing seperator
					
					this.DrawLineSeparator(e, new Point(loc.X + (int)Math.Round(Margins.ScaleFactor.Height), loc.Y), 
						new Point(loc.X + this.Width - 2 * (int)Math.Round(Margins.ScaleFactor.Height), loc.Y));
					#endregion
				}
		        startTool++;
		    }
		    #endregion
		}

		/// <summary>
		///	Scrolls to the next page.
		/// </summary>
		/// <param name="steps">The amount of steps the page should fly to the left.</param>
		/// <param name="dim">The amount of px to which it should fly.</param>
		private void NextPage(int steps, int dim)
		{
			// Moves m_pointerX from 0 toward dim in steps of dim / steps pixels, scaled by the
			// factor for the current axis, refreshing after each step so the page slides. With dim
			// 150, 10 steps and scale 1, the offsets drawn are 0, 15 and so on up to 135.
			// Afterwards the offset returns to 0 and ActivePage goes up by one, which Draw then
			// wraps or clamps.
			int x = dim / steps; // how many pixels should the page fly to the left per step
            if (Orientation == Orientation.Horizontal)
            {
                x  = (int)(x * Margins.ScaleFactor.Width);
            }
            else
            {
                x = (int)(x * Margins.ScaleFactor.Height);
            }
			m_pointerX = 0;			
            // set position on 0

			while (this.m_pointerX < dim)
			{
				// Sets DirtyForeground before each Refresh, the same pair that OnMouseUp uses, so
				// each frame is painted before the loop continues.
				this.DirtyForeground = true;
				this.Refresh();
				m_pointerX += x;
			}
			m_pointerX = 0;			
			ActivePage += 1;
		}

		/// <summary>
		///	Scrolls to the previous page.
		/// </summary>
		/// <param name="steps">The amount of steps the page should fly to the right.</param>
		/// <param name="dim">The amount of px to which it should fly.</param>
		private void PreviousPage(int steps, int dim)
		{
			// Mirror of NextPage: m_pointerX goes negative, so the slot methods take their
			// scrollTo < 0 branch and bring earlier tools in from the left. The loop stops once
			// the magnitude reaches dim; ActivePage then drops by one, and Draw wraps or clamps a
			// value below 0.
			int x = dim / steps; // how many pixels should the page fly
            if (Orientation == Orientation.Horizontal)
            {
                x = (int)(x * Margins.ScaleFactor.Width);
            }
            else
            {
                x = (int)(x * Margins.ScaleFactor.Height);
            }
			m_pointerX = 0;			

			while (Math.Abs(this.m_pointerX) < dim)
			{
				this.DirtyForeground = true;
				this.Refresh();
				m_pointerX -= x;
			}
			m_pointerX = 0;			
			ActivePage -= 1;
		}

		/// <summary>
		///	Paints the separators between the tools.
		/// </summary>
		private void DrawLineSeparator(Graphics e, Point p1, Point p2)
		{
			// Returns before creating a pen when separators are switched off. The thickness is the
			// width factor for horizontal toolbars, whose separators are vertical lines, and the
			// height factor for vertical ones; the pen is disposed after drawing its one line.
			if (ShowToolsSeparators == false) return;
			float toolsSeparatorThickness;
			if (Orientation == Orientation.Horizontal)
			{			
                toolsSeparatorThickness = Margins.ScaleFactor.Width;
			}
			else
			{
                toolsSeparatorThickness = Margins.ScaleFactor.Height;
			}

			using (Pen myPen = new Pen(ToolsSeparatorColor, toolsSeparatorThickness))
			{
				e.DrawLine(myPen, p1.X, p1.Y, p2.X, p2.Y);
			}
		}
		#endregion
		#region Persistency
		/// <summary>
		/// None is treated as the default dock, so only other values are written by the designer.
		/// </summary>
		protected virtual bool ShouldSerializeDock()
		{
			return this.Dock != DockStyle.None;
		}
		#endregion		
	}

}
