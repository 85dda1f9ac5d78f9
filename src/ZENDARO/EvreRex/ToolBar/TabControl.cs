/*
 * Hosts a set of pages next to a ToolBar that serves as the tab strip. Each page has one tool in
 * the bar's Tools list, kept at the same index as the page in TabPages. Selection is stored only
 * in the bar's SelectedToolIndex. When it changes, SetVisibility shows the chosen page and hides
 * the others, and then SelectedTabIndexChanged is raised. Most appearance and behavior properties
 * pass straight through to the bar, each with Reset and ShouldSerialize methods the designer uses
 * to restore or persist values. UpdateSizes refits the pages whenever the control resizes, the
 * bar's width or height changes, or the bar moves to another side.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// TabControl control - based on ToolBar
    /// </summary>
    [Designer("EvreRex.ToolBar.TabControlDesigner,  EvreRex.ToolBar.Designer.NET35, Version=3.5.0.8, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
    [DefaultProperty("TabPages"), DefaultEvent("SelectedToolIndexChanged"), DesignTimeVisible(true)]
    public class TabControl : DoubleBufferingControl
    {
        /// <summary>
        /// Common background image shared by all pages.
        /// </summary>
        internal static Bitmap staticBackgroundBitmap;
        /// <summary>
        /// The tab strip. Each page's tool sits in its Tools list at the page's index, and its
        /// SelectedToolIndex is the only store of the selected tab. Most property accessors below
        /// read it without a null check, so it must exist before they are used.
        /// </summary>
        private ToolBar m_TabBar;
        /// <summary>
        /// Pages in tab order. The insert and remove events of this collection keep m_TabBar.Tools
        /// and Controls in step with it.
        /// </summary>
        private TabPageCollection m_TabPages;
        /// <summary>
        /// Side the bar docks to. It decides both the bar's docking and orientation and how
        /// UpdateLocation places the pages.
        /// </summary>
        private TabBarPositions m_TabBarPosition;
        /// <summary>
        /// Backing delegate for SelectedTabIndexChanged. Its add and remove accessors combine
        /// handlers into it while holding a lock on this instance.
        /// </summary>
        private EventHandler SelectedTabIndexChanged1; //this is for customEvent
        /// <summary>
        /// Created by InitializeComponent. Dispose releases the pages and the bar only while this
        /// is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Create interface elements and initialize listeners.
        /// </summary>
        public TabControl()
        {
            InitializeComponent();
            m_TabPages = new TabPageCollection(this);
            // Each inserted page has its tool added to the bar and may become the selected page,
            // as done in m_TabPages_InsertComplete.
            m_TabPages.InsertComplete += new TabPageCollectionChangedEventHandler(m_TabPages_InsertComplete);
            // When the selected page is removed, selection first moves to the previous index, and
            // then the page's tool and control are taken out. Removing page 0 while it is selected
            // sets the index to -1, which SetVisibility treats as no selection and hides every
            // page.
            m_TabPages.RemoveEvent += delegate(object sender, TabPageCollectionEventArgs args)
                                      {
                                          if (args.Index == SelectedTabIndex)
                                          {
                                              SelectedTabIndex = args.Index - 1;
                                          }
                                          m_TabBar.Tools.Remove(args.TabPage.GetTool());
                                          Controls.Remove(args.TabPage);  
                                      };

            // Assigned to the field, bypassing the property setter. CreateTabControl then applies
            // it through UpdateTabBarPosition once the bar exists.
            m_TabBarPosition = TabBarPositions.Bottom;
            CreateTabControl();

            // The setter only changes the bar and refits the pages when 40 differs from the bar's
            // current height.
            TabBarHeight = 40;
        }

        #region Colors

        /// <summary>
        /// Defaults that the Reset and ShouldSerialize methods compare against.
        /// </summary>
        private static Color DEFAULT_BORDER_COLOR = Color.DimGray;
        private static Color DEFAULT_CURSOR_BACKCOLOR = Color.White;
        private static Color DEFAULT_SEPARATORS_COLOR = Color.Black;

        /// <summary>
        /// Writes the bar and the base control together, but only when the bar's color differs. The
        /// comparison is made against m_TabBar, not base.BackColor.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (m_TabBar.BackColor != value)
                {
                    m_TabBar.BackColor = value;
                    base.BackColor = value;
                }
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Exposes the bar's cursor settings for expandable editing in the designer. Returns null
        /// when the bar or its cursor is missing.
        /// </summary>
        [Description("Specifies the appearance of the tab bar cursor."), Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter("System.ComponentModel.ExpandableObjectConverter"), Browsable(true)]
        public CursorSettings TabBarCursor
        {
            get
            {
                if (m_TabBar != null && m_TabBar.Cursor != null)
                {
                    return m_TabBar.Cursor;
                }
                else
                {
                    return null;
                }
            }
        }
        [Description("Specifies the layout of tabs - top or bottom."), Category("Layout")]
        public TabBarPositions TabBarPosition
        {
            get { return m_TabBarPosition; }
            // Reapplies docking, orientation and page sizes only on an actual change.
            set
            {
                if (m_TabBarPosition != value)
                {
                    m_TabBarPosition = value;
                    UpdateTabBarPosition();
                }
            }
        }

        /// <summary>
        /// Bottom is the constructor's starting value, so only other positions are written by the
        /// designer.
        /// </summary>
        protected virtual bool ShouldSerializeTabBarPosition()
        {
            return m_TabBarPosition != TabBarPositions.Bottom;
        }

        protected virtual void ResetTabBarPosition()
        {
            this.TabBarPosition = TabBarPositions.Bottom;
        }

        /// <summary>
        /// Backed by a static field, so every TabControl reads the same image. A replaced bitmap is
        /// disposed when the new value is a different object. Only this control's pages are told to
        /// refresh.
        /// </summary>
        [Category("Appearance"), Browsable(true), Description("Specifies the common background image for all pages.")]
        public Bitmap StaticBackgroundImage
        {
            get
            {
                return staticBackgroundBitmap;
            }
            set
            {
                if (staticBackgroundBitmap != null && staticBackgroundBitmap != value)
                {
                    staticBackgroundBitmap.Dispose();
                }

                staticBackgroundBitmap = value;

                for (int i = 0; i < m_TabPages.Count; i++)
                {
                    m_TabPages[i].RefreshBackground();
                }
            }
        }

        protected virtual void ResetStaticBackgroundImage()
        {
            this.StaticBackgroundImage = null;
        }

        /// <summary>
        /// The image is persisted only when one is set.
        /// </summary>
        protected virtual bool ShouldSerializeStaticBackgroundImage()
        {

            return !(StaticBackgroundImage == null);
        }

        /// <summary>
        /// Forwarded to the bar. 50 is the value Reset restores and ShouldSerialize treats as the
        /// default.
        /// </summary>
        [Category("Behavior"), Description("Defines the minimum move length to swipe accross the tabs to bring another set of tabs into the view."), Browsable(true)]
        public int MinMouseMove
        {
            get { return m_TabBar.MinMouseMove; }
            set { m_TabBar.MinMouseMove = value; }
        }

        protected virtual void ResetMinMouseMove()
        {
            this.MinMouseMove = 50;
        }

        protected virtual bool ShouldSerializeMinMouseMove()
        {
            return MinMouseMove != 50;
        }

        /// <summary>
        /// Forwarded to the bar. True is the default, so only false is serialized.
        /// </summary>
        [Category("TabPages"), Description("Defines if separators between tools are displayed.")]
        public bool ShowSeparators
        {
            get { return m_TabBar.ShowToolsSeparators; }
            set { m_TabBar.ShowToolsSeparators = value; }
        }

        protected virtual void ResetShowSeparators()
        {
            this.ShowSeparators = true;
        }

        protected virtual bool ShouldSerializeShowSeparators()
        {
            return !ShowSeparators;
        }

        /// <summary>
        /// Forwarded to the bar. Black, from DEFAULT_SEPARATORS_COLOR, is the default.
        /// </summary>
        [Category("TabPages"), Description("Defines color for separators."), Browsable(true)]
        public Color SeparatorColor
        {
            get { return m_TabBar.ToolsSeparatorColor; }
            set { m_TabBar.ToolsSeparatorColor = value; }
        }

        protected virtual void ResetSeparatorColor()
        {
            this.SeparatorColor = DEFAULT_SEPARATORS_COLOR;
        }

        protected virtual bool ShouldSerializeSeparatorColor()
        {
            return SeparatorColor != DEFAULT_SEPARATORS_COLOR;
        }

        /// <summary>
        /// Index of the page of tabs currently scrolled into view on the bar, which is separate
        /// from the selected tab. ShouldSerialize returns true unconditionally, so the value is
        /// always written.
        /// </summary>
        [Category("TabPages"), Description("Active TabBar's page index which is currently displayed."), Browsable(true)]
        public int ActiveTabBarPage
        {
            get { return m_TabBar.ActivePage; }
            set { m_TabBar.ActivePage = value; }
        }
        protected virtual bool ShouldSerializeActiveTabBarPage()
        {
            return true;
        }

        [Category("TabPages"), Description("Specifies the Width of TabBar."), Browsable(true)]
        public int TabBarWidth
        {
            get { return m_TabBar.Width; }
            // Page sizes are recomputed only when the width actually changes.
            set
            {
                
                if (m_TabBar.Width != value)
                {
                    m_TabBar.Width = value;
                    UpdateSizes();
                }
            }
        }

        /// <summary>
        /// Width is only written when the bar is vertical (Left or Right) and not 40. With a
        /// horizontal docked bar, the width follows the control.
        /// </summary>
        protected virtual bool ShouldSerializeTabBarWidth()
        {
            return TabBarWidth != 40 &&
                (TabBarPosition == TabBarPositions.Left ||
                TabBarPosition == TabBarPositions.Right);
        }

        /// <summary>
        /// Does nothing while the bar is at Top or Bottom. UpdateTabBarPosition calls it only after
        /// a switch to vertical, so the new position is already set.
        /// </summary>
        protected virtual void ResetTabBarWidth()
        {
            if (TabBarPosition == TabBarPositions.Left ||
                TabBarPosition == TabBarPositions.Right)
            {
                this.TabBarWidth = 40;
            }
        }
        [Category("TabPages"), Description("Specifies the Height of TabBar."), Browsable(true)]
        public int TabBarHeight
        {
            get { return m_TabBar.Height; }
            // Page sizes are recomputed only when the height actually changes.
            set
            {                
                if (m_TabBar.Height != value)
                {
                    m_TabBar.Height = value;
                    UpdateSizes();
                }
            }
        }

        /// <summary>
        /// Height is only written for Top or Bottom bars when it differs from 40.
        /// </summary>
        protected virtual bool ShouldSerializeTabBarHeight()
        {
            return TabBarHeight != 40 &&
                (TabBarPosition == TabBarPositions.Top ||
                TabBarPosition == TabBarPositions.Bottom);
        }

        /// <summary>
        /// Mirrors ResetTabBarWidth for horizontal bars, which UpdateTabBarPosition calls after a
        /// switch to horizontal.
        /// </summary>
        protected virtual void ResetTabBarHeight()
        {
            if (TabBarPosition == TabBarPositions.Top ||
                TabBarPosition == TabBarPositions.Bottom)
            {
                this.TabBarHeight = 40;
            }
        }

        /// <summary>
        /// Forwarded to the bar. True is the default, so only false is persisted.
        /// </summary>
        [Category("Appearance"), Description("Enables or disables the auto-scaling of images.")]
        public bool AutoScaleImages
        {
            get { return m_TabBar.AutoScaleImages; }
            set { m_TabBar.AutoScaleImages = value; }
        }

        protected virtual void ResetAutoScaleImages()
        {
            this.AutoScaleImages = true;
        }

        protected virtual bool ShouldSerializeAutoScaleImages()
        {
            return !AutoScaleImages;
        }

        /// <summary>
        /// Forwarded to the bar. True is the default, so only false is persisted.
        /// </summary>
        [Category("Appearance"), Description("If true, background is gradient-filled, else it's solid-filled.")]
        public bool UseGradientBackground
        {
            get { return m_TabBar.UseGradientBackground; }
            set { m_TabBar.UseGradientBackground = value; }
        }

        protected virtual void ResetUseGradientBackground()
        {
            this.UseGradientBackground = true;
        }

        protected virtual bool ShouldSerializeUseGradientBackground()
        {
            return !UseGradientBackground;
        }
        #endregion

        /// <summary>
        /// Serialized as content, so the designer writes the pages themselves rather than replacing
        /// the collection.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("TabPages"), Description("Collection of TabPages.")]
        public TabPageCollection TabPages
        {
            get { return m_TabPages; }
        }
        /// <summary>
        /// Clearing raises a remove for each page only if the collection does so, which takes the
        /// tools and controls with it.
        /// </summary>
        protected virtual void ResetTabPages()
        {
            this.TabPages.Clear();
        }

        /// <summary>
        /// Sets both the normal and the focused border so the bar looks the same with or without
        /// focus. The getter reads only the normal color.
        /// </summary>
        [Browsable(true), Category("Appearance"), Description("Defines color for border.")]
        public Color BorderColor
        {
            get { return m_TabBar.BorderColor; }
            set
            {
                m_TabBar.BorderColor = value;
                m_TabBar.BorderColorFocused = value;
            }
        }

        protected virtual void ResetBorderColor()
        {
            this.BorderColor = DEFAULT_BORDER_COLOR;
        }

        protected virtual bool ShouldSerializeBorderColor()
        {
            return BorderColor != DEFAULT_BORDER_COLOR;
        }

        [Browsable(true), Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Defines colors which are used to paint the background of TabControl.")]
        public InkColor GradientBackground
        {
            get { return m_TabBar.GradientBackground; }
        }

        /// <summary>
        /// Restores a two-stop gradient in Color1 and Color4 with the middle stops empty. The
        /// PropertyChanged hook set up in CreateTabControl keeps the focused gradient matching.
        /// </summary>
        protected virtual void ResetGradientBackground()
        {
            m_TabBar.GradientBackground.Color1 = Color.FromArgb(149, 149, 149);
            m_TabBar.GradientBackground.Color2 = Color.Empty;
            m_TabBar.GradientBackground.Color3 = Color.Empty;
            m_TabBar.GradientBackground.Color4 = Color.FromArgb(36, 36, 36);
        }

        /// <summary>
        /// This is the bar cursor's background, the fill behind the selected tab. Reset uses the
        /// same colors CreateTabControl passes as the cursor defaults.
        /// </summary>
        [Browsable(true), Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Defines the colors used to paint the background of active TabPage.")]
        public InkColor ActiveTabColors
        {
            get
            {
                return m_TabBar.Cursor.CursorBackground;
            }
        }

        protected virtual void ResetActiveTabColors()
        {
            this.ActiveTabColors.Color1 = Color.LightGray;
            this.ActiveTabColors.Color2 = Color.Empty;
            this.ActiveTabColors.Color3 = Color.Empty;
            this.ActiveTabColors.Color4 = Color.DimGray;
        }

        [Category("TabPages"), Description("Defines which TabPage is currently selected."), Browsable(true)]
        public int SelectedTabIndex
        {
            get
            {
                return m_TabBar.SelectedToolIndex;
            }
            // No range check happens here. Page visibility follows through the bar's
            // SelectedToolIndexChanged event, where SetVisibility ignores indexes past the end and
            // disabled pages.
            set
            {
                m_TabBar.SelectedToolIndex = value;
            }
        }

        /// <summary>
        /// -1 means no tab is selected.
        /// </summary>
        protected virtual void ResetSelectedTabIndex()
        {
            this.SelectedTabIndex = -1;
        }

        protected virtual bool ShouldSerializeSelectedTabIndex()
        {
            return !(SelectedTabIndex == -1);
        }

        /// <summary>
        /// Number of tabs the bar shows at once before the user swipes to another set. 4 is the
        /// default.
        /// </summary>
        [Category("TabPages"), Description("Defines amount of Tabs displayed on a TabBar page."), Browsable(true)]
        public int TabsPerPage
        {
            get
            {
                return m_TabBar.ToolsPerPage;
            }
            set
            {
                m_TabBar.ToolsPerPage = value;
            }
        }

        protected virtual void ResetTabsPerPage()
        {
            this.TabsPerPage = 4;
        }

        protected virtual bool ShouldSerializeTabsPerPage()
        {
            return TabsPerPage != 4;
        }

        #region Transparency

        /// <summary>
        /// Overrides the base opacity to read and write the bar's value instead.
        /// </summary>
        public override byte BackgroundOpacityPercent
        {
            get
            {
                return m_TabBar.BackgroundOpacityPercent;
            }
            set
            {
                m_TabBar.BackgroundOpacityPercent = value;
            }
        }

        /// <summary>
        /// Overrides the base opacity to read and write the bar's value instead.
        /// </summary>
        public override byte OpacityPercent
        {
            get
            {
                return m_TabBar.OpacityPercent;
            }
            set
            {
                m_TabBar.OpacityPercent = value;
            }
        }
        #endregion

        /// <summary>
        /// Images live on the bar and are serialized as content.
        /// </summary>
        [Category("TabPages"), Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Collection of images.")]
        public PngImageCollection Images
        {
            get { return m_TabBar.Images; }
        }

        protected virtual void ResetImages()
        {
            this.Images.Clear();
        }

        /// <summary>
        /// Forwarded to the bar. False is the default, so only true is persisted.
        /// </summary>
        [Category("TabPages"), Browsable(true), Description("If set, ToolBar will scroll to the first page from the last one and vice-versa.")]
        public bool ContinuousScroll
        {
            get { return m_TabBar.ContinuousScroll; }
            set { m_TabBar.ContinuousScroll = value; }
        }

        protected virtual bool ShouldSerializeContinuousScroll()
        {
            return ContinuousScroll;
        }

        protected virtual void ResetContinuousScroll()
        {
            this.ContinuousScroll = false;
        }

        /// <summary>
        /// Forwarded to the bar. False is the default, so only true is persisted.
        /// </summary>
        [Category("Behavior"), Description("If set to true, you will receive a touch response immediatelly after pressing the mouse button over a tab."), Browsable(true)]
        public bool ShowCursorOnFirstTouch
        {
            get { return m_TabBar.ShowCursorOnFirstTouch; }
            set { m_TabBar.ShowCursorOnFirstTouch = value; }
        }

        protected virtual bool ShouldSerializeShowCursorOnFirstTouch()
        {
            return ShowCursorOnFirstTouch;
        }

        protected virtual void ResetShowCursorOnFirstTouch()
        {
            this.ShowCursorOnFirstTouch = false;
        }

        /// <summary>
        /// Returns null for -1 or any out-of-range index, for example index 3 with three pages.
        /// Setting a page that is not in TabPages is ignored.
        /// </summary>
        [Browsable(false)]
        public TabPage SelectedTabPage
        {
            get
            {
                if (SelectedTabIndex < 0 || SelectedTabIndex >= TabPages.Count)
                {
                    return null;
                }
                else
                {
                    return TabPages[SelectedTabIndex];
                }
            }
            set
            {
                if (TabPages.Contains(value))
                {
                    SelectedTabIndex = TabPages.IndexOf(value);
                }
            }
        }
        /// <summary>
        /// Never serialized, because SelectedTabIndex already carries the same state.
        /// </summary>
        protected virtual bool ShouldSerializeSelectedTabPage()
        {
            return false;
        }

        [Category("Action"), Description("Raised when SelectedTabIndex has been changed.")]
        public event System.EventHandler SelectedTabIndexChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { SelectedTabIndexChanged1 += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { SelectedTabIndexChanged1 -= value; } 
        }

        /// <summary>
        /// Called from m_TabBar_SelectedToolIndexChanged with EventArgs.Empty. An override that
        /// skips this body leaves subscribers unnotified.
        /// </summary>
        protected virtual void OnSelectedTabIndexChanged(System.EventArgs e)
        {
            if (SelectedTabIndexChanged1 != null)
                SelectedTabIndexChanged1(this, e); 
        }

        /// <summary>
        /// Builds and configures the bar before adding it as a child. UpdateTabBarPosition runs
        /// first so dock and orientation are set before colors and handlers.
        /// </summary>
        private void CreateTabControl()
        {   
            // m_TabBar
            // 
            this.m_TabBar = new ToolBar();
            this.UpdateTabBarPosition();
            
            // Registers the cursor defaults (DimGray border, LightGray to DimGray fill, zero
            // margins) and then resets the cursor to them. The starting state therefore matches
            // ResetActiveTabColors.
            this.m_TabBar.Cursor.SetDefaultValues(Color.DimGray,
                new InkColor(Color.LightGray, Color.Empty, Color.Empty, Color.DimGray),
                Color.LightGray, 0,
                new EvreRex.Common.Layout.Margins(0, 0, 0, 0), true);

            this.m_TabBar.Cursor.ResetCursorSettings();

            this.m_TabBar.BorderColor = Color.DimGray;

            this.m_TabBar.BorderColorFocused = Color.DimGray;

            // Keeps the bar's current Color1 and Color4 as the default gradient ends while
            // clearing the two middle stops.
            this.m_TabBar.GradientBackground.SetDefaultValues(
                m_TabBar.GradientBackground.Color1,
                Color.Empty,
                Color.Empty,
                m_TabBar.GradientBackground.Color4);

            // Copies the normal gradient into the focused one now. The handler below repeats the
            // copy on each change, so focus never changes the bar's look.
            this.m_TabBar.GradientBackgroundFocused.Color1 = m_TabBar.GradientBackground.Color1;
            this.m_TabBar.GradientBackgroundFocused.Color2 = m_TabBar.GradientBackground.Color2;
            this.m_TabBar.GradientBackgroundFocused.Color3 = m_TabBar.GradientBackground.Color3;
            this.m_TabBar.GradientBackgroundFocused.Color4 = m_TabBar.GradientBackground.Color4;

            this.m_TabBar.ShowCursorOnFirstTouch = false;

            this.m_TabBar.ContinuousScroll = false;
            
            this.m_TabBar.GradientBackground.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
                {
                    // sync with focused 
                    this.m_TabBar.GradientBackgroundFocused.Color1 = this.m_TabBar.GradientBackground.Color1;
                    this.m_TabBar.GradientBackgroundFocused.Color2 = this.m_TabBar.GradientBackground.Color2;
                    this.m_TabBar.GradientBackgroundFocused.Color3 = this.m_TabBar.GradientBackground.Color3;
                    this.m_TabBar.GradientBackgroundFocused.Color4 = this.m_TabBar.GradientBackground.Color4;
                };
            
            // The bar's selection event is the single path through which a new selection shows its
            // page and reaches subscribers.
            this.m_TabBar.SelectedToolIndexChanged += new System.EventHandler(this.m_TabBar_SelectedToolIndexChanged);
            // 
            // TabControl
            // 
            this.Controls.Add(this.m_TabBar);            
        }

        /// <summary>
        /// Applies dock and orientation for the current position, then resets the bar's thickness
        /// only when orientation flips. Moving from Bottom to Left turns horizontal into vertical,
        /// so the width becomes 40 and the height keeps its old value. Moving from Top to Bottom
        /// keeps the current height.
        /// </summary>
        private void UpdateTabBarPosition()
        {
            Orientation oldOrientation = m_TabBar.Orientation;

            switch (TabBarPosition)
            {
                case TabBarPositions.Top:
                    m_TabBar.Orientation = Orientation.Horizontal;
                    m_TabBar.Dock = DockStyle.Top;
                    break;
                case TabBarPositions.Left:
                    m_TabBar.Orientation = Orientation.Vertical;
                    m_TabBar.Dock = DockStyle.Left;
                    break;
                case TabBarPositions.Right:
                    m_TabBar.Orientation = Orientation.Vertical;
                    m_TabBar.Dock = DockStyle.Right;
                    break;
                case TabBarPositions.Bottom:
                    m_TabBar.Orientation = Orientation.Horizontal;
                    m_TabBar.Dock = DockStyle.Bottom;
                    break;
                // Any value outside the four named positions is laid out as Bottom.
                default:
                    m_TabBar.Orientation = Orientation.Horizontal;
                    m_TabBar.Dock = DockStyle.Bottom;
                    break;
            }

            if (m_TabBar.Orientation != oldOrientation)
            {
                if (m_TabBar.Orientation == Orientation.Vertical)  // last orientation was horizontal - set Width of TabBar
                {
                    ResetTabBarWidth();
                }
                else if (m_TabBar.Orientation == Orientation.Horizontal)  // last orientation was vertical - set Height of TabBar
                {
                    ResetTabBarHeight();
                }
              
            }
            // Pages are refitted even when orientation is unchanged, because moving between Top
            // and Bottom still changes where pages start.
            UpdateSizes();
        }

        /// <summary>
        /// Guards UpdateSizes against a null or empty collection.
        /// </summary>
        private bool TabPagesAvailable()
        {
            return this.TabPages != null && this.TabPages.Count > 0;
        }

        /// <summary>
        /// Runs whenever the bar's selection changes. Pages are shown or hidden first, then
        /// subscribers are notified, so handlers already see the new page visible.
        /// </summary>
        private void m_TabBar_SelectedToolIndexChanged(object sender, EventArgs e)
        {
            SetVisibility(m_TabBar.SelectedToolIndex);
            OnSelectedTabIndexChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A negative index hides every page. A valid index of an enabled page is brought to the
        /// front and shown while all others are hidden. With three pages and index 1, page 1 shows
        /// and pages 0 and 2 hide. An index past the end or a disabled page leaves visibility as it
        /// was.
        /// </summary>
        private void SetVisibility(int TabIndex)
        {
            if (TabIndex < 0)
            {
                foreach (TabPage tab in TabPages)
                {
                    tab.Visible = false;
                }
            }
            else
            {
                if (m_TabPages != null && TabIndex >= 0 && TabIndex < m_TabPages.Count && TabPages[TabIndex].Enabled)
                {
                    foreach (TabPage TabPage in TabPages)
                    {
                        if (TabPages.IndexOf(TabPage) == TabIndex)
                        {
                            TabPage.BringToFront();
                            TabPage.Visible = true;
                        }
                        else
                        {
                            TabPage.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Painting is left to the child bar and pages, so these two overrides draw nothing.
        /// </summary>
        protected override void Draw(Graphics gxOff)
		{
			
		}

		protected override void DrawBackGround(Graphics gxBack)
		{
		}

        /// <summary>
        /// The base handler runs first, then the pages are refitted to the new client size.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            UpdateSizes();
        }
      
        /// <summary>
        /// Fits a page into the area not covered by the bar. For example, a 240x320 control with
        /// the bar on Top at height 40 gives a 240x280 page at (0,40). With the bar at Bottom the
        /// page stays at (0,0), and the bar covers the last 40 pixels.
        /// </summary>
        private void UpdateLocation(TabPage tp)
        {
            if (TabBarPosition == TabBarPositions.Top)
            {
                tp.Height = Height - TabBarHeight;
                tp.Width = Width;
                tp.Location = new Point(0, TabBarHeight);
            }
            else if (TabBarPosition == TabBarPositions.Bottom)
            {
                tp.Height = Height - TabBarHeight;
                tp.Width = Width;
                tp.Location = new Point(0, 0);
            }
            else if (TabBarPosition == TabBarPositions.Left)
            {
                tp.Width = Width - TabBarWidth;
                tp.Height = Height;
                tp.Location = new Point(TabBarWidth, 0);
            }
            else if (TabBarPosition == TabBarPositions.Right)
            {
                tp.Width = Width - TabBarWidth;
                tp.Height = Height;
                tp.Location = new Point(0, 0);
            }
          
        }

        /// <summary>
        /// Applies UpdateLocation to every page. Called on resize, on bar width or height changes,
        /// and on position changes.
        /// </summary>
        private void UpdateSizes()
        {
            if (TabPagesAvailable())
            {
                foreach (TabPage tp in TabPages)
                {
                    UpdateLocation(tp);
                }
            }
        }

        /// <summary>
        /// Stores bDropParent in DirtyParent before the base redraw runs.
        /// </summary>
        public virtual void RedrawBackground(bool bDropParent)
        {
            DirtyParent = bDropParent;
            base.RedrawBackground();
        }

        /// <summary>
        /// Sizes and hides the new page, adds it to Controls once, and inserts its tool at the same
        /// index so tool and page indexes line up. The first page added to an empty control becomes
        /// selected at index 0.
        /// </summary>
        private void m_TabPages_InsertComplete(object sender, TabPageCollectionEventArgs args)
        {
            // When insideVisualStudio is true, the sizing is wrapped in BeginInit and EndInit on
            // the page.
            if (insideVisualStudio())
            {
                args.TabPage.BeginInit();
                UpdateLocation(args.TabPage);
                args.TabPage.EndInit();
            }
            else
            {
                UpdateLocation(args.TabPage);
            }
            // Every new page starts hidden. Only the page at the selected index is shown again
            // below.
            args.TabPage.Visible = false;

            // The page may already be a child, so it is added to Controls only when missing.
            if (!this.Controls.Contains(args.TabPage))
            {
                this.Controls.Add(args.TabPage);
            }
            m_TabBar.Tools.Insert(args.Index, args.TabPage.GetTool());
            if (SelectedTabIndex == -1 && TabPagesAvailable())
            {
                SelectedTabIndex = 0;
            }

            // Shows the new page directly when it sits at the selected index, as with the first
            // page added.
            if (args.Index == SelectedTabIndex)
            {
                SetVisibility(args.Index);
            } 
        }

        /// <summary>
        /// Tests whether the executing assembly's file path contains a string fetched from
        /// ResourceLookup. The result only chooses how InsertComplete wraps page sizing.
        /// </summary>
        private Boolean insideVisualStudio()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().Location.Contains(ResourceLookup.ag(1643412313));
        }

        /// <summary>
        /// The pages and bar are disposed and nulled only when disposing and components is
        /// non-null. The static background bitmap is left alone here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (m_TabPages != null)
                {
                    m_TabPages.Dispose();
                    m_TabPages = null;
                }
                if (m_TabBar != null)
                {
                    m_TabBar.Dispose();
                    m_TabBar = null;
                }
            }
           
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container and scales the control by DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
