/*
 * Hosts a vertically scrolling, owner-drawn list whose rows are laid out by group templates and
 * whose row data and cells are fetched lazily from a parent FileListView. Scroll state is a top
 * row index plus _firstRowOffset (pixels of that row hidden above the top edge), with offsetY and
 * firstItemBias holding bounce amounts past either end. ScrollBy clamps a raw position into
 * scrollBase and hands the in-range change to ScrollUp or ScrollDown. Painting always goes through
 * EnsureLayout, a lazily created back buffer and DrawContent, and RefreshCanvas repaints
 * synchronously so the easing loops show each frame. Selection takes two steps: SetSelectedRow
 * changes the index, then SetSelectedIndex scrolls it into view and raises the events. The
 * selected row can use a different group template with a different height, so a selection change
 * clears the cached last-visible-row measurement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

internal sealed partial class PagedListControl : System.Windows.Forms.UserControl, IScrollHost
{
	/// <summary>
	/// Default empty-list message, obtained from Strings.Get once in the static initializer.
	/// </summary>
	private static string defaultEmptyText = Strings.Get( 1870719275 );
	/// <summary>
	/// Scale factor shared by all instances; it multiplies the scrollbar width, the row height, the
	/// initial tap tolerance and the 10-pixel stop threshold of the bounce easing.
	/// </summary>
	internal static SizeF scale = new SizeF( 1f, 1f );

	private System.ComponentModel.IContainer components;

	public event EventHandler RowActivated;
	public event EventHandler EnterPressed;
	public event EventHandler SelectedRowTapped;
	internal event ItemsChangedHandler SelectionChanging;
	public event ItemActivatedHandler SelectionChanged;
	public event LinkClickedHandler LinkClicked;

	private bool _showSeparators;
	private Color _separatorColor = Color.LightGray;
	/// <summary>
	/// Once set, the bitmap belongs to the control: ReleaseResources disposes it.
	/// </summary>
	private Bitmap _backgroundImage;
	/// <summary>
	/// Copy of the background image, or of the FileListView default image, stretched to the
	/// control's size. DrawBackground rebuilds it lazily, and it is dropped on resize or when a new
	/// image is set.
	/// </summary>
	private Bitmap _backgroundImageAsBitmap;
	private ImageList _imageList;
	/// <summary>
	/// Group count at the last EnsureLayout pass; a mismatch with the current count triggers
	/// UpdateLayout.
	/// </summary>
	private int _layoutRowCount;
	private Color _borderColor = Color.Gray;
	/// <summary>
	/// Unscaled row height; GetRowHeight multiplies it by scale.Height.
	/// </summary>
	private float _lineHeight;
	private Font _messageFont = new Font( FontFamily.GenericSansSerif, 8f, FontStyle.Bold );
	private string _messageText = defaultEmptyText;
	/// <summary>
	/// Unscaled scrollbar width in pixels; GetScrollBarAreaWidth applies scale.Width.
	/// </summary>
	private int _scrollBarWidth = 5;

	/// <summary>
	/// Group templates, indexed by the group indices that rows report; each supplies a pixel height
	/// and the column items drawn for a row.
	/// </summary>
	internal GroupCollection groups;
	/// <summary>
	/// Selected row index, changed only through SetSelectedRow so that SelectionChanging listeners
	/// can cancel the change.
	/// </summary>
	private int _selectedRow;

	/// <summary>
	/// Back buffer sized to the client area. It is created lazily on the first paint and released
	/// on resize, so the next paint recreates it at the new size.
	/// </summary>
	protected Bitmap buffer;
	protected Graphics bufferG;

	private IScrollBar vscroll;
	/// <summary>
	/// When false, ScrollUp pins at the top without adding to offsetY.
	/// </summary>
	private bool _allowOverscroll = true;

	/// <summary>
	/// Top bounce gap in pixels. While positive, rows are drawn this far down, and ScrollDown uses
	/// it up before moving any row.
	/// </summary>
	protected int offsetY;
	/// <summary>
	/// Bottom bounce amount, set by ScrollBy past maxPoint and eased back to zero by
	/// ResetFirstItemBias.
	/// </summary>
	protected int firstItemBias;
	/// <summary>
	/// Index of the row at the top edge, always clamped by SetTopIndex into 0..groupCount-1.
	/// </summary>
	private int _firstRowIndex;
	/// <summary>
	/// Pixels of the top row hidden above the control; DrawRows starts drawing at -_firstRowOffset.
	/// </summary>
	protected int _firstRowOffset;

	/// <summary>
	/// Per-row layouts, filled lazily by GetRow and replaced whenever the group count changes.
	/// </summary>
	private ItemCollection2 rows;
	internal int groupCount;

	/// <summary>
	/// Key auto-repeat timer: the first tick comes after 100 ms, then one every 10 ms while an
	/// arrow key stays down.
	/// </summary>
	private Timer _timer;
	/// <summary>
	/// Set while the repeat timer runs, so further KeyDown messages for a held key are swallowed.
	/// </summary>
	private bool _isPressUpDown;
	private ScrollDirection _scrollDirection = ScrollDirection.None;

	private ContextMenu _contextMenu;

	private FlingTracker flick;
	/// <summary>
	/// False while fling steps arrive through ScrollStep and true again after EndScroll; a press
	/// made during a fling is not treated as a tap.
	/// </summary>
	private bool _scrollIdle = true;

	private bool isSubscribed;

	private bool _useGradientBackground = true;
	private GradientRenderer.GradientMode _gradientBackgroundStyle;
	private Color _gradientStartColor = Color.White;
	private Color _gradientEndColor = Color.LightBlue;

	private bool _useGradientCursor = true;
	private GradientRenderer.GradientMode _gradientCursorStyle = GradientRenderer.GradientMode.Horizontal;
	private Color _gradientCursorStartColor = Color.Black;
	private Color _gradientCursorEndColor = Color.Gray;

	private ShapeRenderer shapeRenderer;
	private ColorBlend _gradientStyle;

	/// <summary>
	/// scrollBase is the last in-range scroll position, kept between minPoint and maxPoint; the
	/// part of a position beyond these bounds goes to the bounce amounts instead.
	/// </summary>
	private int scrollBase;
	private int minPoint;
	private int maxPoint = 1600;

	/// <summary>
	/// Highest index that can be the top row when fully scrolled down, or -1 when stale;
	/// GetLastVisibleRow recomputes it on demand.
	/// </summary>
	private int _lastVisibleRow = -1;
	/// <summary>
	/// Pixels of that row hidden above the top at full scroll, so that the last row's bottom meets
	/// the control's bottom.
	/// </summary>
	private int _maxOffsetY;

	/// <summary>
	/// Kept so BeginInvoke can re-post ScrollStep and EndScroll calls made from other threads.
	/// </summary>
	private ItemRedrawHandler redrawHandler;
	private ScrollEndHandler scrollEndHandler;

	/// <summary>
	/// Selected index seen by the previous SetSelectedIndex call, used to tell a selection change
	/// from a repeat tap; -1 means none.
	/// </summary>
	private int _lastSelectedRowIndex = -1;

	/// <summary>
	/// Cached cursor image. It is rendered once over the magenta key color and drawn with
	/// selectedRowAttributes, so pixels still holding the key color come out transparent. It is
	/// cleared when the row height, the gradient colors or the size change.
	/// </summary>
	private Bitmap selectedRowGradientBitmap;
	private Color selectedKeyColor = Color.Magenta;
	private ImageAttributes selectedRowAttributes;

	/// <summary>
	/// True between a left press and its release. OnMouseMove and OnMouseUp ignore events outside
	/// that span, and ScrollBy and ScrollStep end a bounce early only when it is false.
	/// </summary>
	private bool _isUserInteracted;
	/// <summary>
	/// Tap tolerance in pixels. OnMouseDown resets it to a third of the pressed row's height, for
	/// example 16 for a 48-pixel row.
	/// </summary>
	private int selectedRowLineShiftY = (int)( 30f * scale.Height );
	/// <summary>
	/// Press point of a possible tap, or (-1, -1) once the pointer has moved too far or the press
	/// came during a fling.
	/// </summary>
	private Point _downLocation;

	public PagedListControl( FileListView parentView )
	{
		InitializeComponent();

		shapeRenderer = new ShapeRenderer();

		// Default cursor gradient. Listening to its changes lets edits to the blend drop the
		// cached cursor bitmap and repaint.
		_gradientStyle = new ColorBlend();
		_gradientStyle.SetStartColor( Color.FromArgb( 177, 216, 233 ) );
		_gradientStyle.SetMiddleColor( Color.FromArgb( 57, 99, 175 ) );
		_gradientStyle.SetEndColor( Color.FromArgb( 0, 64, 128 ) );
		_gradientStyle.SetBackColor( Color.FromArgb( 57, 99, 175 ) );
		_gradientStyle.PropertyChanged += new PropertyChangedEventHandler( gradientBackgroundColor_OnPropChanged );

		rows = new ItemCollection2( parentView );

		// The scrollbar starts hidden; UpdateLayout shows it only when the rows are taller than
		// the control.
		vscroll = new ScrollBar();
		vscroll.SetMinimum( 0 );
		vscroll.SetVisible( false );
		vscroll.SetLargeChange( 1 );
		vscroll.SetMinimumThumbSize( 5 );
		vscroll.AddChanged( new EventHandler( ( sender, args ) => { } ) );

		// This interval is the initial repeat delay; OnRepeatTimerTick shortens it to 10 ms after
		// the first tick.
		_timer = new Timer();
		_timer.Interval = 100;
		_timer.Tick += new EventHandler( OnRepeatTimerTick );

		// The fling tracker receives this control as its target; the X and Y offset accessors
		// below delegate to it.
		this.InitFling();
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		isSubscribed = true;
		// Stops the fling tracker and disposes the font, bitmaps and back buffer before
		// base.Dispose runs.
		ReleaseResources();

		if( disposing && ( components != null ) )
			components.Dispose();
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

		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
	}
	#endregion

	private void OnRowActivated()
	{
		if( RowActivated != null )
			RowActivated( this, EventArgs.Empty );
	}

	private void OnEnterPressed()
	{
		if( EnterPressed != null )
			EnterPressed( this, EventArgs.Empty );
	}

	private void OnSelectedRowTapped()
	{
		if( SelectedRowTapped != null )
			SelectedRowTapped( this, EventArgs.Empty );
	}

	private void OnSelectionChanging( ListItemsEventArgs args )
	{
		if( SelectionChanging != null )
			SelectionChanging( this, args );
	}

	private void OnSelectionChanged( ChangeReason reason )
	{
		if( SelectionChanged != null )
		{
			StateEventArgs args = new StateEventArgs( reason );
			SelectionChanged( this, args );
		}
	}

	private void OnLinkClicked( string name, int rowIndex )
	{
		if( LinkClicked != null )
		{
			ClickArgs args = new ClickArgs( name, rowIndex );
			LinkClicked( this, args );
		}
	}

	internal int GetScrollBarAreaWidth()
	{
		return (int)( _scrollBarWidth * scale.Width );
	}

	/// <summary>
	/// Stores the unscaled width, then at once resizes the scrollbar to full height and re-anchors
	/// it against the right edge.
	/// </summary>
	internal void SetScrollBarAreaWidth( int width )
	{
		_scrollBarWidth = width;
		vscroll.SetSize( new Size( GetScrollBarAreaWidth(), base.Height ) );
		vscroll.SetLocation( new Point( base.Width - vscroll.GetSize().Width, 0 ) );
	}

	internal bool GetAllowOverscroll()
	{
		return _allowOverscroll;
	}

	internal void SetAllowOverscroll( bool allow )
	{
		_allowOverscroll = allow;
	}

	internal int GetTopIndex()
	{
		return _firstRowIndex;
	}

	/// <summary>
	/// Clamps the index into 0..groupCount-1, or to 0 when there are no groups, and mirrors the
	/// result to the scrollbar value. For example, with 5 groups, 9 becomes 4 and -2 becomes 0.
	/// </summary>
	internal void SetTopIndex( int index )
	{
		if( index < 0 )
			_firstRowIndex = 0;
		else if( index >= groupCount )
			_firstRowIndex = groupCount == 0 ? 0 : groupCount - 1;
		else
			_firstRowIndex = index;

		vscroll.SetValue( _firstRowIndex );
	}

	public int GetGroupCount()
	{
		return groupCount;
	}

	/// <summary>
	/// A changed count discards every cached row by building a new collection; if Parent is not a
	/// FileListView, the as-cast passes null.
	/// </summary>
	public void SetGroupCount( int count )
	{
		if( groupCount != count )
		{
			groupCount = count;
			rows = new ItemCollection2( base.Parent as FileListView );
		}
	}

	/// <summary>
	/// These read and write the fling tracker's offsets, not the offsetY bounce field.
	/// </summary>
	public int GetOffsetX()
	{
		return flick.GetOffsetX();
	}

	public void SetOffsetX( int value )
	{
		flick.SetOffsetX( value );
	}

	public int GetOffsetY()
	{
		return flick.GetOffsetY();
	}

	public void SetOffsetY( int value )
	{
		flick.SetOffsetY( value );
	}

	public bool GetUseGradientBackground()
	{
		return _useGradientBackground;
	}

	public void SetUseGradientBackground( bool value )
	{
		this._useGradientBackground = value;
		this.Invalidate();
	}

	protected bool ShouldSerializeUseGradientBackground()
	{
		return _useGradientBackground;
	}

	public GradientRenderer.GradientMode GetGradientDirection()
	{
		return _gradientBackgroundStyle;
	}

	public void SetGradientDirection( GradientRenderer.GradientMode value )
	{
		_gradientBackgroundStyle = value;
		this.Invalidate();
	}

	public Color GetGradientStartColor()
	{
		return _gradientStartColor;
	}

	public void SetGradientStartColor( Color value )
	{
		_gradientStartColor = value;
		this.Invalidate();
	}

	public Color GetGradientEndColor()
	{
		return _gradientEndColor;
	}

	public void SetGradientEndColor( Color value )
	{
		_gradientEndColor = value;
		this.Invalidate();
	}

	public bool GetUseGradientCursor()
	{
		return _useGradientCursor;
	}

	public void SetUseGradientCursor( bool value )
	{
		this._useGradientCursor = value;
		this.Invalidate();
	}

	protected bool ShouldSerializeUseGradientCursor()
	{
		return _useGradientCursor;
	}

	public GradientRenderer.GradientMode GetCursorGradientDirection()
	{
		return _gradientCursorStyle;
	}

	public void SetCursorGradientDirection( GradientRenderer.GradientMode value )
	{
		_gradientCursorStyle = value;
		this.Invalidate();
	}

	public Color GetCursorStartColor()
	{
		return _gradientCursorStartColor;
	}

	public void SetCursorStartColor( Color value )
	{
		_gradientCursorStartColor = value;
		this.Invalidate();
	}

	public Color GetCursorEndColor()
	{
		return _gradientCursorEndColor;
	}

	public void SetCursorEndColor( Color value )
	{
		_gradientCursorEndColor = value;
		this.Invalidate();
	}

	public ColorBlend GetGradientSettings()
	{
		return _gradientStyle;
	}

	/// <summary>
	/// When all four colors match the current blend, the call returns without adopting value, so
	/// the existing instance and its subscription stay. Otherwise the PropertyChanged handler moves
	/// to the new blend, and the cached cursor bitmap is dropped so the next DrawCursor rebuilds
	/// it.
	/// </summary>
	public void SetGradientSettings( ColorBlend value )
	{
		Color oldC = _gradientStyle.GetStartColor();
		if( oldC.Equals( value.GetStartColor() ) )
		{
			oldC = _gradientStyle.GetMiddleColor();
			if( oldC.Equals( value.GetMiddleColor() ) )
			{
				oldC = _gradientStyle.GetEndColor();
				if( oldC.Equals( value.GetEndColor() ) )
				{
					if( _gradientStyle.GetBackColor().Equals( value.GetBackColor() ) ) return;
				}
			}
		}

		_gradientStyle.PropertyChanged -= new PropertyChangedEventHandler( gradientBackgroundColor_OnPropChanged );
		_gradientStyle = value;
		_gradientStyle.PropertyChanged += new PropertyChangedEventHandler( gradientBackgroundColor_OnPropChanged );
		if( selectedRowGradientBitmap != null )
		{
			selectedRowGradientBitmap.Dispose();
			selectedRowGradientBitmap = null;
		}
	}

	public Bitmap GetBackgroundImage()
	{
		return _backgroundImage;
	}

	/// <summary>
	/// Only the stretched copy is discarded here. No repaint is requested, so the new image shows
	/// on the next paint.
	/// </summary>
	public void SetBackgroundImage( Bitmap value )
	{
		_backgroundImage = value;
		if( _backgroundImageAsBitmap != null ) 
		{
			_backgroundImageAsBitmap.Dispose();
			_backgroundImageAsBitmap = null;
		}
	}

	public bool GetShowSeparators()
	{
		return _showSeparators;
	}

	public void SetShowSeparators( bool value )
	{
		_showSeparators = value;
	}

	public Color GetSeparatorColor()
	{
		return _separatorColor;
	}

	public void SetSeparatorColor( Color value )
	{
		_separatorColor = value;
	}

	public Color GetBorderColor()
	{
		return _borderColor;
	}

	public void SetBorderColor( Color value )
	{
		_borderColor = value;
		this.Invalidate();
	}

	public ImageList GetImageList()
	{
		return _imageList;
	}

	public void SetImageList( ImageList value )
	{
		_imageList = value;
	}

	public float GetRowHeight()
	{
		return _lineHeight * scale.Height;
	}

	/// <summary>
	/// A real change drops the cached cursor bitmap, because that bitmap is rendered with
	/// GetRowHeight.
	/// </summary>
	public void SetRowHeight( float value )
	{
		if( _lineHeight != value )
		{
			_lineHeight = value;
			if( selectedRowGradientBitmap != null )
			{
				selectedRowGradientBitmap.Dispose();
				selectedRowGradientBitmap = null;
			}
		}
	}

	public string GetEmptyText()
	{
		return _messageText;
	}

	public void SetEmptyText( string value )
	{
		_messageText = value;
	}

	/// <summary>
	/// Any change to the cursor blend invalidates the cached cursor bitmap and repaints.
	/// </summary>
	private void gradientBackgroundColor_OnPropChanged( object sender, PropertyChangedEventArgs e )
	{
		if( selectedRowGradientBitmap != null )
		{
			selectedRowGradientBitmap.Dispose();
			selectedRowGradientBitmap = null;
		}

		this.Invalidate();
	}

	private void InitFling()
	{
		flick = new FlingTracker( this );
		flick.SetEnabled( true );
	}

	/// <summary>
	/// Eases any remaining bounce back to zero, the same way EndScroll does, but without touching
	/// _scrollIdle.
	/// </summary>
	internal void OnScrollStopped( object sender, EventArgs e )
	{
		if( offsetY > 0 )
			ResetOffsetY();

		if( firstItemBias > 0 )
			ResetFirstItemBias();
	}

	/// <summary>
	/// Returns to the top with no bounce and marks the last-visible-row measurement stale.
	/// </summary>
	public void ResetScroll()
	{
		_lastVisibleRow = -1;
		offsetY = 0;
		_firstRowOffset = 0;
		SetTopIndex( 0 );
	}

	/// <summary>
	/// The color and width accessors act only when the scrollbar is the concrete ScrollBar; for any
	/// other IScrollBar they give Color.Empty, 0 or no effect.
	/// </summary>
	public Color GetScrollBarColor()
	{
		ScrollBar bar = vscroll as ScrollBar;
		if( bar != null )
			return bar.GetColor();
		return Color.Empty;
	}

	public void SetScrollBarColor( Color color )
	{
		ScrollBar bar = vscroll as ScrollBar;
		if( bar != null )
		{
			bar.HighlightColor = color;
			bar.SetColor( color );
		}
	}

	public int GetScrollBarWidth()
	{
		ScrollBar bar = vscroll as ScrollBar;
		if( bar != null )
			return bar.GetThickness();
		return 0;
	}

	public void SetScrollBarWidth( int width )
	{
		ScrollBar bar = vscroll as ScrollBar;
		if( bar != null )
			bar.SetThickness( width );
	}

	/// <summary>
	/// Rebuilds the raw position last passed to ScrollBy: with scrollBase 0 and a 40-pixel top
	/// bounce, it returns -40.
	/// </summary>
	public int GetScrollPosition()
	{
		return scrollBase - offsetY + firstItemBias;
	}

	/// <summary>
	/// Takes an absolute scroll position. The part below minPoint becomes the top bounce offsetY,
	/// and the part above maxPoint becomes firstItemBias. A bounce of the control's full height or
	/// more is not recorded. When no finger is down, a bounce under half the height stops the fling
	/// and lets EndScroll ease it back. Example with minPoint 0 and scrollBase 0: position -40 sets
	/// offsetY to 40 and gives a delta of 0.
	/// </summary>
	public void ScrollBy( int position )
	{
		if( position < minPoint )
		{
			if( !_isUserInteracted && -position < base.Height / 2 )
			{
				flick.Stop();
				EndScroll( ScrollEvent.FingerLift );
			}
			if( -position < base.Height )
				offsetY = -position;
		}
		else if( position > maxPoint )
		{
			if( !_isUserInteracted && position - maxPoint < base.Height / 2 )
			{
				flick.Stop();
				EndScroll( ScrollEvent.FingerLift );
			}
			if( position - maxPoint < base.Height )
				firstItemBias = position - maxPoint;
		}
		// Only the change of the in-range part of the position since the last call scrolls the
		// groups. The bounce amounts above carry the rest.
		int delta = Math.Max( minPoint, Math.Min( maxPoint, position ) ) - scrollBase;
		scrollBase += delta;
		ScrollByDelta( delta );
	}

	/// <summary>
	/// Negative deltas scroll toward the first row and positive ones toward the last; zero goes to
	/// ScrollDown.
	/// </summary>
	public void ScrollByDelta( int delta )
	{
		if( delta < 0 )
		{
			ScrollUp( -delta );
			return;
		}
		ScrollDown( delta );
	}

	/// <summary>
	/// Walks from the top row toward row 0, summing heights, until the distance plus the visible
	/// part of the top row falls inside the sum; that row becomes the top and the remainder its
	/// hidden offset. Example with 40-pixel rows, top row 5, offset 10 (visible part 30) and
	/// distance 45: row 5 sums to 40, row 4 to 80, which exceeds 75, so row 4 becomes the top with
	/// offset 80 - 45 - 30 = 5. Running past row 0 pins the list at the top and, when overscroll is
	/// allowed, adds distance - _firstRowOffset to offsetY.
	/// </summary>
	private void ScrollUp( int distance )
	{
		int index = GetTopIndex();
		int partialHeight = 0;
		int visiblePart = GetGroupHeight( GetTopIndex() ) - _firstRowOffset;
		do
		{
			if( index >= GetGroupCount() )
				break;

			int rowHeight = GetGroupHeight( index );
			partialHeight += rowHeight;
			if( visiblePart + distance < partialHeight )
			{
				_firstRowOffset = partialHeight - distance - visiblePart;
				SetTopIndex( index );
				return;
			}
			index--;
		} while( index >= 0 );

		if( _allowOverscroll )
			offsetY += distance - _firstRowOffset;

		SetTopIndex( 0 );
		_firstRowOffset = 0;
	}

	/// <summary>
	/// Computed lazily because row heights depend on which row is selected; SetSelectedRow,
	/// presses, resizes and ResetScroll reset the cached value to -1.
	/// </summary>
	internal int GetLastVisibleRow()
	{
		if( _lastVisibleRow == -1 )
			ComputeLastVisibleRow();
		return _lastVisibleRow;
	}

	internal void SetLastVisibleRow( int index )
	{
		_lastVisibleRow = index;
	}

	/// <summary>
	/// A top bounce is used up first. Then the method walks down from the top row, summing heights,
	/// until the hidden offset plus the distance falls inside the sum. Example with 40-pixel rows,
	/// offset 10 and distance 75: the sums are 40, 80 and 120, and 85 fits only at the third row,
	/// which becomes the top with offset 75 + 10 - 120 + 40 = 5. At the last-visible row the offset
	/// is capped at _maxOffsetY, and running past that row pins the list at full scroll.
	/// </summary>
	private void ScrollDown( int distance )
	{
		if( offsetY > 0 )
		{
			if( offsetY > distance )
			{
				offsetY -= distance;
				return;
			}
			distance -= offsetY;
			offsetY = 0;
		}

		int index = GetTopIndex();
		int partialHeight = 0;
		do
		{
			if( index > GetLastVisibleRow() )
				break;

			int rowHeight = GetGroupHeight( index );
			partialHeight += rowHeight;
			if( _firstRowOffset + distance < partialHeight )
			{
				_firstRowOffset = distance + _firstRowOffset - partialHeight + rowHeight;
				if( index == GetLastVisibleRow() && _firstRowOffset > _maxOffsetY )
					_firstRowOffset = _maxOffsetY;
				SetTopIndex( index );
				return;
			}
			index++;
		} while( index <= GetLastVisibleRow() );

		SetTopIndex( GetLastVisibleRow() );
		_firstRowOffset = _maxOffsetY;
	}

	public void BeginScroll( int position )
	{
	}

	/// <summary>
	/// Entry point for fling steps. Calls from other threads are re-posted to the UI thread with
	/// BeginInvoke. Without a finger down, a top bounce beyond a quarter of the height stops the
	/// fling and eases back instead of scrolling further. Otherwise the rows move and are repainted
	/// at once through RefreshCanvas.
	/// </summary>
	public void ScrollStep( int delta )
	{
		if( this.InvokeRequired )
		{
			redrawHandler = new ItemRedrawHandler( ScrollStep );
			ItemRedrawHandler handler = redrawHandler;
			object[] args = new object[1];
			args[0] = delta;
			base.BeginInvoke( handler, args );
			return;
		}

		if( !_isUserInteracted && offsetY > base.Height / 4 )
		{
			flick.Stop();
			EndScroll( ScrollEvent.FlickFinished );
			return;
		}

		_scrollIdle = false;
		ScrollByDelta( delta );
		RefreshCanvas();
	}

	/// <summary>
	/// Marshals to the UI thread the same way as ScrollStep. It then marks scrolling idle, so the
	/// next press can count as a tap, and animates any bounce back to zero.
	/// </summary>
	public void EndScroll( ScrollEvent reason )
	{
		if( this.InvokeRequired )
		{
			scrollEndHandler = new ScrollEndHandler( EndScroll );
			ScrollEndHandler handler = scrollEndHandler;
			object[] args = new object[1];
			args[0] = reason;
			base.BeginInvoke( handler, args );
			return;
		}

		_scrollIdle = true;
		if( offsetY > 0 )
			ResetOffsetY();

		if( firstItemBias > 0 )
			ResetFirstItemBias();
	}

	public void FinishFlick()
	{
		EndScroll( ScrollEvent.FlickFinished );
	}

	public SizeF ScaleFactor
	{
		get{ return scale; }
	}

	/// <summary>
	/// Finds how far the list can scroll down by summing heights from the last row upward until
	/// they exceed the control height. Example with 10 rows of 40 pixels and height 100: the sums
	/// are 40, 80, then 120 at row 7, so row 7 is the highest top index and 20 pixels of it stay
	/// hidden. If every row fits, the result is row 0 with no hidden offset. With no groups, the
	/// cached value is left as it was.
	/// </summary>
	internal void ComputeLastVisibleRow()
	{
		if( GetGroupCount() == 0 )
			return;

		int index = GetGroupCount() - 1;
		int partialHeight = 0;
		do
		{
			int rowHeight = GetGroupHeight( index );
			partialHeight += rowHeight;
			if( partialHeight > base.Height )
			{
				_maxOffsetY = partialHeight - base.Height;
				SetLastVisibleRow( index );
				return;
			}
			index--;
		} while( index > -1 );

		SetLastVisibleRow( 0 );
		_maxOffsetY = 0;
	}

	/// <summary>
	/// x and y are relative to the row's top-left corner. Items of the row's group are searched
	/// from last to first, so where items overlap, the one drawn last wins. The result is that
	/// item's name, or empty when no item contains the point or the group is missing.
	/// </summary>
	protected string GetLinkAt( int rowIndex, int x, int y )
	{
		TrackModel group;
		bool isSelectedRow = ( rowIndex == GetSelectedIndex() );

		if( isSelectedRow )
			group = groups.GetGroup( GetGroupIndexValueAlt( rowIndex ) );
		else
			group = groups.GetGroup( GetGroupIndexValue( rowIndex ) );

		if( group == null ) return string.Empty;

		for( int i = group.GetController().Count - 1; i >= 0; i-- )
		{
			ItemBase item = group.GetController().ItemAt( i );
			if( item.GetBounds().Contains( x, y ) )
				return item.GetName();
		}

		return string.Empty;
	}

	/// <summary>
	/// The selected row is measured with its selected-state group, which may differ in height; an
	/// unknown group counts as 0 pixels.
	/// </summary>
	protected int GetGroupHeight( int rowIndex )
	{
		TrackModel group;
		bool isSelectedRow = ( rowIndex == GetSelectedIndex() );

		if( isSelectedRow )
			group = groups.GetGroup( GetGroupIndexValueAlt( rowIndex ) );
		else
			group = groups.GetGroup( GetGroupIndexValue( rowIndex ) );

		if( group == null ) return 0;
		return group.GetHeightPixels();
	}

	public override ContextMenu ContextMenu
	{
		get{ return this._contextMenu; }
		set{ this._contextMenu = value; }
	}

	public ItemCollection2 GetRowCollection()
	{
		return rows;
	}

	internal void SetRowCollection( ItemCollection2 value )
	{
		rows = value;
	}

	/// <summary>
	/// Returns the scrollbar's maximum, which UpdateLayout sets to the group count.
	/// </summary>
	public int GetScrollBarValue()
	{
		return vscroll.GetMaximum();
	}

	public void SetScrollBarValue( int value )
	{
		vscroll.SetMaximum( value );
	}

	protected Bitmap GetBackBuffer()
	{
		return this.buffer;
	}

	internal IScrollBar GetScrollBarControl()
	{
		return vscroll;
	}

	internal void SetScrollBarControl( IScrollBar value )
	{
		vscroll = value;
	}

	/// <summary>
	/// Scrolls the given index into view, repaints if asked, then raises events. A row above the
	/// top, or the top row when partly hidden, becomes the top row with no offset, limited to the
	/// last-visible row. A row below the fully visible area is brought to the bottom edge by
	/// ScrollToShow. SelectionChanged fires when the current selection differs from the one seen by
	/// the previous call; a Tap on an unchanged, valid selection raises SelectedRowTapped instead.
	/// The caller sets the selection itself beforehand with SetSelectedRow.
	/// </summary>
	public void SetSelectedIndex( int selectedRowIndex, bool invalidate, ChangeReason reason )
	{
		if( GetGroupCount() == 0 )
		{
			if( invalidate )
				this.Refresh();
			return;
		}

		if( selectedRowIndex < GetTopIndex() 
			|| ( selectedRowIndex == GetTopIndex() && _firstRowOffset != 0 ) )
		{
			if( selectedRowIndex > GetLastVisibleRow() )
			{
				SetTopIndex( GetLastVisibleRow() );
				_firstRowOffset = _maxOffsetY;
			}
			else
			{
				SetTopIndex( selectedRowIndex );
				_firstRowOffset = 0;
			}
			if( invalidate )
				this.Refresh();
		}
		else if( !IsRowVisible( selectedRowIndex ) )
		{
			ScrollToShow( selectedRowIndex );
			if( invalidate )
				this.Refresh();
		}
		else if( invalidate )
		{
			this.Refresh();
		}

		if( _lastSelectedRowIndex != GetSelectedIndex() )
			OnSelectionChanged( reason );
		else if( reason == ChangeReason.Tap && _lastSelectedRowIndex >= 0 )
			OnSelectedRowTapped();

		_lastSelectedRowIndex = GetSelectedIndex();
	}

	/// <summary>
	/// Sums heights from the target row upward until they exceed the control height. The row where
	/// that happens becomes the top and its excess is hidden, so the target's bottom meets the
	/// control's bottom. Example with 40-pixel rows, height 100 and target 10: the sums are 40, 80,
	/// then 120 at row 8, giving top 8 with offset 20. A top past the last-visible row is limited
	/// to full scroll.
	/// </summary>
	private void ScrollToShow( int selectedRowIndex )
	{
		int measure = selectedRowIndex;
		int partialHeight = 0;
		do
		{
			partialHeight += GetGroupHeight( measure );
			if( partialHeight > base.Height )
				break;
			measure--;
		} while( measure >= 0 );

		if( measure > GetLastVisibleRow() )
		{
			SetTopIndex( GetLastVisibleRow() );
			_firstRowOffset = _maxOffsetY;
			return;
		}

		SetTopIndex( measure );
		_firstRowOffset = partialHeight - base.Height;
	}

	/// <summary>
	/// True only if every row from the top through the given one ends within the control height.
	/// Example with 40-pixel rows, offset 10 and height 100: the bottoms fall at 30, 70 and 110, so
	/// the third row from the top is not fully visible.
	/// </summary>
	private bool IsRowVisible( int selectedRowIndex )
	{
		int measure = GetTopIndex();
		int partialHeight = -_firstRowOffset;
		do
		{
			partialHeight += GetGroupHeight( measure );
			measure++;
			if( partialHeight > base.Height )
				return false;
		} while( measure <= selectedRowIndex );

		return true;
	}

	/// <summary>
	/// Arrow keys skip rows that are not selectable, select the first selectable one and start the
	/// repeat timer, which then steps one row per tick. When no selectable row remains in that
	/// direction, SetSelectedIndex is called with the end index (the group count or 0) without
	/// changing the selection. Enter raises EnterPressed and then RowActivated.
	/// </summary>
	protected override void OnKeyDown( KeyEventArgs e )
	{
		if( _isPressUpDown )
		{
			e.Handled = true;
			return;
		}

		int rowCountIndex;
		switch( e.KeyCode )
		{
			case Keys.Down:
				rowCountIndex = GetSelectedIndex() + 1;

				if( rowCountIndex < GetGroupCount() ) 
				{
					do
					{
						ListLayout rowItem = GetRow( rowCountIndex );
						if( rowItem.IsSelectable ) 
							break;
						rowCountIndex++;
					} while( rowCountIndex < GetGroupCount() );

					if( rowCountIndex < GetGroupCount() ) 
					{
						SetSelectedRow( rowCountIndex );
						SetSelectedIndex( GetSelectedIndex(), true, ChangeReason.Key );
						_isPressUpDown = true;
						_scrollDirection = ScrollDirection.Down;
						_timer.Interval = 100;
						_timer.Enabled = true;
					}
					else
						SetSelectedIndex( GetGroupCount(), true, ChangeReason.Key );
				}
				break;
			case Keys.Up:
				rowCountIndex = GetSelectedIndex() - 1;

				if( rowCountIndex >= 0 ) 
				{
					do
					{
						ListLayout rowItem = GetRow( rowCountIndex );
						if( rowItem.IsSelectable ) 
							break;
						rowCountIndex--;
					} while( rowCountIndex >= 0 );

					if( rowCountIndex >= 0 )
					{
						SetSelectedRow( rowCountIndex );
						SetSelectedIndex( GetSelectedIndex(), true, ChangeReason.Key );
						_isPressUpDown = true;
						_scrollDirection = ScrollDirection.Up;
						_timer.Interval = 100;
						_timer.Enabled = true;
					}
					else
						SetSelectedIndex( 0, true, ChangeReason.Key );
				}
				break;
			case Keys.Enter:
				OnEnterPressed();
				OnRowActivated();
				break;
			case Keys.Right:
				break;
		}
		base.OnKeyDown( e );
	}

	/// <summary>
	/// Releasing any key ends the repeat.
	/// </summary>
	protected override void OnKeyUp( KeyEventArgs e )
	{
		if( _timer.Enabled )
		{
			_timer.Enabled = false;
			_isPressUpDown = false;
			_scrollDirection = ScrollDirection.None;
		}
		base.OnKeyUp( e );
	}

	/// <summary>
	/// After the first 100 ms tick, the interval drops to 10 ms. Each tick targets the adjacent row
	/// without skipping. SetSelectedRow ignores rows that are not selectable, and a cancelled
	/// SelectionChanging leaves the selection where it was. At either end of the list nothing
	/// moves, but the timer keeps running until key up.
	/// </summary>
	private void OnRepeatTimerTick( object sender, EventArgs e )
	{
		_timer.Interval = 10;
		if( _scrollDirection == ScrollDirection.Down )
		{
			if( GetSelectedIndex() + 1 < GetGroupCount() )
			{
				int selectedRowIndex;
				SetSelectedRow( selectedRowIndex = GetSelectedIndex() + 1 );
				SetSelectedIndex( selectedRowIndex, true, ChangeReason.Key );
				return;
			}
		}
		else if( GetSelectedIndex() - 1 >= 0 )
		{
			int selectedRowIndex;
			SetSelectedRow( selectedRowIndex = GetSelectedIndex() - 1 );
			SetSelectedIndex( selectedRowIndex, true, ChangeReason.Key );
		}
	}

	/// <summary>
	/// Losing focus also ends the repeat, because the key release then goes elsewhere.
	/// </summary>
	protected override void OnLostFocus( EventArgs e )
	{
		if( _timer.Enabled )
		{
			_timer.Enabled = false;
			_isPressUpDown = false;
			_scrollDirection = ScrollDirection.None;
		}
		base.OnLostFocus( e );
	}

	/// <summary>
	/// Renders the full frame into the back buffer, created here at client size if absent, then
	/// copies it to the screen in one DrawImage call.
	/// </summary>
	protected override void OnPaint( PaintEventArgs e )
	{
		EnsureLayout();

		if( this.buffer == null )
		{
			this.buffer = new Bitmap( this.ClientSize.Width, this.ClientSize.Height );
			this.bufferG = Graphics.FromImage( this.buffer );
		}

		DrawContent( this.bufferG );
		e.Graphics.DrawImage( GetBackBuffer(), 0, 0 );
	}

	/// <summary>
	/// Renders the current frame into a temporary bitmap, slides it in with AnimateSlide, and
	/// disposes both afterwards.
	/// </summary>
	internal void RenderToImage( SlideDirection direction )
	{
		Bitmap snap = new Bitmap( base.Width, base.Height );

		Graphics snapG = Graphics.FromImage( snap );
		PaintTo( snapG );

		AnimateSlide( snap, direction );

		if( snapG != null )
		{
			snapG.Dispose();
			snapG = null;
		}

		if( snap != null )
		{
			snap.Dispose();
			snap = null;
		}
	}

	/// <summary>
	/// Blocks the UI thread while drawing directly to the screen. The image starts three quarters
	/// of the width off the chosen side and moves a fifteenth of the width every 15 ms, and a final
	/// draw lands it at 0. Example with width 240: the step is 16, x runs 180, 164 ... 4, the loop
	/// exits at -12, and the image is then drawn at 0.
	/// </summary>
	private void AnimateSlide( Bitmap snap, SlideDirection direction )
	{
		using( Graphics g = base.CreateGraphics() )
		{
			int step = base.Width / 15;
			if( direction == SlideDirection.FromRight )
			{
				int x = (int)( base.Width * 0.75 );
				while( x >= 0 )
				{
					g.DrawImage( snap, x, 0 );
					System.Threading.Thread.Sleep( 15 );
					x -= step;
				}

				if( x != 0 )
					g.DrawImage( snap, 0, 0 );
			}
			else
			{
				int x = -(int)( base.Width * 0.75 );
				while( x <= 0 )
				{
					g.DrawImage( snap, x, 0 );
					System.Threading.Thread.Sleep( 15 );
					x += step;
				}

				if( x != 0 )
					g.DrawImage( snap, 0, 0 );
			}
		}
	}

	/// <summary>
	/// Paints synchronously with CreateGraphics instead of invalidating, so frames appear while
	/// scroll handlers and easing loops are still running.
	/// </summary>
	internal void RefreshCanvas()
	{
		using( Graphics g = base.CreateGraphics() )
		{
			PaintTo( g );
		}
	}

	/// <summary>
	/// Same pipeline as OnPaint, but drawing to any Graphics, such as a snapshot bitmap.
	/// </summary>
	internal void PaintTo( Graphics graphics )
	{
		EnsureLayout();

		if( this.buffer == null )
		{
			this.buffer = new Bitmap( this.ClientSize.Width, this.ClientSize.Height );
			this.bufferG = Graphics.FromImage( this.buffer );
		}

		DrawContent( this.bufferG );
		graphics.DrawImage( GetBackBuffer(), 0, 0 );
	}

	/// <summary>
	/// UpdateLayout is rerun when the group count has changed since the last pass, or while no rows
	/// are cached yet.
	/// </summary>
	private void EnsureLayout()
	{
		if( this._layoutRowCount != GetGroupCount() 
			|| GetRowCollection().Count == 0 )
		{
			UpdateLayout();
			this._layoutRowCount = GetGroupCount();
		}
	}

	/// <summary>
	/// An empty row collection clears _lastSelectedRowIndex, so the next selection raises
	/// SelectionChanged. With no groups, the desktop path draws the group templates stacked from
	/// the top plus the scrollbar, while Windows CE shows the empty-list message. Otherwise the
	/// visible rows are drawn.
	/// </summary>
	private void DrawContent( Graphics graphics )
	{
		if( GetRowCollection().Count == 0 )
			_lastSelectedRowIndex = -1;

		DrawBackground( graphics );
		int startY = 0;

		if( GetGroupCount() == 0 && Environment.OSVersion.Platform != PlatformID.WinCE )
		{
			DrawGroups( graphics );
			GetScrollBarControl().Draw( graphics );
			return;
		}
		if( GetGroupCount() == 0 && Environment.OSVersion.Platform == PlatformID.WinCE )
		{
			DrawMessage( graphics, startY );
			return;
		}

		DrawRows( graphics );
		GetScrollBarControl().Draw( graphics );
	}

	/// <summary>
	/// Draws each group template once, stacked by its own height, with the cursor behind groups
	/// that report themselves active.
	/// </summary>
	private void DrawGroups( Graphics graphics )
	{
		int yOffset = 0;
		for( int groupIndex = 0; groupIndex < groups.Count; groupIndex++ )
		{
			TrackModel group = groups.GetGroup( groupIndex );
			Controller items;
			bool isActive = group.IsActive();
			if( isActive )
			{
				DrawSeparator( graphics, yOffset, group.GetHeightPixels() );
				DrawCursor( graphics, yOffset, group.GetHeightPixels() );
			}
			else
			{
				DrawSeparator( graphics, yOffset, group.GetHeightPixels() );
			}

			items = group.GetController();
			for( int i = 0; i < items.Count; i++ )
			{
				ItemBase item = items.ItemAt( i );
				DrawGroupItem( graphics, groupIndex, item, yOffset );
			}
			yOffset += group.GetHeightPixels();
		}
	}

	/// <summary>
	/// Starts at the top row, shifted up by its hidden part and down by any top bounce. It stops at
	/// the first placeholder, at the last row, or once the next row would start below the control.
	/// Cells are cached in each row's Items by column name and created through the parent view on
	/// first use. The number of rows drawn becomes the scrollbar's minimum thumb size.
	/// </summary>
	private void DrawRows( Graphics graphics )
	{
		if( groups == null || groups.Count == 0 )
			throw new NullReferenceException( Strings.Get( 1870719073 ) );

		int currentIndex = GetTopIndex();
		int rowY = -_firstRowOffset + offsetY;

		do
		{
			if( currentIndex >= GetGroupCount() )
				break;

			ListLayout row = GetRow( currentIndex );
			if( row == null || row.IsPlaceholder )
				break;

			TrackModel group;
			Controller items;
			bool isSelectedRow = ( currentIndex == GetSelectedIndex() );
			// Only a selectable selected row gets the selected-state group and the cursor.
			if( isSelectedRow && rows.GetItem( currentIndex ).IsSelectable )
			{
				group = groups.GetGroup( row.GetSelectedGroupIndex() );
				DrawSeparator( graphics, rowY, group.GetHeightPixels() );
				DrawCursor( graphics, rowY, group.GetHeightPixels() );
			}
			else
			{
				group = groups.GetGroup( row.GetGroupIndex() );
				DrawSeparator( graphics, rowY, group.GetHeightPixels() );
			}

			items = group.GetController();
			for( int i = 0; i < items.Count; i++ )
			{
				ItemBase column = items.ItemAt( i );
				if( column != null )
				{
					string key = column.GetName();
					ItemBase2 item;
					if( row.Items.ContainsKey( key ) )
						item = row.Items[key];
					else
					{
						GetItemFromParent( out item, currentIndex, items.ItemAt( i ), isSelectedRow );
						row.Items.Add( key, item );
					}

					ItemBase source = items.ItemAt( i );
					DrawRowItem( graphics, item, currentIndex, source, rowY );
				}
			}

			rowY += group.GetHeightPixels();
			currentIndex++;
		} while( rowY < base.Height );

		GetScrollBarControl().SetMinimumThumbSize( currentIndex - GetTopIndex() );
	}

	public int GetSelectedIndex()
	{
		return _selectedRow;
	}

	/// <summary>
	/// Non-selectable rows are ignored, but a row that cannot be loaded (null) is still accepted.
	/// SelectionChanging listeners can cancel through args.Cancel. On success the last-visible
	/// measurement is cleared, because the new selection may change row heights.
	/// </summary>
	public void SetSelectedRow( int selectedRowIndex )
	{
		ListLayout row = GetRow( selectedRowIndex );
		if( row == null || row.IsSelectable )
		{
			ListItemsEventArgs args = new ListItemsEventArgs( selectedRowIndex, _selectedRow, false );
			OnSelectionChanging( args );
			if( !args.Cancel )
			{
				_selectedRow = selectedRowIndex;
				_lastVisibleRow = -1;
			}
		}
	}

	/// <summary>
	/// Template items are drawn according to their concrete type; items of any other type draw
	/// nothing.
	/// </summary>
	private void DrawGroupItem( Graphics graphics, int groupIndex, ItemBase item, int yOffset )
	{
		if( item is WrappedTextControl )
		{
			WrappedTextControl itemT = item as WrappedTextControl;
			if( itemT == null ) return;
			itemT.DrawLabel( graphics, yOffset );
			return;
		}

		if( item is ListRowImage )
		{
			ListRowImage itemI = item as ListRowImage;
			if( itemI == null ) return;
			itemI.DrawIcon( graphics, yOffset );
			return;
		}

		if( item is ItemRenderer )
		{
			ItemRenderer itemR = item as ItemRenderer;
			if( itemR == null ) return;
			itemR.PaintItemImage( graphics, yOffset );
			return;
		}

		if( item is Panel2 )
		{
			Panel2 itemP = item as Panel2;
			if( itemP == null ) return;
			itemP.DrawBackdrop( graphics, yOffset );
		}
	}

	/// <summary>
	/// Each cell kind is paired with the column template of the matching type, which draws the
	/// cell's data; a cell whose template has another type is skipped.
	/// </summary>
	private void DrawRowItem( Graphics graphics, ItemBase2 item, int rowIndex, ItemBase source, int yOffset )
	{
		if( item.GetKind() == RowItemKind.RowItemText )
		{
			WrappedTextControl sourceT = source as WrappedTextControl;
			FileCell itemT = item as FileCell;
			if( sourceT == null || itemT == null ) return;
			sourceT.DrawWithSource( graphics, itemT, yOffset );
			return;
		}

		if( item.GetKind() == RowItemKind.RowItemImage )
		{
			ListRowImage sourceI = source as ListRowImage;
			ImageRowItem itemI = item as ImageRowItem;
			if( sourceI == null || itemI == null ) return;
			sourceI.DrawItem( graphics, itemI, yOffset );
			return;
		}

		if( item.GetKind() == RowItemKind.RowItemCheckBox )
		{
			ItemRenderer sourceC = source as ItemRenderer;
			CheckBoxRowItem itemC = item as CheckBoxRowItem;
			if( sourceC == null || itemC == null ) return;
			sourceC.PaintItemEntry( graphics, itemC, yOffset );
			return;
		}

		if( item.GetKind() == RowItemKind.RowItemRectangle )
		{
			Panel2 sourceR = source as Panel2;
			RowItemView itemR = item as RowItemView;
			if( sourceR == null || itemR == null ) return;
			sourceR.DrawEntry( graphics, itemR, yOffset );
		}
	}

	/// <summary>
	/// Highlights a row across the client width, minus a visible scrollbar, using either the cached
	/// gradient bitmap or a solid system highlight fill.
	/// </summary>
	private void DrawCursor( Graphics graphics, int yOffset, int rowHeight )
	{
		if( _useGradientCursor )
		{
			Rectangle rect = new Rectangle( 0, yOffset, base.ClientSize.Width - ( GetScrollBarControl().GetVisible() ? GetScrollBarControl().GetSize().Width : 0 ), rowHeight );
			Color background = _gradientStyle.GetBackColor();

			DrawRectangleCol( graphics, rect, _gradientStyle, background );
			return;
		}
		graphics.FillRectangle( BrushCache.GetBrush( SystemColors.Highlight ), 0, yOffset, base.ClientSize.Width - ( GetScrollBarControl().GetVisible() ? GetScrollBarControl().GetSize().Width : 0 ), rowHeight );
	}

	/// <summary>
	/// Skips drawing when all blend colors and the background are transparent. The bitmap is built
	/// at the size of the first rectangle it serves and later stretched into each rectangle, so
	/// anything that changes that size must clear selectedRowGradientBitmap; SetRowHeight,
	/// SetGradientSettings, blend edits and OnResize all do. The static IsOffscreenRender flag is
	/// set only around the offscreen render.
	/// </summary>
	private void DrawRectangleCol( Graphics graphics, Rectangle rect, ColorBlend gradient, Color background ) 
	{
		if( gradient.GetStartColor().Equals( Color.Transparent ) )
			if( gradient.GetMiddleColor().Equals( Color.Transparent ) )
				if( gradient.GetEndColor().Equals( Color.Transparent ) )
					if( gradient.GetBackColor().Equals( Color.Transparent ) && background.Equals( Color.Transparent ) )
						return;

		if( selectedRowGradientBitmap == null )
		{
			selectedRowGradientBitmap = new Bitmap( rect.Width, rect.Height );

			selectedRowAttributes = new ImageAttributes();
			selectedRowAttributes.SetColorKey( selectedKeyColor, selectedKeyColor );

			using( Graphics graphicsSelectedRowBackground = Graphics.FromImage( selectedRowGradientBitmap ) )
			{
				Rectangle rect_self = new Rectangle( 0, 0, rect.Width - 1, rect.Height - 1 );
				// Filling with the key color first lets the color key turn every pixel the
				// renderer leaves untouched transparent.
				graphicsSelectedRowBackground.Clear( selectedKeyColor );
				ShapeRenderer.IsOffscreenRender = true;
				shapeRenderer.SetRenderPass( RenderPass.Selection );
				shapeRenderer.Render( graphicsSelectedRowBackground, rect_self, GetRowHeight(), gradient, background, 1f, FillMode.Solid );
				ShapeRenderer.IsOffscreenRender = false;
			}
		}
		graphics.DrawImage( selectedRowGradientBitmap, rect, 0, 0, selectedRowGradientBitmap.Width, selectedRowGradientBitmap.Height, GraphicsUnit.Pixel, selectedRowAttributes );
	}

	/// <summary>
	/// Draws along the bottom edge of the row.
	/// </summary>
	private void DrawSeparator( Graphics graphics, int yOffset, int rowHeight )
	{
		if( !_showSeparators )
			return;

		graphics.DrawLine( BrushCache.GetPen( _separatorColor ), 0, yOffset + rowHeight, base.ClientSize.Width - ( GetScrollBarControl().GetVisible() ? GetScrollBarControl().GetSize().Width : 0 ), yOffset + rowHeight );
	}

	/// <summary>
	/// Centered horizontally at startY, using the control's ForeColor.
	/// </summary>
	private void DrawMessage( Graphics g, int startY )
	{
		SizeF sizeOfString = g.MeasureString( this._messageText, this._messageFont );
		g.DrawString( _messageText, _messageFont, BrushCache.GetBrush( this.ForeColor ), ( base.Width - sizeOfString.Width ) / 2f, startY );
	}

	/// <summary>
	/// Uses the first available source: an explicit image, the gradient, the FileListView default
	/// image, the image of a grandparent of the type named by a Strings.Get value, and finally the
	/// parent's BackColor (or the control's own when there is no parent). Images are stretched once
	/// to the control size and cached in _backgroundImageAsBitmap, which both image branches share.
	/// </summary>
	private void DrawBackground( Graphics g )
	{
		if( g == null ) return;

		if( this._backgroundImage != null )
		{
			if( this._backgroundImageAsBitmap == null )
			{
				this._backgroundImageAsBitmap = new Bitmap( base.Width, base.Height );
				using( Graphics g0 = Graphics.FromImage( this._backgroundImageAsBitmap ) )
				{
					Rectangle source = new Rectangle( 0, 0, this._backgroundImage.Width, this._backgroundImage.Height );
					Rectangle dest = new Rectangle( 0, 0, base.Width, base.Height );
					g0.DrawImage( this._backgroundImage, dest, source, GraphicsUnit.Pixel );
				}
			}
			g.DrawImage( this._backgroundImageAsBitmap, 0, 0 );
			return;
		}

		if( this._useGradientBackground )
		{
			DrawBackgroundRect( g );
			return;
		}

		if( FileListView.defaultImage != null )
		{
			if( this._backgroundImageAsBitmap == null )
			{
				this._backgroundImageAsBitmap = new Bitmap( base.Width, base.Height );
				using( Graphics g0 = Graphics.FromImage( this._backgroundImageAsBitmap ) )
				{
					Rectangle source = new Rectangle( 0, 0, FileListView.defaultImage.Width, FileListView.defaultImage.Height );
					Rectangle dest = new Rectangle( 0, 0, base.Width, base.Height );
					g0.DrawImage( FileListView.defaultImage, dest, source, GraphicsUnit.Pixel );
				}
			}
			g.DrawImage( this._backgroundImageAsBitmap, 0, 0 );
			return;
		}

		Type types = Type.GetType( Strings.Get( 1870718983 ) );
		if( types == null || base.Parent == null || ( !types.IsInstanceOfType( base.Parent.Parent ) ) ) 
		{
			if( base.Parent == null )
			{
				g.Clear( this.BackColor );
				return;
			}

			g.Clear( base.Parent.BackColor );
			return;
		}
		DrawBackgroundImage( g, types );
	}

	/// <summary>
	/// Reads the grandparent's image through reflection and copies the slice at the parent's
	/// location, so the drawn area lines up with that image behind the parent. Without that
	/// property, a MissingMethodException is thrown.
	/// </summary>
	private void DrawBackgroundImage( Graphics g, Type types )
	{
		Control parentControl = this.Parent.Parent;
		Control curControl = this.Parent;

		PropertyInfo property = types.GetProperty( Strings.Get( 1870719104 ) );
		if( property != null )
		{
			Bitmap Image = (Bitmap) property.GetValue( parentControl, null );

			Rectangle destR = new Rectangle( 0, 0, base.Width, base.Height );

			Rectangle src = destR;

			Point p = curControl.Location;
			src.X = p.X;
			src.Y = curControl.Location.Y;

			g.DrawImage( Image, destR, src, GraphicsUnit.Pixel );
			return;
		}

		throw new MissingMethodException( Strings.Get( 1870719351 ) );
	}

	private void DrawBackgroundRect( Graphics g )
	{
		if( !_useGradientBackground ) return;
		GradientRenderer.FillGradient( g, this.ClientRectangle, _gradientStartColor, _gradientEndColor, _gradientBackgroundStyle );
	}

	/// <summary>
	/// The base background erase is skipped, because every paint covers the whole client area from
	/// the back buffer.
	/// </summary>
	protected override void OnPaintBackground( PaintEventArgs e )
	{
	}

	/// <summary>
	/// A left press invalidates the last-visible measurement, marks interaction, and records a tap
	/// candidate only when no fling is running. It also sets the tap tolerance to a third of the
	/// pressed row's height. With a context menu, MenuHelper.IsTapAndHold decides whether the menu
	/// opens instead; otherwise the press goes to the fling tracker and the control takes focus.
	/// </summary>
	protected override void OnMouseDown( MouseEventArgs e )
	{
		if( e.Button != MouseButtons.Left )
		{
			base.OnMouseDown( e );
			return;
		}

		this._lastVisibleRow = -1;
		this._isUserInteracted = true;

		this._downLocation = this._scrollIdle ? new Point( e.X, e.Y ) : new Point( -1, -1 );

		int y_sel;
		int rowIndex = GetSelectedRow( e.X, e.Y, out y_sel );
		this.selectedRowLineShiftY = GetGroupHeight( rowIndex ) / 3;

		if( this.ContextMenu != null && MenuHelper.IsTapAndHold( e, base.Handle ) )
		{
			this.ContextMenu.Show( this, new Point( e.X, e.Y ) );
			return;
		}

		this.flick.OnStylusDown( e.X, e.Y );

		base.OnMouseDown( e );
		base.Focus();
	}

	/// <summary>
	/// Moving beyond the tolerance on either axis cancels the tap; the motion always feeds the
	/// fling tracker.
	/// </summary>
	protected override void OnMouseMove( MouseEventArgs e )
	{
		base.OnMouseMove( e );
		if( e.Button != MouseButtons.Left || !this._isUserInteracted ) return;

		if( this._downLocation.Y != -1 )
		{
			if( Math.Abs( _downLocation.Y - e.Y ) > this.selectedRowLineShiftY
				|| Math.Abs( _downLocation.X - e.X ) > this.selectedRowLineShiftY )
			{
				this._downLocation = new Point( -1, -1 );
			}
		}
		this.flick.OnStylusMove( e.X, e.Y );
	}

	/// <summary>
	/// A release within the tolerance is a tap. When LinkClicked has handlers, a hit on a named
	/// cell toggles it, repainting when Toggle returns true, and raises LinkClicked, with y made
	/// row-relative through y_sel. The row is then selected with reason Tap. Handlers may dispose
	/// the control, so IsDisposed is checked after each one. Finally, with no bounce, the release
	/// goes to the fling tracker; with a bounce, the fling is stopped and the bounce eased back.
	/// </summary>
	protected override void OnMouseUp( MouseEventArgs e )
	{
		if( e.Button != MouseButtons.Left 
			|| !this._isUserInteracted )
		{
			base.OnMouseUp( e );
			return;
		}

		if( this.IsDisposed ) return;
		_isUserInteracted = false;

		if( _downLocation.Y != -1
			&& Math.Abs( _downLocation.Y - e.Y ) < this.selectedRowLineShiftY
			&& Math.Abs( _downLocation.X - e.X ) < this.selectedRowLineShiftY )
		{
			int y_sel;
			int rowIndex = GetMouseDownRowIndex( e, out y_sel );
			// Taps on no row or on a non-selectable row only reach the base handler and skip the
			// fling release.
			if( rowIndex < 0 || !GetRowCollection().GetItem( rowIndex ).IsSelectable )
			{
				base.OnMouseUp( e );
				return;
			}

			if( y_sel >= 0 && this.LinkClicked != null )
			{
				string text = GetLinkAt( rowIndex, e.X, e.Y - y_sel );
				if( text != null && text.Length > 0 )
				{
					ItemBase2 d = GetRowCollection().GetItem( rowIndex ).Items[text];
					if( d.Toggle() )
					{
						this.RefreshCanvas();
					}
					this.OnLinkClicked( text, rowIndex );
				}
				if( this.IsDisposed ) return;
			}

			if( rowIndex < GetGroupCount() )
			{
				SetSelectedRow( rowIndex );
				SetSelectedIndex( GetSelectedIndex(), true, ChangeReason.Tap );
				if( this.IsDisposed ) return;
			}
		}

		if( this.offsetY == 0 && this.firstItemBias == 0 )
		{
			this.flick.OnStylusUp( e.X, e.Y );
		}
		else
		{
			this.flick.Stop();
			EndScroll( ScrollEvent.FlickFinished );
		}

		base.OnMouseUp( e );
		_downLocation = new Point( -1, -1 );
	}

	private int GetMouseDownRowIndex( MouseEventArgs e, out int y_sel_temp )
	{
		return GetSelectedRow( e.X, e.Y, out y_sel_temp );
	}

	/// <summary>
	/// Walks down from the top row until the running bottom edge reaches y, then returns that row,
	/// with its top edge in y_sel. Example with 40-pixel rows, offset 10 and y 65: the rows span
	/// -10..30 and 30..70, so it returns top + 1 with y_sel 30. Out-of-range indices give -1, and a
	/// placeholder stops the walk at the previous row.
	/// </summary>
	private int GetSelectedRow( int x, int y, out int y_sel )
	{
		int rowIndex = GetTopIndex();
		int yMeasure = -_firstRowOffset;
		y_sel = -1;

		do
		{
			if( rowIndex < 0 || rowIndex >= GetGroupCount() )
				return -1;

			ListLayout row = GetRow( rowIndex );
			if( row == null || row.IsPlaceholder ) 
				break;

			TrackModel group;
			if( rowIndex == GetSelectedIndex() )
				group = groups.GetGroup( row.GetSelectedGroupIndex() );
			else
				group = groups.GetGroup( row.GetGroupIndex() );

			y_sel = yMeasure;
			yMeasure += group.GetHeightPixels();
			rowIndex++;
		} while( yMeasure < y );

		return rowIndex - 1;
	}

	/// <summary>
	/// Eases out the bottom bounce by halving it each frame until it is at most 10 scaled pixels,
	/// then zeroes it. Each frame repaints synchronously, so the loop holds the UI thread.
	/// </summary>
	private void ResetFirstItemBias()
	{
		int powerNum = 2;
		do
		{
			this.RefreshCanvas();
			firstItemBias -= ( firstItemBias / powerNum );
		}
		while( firstItemBias > 10f * scale.Height );

		firstItemBias = 0;
		this.RefreshCanvas();
	}

	/// <summary>
	/// Same easing for the top bounce: a bounce of 160 repaints at 160, 80, 40 and 20, stops at 10,
	/// then draws the final frame at 0.
	/// </summary>
	private void ResetOffsetY()
	{
		int powerNum = 2;
		do
		{
			this.RefreshCanvas();
			offsetY -= ( offsetY / powerNum );
		}
		while( offsetY > 10f * scale.Height );

		offsetY = 0;
		this.RefreshCanvas();
	}

	/// <summary>
	/// Disposes everything the control owns, including a bitmap handed to SetBackgroundImage, and
	/// detaches the fling tracker from this control.
	/// </summary>
	private void ReleaseResources()
	{
		flick.Stop();
		flick.SetTarget( null );

		if( shapeRenderer != null )
			shapeRenderer.ReleaseCache();

		if( _messageFont != null )
		{
			_messageFont.Dispose();
			_messageFont = null;
		}
		if( _backgroundImage != null )
		{
			_backgroundImage.Dispose();
			_backgroundImage = null;
		}
		if( _backgroundImageAsBitmap != null ) 
		{
			_backgroundImageAsBitmap.Dispose();
			_backgroundImageAsBitmap = null;
		}
		if( selectedRowGradientBitmap != null )
		{
			selectedRowGradientBitmap.Dispose();
			selectedRowGradientBitmap = null;
		}
		if( bufferG != null )
		{
			bufferG.Dispose();
			bufferG = null;
		}
		if( buffer != null )
		{
			buffer.Dispose();
			buffer = null;
		}
	}

	/// <summary>
	/// Every cache sized to the control is dropped so the next paint rebuilds it, and the scrollbar
	/// and group widths are laid out again.
	/// </summary>
	protected override void OnResize( EventArgs e )
	{
		this._lastVisibleRow = -1;

		if( _backgroundImageAsBitmap != null ) 
		{
			_backgroundImageAsBitmap.Dispose();
			_backgroundImageAsBitmap = null;
		}
		if( selectedRowGradientBitmap != null )
		{
			selectedRowGradientBitmap.Dispose();
			selectedRowGradientBitmap = null;
		}
		if( bufferG != null )
		{
			bufferG.Dispose();
			bufferG = null;
		}
		if( buffer != null )
		{
			buffer.Dispose();
			buffer = null;
		}

		UpdateLayout();
	}

	/// <summary>
	/// Anchors the scrollbar to the right edge at full height, shows it only when the rows are
	/// taller than the control, and passes the remaining width to every group through SetTimeout.
	/// The scrollbar maximum is the group count, matching the row-index values that SetTopIndex
	/// writes.
	/// </summary>
	public void UpdateLayout()
	{
		if( vscroll != null )
		{
			vscroll.SetSize( new Size( GetScrollBarAreaWidth(), base.Height ) );
			vscroll.SetLocation( new Point( base.Width - vscroll.GetSize().Width, 0 ) );

			if( isViewableScrollbar() )
			{
				vscroll.SetVisible( true );
			}
			else
			{
				vscroll.SetVisible( false );
			}

			int width;
			if( vscroll != null && vscroll.GetVisible() )
				width = base.Width - GetScrollBarAreaWidth();
			else
				width = base.Width;

			if( groups != null )
			{
				for( int i = 0; i < groups.Count; i++ )
					groups.GetGroup( i ).SetTimeout( width );
			}

			vscroll.SetMaximum( GetGroupCount() );
		}
	}

	/// <summary>
	/// Sums heights from row 0 until they exceed the control height. It returns false early when
	/// there are no groups and neither unloaded group index is set.
	/// </summary>
	private bool isViewableScrollbar()
	{
		if( ListLayout.UnloadedGroupIndex == -1 && ListLayout.UnloadedSelectedGroupIndex == -1 && groups.Count == 0 ) return false;

		int index = 0;
		int totalHeight = 0;
		do
		{
			totalHeight += GetGroupHeight( index );
			index++;

			if( totalHeight > base.Height ) return true;
		} while( index < GetGroupCount() );

		return false;
	}

	/// <summary>
	/// Picks black for bright colors and white for dark ones by the sum of the RGB channels: (200,
	/// 100, 0) sums to 300 and gets black, while (50, 50, 50) gets white. Color.Empty gets black.
	/// </summary>
	protected Color GetContrastColor( Color color )
	{
		if( color.Equals( Color.Empty ) )
		{
			return Color.Black;
		}
		int bias = color.R + color.G + color.B;
		if( bias > 256 ) 
		{
			return Color.Black; // bright color
		}
		return Color.White; // dark color
	}

	protected bool IsNotWindowsCE()
	{
		return !( Environment.OSVersion.Platform == PlatformID.WinCE );
	}

	/// <summary>
	/// Rows not yet built, or still placeholders, report ListLayout.UnloadedGroupIndex, so their
	/// height can be measured without building them; out-of-range indices give -1.
	/// </summary>
	protected int GetGroupIndexValue( int index )
	{
		if( index < 0 || index >= GetGroupCount() ) return -1;

		if( index >= GetRowCollection().Count || GetRowCollection().GetItem( index ).IsPlaceholder )
			return ListLayout.UnloadedGroupIndex;

		return GetRowCollection().GetItem( index ).GetGroupIndex();
	}

	/// <summary>
	/// Selected-state counterpart, which falls back to ListLayout.UnloadedSelectedGroupIndex.
	/// </summary>
	protected int GetGroupIndexValueAlt( int index )
	{
		if( index < 0 || index >= GetGroupCount() ) return -1;

		if( index >= GetRowCollection().Count || GetRowCollection().GetItem( index ).IsPlaceholder )
			return ListLayout.UnloadedSelectedGroupIndex;

		return GetRowCollection().GetItem( index ).GetSelectedGroupIndex();
	}

	/// <summary>
	/// Builds a missing or placeholder row through the parent view on first access and stores it in
	/// the collection. It returns null when the index is out of range or the parent is not a
	/// FileListView.
	/// </summary>
	protected ListLayout GetRow( int index )
	{
		if( index < 0 || index >= GetGroupCount() ) return null;

		if( index >= GetRowCollection().Count || GetRowCollection().GetItem( index ).IsPlaceholder )
		{
			ListLayout row = GetRowFromParent( index );
			if( row != null )
			{
				GetRowCollection().SetItem( index, row );
				GetRowCollection().GetItem( index ).IsPlaceholder = false;
			}
			return row;
		}

		return GetRowCollection().GetItem( index );
	}

	protected ListLayout GetRowFromParent( int index )
	{
		if( base.Parent == null ) return null;

		FileListView view = base.Parent as FileListView;
		if( view == null ) return null;

		return view.BuildRow( index );
	}

	/// <summary>
	/// Creates a row cell through the parent FileListView; item is null when there is no such
	/// parent.
	/// </summary>
	protected void GetItemFromParent( out ItemBase2 item, int rowIndex, ItemBase column, bool isSelected )
	{
		if( base.Parent == null )
		{
			item = null;
			return;
		}

		FileListView view = base.Parent as FileListView;
		if( view == null )
		{
			item = null;
			return;
		}

		view.CreateCell( out item, rowIndex, column, isSelected );
	}

	/// <summary>
	/// Requires the back buffer, which exists only after a paint or PaintTo call and until the next
	/// resize.
	/// </summary>
	internal Bitmap CloneBackBuffer()
	{
		Bitmap copy = (Bitmap) this.buffer.Clone();
		return copy;
	}

	/// <summary>
	/// Signatures used to re-post ScrollStep and EndScroll through BeginInvoke.
	/// </summary>
	private delegate void ItemRedrawHandler( int delta );
	private delegate void ScrollEndHandler( ScrollEvent reason );
}
