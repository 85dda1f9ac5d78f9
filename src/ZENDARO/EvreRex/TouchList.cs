using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using EvreRex.Common.TouchInput;
using EvreRex.Common.HardwareParameters;
using HardwareParameters = EvreRex.Common.HardwareParameters;

namespace EvreRex
{	
	/// <summary>
	/// The TouchList control with all functionality.
	/// </summary> 
	/// <remarks>
	/// This control is designed to be AutoScale. 
	/// Please adjust in the constructor AutoScaleBaseSize property, which will help 
	/// the control determine the screen resolution and scale itself when running on different resolutions. 
	/// Only resizing the VGA Touchlist (width=480, height=640) to QVGA (width=240, height=320) or to WQVGA (width=240, height=400) 
	/// will scale the content after is moved to the corresponding platform.
	/// </remarks>
	[DefaultProperty("RowStyles")]
	public class TouchList : DoubleBufferingControl, IControlBitmap, ITouchable, IVerticallyScrollable, ISupportInitialize
	{
		#region Gradient
        public static bool UseManagedGradient = false; // gradient fill on CF 3.5 works like on DT 4.0. If its true, manual producing of the pixels is used
		#endregion

		#region Private DataBindings stuff
		/// <summary>
		/// This handler is used by the data manager to notify when the list is changed to allow updating the bound control. 
		/// </summary>
		private ListChangedEventHandler listChangedHandler;

		/// <summary>
		/// This handler is used by the data manager to notify when the position of the list associated is changed in order to update the bound control.
		/// </summary>
		private EventHandler positionChangedHandler;


		/// <summary>
		/// local string needed to specify a sub-list (tables) within the DataSource.
		/// </summary>
		private String _dataMember = string.Empty;

		/// <summary>
		/// This member handles the opaque data source object for the TouchList.
		/// </summary>
		private object _dataSource;

		/// <summary>
		/// This member holds the CurrencyManager of this list.
		/// </summary>
		private CurrencyManager _listManager;

		/// <summary>
		/// This member holds the property to display for this TouchList.
		/// </summary>
		private String _displayMember = string.Empty;

		/// <summary>
		/// This member holds the property to be the value object of the selected row of the TouchList.
		/// </summary>
		private String _valueMember = null;

        private System.ComponentModel.IContainer components;

		#endregion

		#region Private fields
		private SelectedItemChangingHandler SelectedIndexChangingDelegate;
		private SelectedIndexChangedEventHandler SelectedIndexChangedDelegate;
		private GatheringItemEventHandler GatheringItemEventDelegate;
		private EventHandler SelectedItemPressedDelegate;
		private ItemClickedEventHandler ItemClickedEventDelegate;
		private RowItemClickedEventHandler RowItemClickedEventDelegate;
		private ScrollingEventHandler ScrollingEventDelegate;
		private EditingBegunEventHandler EditingBegunEventDelegate;
		private AutoEditingBeginEventHandler AutoEditingBeginEventDelegate;
		private AutoEditingEndEventHandler AutoEditingEndEventDelegate;

		/// <summary>
		/// Provides the row items when neither a data source nor a GatheringItemEvent handler is set.
		/// </summary>
		public IGatheringItem GatheringManager;

		private RowItem editingRowItem;
		private ItemStyle editingItemStyle;
		private RowStyles rowStyles;
		private RowStyle normalRowStyle;
		private RowStyle selectedRowStyle;

		private Color borderColorDefault = Color.Black;
		private Color borderColor;
		private float borderWidthDefault;
		private float borderWidth;
		private bool borderVisibleDefault;
		private bool borderVisible;

		private TouchHandlerConfiguration touchToolConfig = new TouchHandlerConfiguration();
		internal TouchHandler m_TouchTool;

		private float separatorWidthDefault = 1f;
		private float separatorWidth;
		private bool separatorEnabled;
		private SeparatorVisibilityOption separatorVisibility = SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
		private Color separatorColor = System.Drawing.Color.LightGray;

		private ScrollbarAnimationType scrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
		private byte scrollBarMaxOpacity = 255;
		private Color itemStyleScrollBarTrackLineColorDefault = Color.Silver;
		private Color itemStyleScrollBarTrackLineColor;
		private int scrollBarWidthDefault = 5;
		private int scrollBarWidth = 5;

		private bool internalSelectedIndexChanging;
		private int defRowHeight = 20;
		private int defRowHeightPadding = 2;
		private int defTextFieldPadding = 2;
		private int oldOffsetY;
		private Region _invalidRegion;
		private bool disableRefreshOnRowStyleChange;
		private bool dataInDesigner;

		/// <summary>
		/// Enables the optimized scrolling.
		/// </summary>
		protected bool OptimizedScrolling = true;

		private Bitmap backgroundImage;
		private Bitmap m_CachedBackground;
		private Bitmap gfxRowBuffer;
		private Graphics workingGraphic;
		private Font m_TextFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
		private int cursorRadius;
		private string m_NoDataText = string.Empty;

		private VerticalIndicatorScrollBar m_ScrollBar;
		private int rowFromTop;
		private int _selectedIndex = -1;
		private Point itemScrollBarPos = Point.Empty;
		private bool showCursorOnFirstTouch;
		private int topRowIdx;
		private int firstRowSkipped;
		private Rows _rows;
		internal int m_AllRowsCount;

		private Timer m_RefreshTimer;
		private Timer m_ScrollBarFadingoutTimer;
		private bool timerKeyUpDown;
		private KeyScrollDirection keyDirection = KeyScrollDirection.Undefined;
		private ContextMenu contextMenu;

		private bool useGradientBackground = true;
		private GradientFill.FillDirection backgroundFillDirection;
		private Color backgroundStartColor = Color.White;
		private Color backgroundEndColor = Color.LightBlue;
		private bool useGradientCursor = true;
		private InkColor cursorGradientBackground;

		private int maxTopRowIdx = -1;
		private int documentScrollableHeight;
		private Bitmap m_CachedCursorBackground;
		private int firstVisible = -1;
		private ItemScrollController m_itemScrollBar;
		private bool onLoad = true;
		private Size baseSize = Size.Empty;
		private ItemStyle currentlyClickedItemStyle;
		private int currentlyClickedRowIndex = -1;
		private Size documentDimensions;
		private int offsetX;
		private int offsetY;

		private enum KeyScrollDirection
		{
			Undefined = -1,
			Up = 0,
			Down = 1
		}
		#endregion

        /// <summary>
        /// Constructor. Initializes a new instance of the TouchList class. 
        /// </summary>
		public TouchList()
		{
            this.rowStyles = new RowStyles(this);
			// Any change in the row style collection repaints the whole foreground unless refresh
			// is suppressed, for example between BeginInit and EndInit.
			this.rowStyles.Changed += delegate(object sender, ItemChangedEventArgs e)
			{
				if (!DisableRefreshOnRowStyleChange)
				{
					RefreshEntireForeground();
				}
			};

            // InitializeComponent sets Dpi auto scaling before the resolution detection reads
            // CurrentAutoScaleDimensions.
            InitializeComponent();
            // Must run before InitializeInternals and any Transform_* call, because both use the
            // detected scale factor.
            HardwareParameters.ScaleFactor.DetectResolutionSize(CurrentAutoScaleDimensions);
            InitializeInternals();
			InitDataBinding();
		}

        private bool disposed;
        /// <summary>
        /// Overrides the base class Dispose method to release all native resources and the components owned by the TouchList.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag guards against releasing twice. It is set even when base.Dispose
            // throws nothing, so later mouse events are ignored.
            if (!disposed)
            {
                if (disposing)
                {
                    if (m_TouchTool != null)
                    {
                        m_TouchTool.Dispose();
                        m_TouchTool = null;
                    }

                    if (this.components != null)
                    {
                        this.components.Dispose();
                        this.components = null;
                    }

                    if (this.m_TextFont != null)
                    {
                        this.m_TextFont.Dispose();
                        this.m_TextFont = null;
                    }

                    if (this.backgroundImage != null)
                    {
                        this.backgroundImage.Dispose();
                        this.backgroundImage = null;
                    }

                    if (this.m_CachedBackground != null)
                    {
                        this.m_CachedBackground.Dispose();
                        this.m_CachedBackground = null;
                    }

                    if (this.m_CachedCursorBackground != null)
                    {
                        this.m_CachedCursorBackground.Dispose();
                        this.m_CachedCursorBackground = null;
                    }

                    if (this.m_ScrollBar != null)
                    {
                        this.m_ScrollBar.Dispose();
                        this.m_ScrollBar = null;
                    }

                    if (this.m_itemScrollBar != null)
                    {
                        this.m_itemScrollBar.Dispose();
                        this.m_itemScrollBar = null;
                    }

                    if (this.m_RefreshTimer != null)
                    {
                        // The handler is unhooked before disposing so that a Tick already queued
                        // cannot call back into a half-disposed control.
                        this.m_RefreshTimer.Tick -= this.OnChangeSelectionViaKeyboard;
                        this.m_RefreshTimer.Dispose();
                        this.m_RefreshTimer = null;
                    }

                    if (this.m_ScrollBarFadingoutTimer != null)
                    {
                        this.m_ScrollBarFadingoutTimer.Tick -= this.OnScrollbarFadingOutTick;
                        this.m_ScrollBarFadingoutTimer.Dispose();
                        this.m_ScrollBarFadingoutTimer = null;
                    }

                    if (this.workingGraphic != null)
                    {
                        this.workingGraphic.Dispose();
                        this.workingGraphic = null;
                    }

                    if (this.gfxRowBuffer != null)
                    {
                        this.gfxRowBuffer.Dispose();
                        this.gfxRowBuffer = null;
                    }

                    if (this._invalidRegion != null)
                    {
                        this._invalidRegion.Dispose();
                        this._invalidRegion = null;
                    }
                }
                // The base class disposes its own buffers, so it is called after the fields that
                // depend on them are released.
                base.Dispose(disposing);
            }
            // Checked by the mouse overrides so input after disposal does not reach the touch
            // handler.
            this.disposed = true;
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        #region Databinding
		/// <summary>
		/// This method configures the list change event to update other attached controls. 
		/// This is required to provide the ability for other controls (not using this control's
		/// data manager) to modify the data and update this control. 
		/// </summary>
		internal void InitDataBinding()
		{
			// The handlers are kept in fields so UpdateListManager can remove the same delegate
			// instances it added.
			this.listChangedHandler = new System.ComponentModel.ListChangedEventHandler(this.OnCurrencyManagerListChanged);
			this.positionChangedHandler = new System.EventHandler(this.OnPositionChanged);
		}

		/// <summary>
		/// Called by the currency manager when its position changed; moves the selection to the new position.
		/// </summary>
		private void OnPositionChanged(object sender, EventArgs ea)
		{
			// The comparison prevents a feedback loop: setting SelectedIndex calls
			// SyncingBeamInBeam, which writes Position back.
			if (SelectedIndex != DataManager.Position)
			{
				SelectedIndex = DataManager.Position;
				OnSelectedIndexChanged(SelectionType.ByDataBindingPositionChanged);
				EnsureVisible(SelectedIndex, true, SelectionType.ByDataBindingPositionChanged);
				// Row heights can differ between selected and normal styles, so the document
				// height changes with the selection.
				RecalculateDocumentHeight();
			}
		}

		/// <summary>
		/// This method is used by the UI designer to programatically 
		/// initialize the control data.
		/// </summary>
		/// <param name="innerData"></param>
		internal void SetDataSourceWithoutRefresh(object innerData)
		{
			this.SetDataSourceWithoutRefresh(innerData, string.Empty);
		}

		/// <summary>
		/// This method is used by the UI designer to programatically 
		/// initialize the control data.
		/// </summary>
		/// <param name="innerData"></param>
		/// <param name="dataMember"></param>
		internal void SetDataSourceWithoutRefresh(object innerData, String dataMember)
		{
			// The data member is set before the data source so UpdateListManager sees both
			// together.
			if (_dataMember != dataMember) 
			{
				_dataMember = dataMember;
			}

			if (_dataSource != innerData) 
			{
				_dataSource = innerData;
			}

			// false means the schema is rebuilt but the control is not repainted, which is what
			// designer initialization needs.
			UpdateListManager(false);
			RecalculateDocumentHeight();
		}


		/// <summary>
		/// This method determines the proper currency manager 
		/// and sets up the schema dependent on the provided data source. 
		/// The currentlyManager handles changes in both data and schema. The schema
		/// is actually more important in this case.
		/// </summary>
		/// <param name="forceRefresh"></param>
		private void UpdateListManager(bool forceRefresh)
		{
			// If the datasource isn't set, or we're not sited, we can't
			// really do anything
			if ((DataSource == null) || (BindingContext == null))
			{
				return;
			}

			// With a non-empty DataMember, the sub-list manager is preferred when it is a
			// CurrencyManager. Otherwise the manager for the whole source is used.
			CurrencyManager lManager;
			try
			{
				// Try to get the currency manager if the data source is both IList and Component
				if ((DataMember != null) && (DataMember.Length > 0) && (this.BindingContext[this.DataSource, this.DataMember] is CurrencyManager))
				{
					lManager = this.BindingContext[this.DataSource, this.DataMember] as CurrencyManager;
				}
				else
				{
					lManager = this.BindingContext[DataSource] as CurrencyManager;
				}
			}
			catch (ArgumentException)
			{
				// Seems to be some odd cases where the current convert
				// fails. Leave the data manager unchanged if so.
				return;
			}

			// See if the data manager has changed
			if (this.DataManager != lManager)
			{
				// Remove the old data manager
				if (this.DataManager != null)
				{
					// All six handlers are detached from the old manager before switching, so its
					// events stop reaching this control.
					this.DataManager.ListChanged -= listChangedHandler;
					this.DataManager.PositionChanged -= positionChangedHandler;
					// The -= works with a new delegate instance because delegates compare equal by
					// target and method.
					this.DataManager.MetaDataChanged -= new EventHandler(this.OnMetaDataChanged);
					this.DataManager.ItemChanged -= new ItemChangedEventHandler(this.OnCurrencyManagerItemChanged);
					this.DataManager.CurrentChanged -= new EventHandler(this.OnCurrencyManagerCurrentChanged);
					this.DataManager.CurrentItemChanged -= new EventHandler(this.OnCurrencyManagerCurrentItemChanged);
				}

				// Set the new data manager
				this._listManager = lManager;
                
                
				// Add the new data manager
				if (this.DataManager != null)
				{
					this.DataManager.ListChanged += listChangedHandler;
					this.DataManager.PositionChanged += positionChangedHandler;
					this.DataManager.MetaDataChanged += new EventHandler(this.OnMetaDataChanged);
					this.DataManager.ItemChanged += new ItemChangedEventHandler(this.OnCurrencyManagerItemChanged);
					this.DataManager.CurrentChanged += new EventHandler(this.OnCurrencyManagerCurrentChanged);
					this.DataManager.CurrentItemChanged += new EventHandler(this.OnCurrencyManagerCurrentItemChanged);
				}

                // Default row styles are built from the manager's properties, so this must follow
                // the assignment of _listManager.
                if (RowStyles.Count == 0)
				{                        
					AddDefaultControlStyle();
				}
			}
            else
            {
                if (RowStyles.Count == 0)
                {
                    AddDefaultControlStyle();
                }
            }

            // Runs even when the manager did not change. This rebuilds the rows and count on every
            // call.
            OnCurrencyManagerSchemaChanged(forceRefresh);
			// Commits any pending edit on the current item so the next read sees committed values.
			DataManager.EndCurrentEdit();
        }

		/// <summary>
		/// Called when the current item of the currency manager changed.
		/// </summary>
		private void OnCurrencyManagerCurrentItemChanged(object sender, EventArgs ea)
		{

		}

		/// <summary>
		/// Called when the current item of the currency manager changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		private void OnCurrencyManagerCurrentChanged(object sender, EventArgs ea)
		{

		}

		/// <summary>
		/// Called when an item of the currency manager changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ea"></param>
		private void OnCurrencyManagerItemChanged(object sender, System.Windows.Forms.ItemChangedEventArgs ea)
		{

		}

		/// <summary>
		/// Called by the currency manager when the meta data associated to the source has changed.
		/// </summary>
		/// <param name="sender">The currency manager that changed.</param>
		/// <param name="ea">Event args for this event.</param>
		private void OnMetaDataChanged(object sender, EventArgs ea)
		{
		}

		/// <summary>
		/// This method occurs when the UpdateListManager() method determines
		/// that the data manager has changed. This method will clear the data items
		/// and rebuild the schema before refreshing the UI.
		/// </summary>
		/// <param name="force">this flag is used to prevent the method to call ForceRefresh() which may cause problems when first painting the control.</param>
		private void OnCurrencyManagerSchemaChanged(bool force)
		{
            // Clear existing items if any
			this.Rows.Clear();
						
			// Determine item count
			AllRowsCount = DataManager.Count;

			// Skipping ForceRefresh here avoids painting before the control has loaded.
			if (force)
			{
				// Redraw
				this.ForceRefresh();
			}

			// select the right item
			SelectedIndex = DataManager.Position;
		}

		private void GatheringNewRow(int targetIndex)
		{
			// Index may equal AllRowsCount, which is how an item appended at the end arrives.
			if ( (targetIndex >= 0) && (targetIndex <= this.AllRowsCount))
			{
				// The count is read before gathering because GatheringRow refuses indexes at or
				// above AllRowsCount.
				m_AllRowsCount = DataManager.Count;

				Row row = this.GatheringRow(targetIndex);
				if (row != null)
				{
					row.IsEmpty = false;
					// Inserts so rows after targetIndex shift by one, keeping the cache aligned
					// with the list.
					this.Rows.Insert(targetIndex, row);
					m_AllRowsCount = DataManager.Count;
					this.ForceRefresh();
				}
			}
		}

		private void EmptyExistingRow(int sourceIndex)
		{
			if ((sourceIndex >= 0) && (sourceIndex < this.Rows.Count) )
			{             
				// The row is only emptied, not removed, so GetRow gathers it again on next use
				// with the changed values.
				this.Rows[sourceIndex].Items.Clear();
				this.Rows[sourceIndex].IsEmpty = true;
				this.ForceRefresh();
			}
		}

		private void RemoveExistingRow(int sourceIndex)
		{
			if ((sourceIndex >= 0) && (sourceIndex < (AllRowsCount)))
			{
                // The count is lowered first so it matches the list after the removal.
                m_AllRowsCount--;
				if (sourceIndex < this.Rows.Count)
				{
					this.Rows.RemoveAt(sourceIndex);
				}
				this.ForceRefresh();                
			}
		}

		private void GatheringItem(out RowItem item, int sourceIndex, string sourceName)
		{
			item = new RowItem();

            object row = DataManager.List[sourceIndex];
			PropertyDescriptorCollection desc = DataManager.GetItemProperties();
			// A property name missing from the schema yields a RowItem with null Data instead of
			// an exception.
			PropertyDescriptor prop = desc.Find( sourceName, false );

			if (prop != null)
			{
				item.Data = prop.GetValue(row);
			}
			else
			{
				item.Data = null;
			}
		}

		/// <summary>
		/// Change the Position in the DataManager to the new Selected.
		/// </summary>
		/// <remarks>
		/// Called instead of OnSelectedIndexChanged when the index was changed inside the Control.
		/// </remarks>
		private void SyncingBeamInBeam()
		{
			// Writes to the manager only when the position differs, because setting it raises
			// PositionChanged, which calls back into OnPositionChanged.
			if (DataManager != null && DataManager.Position != SelectedIndex)
			{
				DataManager.Position = SelectedIndex;
			}         
		}

		/// <summary>
		/// This method is invoked by the list manager when either the data values, the list of possible values,
		/// or the schema changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCurrencyManagerListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			// A reset or a move can reorder any row, so the whole row cache is rebuilt.
			if (e.ListChangedType == System.ComponentModel.ListChangedType.Reset ||
				e.ListChangedType == System.ComponentModel.ListChangedType.ItemMoved) 
			{
				OnCurrencyManagerSchemaChanged(true);
			}
			else if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded)
			{
				// For added, changed and deleted items, only that index is touched, keeping the
				// other cached rows.
				GatheringNewRow(e.NewIndex);
			}
			else if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged)
			{
				EmptyExistingRow(e.NewIndex);
			}
			else if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted)
			{
				RemoveExistingRow(e.NewIndex);
			}
			else
			{
				// We shouldn't hit this code but just in case let's reset.
				OnCurrencyManagerSchemaChanged(true);
			}

			// Runs for every kind of change because any of them can change row count or heights.
			RecalculateDocumentHeight();
			return;
		}
        #endregion

		#region SelectedIndexChanging Event
		/// <summary>
		/// This delegate declares the signature of the method that will be called when the user changes selection on the TouchList control.
		/// This method could cancel the selection.
		/// </summary>
		public delegate void SelectedItemChangingHandler(Object sender, IndexEventArgs e);

		/// <summary>
		/// Raised before the selection changes. The change can be canceled. 
		/// </summary>
		public event SelectedItemChangingHandler SelectedIndexChanging
		{
			// Synchronized accessors lock the instance while the delegate is combined, so adding
			// and removing from several threads does not lose handlers.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.SelectedIndexChangingDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.SelectedIndexChangingDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the SelectedIndexChanging event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedIndexChanging(IndexEventArgs e)
		{
			// Handlers set e.Cancel, and the SelectedIndex setter reads it after this returns.
			if (this.SelectedIndexChangingDelegate != null) 
			{
				this.SelectedIndexChangingDelegate(this, e);
			}
		}
		#endregion

		#region SelectedIndexChanged Event
		/// <summary>
		/// The event handler definition that is fired when the RowIndex is changed.
		/// </summary>
		[Description("Raised when the selection was changed.")]
		[Category("Action")]
		[Browsable(true)]
		public event SelectedIndexChangedEventHandler SelectedIndexChanged
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.SelectedIndexChangedDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.SelectedIndexChangedDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the SelectedIndexChanged event. Redraws the TouchList, because the positions of the items have changed.
		/// </summary>
		protected virtual void OnSelectedIndexChanged(SelectionType aSelection)
		{
			//cursor should jump immediately to another position. No need for fade effect.
			RefreshForeground();

			if (this.SelectedIndexChangedDelegate != null) 
			{
				SelectedIndexChangedEventArgs e = new SelectedIndexChangedEventArgs(aSelection);
				this.SelectedIndexChangedDelegate(this, e);
			}			
		}
		#endregion

		#region GatheringItem Event
		/// <summary>
		/// This event allows the programmer to define methods to obtain data for every row item. 
		/// </summary>
		[Browsable(true)]
		[Description("Handle this event to provide a list item for the TouchList control.")]
		[Category("Action")]
		public event GatheringItemEventHandler GatheringItemEvent
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.GatheringItemEventDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.GatheringItemEventDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the GatheringItem event.
		/// </summary>
		private void OnGatheringItem(GatheringItemEventArgs e)
		{
			if (this.GatheringItemEventDelegate != null)
			{            
				this.GatheringItemEventDelegate(this, e);
			}
		}
		#endregion

		#region SelectedItemPressed Event
		/// <summary>
		/// Raised when the already selected row is tapped once again. 
		/// </summary>
		[Description("Raised when the user clicked once again on the selected item in the list.")]
		[Category("Action")]
		[Browsable(true)]
		public event EventHandler SelectedItemPressed
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.SelectedItemPressedDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.SelectedItemPressedDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the SelectedItemPressedDelegate event.
		/// </summary>
		protected virtual void OnSelectedItemPressed()
		{
			if (this.SelectedItemPressedDelegate != null)
			{
				this.SelectedItemPressedDelegate(this, EventArgs.Empty);
			}
		}
		#endregion

		#region ItemClicked Event
		/// <summary>
		/// This event notifies the programmer that an item was clicked.
		/// </summary>
		[Description("Raised when the user clicked on an RowItem in the list.")]
		[Browsable(true)]
		[Category("Action")]
		public event ItemClickedEventHandler ItemClicked
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.ItemClickedEventDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.ItemClickedEventDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the ItemClicked event.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnItemClicked(ItemClickedEventArgs args)
		{
			if (this.ItemClickedEventDelegate != null)
			{            
				this.ItemClickedEventDelegate(this, args);
			}
		}
		#endregion

		#region RowItemClicked Event
		/// <summary>
		/// This event names the item and the row that were clicked, once the item style has handled
		/// the click (a check box is already flipped).
		/// </summary>
		[Description("Raised after the user clicked on an RowItem in the list and its item style handled the click.")]
		[Browsable(true)]
		[Category("Action")]
		public event RowItemClickedEventHandler RowItemClicked
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.RowItemClickedEventDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.RowItemClickedEventDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the RowItemClicked event.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnRowItemClicked(RowItemClickedEventArgs args)
		{
			if (this.RowItemClickedEventDelegate != null)
			{
				this.RowItemClickedEventDelegate(this, args);
			}
		}
		#endregion

		#region Scrolling Event
		/// <summary>
		/// This event notifies the programmer that the view area is being scrolled.
		/// </summary>
		[Description("Occurs, when offset of the view area is changed - the touchlist is scrolling.")]
		[Category("Action")]
		[Browsable(true)]
		public event ScrollingEventHandler Scrolling
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.ScrollingEventDelegate += value;
			}
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.ScrollingEventDelegate -= value;
			}
		}

		/// <summary>
		/// Raises the Scrolling event.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnScrolling(ScrollingEventArgs args)
		{
			if (this.ScrollingEventDelegate != null)
			{            
				this.ScrollingEventDelegate(this, args);
			}      
		}
		#endregion

		#region Editable ItemStyle Events

		/// <summary>
		/// This event notifies the programmer that the edit mode of an ItemStyle
		/// was activated.
		/// </summary>
        public event EditingBegunEventHandler EditingBegun
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.EditingBegunEventDelegate += value;
			}
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.EditingBegunEventDelegate -= value;
			}
		}

		/// <summary>
		/// This method is being called if one of the EditableItemStyles activated its
		/// EditMode and put its EditControl into the TouchList.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnEditingBegun(EditingBegunEventArgs args)
		{
			if (this.EditingBegunEventDelegate != null)
			{            
				this.EditingBegunEventDelegate(this, args);
			}      
		}

		/// <summary>
		/// This event notifies the programmer that an AutoEditableItemStyle was tapped
		/// and is ready to work.
		/// By handling this event the TouchList user has the opportunity to prepare the 
		/// AutoEditableItemStyle for editing the actual source.
		/// </summary>
        public event AutoEditingBeginEventHandler AutoEditingBegin
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.AutoEditingBeginEventDelegate += value;
			}
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.AutoEditingBeginEventDelegate -= value;
			}
		}

		/// <summary>
		/// This method is being called if an AutoEditableItemStyles was tapped
		/// by the user and activated its EditMode after putting its EditControl 
		/// and the source into the TouchList. 
		/// By handling this event the TouchList user has the opportunity to prepare the 
		/// AutoEditableItemStyle for an editing of the actual source. (e. g. if the AutoEditable
		/// wraps up a regular EditableItemStyle and the RowItem even contains a complex 
		/// EditControl, the TouchList user could decide to extract the data for the EditControl
		/// in any way.)
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnAutoEditingBegin(AutoEditingBeginEventArgs args)
		{
			if (this.AutoEditingBeginEventDelegate != null)
			{            
				this.AutoEditingBeginEventDelegate(this, args);
			}      
		}

		/// <summary>
		/// This event notifies the programmer that the edit mode of an AutoEditableItemStyle
		/// wants to exit.
		/// By handling this event the TouchList user has the opportunity to transfer the user 
		/// usertings into the source and prepare for an answer of the TouchList (in that way that
		/// the TouchList user won't have to be concerned with the specialities of the actual source).
		/// </summary>
        public event AutoEditingEndEventHandler AutoEditingEnd
		{
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add
			{
				this.AutoEditingEndEventDelegate += value;
			}
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove
			{
				this.AutoEditingEndEventDelegate -= value;
			}
		}

		/// <summary>
		/// This method is being called if one of the AutodEditableItemStyles wants to leave 
		/// its EditMode. By handling this event the TouchList user has the opportunity to retransfer 
		/// the user usertings into the source and prepare for an answer of the TouchList 
		/// (in that way that the TouchList user won't have to be concerned with the specialities of the actual source).
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnAutoEditingEnd(AutoEditingEndEventArgs args)
		{
			if (this.AutoEditingEndEventDelegate != null)
			{            
				this.AutoEditingEndEventDelegate(this, args);
			}      
		}

		private RowItem EditingRowItem
		{
			get
			{
				return this.editingRowItem;
			}
			set
			{
				this.editingRowItem = value;
			}
		}

		private ItemStyle EditingItemStyle
		{
			get
			{
				return this.editingItemStyle;
			}
			set
			{
				this.editingItemStyle = value;
			}
		}
		#endregion

		#region Appearance
		/// <summary>
		/// Specify the border color of the TouchList.
		/// </summary>
		/// <remarks>
		/// This option works only if BorderVisible is True.
		/// </remarks>
		/// <value>Specify Color of the border. The default value is Color.Black</value>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Gets or sets the color of the border around the control.")]
		public Color BorderColor
		{
			get
			{
				return this.borderColor;
			}
			set
			{
				this.borderColor = value;
				RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Specifies if a border color should be written or not.
		/// </summary>
		/// <returns>True if the BorderColor should be serialized.</returns>
		protected virtual bool ShouldSerializeBorderColor() 
		{
			// Only non-default colors are written to designer code. ResetBorderColor restores the
			// same default.
			return this.BorderColor != this.borderColorDefault;
		}

		/// <summary>
		/// Called if the border color should be reset.
		/// </summary>
		protected virtual void ResetBorderColor() 
		{
			this.BorderColor = this.borderColorDefault;
		}

		/// <summary>
		/// Specify a width of the border.
		/// </summary>
		/// <remarks>
		/// This option works only if BorderVisible is True.
		/// </remarks>
		/// <value>Specify width of the border. The default value is 0.</value>
		[Description("Gets or sets the width of the border around the control.")]
		[Browsable(true)]
		[Category("Appearance")]
		public float BorderWidth
		{
			get
			{
				return this.borderWidth;
			}
			set
			{
				this.borderWidth = value;
				this.RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Specifies if the borderWidth property should be serialized.
		/// </summary>
		/// <returns>True if BorderWidth should be serialized.</returns>
		protected virtual bool ShouldSerializeBorderWidth() 
		{
			return (this.BorderWidth != this.borderWidthDefault);
		}

		/// <summary>
		/// Called if the borderWidth property should be reset.
		/// </summary>
		protected virtual void ResetBorderWidth() 
		{
			this.BorderWidth = this.borderWidthDefault;
		}

		/// <summary>
		/// Allow you to draw a border around the area.
		/// </summary>
		/// <remarks>
		/// If true the border area is drawn.
		/// </remarks>
		/// <value>Specify if the border color should be drawn or not. The default value is False.</value> 
		[Description("Gets or sets the visibility of the border around the control.")]
		[Category("Appearance")]
		[Browsable(true)]
		public bool BorderVisible
		{
			get
			{
				return this.borderVisible;
			}
			set
			{
				this.borderVisible = value;
				RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Specifies if the borderVisible property should be serialized.
		/// </summary>
		/// <returns>True if BorderVisibel should be serialized.</returns>
		protected virtual bool ShouldSerializeBorderVisible() 
		{
			return (this.BorderVisible != this.borderVisibleDefault);
		}

		/// <summary>
		/// Called if the borderVisible property should be reset.
		/// </summary>
        protected virtual void ResetBorderVisible()
		{
			this.BorderVisible = this.borderVisibleDefault;
		}

		/// <summary>
		/// Stores the TouchTool's parameters configuration.
		/// </summary> 
		[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
		[Browsable(true)]
		[Category("Touch settings")]
		[Description("Stores the TouchTool parameters configuration.")]
		public TouchHandlerConfiguration TouchConfig
		{
			get
			{
				return touchToolConfig;
			}
			set
			{
				touchToolConfig = value;
			}
		}

		/// <summary>
		/// Whether the content can be dragged past its ends, by TouchConfig.MaxOverdragDistance.
		/// </summary>
		[Browsable(true)]
		[Category("Touch settings")]
		[Description("Enables dragging the content beyond its ends.")]
		public bool OverScrollingEnabled
		{
			get
			{
				return overScrollingEnabled;
			}
			set
			{
				overScrollingEnabled = value;
				if (m_TouchTool != null)
				{
					m_TouchTool.MaxOverdragDistance = value ? TouchConfig.MaxOverdragDistance : 0;
				}
			}
		}
		private bool overScrollingEnabled = true;
		#endregion

		#region SelectedValue / SelectedItem
		/// <summary>
		/// Gets the value of the member property specified by the ValueMember property.
		/// </summary>
		/// <returns> An object that represents the underlying data corresponding to the ValueMember  that defaults to Empty</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[NotifyParentProperty(true)]
		public object SelectedValue 
		{
			get
			{
                if (SelectedIndex == -1) 
				{
					return null;
				}

				PropertyDescriptor prop;
				object retVal = SelectedItem;
				// Falls back to DisplayMember when no ValueMember is set.
				string member = (ValueMember != null && ValueMember != string.Empty) ? ValueMember : DisplayMember;

                if (this.DataManager != null)
				{
					// With a manager, the property is looked up in the list's schema. Without one,
					// it is looked up on the selected object.
					prop = DataManager.GetItemProperties().Find(member, true);
				} 
				else 
				{
					prop = TypeDescriptor.GetProperties(retVal).Find(member, true);
				}

				// When no property matches, the whole selected item is returned instead of null.
				if (prop != null) 
				{
					return prop.GetValue(retVal);
				} 
				else 
				{
					return SelectedItem;
				}
			}
			set
			{
                // Only works with a bound manager and a ValueMember. Otherwise the assignment is
                // ignored.
                if (this.DataManager != null && ValueMember != null && this.ValueMember != string.Empty)
				{
					PropertyDescriptorCollection props = DataManager.GetItemProperties();
					PropertyDescriptor prop = props.Find(ValueMember, true);
					// Linear scan. The first row whose value equals the given one is selected, so
					// duplicates resolve to the lowest index.
					for (int i = 0; i < DataManager.List.Count; i++) 
					{
						object val = prop.GetValue(DataManager.List[i]);
						if (value.Equals(val)) 
						{
							// When the matching row is already selected, no event is raised.
							if (this.SelectedIndex != i)
							{
								this.SelectedIndex = i;
								this.OnSelectedIndexChanged(SelectionType.ByDeveloper);
							}
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the value of the member property specified by the DisplayMember or ValueMember property.
		/// </summary>
		/// <returns> An object that represents the underlying data corresponding to the DisplayMember/ValueMember</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItem 
		{
			get
			{
				if (SelectedIndex == -1)
				{
					return null;
				}
				if (DataManager != null) 
				{
					// Position is -1 on an empty list, which gives null here.
					if (DataManager.Position < 0)
					{
						return null;
					}
					return DataManager.Current;
				}
				else 
				{
					if (this.DataSource == null) 
					{
                        // Unbound rows return the data of the first item style of the selected row
                        // style.
                        RowStyle selectedNormalStyle = RowStyles[Rows[SelectedIndex].SelectedRowStyle];
						if (Rows[SelectedIndex].Items.ContainsKey(selectedNormalStyle.ItemStyles[0].Name))
						{
							return Rows[SelectedIndex].Items[selectedNormalStyle.ItemStyles[0].Name].Data;
						}
						else
						{
							return null;
						}
					}
					else 
					{
						return null;
					}
				}
			}
			set
			{
                if (this.DataSource != null && this.DataManager != null)
				{
					// IndexOf returns -1 when the object is not in the list, which clears the
					// selection.
					this.SelectedIndex = this.DataManager.List.IndexOf(value);
					this.OnSelectedIndexChanged(SelectionType.ByDeveloper);
				}
			}
		}
		#endregion

		#region Separator
		/// <summary>
		/// Specifies the width of the separator line.
		/// </summary>
		/// <remarks>
		///  The default value is one pixel.
		///  No limitation by setting this property. 
		///  If the width is too storng, no separator will be visible.
		/// </remarks>
		[Description("Specifies the thickness of the separator line.")]
		[Category("Separator")]
		[Browsable(true)]
		public float SeparatorWidth
		{
			get
			{
				return this.separatorWidth;
			}

			set
			{
				
				// The repaint happens even when the value did not change.
				if (this.separatorWidth != value)
				{
					this.separatorWidth = value;
				}
				RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Determines if the SeparatorWidth property should be serialized.
		/// </summary>
		protected bool ShouldSerializeSeparatorWidth()
		{
			return (this.SeparatorWidth != this.separatorWidthDefault);
		}

		/// <summary>
		/// Called if the property separatorWidth is to be resetted.
		/// </summary>
		protected virtual void ResetSeparatorWidth()
		{
			this.SeparatorWidth = this.separatorWidthDefault;
		}
		#endregion
        
		#region Gradient background
		/// <summary>
		/// The option for switching gradient background 
		/// </summary>
		/// <value>Specify using of gradient background. The default value is True.</value>
		[Description("Enables or disables the gradient background.")]
		[Browsable(true)]
		[Category("Background")]
		public bool UseGradientBackground
		{
			get
			{
				return this.useGradientBackground;
			}
			set 
			{
				this.useGradientBackground = value;
				InvalidateBackground();
			}
		}

        /// <summary>
        /// If True serializes.
        /// </summary>
        /// <returns>True if use gradient backgorund should be serialized.</returns>
		protected bool ShouldSerializeUseGradientBackground()
		{
			// Serialized while false, so designer code writes it only in the disabled state.
			return !this.UseGradientBackground;
		}

		/// <summary>
		/// You can change the FillDirection for GradientFill. The GradientFill is used for BackColor and Cursor color.
		/// </summary>
		[Description("Specifies the direction in which the gradient background is filled.")]
		[Browsable(true)]
		[Category("Background")]
		public GradientFill.FillDirection BackgroundFillDirection
		{
			get
			{
				return this.backgroundFillDirection;
			}
			set 
			{
				this.backgroundFillDirection = value;
				InvalidateBackground();
			}
		}

		/// <summary>
		/// Specifies if a property gets serialized.
		/// </summary>
		/// <returns>True if the property should be serialized.</returns>
		protected bool ShouldSerializeBackgroundFillDirection()
		{
			return (this.BackgroundFillDirection != GradientFill.FillDirection.LeftToRight);
		}

		/// <summary>
		/// Called if the property should be resetted.
		/// </summary>
        protected virtual void ResetBackgroundFillDirection()
		{
			this.BackgroundFillDirection = GradientFill.FillDirection.LeftToRight;
		}

		/// <summary>
		/// This color should be the start color for the GradientFill.
		/// </summary>
        [Browsable(true)]
		[Description("The start color for the GradientFill.")]
		[Category("Background")]
		public Color BackgroundStartColor
		{
			get
			{
				return this.backgroundStartColor;
			}
			set 
			{
				this.backgroundStartColor = value;
				InvalidateBackground();
			}
		}

		/// <summary>
		/// This color should be the end color for the GradientFill.
		/// </summary>
		[Browsable(true)]
		[Description("The end color for the GradientFill.")]
		[Category("Background")]
		public Color BackgroundEndColor
		{
			get 
			{
				return this.backgroundEndColor;
			}
			set 
			{
				this.backgroundEndColor = value;
				InvalidateBackground();
			}
		}
		#endregion
	
		#region Cursor
		/// <summary>
		/// Contains options for the cursor form a InkColor 4 Ink Colors 
		/// </summary>
		/// <remarks>
		/// Set gradient background color template for the selection.
		/// Reuse of the InkColo class from the TextBox defines 4 ink colors.
		/// First from i. e. TOP left corner to second Middle Left, to third bottom left
		/// to fourth bottom right and by returning to the 2 point in the middle.
		/// </remarks>
		[TypeConverter("System.ComponentModel.ExpandableObjectConverter"), 
		Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("EvreRex.InkColorEditor, EvreRex.TouchList.Designer.NET35" +
			", Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", 
			typeof(UITypeEditor)),
		Category("Cursor"),
		Description("Gets or sets the gradient background template for the Cursor.")]
		public InkColor CursorGradientBackground
		{
			get
			{
				return this.cursorGradientBackground;
			}
			set
			{
				// Only a change in one of the four colors swaps the template. Assigning an equal
				// template keeps the old instance and its handler.
				if (!cursorGradientBackground.Color1.Equals(value.Color1) ||
					!cursorGradientBackground.Color2.Equals(value.Color2) ||
					!cursorGradientBackground.Color3.Equals(value.Color3) ||
					!cursorGradientBackground.Color4.Equals(value.Color4))
				{
					// The handler moves to the new instance so edits to its colors still clear the
					// cursor cache.
					this.cursorGradientBackground.PropertyChanged -= new PropertyChangedEventHandler(OncursorGradientBackgroundChanged);
					this.cursorGradientBackground = value;
					this.cursorGradientBackground.PropertyChanged += new PropertyChangedEventHandler(OncursorGradientBackgroundChanged);

					// gradient color template for sprecific row changes clear the static background image as it's been instantiated at this point
					InvalidateBackground();
				}
			}
		}

		/// <summary>
		/// Determines if the CursorGradientBackground property differs from its default colors.
		/// </summary>
		protected virtual bool ShouldSerializeCursorGradientBackground()
		{
			// Serialized unless all four colors equal the defaults set in InitializeInternals.
			return !(CursorGradientBackground != null && 
				CursorGradientBackground.Color1.Equals(Color.FromArgb(177, 216, 233)) &&
				CursorGradientBackground.Color2.Equals(Color.FromArgb(57, 99, 175)) &&
				CursorGradientBackground.Color3.Equals(Color.FromArgb(0, 64, 128)) &&
				CursorGradientBackground.Color4.Equals(Color.FromArgb(57, 99, 175)));
		}

		/// <summary>
		/// Enables or disables the gradient cursor.
		/// </summary>
		[Description("Enables or disables the gradient cursor.")]
		[Category("Cursor")]
		[Browsable(true)]
		public bool UseGradientCursor
		{
			get
			{
				return this.useGradientCursor;
			}
			set
			{
				this.useGradientCursor = value;
				this.RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Determines if the UseGradientCursor property should be serialized.
		/// </summary>
		protected bool ShouldSerializeUseGradientCursor()
		{
			return !this.useGradientCursor;
		}
		#endregion

		#region CursorRadius
		/// <summary>
		/// Specifies the radius of Cursor's corner.
		/// </summary>
		[Browsable(true),
		Description("Specifies the radius of Cursor's corner.")]
		[Category("Cursor")]
		public int CursorRadius
		{
			get 
			{
				return this.cursorRadius;
			}
			set 
			{
				if (this.cursorRadius != value)
				{
					this.cursorRadius = value;
					
                    // The cached cursor bitmap is drawn with the old radius and must be rebuilt.
                    this.CleanCursorImageCache();
					this.RefreshEntireForeground();
				}
			}
		}

		/// <summary>
		/// Returns true if the property cursorRadius should be serialized.
		/// </summary>
		protected bool ShouldSerializeCursorRadius() 
		{
			return (this.CursorRadius != 0);
		}
		#endregion

		#region BackColor
		/// <summary>
		/// Sets the back color of the TouchList.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// An unchanged color does not cause a full redraw.
				if (base.BackColor != value) 
				{
					base.BackColor = value;
					this.InvalidateBackground();
				}
			}
		}
		#endregion

		#region NoDataText
		/// <summary>
		/// If no data is provided to the TouchList control then this text message will be appended.
		/// </summary>
		/// <remarks> 
		/// The default value is string.empty which means no text will be displayed.
		/// </remarks>
		[Description("No data text will be displayed when the list is empty.")]
		[Category("Background")]
		[Browsable(true)]
		public string NoDataText
		{
			get
			{
				return this.m_NoDataText;
			}
			set
			{
				this.m_NoDataText = value;
			}
		}

		/// <summary>
		/// Determines if the NoDataText property should be serialized.
		/// </summary>
		protected bool ShouldSerializeNoDataText()
		{
			return !this.NoDataText.Equals(string.Empty);
		}
		#endregion

		#region ContextMenu
		/// <summary>
		/// Gets or sets the ContextMenu property to show within the TouchList. 
		/// </summary> 
		public override ContextMenu ContextMenu
		{
			get
			{
				return this.contextMenu;
			}
			set
			{
				this.contextMenu = value;
			}
		}
		#endregion

		#region ScrollbarAnimation
		/// <summary>
		/// Animates the Scrollbar
		/// </summary>
		/// <remarks>
		/// <p>The option for animating the Scrollbar.</p> 
		/// <p>By using VisibleDuringScrolling we can hide the Scrobbar if no needing</p>
		/// <p>Off means that scrollbar we would like a constant scrollbar but deactivate the scrollbar fading effect. 
		/// Please set ScrollBarRadius property to a value best for the corresponding skin(obstacle).</p>
		/// </remarks> 
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Specifies the animation type of the Scrollbar.")]
		public ScrollbarAnimationType ScrollbarAnimation
		{
			get
			{
				return this.scrollbarAnimation;
			}
			set
			{
				if (this.scrollbarAnimation != value)
				{
					this.scrollbarAnimation = value;
					if (this.m_ScrollBar != null)
					{
						// Opacity jumps at once to the new mode: full for On, hidden for
						// VisibleDuringScrolling. Off leaves it as it is.
						if (value == ScrollbarAnimationType.On)
						{							
							this.m_ScrollBar.Opacity = this.ScrollBarMaxOpacity;
						}
						else if (value == ScrollbarAnimationType.VisibleDuringScrolling)
						{
							this.m_ScrollBar.Opacity = 0;
						}
					}
                    //InvalidateEntireArea needed to eliminate the scrollbar ghosting effect after animation type change
					this.RefreshEntireForeground();
				}
			}
		}

        /// <summary>
        /// Determine if the property is serializable.
        /// </summary>
        /// <returns>True if the value should be serialized.</returns>
		protected virtual bool ShouldSerializeScrollbarAnimation() 
		{
			return this.ScrollbarAnimation != ScrollbarAnimationType.VisibleDuringScrolling;
		}

		/// <summary>
		/// Called if the property should be resetted.
		/// </summary>
		protected virtual void ResetScrollbarAnimation()
        {
			this.ScrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
		}

		/// <summary>
		/// Gets or sets the maximum opacity of the scrollbar.
		/// </summary>
		/// <value>The maximum opacity of the scrollbar. With the default value of 255 the scrollbar is fully displayed.</value>
		[Description("Gets or sets the maximum opacity of the scrollbar.")]
		[Browsable(true)]
		[Category("Appearance")]
		public byte ScrollBarMaxOpacity
		{
			get
			{
				return this.scrollBarMaxOpacity;
			}
			set
			{
				if(value != this.scrollBarMaxOpacity)
				{
					this.scrollBarMaxOpacity = value;

					// Forwarded only when the scrollbar exists. InitializeInternals copies the
					// value when creating it.
					if(m_ScrollBar != null)
					{
						this.m_ScrollBar.MaxOpacity = this.scrollBarMaxOpacity;
					}
				}
			}
		}

		/// <summary>
		/// Determines if the property should be serialized.
		/// </summary>
		/// <returns>Returns true if the property should be serialized, otherwise false is returned.</returns>
		protected virtual bool ShouldSerializeScrollBarMaxOpacity()
		{
			return this.ScrollBarMaxOpacity != 255;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected virtual void ResetScrollBarMaxOpacity()
		{
			this.ScrollBarMaxOpacity = 255;
		}

		/// <summary>
		/// True if the scrollbar is permanently shown and the document is higher than the view.
		/// </summary>
		private bool VerticalScrollbarVisibilityCheck
		{
			get
			{
				// Only in the On mode does the scrollbar take width from rows, cursor and
				// separators. The faded modes draw over the content.
				if (this.ScrollbarAnimation == ScrollbarAnimationType.On)
				{
					return this.DocumentDimensions.Height > this.ViewDimensions.Height;
				}
				return false;
			}
		}
		#endregion
      
		#region SeparatorVisibility
		/// <summary>
		/// Manipulates the visibility for the separator line. 
		/// </summary>
		[Description("Gets or sets the option for the separator line visibility.")]
		[Browsable(true)]
		[Category("Separator")]
		public SeparatorVisibilityOption SeparatorVisibility
		{
			get
			{
				return separatorVisibility;
			}
			set
			{
				if (separatorVisibility != value) 
				{
					separatorVisibility = value;
					RefreshEntireForeground();
				}
			}
		}

		/// <summary>
		/// Determines if the SeparatorVisibility property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeSeparatorVisibility()
		{
			return !(SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow);
		}

		/// <summary>
		/// Resets the SeparatorVisibility property to its default value.
		/// </summary>
		protected virtual void ResetSeparatorVisibility()
		{
			this.SeparatorVisibility = SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
		}
		#endregion

		#region SeparatorEnabled
		/// <summary>
		/// Manipulates the visibility for the separator line. 
		/// </summary>
		[Category("Separator")]
		[Browsable(true)]
		[Description("Enables or disables separator lines.")]
		public bool SeparatorEnabled
		{
			get
			{
				return separatorEnabled;
			}
			set
			{
				separatorEnabled = value;
				RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Determines if the SeparatorEnabled property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeSeparatorEnabled()
		{
			// Serialized when false because true is the value set in InitializeInternals and
			// ResetSeparatorEnabled.
			return !(SeparatorEnabled);
		}

		/// <summary>
		/// Resets the SeparatorEnabled property to its default value.
		/// </summary>
		protected virtual void ResetSeparatorEnabled()
		{
			this.SeparatorEnabled = true;
		}
		#endregion
  
		#region SeparatorColor
		/// <summary>
		/// Manipulates the color of the separator line.
		/// </summary>
		[Category("Separator")]
		[Description("Gets or sets the separator line's color.")]
		[Browsable(true)]
		public Color SeparatorColor
		{
			get
			{
				return separatorColor;
			}
			set
			{
				separatorColor = value;
				RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Determines if the SeparatorColor property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeSeparatorColor()
		{
			return separatorColor != System.Drawing.Color.LightGray;
		}

		/// <summary>
		/// Resets the SeparatorColor property to its default value.
		/// </summary>
		protected virtual void ResetSeparatorColor()
		{
			this.SeparatorColor = System.Drawing.Color.LightGray;
		}
		#endregion

		#region ShowCursorOnFirstTouch
		/// <summary>
		/// Specifies if the cursor (Selection) should show when a user clicks on a (unselected) row
		/// </summary>
		[Browsable(true)]
		[Category("Behavior")]
		[Description("Specifies whether show the cursor on first touch or not.")]
		public bool ShowCursorOnFirstTouch
		{
			get
			{
				return this.showCursorOnFirstTouch;
			}
			set
			{
				if (this.showCursorOnFirstTouch != value)
				{
					this.showCursorOnFirstTouch = value;
					this.RefreshEntireForeground();
				}
			}
		}
		#endregion

		#region BackgroundImage
		/// <summary>
		/// Adds a background image. 
		/// </summary>
		/// <remarks> 
		/// The Background image must be of 24 bit depth.
		/// </remarks>
		/// <value>The file containing the new image. The default is null.</value>
		[Browsable(true)]
		[Category("Background")]
		[Description("Specifies the background image.")]
		public Bitmap BackgroundImage
		{
			get 
			{
				return this.backgroundImage;
			}

			set 
			{
				// The image is not copied, so the caller keeps ownership. Dispose on this control
				// does dispose it, though.
				this.backgroundImage = value;
				// The scaled cache is built from the old image and must be dropped so
				// DrawBackGround rebuilds it.
				if (this.m_CachedBackground != null)
				{
					this.m_CachedBackground.Dispose();
					this.m_CachedBackground = null;
				}

				InvalidateBackground();
			}
		}

        /// <summary>
        /// Determines if the property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
		protected virtual bool ShouldSerializeBackgroundImage()
		{
			return this.BackgroundImage != null;
		}

        /// <summary>
        /// Resets the BackgroundImage property to its default value.
		/// </summary>
		protected virtual void ResetBackgroundImage()
		{
			this.BackgroundImage = null;
		}
		#endregion

		#region Static BackgroundImage
		/// <summary>
		/// A background image shared by all TouchList instances; used when neither a BackgroundImage nor a gradient background is set.
		/// </summary>
		public static Bitmap StaticBackgroundImage;
		#endregion

		#region DataBinding
		/// <summary>
		/// Gets and sets the number of rows contained in the TouchList control.
		/// </summary>
		[Browsable(true),
		Category("Behavior"),
		Description("Gets or sets the number of rows.")]
		public int AllRowsCount
		{
			get
			{
				return this.m_AllRowsCount;
			}
			set
			{
				if (this.m_AllRowsCount != value)
				{
                    // A new count drops all cached rows, since they may not line up with the new
                    // count.
                    Rows = new Rows(this);

					this.m_AllRowsCount = value;

					this.RecalculateDocumentHeight();
				}
			}
		}

		/// <summary>
		/// Determines if the property should be serialized.
		/// </summary>
		/// <returns>Returns true if the AllRowsCount property should be serialized.</returns>
		protected virtual bool ShouldSerializeAllRowsCount()
		{
			return this.AllRowsCount > 0;
		}

		/// <summary>
		/// Gets or sets the data source to drive the TouchList control.
		/// </summary>
		[Browsable(false)]
		public object DataSource
		{
			get
			{
				return this._dataSource;
			}
			set
			{
				if (this._dataSource != value) 
				{
					this._dataSource = value;
					// true forces a repaint. The scroll position is reset after the height is
					// known.
					UpdateListManager(true);
					RecalculateDocumentHeight();
					// Setting OffsetY also triggers RefreshForeground.
					this.OffsetY = 0;
				}
			}
		}

		/// <summary>
		/// Called when you need to know if the object you passed should be serialized.
		/// </summary>
		/// <returns>True if the value should be serialized.</returns>
		protected virtual bool ShouldSerializeDataSource()
		{
			return this.DataSource != null;
		}

		/// <summary>
		/// Called when the PropertyGridView tries to reset the value.
		/// </summary>
		protected virtual void ResetDataSource()
		{
			this.DataSource = null;
		}


		/// <summary>
		/// Gets or sets a property or list the TouchList control is to display data for.
		/// </summary>
		/// <remarks>
		/// The DataMember property specifies a data source to a sub-list of a DataSource.
		/// </remarks>
		/// <value>The name of the DataMember object to bind to. The default is an empty string ("").</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Data")]
		[Description("Specifies a sub-list of DataSource, to display them.")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor", typeof(System.Drawing.Design.UITypeEditor))]
		[Browsable(false)]
        public string DataMember
		{
			get
			{
				return this._dataMember;
			}
			set
			{
				if (this._dataMember != value)
				{
					this._dataMember = value;
					this.UpdateListManager(true);
					RecalculateDocumentHeight();
				}
			}
		}

		/// <summary>
		/// Called when you need to know if the object you passed 
		/// should be serialized.
		/// </summary>
		/// <returns>True if the value should be serialized.</returns>
		protected virtual bool ShouldSerializeDataMember()
		{
			return (this.DataMember != null && this.DataMember.Length > 0 && this.DataMember != string.Empty);
		}

		/// <summary>
		/// Called when the PropertyGridView tries to reset the value.
		/// </summary>
		protected virtual void ResetDataMember()
		{
			this.DataMember = string.Empty;
		}


		/// <summary>
		/// Gets or sets the default property to be the value object of the selected row of the TouchList.
		/// </summary>
		[Category("Data")]
		[Description("Gets or sets the default property to be the value object of the selected row of the TouchList.")]
		[Browsable(false)]
		public String ValueMember
		{
			get
			{
				return this._valueMember;
			}
			set
			{
				if (this._valueMember != value) 
				{
					this._valueMember = value;
				}
			}
		}
		protected virtual bool ShouldSerializeValueMember()
		{
			return (this.ValueMember != null && this.ValueMember != string.Empty);
		}

		/// <summary>
		/// Gets or sets the default property to display for this TouchList control.
		/// </summary>
		[Browsable(false),
		Obsolete("Use ValueMember instead."),
		Description("Gets or sets the default property to display for this TouchList control."),
		Category("Data")]
		public String DisplayMember
		{
			get
			{
				return this._displayMember;
			}
			set
			{
				if (this._displayMember != value) 
				{
                    this._displayMember = value;
				}
			}
		}

		/// <summary>
		/// Determines if the DisplayMember property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeDisplayMember()
		{
			return (this.DisplayMember != null && this.DisplayMember.Length > 0);
		}

		/// <summary>
		/// Gets the currency manager used to control bound data.
		/// </summary>
		protected CurrencyManager DataManager
		{
			get 
			{
				return this._listManager;
			}
		}

		/// <summary>
		/// Raises the BindingContextChanged event.
		/// </summary>
		/// <param name="e">Control event args.</param>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			return;
		}

		#endregion

		#region RowStyles
        /// <summary>
        /// Contains defined ItemStyles
        /// </summary>
		[Description("ItemStylesCollection associated with the control.")]
		[Category("Row Styles")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual RowStyles RowStyles														
		{
			get
			{
				return this.rowStyles;
			}
		}



		#endregion

		#region ScrollbarColor
		/// <summary>
		/// Changes the color of the Scrollbar using a Color parameter.
		/// </summary>
        /// <value>BorderColor= ScrollBarColor recommended setings, but this is not a necessity</value>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Gets or sets the scrollbar's color.")]
		public Color ScrollBarColor
		{
			get 
			{
				// Color.Empty is reported only when no scrollbar exists, which InitializeInternals
				// prevents after construction.
				return (null != m_ScrollBar) ? m_ScrollBar.ScrollBarColor : Color.Empty;
			}
			set 
			{
				if (null != m_ScrollBar) 
				{
					m_ScrollBar.BorderColor = value;
					m_ScrollBar.ScrollBarColor = value;
					// Only the scrollbar strip is marked dirty, not the whole control.
					this.InvalidRegion.Union(this.VerticalScrollBarArea);
					this.RefreshForeground();
				}
			}
		}

		/// <summary>
		/// Changes the width of the Scrollbar.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Specifies the width of the scrollbar.")]
		public int ScrollBarWidth
		{
			get 
			{	
				return this.scrollBarWidth;
			}
			set
			{
				if (this.scrollBarWidth != value) 
				{
					this.scrollBarWidth = value;
					// Calls OnResize so the scroll area and buffers are recalculated for the new
					// width.
					this.OnResize(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Determines if the ScrollBarWidth property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeScrollBarWidth()
		{
			return this.ScrollBarWidth != scrollBarWidthDefault;
		}

		/// <summary>
		/// Resets the ScrollBarWidth property to its default value.
		/// </summary>
		protected virtual void ResetScrollBarWidth()
		{
			this.ScrollBarWidth = scrollBarWidthDefault;
		}
		#endregion

		#region ItemStyleScrollBarTrackLine
		/// <summary>
		/// The trackline color for a scrollable ItemStyle.
		/// </summary>
		/// <remarks>
		/// Sets the color of the scrollbar track line for scrollable ItemStyles.
		/// </remarks>
		[Description("Gets or sets the color of the scrollbar track line color for scrollable ItemStyles.")]
		[Category("Appearance")]
		[Browsable(true)]
		public Color ItemStyleScrollBarTrackLineColor
		{
			get 
			{
				return this.itemStyleScrollBarTrackLineColor;
			}
			set 
			{
				if (this.itemStyleScrollBarTrackLineColor != value) 
				{
					this.itemStyleScrollBarTrackLineColor = value;
				}
			}
		}

		/// <summary>
		/// Determines if the ItemStyleScrollBarTrackLineColor property should be serialized.
		/// </summary>
		protected virtual bool ShouldSerializeItemStyleScrollBarTrackLineColor()
		{
			return !ItemStyleScrollBarTrackLineColor.Equals(itemStyleScrollBarTrackLineColorDefault);
		}

        /// <summary>
        /// Resets the ItemStyleScrollBarTrackLineColor property to its default value.
        /// </summary>
		protected virtual void ResetItemStyleScrollBarTrackLineColor()
		{
			this.ItemStyleScrollBarTrackLineColor = itemStyleScrollBarTrackLineColorDefault;
		}
		#endregion

		#region SelectedIndex
		/// <summary>
		/// Returns the index of selected position. 
		/// </summary> 
		/// <remarks>
		/// If the returned value is -1, the nothing is selected.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SelectedIndex
		{
			get
			{
				return this._selectedIndex;
			}
			set
			{
				if (this._selectedIndex != value)
				{
					// Clearing the selection still goes through SelectedIndexChanging and can be
					// canceled.
					if (value == -1)
					{
						IndexEventArgs args = new IndexEventArgs(this._selectedIndex, value);
						OnSelectedIndexChanging(args);
						if (!args.Cancel)
						{
							// When the row keeps its height in both styles, only that row is
							// repainted. Otherwise all rows below move, so everything is
							// invalidated.
							if (this.GetRowSelHeight(this._selectedIndex, true) == this.GetRowSelHeight(_selectedIndex,false))
							{
								Rectangle invArea = this.GetRectangleByRowPosition(this._selectedIndex);
								if (!invArea.IsEmpty)
								{
									// if the selection indicators are configured, we have to invalidate the borders too
									if (this.SeparatorEnabled && (this.SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow) 
										&& (this.SeparatorWidth > 0))
									{
										// With separators hidden around the selected row, the line
										// above it reappears when it is deselected, so the area
										// grows upward by the separator width, rounded up.
										invArea.Y = invArea.Y - (int)Math.Ceiling(this.SeparatorWidth);
										invArea.Height = invArea.Height + (int)Math.Ceiling(this.SeparatorWidth);
									}

									InvalidRegion.Union(invArea);
								}
							}
							else
							{
								InvalidateEntireArea();
							}

							_selectedIndex = -1;
							// -1 marks MaxTopRowIdx as stale, because heights depend on which row
							// is selected.
							this.MaxTopRowIdx = -1;
							RecalculateDocumentHeight();

							// The keyboard path sets internalSelectedIndexChanging and repaints
							// once after EnsureVisible, avoiding two repaints.
							if (this.internalSelectedIndexChanging == false)
							{
								RefreshForeground();
							}
						}									
					}
					else
					{
						// GetRow gathers the row if it is not cached. It returns null for indexes
						// outside 0 to AllRowsCount-1, which throws below.
						Row row = this.GetRow(value);
                        if (row != null)
						{
							// A row that is not selectable leaves the selection unchanged without
							// raising any event.
							if (row.IsSelectable)
							{
								IndexEventArgs args = new IndexEventArgs(this._selectedIndex, value);
								OnSelectedIndexChanging(args);
								if (!args.Cancel)
								{
									int oldSelIdx = this._selectedIndex;
									// The field is set before syncing so that the PositionChanged
									// callback sees equal indexes and does nothing.
									_selectedIndex = value;
									this.SyncingBeamInBeam();
									this.MaxTopRowIdx = -1;
									RecalculateDocumentHeight();
	
									int oldSelSelHeight = this.GetRowSelHeight(oldSelIdx, true);
									int oldNormHeight = this.GetRowSelHeight(oldSelIdx, false);
									int newSelSelHeight = this.GetRowSelHeight(_selectedIndex, true);
									int newSelNormHeight = this.GetRowSelHeight(_selectedIndex, false);

									// Partial repaint only when all four heights match, so no row
									// shifts vertically.
									if (oldSelSelHeight == oldNormHeight && 
										oldSelSelHeight == newSelSelHeight && 
										oldSelSelHeight == newSelNormHeight)
									{
										Rectangle invArea = GetRectangleByRowPosition(oldSelIdx);
										if (!invArea.IsEmpty)
										{
											if (this.SeparatorEnabled && (this.SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow) 
												&& (this.SeparatorWidth > 0))
											{
												invArea.Y = invArea.Y - (int)Math.Ceiling(this.SeparatorWidth);
												invArea.Height = invArea.Height + (int)Math.Ceiling(this.SeparatorWidth);
											}

											InvalidRegion.Union(invArea);
										}
										invArea = GetRectangleByRowPosition(_selectedIndex);
										if (!invArea.IsEmpty)
										{
											if (this.SeparatorEnabled && (this.SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow) 
												&& (this.SeparatorWidth > 0))
											{
												invArea.Y = invArea.Y - (int)Math.Ceiling(this.SeparatorWidth);
												invArea.Height = invArea.Height + (int)Math.Ceiling(this.SeparatorWidth);
											}
											InvalidRegion.Union(invArea);
										}
									}
									else
									{
										InvalidateEntireArea();
									}
									EnsureVisible(_selectedIndex, false, SelectionType.ByDeveloper);
								}
							}

							if (this.internalSelectedIndexChanging == false)
							{
								this.RefreshForeground();
							}
						}
						else 
						{
							throw new System.ArgumentOutOfRangeException("SelectedIndex", "Invalid SelectedIndex=" + value.ToString());
						}

					}
				}
			}
		}

		/// <summary>
		/// The SelectedIndex property is never serialized.
		/// </summary>
		protected bool ShouldSerializeSelectedIndex()
		{
			return false;
		}
		#endregion

		#region ReloadData
        /// <summary>
        /// Reloads all rows (cells) including their content in the TouchList control.
        /// </summary>
        /// <remarks>
        /// This method just enforce fetching the data again to the control. This method won't clear the
        /// rows dimensions or RowStyles, won't scroll up or reset the entire content.
        /// </remarks>
		public void ReloadData()
		{
			// Clearing the Rows collection is expected to change the count, so the count is saved
			// and put back to keep the document size.
			int currentCount = this.m_AllRowsCount;
            this.Rows.Clear();
            m_AllRowsCount = currentCount;
            RefreshEntireForeground();
		}

        /// <summary>
        /// Reloads whole data of the Control
        /// </summary>
        /// <remarks>
        /// This method enforce fetching the data again to the control and clear all rows (cells).
        /// </remarks>
        /// <param name="aDirection">if left or right is selected: the changes will be animated, otherwise just instantly changed</param>
        public void ReloadData(AnimationDirection aDirection)
        {
            if (aDirection == AnimationDirection.None) 
			{
				this.ReloadData();
			} 
			else 
			{
				int currentCount = this.m_AllRowsCount;
                this.Rows.Clear();
				m_AllRowsCount = currentCount;
				this.JumpToTheTop();
				DrawNowAndAnimate(aDirection);
			}
		}

        /// <summary>
        /// Reloads all rows including row styles, AllItemsCount, columns (cells) and their content in the TouchList control.
        /// </summary>
        /// <remarks>
        /// This method enforce fetching the data again to the control. By each method call all 
        /// Row informations (the control scrolls up to the top, set the RowStyles and ItemStyles new,
        /// clears itself from all its values, if this method is not used with the propper parameters) 
        /// are deleted and removed from TouchList control. 
        /// The Rows count is obtained through Rows count of the Rows (count) collection or remains empty.
        /// </remarks>
        /// <param name="aDirection">if left or right is selected: the changes will be animated, otherwise just instantly changed</param>
        /// <param name="aRows">Exchange the Rows collection for showing new Rows data and its content.
        /// The current Rows collection will be abandoned.
        /// </param>
		public void ReloadData(AnimationDirection aDirection, Rows aRows)
		{
            // ReferenceEquals prevents clearing the very collection that is about to be reused.
            if (!object.ReferenceEquals(Rows, aRows)) // if it's really another Rows collection
            {
                this.Rows.Clear();
                Rows = aRows;
            }

            // The count comes from the given collection, so those rows are drawn without
            // gathering.
            this.m_AllRowsCount = aRows.Count;
            this.JumpToTheTop();
            DrawNowAndAnimate(aDirection);
        }

        /// <summary>
        /// Reloads whole data of the TouchList control.
        /// </summary>
        /// <remarks>
        /// This method enforce fetching the data again to the control and clear all rows (cells). By each method call all 
        /// Row informations (the control scrolls up to the top, clears itself from all its values, if this method is not 
        /// used with the propper parameters) are deleted and removed from TouchList control.
        /// The Rows count is obtained through Rows count of the Rows.
        /// </remarks>
        /// <param name="aDirection">if left or right is selected: the changes will be animated, otherwise just instantly changed</param>
        /// <param name="aDataSource">Set the new DataSource when calling this method.</param>
        public void ReloadData(AnimationDirection aDirection, object aDataSource)
		{
            this.SetDataSourceWithoutRefresh(aDataSource);
            this.Rows.Clear();
            // Uses the property so a changed count rebuilds Rows and the document height.
            this.AllRowsCount = DataManager.Count;     
            this.JumpToTheTop();
            DrawNowAndAnimate(aDirection);
		}

        /// <summary>
        /// Reloads whole data of the TouchList control.
        /// </summary>
        /// <remarks>
		/// This method enforce fetching the data again to the control and clear all rows (cells). By each method call all 
        /// Row informations (the control scrolls up to the top, clears itself from all its values, if this method is not 
        /// used with the propper parameters) are deleted and removed from TouchList control.
        /// The Rows count is obtained through Rows count of the Rows.
        /// </remarks>
        /// <param name="aDirection">if left or right is selected: the changes will be animated, otherwise just instantly changed</param>
        /// <param name="aDataSource">Set the new DataSource when calling this method.</param>
        /// <param name="aDataMember">Set the new DataMember when calling this method.</param>
        public void ReloadData(AnimationDirection aDirection, object aDataSource, string aDataMember)
        {
            this.SetDataSourceWithoutRefresh(aDataSource, aDataMember);
            this.Rows.Clear();
            this.AllRowsCount = DataManager.Count;
            this.JumpToTheTop();
            DrawNowAndAnimate(aDirection);
        }

        /// <summary>
        /// Clears the rows, scrolls to the top and redraws the control.
        /// </summary>
		public void UpdateControl()
		{
			int currentCount = this.m_AllRowsCount;
			this.Rows.Clear();
			m_AllRowsCount = currentCount;

			this.JumpToTheTop();
			this.RefreshEntireForeground();
		}
		#endregion

		#region JumpToTheTop
		/// <summary>
		/// Sets the scrollposition to the top canceling any scrolling.
		/// </summary>
		/// <param name="aRefreshRequired">Flag, to set if the control should refresh after resetting its scrollposition.</param>
		public void JumpToTheTop(bool aRefreshRequired)
		{
			this.JumpToTheTop();

			if (aRefreshRequired)
			{
				this.RefreshEntireForeground();
			}
		}
		#endregion

		#region EnsureVisible
		/// <summary>
		/// Makes sure that the row is visible and scrolls to it if it isn't visible
		/// </summary>
		/// <remarks>
		/// Method used to show an row of current interst.
		/// </remarks>
		/// <param name="anIndex">Row index to be shown</param>
		public void EnsureVisible(int anIndex)
		{
			this.EnsureVisible(anIndex, true, SelectionType.ByDeveloper);
		}

		/// <summary>
		/// Makes sure that the row is visible and scrolls to it if it isn't visible
		/// </summary>
		/// <remarks>
		/// Method used to show an row of current interst.
		/// </remarks>
		/// <param name="anIndex">Row index to be shown</param>
		/// <param name="refreshRequired">Flag, to set if the control should refresh after resetting its scrollposition.</param>
		/// <param name="aSelectionCause">The <code>SelectionType</code> that caused the <code>EnsureVisible</code> request.</param>
		internal void EnsureVisible(int anIndex, bool refreshRequired, SelectionType aSelectionCause)
		{			
			// Nothing to scroll for a negative index or an empty list, but the caller may still
			// want a repaint.
			if (anIndex < 0 || (Rows.Count == 0 && this.AllRowsCount == 0))
			{
				if (refreshRequired)
				{
					this.RefreshEntireForeground();
				}
				return;
			}

			bool shouldScroll = false;

			int y = 0;
			// Sums the heights of the rows above. For example, rows of 20, 24 and 20 put index 3
			// at y = 64.
			for (int i = 0; i < anIndex; i++)
			{
				y += this.GetRowHeight(i);
			}

			if (y < OffsetY)
			{
				// Writes the field, not the property, so nothing is repainted until
				// refreshRequired decides.
				offsetY = y;
				shouldScroll = true;
			}
			else
			{
				int selectedHeight = this.GetRowHeight(anIndex);
				if (y + selectedHeight > OffsetY + ViewDimensions.Height)
				{
					// Aligns the row's bottom edge with the view's bottom. For example, y=200,
					// height 40, view 180 gives offset 60.
					offsetY = y + selectedHeight - ViewDimensions.Height;
					shouldScroll = true;
				}
			}
			if (shouldScroll)
			{
				if (refreshRequired)
				{
					this.RefreshForeground();
				}
			}			
		}
		#endregion

		#region GetRowIndexAtPoint
		/// <summary>
		/// Enables the programmer to retrieve the index number for the row at a specified points coordinates (relative to the TouchList top-left corner)
		/// </summary>
		/// <param name="aX">Specifies the x cordinate of a point in the TouchList.</param>
		/// <param name="aY">Specifies the y cordinate of a point in the TouchList.</param>
		/// <returns>the index number for the row item at the specified location</returns>
		public int GetRowIndexAtPoint(int aX, int aY)
		{
			int rowBoundsTop;
			return GetRowPositionAtPoint(aX, aY, out rowBoundsTop);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Called to initialize internal state of the TouchList.
		/// </summary>
		private void InitializeInternals()
		{
            // Suppresses the RowStyles.Changed refresh while the designer code fills the styles.
            // EndInit turns it back on.
            this.disableRefreshOnRowStyleChange = true;

            this.cursorGradientBackground = new InkColor();
			this.cursorGradientBackground.SetDefaultValues(
				Color.FromArgb(177, 216, 233), 
				Color.FromArgb(57, 99, 175), 
				Color.FromArgb(0, 64, 128), 
				Color.FromArgb(57, 99, 175));
			this.cursorGradientBackground.PropertyChanged += new PropertyChangedEventHandler(OncursorGradientBackgroundChanged);

			// initialize the Rows
			this._rows = new Rows(this);

			this.borderColor = this.borderColorDefault;
            this.itemStyleScrollBarTrackLineColor = this.itemStyleScrollBarTrackLineColorDefault;

			// scrollbar initialization:
			this.m_ScrollBar = new VerticalIndicatorScrollBar(this, this);
			// MaxOpacity is set before Opacity so the start opacity below can use it as the upper
			// value.
			this.m_ScrollBar.MaxOpacity = this.ScrollBarMaxOpacity;
			if (this.ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
			{
				this.m_ScrollBar.Opacity = 0;
			}
			if (this.ScrollbarAnimation == ScrollbarAnimationType.On)
			{
				this.m_ScrollBar.Opacity = this.m_ScrollBar.MaxOpacity;
			}


			// timer to slide selection with keyboard
			this.m_RefreshTimer = new Timer();
			// 0x64 is 100 ms, the repeat rate once a key is held. OnKeyDown sets a longer first
			// delay.
			this.m_RefreshTimer.Interval = 0x64;
			this.m_RefreshTimer.Tick += new EventHandler(this.OnChangeSelectionViaKeyboard);

			OffsetX = 0;
			OffsetY = 0;
            this.DocumentDimensions = new Size(0, 0);

			this.SeparatorEnabled = true;
			// Goes through the property so the initial value also triggers a full foreground
			// refresh.
			this.SeparatorWidth = 0x1;
		}

		private int Transform_Height(int size)
		{
            // The result is truncated. For example, a size of 20 with a factor of 1.5 gives 30,
            // and 21 gives 31.
            return (int)(size * HardwareParameters.ScaleFactor.ScaleDimensions.Height);
		}

		private int Transform_Width(int size)
		{
            return (int)(size * HardwareParameters.ScaleFactor.ScaleDimensions.Width);
		}


		/// <summary>
		/// Generates a default style ItemStyles on binding.
		/// </summary>
		private void AddDefaultControlStyle()
		{
            // Default styles are only created when the user defined none.
            if (RowStyles.Count > 0)
            {
                return;
            }

			if (this.DataSource != null && this.DataManager != null) 
			{
                if (this.RowStyles == null || this.RowStyles.Count < 1)
				{
					PropertyDescriptorCollection col = DataManager.GetItemProperties();
					// Uses the current item's type. An empty bound list has no Current, so the
					// list's item type is used instead.
					Type dataItemType = DataManager.Position >= 0 ? DataManager.Current.GetType() : ListBindingHelper.GetListItemType(DataManager.List);
					
					// The new styles are added at indexes 0 and 1, which these defaults must point
					// to.
					Row.DefaultNormalRowStyle = 0;
					Row.DefaultSelectedRowStyle = 1;

					int rowHeight;

					// Scalar items and single-property items get one line. Otherwise one line per
					// property, plus padding above and below. For example, 3 properties at scale 1
					// give 20*3 + 2*2 = 64.
					if (dataItemType.IsPrimitive || col.Count < 2)
					{
						rowHeight = this.Transform_Height(this.defRowHeight) + 2*(this.Transform_Height(this.defRowHeightPadding));
					}
					else
					{
						rowHeight = this.Transform_Height(this.defRowHeight) * col.Count + 2*(this.Transform_Height(this.defRowHeightPadding));
					}				

					normalRowStyle = new RowStyle();
					selectedRowStyle = new RowStyle();

					normalRowStyle.Name = "Default Normal Row Style";
					normalRowStyle.ShowCursorInDesigner = false;
					normalRowStyle.RowHeight = rowHeight;

					selectedRowStyle.Name = "Default Selected Row Style";
					selectedRowStyle.ShowCursorInDesigner = true;
					selectedRowStyle.RowHeight = rowHeight;

					this.RowStyles.Add(normalRowStyle);
					this.RowStyles.Add(selectedRowStyle);

                    int rowPositionScaler = 0;
               
					// One item style per bindable property, stacked vertically, with booleans
					// drawn as check boxes.
					if (col.Count > 0 && !IsPrimitiveType(dataItemType))
					{
                        // define one ItemStyle per property
                        ItemStyle normalIStyle;
                        ItemStyle selectedIStyle;
						foreach (System.ComponentModel.PropertyDescriptor prop in col)
						{
                            if (prop.PropertyType == typeof(bool))
                            {
                                normalIStyle = new ItemStyleCheckBox();
                                selectedIStyle = new ItemStyleCheckBox();
                            }
                            else
                            {
                                normalIStyle = new ItemStyleText();
                                selectedIStyle = new ItemStyleText();
                            }
							normalIStyle.Name = prop.Name;
                            normalIStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
							normalIStyle.DisplayMember = prop.Name;

							// Each item spans the width minus side padding and sits one line below
							// the previous one.
							normalIStyle.Bounds = new System.Drawing.Rectangle(
								Transform_Width(this.defTextFieldPadding), 
								Transform_Height(this.defRowHeightPadding) + rowPositionScaler * Transform_Height(this.defRowHeight),
								base.Width - 2*(Transform_Width(this.defTextFieldPadding)),
								Transform_Height(this.defRowHeight));
							normalIStyle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

                            normalRowStyle.ItemStyles.Add(normalIStyle);

							selectedIStyle.Name = prop.Name;
							selectedIStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
							selectedIStyle.DisplayMember = prop.Name;

							selectedIStyle.Bounds = new Rectangle( 
								Transform_Width(this.defTextFieldPadding), 
								Transform_Height(this.defRowHeightPadding) + rowPositionScaler * Transform_Height(this.defRowHeight),
								base.Width - 2*(Transform_Width(this.defTextFieldPadding)),
								Transform_Height(this.defRowHeight));
							selectedIStyle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

							selectedRowStyle.ItemStyles.Add(selectedIStyle);
							rowPositionScaler++;
						}
					}
					else
					{
                        // The item itself is displayed. No DisplayMember is set, so
                        // GatheringItemWithoutEventHooking puts the whole object into Data.
                        ItemStyle normalIStyle;
                        ItemStyle selectedIStyle;
                        if (dataItemType.Equals(typeof(bool)))
                        {
                            normalIStyle = new ItemStyleCheckBox();
                            selectedIStyle = new ItemStyleCheckBox();
                        }
                        else
                        {
                            normalIStyle = new ItemStyleText();
                            selectedIStyle = new ItemStyleText();
                        }
						normalIStyle.Name = "SelfReferencedText in " + dataItemType.ToString();
                        normalIStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;

						normalIStyle.Bounds = new System.Drawing.Rectangle(
							Transform_Width(this.defTextFieldPadding),
							Transform_Height(this.defRowHeightPadding) + rowPositionScaler * Transform_Height(this.defRowHeight),
							base.Width - 2*(this.Transform_Width(this.defTextFieldPadding)),
							this.Transform_Height(this.defRowHeight));
						normalIStyle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

                        normalRowStyle.ItemStyles.Add(normalIStyle);

						selectedIStyle.Name = "SelfReferencedText in " + dataItemType.ToString();
                        selectedIStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;

						selectedIStyle.Bounds = new System.Drawing.Rectangle(
							Transform_Width(this.defTextFieldPadding),
							Transform_Height(this.defRowHeightPadding) + rowPositionScaler * Transform_Height(this.defRowHeight),
							base.Width - 2*(Transform_Width(defTextFieldPadding)),
							this.Transform_Height(this.defRowHeight));
						selectedIStyle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

                        selectedRowStyle.ItemStyles.Add(selectedIStyle);

						rowPositionScaler++;
					}
				}
			}
		}

		private bool IsPrimitiveType(Type t)
		{
			// Strings and decimals count as scalar values here although Type.IsPrimitive excludes
			// them.
			return (t.IsPrimitive || t == typeof(string) || t == typeof(decimal));
		}

		/// <summary>
		/// The region of the control that has to be redrawn.
		/// </summary>
		internal Region InvalidRegion
		{
			get
			{
				if (this._invalidRegion == null)
				{
					this._invalidRegion = new Region();
				}
				
				return this._invalidRegion;
			}
		}

        /// <summary>
        /// Is partial painting possible.
        /// </summary>
		protected virtual bool IsPartialRedrawPossible
		{
			get
			{
				// Partial redraw requires an opaque background that looks the same when shifted
				// vertically: a plain color or a left-to-right gradient, without an image.
				return !this.IsDesignMode && this.BackgroundOpacity == 255 &&
					this.BackgroundImage == null &&
					((this.UseGradientBackground && this.BackgroundFillDirection == GradientFill.FillDirection.LeftToRight) || !this.UseGradientBackground);
			}
		}
		#endregion

		#region protected stuff

		internal void InvalidateBackground()
		{
			ForceRefresh();
		}

		internal void InvalidateEntireArea()
		{
			// Union with the full client area. Draw then repaints everything and empties the
			// region.
			this.InvalidRegion.Union(base.ClientRectangle);
		}

		/// <summary>
		/// Draws the background within the GetGraphics when invalidated.
		/// </summary>
		/// <param name="grfxBack"></param>
		protected override void DrawBackGround(Graphics grfxBack)
		{
			this.DrawBackGround(grfxBack, base.ClientRectangle);
		}

		/// <summary>
		/// Blends the foreground to the background image.
		/// </summary>
		/// <param name="invalidArea">The area of the blending</param>
		protected virtual void BlendFgWithBg(Rectangle invalidArea)
		{
			if (this.m_BmpControlBitmap == null)
			{
				// On the first call the whole background is cloned and the foreground is blended
				// over it. Later calls copy only the invalid area back first.
				this.m_BmpControlBitmap = this.m_BmpBackground.Clone() as Bitmap;
				this.gfxControl = Graphics.FromImage(m_BmpControlBitmap);
				BmGraphics.DrawAlpha(this.gfxControl, this.m_BmpForeground, this.Opacity, 0, 0);
			}
			else
			{
				this.gfxControl.DrawImage(this.m_BmpBackground, invalidArea, invalidArea, GraphicsUnit.Pixel);
				BmGraphics.DrawAlpha(this.gfxControl, this.m_BmpForeground, this.Opacity, 0, 0);
			}
		
		}


		#endregion

		#region public stuff
		/// <summary>
		/// Perform a refresh of the display. This means that all visible row items should be recreated
		/// using the GetItem logic in the GetRow method
		/// </summary>
		public override void Refresh()									
		{
            RecalculateDocumentHeight();
			InvalidateEntireArea();
			RedrawForeground();
			base.Refresh();
		}

		/// <summary>
		/// Forces the refresh of the complete TouchList.
		/// </summary>
		/// <remarks>
		/// The difference between ForceRefresh and Refresh is that the background
		/// will be drawed again. With Refresh the cached background image will be used.
		/// </remarks>
		public void ForceRefresh()
		{
			RecalculateDocumentHeight();
			this.InvalidateEntireArea();
			// Unlike Refresh, this rebuilds the background bitmap as well.
			this.RedrawBackground();
			base.Refresh();
		}

		internal void RefreshForeground()
		{
			base.RedrawForeground();
			base.Refresh();
		}

		internal void RefreshEntireForeground()
		{
			this.InvalidateEntireArea();
			this.RefreshForeground();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Shows if refresh should be done on row style change of the TouchList
		/// </summary>
		/// <remarks>
		/// By doing changes on the row style which shouldn't be shown instantly. So no refresh on the row style changes should be processed
		/// 
		/// Afterwards set this property back to false and invalidate the control to repaint it.
		/// 
		///		<example>
		/// Standard case will work:
		///		<code>
		///		touchList1.DisableRefreshOnRowStyleChange = true;
		///        do changes to RowStyles collection
		///		touchList1.DisableRefreshOnRowStyleChange = false;
		///		touchList1.Refresh();
		///		</code>
		///		</example>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisableRefreshOnRowStyleChange
		{
			get
			{
				return this.disableRefreshOnRowStyleChange;
			}
			set
			{
				this.disableRefreshOnRowStyleChange = value;
			}
		}

		/// <summary>
		/// The DisableRefreshOnRowStyleChange property is never serialized.
		/// </summary>
		protected virtual bool ShouldSerializeDisableRefreshOnRowStyleChange()
		{
			return false;
		}

		/// <summary>
		/// Gets and sets the ShowDataInDesigner.
		/// </summary>
		/// <remarks>
		/// Set this property to true when you would like to see your touchlist with
		/// your (real) content in the designer. Otherwise (without this setting) 
		/// you will see only an example of your list. Please notice, that the 
		/// best view on your TouchList environment comes directly when you run the project.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowDataInDesigner
		{
			get
			{
				return dataInDesigner;
			}
			set
			{
				dataInDesigner = value;
			}
		}
		#endregion

		#region GatheringRow
		/// <summary>
		/// Fills the Items collection of a Row according to the definition of the corresponding RowStyle.
		/// </summary>
		/// <param name="rowIndex">The Row index of the Row to be refreshed.</param>
		/// <returns>The completely initialized Row.</returns>
		internal Row GatheringRow(int rowIndex)
		{
			// Returns null past the row count, and in the designer unless ShowDataInDesigner is
			// set, so designer previews never call data sources.
			if ((rowIndex >= AllRowsCount) || (this.IsDesignMode && !this.ShowDataInDesigner))
			{
				return null;
			}

			Row row = new Row();

			// Missing rows up to rowIndex are filled with empty placeholders, so index and
			// position stay aligned.
			if (rowIndex >= this.Rows.Count)
			{
				for(int i = this.Rows.Count; i <= rowIndex; i++) 
				{
					row = new Row();
					this.Rows.AddEmptyRow(row);
				}
			}
			else
			{
				row = this.Rows[rowIndex];
			}

			if (rowIndex == this.SelectedIndex)
			{
				int absSelRowStyle = row.SelectedRowStyle;
                if (this.RowStyles == null || RowStyles.Count == 0)
                {
                    return null;
                }

				// A selected style index past the end falls back to style 0 instead of failing.
				if (absSelRowStyle >= this.RowStyles.Count)
				{
					absSelRowStyle = 0;
				}

				int styleCount = this.RowStyles[absSelRowStyle].ItemStyles.Count;
				for(int itemCount=0; itemCount < styleCount; itemCount++)
				{
					RowItem item; 
					ItemStyle style = this.RowStyles[absSelRowStyle].ItemStyles[itemCount];

					GatheringItem(out item, rowIndex, style, true);

					// A missing item is reported in a message box and then thrown, because drawing
					// would fail later without it.
					if (item == null)
					{
                        if (style != null && style.Name != null && style.Name.Length > 0)
						{
							MessageBox.Show("The RowItem for Item Style '" + style.Name + "' had no default value. Please overwrite the GatheringItem method with valid return value.", 
								"Exception", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
							throw new ArgumentNullException("The rowItem for Item Style " + style.Name + "' had no default value. Please overwrite the GatheringItem method with valid return value.");
						}
						else 
						{
							MessageBox.Show("The RowItem for Item Style " + style.ToString() + "' had no default value. Please overwrite the GatheringItem method with valid return value.", 
								"Exception", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
							throw new ArgumentNullException("The RowItem for Item Style " + style.ToString() + "' had no default value. Please overwrite the GatheringItem method with valid return value.");
						}
					}
									
					// add the rowItem to the row.Items collection for this rowstyle. It's not added when GatheringItem returns null.
					if (style is ItemStyleRectangle || style is ItemStyleLabel)
					{
						if (!row.Items.ContainsKey(style.Name))
						{
							row.Items.Add(style.Name, item);
						}
					}
					else 
					{
						if (row.Items.ContainsKey(style.Name)) 
						{
							throw new System.ArgumentException("You're trying to add the same RowItem to the Row.Items collection more then one time on the itemStyle='" + style.Name + "'.");
						}
						else
						{
							row.Items.Add(style.Name, item);
						}
					}
				}
			}
			else
			{
				int absRowStyle = row.NormalRowStyle;

				// A normal style index past the end leaves the row ungathered and returns null.
				if (absRowStyle >= this.RowStyles.Count)
				{
					return null; 
				}

				int styleCount = this.RowStyles[absRowStyle].ItemStyles.Count;
				for(int itemCount=0; itemCount < styleCount; itemCount++)
				{
					RowItem item; 
					ItemStyle style = this.RowStyles[absRowStyle].ItemStyles[itemCount];

					GatheringItem(out item, rowIndex, style, false);

					if (item == null)
					{
                        if (style != null && style.Name != null && style.Name.Length > 0)
						{
							MessageBox.Show("The RowItem for Item Style '" + style.Name + "' had no default value. Please overwrite the GatheringItem method with valid return value.", 
								"Exception", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
							throw new ArgumentNullException("The rowItem for Item Style " + style.Name + "' had no default value. Please overwrite the GatheringItem method with valid return value.");
						}
						else 
						{
							MessageBox.Show("The RowItem for Item Style " + style.ToString() + "' had no default value. Please overwrite the GatheringItem method with valid return value.", 
								"Exception", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
							throw new ArgumentNullException("The RowItem for Item Style " + style.ToString() + "' had no default value. Please overwrite the GatheringItem method with valid return value.");
						}
					}
				
					// add the rowItem to the row.Items collection for this rowstyle
					if (style is ItemStyleRectangle || style is ItemStyleLabel)
					{
						if (!row.Items.ContainsKey(style.Name)) 
						{
							row.Items.Add(style.Name, item);
						}
					} 
					else 
					{
						if (row.Items.ContainsKey(style.Name)) 
						{
							throw new System.ArgumentException("You're trying to add the same RowItem to the Row.Items collection more then one time on the itemStyle='" + style.Name + "'.");
						} 
						else 
						{
							row.Items.Add(style.Name, item);
						}
					}
				}
			}
			return row;
		}

		/// <summary>
		/// Removes the event handlers for the RowItems.Data changes.
		/// </summary>
		/// <param name="row">The row whose RowItems should be disconnected.</param>
		internal void DisableEventHandlers(Row row)
		{
			System.Collections.Generic.Dictionary<string, RowItem>.ValueCollection names = row.Items.Values;
            foreach (RowItem rowItem in names)
            {
                if (rowItem != null)
                {
                    rowItem.PropertyChanged -= new PropertyChangedEventHandler(OnRowItemDataChanged);
                }
            }
		}

		/// <summary>
		/// Tries to get a RowItem and connects the event handler to its data that is updating the DataManager. 
		/// </summary>
		/// <param name="item">The data which should be updated when the RowItem was updated. If the item could not be created the Data property of the RowItem will be null.</param>
		/// <param name="sourceIndex">The index of the row in the DataSource where the source data may be found.</param>
		/// <param name="imIstyle">The ItemStyle of that RowItem (that is needed to identify the Row and the property of the data source).</param>
		/// <param name="selected">is the RowItem for a selected row or not?</param>
		internal void GatheringItem(out RowItem item, int sourceIndex, ItemStyle imIstyle, bool selected)
        {
			GatheringItemWithoutEventHooking(out item, sourceIndex, imIstyle, selected);

			if (item == null)
			{
				return;
			}

			// Hooked so that edits to Data write back to the bound source. DisableEventHandlers
			// removes the same handler.
			item.PropertyChanged += new PropertyChangedEventHandler(OnRowItemDataChanged);
		}

		/// <summary>
		/// Is called directly after a RowItem->data value was changed.
		/// Updates the source value of the DataManager.
		/// </summary>
		void OnRowItemDataChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Data")
			{
				RowItem item = sender as RowItem;
				int rowIndex = -1;
				string item_displayMember = string.Empty;

				// Scans every cached row for the sender. This cost grows with the number of cached
				// rows and items.
				foreach (Row row in this.Rows)
				{
					foreach (KeyValuePair<string, RowItem> valuePair in row.Items)
					{
						if (valuePair.Value == item)
						{
							rowIndex = this.Rows.IndexOf(row);
							// The item's style name is looked up in the style that applies now,
							// selected or normal, to find its DisplayMember.
							RowStyle rowStyle = rowIndex == this.SelectedIndex ? this.RowStyles[row.SelectedRowStyle] : this.RowStyles[row.NormalRowStyle];
							foreach (ItemStyle itemstyle in rowStyle.ItemStyles)
							{
								if (itemstyle.Name == valuePair.Key)
								{
									item_displayMember = itemstyle.DisplayMember;
								}
							}
						}
					}
				}

				// if datasourced save changes
				if (0 <= rowIndex && DataManager != null &&
					DataManager.List != null && DataManager.List.Count > rowIndex)
				{
					// With a DisplayMember, only that property of the source object is set.
					// Without one, the list element itself is replaced.
					if (!string.IsNullOrEmpty(item_displayMember))
					{
						object row = DataManager.List[rowIndex];
						PropertyDescriptorCollection desc = DataManager.GetItemProperties();
						PropertyDescriptor prop = desc.Find(item_displayMember, false);
						prop.SetValue(row, item.Data);
					}
					else
					{
						DataManager.List[rowIndex] = item.Data;
					}
				}
			}
			// Repaints on any property change of the item, not only Data.
			this.RefreshEntireForeground();
		}

		/// <summary>
		/// Returns the index of the row that holds the given RowItem for the given ItemStyle, or -1.
		/// </summary>
		private int GetRowIndexOfRowItem(RowItem rowItem, ItemStyle itemStyle)
		{
			int rowCount = this.Rows.Count;
			for (int i = 0; i < rowCount; i++)
			{
				// Compares by reference, so two rows holding equal data still resolve to the right
				// row.
				if (this.Rows[i].Items.ContainsKey(itemStyle.Name) && object.ReferenceEquals(rowItem, this.Rows[i].Items[itemStyle.Name]))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Tries to get a RowItem without connecting the event handler to its data that is updating the DataManager. 
		/// </summary>
		/// <param name="item">The new created RowItem</param>
		/// <param name="sourceIndex">The index of the row in the DataSource where the source data may be found.</param>
		/// <param name="selected">True if the RowItem is for a selected row, otherwise false</param>
		/// <param name="imIstyle">The ItemStyle of that RowItem (that is needed to identify the Row and the property of the data source).</param>
		internal void GatheringItemWithoutEventHooking(out RowItem item, int sourceIndex, ItemStyle imIstyle, bool selected)
		{
			item = new RowItem();

			// A data source gives the items of the styles that name a member (of every style when
			// no GatheringItemEvent handler is set); the event the others, then GatheringManager.
			if (this.DataSource != null && (!string.IsNullOrEmpty(imIstyle.DisplayMember) || GatheringItemEventDelegate == null))
			{
				if (imIstyle.DisplayMember != null && imIstyle.DisplayMember.Length > 0)
				{
					RowItem displayItem;
					this.GatheringItem(out displayItem, sourceIndex, imIstyle.DisplayMember);
					item = displayItem;
				}
				else
				{
					RowItem displayItem = new RowItem();

					// The whole list element becomes Data when the style names no member.
					object row = DataManager.List[sourceIndex];	

					displayItem.Data = row;												
					item = displayItem;
				}
			}
			else if (GatheringItemEventDelegate != null)
			{
				GatheringItemEventArgs args = new GatheringItemEventArgs(sourceIndex, imIstyle, selected);
				OnGatheringItem(args);
				item = args.Item;
			}
            else if (this.GatheringManager != null)
            {
                GatheringManager.GatheringItem(out item, sourceIndex, imIstyle, selected);
            }
            else
            {
                //the RowItem can't be obtained
                item = null;
            }
		}

		/// <summary>
		/// Forwards the base focus event.
		/// </summary>
		void OnFocusEvent(object sender, System.EventArgs e)
		{
            base.OnLostFocus(e);
		}
		#endregion

		#region ISupportInitialize Members
		protected bool IsDesignMode
		{
			get
			{
				// Design mode is inferred from the hosting process path containing ".vshost.", not
				// from the Site.
				return System.Reflection.Assembly.GetExecutingAssembly().Location.Contains(".vshost.");
			}
		}

		public void BeginInit()
		{
			this.DisableRefreshOnRowStyleChange = true;
		}

		public void EndInit()
		{
			this.DisableRefreshOnRowStyleChange = false;
		}
		#endregion

		/// <summary>
		/// Initializes the TouchList.
		/// </summary>
		private void OnLoad()
		{
			// Records the unscaled base size that later OnResize calls compare against.
			this.ResizeEntireArea(Size);
			foreach (RowStyle rowStyle in RowStyles)
			{
				// Set only after load, so item styles are repositioned on later row height changes
				// but not while the designer code builds the styles.
				rowStyle.RepositionItemStylesOnHeightChange = true;
			}

			// The touch handler is created only at run time. With m_TouchTool null, the mouse
			// overrides do nothing in the designer.
			if (!IsDesignMode)
			{
				ConstructTouchTool();
    		}

			// Binding is retried here because BindingContext may have been null when DataSource
			// was first assigned, which makes UpdateListManager return early.
			if (this.DataSource != null && this.DataManager == null)
			{
				this.UpdateListManager(true);
			}

			RecalculateDocumentHeight();
		}

		/// <summary>
		/// Builds the touch tool and its configuration.
		/// </summary>
		private void ConstructTouchTool()
		{
			m_TouchTool = new TouchHandler(this, this, TouchConfig.AvgFilterLength,
				TouchConfig.DragHistoryLength, TouchConfig.MovingHistoryLength);

			m_TouchTool.BrakingSpeed = TouchConfig.BrakingSpeed;
			m_TouchTool.AnimationInterval = TouchConfig.AnimationFrameInterval;
			m_TouchTool.DragTreshold = TouchConfig.DragTreshold;
			m_TouchTool.ElasticBoundReturnTime = TouchConfig.ElasticBoundReturnTime;
			m_TouchTool.KineticDragEnabled = TouchConfig.KineticDragEnabled;
			m_TouchTool.MaxOverdragDistance = OverScrollingEnabled ? TouchConfig.MaxOverdragDistance : 0;
			m_TouchTool.MaxKineticVelocity = TouchConfig.MaxKineticVelocity;
		}
        #region keyboard input
        /// <summary>
        /// The Item enterted event handler signature.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Raised, when enter key is pressed.")]
        public event EventHandler ItemEnteredEvent
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.ItemEnteredEventDelegate += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.ItemEnteredEventDelegate -= value;
            }
        }

        /// <summary>
        /// This method is called when the enter key is pressed.
        /// </summary>
        private void OnItemEntered() 
        {
            if (this.ItemEnteredEventDelegate != null)
            {
                this.ItemEnteredEventDelegate(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The Enter Key Pressed event handler signature.
        /// </summary>
        [Browsable(true)]
        [Category("Action")]
        [Description("Raised when the user pressed Enter key.")]
        public event EventHandler EnterKeyPressed
        {
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                this.EnterKeyPressedDelegate += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                this.EnterKeyPressedDelegate -= value;
            }
        }

        /// <summary>
        /// This method is called when the enter key is pressed.
        /// </summary>
        protected virtual void OnEnterKeyPressed()
        {
            if (this.EnterKeyPressedDelegate != null)
            {
                this.EnterKeyPressedDelegate(this, EventArgs.Empty);
            }
        }

        internal int TopRowIdx
        {
            get
            {
                return this.topRowIdx;
            }
            set
            {
                // Clamped to 0 through AllRowsCount-1. An empty list gives 0.
                if (value < 0)
                {
                    this.topRowIdx = 0;
                }
                else if (value >= this.m_AllRowsCount)
                {
                    this.topRowIdx = this.m_AllRowsCount == 0 ? 0 : this.m_AllRowsCount - 1;
                }
                else
                {
                    this.topRowIdx = value;
                }
            }
        }

        /// <summary>
        /// If the cursor gradient background is changed clean the static cached image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OncursorGradientBackgroundChanged(Object sender, PropertyChangedEventArgs e)
        {
            CleanCursorImageCache();
            this.RefreshEntireForeground();
        }

        private void CleanCursorImageCache()
        {
            if (this.m_CachedCursorBackground != null)
            {
                this.m_CachedCursorBackground.Dispose();
                this.m_CachedCursorBackground = null;
            }
        }

        /// <summary>
        /// Scrolls the list to the top.
        /// </summary>
        public void JumpToTheTop()
        {
            OffsetY = 0;
        }

        internal int MaxTopRowIdx
        {
            get 
            {
                // -1 means stale. It is recomputed lazily on the next read.
                if (this.maxTopRowIdx == -1)
                {
                    UpdateMaxTopRowIdx();
                }

                return this.maxTopRowIdx;
            }
            set 
            {
                this.maxTopRowIdx = value;
            }
        }

        /// <summary>
        /// Calculates the index of the last row that can be scrolled to the top.
        /// </summary>
        internal void UpdateMaxTopRowIdx()
        {
            if (AllRowsCount == 0)
            {
                return;
            }
            // Walks upward from the last row until the summed heights exceed the control. For
            // example, rows of 30 in a 100-high control pass 100 after 4 rows, so the top limit is
            // the fourth row from the end and 20 pixels are scrollable.
            int curIdx = AllRowsCount - 1;
            int docHeight = 0;
            do
            {
                int rowHeight = GetRowHeight(curIdx);
                docHeight += rowHeight;
                if (docHeight > base.Height)
                {
                    this.documentScrollableHeight = docHeight - base.Height;
                    this.MaxTopRowIdx = curIdx;
                    return;
                }

                curIdx--;
            } while (curIdx > -1);

            // The content fits entirely, so the first row is the only possible top row.
            MaxTopRowIdx = 0;
            this.documentScrollableHeight = 0;
        }

        /// <summary>
        /// Returns the ItemStyle for a given point where the corresponding row style defines it.
        /// </summary>
        /// <remarks>
        /// Used for determining the selected itemStyle in the mouseDown event. 
        /// </remarks>
        private ItemStyle GetRowItemStyleAtPoint(int rowItemIndex, int pointX, int pointY)
        {
            RowStyle itemRowStyle;
            System.Drawing.Point point;
            System.Drawing.Rectangle rect;
            int styleCount;
            ItemStyle item;

            // if rowitem is selected take ItemRowStyle
            if (SelectedIndex == rowItemIndex)
                itemRowStyle = this.RowStyles[this.GetAbsoluteRowStyle(rowItemIndex, true)];
            else
                itemRowStyle = this.RowStyles[this.GetAbsoluteRowStyle(rowItemIndex, false)];
            if (itemRowStyle == null)
            {
                return null;
            }

            // retrieve corresponding point 
            point = this.GetRowPointPositionByIndex(rowItemIndex);

            // which itemStyle contains x, y (relative to window border)?
            // topmost in Z-order first
            styleCount = itemRowStyle.ItemStyles.Count;
            // Searched from last to first, because later item styles are drawn on top.
            for (int itemStyleIndex = styleCount - 1; itemStyleIndex >= 0; itemStyleIndex--)
            {
                item = itemRowStyle.ItemStyles[itemStyleIndex];
                // Bounds are relative to the row, so the row position is added and the scroll
                // offset subtracted to get control coordinates.
                rect = new Rectangle(point.X + item.Bounds.X, point.Y + item.Bounds.Y - this.OffsetY, item.Bounds.Width, item.Bounds.Height);
                if (rect.Contains(pointX, pointY))
                {
                    return item;
                }
            }
                       
            return null;
        }

        /// <summary>
        /// Returns the height of the RowItem with the given index.
        /// </summary>
        /// <param name="rowItemIndex"></param>
        private int GetRowHeight(int rowItemIndex)
        {
            return this.GetRowSelHeight(rowItemIndex, (rowItemIndex == SelectedIndex));
        }

        /// <summary>
        /// Returns the height of a RowItem without care of whether if it is selected.
        /// </summary>
        /// <param name="rowItemIndex">Row index</param>
        /// <param name="aImIsSelected">Whether the Row should be selected.i</param>
        private int GetRowSelHeight(int rowItemIndex, bool aImIsSelected)
        {
            int result = 0;
            // An invalid index yields style index -1 and the indexer throws. The catch turns that
            // into height 0.
            try
            {
                result = (aImIsSelected ? this.RowStyles[this.GetAbsoluteRowStyle(rowItemIndex, true)] : this.RowStyles[this.GetAbsoluteRowStyle(rowItemIndex, false)]).RowHeight;
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Gets the collection of rows shown within the TouchList.
        /// </summary> 
        /// <remarks>
        /// This collection is primarily exposed for internal use by the control and so we mark it browsable false.
        /// </remarks>
        [Browsable(false)]
        public Rows Rows
        {
            get
            {
                return this._rows;
            }
            internal set
            {
                this._rows = value;
            }
        }

        /// <summary>
        /// Handles the Up and Down keys. Enter goes on to the form's key preview and OnKeyDown.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Arrow keys are handled only while focused. Otherwise the form processes them.
            if (!Focused)
            {
                return false;
            }

            switch (keyData)
            {
                case Keys.Down:
                    SelectNextRow(SelectionType.ByKeyboard);
                    break;
                case Keys.Up:
                    SelectPreviousRow(SelectionType.ByKeyboard);
                    break;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }

            // Returning true marks the key as handled, so the form does not process it again.
            return true;
        }

        /// <summary>
        /// Moves the selection and starts the key repeat timer for the Up and Down keys.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Down:
                    SelectNextRow(SelectionType.ByKeyboard);
                    this.timerKeyUpDown = true;
                    this.keyDirection = KeyScrollDirection.Down;
                    // 0x1f4 is 500 ms before repetition starts. OnChangeSelectionViaKeyboard then
                    // drops to 100 ms.
                    this.m_RefreshTimer.Interval = 0x1f4;
                    this.m_RefreshTimer.Enabled = true;
                    break;
                case Keys.Up:
                    SelectPreviousRow(SelectionType.ByKeyboard);
                    this.timerKeyUpDown = true;
                    this.keyDirection = KeyScrollDirection.Up;
                    this.m_RefreshTimer.Interval = 0x1f4;
                    this.m_RefreshTimer.Enabled = true;
                    break;
                case Keys.Return:
                    OnEnterKeyPressed();
                    OnItemEntered();
                    break;
            }
        }

        /// <summary>
        /// Selects the next selectable row.
        /// </summary>
        /// <param name="selType"></param>
        public void SelectNextRow(SelectionType selType)
        {
            if (selType == SelectionType.ByKeyboard)
            {
                this.OnChangeSelectionViaKeyboard_ShowScrollBar();
            }
            int tmpSelectedIndex = SelectedIndex + 1;
            // Either bound the count or the cached rows, so lists filled via ReloadData(…, Rows)
            // also work.
            if (tmpSelectedIndex < AllRowsCount || tmpSelectedIndex < this.Rows.Count)
            {
                Row row;
                // search for next selectable row and try to create it, if it isn't already created
                do
                {
                    row = GetRow(tmpSelectedIndex);
                    if (row.IsSelectable)
                    {
                        break;
                    }
                    tmpSelectedIndex++;
                } while (tmpSelectedIndex < AllRowsCount);
                // scroll if necessary and change selection
                if (tmpSelectedIndex < AllRowsCount &&  row != null && row.IsSelectable)
                {
                    // Suppresses the repaint inside the setter. The single repaint comes from
                    // OnSelectedIndexChanged after scrolling.
                    this.internalSelectedIndexChanging = true;
                    SelectedIndex = tmpSelectedIndex;
                    this.internalSelectedIndexChanging = false;
                    EnsureVisible(tmpSelectedIndex, false, selType);
                    OnSelectedIndexChanged(selType);
                }
                else
                {
                    // With no selectable row below, the list still scrolls toward the end.
                    EnsureVisible(AllRowsCount, false, selType);
                }
            }
        }

        /// <summary>
        /// Selects the previous selectable row.
        /// </summary>
        /// <param name="selType"></param>
        public void SelectPreviousRow(SelectionType selType)
        {
            if (selType == SelectionType.ByKeyboard)
            {
                this.OnChangeSelectionViaKeyboard_ShowScrollBar();
            }
            int idx = SelectedIndex - 1;
            // can selection be decreased
            if (idx >= 0)
            {
                if (idx < AllRowsCount || idx < Rows.Count)
                {
                    Row row;
                    // search for next selectable row
                    do
                    {
                        row = GetRow(idx);
                        if (row.IsSelectable)
                        {
                            break;
                        }
                        idx--;
                    } while (idx >= 0);
                    // scroll if necessary and change selection
                    if (idx >= 0 && row != null && row.IsSelectable)
                    {
                        this.internalSelectedIndexChanging = true;
                        SelectedIndex = idx;
                        this.internalSelectedIndexChanging = false;
                        EnsureVisible(idx, false, selType);
                        OnSelectedIndexChanged(selType);                        
                    }
                    else
                    {
                        // With no selectable row above, the first row is scrolled into view.
                        EnsureVisible(0, false, selType);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the key repeat timer.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Handled)
            {
                return;
            }
            // Releasing any key stops the repeat, not only the arrow that started it.
            if (this.m_RefreshTimer.Enabled)
            {
                this.m_RefreshTimer.Enabled = false;
                this.timerKeyUpDown = false;
                this.keyDirection = KeyScrollDirection.Undefined;
            }
        }

        /// <summary>
        /// Moves the selection while an Up or Down key is held.
        /// </summary>
        void OnChangeSelectionViaKeyboard(object sender, System.EventArgs e)
        {
            // The first tick follows the 500 ms start delay. Later ticks repeat every 100 ms.
            m_RefreshTimer.Interval = 100;
            if (this.keyDirection == KeyScrollDirection.Down)
            {
                SelectNextRow(SelectionType.ByKeyboard);

            }
            else if (this.keyDirection == KeyScrollDirection.Up)
            {
                SelectPreviousRow(SelectionType.ByKeyboard);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus also stops the repeat, since KeyUp would not arrive.
            if (this.m_RefreshTimer != null)
            {
                if (m_RefreshTimer.Enabled)
                {
                    this.m_RefreshTimer.Enabled = false;
                    this.timerKeyUpDown = false;
                    this.keyDirection = KeyScrollDirection.Undefined;
                }
            }
            
            base.OnLostFocus(e);
        }
        #endregion
        private event EventHandler ItemEnteredEventDelegate;
        private event EventHandler EnterKeyPressedDelegate;

        /// <summary>
        /// Draws the control and slides the new content in from the given direction.
        /// </summary>
        /// <param name="aDirection"></param>
        internal void DrawNowAndAnimate(AnimationDirection aDirection)
        {
            if (aDirection == AnimationDirection.None)
            {
                RefreshEntireForeground();
            }
            else
            {
                // The new content is rendered off screen first and then slid in.
                Bitmap bmTemp = new Bitmap(base.Width, base.Height);
                try
                {
                    using (Graphics gfxTemp = System.Drawing.Graphics.FromImage(bmTemp))
                    {
                        InvalidateEntireArea();

                        this.Draw(gfxTemp);

                        this.OnDraw(bmTemp, aDirection);
                    }
                }
                finally
                {
                    bmTemp.Dispose();
                }
            }
        }

        /// <summary>
        /// Slides the given image onto the screen.
        /// </summary>
        /// <param name="bmTemp"></param>
        /// <param name="aDirection"></param>
        private void OnDraw(Bitmap bmTemp, AnimationDirection aDirection)
        {
            using (Graphics g2 = base.CreateGraphics())
            {
                // The content slides in 15 steps of 15 ms each from three quarters of the width
                // away. For example, a width of 240 moves 16 pixels per step from x=180.
                int slide = base.Width / 15;	//Amount of pixels for sliding
                if (aDirection == AnimationDirection.RightToLeft)
                {
                    int x;
                    int originalXPos = (int)(base.Width * 0.75);
                    for (x = originalXPos; x >= 0; x -= slide)
                    {
                        g2.DrawImage(bmTemp, x, 0);
                        System.Threading.Thread.Sleep(15);
                    }
                    // Step sizes rarely land exactly on 0, so the final frame is drawn at its
                    // target position.
                    if (x != 0)
                    {
                        g2.DrawImage(bmTemp, 0, 0);	//Snap to correct position
                    }
                }
                else 
                {
                    int x;
                    int originalXPos = -(int)(base.Width * 0.75);
                    for (x = originalXPos; x <= 0; x += slide)
                    {
                        g2.DrawImage(bmTemp, x, 0);
                        System.Threading.Thread.Sleep(15);
                    }
                    if (x != 0)
                    {
                        g2.DrawImage(bmTemp, 0, 0);	//Snap to correct position
                    }
                }
            }
        }

        /// <summary>
        /// Moves the invalid region by the scroll difference and invalidates the newly exposed strip.
        /// </summary>
        /// <param name="e">The graphics</param>
        /// <param name="x">the previous vertical offset</param>
        /// <param name="y">the current vertical offset</param>
        private void _DrawScroll(Graphics e, int x, int y)
        {
            // A positive diff means the content moved up. The strip that became visible at the
            // bottom has to be drawn.
            int diff =  OffsetY - oldOffsetY;

            if (diff != 0)
            {
                if (!this.InvalidRegion.IsEmpty(e))
                {
                    // Pending dirty areas are moved with the content so they still cover the same
                    // rows.
                    this.InvalidRegion.Translate(0, -diff);
                }

                Rectangle freshRegion = Rectangle.Empty;
                if (diff > 0)
                {
                    Rectangle reg = GetMyClientRectangle();
                    // One extra pixel covers rounding at the edge of the strip. For example, diff
                    // 12 on a 300 client height invalidates y 288 to 300.
                    freshRegion = new Rectangle(reg.X, GetMyClientRectangle().Bottom - diff, GetMyClientRectangle().Width, diff + 1);
                }
                else if (diff < 0)
                {
                    Rectangle reg = GetMyClientRectangle();
                    freshRegion = new Rectangle(reg.X, GetMyClientRectangle().Y, GetMyClientRectangle().Width, (-diff) + 1);

                }

                if (!freshRegion.IsEmpty)
                {
                    InvalidRegion.Union(freshRegion);
                }
            }
        }

        /// <summary>
        /// Draws the control into the off-screen graphics.
        /// </summary>
        /// <param name="gOffScreen"></param>
        protected override void Draw(Graphics gOffScreen)
        {
            _DrawScroll(gOffScreen, oldOffsetY, OffsetY);
            int diff = OffsetY - this.oldOffsetY;


            if (gfxRowBuffer == null)
            {
                // The row buffer keeps the last frame so scrolling can shift pixels instead of
                // redrawing every row.
                gfxRowBuffer = new Bitmap(m_BmpBackground);
                workingGraphic = Graphics.FromImage(gfxRowBuffer);
            }

            using (Region temp = this.InvalidRegion.Clone())
            {
                // XOR with the client area is empty only when the invalid region covers
                // everything, which requires a full redraw.
                temp.Xor(base.ClientRectangle);
                //will keep the region when a row of the touchlist is selected to be invalidated (reason: the selected row won't get painted but its neighbouring)
                // so the invalid region will not match the real screen (default values)

                if (this.IsPartialRedrawPossible && 
                    !this.InvalidRegion.IsEmpty(gOffScreen) && !temp.IsEmpty(gOffScreen))
                {
                    if (diff > 0)
                    {
                        // Copies the buffer up by diff pixels, excluding a permanently shown
                        // scrollbar strip, then redraws only the exposed strip.
                        workingGraphic.DrawImage(gfxRowBuffer, 
                            new Rectangle(GetMyClientRectangle().X, GetMyClientRectangle().Y, 
                                    GetMyClientRectangle().Width - (this.VerticalScrollbarVisibilityCheck ? this.VerticalScrollBarArea.Width : 0), 
                                    GetMyClientRectangle().Height + (oldOffsetY - OffsetY)),
                            new Rectangle(GetMyClientRectangle().X, GetMyClientRectangle().Y - (oldOffsetY - OffsetY), 
                                    GetMyClientRectangle().Width - (this.VerticalScrollbarVisibilityCheck ? ScrollBarWidth : 0), 
                                    GetMyClientRectangle().Height + (oldOffsetY - OffsetY)),
                            GraphicsUnit.Pixel);
                    }
                    else if (diff < 0)
                    {
                        workingGraphic.DrawImage(gfxRowBuffer, 
                            new Rectangle(GetMyClientRectangle().X, GetMyClientRectangle().Y + (oldOffsetY - OffsetY), 
                                    GetMyClientRectangle().Width - (this.VerticalScrollbarVisibilityCheck ? this.VerticalScrollBarArea.Width : 0), 
                                    GetMyClientRectangle().Height - (oldOffsetY - OffsetY)),
                            new Rectangle(
                                    GetMyClientRectangle().X, GetMyClientRectangle().Y, 
                                    GetMyClientRectangle().Width - (this.VerticalScrollbarVisibilityCheck ? this.VerticalScrollBarArea.Width : 0), 
                                    GetMyClientRectangle().Height - (oldOffsetY - OffsetY)),
                            GraphicsUnit.Pixel);
                    }
    
                    //Background is drawn new afterwards
                    if (workingGraphic != null)
                    {
                        // The background is drawn only inside the dirty area so shifted rows stay.
                        workingGraphic.Clip = this.InvalidRegion;
    
                        workingGraphic.DrawImage(m_BmpBackground, 0, 0);
                        workingGraphic.ResetClip();
                    }
    
                    this.DrawForeground(workingGraphic, this.InvalidRegion);
                }
                else if (temp.IsEmpty(gOffScreen) || !this.IsPartialRedrawPossible)
                {
                    // Full redraw: the whole client area becomes dirty so DrawForeground paints
                    // every visible row.
                    InvalidRegion.Union(base.ClientRectangle);
                    if (workingGraphic != null)
                    {
                        workingGraphic.DrawImage(m_BmpBackground, base.ClientRectangle, base.ClientRectangle, GraphicsUnit.Pixel);
    
                        this.DrawForeground(workingGraphic, this.InvalidRegion);
                    }
                    else
                    {
                        this.DrawForeground(gOffScreen, this.InvalidRegion);
                    }
                }
            }
            
    
            // The row buffer is the frame. The scrollbar and item scrollbar are drawn over it, so
            // they never enter the buffer that is shifted.
            gOffScreen.DrawImage(gfxRowBuffer, 0, 0);
    
            if (m_ScrollBar != null)
            {
                if (this.ScrollbarAnimation == ScrollbarAnimationType.On 
                    || this.ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling 
                    || IsDesignMode)
                {
					if (this.ScrollbarAnimation != ScrollbarAnimationType.Off)
					{
						m_ScrollBar.Draw(gOffScreen);
					}
                }
            }
    
            // draw item scrollbar on top
            if (m_itemScrollBar != null && m_itemScrollBar.GetScrollIndicator() != null &&
                m_itemScrollBar.GetScrollIndicator().Visible)
            {
                m_itemScrollBar.GetScrollIndicator().Draw(gOffScreen, itemScrollBarPos);
            }
    
            OnGraphicsChanged(EventArgs.Empty);
            // Must be updated after drawing so the next Draw computes the scroll delta from this
            // frame.
            oldOffsetY = OffsetY;
            // Emptied last, since DrawForeground uses the region as a clip.
            InvalidRegion.MakeEmpty();
        }

        /// <summary>
        /// Draws the rows (or the designer preview / no data text) and the border.
        /// </summary>
        /// <param name="grfx"></param>
        /// <param name="invalidArea"></param>
        protected virtual void DrawForeground(Graphics grfx, Region invalidArea)
        {
            if (grfx == null)
            {
                return;
            }

            // Nothing is drawn when the control is no wider than the scrollbar.
            if (base.Width <= VerticalScrollBarArea.Width || base.Height <= 0) 
            {
                return;
            }
            // Clipped to the dirty area so rows outside it keep their buffered pixels.
            grfx.Clip = invalidArea;
            int posCount = 0;
            // The designer shows a preview of the row styles, unless the parent is a TouchListLite
            // with rows.
            if (IsDesignMode && !(Parent is TouchListLite && AllRowsCount != 0))
            {
                DrawDesignMode(grfx);
            }
            else if ((AllRowsCount == 0 && Rows.Count < 1))
            {
                DrawNoDataAvailableText(grfx, posCount + GetMyClientRectangle().Y);
            }
            else
            {
                Draw_ValidData(grfx, invalidArea);
            }

            //Reset the clipping area so the outline can be seen with all flushed rows
            grfx.ResetClip();

            //draw border if border is accessed
            if (BorderVisible && BorderWidth > 0)
            {
                using (Pen border = new Pen(BorderColor, BorderWidth))
                {
                    // The pen is centered on the rectangle edge, so moving in by half the width
                    // keeps the whole stroke inside. For example, width 4 gives a rectangle from 2
                    // to width-4.
                    grfx.DrawRectangle(border, new Rectangle(base.ClientRectangle.X + (int)(BorderWidth / 2), base.ClientRectangle.Y + (int)(BorderWidth / 2), base.ClientRectangle.Width - (int)BorderWidth, base.ClientRectangle.Height - (int)BorderWidth));
                }
            }
        }

        /// <summary>
        /// Draws a preview of all row styles in the designer.
        /// </summary>
        /// <param name="grfx"></param>
        private void DrawDesignMode(Graphics grfx)
        {
            if (grfx == null)
                return;
            int currentRowPos = 0;
            for (int rowStyleCounter = 0; rowStyleCounter < this.RowStyles.Count; rowStyleCounter++)
            {
                // get current rowStyle
                RowStyle rowStyle = this.RowStyles[rowStyleCounter];               
                ItemStyles currItemStyles;
                bool drawDesignCursor = rowStyle.ShowCursorInDesigner;
                // if currentRowItemStyle is selected - Draw design cursor above itemstyles
                if (drawDesignCursor)
                {
                    Draw_SelectionMarkup(grfx, new Point(GetMyClientRectangle().X, currentRowPos + GetMyClientRectangle().Y), rowStyle.RowHeight);
                }

                // draw all itemStyles of this RowItemStyle
                currItemStyles = rowStyle.ItemStyles;
                if (currItemStyles != null)
                {                    
                    for (int itemfound = 0; itemfound < currItemStyles.Count; itemfound++)
                    {
                        ItemStyle item = currItemStyles[itemfound];
                        if (item != null)
                        {
                            try
                            {
                                item.DrawInDesigner(grfx, new Point(GetMyClientRectangle().X, currentRowPos + GetMyClientRectangle().Y));
                            }
                            catch (ObjectDisposedException)
                            {
							}
						}
                    }
                }

                //calculate next row
                Draw_Separator(grfx, currentRowPos + rowStyle.RowHeight + GetMyClientRectangle().Y);

                // The preview places one row per style, each at that style's height.
                currentRowPos += rowStyle.RowHeight;
            }
        }

        /// <summary>
        /// Returns the client area without the border.
        /// </summary>
        private Rectangle GetMyClientRectangle()
        {
            // The client area less the border on all four sides. For example, border 2 on 240x320
            // gives (2,2,236,316).
            return new Rectangle(
                (int)BorderWidth,
                (int)BorderWidth,
                base.Width - (2 * (int)BorderWidth),
                base.Height - (2 * (int)BorderWidth));
        }

        /// <summary>
        /// Draws the visible rows.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="invalidArea"></param>
        private void Draw_ValidData(Graphics gOffScreen, Region invalidArea)
        {
            if ((this.RowStyles == null) || (this.RowStyles.Count == 0))
            {
                throw new System.NullReferenceException("No RowStyles defined.");
            } 

            int currentRowPos = 0;

            // The first visible row is found again on every paint, walking from the top. The cost
            // grows with how far the list is scrolled.
            TopRowIdx = 0;
            // find the first visible row
            int h=0;
            for (int k = 0; k < AllRowsCount; k++)
            {
                h = GetRowHeight(k);

                if (currentRowPos + h > OffsetY)                    
                {
                    TopRowIdx = k;
                    // firstRowSkipped is how many pixels of the top row are hidden above the view.
                    // For example, rows of 30 at OffsetY 70 give row 2 with 10 pixels hidden.
                    this.firstRowSkipped = OffsetY - currentRowPos;
                    break;
                }
                currentRowPos += h;
            }
            //Calculate the fake position for cutted Rows
            int rowPosX = TopRowIdx;
            int rowPosY = -firstRowSkipped + rowFromTop; 

            do
            {
                if (rowPosX >= AllRowsCount)
                    return;

                int rowHeight = GetRowHeight(rowPosX);

                // Rows outside the dirty area are skipped without being gathered, but their height
                // still advances the position.
                if (!invalidArea.IsVisible(new Rectangle(
                    GetMyClientRectangle().X, 
                    GetMyClientRectangle().Y + rowPosY, 
                    GetMyClientRectangle().Width, 
                    rowHeight)))
                {
                    rowPosY += rowHeight;
                    rowPosX ++;
                    continue;
                }

                Row tmpRow;
                tmpRow = GetRow(rowPosX);
                if (tmpRow == null)
                {
                    break;
                }
                // Drawing stops at the first empty row.
                if (tmpRow.IsEmpty)
                {
                    return;
                }

                bool selected;
                RowStyle rowStyle;
                // select the row style for this row
                selected = rowPosX == SelectedIndex;
                if (selected && this.Rows[rowPosX].IsSelectable)
                {
                    this.CheckStyleIndex(tmpRow.SelectedRowStyle);
                    rowStyle = this.RowStyles[tmpRow.SelectedRowStyle];
                    Draw_SelectionMarkup(gOffScreen, new Point(GetMyClientRectangle().X, rowPosY + GetMyClientRectangle().Y), rowStyle.RowHeight);
                } 
                else
                {
                    this.CheckStyleIndex(tmpRow.NormalRowStyle);
                    rowStyle = this.RowStyles[tmpRow.NormalRowStyle];
                }

                // mark the first touched row
                if (ShowCursorOnFirstTouch && firstVisible > -1)
                {
                    if (firstVisible == rowPosX)
                        Draw_SelectionMarkup(gOffScreen, rowPosY + GetMyClientRectangle().Y, rowStyle.RowHeight);
                }

                ItemStyles itemStyles = rowStyle.ItemStyles;

                for (int itemCount = 0; itemCount < itemStyles.Count; itemCount++)
                {
                    ItemStyle item = itemStyles[itemCount];
                    if (item != null) // well formatted item styles collection
                    {
                        string rowItemName = item.Name;
                        RowItem tmpItem;

                        if (tmpRow.Items.ContainsKey(rowItemName))
                        {
                            tmpItem = tmpRow.Items[rowItemName];
                        }
                        else
                        {
                            // Items are gathered lazily at draw time for styles the cached row
                            // does not have yet.
                            GatheringItem(out tmpItem, rowPosX, itemStyles[itemCount], selected);

                            tmpRow.Items.Add(rowItemName, tmpItem);
                        }
                        RowItem itemDraw = tmpItem;

                        ItemStyle obstacle = itemStyles[itemCount];
                        obstacle.FitToRow(GetMyClientRectangle().Width, rowStyle.RowHeight);
                        System.Drawing.Point relPos = new System.Drawing.Point(GetMyClientRectangle().X, GetMyClientRectangle().Y + rowPosY);
                        Rectangle itemRelPos = obstacle.Bounds;
                        itemRelPos.Offset(relPos.X, relPos.Y);

                        // Only items that intersect the dirty area are drawn.
                        if (invalidArea.IsVisible(itemRelPos))
                        {
                            Draw_RowItem(gOffScreen, itemDraw, rowPosX, obstacle, relPos);
                        }
                    }
                }

                if (selected)
                {
                    // Separator between each rowItem in the selected case
                    if (this.SeparatorVisibility == SeparatorVisibilityOption.AroundAllRows)
                    {
                        if (rowPosX < this.Rows.Count - 1 || rowPosX < AllRowsCount - 1)
                        {
                            Draw_Separator(gOffScreen, rowPosY + GetMyClientRectangle().Y + rowStyle.RowHeight);
                        }
                    }
                    else if (SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow)
                    {
                        // Do nothing
                    }
                }
                else
                {
                    if (SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow)
                    {
                        // The separator above the selected row is hidden by skipping the line
                        // under the row before it.
                        if ((rowPosX < AllRowsCount - 1 || rowPosX < this.Rows.Count - 1) && (rowPosX != SelectedIndex - 1))
                        {   // a row under the selected row
                            Draw_Separator(gOffScreen, rowPosY + GetMyClientRectangle().Y + rowStyle.RowHeight);
                        }
                    }
                        // Lines separate each row item is the default case
                    else if (this.SeparatorVisibility == SeparatorVisibilityOption.AroundAllRows)
                    {
                        if (rowPosX < AllRowsCount - 1 || rowPosX < this.Rows.Count - 1)
                        {
                            Draw_Separator(gOffScreen, rowPosY + GetMyClientRectangle().Y + rowStyle.RowHeight);
                        }
                    }
                }
                rowPosY += rowStyle.RowHeight;
                rowPosX++;
            } while (rowPosY < base.Height);
        }

        /// <summary>
        /// Throws if the given row style index is out of range.
        /// </summary>
        /// <param name="styleIndex"></param>
        private void CheckStyleIndex(int styleIndex)
        {
            if (styleIndex < 0 || styleIndex >= this.RowStyles.Count)
            {
                throw new Exception(string.Format(@"TouchList does not contain specifed RowStyle no. {0}.", styleIndex));
            }
        }

        /// <summary>
        /// Fades in the scrollbar while the selection is moved by keyboard and starts the fade-out timer.
        /// </summary>
        private void OnChangeSelectionViaKeyboard_ShowScrollBar()
        {
            if (m_ScrollBar == null || this.ScrollbarAnimation != ScrollbarAnimationType.VisibleDuringScrolling)
            {
                return;
            }

            if (m_ScrollBarFadingoutTimer == null)
            {
                m_ScrollBarFadingoutTimer = new Timer();
                m_ScrollBarFadingoutTimer.Tick += new EventHandler(this.OnScrollbarFadingOutTick);
            }

            m_ScrollBar.FadeIn();

            // The fade-out fires one fade-in duration later, so each key press keeps the scrollbar
            // visible that long again.
            m_ScrollBarFadingoutTimer.Interval = m_ScrollBar.FadeInAnimationDuration;
            m_ScrollBarFadingoutTimer.Enabled = true;
        }

        /// <summary>
        /// Fades out the scrollbar.
        /// </summary>
        void OnScrollbarFadingOutTick(object sender, System.EventArgs e)
        {
            if (m_ScrollBar != null)
                m_ScrollBar.FadeOut();
            this.m_ScrollBarFadingoutTimer.Enabled = false;
        }

        /// <summary>
        /// Draws a single RowItem.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="rowItem"></param>
        /// <param name="rowIndex"></param>
        /// <param name="itemStyle"></param>
        /// <param name="relCoords">Difference between window- and rowitem-coordinates </param>
        private void Draw_RowItem(Graphics gOffScreen, RowItem rowItem, int rowIndex, ItemStyle itemStyle, System.Drawing.Point relCoords)			
		{
            if (rowItem == null)
			{
				MessageBox.Show("Parameter 'item' is null, could not draw the rowItem. \nItemStyle: " + itemStyle.Name + "\nRowIndex: " + rowIndex,  
					"Exception", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				throw new ArgumentNullException("Parameter 'item' is null, could not draw the rowItem. ItemStyle: " + itemStyle.Name + ", RowIndex: " + rowIndex);
			}

			if (itemStyle == null)
			{
				return;
			}

            // Only the item under the current press is drawn in its pressed state.
            bool isFirstFocus = itemStyle == this.currentlyClickedItemStyle && rowIndex == this.currentlyClickedRowIndex;
			
			itemStyle.Draw(gOffScreen, rowItem, relCoords, isFirstFocus);
            

            // remember the position of the item that is currently scrolled, so its scrollbar can be drawn on top
            if (itemStyle is IScrollableItemStyle && m_itemScrollBar != null &&
                (object)m_itemScrollBar.scrollableItem == (object)itemStyle)
            {
                    itemScrollBarPos = relCoords;
            }
		}
        /// <summary>
        /// Draws the selection cursor at the given vertical position.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="y"></param>
        /// <param name="height"></param>
        private void Draw_SelectionMarkup(Graphics gOffScreen, int y, int height)
        {
            // y: virtual position of selected row relative to _clientRectangle
            Draw_SelectionMarkup(gOffScreen, new System.Drawing.Point(GetMyClientRectangle().X, y), height);
        }
		
        /// <summary>
        /// Draws the selection cursor at the given location.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="loc"></param>
        /// <param name="height"></param>
		private void Draw_SelectionMarkup(Graphics gOffScreen, System.Drawing.Point loc, int height)
		{
            // Create a rectangle the length of the control, with the height of the selection (i.e. a thin strip across the width of the control)
            Rectangle selectionMarkupRectangle =  new Rectangle(loc.X, loc.Y, GetMyClientRectangle().Width - (this.VerticalScrollbarVisibilityCheck ? this.VerticalScrollBarArea.Width : 0), height);

            // Now draw in it
            if (this.UseGradientCursor)
            {
                InkColor templ = CursorGradientBackground;
                Color lastColor = templ.Color4;
                DrawGradientCursor(gOffScreen, selectionMarkupRectangle, templ, lastColor);
            }
            else
            {
                gOffScreen.FillRectangle(PenBrushUtils.GetSolidBrush(System.Drawing.SystemColors.Highlight), selectionMarkupRectangle);
            }
		}

        /// <summary>
        /// Draws the gradient cursor from a cached image.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="aSelectionMarkupRectangle"></param>
        /// <param name="aInkTempl"></param>
        /// <param name="aLastColor"></param>
        private void DrawGradientCursor(Graphics gOffScreen, Rectangle aSelectionMarkupRectangle, InkColor aInkTempl, Color aLastColor)
        {
            // The cursor bitmap is rendered once and reused, so it keeps the size of the first
            // selection. CleanCursorImageCache drops it when size, radius or colors change.
            if (this.m_CachedCursorBackground == null)
            {
                this.m_CachedCursorBackground = new Bitmap(aSelectionMarkupRectangle.Width, aSelectionMarkupRectangle.Height);
                // One pixel smaller than the bitmap so the rounded outline stays inside it.
                Rectangle absNullRect = new Rectangle(0, 0, aSelectionMarkupRectangle.Width - 1, aSelectionMarkupRectangle.Height - 1);
                using (Graphics GfxTemp = Graphics.FromImage(this.m_CachedCursorBackground))
                {
					DrawingHelper.FillRoundedRect(GfxTemp, absNullRect, CursorRadius, aInkTempl, aLastColor,
						1 * HardwareParameters.ScaleFactor.ScaleDimensions.Height, GradientFillDirection.Horizontal);
                }
            }

            gOffScreen.DrawImageUnscaled(this.m_CachedCursorBackground, aSelectionMarkupRectangle.X, aSelectionMarkupRectangle.Y);
        }

        /// <summary>
        /// Creates a gradient template from the colors of an InkColor.
        /// </summary>
        /// <param name="invalidArea"></param>
        private GradientTemplate CreateFgTemplate(InkColor invalidArea)
        {
            GradientTemplate temp = new GradientTemplate();
            temp.FillDirection = GradientFillDirection.Horizontal;

            // Stops at 0, 49, 50 and 100 percent: a hard step in the middle between Color2 and
            // Color3. Empty middle colors are left out.
            temp.Add(new InkPosition(0, invalidArea.Color1));
            if (!invalidArea.Color2.Equals(Color.Empty))
            {
                temp.Add(new InkPosition(49, invalidArea.Color2));
            }
            if (!invalidArea.Color3.Equals(Color.Empty))
            {
                temp.Add(new InkPosition(50, invalidArea.Color3));
            }
            temp.Add(new InkPosition(100, invalidArea.Color4));
            return temp;
        }

        /// <summary>
        /// Draws a separator line above the given y coordinate.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="currentY"></param>
		private void Draw_Separator(Graphics gOffScreen, int currentY)
		{
            // if not separator is enabled - do not show
            if (SeparatorEnabled == false)
                return;

			// create a new pen to draw the line
            Pen myLinePen = PenBrushUtils.GetPen(SeparatorColor);
            myLinePen.Width = SeparatorWidth;

            // The line is drawn one pixel above currentY, on the last pixel of the row above. It
            // stops before a permanently shown scrollbar.
            gOffScreen.DrawLine(myLinePen, GetMyClientRectangle().X, currentY - 1, GetMyClientRectangle().Right - (this.VerticalScrollbarVisibilityCheck ? this.VerticalScrollBarArea.Width + 1 : 0), currentY - 1);
		}

        /// <summary>
        /// Draws the NoDataText centered at the given y coordinate.
        /// </summary>
        /// <param name="gOffScreen"></param>
        /// <param name="y"></param>
		private void DrawNoDataAvailableText(Graphics gOffScreen, int y)
		{
			SizeF stringSize = gOffScreen.MeasureString(this.NoDataText, this.Font);
			gOffScreen.DrawString(this.NoDataText, this.Font, PenBrushUtils.GetSolidBrush(this.ForeColor), 
				((Width - stringSize.Width) / 2), y);
		}

		/// <summary>
		/// Backgorund image painting - gfx is TouchList's gfx obj in FwOffScreen
		/// </summary>
		/// <param name="e"></param>
		/// <param name="invalidArea"></param>
        private void DrawBackGround(Graphics e, Rectangle invalidArea)
        {
            if (e == null)
            {
                return;
            }

            if (this.BackgroundImage != null)
            {
                // The image is scaled once to the control size and cached. OnResize and the
                // BackgroundImage setter clear the cache.
                if (this.m_CachedBackground == null)
                {
                    this.m_CachedBackground = new Bitmap(base.Width, base.Height);
                    using (Graphics GfxTemp = Graphics.FromImage(this.m_CachedBackground))
                    {
                        Rectangle SourceRectangle = new Rectangle(0, 0, BackgroundImage.Width, BackgroundImage.Height);
                        Rectangle absNullRect = new Rectangle(0, 0, base.Width, base.Height);
                        GfxTemp.DrawImage(BackgroundImage, absNullRect, SourceRectangle, GraphicsUnit.Pixel);
                    }
                }
                switch (this.BackgroundImageLayout)
                {
                    case System.Windows.Forms.ImageLayout.None:
                        e.DrawImageUnscaled(m_CachedBackground, new Point(0, 0));
                        break;
                    case System.Windows.Forms.ImageLayout.Tile:
                        // Since the cache already has the control's size, the tile loop draws it
                        // once.
                        for (int x = 0; x < base.Width; x += m_CachedBackground.Width)
                        {
                            for (int y = 0; y < base.Height; y += m_CachedBackground.Height)
                            {
                                e.DrawImageUnscaled(m_CachedBackground, new Point(x, y));
                            }
                        }
                        break;

                    case System.Windows.Forms.ImageLayout.Center:
                        e.DrawImageUnscaled(m_CachedBackground, new Point((base.Width - m_CachedBackground.Width) / 2, (base.Height - m_CachedBackground.Height) / 2));
                        break;

                    case System.Windows.Forms.ImageLayout.Stretch:
                        e.DrawImage(m_CachedBackground, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(0, 0, m_CachedBackground.Width, m_CachedBackground.Height), GraphicsUnit.Pixel);
                        break;

                    case System.Windows.Forms.ImageLayout.Zoom:
                        e.DrawImage(m_CachedBackground, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(0, 0, m_CachedBackground.Width, m_CachedBackground.Height), GraphicsUnit.Pixel);
                        break;
                }
                return;
            }
            else if (this.UseGradientBackground)
            {
                this.Draw_GradientBackground(e, invalidArea);
                return;
            }
            // The shared static image applies only when there is no own image and no gradient.
            if (StaticBackgroundImage != null)
            {
                if (this.m_CachedBackground == null)
                {
                    this.m_CachedBackground = new Bitmap(base.Width, base.Height);
                    using (Graphics GfxTemp = Graphics.FromImage(this.m_CachedBackground))
                    {
                        Rectangle SourceRectangle = new Rectangle(0, 0, StaticBackgroundImage.Width, StaticBackgroundImage.Height);
                        Rectangle absNullRect = new Rectangle(0, 0, base.Width, base.Height);
                        GfxTemp.DrawImage(StaticBackgroundImage, absNullRect, SourceRectangle, GraphicsUnit.Pixel);
                    }
                }
                switch (this.BackgroundImageLayout)
                {
                    case System.Windows.Forms.ImageLayout.None:
                        e.DrawImageUnscaled(m_CachedBackground, new Point(0, 0));
                        break;
                    case System.Windows.Forms.ImageLayout.Tile:
                        for (int x = 0; x < base.Width; x += m_CachedBackground.Width)
                        {
                            for (int y = 0; y < base.Height; y += m_CachedBackground.Height)
                            {
                                e.DrawImageUnscaled(m_CachedBackground, new Point(x, y));
                            }
                        }
                        break;
                    case System.Windows.Forms.ImageLayout.Center:
                        e.DrawImageUnscaled(m_CachedBackground, new Point((base.Width - m_CachedBackground.Width) / 2, (base.Height - m_CachedBackground.Height) / 2));
                        break;

                    case System.Windows.Forms.ImageLayout.Stretch:
                        e.DrawImage(m_CachedBackground, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(0, 0, m_CachedBackground.Width, m_CachedBackground.Height), GraphicsUnit.Pixel);
                        break;

                    case System.Windows.Forms.ImageLayout.Zoom:
                        e.DrawImage(m_CachedBackground, new Rectangle(0, 0, base.Width, base.Height), new Rectangle(0, 0, m_CachedBackground.Width, m_CachedBackground.Height), GraphicsUnit.Pixel);
                        break;
                }
                return;
            }
            else if (!Color.Transparent.Equals(BackColor))
            {
                e.Clear(BackColor);
            }
        }

        /// <summary>
        /// Clears the graphics with the parent's back color, or the own one if there is no parent.
        /// </summary>
        /// <param name="e"></param>
        private void UseParentBackgroundColor(Graphics e)
        {
            if (this.Parent == null)
            {
                e.Clear(BackColor);
                return;
            }
            e.Clear(this.Parent.BackColor);
        }

        /// <summary>
        /// Listens to property changes of the parent control.
        /// </summary>
        private void AttachBackgroundImageChangeListener()
        {
            Control parentControl = this.Parent;

            if (parentControl != null)
            {
                if (parentControl is INotifyPropertyChanged)
                {
                    INotifyPropertyChanged listener = parentControl as INotifyPropertyChanged;
                    listener.PropertyChanged += new PropertyChangedEventHandler(parentControl_PropertyChanged);
                }
            }
        }
        /// <summary>
        /// Stops listening to property changes of the parent control.
        /// </summary>
        private void DetachBackgroundImageChangeListener()
        {
            Control parentControl = this.Parent;

            if (parentControl != null)
            {
                if (parentControl is INotifyPropertyChanged)
                {
                    INotifyPropertyChanged listener = parentControl as INotifyPropertyChanged;
                    listener.PropertyChanged -= new PropertyChangedEventHandler(parentControl_PropertyChanged);
                }
            }
        }

        void parentControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Fills the given area with the gradient background.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="invalidArea"></param>
        private void Draw_GradientBackground(Graphics e, Rectangle invalidArea)
        {
            if (UseGradientBackground == false)
                return;

            GradientFill.Fill(e, invalidArea, BackgroundStartColor, BackgroundEndColor, BackgroundFillDirection);
        }

        /// <summary>
        /// Used to obtain the background color from a bitmap.
        /// </summary>
        /// <param name="aBmp">The image being processed.</param>
        private Color GetFirstPixelOfImageBitmap(Bitmap aBmp)
        {
            return aBmp.GetPixel(0, 0);
        }

        /// <summary>
        /// Overrides the base class OnMouseDown method.
        /// </summary>
        /// <param name="e">Mouse event args.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

            if ((m_TouchTool != null) && (!IsDesignMode) && !this.disposed)
			{
				m_TouchTool.MouseDown(e);
			}
		}

        /// <summary>
        /// Starts scrolling inside a scrollable ItemStyle of the selected row.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="rowIndex"></param>
        /// <param name="cItemStyle"></param>
        private void Mouse_ItemScrolling(MouseEventArgs e, int rowIndex , ItemStyle cItemStyle)
        {

            // rowIndex may equal Rows.Count here.
            if (cItemStyle == null || rowIndex < 0 || rowIndex > this.Rows.Count)
            {
                return;
            }

            RowItem tmpRowItem = GetRowItem(rowIndex, cItemStyle);
            if (tmpRowItem == null)
            {
                return;
            }

            // Only scrollable item styles with scrolling enabled get touch input redirected.
            if (this.currentlyClickedItemStyle is IScrollableItemStyle
                && ((IScrollableItemStyle)(this.currentlyClickedItemStyle)).ScrollingEnabled )
            {
                if (m_itemScrollBar != null)
                {
                    m_itemScrollBar.BeginScroll(tmpRowItem, (IScrollableItemStyle)this.currentlyClickedItemStyle);
                }
                else
                {
                    m_itemScrollBar = new ItemScrollController(this);
                    m_itemScrollBar.BeginScroll(tmpRowItem, (IScrollableItemStyle)this.currentlyClickedItemStyle);
                }
            }
        }

        /// <summary>
        /// Overrides the base class OnMouseMove method.
        /// </summary>
        /// <param name="e">Mouse event args.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

            if ((m_TouchTool != null) && (!IsDesignMode) && !this.disposed)
			{
				m_TouchTool.MouseMove(e);
			}
		}

        /// <summary>
        /// Overrides the base class OnMouseUp method.
        /// </summary>
        /// <param name="e">Mouse event args.</param>
        protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

            if ((m_TouchTool != null) && (!IsDesignMode) && !this.disposed)
			{
				m_TouchTool.MouseUp(e);
			}
		}

        /// <summary>
        /// Returns the index of the row at the given point, or -1.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="firstRowY">The top of the found row.</param>
        private int GetRowPositionAtPoint(int x, int y, out int firstRowY)
        {
            int idx = TopRowIdx;
            // Starts at the top row found by the last paint, including its hidden part, so
            // hit-tests match what is on screen.
            int posY = -firstRowSkipped + GetMyClientRectangle().Top;
            firstRowY = -1;
            do
            {
                if (idx < 0 || idx >= AllRowsCount)
                {
                    return -1;
                }

                Row aRow = GetRow(idx);

                if (aRow == null || aRow.IsEmpty)
                {
                    break;
                }

                RowStyle rowStyle;
                if (idx == SelectedIndex)
                {
                    rowStyle = this.RowStyles[aRow.SelectedRowStyle];
                }
                else
                {
                    rowStyle = this.RowStyles[aRow.NormalRowStyle];
                }
                firstRowY = posY;
                posY += rowStyle.RowHeight;
                ++idx;
            } while (posY < y - rowFromTop);
            // With an empty row hit first, the index before it is returned.
            return idx - 1;
        }

		#region Touchlist Cacheing [Optimaztion method 2]
		/// <summary>
		/// Returns true to indicate that this TouchList caches its background internally. This will force the TouchList.Background property to return the cached background.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool CacheBackground
		{
			get
			{
				// Always true, so the base class keeps the background bitmap between paints.
				return true;
			}
		}
        #endregion

        /// <summary>
        /// Overrides the base class OnPaint method.
        /// </summary>
        /// <param name="e">Paint event args.</param>
        protected override void OnPaint(PaintEventArgs e)
		{
            // OnLoad runs once, on the first paint, because that is the first point at which the
            // size, parent and binding context are settled.
            if (this.onLoad)
            {
                this.onLoad = false;
                this.OnLoad();
            }
            base.OnPaint(e);
		}

        private Size GetScaledSize()
        {
            // Multiplies by each scale factor and then truncates. For example, a base width of 240
            // with a factor of 1.5 gives 360.
            return
                new Size((int)(HardwareParameters.ScaleFactor.ScaleDimensions.Width * this.baseSize.Width),
                    (int)(HardwareParameters.ScaleFactor.ScaleDimensions.Height * this.baseSize.Height));
        }

        private void ResizeEntireArea(Size size)
        {
            // Stores the size divided by the scale factor, so GetScaledSize can later multiply it
            // back and compare it with the current size. For example, a Width of 480 with a width
            // factor of 2.0 is stored as 240.
            this.baseSize = new Size((int)(size.Width / HardwareParameters.ScaleFactor.ScaleDimensions.Width),
                                     (int)(size.Height / HardwareParameters.ScaleFactor.ScaleDimensions.Height));
        }
        
        /// <summary>
        /// Overrides the Resize event handler.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			// Resizing drops the cached background and cursor images because both are rendered at
			// the old control size.
			this.CleanBackBuffer();

			// Until the first paint has run OnLoad, baseSize is still empty, so item styles are
			// not resized.
			if (!this.onLoad)
			{
				Size scaledSize = this.GetScaledSize();
				if (!scaledSize.IsEmpty)
				{
					foreach (RowStyle rowStyle in this.RowStyles)
					{
						// Passes the width change since the last resize (current width minus
						// scaled base width) so item styles anchored left and right can stretch by
						// that many pixels. The height delta is always 0.
						rowStyle.ItemStyles.ResizeItems(Size.Width - this.GetScaledSize().Width, 0f);
					}

					// Rebases after resizing, so the next OnResize sees only the change made after
					// this one.
					this.ResizeEntireArea(Size);
				}
			}

			// The row buffer and its Graphics are sized from the old background and must be
			// recreated on the next Draw.
			if (this.workingGraphic != null)
			{
                this.workingGraphic.Dispose();
                this.workingGraphic = null;
			}

            if (this.gfxRowBuffer != null)
            {
                this.gfxRowBuffer.Dispose();
                this.gfxRowBuffer = null;
            }

            // Setting -1 makes the MaxTopRowIdx getter recompute against the new height.
            this.MaxTopRowIdx = -1;
			this.ForceRefresh();
        }

        /// <summary>
        /// Scales the control, its item styles, the scrollbar width and the cursor radius.
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="specified"></param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            this.RowStyles.ScaleItems(factor);
            // Scrollbar width and cursor radius are scaled along with the item styles when the
            // form scales. Truncated to int.
            scrollBarWidth = (int)(scrollBarWidth * factor.Width);
            cursorRadius = (int)(cursorRadius * factor.Width);
        }

        /// <summary>
        /// Releases the cached background and cursor images.
        /// </summary>
        internal void CleanBackBuffer()
        {
            if (this.m_CachedBackground != null)
            {
                this.m_CachedBackground.Dispose();
                this.m_CachedBackground = null;
            }
            CleanCursorImageCache();
        }

        private int GetAbsoluteRowStyle(int rowIndex, bool isSelected)
        {
            // -1 outside the row range. GetRowSelHeight turns that into height 0.
            if (rowIndex < 0 || rowIndex >= AllRowsCount)
                return -1;
            // Rows not yet gathered use the default style indexes, so heights are known without
            // loading data.
            if (rowIndex >= this.Rows.Count || this.Rows[rowIndex].IsEmpty)
                return isSelected ? Row.DefaultSelectedRowStyle : Row.DefaultNormalRowStyle;
            return isSelected ? this.Rows[rowIndex].SelectedRowStyle : this.Rows[rowIndex].NormalRowStyle;
        }
        /// <summary>
        /// Gets a Row.
        /// </summary>
        /// <param name="rowIndex">Index of the row to be obtained.</param>
        /// <returns>The Row.</returns>
        private Row GetRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= AllRowsCount)
			{
				return null;
			}

			if (rowIndex >= this.Rows.Count || this.Rows[rowIndex].IsEmpty)
			{
				Row newRow = this.GetTmpRow(rowIndex);

				if (newRow != null)
				{
					// The gathered row is stored in the cache so later calls return it directly.
					this.Rows[rowIndex] = newRow;
					this.Rows[rowIndex].IsEmpty = false;
				}

				return newRow;
			}

            return this.Rows[rowIndex];
        }

        /// <summary>
        /// Returns the RowItem of the given row for the given ItemStyle.
        /// </summary>
        /// <param name="entryIndex"></param>
        /// <param name="styleSource"></param>
        private RowItem GetRowItem(int entryIndex, ItemStyle styleSource)
        {
            if (styleSource == null)
            {
                return null;
            }
            
            Row row = null;
            if (AllRowsCount > 0)
            {
                row = this.GetRow(entryIndex);
            }
            else if (this.Rows.Count > 0)
            {
                // Without a count, cached rows are indexed directly.
                row = this.Rows[entryIndex];
            }

            if (row != null && row.Items.ContainsKey(styleSource.Name))
            {
                return row.Items[styleSource.Name];
            }

            return null;
        }

        /// <summary>
        /// Gathers the row with the given index.
        /// </summary>
        /// <param name="rowIndex"></param>
		private Row GetTmpRow(int rowIndex)
		{
            return GatheringRow(rowIndex);
		}

		internal void RecalculateDocumentHeight()
		{
			int documentHeight = 0;

			// The sum of all row heights, with the selected row at its selected height. The cost
			// grows with the row count on every call.
			for(int row = 0; row < this.AllRowsCount; row++)
			{
				documentHeight += GetRowHeight(row);
			}

			this.DocumentDimensions = new Size(this.DocumentDimensions.Width, documentHeight);
		}

		#region Editing Items inside the TouchList
		/// <summary>
		/// This method is used by ItemStyles when they want to switch
		/// into EditMode. As a user of the TouchList there is no need
		/// to call this method directly.
		/// </summary>
		/// <remarks>
		///	BeginRowItemEditing puts the passed in eis's EditControl
		///	through IControlBitmap interface into the TouchList.
		/// When this is done it retrieves the Event to allow the user 
		/// to tune the control properties mostly the Data.
		/// </remarks>
		/// <param name="eis"></param>
		/// <param name="ri"></param>
        public void BeginRowItemEditing(ItemStyle eis, RowItem ri)
        {
            // call for EditableItemStyle
            if (eis is EditableItemStyle)
            {
                EditableItemStyle editableIS = eis as EditableItemStyle;
                if (editableIS.EditControl == null)
                {
                    return;
                }

                // Only one item is edited at a time. A running edit is ended first.
                if (this.EditingItemStyle != null)
                {
                    ForceEndRowItemEditing();
                }

                this.EditingItemStyle = editableIS;
                this.EditingRowItem = ri;

                // The edit control is placed over the item in the selected row, shifted by the
                // scroll offset.
                Point editingRelCoords = GetRowPointPositionByIndex(SelectedIndex);
                (this.EditingItemStyle as EditableItemStyle).EditControl.Bounds = 
                    new Rectangle(EditingItemStyle.Bounds.X + editingRelCoords.X,
                                  EditingItemStyle.Bounds.Y + editingRelCoords.Y - OffsetY,
                                  EditingItemStyle.Bounds.Width,
                                  EditingItemStyle.Bounds.Height);
               
                // Raised before the control is added, so handlers can set it up before it is
                // shown.
                OnEditingBegun(new EditingBegunEventArgs(EditingItemStyle as EditableItemStyle, ri));

                base.Controls.Add((EditingItemStyle as EditableItemStyle).EditControl);

                (EditingItemStyle as EditableItemStyle).EditControl.BringToFront();
                (EditingItemStyle as EditableItemStyle).EditControl.Show();
                (EditingItemStyle as EditableItemStyle).EditControl.Focus();
            }
            // call for AutoEditableItemStyle
            else if (eis is AutoEditableItemStyle)
            {
                AutoEditableItemStyle editableIS = eis as AutoEditableItemStyle;
                if (editableIS.EditControl == null)
                {
                    return;
                }

                if (this.EditingItemStyle != null)
                {
                    ForceEndRowItemEditing();
                }

                // Prepare the editing of this row
                this.EditingItemStyle = editableIS;
                this.EditingRowItem = ri;

                Point editingRelCoords = GetRowPointPositionByIndex(SelectedIndex);
                (this.EditingItemStyle as AutoEditableItemStyle).EditControl.Bounds = 
                    new Rectangle(EditingItemStyle.Bounds.X + editingRelCoords.X,
                                  EditingItemStyle.Bounds.Y + editingRelCoords.Y - OffsetY,
                                  EditingItemStyle.Bounds.Width,
                                  EditingItemStyle.Bounds.Height);

                (this.EditingItemStyle as AutoEditableItemStyle).EditData = this.EditingRowItem.Data;

                AutoEditingBeginEventArgs aebea = new AutoEditingBeginEventArgs(this.EditingItemStyle as AutoEditableItemStyle, this.EditingRowItem);
                OnAutoEditingBegin(aebea);
                // The handler can cancel, in which case no control is shown and the editing state
                // is cleared.
                if (aebea.ShouldEditingBegin == false)
                {
                    this.EditingItemStyle = null;
                    this.EditingRowItem = null;
                    return;
                }

                // register self to EditingFinished event
                (EditingItemStyle as AutoEditableItemStyle).EditingFinished
                    += new EditingEventHandler(OnEditingFinished);

                // Start editing this row
                base.Controls.Add((EditingItemStyle as AutoEditableItemStyle).EditControl);

                (EditingItemStyle as AutoEditableItemStyle).EditControl.BringToFront();
                (EditingItemStyle as AutoEditableItemStyle).EditControl.Show();
                (EditingItemStyle as AutoEditableItemStyle).EditControl.Focus();
            }
        }

		/// <summary>
		/// Called when editing of an AutoEditableItemStyle finished.
		/// </summary>
        private void OnEditingFinished(object sender, EditingEventArgs e)
        {
			AutoEditingEndEventArgs ea = new AutoEditingEndEventArgs(EditingItemStyle as AutoEditableItemStyle, this.EditingRowItem);

			// Any other finish type leaves SaveChanges at its default.
			if (e.AfterEditingFinished == EditingFinishedType.Discard)
			{
				ea.SaveChanges = false;
			}
			else if (e.AfterEditingFinished == EditingFinishedType.SaveChanges)
			{
				ea.SaveChanges = true;
			}
			OnAutoEditingEnd(ea);

			// save the edited value if the TouchList user tells so
			AutoEditableItemStyle saController = sender as AutoEditableItemStyle;
			// Data is saved only when allowed and the edited value has the same type as the
			// current one.
			if ((saController != null) && (ea.SaveChanges == true) && // save only when TouchList publisher allows so and editing wasn't forced
				(this.EditingRowItem.Data.GetType().Equals(saController.EditData.GetType()))) // saController is the one whose EditControl are we interested in
			{
				this.EditingRowItem.Data = saController.EditData;
			}

			// clear the event handlers and exit the EditMode
			EndRowItemEditing();
        }

        /// <summary>
        /// The EditMode end of a AutoEditableItemStyle is forced via ForceEditingFinished method (not by hiding the control - tapping on another row). 
        /// </summary>
        public void ForceEndRowItemEditing()
        {
            // force AutoEditableItemStyle
            if (this.EditingItemStyle != null)
            {
                if (this.EditingItemStyle is AutoEditableItemStyle)
                {
                    // exit the EditMode without saving the changes
                    (this.EditingItemStyle as AutoEditableItemStyle).
                        ForceEditingFinished(new EditingEventArgs(EditingFinishedType.Discard));
                }
                else if (this.EditingItemStyle is EditableItemStyle)
                {
                    // force EditableItemStyle - there is no storage for the editing data
                    EndRowItemEditing();
                }
            }
        }

		/// <summary>
		/// This method is being called if an editing of a RowItem was finished.
		/// Regardless which editable ItemStyle controlled the editing and regarless 
		/// the EditControl editing mode was entered the TouchList will restore itself 
		/// as if nobody was in editing mode.
		/// </summary>
        public void EndRowItemEditing()
        {
            if (this.EditingItemStyle != null)
            {
                if (this.EditingItemStyle is AutoEditableItemStyle)
                {
                    // unregister self from the AutoEditingFinished event
                    (EditingItemStyle as AutoEditableItemStyle).EditingFinished 
                        -= new EditingEventHandler(OnEditingFinished);

                    // remove the work control and its EditData pointer from this TouchList
                    if (base.Controls.Contains((EditingItemStyle as AutoEditableItemStyle).EditControl))
                    {
                        base.Controls.Remove((EditingItemStyle as AutoEditableItemStyle).EditControl);
                    }
                    (EditingItemStyle as AutoEditableItemStyle).EditControl.Hide();

                    this.EditingItemStyle = null;
                    this.EditingRowItem = null;
                }
                else if (this.EditingItemStyle is EditableItemStyle)
                {
                    // remove the EditControl from the TouchList
                    if (base.Controls.Contains((EditingItemStyle as EditableItemStyle).EditControl))
                    {
                        base.Controls.Remove((EditingItemStyle as EditableItemStyle).EditControl);
                    }
                    (EditingItemStyle as EditableItemStyle).EditControl.Hide();

                    this.EditingItemStyle = null;
                    this.EditingRowItem = null;
                }
            }
        }
		#endregion

		#region DataBinding helper methods

        /// <summary>
        /// Returns the top-left point of the row in document coordinates.
        /// </summary>
        /// <param name="rowIndex"></param>
        private Point GetRowPointPositionByIndex(int rowIndex)
        {
            // A negative index, or one past both the cached rows and the count, gives Point.Empty.
            if (rowIndex < 0 || rowIndex >= this.Rows.Count && rowIndex >= AllRowsCount)
            {
                return Point.Empty;
            }

            //vertical location y-coordinate excluding the borders
            int locationY = 0;
            int rows;
            for (rows = 0; rows < rowIndex; ++rows)
            {
                locationY += GetRowHeight(rows);
            }

            Rectangle rect = GetMyClientRectangle();
            return new Point(rect.X, GetMyClientRectangle().Y + locationY);
        }

        /// <summary>
        /// Returns the bounds of the row on the screen.
        /// </summary>
        /// <param name="row"></param>
        private Rectangle GetRectangleByRowPosition(int row)
        {
            // Rows that are not cached give an empty rectangle, so callers skip invalidating them.
            if (row < 0 || row >= this.Rows.Count)
            {
                return Rectangle.Empty;
            }
            Point posy = GetRowPointPositionByIndex(row);
            return new Rectangle(GetMyClientRectangle().X, GetMyClientRectangle().Y + posy.Y - OffsetY,
                                    GetMyClientRectangle().Width, GetRowHeight(row));
        }
		#endregion

        /// <summary>
        /// Handles the touch events of the touch tool.
        /// </summary>
		public void TouchAction(TouchEventType aTouchEventType, int beginX, int beginY, int endX, int endY)
        {
            bool refreshIt = false;
            int rowTop;

            switch (aTouchEventType)
            {
                case TouchEventType.Move:
                    {
                        this.OnScrolling(new ScrollingEventArgs(new Point(OffsetX, OffsetY)));
                        // Scrolling ends any edit, since the edit control would not move with the
                        // content.
                        this.ForceEndRowItemEditing();

                        // Inform ItemStyle that it leaves its active state 
                        if (currentlyClickedItemStyle != null)
                        {
                            // Moving cancels the pressed state of the item under the finger.
                            refreshIt = currentlyClickedItemStyle.OnMouseUp();
                        }
                        if (ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
                            m_ScrollBar.FadeIn();
                        if (refreshIt)
                        {
                            InvalidateItemStyle(currentlyClickedItemStyle, currentlyClickedRowIndex);
                        }
                        currentlyClickedItemStyle = null;
                        currentlyClickedRowIndex = -1;

                        if (!refreshIt)
                        {
                            return;
                        }
                        RefreshForeground();
                    }
                    break;
                case TouchEventType.Tap:
                    {
                        //calculate coords
                        int beginRowIndex = GetRowPositionAtPoint(beginX, beginY, out rowTop);
                        // A tap counts only when it starts and ends on the same row.
                        int endRowIndex = GetRowPositionAtPoint(endX, endY, out rowTop);
                        ItemStyle endItem = GetRowItemStyleAtPoint(beginRowIndex, endX, endY);
                        RowItem endRowItem = GetRowItem(beginRowIndex, endItem);

                        if (beginRowIndex == endRowIndex && beginRowIndex >= 0)
                        {
                            // tapped row was already selected
                            if (beginRowIndex == SelectedIndex && this.Rows[beginRowIndex].IsSelectable == true)
                            {
                                this.OnSelectedItemPressed();
                            }
                            // select touched row
                            else if (beginRowIndex >= 0 && beginRowIndex < AllRowsCount &&
                                     this.Rows[beginRowIndex].IsSelectable == true)
                            {
                                // An edit is kept only when the tap hits the item that is being
                                // edited.
                                if (endRowItem != EditingRowItem)
                                    ForceEndRowItemEditing();
                                SelectedIndex = beginRowIndex;
                                OnSelectedIndexChanged(SelectionType.ByMouse);
                            }
                            else if ( beginRowIndex == -1)
                            {
                                ForceEndRowItemEditing();
                                SelectedIndex = beginRowIndex;
                                OnSelectedIndexChanged(SelectionType.ByMouse);
                            }

                            //selection is in edit mode -> activate control
                            if ((EditingItemStyle != endItem && endItem is EditableItemStyle) ||
                                (endItem is AutoEditableItemStyle && endRowItem != null))
                            {
                                BeginRowItemEditing(endItem, endRowItem);
                            }
                        }

                        // handle all cases with focus
                        // if touchlist hasn't got the focus, try to get it
                        if(EditingItemStyle == null && !Focused)
                        {
                            FocusMe();
                        }
                        // if some control inside the AutoEditableItemStyle got focus, force it to get it as well
                        else if(EditingItemStyle != null)
                        {
                            ForceFocus();
                        }
                    }
                    break;
                case TouchEventType.Down:
                    {
                        //calculate coords
                        currentlyClickedRowIndex = GetRowPositionAtPoint(beginX, beginY, out rowTop);
                        if (currentlyClickedRowIndex > -1)
                        {
                            currentlyClickedItemStyle = GetRowItemStyleAtPoint(currentlyClickedRowIndex, endX, endY);
                            if (currentlyClickedItemStyle != null)
                            {
                                refreshIt = currentlyClickedItemStyle.OnMouseDown();
                            }
                        }
                        else
                        {
                            currentlyClickedItemStyle = null;
                        }

                        // Pressing inside the selected row may start scrolling a scrollable item.
                        if (currentlyClickedRowIndex > -1 && currentlyClickedRowIndex == SelectedIndex)
                        {
                            Mouse_ItemScrolling(new MouseEventArgs(MouseButtons.Left, 1, beginX, beginY, 0),currentlyClickedRowIndex,currentlyClickedItemStyle);
                        }
                        if (!refreshIt)
                        {
                            return;
                        }
                        InvalidateItemStyle(currentlyClickedItemStyle, currentlyClickedRowIndex);
                        RefreshForeground();
                    }
                    break;
                case TouchEventType.Up:
                    {
                        int endRowIndex = GetRowPositionAtPoint(endX, endY, out rowTop);
                        refreshIt = false;

                        // if clicked and endpos rows are the same
                        if (currentlyClickedRowIndex != endRowIndex)
                        {
                            break;
                        }
						
                        ItemStyle endItem = GetRowItemStyleAtPoint(endRowIndex, endX, endY);

                        if (endItem != null)
                        {
                            // if clicked and endpos items are the same
                            if (endItem == currentlyClickedItemStyle && base.ClientRectangle.Contains(endX, endY))
                            {
                                RowItem endRowItem = GetRowItem(currentlyClickedRowIndex, currentlyClickedItemStyle);
                                
                                System.Drawing.Point endRowPt = GetRowPointPositionByIndex(currentlyClickedRowIndex);
                                this.OnItemClicked(new ItemClickedEventArgs(
                                    currentlyClickedItemStyle, 
                                    currentlyClickedRowIndex,
                                    endRowItem,
                                    new Point(endRowPt.X, endRowPt.Y - OffsetY)));
                                refreshIt = currentlyClickedItemStyle.OnClick(endRowItem);
                                this.OnRowItemClicked(new RowItemClickedEventArgs(currentlyClickedItemStyle.Name, currentlyClickedRowIndex));

                                // another item is being edited: stop its editing
                                if (EditingItemStyle != currentlyClickedItemStyle && EditingItemStyle != null)
                                {
                                    ForceEndRowItemEditing();
                                }
                            }
                            else
                            {
                                refreshIt = endItem.OnMouseUp();
                            }
                        }

                        // Inform ItemStyle that it leaves Active State
                        if (refreshIt)
                            InvalidateItemStyle(currentlyClickedItemStyle, currentlyClickedRowIndex);

                        currentlyClickedItemStyle = null;
                        currentlyClickedRowIndex = -1;

                        if (!refreshIt)
                        {
                            break;
                        }

                        RefreshForeground();
                    }
                    break;
                case TouchEventType.MoveAbsoluteStart:
                    this.OnScrolling(new ScrollingEventArgs(new Point(OffsetX, OffsetY)));
                    break;
                case TouchEventType.MoveAbsoluteEnd:
                    // fade out
                    if (ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
                        m_ScrollBar.FadeOut();
                    break;
            }
        }

        /// <summary>
        /// Adds the bounds of the clicked ItemStyle to the invalid region.
        /// </summary>
        /// <param name="clickedItemStyle"></param>
        /// <param name="clickedRowIndex"></param>
        private void InvalidateItemStyle(ItemStyle clickedItemStyle, int clickedRowIndex)
        {
            Rectangle clickedRowPosition = GetRectangleByRowPosition(clickedRowIndex);

            if (!clickedRowPosition.IsEmpty)
            {
                Rectangle aSmallerrect = clickedItemStyle.Bounds;
                // The item bounds are row-relative, so they are moved onto the row's screen
                // position.
                aSmallerrect.Offset(clickedRowPosition.X, clickedRowPosition.Y);
                InvalidRegion.Union(aSmallerrect);
            }
        }

        /// <summary>
        /// Gives the focus to the EditControl of the item being edited.
        /// </summary>
        private void ForceFocus()
        {
            if (this.EditingItemStyle != null)
            {
				
                if (EditingItemStyle is EditableItemStyle)
                {
                    EditableItemStyle iStyle = this.EditingItemStyle as EditableItemStyle;
                    if (iStyle != null && iStyle.EditControl != null && !iStyle.EditControl.Focused)
                    {                        
                        iStyle.EditControl.Focus();
                    }
                }
                else if (EditingItemStyle is AutoEditableItemStyle)
                {
                    AutoEditableItemStyle iStyle = this.EditingItemStyle as AutoEditableItemStyle;
                    if (iStyle != null && iStyle.EditControl != null && !iStyle.EditControl.Focused) 
					{
						iStyle.EditControl.Focus();
					}
					
                }
            }
        }

        /// <summary>
        /// Sets the focus to the TouchList.
        /// </summary>
        protected virtual bool FocusMe()
        {
            return base.Focus();
        }

        /// <summary>
        /// The size of the whole document to enable scrolling.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size DocumentDimensions
        {
            get 
            {
                return documentDimensions;
            }
            set 
            {
                documentDimensions = value;
            }
        }

        /// <summary>
        /// The horizontal scroll position.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int OffsetX
        {
            get
            {
                return offsetX;
            }
            set
            {
                offsetX = value;
            }
        }

        /// <summary>
        /// The vertical scroll postion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int OffsetY
        {
            get
            {
                return offsetY;
            }
            set
            {
                // Every assignment repaints. Code that sets several values writes the field
                // directly.
                offsetY = value;
                this.RefreshForeground();
            }
        }
        /// <summary>
        /// The visible viewport.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size ViewDimensions
        {
            get
            {
                return GetMyClientRectangle().Size;
            }
            set
            {
                // nothing to do
            }
        }

        /// <summary>
        /// The bounds of the scrollbar.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle VerticalScrollBarArea
        {
            get
            {
                Rectangle inner = GetMyClientRectangle();
                // A strip of ScrollBarWidth along the right edge inside the border.
                return new Rectangle(inner.Right - this.ScrollBarWidth, GetMyClientRectangle().Top, 
                    this.ScrollBarWidth, GetMyClientRectangle().Height);
            }
        }


        /// <summary>
        /// Height of the viewport.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VerticalViewDimension
        {
            get
            {
                return this.ViewDimensions.Height;
            }
        }

        /// <summary>
        /// Height of the scrollable surface.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int VerticalDocumentDimension
        {
            get
            {
                // The designer reports half the view height so the preview scrollbar is visible.
                if (this.IsDesignMode)
                    return VerticalViewDimension / 2;

                return this.DocumentDimensions.Height;
            }
        }

        /// <summary>
        /// Makes the scrollbar able to paint its background.
        /// </summary>
        public void GetScrollbarBackground(Graphics gfx, Rectangle area)
        {
            // The scrollbar paints its fading background from the last frame of rows.
            if (this.gfxRowBuffer != null) gfx.DrawImage(this.gfxRowBuffer, 0, 0, area, GraphicsUnit.Pixel);
        }

        #region Nested type: ItemScrollController

        /// <summary>
        /// Redirects the touch input to a scrollable ItemStyle and shows its scroll indicator.
        /// </summary>
        private sealed class ItemScrollController : ITouchable, IVerticallyScrollable, IDisposable
        {
            #region private variables

            private int oldMaxOverdragDistance;
            private TouchList parent;
            private RowItem rowItem;

            /// <summary>
            /// The ItemStyle that is currently scrolled.
            /// </summary>
            public IScrollableItemStyle scrollableItem;

            private VerticalIndicatorScrollBar scrollIndicator;
            private int scrollBarHalfWidth;
            private bool isDisposed;
            private System.Drawing.Size documentDimensions = System.Drawing.Size.Empty;
            private System.Drawing.Size viewDimensions = System.Drawing.Size.Empty;

            #endregion

            public ItemScrollController(TouchList parent)
            {
                this.parent = parent;
                // The item's indicator is half as wide as the main scrollbar, rounded up. For
                // example, 5 gives 3. The corner radius is a quarter, rounded down.
                scrollBarHalfWidth = (int) Math.Ceiling(parent.VerticalScrollBarArea.Width/2f);
                scrollIndicator = new VerticalIndicatorScrollBar(this, this.parent);
                scrollIndicator.ScrollBarColor = this.parent.ScrollBarColor; 
                scrollIndicator.Radius = (int) Math.Floor(parent.VerticalScrollBarArea.Width/4f);
                scrollIndicator.Visible = false;
                scrollIndicator.TrackLineVisible = true;
                scrollIndicator.TrackLineWidth = 1.0f;
                scrollIndicator.TrackLineColor = parent.ItemStyleScrollBarTrackLineColor;
                scrollIndicator.Parent = this;
                scrollIndicator.InvokingControl = this.parent;
                scrollIndicator.MaxOpacity = parent.ScrollBarMaxOpacity;
                scrollIndicator.Opacity = parent.ScrollBarMaxOpacity;
            }

            /// <summary>
            /// Half of the width of the parent's scrollbar.
            /// </summary>
            public int GetScrollBarHalfWidth()
            {
                return scrollBarHalfWidth;
            }

            /// <summary>
            /// The scroll indicator of the scrolled item.
            /// </summary>
            public VerticalIndicatorScrollBar GetScrollIndicator()
            {
                return scrollIndicator;
            }

            /// <summary>
            /// Updates the document and view dimensions of the scrolled item.
            /// </summary>
            private void SetItemScrollInfo()
            {
                using (Graphics g = this.parent.CreateGraphics())
                {
                    this.SetDocumentDimensions(this.scrollableItem.GetDocumentDimensions(g, this.rowItem));
                    this.SetViewDimensions(this.scrollableItem.GetViewDimensions(g));
                }
            }

            /// <summary>
            /// Performs the initial setup of the scrolling and takes over the touch input if the item's content is larger than its view.
            /// </summary>
            /// <param name="rowItem"></param>
            /// <param name="isd"></param>
            public void BeginScroll(RowItem rowItem, IScrollableItemStyle isd)
            {
                this.rowItem = rowItem;
                this.scrollableItem = isd;

                SetItemScrollInfo();

                // Content that fits needs no scrolling, and the touch handler stays with the list.
                if (DocumentDimensions.Height <= ViewDimensions.Height && DocumentDimensions.Width <= ViewDimensions.Width)
                {
                    // nothing to scroll
                    this.scrollableItem = null;
                    return;
                }
                // Touch input goes to this controller until ChangeDragSettings hands it back.
                // Overdrag is turned off meanwhile and restored later.
                this.parent.m_TouchTool.Parent = this;
                oldMaxOverdragDistance = this.parent.m_TouchTool.MaxOverdragDistance;
                this.parent.m_TouchTool.MaxOverdragDistance = 0;
            }

            public System.Drawing.Size DocumentDimensions
            {
                get { return documentDimensions; }
            }

            public void SetDocumentDimensions(System.Drawing.Size value)
            {
                documentDimensions = value;
            }

            #region ITouchable Members

            /// <summary>
            /// The horizontal scroll position of the scrolled item.
            /// </summary>
            public int OffsetX
            {
                // The scroll position is kept on the row item, so each item remembers its own
                // offset.
                get { return this.rowItem.Offset.X; }
                set { this.rowItem.Offset = new Point(value, this.rowItem.Offset.Y); }
            }

            /// <summary>
            /// The vertical scroll position of the scrolled item.
            /// </summary>
            public int OffsetY
            {
                get { return this.rowItem.Offset.Y; }
                set { this.rowItem.Offset = new Point(this.rowItem.Offset.X, value); }
            }

            /// <summary>
            /// Handles the touch events while the item is scrolled.
            /// </summary>
            public void TouchAction(TouchEventType e, int beginX, int beginY, int endX, int endY)
            {
                this.scrollIndicator.Visible = true;
                switch (e)
                {
                    // A tap, the end of a kinetic scroll, or a jump without kinetic scrolling ends
                    // the item scroll.
                    case TouchEventType.Tap:
                        this.ChangeDragSettings();
                        break;
                    case TouchEventType.MoveAbsoluteEnd:
                        if (this.parent.m_TouchTool.KineticDragEnabled)
                            this.ChangeDragSettings();
                        break;
                    case TouchEventType.QuantumLeap:
                        if (!this.parent.m_TouchTool.KineticDragEnabled)
                            this.ChangeDragSettings();
                        break;
                }
				
				parent.RefreshEntireForeground();
            }

            /// <summary>
            /// Restores the touch tool settings and gives the touch input back to the TouchList.
            /// </summary>
            private void ChangeDragSettings()
            {
                this.parent.m_TouchTool.MaxOverdragDistance = this.oldMaxOverdragDistance;
                this.scrollIndicator.Visible = false;
                this.parent.m_TouchTool.Parent = this.parent;
                this.parent.RefreshEntireForeground();
            }

            #endregion

            #region IVerticallyScrollable Members

            public System.Drawing.Size ViewDimensions
            {
                get { return viewDimensions; }
            }

            public void SetViewDimensions(System.Drawing.Size value)
            {
                viewDimensions = value;
            }

            /// <summary>
            /// The bounds of the item's scrollbar.
            /// </summary>
            public Rectangle VerticalScrollBarArea
            {
                get
                {
                    Rectangle bounds = this.scrollableItem.Bounds;
                    return new Rectangle(bounds.X + this.scrollableItem.Bounds.Width - GetScrollBarHalfWidth(), this.scrollableItem.Bounds.Y, GetScrollBarHalfWidth(),
                                          this.scrollableItem.Bounds.Height);
                }
            }

            public int VerticalViewDimension
            {
                get { return ViewDimensions.Height; }
            }

            public int VerticalDocumentDimension
            {
                get { return DocumentDimensions.Height; }
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                // isDisposed is never set, so a repeated call is stopped by the null check
                // instead.
                if (!isDisposed && scrollIndicator != null)
                {
                    scrollIndicator.Dispose();
                    scrollIndicator = null;
                }
            }

            #endregion
        }
        #endregion
    }

}
